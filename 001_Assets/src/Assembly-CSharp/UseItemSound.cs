/*
 * Plays a clip on this object's AudioSource as 2D sound: ID 1003 selects _1003, and any other ID
 * replays the clip already set, if the source is enabled and Global.YinXiaoIsOn is true.
 */
using UnityEngine;

public class UseItemSound : MonoBehaviour
{
	private AudioSource mAudioSource;

	public AudioClip _1003;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	public void PlaySound(int ID)
	{
		if (ID == 1003)
		{
			this.mAudioSource.clip = this._1003;
		}
		if (this.mAudioSource.enabled && Global.YinXiaoIsOn)
		{
			this.mAudioSource.Play();
		}
	}
}
