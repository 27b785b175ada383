// Stand-in for Unity's immediate-mode GUI (UnityEngine): buttons and labels drawn in OnGUI. The
// host clicks a button by its text; the labels of the last frame can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static string click;
		static bool clickUsed;
		static readonly List<string> drawing = new List<string>();
		static readonly List<string> shown = new List<string>();

		// What the last OnGUI pass drew: "[text]" for a button, the text for a label.
		public static IList<string> Shown
		{
			get { return shown; }
		}

		// The host's part: the button with this text is clicked in the next OnGUI pass.
		public static void Click(string text)
		{
			click = text;
			clickUsed = false;
		}

		public static bool Button(Rect position, string text)
		{
			drawing.Add("[" + text + "]");
			if (click == text && !clickUsed)
			{
				clickUsed = true;
				return true;
			}
			return false;
		}

		public static void Label(Rect position, string text)
		{
			drawing.Add(text);
		}

		internal static void BeginFrame()
		{
			drawing.Clear();
		}

		internal static void EndFrame()
		{
			if (click != null)
			{
				click = null;
			}
			if (drawing.Count > 0 || shown.Count > 0)
			{
				shown.Clear();
				shown.AddRange(drawing);
			}
		}

		internal static void Reset()
		{
			click = null;
			drawing.Clear();
			shown.Clear();
		}
	}
}
