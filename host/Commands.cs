// The player's input, one line a command: tap a handler, type into a text field, touch or release a
// race button, swipe, wait, show the screen as text, hold a key, click an OnGUI button, play the
// other player of a multiplayer race, quit. The tests drive the game through it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Commands
{
	readonly TextWriter output;

	public Commands(TextWriter output)
	{
		this.output = output;
	}

	// Registers the scenes and runs the boot scene until the game's scene has started.
	public void Boot()
	{
		SceneBuilder.RegisterAll();
		Engine.LoadLevelNow(SceneBuilder.BootScene);
		Frames(2);
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.QuitRequested; i++)
		{
			Engine.Frame();
		}
	}

	public void Wait(float seconds)
	{
		Frames(Mathf.CeilToInt(seconds / Engine.FrameTime - 0.001f));
	}

	public void Execute(string line)
	{
		string text = line.Trim();
		if (text.Length == 0 || text.StartsWith("#"))
		{
			return;
		}
		string[] words = text.Split(new char[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
			case "tap":
				Tap(rest);
				break;
			case "touch":
				Touch(rest);
				break;
			case "type":
				TypeText(rest);
				break;
			case "release":
				Input.ReleaseMouse();
				Frames(1);
				break;
			case "swipe":
				Swipe(rest);
				break;
			case "wait":
				Wait(float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "show":
				output.Write(Show());
				break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), rest, true);
				Input.PressKey(key);
				Frames(1);
				Input.ReleaseKey(key);
				break;
			case "gui":
				GUI.Click(rest);
				Frames(1);
				break;
			case "other":
				Other(rest);
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				output.WriteLine("Unknown command: " + words[0]);
				break;
		}
	}

	// tap <Type>[#n].<Method> [args]: the button bound to that handler, on the n-th active
	// component of that type.
	void Tap(string command)
	{
		string[] parts = command.Split(new char[] { ' ' }, 2);
		string target = parts[0];
		string arguments = parts.Length > 1 ? parts[1].Trim() : string.Empty;
		int dot = target.LastIndexOf('.');
		if (dot < 0)
		{
			output.WriteLine("tap needs <Type>.<Method>");
			return;
		}
		string typeName = target.Substring(0, dot);
		string methodName = target.Substring(dot + 1);
		int index = 1;
		int hash = typeName.IndexOf('#');
		if (hash >= 0)
		{
			index = int.Parse(typeName.Substring(hash + 1), CultureInfo.InvariantCulture);
			typeName = typeName.Substring(0, hash);
		}
		Type type = FindType(typeName);
		if (type == null)
		{
			output.WriteLine("No such type: " + typeName);
			return;
		}
		UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(type);
		if (index < 1 || index > found.Length)
		{
			output.WriteLine("No active " + typeName + " #" + index + " (" + found.Length + " active)");
			return;
		}
		Component component = (Component)found[index - 1];
		if (!Invoke(component, methodName, arguments))
		{
			output.WriteLine("No " + typeName + "." + methodName + " taking (" + arguments + ")");
			return;
		}
		Frames(1);
	}

	static Type FindType(string name)
	{
		foreach (Assembly assembly in new Assembly[] { typeof(UIController).Assembly, typeof(Engine).Assembly })
		{
			foreach (Type type in assembly.GetTypes())
			{
				if (type.Name == name && typeof(Component).IsAssignableFrom(type))
				{
					return type;
				}
			}
		}
		return null;
	}

	bool Invoke(Component component, string methodName, string arguments)
	{
		for (Type t = component.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				object[] values;
				if (method.Name == methodName && TryConvert(method.GetParameters(), arguments, out values))
				{
					try
					{
						method.Invoke(component, values);
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException);
					}
					return true;
				}
			}
		}
		return false;
	}

	// Words become the parameters; a last string parameter takes the rest of the line.
	static bool TryConvert(ParameterInfo[] parameters, string arguments, out object[] values)
	{
		values = new object[parameters.Length];
		string rest = arguments;
		for (int i = 0; i < parameters.Length; i++)
		{
			Type type = parameters[i].ParameterType;
			string word;
			if (i == parameters.Length - 1 && type == typeof(string))
			{
				word = rest;
				rest = string.Empty;
			}
			else
			{
				string[] split = rest.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
				if (split.Length == 0)
				{
					return false;
				}
				word = split[0];
				rest = split.Length > 1 ? split[1] : string.Empty;
			}
			try
			{
				values[i] = Convert(word, type);
			}
			catch (FormatException)
			{
				return false;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}
		return rest.Trim().Length == 0;
	}

	static object Convert(string word, Type type)
	{
		if (type == typeof(string))
		{
			return word;
		}
		if (type.IsEnum)
		{
			return Enum.Parse(type, word, true);
		}
		if (type == typeof(Color))
		{
			string[] c = word.Split(',');
			if (c.Length != 3)
			{
				throw new FormatException(word);
			}
			return new Color(Number(c[0]), Number(c[1]), Number(c[2]));
		}
		if (type == typeof(bool))
		{
			return bool.Parse(word);
		}
		if (type == typeof(int))
		{
			return int.Parse(word, CultureInfo.InvariantCulture);
		}
		if (type == typeof(float))
		{
			return Number(word);
		}
		throw new ArgumentException("Can't type a " + type.Name);
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	// type <label> <text>: the keyboard fills a text field, the visible label whose path ends so.
	void TypeText(string command)
	{
		string[] parts = command.Split(new char[] { ' ' }, 2);
		string text = parts.Length > 1 ? parts[1] : string.Empty;
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
		{
			UILabel label = (UILabel)o;
			string path = PathOf(label.transform);
			if (path == parts[0] || path.EndsWith("/" + parts[0]))
			{
				label.text = text;
				return;
			}
		}
		output.WriteLine("No text field called " + parts[0]);
	}

	// other host <type> <wager> [pin] | join | bike <prefab> | call <RPC method> [args] | leave: the
	// other player of the Photon stand-in, for trying multiplayer out.
	void Other(string command)
	{
		string[] words = command.Split(new char[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
		string[] args = rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "host":
				HostRoom((MultiplayerRaceType)Enum.Parse(typeof(MultiplayerRaceType), args[0], true), int.Parse(args[1], CultureInfo.InvariantCulture), args.Length > 2 ? args[2] : string.Empty);
				break;
			case "join":
				PhotonOtherPlayer.JoinOurRoom();
				break;
			case "bike":
				PhotonOtherPlayer.SpawnBike(rest, Vector3.zero);
				break;
			case "call":
				CallOurs(rest);
				break;
			case "leave":
				PhotonOtherPlayer.Leave();
				break;
			default:
				output.WriteLine("other: host, join, bike, call or leave");
				return;
		}
		Frames(1);
	}

	// A room as the game's own host makes one, for a turbo bike on slicks with wheelie bars.
	static void HostRoom(MultiplayerRaceType type, int wager, string pin)
	{
		ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();
		properties.Add("racerName", PhotonOtherPlayer.Name);
		properties.Add("password", pin);
		properties.Add("type", (int)type);
		properties.Add("wager", wager);
		properties.Add("powerAdder", "Turbo");
		properties.Add("tires", "Race Slick");
		properties.Add("dial", 14f);
		properties.Add("treeType", (int)TreeType.FULL);
		properties.Add("lane", 1);
		properties.Add("isMember", false);
		properties.Add("color", "1,0,0");
		properties.Add("wheelieBars", true);
		properties.Add("location", 1);
		PhotonOtherPlayer.HostRoom(properties, null);
	}

	// call <method> [args]: one of our [RPC] methods, the words converted as tap converts them.
	void CallOurs(string command)
	{
		string[] parts = command.Split(new char[] { ' ' }, 2);
		string arguments = parts.Length > 1 ? parts[1] : string.Empty;
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)))
		{
			foreach (MonoBehaviour script in ((PhotonView)o).GetComponents<MonoBehaviour>())
			{
				MethodInfo method = script.GetType().GetMethod(parts[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				object[] values;
				if (method != null && method.GetCustomAttribute(typeof(RPC)) != null && TryConvert(method.GetParameters(), arguments, out values))
				{
					PhotonOtherPlayer.Call(parts[0], values);
					return;
				}
			}
		}
		output.WriteLine("No RPC " + parts[0] + " taking (" + arguments + ")");
	}

	// touch <collider name>: the finger goes down on that button and stays.
	void Touch(string name)
	{
		Collider button = null;
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Collider)))
		{
			Collider c = (Collider)o;
			if (c.name == name && c.enabled)
			{
				button = c;
			}
		}
		Camera camera = UICamera();
		if (button == null || camera == null)
		{
			output.WriteLine("Nothing to touch called " + name);
			return;
		}
		Input.PressMouse(camera.WorldToScreenPoint(button.bounds.center));
		Frames(1);
	}

	// swipe <x1> <y1> <x2> <y2>: a finger down at one screen point, moved to the other and lifted.
	void Swipe(string command)
	{
		string[] p = command.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		Input.PressMouse(new Vector3(Number(p[0]), Number(p[1]), 0f));
		Frames(1);
		Input.MoveMouse(new Vector3(Number(p[2]), Number(p[3]), 0f));
		Input.ReleaseMouse();
		Frames(1);
	}

	static Camera UICamera()
	{
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Camera)))
		{
			if (((Camera)o).orthographic)
			{
				return (Camera)o;
			}
		}
		return null;
	}

	// The names of the active screens, every visible label as "path: text", the OnGUI buttons, and
	// during a race the lit bulbs of the tree in each lane and the dashboard's shift light.
	public string Show()
	{
		StringBuilder text = new StringBuilder();
		List<string> screens = new List<string>();
		if (UIController.Instance != null)
		{
			foreach (GameObject screen in UIController.Instance.screens)
			{
				if (screen.activeInHierarchy)
				{
					screens.Add(screen.name);
				}
			}
		}
		text.Append("screens: ").Append(string.Join(", ", screens)).Append('\n');
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
		{
			UILabel label = (UILabel)o;
			if (label.text.Length > 0)
			{
				text.Append(PathOf(label.transform)).Append(": ").Append(label.text.Replace("\r\n", " / ").Replace("\n", " / ")).Append('\n');
			}
		}
		foreach (string drawn in GUI.Shown)
		{
			text.Append("gui: ").Append(drawn).Append('\n');
		}
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(RaceTiming)))
		{
			RaceTiming timing = (RaceTiming)o;
			text.Append("tree left: ").Append(LitBulbs(timing.leftLights, timing.lightOn)).Append('\n');
			text.Append("tree right: ").Append(LitBulbs(timing.rightLights, timing.lightOn)).Append('\n');
		}
		if (UIController.Instance != null && UIController.Instance.shiftLight != null && UIController.Instance.shiftLight.gameObject.activeInHierarchy)
		{
			text.Append("shift light: ").Append(UIController.Instance.shiftLight.color.a == 1f ? "on" : "off").Append('\n');
		}
		return text.ToString();
	}

	// The names of a lane's bulbs whose renderer has the material RaceTiming lights them with.
	static string LitBulbs(GameObject[] bulbs, Material lightOn)
	{
		List<string> lit = new List<string>();
		foreach (GameObject bulb in bulbs)
		{
			if (bulb.activeInHierarchy && bulb.renderer.material == lightOn)
			{
				lit.Add(((UnityEngine.Object)bulb).name);
			}
		}
		return lit.Count > 0 ? string.Join(", ", lit) : "off";
	}

	static string PathOf(Transform t)
	{
		string path = ((UnityEngine.Object)t.gameObject).name;
		for (Transform p = t.parent; p != null; p = p.parent)
		{
			path = ((UnityEngine.Object)p.gameObject).name + "/" + path;
		}
		return path;
	}
}
