// Stands in for the Unity engine: Input (keys, mouse, touches, axes) fed by the player's start through the Set* calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds keys, mouse, touches and axes as static state set from outside. BeginFrame compares
	/// held keys and fingers with the last frame to make this frame's down and up sets and touch
	/// phases. EndFrame then saves the held set and drops one-frame presses and the mouse delta.
	/// </summary>
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}
	public class Gyroscope
	{
		public bool enabled { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), prev = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), oneFrame = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly List<Touch> touchList = new List<Touch>();
		static readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();
		static Vector3 mouse;
		static string[] joysticks = new string[0];

		public static Vector3 mousePosition { get { return mouse; } }
		public static Gyroscope gyro { get; } = new Gyroscope();

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
		static Vector3 mouseMoved;
		/// <summary>"Mouse X"/"Mouse Y": the mouse's move in this frame, pixels times Unity's default sensitivity 0.1; another axis
		/// the start set; any other axis reads 0.</summary>
		public static float GetAxis(string axisName)
		{
			if (axisName == "Mouse X" || axisName == "Mouse Y") return (axisName == "Mouse X" ? mouseMoved.x : mouseMoved.y) * 0.1f;
			// Unity throws an ArgumentException for an axis name not defined in its input
			// settings; this stub gives 0 for any such name.
			float v; return axes.TryGetValue(axisName, out v) ? v : 0f;
		}
		public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }

		/// <summary>A key (or Unity's name of it) as a KeyCode: "a", "space", "left shift", "[1]", "f1", "joystick button 0".</summary>
		public static KeyCode KeyOf(string name)
		{
			var n = name.Trim().ToLowerInvariant();
			if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
			if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
			if (n.Length == 3 && n[0] == '[' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
			switch (n)
			{
				case "up": return KeyCode.UpArrow; case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow; case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.KeypadEnter; case "left ctrl": return KeyCode.LeftControl; case "right ctrl": return KeyCode.RightControl;
			}
			if (n.StartsWith("joystick button ")) return KeyCode.JoystickButton0 + int.Parse(n.Substring(16));
			KeyCode k;
			if (Enum.TryParse(n.Replace(" ", ""), true, out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		// ---- set by the player's start ----
		public static void SetKey(KeyCode key, bool pressed) { if (pressed) held.Add(key); else { held.Remove(key); oneFrame.Remove(key); } }
		/// <summary>Holds the key through the next frame, then lets it go.</summary>
		public static void PressKey(KeyCode key) { held.Add(key); oneFrame.Add(key); }
		public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }
		public static void SetMousePosition(float x, float y) { mouseMoved += new Vector3(x, y, 0f) - mouse; mouse = new Vector3(x, y, 0f); }
		public static void SetAxis(string axisName, float value) { if (value == 0f) axes.Remove(axisName); else axes[axisName] = value; }
		/// <summary>Puts a finger down or moves it; the first finger also works the mouse, as Unity simulates it.</summary>
		public static void SetTouch(int fingerId, Vector2 position)
		{
			fingers[fingerId] = position;
			if (fingerId == 0) { mouse = position; held.Add(KeyCode.Mouse0); }
		}
		/// <summary>Lifts a finger (or all with -1).</summary>
		public static void EndTouch(int fingerId = -1)
		{
			if (fingerId < 0) fingers.Clear(); else fingers.Remove(fingerId);
			if (fingerId <= 0) held.Remove(KeyCode.Mouse0);
		}

		internal static void ResetState()
		{
			mouse = Vector3.zero; joysticks = new string[0]; gyro.enabled = false;
		}
		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			foreach (var k in held) if (!prev.Contains(k)) down.Add(k);
			foreach (var k in prev) if (!held.Contains(k)) up.Add(k);
			var old = new Dictionary<int, Touch>();
			foreach (var t in touchList) old[t.fingerId] = t;
			touchList.Clear();
			foreach (var f in fingers)
			{
				Touch o; bool had = old.TryGetValue(f.Key, out o) && o.phase != TouchPhase.Ended;
				var d = had ? f.Value - o.position : Vector2.zero;
				touchList.Add(new Touch { fingerId = f.Key, position = f.Value,
					phase = !had ? TouchPhase.Began : d.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary });
			}
			foreach (var o in old.Values)
				if (!fingers.ContainsKey(o.fingerId) && o.phase != TouchPhase.Ended) { var e = o; e.phase = TouchPhase.Ended; touchList.Add(e); }
		}
		internal static void EndFrame()
		{
			prev.Clear(); prev.UnionWith(held);
			foreach (var k in oneFrame) held.Remove(k);
			oneFrame.Clear();
			mouseMoved = Vector3.zero;
		}
	}
}
