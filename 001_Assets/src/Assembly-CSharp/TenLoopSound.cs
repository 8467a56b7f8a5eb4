/*
 * Plays clips by ID and replays them after a pause while the player stays on a matching map.
 * PlaySound sets the clip. Update waits for the source to stop, then checks that its clip and
 * Global.mInterClient.mMap.mMap_ID fit one of ten rules and that DisplayMap.mTarget is set. It
 * then counts unscaled seconds in looptime and calls PlaySound again with the same ID. Any frame
 * that fits no rule resets looptime.
 */
using System;
using UnityEngine;

public class TenLoopSound : MonoBehaviour
{
	public AudioClip _8102;

	public AudioClip _8901;

	public AudioClip _10301;

	public AudioClip _10302;

	public AudioClip _10303;

	public AudioClip _10304;

	public AudioClip _10305;

	public AudioClip _10306;

	public AudioClip _10307;

	public AudioClip _10308;

	/// <summary>
	/// Unscaled seconds since the current clip stopped on a matching map; all rules share it, and
	/// it resets to 0 on each replay and on any frame that matches none.
	/// </summary>
	private float looptime;

	private AudioSource mAudioSource;

	private void Start()
	{
		this.mAudioSource = base.GetComponent<AudioSource>();
		this.mAudioSource.spatialBlend = 0f;
	}

	private void Update()
	{
		// Example for _10301 on map "tc": at 60 frames a second and timeScale 1, looptime grows by
		// about 0.0167 per frame and passes 10 after roughly 600 frames, and the next frame
		// replays. Equality tests need the exact map ID, while Contains tests match any ID holding
		// the text.
		if (!this.mAudioSource.isPlaying && this.mAudioSource.clip == this._10301 && DisplayMap.mTarget != null && Global.mInterClient != null && Global.mInterClient.mMap != null && Global.mInterClient.mMap.mMap_ID == "tc")
		{
			if (this.looptime < 10f)
			{
				this.looptime += Time.deltaTime / Time.timeScale;
				return;
			}
			this.looptime = 0f;
			this.PlaySound(10301);
			return;
		}
		else if (!this.mAudioSource.isPlaying && this.mAudioSource.clip == this._10302 && DisplayMap.mTarget != null && Global.mInterClient != null && Global.mInterClient.mMap != null && Global.mInterClient.mMap.mMap_ID.Contains("xhc"))
		{
			// This rule matches any map ID containing xhc and waits 10 s.
			if (this.looptime < 10f)
			{
				this.looptime += Time.deltaTime / Time.timeScale;
				return;
			}
			this.looptime = 0f;
			this.PlaySound(10302);
			return;
		}
		else if (!this.mAudioSource.isPlaying && this.mAudioSource.clip == this._8102 && DisplayMap.mTarget != null && Global.mInterClient != null && Global.mInterClient.mMap != null && Global.mInterClient.mMap.mMap_ID == "bianjingxd")
		{
			// The pause is 1 s for _8102 on bianjingxd and for _8901 on sc.
			if (this.looptime < 1f)
			{
				this.looptime += Time.deltaTime / Time.timeScale;
				return;
			}
			this.looptime = 0f;
			this.PlaySound(8102);
			return;
		}
		else if (!this.mAudioSource.isPlaying && this.mAudioSource.clip == this._8901 && DisplayMap.mTarget != null && Global.mInterClient != null && Global.mInterClient.mMap != null && Global.mInterClient.mMap.mMap_ID == "sc")
		{
			if (this.looptime < 1f)
			{
				this.looptime += Time.deltaTime / Time.timeScale;
				return;
			}
			this.looptime = 0f;
			this.PlaySound(8901);
			return;
		}
		else if (!this.mAudioSource.isPlaying && this.mAudioSource.clip == this._10303 && DisplayMap.mTarget != null && Global.mInterClient != null && Global.mInterClient.mMap != null && (Global.mInterClient.mMap.mMap_ID == "fb4" || (Global.mInterClient.mMap.mMap_ID == "schg" && Global.mInterClient.mWarState == 1)))
		{
			// Waits 6 s; map fb4 qualifies alone, schg only while Global.mInterClient.mWarState is
			// 1.
			if (this.looptime < 6f)
			{
				this.looptime += Time.deltaTime / Time.timeScale;
				return;
			}
			this.looptime = 0f;
			this.PlaySound(10303);
			return;
		}
		else if (!this.mAudioSource.isPlaying && this.mAudioSource.clip == this._10304 && DisplayMap.mTarget != null && Global.mInterClient != null && Global.mInterClient.mMap != null && Global.mInterClient.mMap.mMap_ID == "bqwc")
		{
			if (this.looptime < 10f)
			{
				this.looptime += Time.deltaTime / Time.timeScale;
				return;
			}
			this.looptime = 0f;
			this.PlaySound(10304);
			return;
		}
		else if (!this.mAudioSource.isPlaying && this.mAudioSource.clip == this._10305 && DisplayMap.mTarget != null && Global.mInterClient != null && Global.mInterClient.mMap != null && (Global.mInterClient.mMap.mMap_ID.Contains("bosstz") || Global.mInterClient.mMap.mMap_ID.Contains("fb3")))
		{
			// This rule and the three after it wait 5 s each.
			if (this.looptime < 5f)
			{
				this.looptime += Time.deltaTime / Time.timeScale;
				return;
			}
			this.looptime = 0f;
			this.PlaySound(10305);
			return;
		}
		else if (!this.mAudioSource.isPlaying && this.mAudioSource.clip == this._10306 && DisplayMap.mTarget != null && Global.mInterClient != null && Global.mInterClient.mMap != null && Global.mInterClient.mMap.mMap_ID.Contains("wgfd"))
		{
			if (this.looptime < 5f)
			{
				this.looptime += Time.deltaTime / Time.timeScale;
				return;
			}
			this.looptime = 0f;
			this.PlaySound(10306);
			return;
		}
		else if (!this.mAudioSource.isPlaying && this.mAudioSource.clip == this._10307 && DisplayMap.mTarget != null && Global.mInterClient != null && Global.mInterClient.mMap != null && Global.mInterClient.mMap.mMap_ID.Contains("fuben"))
		{
			if (this.looptime < 5f)
			{
				this.looptime += Time.deltaTime / Time.timeScale;
				return;
			}
			this.looptime = 0f;
			this.PlaySound(10307);
			return;
		}
		else if (!this.mAudioSource.isPlaying && this.mAudioSource.clip == this._10308 && DisplayMap.mTarget != null && Global.mInterClient != null && Global.mInterClient.mMap != null && Global.mInterClient.mMap.mMap_ID.Contains("pk"))
		{
			if (this.looptime < 5f)
			{
				this.looptime += Time.deltaTime / Time.timeScale;
				return;
			}
			this.looptime = 0f;
			this.PlaySound(10308);
			return;
		}
		else
		{
			// Also reached while a clip is playing, so the countdown starts only after playback
			// ends.
			this.looptime = 0f;
			return;
		}
	}

