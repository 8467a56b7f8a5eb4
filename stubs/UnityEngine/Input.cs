// Stand-in for UnityEngine.Input, lets the project's code run here.
// There is no keyboard, mouse, touch screen or motion sensor here: the Player takes typed command
// lines (a tap is UICamera.Notify), so no mouse button goes down or up, no finger touches and the
// device lies still; a key the Player types (PressKey) is down for the next frame, as Unity reports it.
namespace UnityEngine
{
	public static class Input
	{
		static readonly Touch[] sTouches = new Touch[0];

		public static Vector3 mousePosition { get; }
		public static Vector3 acceleration { get; }

		static KeyCode? sTyped, sDown;

		// the key goes down in the next frame (and is up again after it)
		public static void PressKey(KeyCode key) { sTyped = key; }

		internal static void NextFrame()
		{
			sDown = sTyped;
			sTyped = null;
		}

		public static bool GetKeyDown(KeyCode key) { return sDown == key; }
		public static bool GetMouseButtonUp(int button) { return false; }

		public static int touchCount { get { return sTouches.Length; } }
		public static Touch GetTouch(int index) { return sTouches[index]; }
	}
}
