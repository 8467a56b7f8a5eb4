// Stand-in for UnityEngine.Input, lets the project's code run here.
// There is no keyboard, mouse, touch screen or motion sensor here: the Player takes typed command
// lines (a tap is UICamera.Notify), so no key or button goes down or up, no finger touches and the
// device lies still.
namespace UnityEngine
{
	public static class Input
	{
		static readonly Touch[] sTouches = new Touch[0];

		public static Vector3 mousePosition { get; }
		public static Vector3 acceleration { get; }

		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }

		public static int touchCount { get { return sTouches.Length; } }
		public static Touch GetTouch(int index) { return sTouches[index]; }
	}
}