	/// <summary>
	/// The clip is cleared first, so an ID outside the ten listed leaves the source with no clip,
	/// and no Update rule matches afterwards. Play runs whenever the source is enabled;
	/// Global.YinXiaoIsOn is not read here.
	/// </summary>
	public void PlaySound(int ID)
	{
		this.mAudioSource.clip = null;
		switch (ID)
		{
		case 8102:
			this.mAudioSource.clip = this._8102;
			break;
		case 8901:
			this.mAudioSource.clip = this._8901;
			break;
		// 8102 and 8901 match the outer switch; every other ID goes through default to the inner
		// one.
		default:
			switch (ID)
			{
			case 10301:
				this.mAudioSource.clip = this._10301;
				break;
			case 10302:
				this.mAudioSource.clip = this._10302;
				break;
			case 10303:
				this.mAudioSource.clip = this._10303;
				break;
			case 10304:
				this.mAudioSource.clip = this._10304;
				break;
			case 10305:
				this.mAudioSource.clip = this._10305;
				break;
			case 10306:
				this.mAudioSource.clip = this._10306;
				break;
			case 10307:
				this.mAudioSource.clip = this._10307;
				break;
			case 10308:
				this.mAudioSource.clip = this._10308;
				break;
			}
			break;
		}
		if (this.mAudioSource.enabled)
		{
			this.mAudioSource.Play();
		}
	}
}
