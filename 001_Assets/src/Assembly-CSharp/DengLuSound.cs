/*
 * Plays _10300 in a loop as 2D sound for ID 10300; nothing here sets loop back to false, and
 * playback needs only an enabled source.
 */
using UnityEngine;

public class DengLuSound : MonoBehaviour
{
	private AudioSource mAudioSource;

	public AudioClip _10300;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	public void PlaySound(int ID)
	{
		if (ID == 10300)
		{
			this.mAudioSource.loop = true;
			this.mAudioSource.clip = this._10300;
		}
		if (this.mAudioSource.enabled)
		{
			this.mAudioSource.Play();
		}
	}
}
