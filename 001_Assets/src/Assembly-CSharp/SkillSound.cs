/*
 * Plays one of nineteen skill clips on a 2D AudioSource, chosen by integer ID. Start caches the
 * AudioSource and must run before PlaySound. Playback needs an enabled source and
 * Global.YinXiaoIsOn set to true.
 */
using UnityEngine;

public class SkillSound : MonoBehaviour
{
	private AudioSource mAudioSource;

	public AudioClip _56;

	public AudioClip _1132;

	public AudioClip _2000;

	public AudioClip _2003;

	public AudioClip _3001;

	public AudioClip _10105;

	public AudioClip _10106;

	public AudioClip _10108;

	public AudioClip _10110;

	public AudioClip _10111;

	public AudioClip _10112;

	public AudioClip _10114;

	public AudioClip _10206;

	public AudioClip _10208;

	public AudioClip _10209;

	public AudioClip _10212;

	public AudioClip _10214;

	public AudioClip _10217;

	public AudioClip _10218;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	public void PlaySound(int ID)
	{
		// The outer switch handles 56, 1132, 2000, 2003 and 3001. Every other ID reaches the inner
		// switch through default, so 10212, for example, matches there.
		switch (ID)
		{
		case 56:
			this.mAudioSource.clip = this._56;
			break;
		case 1132:
			this.mAudioSource.clip = this._1132;
			break;
		case 2000:
			this.mAudioSource.clip = this._2000;
			break;
		case 2003:
			this.mAudioSource.clip = this._2003;
			break;
		case 3001:
			this.mAudioSource.clip = this._3001;
			break;
		default:
			switch (ID)
			{
			case 10105:
				this.mAudioSource.clip = this._10105;
				break;
			case 10106:
				this.mAudioSource.clip = this._10106;
				break;
			case 10108:
				this.mAudioSource.clip = this._10108;
				break;
			case 10110:
				this.mAudioSource.clip = this._10110;
				break;
			case 10111:
				this.mAudioSource.clip = this._10111;
				break;
			case 10112:
				this.mAudioSource.clip = this._10112;
				break;
			case 10114:
				this.mAudioSource.clip = this._10114;
				break;
			case 10206:
				this.mAudioSource.clip = this._10206;
				break;
			case 10208:
				this.mAudioSource.clip = this._10208;
				break;
			case 10209:
				this.mAudioSource.clip = this._10209;
				break;
			case 10212:
				this.mAudioSource.clip = this._10212;
				break;
			case 10214:
				this.mAudioSource.clip = this._10214;
				break;
			case 10217:
				this.mAudioSource.clip = this._10217;
				break;
			case 10218:
				this.mAudioSource.clip = this._10218;
				break;
			}
			break;
		}
		// An ID found in neither switch keeps the clip from the previous call, so that clip plays
		// again.
		if (this.mAudioSource.enabled && Global.YinXiaoIsOn)
		{
			this.mAudioSource.Play();
		}
	}
}
