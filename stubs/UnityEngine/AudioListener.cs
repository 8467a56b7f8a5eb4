// Stand-in for UnityEngine.AudioListener, lets the project's code run here (holds the global volume).
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
