// The start: registers the scenes, boots the game's Loading scene and runs the frame loop, taking the
// player's input as typed lines on standard input until it ends (see Commands).
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Commands commands = new Commands(Console.Out);
		commands.Boot();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			commands.Execute(line);
		}
		return 0;
	}
}
