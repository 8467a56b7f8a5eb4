/*
 * Shows a welcome panel for a new player. Awake lays out the portrait, fills the name, intro and
 * tips labels and starts a logo download, while Update cycles a sprite through frames "1" to "5".
 * StartGame plays a sound and sends eOP_ShowMainInterface through _UIMsgReceive.
 */
using UnityEngine;
using System.Collections;
using InterMsg;
using System.Collections.Generic;

public class NewPlayerTips : MonoBehaviour 
{
	public void StartGame()
	{
		Global.OpenCloseSound();

		GarteRel.Msgparam param = new GarteRel.Msgparam();
		param.msgType = (int)eMsgOperate.eOP_ShowMainInterface;

		_UIMsgReceive.uiToui(param);		
	}
	
	private float mTime = 0;
	
	private int ShinePicState = 1;
	
	public UILabel mNameLabel;
	
	public UILabel mDesp;
	
	public UILabel mTips;
	
	public UISprite XiaoGuo;
	
	public UITexture mBG;
	
	public UITexture Nv;
	
	public UITexture mLogo;
	
	public BoxCollider mBgBoxCollider;
	
	public UIMsgReceive _UIMsgReceive;

	private void Awake()
	{
		Nv.mainTexture = Global.TextAssetToTexture("Women/nv_1");
		Nv.MakePixelPerfect();
		Nv.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
		Nv.transform.localPosition = new Vector3(-104, 18, 0);
		
		mBG.MakePixelPerfect();
		
		Nv.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
		
		// SongShen selects the portrait placement: centred at the origin, or offset to (-68, 50).
		if(config.SongShen)
		{
			Nv.transform.localPosition = Vector3.zero;
		}
		else
		{
			Nv.transform.localPosition = new Vector3(-68, 50, 0);
		}
		
		// Four times the screen in each axis, e.g. 1280x720 gives 5120x2880, so the collider spans
		// past the visible area.
		mBgBoxCollider.size = new Vector3(Screen.width*4f, Screen.height*4f, 1);
			
		mNameLabel.color = new Color(245f/255f, 242f/255.0f, 0);
		mNameLabel.text = ((InterGhost)Global.mInterClient.mMainCharacter).mName;
		
		mDesp.color = Color.white;
		mDesp.text = "千年的浩劫让人类被命运奴役，\n我一直在这里等待那位逆天改命的王者。\n\n你一定会在这块大陆上书写自己的历史！";
		
		mTips.color = new Color(0, 1, 0);
		mTips.text = "点击地面 - 即可移动\n点击任务 - 开始剧情";
		
		StartCoroutine("DownLogo");
	}
	
	IEnumerator DownLogo()
	{
		WWW www = new WWW(config.LOGO_PATH);
		yield return www;
		if (www.error != null)
		{
			Debug.Log(www.error);
		}
		else
		{
			mLogo.mainTexture = Global.byte2texture(www.bytes);
			mLogo.MakePixelPerfect();
			mLogo.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
			// Sets the logo at the top edge of the background: a height of 640 gives y = 319.
			mLogo.transform.localPosition = new Vector3(0, mBG.height/2f-1, 0);
		}
	}
	
	private void Update()
	{
		// Dividing by timeScale makes the frame step follow real time rather than game speed.
		mTime += Time.deltaTime / Time.timeScale;
		
		if(mTime >= 0.1f)
		{
			mTime = 0;
			
			++ShinePicState;
			
			if(ShinePicState > 5)
			{
				ShinePicState = 1;
			}

			if(XiaoGuo != null)
			{
				XiaoGuo.spriteName = ShinePicState.ToString();
			}
		}
	}
}
