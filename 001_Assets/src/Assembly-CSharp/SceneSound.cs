/*
 * Picks feixie or renwu by state key and plays it once as 2D sound when the source is enabled and
 * Global.YinXiaoIsOn is true; other keys replay the current clip.
 */
using UnityEngine;

public class SceneSound : MonoBehaviour
{
	public AudioClip feixie;

	public AudioClip renwu;

	private AudioSource mAudioSource;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	public void PlaySound(string state)
	{
		// Cleared on every call, so each play runs once.
		this.mAudioSource.loop = false;
		switch (state)
		{
		case "feixie":
			this.mAudioSource.clip = this.feixie;
			break;
		case "renwu":
			this.mAudioSource.clip = this.renwu;
			break;
		}
		if (this.mAudioSource.enabled && Global.YinXiaoIsOn)
		{
			this.mAudioSource.Play();
		}
	}
}
