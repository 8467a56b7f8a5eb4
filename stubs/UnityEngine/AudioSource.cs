// Stand-in for UnityEngine.AudioSource, lets the project's code run here (holds values, plays no sound).
// A started clip counts as playing until its length has passed in game time (always when looping).
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		bool mPlaying;
		float mStart;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public float spatialBlend { get; set; }

		public bool isPlaying
		{
			get
			{
				if (!mPlaying) return false;
				if (loop || clip == null) return true;
				// This counts in Time.time, so Time.timeScale stretches or stops it, unlike Unity,
				// whose audio plays on regardless of timeScale.
				return Time.time - mStart <= clip.length;
			}
		}

		public void Play()
		{
			mPlaying = clip != null;
			mStart = Time.time;
		}

		public void Stop() { mPlaying = false; }
	}
}
