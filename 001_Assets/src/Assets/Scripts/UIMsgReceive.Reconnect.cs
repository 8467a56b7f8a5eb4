/*
 * Tears down in-game UI and world state when the connection drops or the player leaves the game,
 * and holds a few UI and string helpers. IsBackToLogin picks between BackToLogin and
 * GoConnectAgain. GoConnectAgain records the reconnect back-state and then calls
 * CleanConnectAgainData, which sends UI messages, empties the message queue under its lock,
 * destroys open panels, and resets the static DisplayMap flags. Its last step unloads assets and
 * forces a collection. ShowNoNetworkTips is the separate lost-network path, and SetDepth sets
 * panel depth and render queue.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InterMsg;

public partial class UIMsgReceive : MonoBehaviour {

	public class BgState {
		public const int STATE_LOGIN = 1;
		public const int STATE_SELECTCHAR = 2;
		public const int STATE_NONETWORKTIPS = 3;
	}
	
	public class BackStateFromGame{
		public const int BACK_STATE_NONE = 0;
		public const int BACK_STATE_LOGIN = 1;
		public const int BACK_STATE_SELECTCHAR = 2;
		public const int BACK_STATE_CONNECTAGAIN = 3;
	}
	
	private delegate void AddJob(AssetInfo info);
	private delegate void ClearDataEventHandler();
	private delegate void ClearJob(TaskType taskType);
	
	private void ShowNoNetworkTips()
	{
		// Returns early while the no-network panel exists or DisplayMap.mTarget is set, so
		// repeated calls don't rebuild the tips.
		if(noNetworkTipsPanel != null || DisplayMap.mTarget != null) {
			return;
		}
		
		if(_LoginController.mBg != null) {
			_LoginController.ShowStaticBG();
		}
		
		if(mNewFunctionTipsSpecial != null)
		{
			mNewFunctionTipsSpecial.DestroyTheEnd();
		}
		
		DisplayMap.ChangeMapLoading = false;
		
		_LoginController.mCheckNet = false;
		
		_tenLoopSound.GetComponent<AudioSource>().Stop();
		PlayDengLuSound();
		GarteRel.Msgparam mpm = new GarteRel.Msgparam();

		//清除其他玩家列表内容。
		OplayerS.OpenOtherPlayer(false, true);
		
		if(DisplayMap.mVDDPreLoader != null) {
			DisplayMap.mVDDPreLoader.DestroyTheEnd();
			DisplayMap.mVDDPreLoader = null;
		}

		// The reconnect tips are closed before the no-network tips are requested, so the two
		// panels are never shown together.
		if(connectAgainTipsPanel != null) {
			ClosePanel(CONNECTAGAINTIPS, true);
		}
		
		if(noNetworkTipsPanel == null) {
			mpm.msgType = UIMsgType.SHOWNONETWORKTIPS;
			uiToui(mpm);
		}
	
		if(smelterTipsPanel != null){
	    	Destroy(smelterTipsPanel);
            smelterTipsPanel = null;
            if(_smelterTipsSound != null) _smelterTipsSound.GetComponent<AudioSource>().Stop();
		}
	    
		if(itemTipPanel.gameObject.activeSelf) {
			itemTipPanel.gameObject.SetActive(false);
		}
		
		DisplayMap.mUpdatePos = false;
		DisplayMap.mIsOutHookPoint = false;
		
		DestroyGuildTipsPanel();
		PanelOut(true);
		OplayerS.CloseAllPanel();
	}
	
	private void ShowConnectAgainTips() {
		if(_LoginController.mBg != null) {
			_LoginController.ShowStaticBG();
		}
		
		m_Recieve.isSessionValid();
	}
	
	/// <summary>
	/// ClearEventTrigger runs before the early return, so triggers are cleared even when the
	/// reconnect panel is already open.
	/// </summary>
	private void GoConnectAgain() {
		ClearEventTrigger();
		if(connectAgainTipsPanel != null) return;
		_LoginController.mCheckNet = false;
		GameCameraEffect.DestroyMapLoading();
		mDelayDialog = false;
		DisplayMap.mIsAutoLogin = true;
		// Records that the return from the game is a reconnect rather than a return to login or
		// character select.
		mBackState = BackStateFromGame.BACK_STATE_CONNECTAGAIN;
		
		GarteRel.Msgparam mpm = new GarteRel.Msgparam();
		mpm.msgType = UIMsgType.QUITRELIVEPANEL;
		uiToui(mpm);
		CleanConnectAgainData();
		_tenLoopSound.GetComponent<AudioSource>().Stop();
		PlayDengLuSound();
		if(_GamePanelController.gameObject.activeSelf){
			mShortcutBar.NewFunctionTip.OutTip();
		}
	}

	/// <summary>
	/// One Msgparam object is reused for every message here; only msgType is overwritten between
	/// uiToui calls.
	/// </summary>
	private void CleanConnectAgainData() {
		ClearEventTrigger();
		GarteRel.Msgparam mpm = new GarteRel.Msgparam();
		mpm.msgType = UIMsgType.BGPANEL;
		uiToui(mpm);
		mpm.msgType = UIMsgType.SHOWCONNECTAGAINTIPS;
		uiToui(mpm);
		
		if(DisplayMap.mTarget != null) {
			DisplayMap.mTarget.StopMove();
		}
		DisplayMap.ChangeMapLoading = false;
		
		DisplayMap.mIsCrossAuto = false;
		DisplayMap.mUpdatePos = false;
		DisplayMap.mIsOutHookPoint = false;
		_DisplayGround.isingame = false;
		
		// The clear runs while holding queue's lock, so it cannot interleave with other code that
		// locks queue.
		lock(queue) {
			queue.Clear();
		}
		
		if(selectCharacterPanel != null) {
			ClosePanel(SELECTCHAR, true);
			selectCharacterPanel = null;
		}
		if(createCharacterPanel != null) {
			ClosePanel(CREATECHAR, true);
			createCharacterPanel = null;
		}
		
		Global.mInterClient.DestroyTheEnd();
		
		Rotary._LeftTopController.ClearCritText();
		
		if(newPlayerTipsPanel != null) {
			mpm.msgType = UIMsgType.QUITNEWPLAYERTIPS;
			uiToui(mpm);
		}

		if(DisplayMap.mTarget != null) {
			DisplayMap.mTarget.DestroyTheEnd(true);
			GameObject.Destroy(DisplayMap.mTarget.gameObject);
		}

		if (fuliPanel != null) {
			Destroy(fuliPanel);
			fuliPanel = null;
			fuliFlag = false;
		}

		if (fbcounttimePanel != null) {
			FBCOUNTTIME _FBCOUNTTIME = fbcounttimePanel.GetComponent<FBCOUNTTIME> ();
			if(_FBCOUNTTIME.TimeAnchor != null){
				Destroy(_FBCOUNTTIME.TimeAnchor);
			}
			Destroy (fbcounttimePanel);
			fbcounttimePanel = null;
			fbcountopenFlag = false;
		}

		if (pkcounttimePanel != null) {
			Destroy (pkcounttimePanel);
			pkcounttimePanel = null;
			pkcountopenFlag = false;
		}

		if (zyzPanel != null) {
			Destroy (zyzPanel);
			zyzPanel = null;
			zyzopenFlag = false;
		}

		ShowLeftTaskPanel (true);

		if (teaminvitePanel != null) {
			Destroy (teaminvitePanel);
			teaminvitePanel = null;
			TeamInviteopenFlag = false;
		}
		if (teamreqPanel != null) {
			Destroy (teamreqPanel);
			teamreqPanel = null;
			TeamReqopenFlag = false;
		}

		_xmlDataParse.TaskButtonClick();

		// Each tips panel id is closed before TipsNum is emptied below; clearing it first would
		// leave those panels open.
		foreach(int tipspanel in TipsNum) {
			ClosePanel(tipspanel, true);
		}
        
        Liveaddpoint = 0f;
        // A chained assignment sets all three counters to 0.
        mServerNowTime = RCHDCount = OldRCHDCount = 0;
        TipsNum.Clear();

        mEmailNum = 0;
        mLocalEmail.Clear();
        
        _ChatMessage.SkillTips.Clear();
        _ChatMessage.IsShowSkillTip = false;
        
        RecPKHDTS = true;
        
        // Type defaults to 0, so this gives JiaZai depth 5 with an automatic render queue.
        SetDepth(JiaZai, 5);
		
		if(smelterTipsPanel != null){
	    	Destroy(smelterTipsPanel);
            smelterTipsPanel = null;
            if(_smelterTipsSound != null) _smelterTipsSound.GetComponent<AudioSource>().Stop();
		}
	    
		if(itemTipPanel.gameObject.activeSelf) {
			itemTipPanel.gameObject.SetActive(false);
		}
		
		if(!littleMap.ShowRightTop) {
			littleMap.PickUpMapPanel();
		}

        if(FunPreNotice.instance != null)
        {
            FunPreNotice.instance.Close(true);
        }

        if(mAddPointPanel != null)  mAddPointPanel.On_Destroy();

		littleMap.CancelTips();
		
		_ChatMessage.ItemList.Clear();
		_ChatMessage.ReSetPos();
		
		ChatMessage.isChangItem = false;
		
		OplayerS.CloseAllPanel();
		
		DisplayMap.mAutoFightState = 0;
		
		DisplayMap.CleanData(false);
		DisplayMap.DestroyTheEnd(false);
		
		_LoginController.GameCon.SetActive(false);
		
		_gameMsgReceive.Buff.transform.parent = _GamePanelController.transform.parent;
		_gameMsgReceive.Buff.RemoveAllBuffItem();
		
		_LoginController.LittleMap.SetActive(false);
		
		_ChatMessage.gameObject.SetActive(false);
		DieExp.SetActive(false);
	
		_gameMsgReceive.CleanPlayerItem();

		_xmlDataParse.CleanData();
		XmlDataParse.mIsFirstOpenTask = true;

		DestroyGuildTipsPanel();
		PanelOut(false);
		
		if(mTaskTips.activeSelf) {
			mTaskTips.SetActive(false);
		}
        
        CloseTips();
		// EnterGame runs before the SHORTCUTBAR message is sent with the same reused Msgparam.
		_LoginController.EnterGame();
		mpm.msgType = UIMsgType.SHORTCUTBAR;
		uiToui(mpm);
		
		DisplayMap.CouldUseFeiXie = false;

		DisplayMap.initflag = false;
		
		DisplayMap.mFlyToFight = false;
		
		DisplayMap.mOneSkill = 0;
		
		DisplayMap.mIsDoTask = false;
		
		DisplayMap.mLastFindTargetID = 0;
		
		DisplayMap.mLastFindTargetName = string.Empty;
		
		DisplayMap.mTmzcState = string.Empty;
		
		// Runs last, after panels are destroyed and fields nulled, so the dropped objects and
		// their assets can be freed.
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	/// <summary>
	/// The mapping is inverted relative to the name: false calls BackToLogin(true), and true starts
	/// a reconnect.
	/// </summary>
	public void IsBackToLogin(bool is_backtologin) {
		if(!is_backtologin) {
			BackToLogin(true);
		} else {
			GoConnectAgain();
		}
	}
	
	/// <summary>
	/// Passes Type 1 to SetDepth, which fixes the start of the render queue; for example, Depth 0
	/// gives startingRenderQueue 3000.
	/// </summary>
	public void ShowLoadingBar(int Type = 0, int Depth = 0) {
		if(loadController != null) {
			SetDepth(loadController.gameObject, Depth, 1);
			loadController.StartLoadProcess(Type, false);
		}
	}
	
	/// <summary>
	/// Each panel is closed only when its field is set, and the field is then nulled so later null
	/// checks treat it as closed.
	/// </summary>
	private void CloseTips() {
		if(RCHDtips != null) {
			ClosePanel(RCHDTIPS, false);
			
			RCHDtips = null;
			RCHDtipsFlag = false;
		}
      
        if(getSpiritTipsPanel != null) {
			ClosePanel(GETSPIRITTIPS, false);
			getSpiritTipsPanel = null;
		}
        if(spiritTipsPanel != null) {
			ClosePanel(SPIRITTIPS, false);
			spiritTipsPanel = null;
		}
        if(mBuyPlugs!=null)
        {
            mBuyPlugs.Close_Click();
            BuyItemID = 0;
        }
        
		if(mAddPointPanel!=null)
		{
			mAddPointPanel.On_Destroy();
		}
		if(xueyufbPanel != null) {
			XueYuFB _XueYuFB = xueyufbPanel.GetComponent<XueYuFB>();
			_XueYuFB.Close();
		}
    }
    
	/// <summary>
	/// Coroutine that waits one second before showing the text. A null or empty string shows
	/// nothing, and a non-string param makes the cast throw.
	/// </summary>
	private IEnumerator SessionClosed(object param) {
		
		yield return new WaitForSeconds(1.0f);
		string tips = (string)param;
		if(!String.IsNullOrEmpty(tips)) {
			_LoginController.tipsText.text = tips;
			_LoginController.mAuthenTips.SetActive(true);
		}
	}

	/// <summary>
	/// Removes windowsId from both dictionaries when present; a missing key or null dictionary is
	/// skipped, and the little map is refreshed either way.
	/// </summary>
	public void ActivityNumHangder(int windowsId) {
		if(mDisposeFlag != null && mDisposeFlag.ContainsKey(windowsId)) {
			mDisposeFlag.Remove(windowsId);
		}
		if(mActivityNum != null && mActivityNum.ContainsKey(windowsId)) {
			mActivityNum.Remove(windowsId);
		}
		littleMap.SetActivityParam();
	}

	//获得各坐骑详情
	public void GetMountData(){
		// Requests 7 × 3 = 21 mount descriptions. For a known job, the base is reset on each outer
		// pass and then offset; for example, job 101 with l=2 and m=1 gives 10201001 + 20000000 +
		// 1000 = 30202001.
		int NPC_Type = 0;
		for(int l = 0;l < 7;l++) {
			switch(Global.mInterClient.mMainCharacter.mJob) {
				case 100:
					NPC_Type = 10101001;
					break;
				case 101:
					NPC_Type = 10201001;
					break;
				case 102:
					NPC_Type = 10301001;
					break;
			}
			NPC_Type += 10000000 * l;
			for(int m = 0;m < 3;m++) {
				Global.mInterClient.GetMountDesp(NPC_Type+ 1000 * m);
			}
		}
	}

    /// <summary>
    /// mPanel must not be null, because GetComponent is called on it. A panel without a UIPanel is
    /// left unchanged.
    /// </summary>
    public void SetDepth(GameObject mPanel, int mDepth, int Type = 0){
		
        UIPanel _UIPanel = mPanel.GetComponent<UIPanel>();

		if(_UIPanel != null){
			_UIPanel.depth = mDepth;

            // Type 1 pins the render queue to start at 3000 + depth, while any other Type leaves
            // queue order automatic.
            if(Type == 1)
            {
                _UIPanel.renderQueue = UIPanel.RenderQueue.StartAt;
                _UIPanel.startingRenderQueue = 3000 + mDepth;
            }
            else
            {
                _UIPanel.renderQueue = UIPanel.RenderQueue.Automatic;
            }

			// For these popup panels, an open guild tips panel whose type is not LeaveFB forces
			// depth 8 and an automatic queue, overriding the values above. Otherwise, when an
			// attribute, mount, wing or property panel is open, the popup moves to sorting layer
			// "Layer 2".
			if(mPanel == teaminvitePanel || mPanel == teamreqPanel || mPanel == vipalertPanel || mPanel == changItemTipsPanel || mPanel == activateTipsPanel || mPanel == taskTipsPanel || mPanel == FCM) {
				if(guildTipsPanel != null) {
					GuildTips _GuildTips = guildTipsPanel.GetComponent<GuildTips>();
					if(_GuildTips.mType != GuildTips.GuildType.LeaveFB) {
						_UIPanel.depth = 8;
						_UIPanel.renderQueue = UIPanel.RenderQueue.Automatic;
					} else {
						if(attributePanel != null || MountPanel != null || wingPanel != null || PlayerPropertyPanel != null) {
							_UIPanel.sortingLayerName = "Layer 2";
						}
					}
				} else {
					if(attributePanel != null || MountPanel != null || wingPanel != null || PlayerPropertyPanel != null) {
						_UIPanel.sortingLayerName = "Layer 2";
					}
				}
			}
		}
    }

	private void ShowLeftTaskPanel(bool show) {
		LeftTaskPanel.SetActive(show);
		// Also toggles the sibling named "2_ShouFang" under the same parent; if that child is
		// missing, FindChild returns null and this line throws.
		LeftTaskPanel.transform.parent.FindChild("2_ShouFang").gameObject.SetActive(show);
	}
	
	public string RemoveNumber(string key) {
		// Strips every digit; for example, "ab12c3" becomes "abc".
		return Regex.Replace(key, @"\d", string.Empty);
	}
	
	public string RemoveNotNumber(string key) {
		// Keeps only the digits; for example, "ab12c3" becomes "123".
		return Regex.Replace(key, @"[^\d]*", string.Empty);
	}
	
	/// <summary>
	/// Cuts the trailing digits by finding the last non-digit character. For "ab12c3", temp is
	/// "abc", the last character "c" is found at index 4, and the result is "ab12c".
	/// </summary>
	public string RemoveLastNum(string key) {
		string temp = RemoveNumber(key);
		// An all-digit or empty key leaves no non-digit character, so an empty string is returned.
		if(temp == string.Empty) return temp;
		string lastNumString = temp.Substring(temp.Length - 1);
		int endIndex = key.LastIndexOf(lastNumString);
		return key.Substring(0, endIndex + 1);
	}
}
