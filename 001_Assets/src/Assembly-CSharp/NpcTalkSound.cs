/*
 * Plays an NPC voice clip chosen by a state key from NPCTALKAUDIOSTATE. Each call first stops any
 * clip still playing, so a new line cuts off the previous one. It then selects the clip, makes the
 * source 2D and plays if the source is enabled and Global.YinXiaoIsOn is true.
 */
using UnityEngine;

public class NpcTalkSound : MonoBehaviour
{
	public AudioClip biqichengzhu;

	public AudioClip cangku;

	public AudioClip chuansongyuan;

	public AudioClip jingyanfuben;

	public AudioClip wulinzhengba;

	public AudioClip xinshouzhidaoyuan;

	public AudioClip yaodianshangren;

	public AudioClip xiangyaofumo;

	public AudioClip sanzudingli;

	public AudioClip bosstiaozhan;

	public AudioClip tumozhanchang;

	public AudioClip openmall;

	public AudioClip closemall;

	/// <summary>
	/// Cached in Start; PlaySound depends on Start having run.
	/// </summary>
	private AudioSource mAudio;

	private void Start()
	{
		this.mAudio = base.GetComponent<AudioSource>();
	}

	public void PlaySound(string state)
	{
		if (this.mAudio.isPlaying)
		{
			this.mAudio.Stop();
		}
		// Every case sets spatialBlend to 0 and assigns the clip only when it differs from the
		// current one. An unknown key changes nothing, so the last clip is replayed with its last
		// blend.
		switch (state)
		{
		case "biqichengzhu":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.biqichengzhu)
			{
				this.mAudio.clip = this.biqichengzhu;
			}
			break;
		case "cangku":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.cangku)
			{
				this.mAudio.clip = this.cangku;
			}
			break;
		case "chuansongyuan":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.chuansongyuan)
			{
				this.mAudio.clip = this.chuansongyuan;
			}
			break;
		case "jingyanfuben":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.jingyanfuben)
			{
				this.mAudio.clip = this.jingyanfuben;
			}
			break;
		case "wulinzhengba":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.wulinzhengba)
			{
				this.mAudio.clip = this.wulinzhengba;
			}
			break;
		case "xinshouzhidaoyuan":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.xinshouzhidaoyuan)
			{
				this.mAudio.clip = this.xinshouzhidaoyuan;
			}
			break;
		case "yaodianshangren":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.yaodianshangren)
			{
				this.mAudio.clip = this.yaodianshangren;
			}
			break;
		case "xiangyaofumo":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.xiangyaofumo)
			{
				this.mAudio.clip = this.xiangyaofumo;
			}
			break;
		case "sanzudingli":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.sanzudingli)
			{
				this.mAudio.clip = this.sanzudingli;
			}
			break;
		case "bosstiaozhan":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.bosstiaozhan)
			{
				this.mAudio.clip = this.bosstiaozhan;
			}
			break;
		case "tumozhanchang":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.tumozhanchang)
			{
				this.mAudio.clip = this.tumozhanchang;
			}
			break;
		case "openmall":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.openmall)
			{
				this.mAudio.clip = this.openmall;
			}
			break;
		case "closemall":
			this.mAudio.spatialBlend = 0f;
			if (this.mAudio.clip != this.closemall)
			{
				this.mAudio.clip = this.closemall;
			}
			break;
		}
		// The source was stopped above, so Play restarts the clip from its beginning even when the
		// same key is sent twice.
		if (this.mAudio.enabled && Global.YinXiaoIsOn)
		{
			this.mAudio.Play();
		}
	}
}
