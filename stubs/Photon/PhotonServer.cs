// Part of the stand-in for Photon's server: the in-process server's state (rooms, us, the other
// player), the callbacks queued like network messages, and what spawning and RPC calls share.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

internal static class PhotonServer
{
	class Message
	{
		public string name;
		public object[] args;
	}

	public const string DefaultOtherName = "Opponent";

	public static bool autoJoinLobby;
	public static bool connected;
	public static bool insideLobby;

	// The room we are in and its Room object, or null.
	public static PhotonServerRoom ourRoom;
	public static Room room;

	// The room the other player is in, or null.
	public static PhotonServerRoom otherRoom;

	public static PhotonPlayer us;
	public static PhotonPlayer other;
	public static NetworkingPeer peer;

	public static readonly List<PhotonServerRoom> rooms = new List<PhotonServerRoom>();
	public static readonly List<KeyValuePair<string, object[]>> received = new List<KeyValuePair<string, object[]>>();
	static readonly List<Message> pending = new List<Message>();

	static int roomCount;
	static int ourViewCount;
	static int otherViewCount;

	// True while the other player's bike is being made, so its PhotonViews are not ours.
	public static bool SpawningForOther;

	static PhotonServer()
	{
		Reset();
		Engine.Resetting += Reset;
		Engine.Updating += Deliver;
	}

	static void Reset()
	{
		autoJoinLobby = true;
		connected = false;
		insideLobby = false;
		ourRoom = null;
		room = null;
		otherRoom = null;
		us = new PhotonPlayer(1, string.Empty);
		other = new PhotonPlayer(2, DefaultOtherName);
		peer = new NetworkingPeer();
		rooms.Clear();
		received.Clear();
		pending.Clear();
		roomCount = 0;
		ourViewCount = 0;
		otherViewCount = 0;
		SpawningForOther = false;
	}

	// View ids as Photon numbers them: a thousand per player, ours from 1001, the other's from 2001.
	public static int NextViewId(bool forOther)
	{
		return forOther ? 2000 + ++otherViewCount : 1000 + ++ourViewCount;
	}

	// Queues a callback; it reaches every running script on the next frame, just before Update.
	public static void Send(string callback, params object[] args)
	{
		Message message = new Message();
		message.name = callback;
		message.args = args;
		pending.Add(message);
	}

	// Delivers what was queued before this frame; what the callbacks queue waits for the next one.
	static void Deliver()
	{
		Message[] due = pending.ToArray();
		pending.Clear();
		foreach (Message message in due)
		{
			Engine.Broadcast(message.name, message.args);
		}
	}

	public static PhotonServerRoom FindRoom(string name)
	{
		foreach (PhotonServerRoom r in rooms)
		{
			if (r.name == name)
			{
				return r;
			}
		}
		return null;
	}

	// A name no room has, as the server gives a room created without one.
	public static string NewRoomName()
	{
		string name;
		do
		{
			name = "Room" + ++roomCount;
		}
		while (FindRoom(name) != null);
		return name;
	}

	// Takes a player out of a room; a room with nobody left is gone, and the one who stays is master.
	public static void RemoveIfEmpty(PhotonServerRoom r)
	{
		if (r.playerCount == 0)
		{
			rooms.Remove(r);
		}
		else
		{
			r.weAreMaster = r.hasUs;
		}
	}

	public static void RecordSent(string methodName, object[] parameters)
	{
		received.Add(new KeyValuePair<string, object[]>(methodName, (object[])parameters.Clone()));
	}

	// Loads the prefab through Resources and places a copy whose PhotonView is ours, or the other
	// player's; null with a log line when there is no such prefab.
	public static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, bool forOther)
	{
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder).");
			return null;
		}
		SpawningForOther = forOther;
		try
		{
			GameObject copy = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
			if (copy.GetComponent<PhotonView>() == null)
			{
				Debug.LogWarning("Prefab " + prefabName + " has no PhotonView; one is added to the copy.");
				copy.AddComponent<PhotonView>();
			}
			return copy;
		}
		finally
		{
			SpawningForOther = false;
		}
	}

	// Calls the [RPC] method of that name on each script of the GameObject that has one; returns how
	// many were called. Numbers are converted to the parameter's type (9.9 reaches a float).
	public static int InvokeRpc(GameObject target, string methodName, object[] args)
	{
		int called = 0;
		foreach (UnityEngine.MonoBehaviour script in target.GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo method = FindRpc(script.GetType(), methodName, args.Length);
			if (method == null)
			{
				continue;
			}
			called++;
			try
			{
				method.Invoke(script, Convert(method.GetParameters(), args));
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
		}
		return called;
	}

	static MethodInfo FindRpc(Type type, string methodName, int argumentCount)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name == methodName && m.GetParameters().Length == argumentCount && m.IsDefined(typeof(RPC), true))
				{
					return m;
				}
			}
		}
		return null;
	}

	static object[] Convert(ParameterInfo[] parameters, object[] args)
	{
		object[] converted = (object[])args.Clone();
		for (int i = 0; i < converted.Length; i++)
		{
			Type type = parameters[i].ParameterType;
			object arg = converted[i];
			if (arg != null && !type.IsInstanceOfType(arg) && type.IsPrimitive && arg is IConvertible)
			{
				try
				{
					converted[i] = System.Convert.ChangeType(arg, type);
				}
				catch (Exception)
				{
					// Left as it is: the call then fails with the argument's type in the log.
				}
			}
		}
		return converted;
	}
}
