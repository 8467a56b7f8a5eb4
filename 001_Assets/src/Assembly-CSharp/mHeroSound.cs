/*
 * Plays one of eight hero clips on a 2D AudioSource, chosen by integer ID, when the source is
 * enabled and Global.YinXiaoIsOn is true.
 */
using UnityEngine;

public class mHeroSound : MonoBehaviour
{
	private AudioSource mAudioSource;

	public AudioClip _150;

	public AudioClip _151;

	public AudioClip _152;

	public AudioClip _153;

	public AudioClip _1111;

	public AudioClip _1112;

	public AudioClip _4003;

	public AudioClip _4801;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	public void PlaySound(int ID)
	{
		// The nested switches form one lookup: 150 to 153 match first, then 1111 and 1112, then
		// 4003 and 4801, so 4801 passes through both defaults. Any other ID keeps the previous
		// clip.
		switch (ID)
		{
		case 150:
			this.mAudioSource.clip = this._150;
			break;
		case 151:
			this.mAudioSource.clip = this._151;
			break;
		case 152:
			this.mAudioSource.clip = this._152;
			break;
		case 153:
			this.mAudioSource.clip = this._153;
			break;
		default:
			switch (ID)
			{
			case 1111:
				this.mAudioSource.clip = this._1111;
				break;
			case 1112:
				this.mAudioSource.clip = this._1112;
				break;
			default:
				switch (ID)
				{
				case 4003:
					this.mAudioSource.clip = this._4003;
					break;
				case 4801:
					this.mAudioSource.clip = this._4801;
					break;
				}
				break;
			}
			break;
		}
		if (this.mAudioSource.enabled && Global.YinXiaoIsOn)
		{
			this.mAudioSource.Play();
		}
	}
}
