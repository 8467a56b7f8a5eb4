// Stand-in for UnityEngine.Input, lets the project's code run here.
// Holds what the Player (or a test) sets: SetKey / SetMouseButton / mousePosition / SetTouches /
// acceleration / SetAxis. A press or release set between frames shows as Down / Up during the
// next frame that reads input, and is gone the frame after.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly object sLock = new object();
		static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
		static HashSet<KeyCode> sDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> sUp = new HashSet<KeyCode>();
		static HashSet<KeyCode> sPendingDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> sPendingUp = new HashSet<KeyCode>();
		static int sFrame = -1;
		static readonly Dictionary<string, float> sAxes = new Dictionary<string, float>();
		static Touch[] sTouches = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }

		// moves the presses set since the last frame into this frame's Down / Up
		static void Sync()
		{
			int f = Time.frameCount;
			if (f == sFrame) return;
			sFrame = f;
			sDown = sPendingDown;
			sUp = sPendingUp;
			sPendingDown = new HashSet<KeyCode>();
			sPendingUp = new HashSet<KeyCode>();
		}

		// the Player's or a test's press (held = true) and release (held = false)
		public static void SetKey(KeyCode key, bool held)
		{
			lock (sLock)
			{
				if (held == sHeld.Contains(key)) return;
				if (held) { sHeld.Add(key); sPendingDown.Add(key); }
				else { sHeld.Remove(key); sPendingUp.Add(key); }
			}
		}

		public static void SetMouseButton(int button, bool held) { SetKey(KeyCode.Mouse0 + button, held); }

		public static void SetTouches(params Touch[] touches)
		{
			lock (sLock) sTouches = touches ?? new Touch[0];
		}

		public static void SetAxis(string axisName, float value)
		{
			lock (sLock) sAxes[axisName] = value;
		}

		// drops all held keys, touches and axes (tests)
		public static void Reset()
		{
			lock (sLock)
			{
				sHeld.Clear(); sDown.Clear(); sUp.Clear(); sPendingDown.Clear(); sPendingUp.Clear();
				sAxes.Clear();
				sTouches = new Touch[0];
				mousePosition = Vector3.zero;
				acceleration = Vector3.zero;
			}
		}

		public static bool GetKey(KeyCode key) { lock (sLock) return sHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { lock (sLock) { Sync(); return sDown.Contains(key); } }
		public static bool GetKeyUp(KeyCode key) { lock (sLock) { Sync(); return sUp.Contains(key); } }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static int touchCount { get { lock (sLock) return sTouches.Length; } }
		public static Touch GetTouch(int index) { lock (sLock) return sTouches[index]; }

		public static float GetAxis(string axisName)
		{
			lock (sLock) return sAxes.TryGetValue(axisName, out float v) ? v : 0f;
		}
	}
}
