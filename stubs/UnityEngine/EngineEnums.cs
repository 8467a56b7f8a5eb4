// Stand-in for the small enums and constant sets of the Unity engine, lets the project's code run here.
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGBA32 = 4,
		PVRTC_RGBA4 = 33,
		ATC_RGBA8 = 36,
	}

	public enum FilterMode { Bilinear = 1 }

	public enum TextureWrapMode { Repeat, Clamp }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum TouchPhase { Began, Ended = 3 }

	public static class SleepTimeout
	{
		public const int SystemSetting = -2;
	}
}
