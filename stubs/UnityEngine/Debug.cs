// Stand-in for Unity's Debug (UnityEngine): log lines go to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// Set to false to keep the log quiet (the tests do).
		public static bool Enabled = true;

		public static void Log(object message)
		{
			if (Enabled)
			{
				Console.WriteLine(message);
			}
		}

		public static void LogWarning(object message)
		{
			Log("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Log("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Engine.LogException(exception);
		}
	}
}
