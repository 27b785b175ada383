// Stand-in for Unity's WWW (UnityEngine). This machine reaches no network, and the only address the
// game asks is the unlock service, a purchase server: every request is refused with an error and
// sends nothing.
using System;

namespace UnityEngine
{
	public class WWW
	{
		public WWW(string url)
		{
			this.url = url;
			error = "Refused: no network here, and the unlock service is a purchase server (" + new Uri(url).Host + ")";
		}

		public string url { get; private set; }

		public string error { get; private set; }

		public bool isDone
		{
			get { return true; }
		}

		public string text
		{
			get { return string.Empty; }
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s ?? string.Empty);
		}
	}
}
