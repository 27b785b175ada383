using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh game in a fresh data folder, started the way the host starts it, driven by the host's
// commands. The game keeps its state in statics, so they are put back as a new process has them.
public sealed class TestGame : IDisposable
{
	static bool gameStateStarted;

	public readonly string DataPath;
	public readonly StringWriter Output = new StringWriter();
	public readonly Commands Commands;
	static readonly CultureInfo culture = CultureInfo.CurrentCulture;

	public TestGame() : this(NewDataPath())
	{
	}

	// Starts on an existing data folder, as a second run of the program would.
	public TestGame(string dataPath)
	{
		DataPath = dataPath;
		Environment.SetEnvironmentVariable(Application.DataPathVariable, dataPath);
		UnityEngine.Debug.Enabled = false;
		Engine.Reset();
		UnityEngine.Random.seed = 7;
		// Touching GameState runs its static constructor, which needs the scene: only once it ran.
		if (gameStateStarted)
		{
			GameState.currentRace = null;
			GameState.CurrentHiredGunVehicle = null;
			GameState.MultiplayerRaces = null;
			typeof(GameState).GetField("currentVehicle", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}
		Race._careerRaces = null;
		RunStaticConstructor(typeof(Vehicle));
		RunStaticConstructor(typeof(TuneTable));
		Commands = new Commands(Output);
		Commands.Boot();
		// The first game of the process starts GameState itself; later ones start it again here.
		if (gameStateStarted)
		{
			RunStaticConstructor(typeof(GameState));
		}
		gameStateStarted = true;
	}

	// Reflection will not run a type initializer twice; a call emitted in IL does.
	static void RunStaticConstructor(Type type)
	{
		DynamicMethod rerun = new DynamicMethod("Rerun" + type.Name, null, Type.EmptyTypes, type.Module, true);
		ILGenerator il = rerun.GetILGenerator();
		il.Emit(OpCodes.Call, type.TypeInitializer);
		il.Emit(OpCodes.Ret);
		((Action)rerun.CreateDelegate(typeof(Action)))();
	}

	// A new player, past the tutorial nag, with the first bike bought.
	public static TestGame WithBike()
	{
		TestGame game = new TestGame();
		game.Run("tap UIController.TutorialLater", "tap UIController.HideNoCar", "tap UIController.BuyVehicle");
		return game;
	}

	public static string NewDataPath()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	public void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Commands.Execute(line);
		}
	}

	public string Show()
	{
		return Commands.Show();
	}

	// Runs the loop until the condition holds or the seconds run out; true when it held.
	public bool WaitFor(Func<bool> condition, float seconds)
	{
		for (float t = 0f; t < seconds; t += Engine.FrameTime)
		{
			if (condition())
			{
				return true;
			}
			Commands.Frames(1);
		}
		return condition();
	}

	// The player's side of a race, with the race buttons and reading only show: burnout, roll to
	// pre-stage, stage, hold launch control, let go on green (or on the first amber), shift at the
	// shift light, then the results.
	public void DriveRace(bool jumpTheStart = false)
	{
		string lane = RaceTiming.Instance.playerLaneIndex == 0 ? "tree left: " : "tree right: ";
		Func<string, bool> lit = bulb => Array.IndexOf(Line(Show(), lane).Split(new string[] { ", " }, StringSplitOptions.None), bulb) >= 0;
		Run("touch Shift", "wait 3.3", "release");
		Assert.True(WaitFor(() => lit("PreStage"), 30f), "pre-staged");
		Run("touch Shift", "release");
		Assert.True(WaitFor(() => lit("Stage"), 30f), "staged");
		Run("touch LaunchControl");
		Assert.True(WaitFor(() => lit(jumpTheStart ? "Amber1" : "Green"), 30f), jumpTheStart ? "amber" : "green");
		Run("release");
		Assert.True(WaitFor(() => {
			string screen = Show();
			if (Line(screen, "shift light: ") == "on")
			{
				Run("touch Shift", "release");
			}
			return Line(screen, "screens: ").Contains("RaceOver");
		}, 60f), "race over");
	}

	// The rest of the line of a show's text that starts so, or "" when there is none.
	static string Line(string screen, string start)
	{
		foreach (string line in screen.Split('\n'))
		{
			if (line.StartsWith(start))
			{
				return line.Substring(start.Length);
			}
		}
		return string.Empty;
	}

	public static T Find<T>() where T : Component
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	// The next game writes and reads numbers as a device set to German does, with a decimal comma,
	// until it is disposed.
	public static void UseDecimalComma()
	{
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
	}

	public void Dispose()
	{
		CultureInfo.CurrentCulture = culture;
		Assert.Empty(Engine.Errors);
	}
}
