// Stand-in for Unity's Input (UnityEngine): the mouse (a finger on a phone) and the keys, as the
// host sets them. A press counts as "down" for the frame after it, a release as "up".
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		Backspace,
		Tab,
		Return,
		Escape,
		Space,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public static class Input
	{
		static bool held;
		static bool down;
		static bool up;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && held;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		// The host's part: a finger goes down at a screen position and stays until released.
		public static void PressMouse(Vector3 position)
		{
			mousePosition = position;
			held = true;
			down = true;
		}

		// The finger moves while it is down.
		public static void MoveMouse(Vector3 position)
		{
			mousePosition = position;
		}

		public static void ReleaseMouse()
		{
			held = false;
			up = true;
		}

		public static void PressKey(KeyCode key)
		{
			keys.Add(key);
		}

		public static void ReleaseKey(KeyCode key)
		{
			keys.Remove(key);
		}

		internal static void EndFrame()
		{
			down = false;
			up = false;
		}

		internal static void Reset()
		{
			held = false;
			down = false;
			up = false;
			keys.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
