/*
 * Plays a clip on this object's AudioSource as 2D sound: ID 1201 selects _1201, and any other ID
 * replays the clip already set, if the source is enabled and Global.YinXiaoIsOn is true.
 */
using UnityEngine;

public class AttackSound : MonoBehaviour
{
	private AudioSource mAudioSource;

	public AudioClip _1201;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	public void PlaySound(int ID)
	{
		if (ID == 1201)
		{
			this.mAudioSource.clip = this._1201;
		}
		if (this.mAudioSource.enabled && Global.YinXiaoIsOn)
		{
			this.mAudioSource.Play();
		}
	}
}
