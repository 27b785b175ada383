// Stand-in for Unity's Application (UnityEngine): the data folder, level loading, quitting and
// opening an address (printed, since no browser is here).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// The setting that points the saved data somewhere else; tests point it at a fresh folder.
		public const string DataPathVariable = "GAME_DATA_PATH";

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable(DataPathVariable);
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(AppContext.BaseDirectory, "data");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// As in Unity 4, the level is replaced at the end of the current frame.
		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}
	}
}
