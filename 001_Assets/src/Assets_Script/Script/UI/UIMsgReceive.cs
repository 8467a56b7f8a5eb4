/*
 * Builds login-flow and in-game panels for the partial UIMsgReceive class from prefabs, and tears
 * game state down when the player leaves the game. Each load method instantiates its prefab only
 * while its panel field is still null; several also require UIPanelState and an open flag to still
 * match. It then parents the panel under Login, Windows or _BGController, resets its local
 * transform, sets its depth, and gives its controller a reference back to this object. BackToLogin
 * and BackToSelectChar record the destination in mBackState and mBgState, notify other panels
 * through uiToui, and stop looping sound. CleanLoginData and CleanSelectCharData then destroy the
 * map, open panels, chat, mail and static flags, and finally unload unused assets. loadLoading
 * runs the matching cleanup, keyed on mBackState, when the loading panel is first created.
 */
using GarteRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UI;

public partial class UIMsgReceive : MonoBehaviour
{
    /// <summary>
    /// Creates the loading panel only once. While loadingPanel is non-null, later calls do nothing,
    /// and that includes skipping the cleanup switch below.
    /// </summary>
    private void loadLoading(Object prefab, object param)
    {
        if (loadingPanel == null)
        {
            this.loadingPanel = (GameObject)Instantiate(prefab);

            this.loadingPanel.name = "Loading";

            // Assigning transform.parent keeps the world transform, so the local scale and
            // position are reset straight after to put the panel at the parent's origin at unit
            // scale. The loaders below repeat this pattern.
            this.loadingPanel.transform.parent = this.Login.transform;

            this.loadingPanel.transform.localScale = new Vector3(1f, 1f, 1f);

            this.loadingPanel.transform.localPosition = new Vector3(0, 0, 0);

            _tenLoopSound.GetComponent<AudioSource>().Stop();

            SetDepth(this.loadingPanel, KFYL, 1);

            this.loadController = this.loadingPanel.GetComponent<LoadingPanel>();
            // The controller is kept in the loadController field, marked as the plain loading
            // type, and given this object so it can call back.
            this.loadController.mType = LoadingPanel.MyType.LoadingPanel;
            this.loadController._uiMsgRce = this;

            //检查是否有其他界面需要清缓存
            switch (this.mBackState)
            {
                // The cleanup is chosen by mBackState, which BackToLogin and BackToSelectChar set
                // before leaving the game. BACK_STATE_CONNECTAGAIN runs neither cleanup, so all
                // game data stays in place.
                case BackStateFromGame.BACK_STATE_LOGIN://从游戏回到登陆界面
                    CleanLoginData();
                    break;
                case BackStateFromGame.BACK_STATE_SELECTCHAR://从游戏回到选人界面
                    CleanSelectCharData();
                    break;
                case BackStateFromGame.BACK_STATE_CONNECTAGAIN://从开始界面回到游戏中
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the no-network tip only while noNetworkTipsPanel is null. First it closes whichever
    /// login-flow panels still exist: login, character select, register, server select, character
    /// create and the reconnect tip. It then shows the background and hides the loading panel, so
    /// the tip is the only dialog left open.
    /// </summary>
    private void loadNoNetworkTips(Object prefab, object param)
    {
        if (noNetworkTipsPanel == null)
        {
            if (loginPanel != null)
            {
                ClosePanel(LOGINPANEL, true);
            }

            if (selectCharacterPanel != null)
            {
                ClosePanel(SELECTCHAR, true);
            }

            if (registerPanel != null)
            {
                ClosePanel(REGISTER, true);
            }

            if (selectServerPanel != null)
            {
                ClosePanel(SELECTSERV, true);
            }

            if (createCharacterPanel != null)
            {
                ClosePanel(CREATECHAR, true);
            }

            if (connectAgainTipsPanel != null)
            {
                ClosePanel(CONNECTAGAINTIPS, true);
            }

            if (bgPanel != null)
            {
                bgPanel.SetActive(true);
            }

            if (loadingPanel != null)
            {
                loadingPanel.SetActive(false);
            }

            this.noNetworkTipsPanel = (GameObject)Instantiate(prefab);

            this.noNetworkTipsPanel.transform.parent = this.Login.transform;

            this.noNetworkTipsPanel.transform.localScale = new Vector3(1f, 1f, 1f);

            this.noNetworkTipsPanel.transform.localPosition = new Vector3(0, 0, 0);
            _tenLoopSound.GetComponent<AudioSource>().Stop();

            SetDepth(this.noNetworkTipsPanel, GAMEINST, 1);

            _LoginController.mCheckNet = false;

            // mBgState is assigned before the BGPANEL message goes out through uiToui, so whatever
            // handles that message can already read STATE_NONETWORKTIPS.
            this.mBgState = BgState.STATE_NONETWORKTIPS;
            Msgparam msg = new Msgparam();
            msg.msgType = UIMsgType.BGPANEL;
            uiToui(msg);
        }
    }

    /// <summary>
    /// Runs the same teardown as loadNoNetworkTips, except that it closes the no-network tip
    /// instead of the reconnect tip. As a result, opening either tip closes the other.
    /// </summary>
    private void loadConnectAgainTips(Object prefab, object param)
    {
        if (connectAgainTipsPanel == null)
        {
            if (loginPanel != null)
            {
                ClosePanel(LOGINPANEL, true);
            }

            if (selectCharacterPanel != null)
            {
                ClosePanel(SELECTCHAR, true);
            }

            if (registerPanel != null)
            {
                ClosePanel(REGISTER, true);
            }

            if (selectServerPanel != null)
            {
                ClosePanel(SELECTSERV, true);
            }

            if (createCharacterPanel != null)
            {
                ClosePanel(CREATECHAR, true);
            }

            if (noNetworkTipsPanel != null)
            {
                ClosePanel(NONETWORKTIPS, true);
            }

            if (bgPanel != null)
            {
                bgPanel.SetActive(true);
            }

            if (loadingPanel != null)
            {
                loadingPanel.SetActive(false);
            }

            this.connectAgainTipsPanel = (GameObject)Instantiate(prefab);

            this.connectAgainTipsPanel.name = "ConnectAgain";

            this.connectAgainTipsPanel.transform.parent = this.Login.transform;

            this.connectAgainTipsPanel.transform.localScale = new Vector3(1f, 1f, 1f);

            this.connectAgainTipsPanel.transform.localPosition = new Vector3(0, 0, 0);
            _tenLoopSound.GetComponent<AudioSource>().Stop();

            SetDepth(this.connectAgainTipsPanel, NPCMAPPANEL, 1);

            // This is a local variable, not the loadController field, so the field keeps pointing
            // at the loading panel's controller. The reconnect tip reuses the LoadingPanel
            // component in ConnectAgainTips mode. Unlike loadLoading, it starts its load process
            // at once, with 0 and false.
            LoadingPanel loadController = this.connectAgainTipsPanel.GetComponent<LoadingPanel>();
            loadController.mType = LoadingPanel.MyType.ConnectAgainTips;
            loadController._uiMsgRce = this;
            loadController.StartLoadProcess(0, false);
        }
    }

    /// <summary>
    /// Builds the game-instance panel only while UIPanelState is still GAMEINST; if the state
    /// changed before the prefab arrived, nothing is built. The panel plays the UI open sound, sits
    /// under Login at depth 50, and hides JiaZai.
    /// </summary>
    private void loadGameInst(Object prefab, object param)
    {
        if (UIPanelState == GAMEINST && this.GameInstPanel == null)
        {
            this.GameInstPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.GameInstPanel.transform.parent = this.Login.transform;

            this.GameInstPanel.transform.localScale = new Vector3(1f, 1f, 1f);

            this.GameInstPanel.transform.localPosition = new Vector3(0, 0, 0);

            SetDepth(this.GameInstPanel, 50, 0);

            this.JiaZai.SetActive(false);
        }
    }

    private void loadRCHDTips(Object prefab, object param)
    {
    }

    /// <summary>
    /// Builds the death panel under Windows once, then sets IsDie. It hands RevivalController this
    /// object and the killer information kept in WhoKillMe.
    /// </summary>
    private void loadRevival(Object prefab, object param)
    {
        if (RevivalPanel == null)
        {
            this.RevivalPanel = (GameObject)Instantiate(prefab);

            this.RevivalPanel.transform.parent = this.Windows.transform;

            this.RevivalPanel.transform.localScale = new Vector3(1f, 1f, 1f);

            this.RevivalPanel.transform.localPosition = new Vector3(0, 0, 0);
            IsDie = true;
            Debug.Log("生成死亡界面预置体");
            
            // The UI camera's event mask and the main camera's culling mask are both set to 4096.
            // DieExp and the revival panel are moved to layer CHAT. While the player is dead,
            // clicks and rendering are therefore limited to the layers in that mask.
            _UICamera.eventReceiverMask = 4096;

            _Camera.cullingMask = 4096;
            DieExp.layer = CHAT;
            RevivalPanel.layer = CHAT;
            Debug.Log("只响应死亡界面点击事件");

            RevivalController RC = RevivalPanel.GetComponent<RevivalController>();
            RC._UIMsgReceive = this;
            RC.SetDieDate(WhoKillMe);
            Debug.Log("设置死亡界面参数");
        }
    }

    /// <summary>
    /// Builds the Kaifu panel once, and only if UIPanelState is KAIFU and KaifuPanelFlag is set.
    /// The panel sits 8 units below the _BGController origin, and OutTarget becomes QUITKAIFU.
    /// JiaZai is not hidden as in the other loaders; instead it is shifted to x = 100 with its y
    /// and z kept.
    /// </summary>
    private void loadKaifu(Object prefab, object param)
    {
        if ((UIPanelState == KAIFU) && KaifuPanelFlag)
        {
            if (kaifuPanel == null)
            {
                kaifuPanel = (GameObject)Instantiate(prefab);
                kaifuPanel.transform.parent = this._BGController.transform;
                kaifuPanel.transform.localScale = new Vector3(1f, 1f, 1f);
                SetDepth(kaifuPanel, SET, 0);
                kaifuPanel.transform.localPosition = new Vector3(0, -8, 0);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITKAIFU;
                kaifuController = kaifuPanel.GetComponent<KaifuActivityPanel>();
                JiaZai.transform.localPosition = new Vector3(100, JiaZai.transform.localPosition.y, JiaZai.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Nothing is built when param is null, rechargeActivityFlag is off, or the panel already
    /// exists. Otherwise param must be a Dictionary&lt;object, object&gt; holding an int under
    /// "talkid" and a string under "msg". A missing key throws KeyNotFoundException and a wrong
    /// value type throws InvalidCastException; both casts happen after the panel has been
    /// instantiated and stored.
    /// </summary>
    private void loadRECHARGEACTIVITY(Object prefab, object param)
    {
        if (rechargeActivityPanel == null && rechargeActivityFlag && param != null)
        {
            rechargeActivityPanel = (GameObject)Instantiate(prefab);
            rechargeActivityPanel.transform.parent = this._BGController.transform;
            rechargeActivityPanel.transform.localScale = new Vector3(1f, 1f, 1f);
            rechargeActivityPanel.transform.localPosition = new Vector3(0, 0, 0);
            rechargeActivity = rechargeActivityPanel.GetComponent<RechargeActivity>();
            rechargeActivity._UiMsgReceive = this;
            rechargeActivity.mItemTipPanel = itemTipPanel;
            Global.UIOpenSound();
            JiaZai.SetActive(false);
            _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITRECHARGEACTIVITY;
            Dictionary<object, object> dic = (Dictionary<object, object>)param;
            rechargeActivity.Init((int)dic["talkid"], (string)dic["msg"]);
        }
    }

    /// <summary>
    /// Needs UIPanelState == OFFLINE, offLineFlag, no existing panel and a non-null param. param
    /// must be a Dictionary&lt;object, object&gt; with a string under "msg". mlittleMap is set to
    /// littleMap before Offline.Init receives that string.
    /// </summary>
    private void loadOFFLINE(Object prefab, object param)
    {
        if ((UIPanelState == OFFLINE) && offLineFlag)
        {
            if (offLinePanel == null && param != null)
            {
                offLinePanel = (GameObject)Instantiate(prefab);
                offLinePanel.transform.parent = this._BGController.transform;
                offLinePanel.transform.localScale = new Vector3(1f, 1f, 1f);
                offLinePanel.transform.localPosition = new Vector3(0, 0, 0);
                offline = offLinePanel.GetComponent<Offline>();
                Global.UIOpenSound();
                JiaZai.SetActive(false);
                _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITOFFLINEPANEL;
                Dictionary<object, object> dic = (Dictionary<object, object>)param;
                offline.mlittleMap = littleMap;
                offline.Init((string)dic["msg"]);
            }
        }
    }

    /// <summary>
    /// Mount.Init gets param cast to string: a null param passes null, and any non-string value
    /// throws InvalidCastException. After the panel is built, Global.mInterClient.IconTalk is
    /// called with the fixed arguments shown, followed by the open sound.
    /// </summary>
    private void loadMount(Object prefab, object param)
    {
        if ((UIPanelState == MOUNT) && MountFlag)
        {
            if (MountPanel == null)
            {
                MountPanel = (GameObject)Instantiate(prefab);
                MountPanel.transform.parent = this._BGController.transform;
                MountPanel.transform.localScale = new Vector3(1f, 1f, 1f);
                MountPanel.transform.localPosition = new Vector3(0, 0, 0);       

                SetDepth(MountPanel, SET, 0);
                mount = MountPanel.GetComponent<Mount>();
                mount.Init((string)param);

                Global.mInterClient.IconTalk("MountSystem", string.Empty, "200");
                Global.UIOpenSound();
                JiaZai.SetActive(false);
            }
        }
    }

    /// <summary>
    /// param is passed with `as XmlDataParse`, so a value of any other type reaches setMessage as
    /// null instead of throwing.
    /// </summary>
    private void loadZhuanShengShiZhe(Object prefab, object param)
    {
        if ((UIPanelState == ZHUANSHENGSHIZHE) && ZhuanShengShiZheFlag)
        {
            if (ZhuanshengPanel == null)
            {
                ZhuanshengPanel = (GameObject)Instantiate(prefab);
                ZhuanshengPanel.transform.parent = this.Windows.transform;
                ZhuanshengPanel.transform.localScale = new Vector3(1f, 1f, 1f);
                ZhuanshengPanel.transform.localPosition = new Vector3(0, 0, 0);
                Zhuanshengshizhe zhuanshengController = ZhuanshengPanel.GetComponent<Zhuanshengshizhe>();
                zhuanshengController.setMessage(param as XmlDataParse);
                Global.UIOpenSound();
                JiaZai.SetActive(false);
            }
        }
    }

    //清除所有EventTrigger
    private void ClearEventTrigger()
    {
        // InitObservers adds ClearAssetLoad, NewFunctionNoticeController.Instance.ClearAll (only
        // when an instance exists) and the task-label clearing to _ClearData. The delegate is then
        // invoked, running its handlers in the order they were added. The null check covers a
        // delegate with no subscribers.
        InitObservers();
        if (_ClearData != null)
        {
            _ClearData();
        }
    }

    //清除资源加载队列
    private void ClearAssetLoad()
    {
        _clearJob(TaskType.MAP);
        GarteRel.StaticData.ClearAll();
    }

    private void InitObservers()
    {
        _ClearData += ClearAssetLoad;
        if (NewFunctionNoticeController.Instance != null)
        {
            _ClearData += NewFunctionNoticeController.Instance.ClearAll;
        }
        // XmlDataParse.mInstance is dereferenced without a null check, unlike
        // NewFunctionNoticeController.Instance. It must therefore exist whenever ClearEventTrigger
        // runs.
        _ClearData += XmlDataParse.mInstance.taskLabelData.ClearLabels;
    }

    /// <summary>
    /// Configures _BGController's frame and inner background for the JYL view, then starts loading
    /// the "jylpanel" bundle. loadJYLPanel is the completion callback and builds the panel once the
    /// bundle arrives.
    /// </summary>
    public void LoadJYL()
    {
        //背影
        _BGController.center_x = 0;
        _BGController.center_y = -25;
        _BGController.width = 940;
        _BGController.height = 474;
        _BGController.innerToTop = TRANSFER;
        _BGController.innerBGLeftX = -444;
        _BGController.innerBGTopY = 208;
        _BGController.innerBGWidth = 891;
        _BGController.innerBGHeight = 461;
        _BGController.ShowBG(false, false, false, 0);
        _BGController.ChangeInnerBG("1-8-BG_0");
        loadAssetBundle("jylpanel", new AssetInfo.loadAssetBundleComplete(loadJYLPanel), null);
    }

    /// <summary>
    /// UIPanelState becomes JYL only when the bundle has loaded, not when LoadJYL is called. retVal
    /// must be a GameObject prefab.
    /// </summary>
    private void loadJYLPanel(object retVal, object param)
    {
        //背影内容界面
        UIPanelState = JYL;
        GameObject envir = (GameObject)GameObject.Instantiate(retVal as GameObject);
        jylPanel = envir;
        jylPanel.transform.parent = this.BGController.transform;
        jylPanel.transform.localScale = new Vector3(1f, 1f, 1f);
        jylPanel.transform.localPosition = Vector3.zero;
        _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITJYLPANEL;
    }

    //切换到登录界面
    private void BackToLogin(bool shouldCallLogin = true)
    {
        // Leaving the game for the login screen: restores the static login background if one
        // exists, and clears attack effects, event triggers and map loading. BACK_STATE_LOGIN and
        // STATE_LOGIN are recorded before the QUITRELIVEPANEL message is sent.
        if (_LoginController.mBg != null)
            _LoginController.ShowStaticBG();
        if (mNewFunctionTipsSpecial != null)
            mNewFunctionTipsSpecial.DestroyTheEnd();
        GameMsgReceive.ClearAttackEffectList();
        ClearEventTrigger();
        GameCameraEffect.DestroyMapLoading();
        _LoginController.mCheckNet = false;
        mDelayDialog = false;
        this.mBackState = BackStateFromGame.BACK_STATE_LOGIN;
        mBgState = BgState.STATE_LOGIN;
        Msgparam msg = new Msgparam();
        msg.msgType = UIMsgType.QUITRELIVEPANEL;
        uiToui(msg);
        // mDisposeFlag is emptied and then dropped, so later code sees null rather than an empty
        // collection.
        if (mDisposeFlag != null)
        {
            mDisposeFlag.Clear();
            mDisposeFlag = null;
        }
        _tenLoopSound.GetComponent<AudioSource>().Stop();
        // The shortcut bar's new-function tip is only withdrawn while the game panel is active.
        if (_GamePanelController.gameObject.activeSelf)
        {
            mShortcutBar.NewFunctionTip.OutTip();
        }
        // CleanLoginData always sets mIsGameBack to true, so the branch below runs whenever the
        // cleanup returns normally. It resets the flag and then calls SwitchAccount on m_Recieve,
        // unless shouldCallLogin is false.
        CleanLoginData();
        if (mIsGameBack)
        {
            mIsGameBack = false;
            if(shouldCallLogin)
                m_Recieve.SwitchAccount();
        }
    }

    //清楚登录界面的数据
    private void CleanLoginData()
    {
        // Full teardown for the return to login. Handlers and loaders go first, then chat, other
        // players and DisplayMap movement flags. Next come the map target, game data, mail and
        // open panels, and last a reset of static flags, asset unloading and a garbage collection.
        // One Msgparam is reused for every uiToui call here, with only msgType changed.
        ClearEventTrigger();
        Msgparam msg = new Msgparam();

        if (mNewFunctionTipsSpecial != null)
            mNewFunctionTipsSpecial.DestroyTheEnd();
        GameMsgReceive.ClearAttackEffectList();
        GameCameraEffect.DestroyMapLoading();
        mIsGameBack = true;
        //清空聊天栏
        _ChatMessage.ItemList.Clear();
        _ChatMessage.ReSetPos();
        ChatMessage.isChangItem = false;

        OplayerS.OpenOtherPlayer(false, true);
        if (DisplayMap.mVDDPreLoader != null)
        {
            DisplayMap.mVDDPreLoader.DestroyTheEnd();
            DisplayMap.mVDDPreLoader = null;
        }
        if (DisplayMap.mTarget != null)
        {
            DisplayMap.mTarget.StopMove();
        }

        DisplayMap.mIsCrossAuto = false;
        DisplayMap.mUpdatePos = false;
        DisplayMap.mIsOutHookPoint = false;

        _DisplayGround.isingame = false;
        Rotary._LeftTopController.ClearCritText();

        OplayerS.CloseAllPanel();
        // The queue is cleared under a lock on itself, so the clear cannot interleave with other
        // code that locks the same object while using it.
        lock (queue)
        {
            queue.Clear();
        }
        // mConnectState and mIsAutoLogin are reset only in this path; CleanSelectCharData leaves
        // them untouched.
        DisplayMap.mConnectState = 0;
        DisplayMap.mIsAutoLogin = false;
        if (newPlayerTipsPanel != null)
        {
            msg.msgType = UIMsgType.QUITNEWPLAYERTIPS;
            uiToui(msg);
        }
        Global.mInterClient.DestroyTheEnd();
        //清空地图
        if (DisplayMap.mTarget != null)
        {
            // DestroyTheEnd(true) runs on the target component before its GameObject is destroyed.
            // Destroy takes effect only at the end of the frame.
            DisplayMap.mTarget.DestroyTheEnd(true);
            Destroy(DisplayMap.mTarget.gameObject);
        }

        if (littleMap.ShowRightTop == false)
        {
            littleMap.PickUpMapPanel();
        }

		if (FunPreNotice.instance != null)
		{
			FunPreNotice.instance.Close(true);
		}

		if (mAddPointPanel != null)
			mAddPointPanel.On_Destroy();

        littleMap.CancelTips();
        //清除游戏数据
        DisplayMap.CleanData(true);
        _xmlDataParse.CleanData();
        DisplayMap.DestroyTheEnd(true);
        //清空邮件
        _gameMsgReceive.MeetList.Clear();


        //清除其他人数据
        _gameMsgReceive.CleanPlayerItem();


        //关闭附例
        if (fuliPanel != null)
        {
            Destroy(fuliPanel);
            fuliPanel = null;
            fuliFlag = false;
        }

        //关闭房间倒计时
        if (fbcounttimePanel != null)
        {
            // The controller's TimeAnchor is destroyed on its own before the panel. Every panel
            // closed in this block has its field nulled and its open flag cleared together.
            FBCOUNTTIME fbccontroller = fbcounttimePanel.GetComponent<FBCOUNTTIME>();
            if (fbccontroller.TimeAnchor != null)
            {
                Destroy(fbccontroller.TimeAnchor);
            }
            Destroy(fbcounttimePanel);
            fbcounttimePanel = null;
            fbcountopenFlag = false;
        }

        //关闭pk倒计时
        if (pkcounttimePanel != null)
        {

            Destroy(pkcounttimePanel);
            pkcounttimePanel = null;
            pkcountopenFlag = false;
        }


        //关闭幻魔密窟
        if (zyzPanel != null)
        {
            Destroy(zyzPanel);
            zyzPanel = null;
            zyzopenFlag = false;
        }

        //显示任务列表
        ShowLeftTaskPanel(true);


        //关闭组队邀请
        if (teaminvitePanel != null)
        {
            Destroy(teaminvitePanel);
            teaminvitePanel = null;
            TeamInviteopenFlag = false;
        }

        //关闭组队申请
        if (teamreqPanel != null)
        {
            Destroy(teamreqPanel);
            teamreqPanel = null;
            TeamReqopenFlag = false;
        }

        _xmlDataParse.TaskButtonClick();

        // TipsNum entries equal to TSTIPS are not closed through ClosePanel; instead every object
        // in mTSTIPSList is destroyed and the list emptied. TipsNum itself is cleared only after
        // the loop, because changing it inside the foreach would invalidate the enumerator.
        foreach (int num in TipsNum)
        {
            if (num == UIMsgReceive.TSTIPS)
            {
                if (mTSTIPSList.Count > 0)
                {
                    for (int i = 0; i < mTSTIPSList.Count; i++)
                    {
                        Destroy(mTSTIPSList[i]);
                    }
                    mTSTIPSList.Clear();
                }
            }
            else
            {
                ClosePanel(num, true);
            }
        }
        Liveaddpoint = 0;

        mEmailNum = 0;
        mLocalEmail.Clear();

        mServerNowTime = 0;
        RCHDCount = 0;
        OldRCHDCount = 0;

        TipsNum.Clear();
        _ChatMessage.SkillTips.Clear();
        _ChatMessage.IsShowSkillTip = false;
        RecPKHDTS = true;


        SetDepth(JiaZai, 5, 0);

        // itemTipPanel is only hidden, not destroyed. It is a long-lived object that loaders such
        // as loadRECHARGEACTIVITY hand to their controllers.
        if (itemTipPanel.gameObject.activeSelf)
        {
            itemTipPanel.gameObject.SetActive(false);
        }
        DisplayMap.mAutoFightState = (int)AutoFightState.NO;
        _LoginController.GameCon.SetActive(false);
        // Buff is moved under the game panel's parent before its items are removed. The game,
        // minimap and chat objects are then deactivated rather than destroyed.
        _gameMsgReceive.Buff.transform.parent = _GamePanelController.transform.parent;
        _gameMsgReceive.Buff.RemoveAllBuffItem();
        _LoginController.LittleMap.SetActive(false);
        _ChatMessage.gameObject.SetActive(false);
        DieExp.SetActive(false);

        CloseTips();
        msg.msgType = UIMsgType.SHORTCUTBAR;
        uiToui(msg);

        DisplayMap.CouldUseFeiXie = false;//gamemsgreceive.cs里用了，不置为false开始游戏下次进入会出错
        DisplayMap.ChangeMapLoading = false;//gamemsgreceive.cs里用了，不置为false任务NPC对话会死掉
        // These DisplayMap and XmlDataParse values are static and outlive the scene objects, so
        // they are reset by hand. mIsFirstOpenTask goes back to true, and the target name and
        // mTmzcState go back to empty strings.
        DisplayMap.initflag = false;
        DisplayMap.mFlyToFight = false;
        DisplayMap.mOneSkill = 0;
        DisplayMap.mIsDoTask = false;
        DisplayMap.mLastFindTargetID = 0;
        DisplayMap.mLastFindTargetName = string.Empty;
        DisplayMap.mTmzcState = string.Empty;
        XmlDataParse.mIsFirstOpenTask = true;
        DestroyGuildTipsPanel();

        PanelOut(false);

        if (mTaskTips.activeSelf)
            mTaskTips.SetActive(false);

        // The smelter tip sound is stopped only when the panel existed and _smelterTipsSound is
        // set.
        if (smelterTipsPanel != null)
        {
            Destroy(smelterTipsPanel);
            smelterTipsPanel = null;
            if (_smelterTipsSound != null)
            {
                _smelterTipsSound.GetComponent<UnityEngine.AudioSource>().Stop();
            }
        }

        // Runs last, after the references above have been dropped. It unloads assets that are no
        // longer referenced and forces a full collection.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    //切换到角色选择界面
    private void BackToSelectChar()
    {
        // Leaving for character select. Preparation matches BackToLogin, but BACK_STATE_SELECTCHAR
        // and STATE_SELECTCHAR are recorded, and LOADINGPANEL is sent before QUITRELIVEPANEL. Game
        // data is not cleaned here; that is left to CleanSelectCharData, which loadLoading runs
        // when it finds BACK_STATE_SELECTCHAR in mBackState.
        if (_LoginController.mBg != null)
            _LoginController.ShowStaticBG();
        GameMsgReceive.ClearAttackEffectList();
        if (mNewFunctionTipsSpecial != null)
            mNewFunctionTipsSpecial.DestroyTheEnd();
        GameCameraEffect.DestroyMapLoading();
        ClearEventTrigger();
        _LoginController.mCheckNet = false;
        mDelayDialog = false;
        this.mBackState = BackStateFromGame.BACK_STATE_SELECTCHAR;
        mBgState = BgState.STATE_SELECTCHAR;
        Msgparam msg = new Msgparam();
        msg.msgType = UIMsgType.LOADINGPANEL;
        uiToui(msg);
        msg.msgType = UIMsgType.QUITRELIVEPANEL;
        uiToui(msg);
        if (mDisposeFlag != null)
        {
            mDisposeFlag.Clear();
            mDisposeFlag = null;
        }
        _tenLoopSound.GetComponent<AudioSource>().Stop();
        if (_GamePanelController.gameObject.activeSelf)
        {
            mShortcutBar.NewFunctionTip.OutTip();
        }
    }

    //清除角色选择界面数据
    private void CleanSelectCharData()
    {
        // Largely mirrors CleanLoginData, with these differences. It calls GameCameraEffect.InMap
        // and sends BGPANEL first, passes false to DisplayMap.CleanData and DestroyTheEnd, and
        // leaves mIsGameBack, mConnectState and mIsAutoLogin alone. It also calls
        // _LoginController.EnterGame before the SHORTCUTBAR message.
        ClearEventTrigger();
        GameCameraEffect.InMap();
        Msgparam msg = new Msgparam();

        msg.msgType = UIMsgType.BGPANEL;
        uiToui(msg);
        GameMsgReceive.ClearAttackEffectList();
        if (mNewFunctionTipsSpecial != null)
            mNewFunctionTipsSpecial.DestroyTheEnd();

        OplayerS.OpenOtherPlayer(false, true);
        if (DisplayMap.mVDDPreLoader != null)
        {
            DisplayMap.mVDDPreLoader.DestroyTheEnd();
            DisplayMap.mVDDPreLoader = null;
        }
        if (DisplayMap.mTarget != null)
        {
            DisplayMap.mTarget.StopMove();
        }
        DisplayMap.mIsCrossAuto = false;
        DisplayMap.mUpdatePos = false;
        DisplayMap.mIsOutHookPoint = false;
        _DisplayGround.isingame = false;
        Rotary._LeftTopController.ClearCritText();

        OplayerS.CloseAllPanel();
        lock (queue)
        {
            queue.Clear();
        }

        if (newPlayerTipsPanel != null)
        {
            msg.msgType = UIMsgType.QUITNEWPLAYERTIPS;
            uiToui(msg);
        }

        Global.mInterClient.DestroyTheEnd();
        //清空地图
        if (DisplayMap.mTarget != null)
        {
            DisplayMap.mTarget.DestroyTheEnd(true);
            Destroy(DisplayMap.mTarget.gameObject);
        }


        //关闭附例
        if (fuliPanel != null)
        {
            Destroy(fuliPanel);
            fuliPanel = null;
            fuliFlag = false;
        }


        //关闭房间倒计时
        if (fbcounttimePanel != null)
        {
            FBCOUNTTIME fbccontroller = fbcounttimePanel.GetComponent<FBCOUNTTIME>();
            if (fbccontroller.TimeAnchor != null)
            {
                Destroy(fbccontroller.TimeAnchor);
            }
            Destroy(fbcounttimePanel);
            fbcounttimePanel = null;
            fbcountopenFlag = false;
        }

        //关闭pk倒计时
        if (pkcounttimePanel != null)
        {

            Destroy(pkcounttimePanel);
            pkcounttimePanel = null;
            pkcountopenFlag = false;
        }


        //关闭幻魔密窟
        if (zyzPanel != null)
        {
            Destroy(zyzPanel);
            zyzPanel = null;
            zyzopenFlag = false;
        }

        //显示任务列表
        ShowLeftTaskPanel(true);


        //关闭组队邀请
        if (teaminvitePanel != null)
        {
            Destroy(teaminvitePanel);
            teaminvitePanel = null;
            TeamInviteopenFlag = false;
        }

        //关闭组队申请
        if (teamreqPanel != null)
        {
            Destroy(teamreqPanel);
            teamreqPanel = null;
            TeamReqopenFlag = false;
        }

        _xmlDataParse.TaskButtonClick();

        //关闭小乌龟熔炉提示
        if (smelterTipsPanel != null)
        {
            Destroy(smelterTipsPanel);
            smelterTipsPanel = null;
            if (_smelterTipsSound != null)
            {
                
                _smelterTipsSound.GetComponent<UnityEngine.AudioSource>().Stop();
            }
        }


        if (itemTipPanel.gameObject.activeSelf)
        {
            itemTipPanel.gameObject.SetActive(false);
        }

        foreach (int num in TipsNum)
        {
            ClosePanel(num, true);
        }

        if (littleMap.ShowRightTop == false)
        {
            littleMap.PickUpMapPanel();
        }

		if (FunPreNotice.instance != null)
		{
			FunPreNotice.instance.Close(true);
		}

		if (mAddPointPanel != null)
			mAddPointPanel.On_Destroy();

		Liveaddpoint = 0;
        mEmailNum = 0;
        mLocalEmail.Clear();

        mServerNowTime = 0;
        RCHDCount = 0;
        OldRCHDCount = 0;
        TipsNum.Clear();
        _ChatMessage.SkillTips.Clear();
        _ChatMessage.IsShowSkillTip = false;
        RecPKHDTS = true;


        SetDepth(JiaZai, 5, 0);

        littleMap.CancelTips();
        //清空聊天栏
        _ChatMessage.ItemList.Clear();
        _ChatMessage.ReSetPos();
        ChatMessage.isChangItem = false;
        DisplayMap.ChangeMapLoading = false;

        DisplayMap.mAutoFightState = (int)AutoFightState.NO;
        DisplayMap.CleanData(false);
        _xmlDataParse.CleanData();
        DisplayMap.DestroyTheEnd(false);

        //清空邮件
        _gameMsgReceive.MeetList.Clear();

        //清除其他人数据
        _gameMsgReceive.CleanPlayerItem();

        _LoginController.GameCon.SetActive(false);
        _gameMsgReceive.Buff.transform.parent = _GamePanelController.transform.parent;
        _gameMsgReceive.Buff.RemoveAllBuffItem();
        _LoginController.LittleMap.SetActive(false);
        _ChatMessage.gameObject.SetActive(false);
        DieExp.SetActive(false);

        _LoginController.EnterGame();

        msg.msgType = UIMsgType.SHORTCUTBAR;
        uiToui(msg);

        DisplayMap.CouldUseFeiXie = false;//gamemsgreceive.cs里用了，不置为false开始游戏下次进入会出错
        // Static flags are reset the same way as on the login path, except that ChangeMapLoading
        // was already cleared earlier in this method.
        DisplayMap.initflag = false;
        DisplayMap.mFlyToFight = false;
        DisplayMap.mOneSkill = 0;
        DisplayMap.mIsDoTask = false;
        DisplayMap.mLastFindTargetID = 0;
        DisplayMap.mLastFindTargetName = string.Empty;
        DisplayMap.mTmzcState = string.Empty;
        XmlDataParse.mIsFirstOpenTask = true;


        CloseTips();

        DestroyGuildTipsPanel();

        PanelOut(false);

        if (mTaskTips.activeSelf)
            mTaskTips.SetActive(false);

        // As on the login path, unused assets are unloaded and a full collection is forced only
        // after all game data and panels above have been released.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
