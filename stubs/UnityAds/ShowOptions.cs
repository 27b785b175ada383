// Stand-in for Unity Ads 1.x's ShowOptions and ShowResult (UnityEngine.Advertisements): what a caller
// asks of a shown video and how the video ended.
using System;

namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public bool pause { get; set; }

		public Action<ShowResult> resultCallback { get; set; }
	}

	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}
}
