/*
 * Maps IDs 10215, 10216 and 10219 to their clips on a 2D AudioSource and plays the result when the
 * source is enabled and Global.YinXiaoIsOn is true.
 */
using UnityEngine;

public class LevelUpHDTSSound : MonoBehaviour
{
	private AudioSource mAudioSource;

	public AudioClip _10215;

	public AudioClip _10216;

	public AudioClip _10219;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	public void PlaySound(int ID)
	{
		// Any other ID falls through with the previous clip, which is then replayed.
		switch (ID)
		{
		case 10215:
			this.mAudioSource.clip = this._10215;
			break;
		case 10216:
			this.mAudioSource.clip = this._10216;
			break;
		case 10219:
			this.mAudioSource.clip = this._10219;
			break;
		}
		if (this.mAudioSource.enabled && Global.YinXiaoIsOn)
		{
			this.mAudioSource.Play();
		}
	}
}
