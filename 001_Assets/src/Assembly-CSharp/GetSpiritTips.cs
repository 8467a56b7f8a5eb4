/*
 * Runs a tip panel: on start it places a background sprite, puts DisplayMap.mTarget.mName in the
 * first label and hides Guide. Update then fades the labels in one after another through
 * LabelAlpha coroutines. Once all are shown, Guide appears and slides back and forth. Both button
 * handlers clear DisplayMap.mIsDoingTask and close the panel with a QUITGETSPIRITTIPS message. One
 * then routes to a map target through XmlDataParse.ParseLinkText, and the other requests the shop
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetSpiritTips : MonoBehaviour
{
	private bool PlayLabel;

	public GameObject Guide;

	public UITexture Lingxing_0;

	public UITexture Lingxing_1;

	public XmlDataParse _xmlDataParse;

	public Transform bgPanel;

	public List<UILabel> LabelArr = new List<UILabel>();

	/// <summary>
	/// Starts above the 0.5 s step, so the first label begins fading on the first Update.
	/// </summary>
	private float LabelTime = 2.5f;

	/// <summary>
	/// Index of the label last started; -1 means none, so the first increment selects LabelArr[0].
	/// </summary>
	private int LabelStatus = -1;

	private void Start()
	{
		GameObject gameObject = GameObject.Find("Game");
		if (gameObject != null)
		{
			this._xmlDataParse = gameObject.GetComponent<XmlDataParse>();
		}
		gameObject = (Resources.Load("Holy/BgSprite", typeof(GameObject)) as GameObject);
		if (gameObject != null)
		{
			GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(gameObject);
			gameObject2.transform.parent = this.bgPanel;
			gameObject2.transform.localPosition = Vector3.zero;
			UISprite component = gameObject2.GetComponent<UISprite>();
			if (component != null)
			{
				component.MakePixelPerfect();
			}
			// With its collider off, the background instance under bgPanel does not take clicks.
			BoxCollider component2 = gameObject2.GetComponent<BoxCollider>();
			if (component2 != null)
			{
				component2.enabled = false;
			}
		}
		// Needs LabelArr to have at least one entry and DisplayMap.mTarget to be set.
		this.LabelArr[0].text = DisplayMap.mTarget.mName;
		this.PlayLabel = true;
		this.Guide.gameObject.transform.localPosition = new Vector3(50f, -105f, this.Guide.gameObject.transform.localPosition.z);
		this.Guide.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (this.PlayLabel)
		{
			// Dividing by Time.timeScale gives unscaled seconds, so the 0.5 s spacing holds when
			// game time is slowed.
			this.LabelTime += Time.deltaTime / Time.timeScale;
			if (this.LabelTime > 0.5f)
			{
				this.LabelStatus++;
				this.LabelTime = 0f;
				if (this.LabelStatus < this.LabelArr.Count)
				{
					base.StartCoroutine(this.LabelAlpha(this.LabelArr[this.LabelStatus]));
					return;
				}
				// Reached on the step after the last label started, for example with 6 labels when
				// LabelStatus becomes 6.
				this.PlayLabel = false;
				this.Guide.SetActive(true);
				iTween.MoveTo(this.Guide.gameObject, iTween.Hash(new object[]
				{
					"position",
					new Vector3(300f, -105f, this.Guide.gameObject.transform.localPosition.z),
					"time",
					1.5f,
					"EaseType",
					iTween.EaseType.linear,
					"LoopType",
					iTween.LoopType.pingPong,
					"islocal",
					true
				}));
			}
		}
	}

	/// <summary>
	/// Raises alpha by 0.06 every fourth frame and clamps it at 1; from 0 that takes 17 steps,
	/// about 68 frames. Labels named 5_Label and 6_Label also drive Lingxing_0 and Lingxing_1.
	/// </summary>
	private IEnumerator LabelAlpha(UILabel label)
	{
		bool UnOver = true;
		int _time = 0;
		while (UnOver)
		{
			_time++;
			if (_time > 3)
			{
				_time = 0;
				label.alpha += 0.06f;
				if (label.name == "5_Label")
				{
					this.Lingxing_0.alpha = label.alpha;
				}
				else if (label.name == "6_Label")
				{
					this.Lingxing_1.alpha = label.alpha;
				}
			}
			if (label.alpha >= 1f)
			{
				label.alpha = 1f;
				if (label.name == "5_Label")
				{
					this.Lingxing_0.alpha = 1f;
				}
				else if (label.name == "6_Label")
				{
					this.Lingxing_1.alpha = 1f;
				}
				UnOver = false;
			}
			yield return null;
		}
		yield break;
	}

	public void GotoSpiritTower()
	{
		// Cleared before CloseUI, which reads this flag.
		DisplayMap.mIsDoingTask = false;
		this.CloseUI();
		string text = string.Empty;
		UIMsgReceive component = Global.mUIReceive.GetComponent<UIMsgReceive>();
		if (component != null)
		{
			text = "event:local_goto_tc_97_81_神识之塔";
			if (this._xmlDataParse != null)
			{
				DisplayMap.mLastFindTargetName = "神识之塔";
				this._xmlDataParse.ParseLinkText(text, string.Empty, false, 0);
			}
		}
	}

	public void OpenMall()
	{
		DisplayMap.mIsDoingTask = false;
		this.CloseUI();
		Global.mInterClient.VcoinShopList(0, 0);
	}

	private void CloseUI()
	{
		GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
		msgparam.msgType = UIMsgType.QUITGETSPIRITTIPS;
		Global.mUIReceive.SendMessage("uiToui", msgparam);
		if (DisplayMap.mIsDoingTask && this._xmlDataParse != null)
		{
			this._xmlDataParse.StartToGetTask();
		}
	}
}
