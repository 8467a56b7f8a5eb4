// Stand-in for UnityEngine.Time, lets the project's code run here.
// Time advances a fixed step per frame (EngineLoop), so runs and tests are deterministic.
namespace UnityEngine
{
	public static class Time
	{
		public const float Step = 0.02f;

		internal static double sTime, sUnscaled;

		public static float timeScale = 1f;
		public static float time { get { return (float)sTime; } }
		// real time does not pass here either: it advances one unscaled step per frame
		public static float realtimeSinceStartup { get { return (float)sUnscaled; } }
		public static int frameCount { get; private set; }
		public static float deltaTime { get { return Step * timeScale; } }

		internal static void Advance()
		{
			frameCount++;
			sTime += deltaTime;
			sUnscaled += Step;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			sTime = sUnscaled = 0;
			frameCount = 0;
		}
	}
}
