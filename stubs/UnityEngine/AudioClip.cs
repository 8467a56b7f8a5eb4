// Stand-in for UnityEngine.AudioClip, lets the project's code run here (a blank clip: no samples, length 0 seconds).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public float length { get; }
	}
}
