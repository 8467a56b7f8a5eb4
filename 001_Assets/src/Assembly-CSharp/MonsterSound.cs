/*
 * Plays _Effect_get as 2D sound for ID 1 when the source is enabled and Global.YinXiaoIsOn is
 * true; other IDs replay whatever clip is set.
 */
using UnityEngine;

public class MonsterSound : MonoBehaviour
{
	public AudioClip _Effect_get;

	private AudioSource mAudioSource;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	public void PlaySound(int ID)
	{
		if (ID == 1)
		{
			this.mAudioSource.clip = this._Effect_get;
		}
		if (this.mAudioSource.enabled && Global.YinXiaoIsOn)
		{
			base.GetComponent<AudioSource>().Play();
		}
	}
}
