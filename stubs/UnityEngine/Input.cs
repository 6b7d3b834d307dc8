// Stand-in for the Unity engine: Input as plain state the host sets (keys, axes, mouse, touches, tilt).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Escape, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, LeftAlt, RightAlt,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public Touch(TouchPhase phase, Vector2 position, Vector2 deltaPosition = default, int fingerId = 0)
		{
			this.phase = phase; this.position = position; this.deltaPosition = deltaPosition; this.fingerId = fingerId;
		}
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static readonly bool[] mouse = new bool[3], lastMouse = new bool[3];
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }

		public static void SetKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }
		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void SetMouseButton(int button, bool held) => mouse[button] = held;
		public static void SetTouches(params Touch[] list) => touches = list ?? new Touch[0];

		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && lastKeys.Contains(key);
		/// <summary>
		/// An axis that was never set gives 0 here, whereas Unity throws an ArgumentException for
		/// an axis missing from its input settings; a set value also comes back as is, without the
		/// smoothing Unity applies to keyboard axes.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
		public static bool GetMouseButton(int button) => mouse[button];
		public static bool GetMouseButtonDown(int button) => mouse[button] && !lastMouse[button];
		public static bool GetMouseButtonUp(int button) => !mouse[button] && lastMouse[button];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];

		internal static void EndFrame()
		{
			lastKeys.Clear();
			lastKeys.UnionWith(keys);
			mouse.CopyTo(lastMouse, 0);
		}

		internal static void Reset()
		{
			keys.Clear(); lastKeys.Clear(); axes.Clear();
			System.Array.Clear(mouse); System.Array.Clear(lastMouse);
			touches = new Touch[0];
			mousePosition = acceleration = Vector3.zero;
		}
	}
}
