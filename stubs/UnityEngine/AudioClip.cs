// Stand-in for UnityEngine.AudioClip, lets the project's code run here (no samples; length in seconds).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public float length { get; set; }
	}
}
