// Stand-in for UnityEngine.Random, lets the project's code run here (seeded from the clock).
namespace UnityEngine
{
	public static class Random
	{
		static readonly object sLock = new object();
		static readonly System.Random sRng = new System.Random();

		// max exclusive; when max <= min answers min
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			lock (sLock) return sRng.Next(min, max);
		}

		// both ends inclusive
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static float value
		{
			get { lock (sLock) return (float)sRng.Next(0, 16777217) / 16777216f; }
		}
	}
}
