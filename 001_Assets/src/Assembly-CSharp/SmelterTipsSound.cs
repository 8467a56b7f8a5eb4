/*
 * Plays one of eight clips on a 2D AudioSource, chosen by the string keys "001" to "008", and can
 * stop it again. PlaySound plays only when the source is enabled and Global.YinXiaoIsOn is true;
 * an unmatched key replays the current clip.
 */
using UnityEngine;

public class SmelterTipsSound : MonoBehaviour
{
	private AudioSource mAudioSource;

	public AudioClip audio001;

	public AudioClip audio002;

	public AudioClip audio003;

	public AudioClip audio004;

	public AudioClip audio005;

	public AudioClip audio006;

	public AudioClip audio007;

	public AudioClip audio008;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	public void PlaySound(string state)
	{
		switch (state)
		{
		case "001":
			this.mAudioSource.clip = this.audio001;
			break;
		case "002":
			this.mAudioSource.clip = this.audio002;
			break;
		case "003":
			this.mAudioSource.clip = this.audio003;
			break;
		case "004":
			this.mAudioSource.clip = this.audio004;
			break;
		case "005":
			this.mAudioSource.clip = this.audio005;
			break;
		case "006":
			this.mAudioSource.clip = this.audio006;
			break;
		case "007":
			this.mAudioSource.clip = this.audio007;
			break;
		case "008":
			this.mAudioSource.clip = this.audio008;
			break;
		}
		if (this.mAudioSource.enabled && Global.YinXiaoIsOn)
		{
			this.mAudioSource.Play();
		}
	}

	/// <summary>
	/// Stops whatever the source is playing; param is not read.
	/// </summary>
	public void StopPlay(string param)
	{
		this.mAudioSource.Stop();
	}
}
