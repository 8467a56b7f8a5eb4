// Stand-in for UnityEngine.Screen, lets the project's code run here (no window: a 1280x720 screen).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; } = 1280;
		public static int height { get; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
