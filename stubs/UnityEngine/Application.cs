// Stand-in for UnityEngine.Application, lets the project's code run here.
// The Player sets the data folders; they default to folders under the temp folder. Quit asks the
// Player to end (it stops after the frame and tells the scripts OnApplicationQuit).
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string sPersistent, sStreaming;

		public static string persistentDataPath
		{
			get { return sPersistent ?? (sPersistent = Folder("persistent")); }
			set { sPersistent = value; }
		}

		public static string streamingAssetsPath
		{
			get { return sStreaming ?? (sStreaming = Folder("streaming")); }
			set { sStreaming = value; }
		}

		public static string productName = "Game";
		public static int targetFrameRate = -1;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		// Quit was called (the Player ends)
		public static bool QuitRequested { get; internal set; }

		public static void Quit()
		{
			QuitRequested = true;
		}

		static string Folder(string name)
		{
			string dir = Path.Combine(Path.GetTempPath(), "unity-standin", name);
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
