/*
 * Runs a scripted, step-by-step tutorial over the forging and strengthening UI. Start lowers the
 * looping background music, shows the speaker "stop" icons when the saved preferences say sound is
 * off, and sends two setup messages. It then spawns a background sprite with an intro text, and
 * Update fades in each label in LabelArr about two seconds apart. Once the labels are shown and
 * the first voice clip has finished, MoveGuide points the pulsing circle and the hint panel at the
 * portrait button. After that, Guide_Click (also reached through Pass) treats mIndex as a step
 * counter: it runs the action for the current step, then increments it, so steps 0 to 7 must
 * happen in order. A step whose target object is not in the scene yet sets mCheckQianghua, and
 * Update keeps polling until it can resume that step; the close paths restore the saved music
 * volume and restart task fetching.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarteRel;

public class SmelterTips : MonoBehaviour
{
    /// <summary>
    /// Pointer panel that each step moves next to its target, with its local z forced to -2 as the
    /// circle, rect and tips panel are.
    /// </summary>
    public GameObject GuidePanel;
    /// <summary>
    /// Update derives its alpha from its local y as (40 - y) / 40: y = 0 gives 1, y = 20 gives 0.5,
    /// y = 40 gives 0.
    /// </summary>
    public UISprite mMoveGuide;
    /// <summary>
    /// Circle highlight used for icon targets; it pulses through the ping-pong scale tween started
    /// in Start.
    /// </summary>
    public GameObject mCircle;
    /// <summary>
    /// Rectangle highlight, used instead of the circle only at step 4, where it is resized to 250
    /// by 120 over the strengthen button.
    /// </summary>
    public GameObject mRect;
    public GameObject BgSprite;
    public GameObject LabelPanel;
    public List<UILabel> LabelArr = new List<UILabel>();
    private int GuideEffectStatus = 0;
    private float GuideEffectTime = 0;
    public UIPanel mUiPanel;
    /// <summary>
    /// Starts above the 2.0 threshold, so the first label begins fading on the first Update instead
    /// of after a two-second wait.
    /// </summary>
    private float LabelTime = 2.5f;
    /// <summary>
    /// Starts at -1 so that the first increment in Update selects LabelArr[0].
    /// </summary>
    private int LabelStatus = -1;
    private bool PlayLabel = false;
    public GameObject PortraitButton;
    public GameObject FurnaceButton;
    Vector3 mPortraitButtonScale = new Vector3(0, 0, 0);
    Vector3 mFurnaceButtonScale = new Vector3(0, 0, 0);
    /// <summary>
    /// Tutorial step counter. Guide_Click advances it after every dispatched step, and Update and
    /// HideBgPanel read it to decide which step to resume or run.
    /// </summary>
    public int mIndex = 0;
    public UISprite Movies;
    public UITexture Qianghuashi;
    public UITexture Baoshi;
    public UITexture BdGold;
    public Shader mShader;
    public UIPanel ImgPanel;
    public GameObject BgPanel;
    public GameObject CloseButton;
    /// <summary>
    /// Blocks Guide_Click while a step is waiting for its delayed or deferred target move. The Move
    /// methods clear it once the highlight is placed; if their target is missing, it stays set
    /// until Update retries them.
    /// </summary>
    public bool mGuideMoving = false;
    
    public XmlDataParse _xmlDataParse = null;	

    /// <summary>
    /// Set when a step's target object cannot be found yet; Update then polls for the equipment
    /// slot every frame and re-runs the matching Move method.
    /// </summary>
    bool mCheckQianghua = false;
    bool mCheckXiangqian = false;
	
	private SmelterTipsSound mSmelterTipsSound;
	
	public GameObject mTipsPanel;
	public UIPanel mTipsUIPanel;
	public UILabel mTipsText;
	public GameObject mTiaoguoGo;
	public GameObject mFinishText;
	
    private UIMsgReceive _uiMsgRec;
    public UIButtonMessage uiButMsg;
	
	/// <summary>
	/// Three lines of hint text. Every step writes all three, and lines it does not need get
	/// string.Empty so that text from the previous step does not linger.
	/// </summary>
	public List<UILabel> mTipsLabList;
	/// <summary>
	/// The two speaker "stop" icons. Whether index 0 is active is used as the mute state by
	/// ClickLaba and by the steps that set the voice volume.
	/// </summary>
	public List<GameObject> mLabaStopList;

    public UILabel Label_1;
	
	public GameObject acceptButton;
    public GameObject cancelButton;

	public GameObject LabaStop1;
	public GameObject LabaStop2;
	
	public BoxCollider SmeltertpisBoxCollider;
	
    /// <summary>
    /// Set only by ShowGuide, so doCloseUI closes the tutorial only after the final success hint
    /// has been shown.
    /// </summary>
    private bool IsCilckout = false;
	
	/// <summary>
	/// Volume of GameMusic[1] as it was before Start lowered it; AudioRset and CancelCloseUI put it
	/// back.
	/// </summary>
	float tenLoopSound;
	
    // Use this for initialization
    void Start()
    {

        // Fetched first because almost every later step reads from it: music sources, anchors, the
        // smelter panel and the shortcut bar.
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();

        GameObject SmelterTipsSound = GameObject.Find("SmelterTipsSound");
        mSmelterTipsSound = SmelterTipsSound.GetComponent<SmelterTipsSound>();
		
		// 降低循环音效的声音
		tenLoopSound = _uiMsgRec.GameMusic[1].volume;
		// The volume saved just above is restored by AudioRset; for example, 0.8 becomes 0.6 while
		// the tutorial runs.
		_uiMsgRec.GameMusic[1].volume = _uiMsgRec.GameMusic[1].volume * 0.75f;
		
	
        // Fills indexes 0 and 1, which all later code uses directly, so this must run before any
        // step touches the icons.
        mLabaStopList.Add(LabaStop1);
		mLabaStopList.Add(LabaStop2);
		// PlayerPrefs.GetInt returns 0 for a missing key, so sound counts as off only when one of
		// these keys is stored as 1.
		int isAllMusicOff = PlayerPrefs.GetInt("isAllMusicOff");                           
		int isIncidentalMusicOn= PlayerPrefs.GetInt("isIncidentalMusicOn");                           
		
		// Either flag set to 1 means muted: both stop icons are shown and the voice source is
		// silenced.
		if (isAllMusicOff == 1 || isIncidentalMusicOn == 1)
		{	
			
			mLabaStopList[0].SetActive(true);
			mLabaStopList[1].SetActive(true);
			
			mSmelterTipsSound.GetComponent<AudioSource>().volume = 0.0f;
		}
		
		// When DisplayMap asks for a camera size change, the UI camera takes
		// DisplayMap.UICameraSize and LoginController.startChange is cleared.
		if (DisplayMap.ChangeCameraSize)
		{
			LoginController.startChange = false;
			UICamera.mainCamera.orthographicSize = DisplayMap.UICameraSize;
		}
		
		
		
		// The skip object stays visible and the finish text hidden until step 5 swaps them.
		mTiaoguoGo.SetActive(true);
		mFinishText.SetActive(false);
		
		
        
    	// All pointer pieces stay hidden until MoveGuide places them on the portrait button.
    	GuidePanel.SetActive(false);
        mCircle.SetActive(false);
        mRect.SetActive(false);
        CloseButton.SetActive(false);

		mTipsPanel.SetActive(false);

		// Makes the icons match the preference in both directions, so they are hidden again when
		// neither flag is 1.
		mLabaStopList[0].SetActive(isAllMusicOff == 1 || isIncidentalMusicOn == 1);
		mLabaStopList[1].SetActive(isAllMusicOff == 1 || isIncidentalMusicOn == 1);
		
		acceptButton.SetActive(true);
    	cancelButton.SetActive(true);
		
		// A global listener volume of zero also shows the muted icons, even when the preferences
		// do not say so.
		if (AudioListener.volume == 0.0f)
		{
			mLabaStopList[0].SetActive(true);
			mLabaStopList[1].SetActive(true);
		}

		// One Msgparam instance is reused for both messages; the second send changes only msgType,
		// so every other field keeps its value from the first.
		GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 4153;
        Global.mUIReceive.SendMessage("uiToui", param);
		
		param.msgType = 3;
        Global.mUIReceive.SendMessage("uiToui", param);
		
        if (SmelterTipsSound != null){
			mSmelterTipsSound = SmelterTipsSound.GetComponent<SmelterTipsSound>();
		}
		
		if (mSmelterTipsSound != null)
		{
			// Voice volume is 0 when muted and 1 otherwise. The first clip is loaded from
			// Resources and played, and Update waits for this clip to end before it moves the
			// guide on.
			mSmelterTipsSound.GetComponent<AudioSource>().volume = (isAllMusicOff == 1 || isIncidentalMusicOn == 1) ? 0.0f : 1.0f;
			mSmelterTipsSound.audio001 = Resources.Load("Audio/SmelterTips/smeltertips001", typeof(AudioClip)) as AudioClip;
			mSmelterTipsSound.PlaySound("001");
		}
		

        // _xmlDataParse stays null when Global.mGameReceive is null; AudioRset and CancelCloseUI
        // call StartToGetTask on it.
        GameObject g = Global.mGameReceive;
        if (g != null)
        {
            _xmlDataParse = g.GetComponent<XmlDataParse>();
        }

        // The background is created as a child of this object with zero local position and unit
        // scale. The intro text and the click target are set only when the prefab loads.
        GameObject BgSpritePrefab = Resources.Load("Holy/BgSprite", typeof(GameObject)) as GameObject;
        if (BgSpritePrefab != null)
        {
            BgSprite = (GameObject)Instantiate(BgSpritePrefab);
            BgSprite.transform.parent = transform;
            BgSprite.transform.localPosition = Vector3.zero;
            BgSprite.transform.localScale = Vector3.one;
            UISprite BgUiSprite = BgSprite.GetComponent<UISprite>();            	
            
            // Bracketed hex codes set the text colour up to the next [-]. The main character's
            // mName is read through a cast to InterMsg.InterGhost.
            Label_1.text = "[ffffff]恭喜您开启了[ffff00]锻造功能[-]！[-]\n\n" +
						"[00ff00]强化之法[-][ffffff]已经遗失千年，许多人穷其一生[-]\n\n" + 
						"[ffffff]苦苦追寻也未找到。[-][ff7d00]" + ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mName + "[-][ffffff]您一定[-]\n\n" + 
						"[ffffff]是天命所归之人！让我指引您进行[00ff00]强化操作[-]吧！[-]";
            
			if (BgUiSprite != null)
			{
				// Resizes the sprite to the native pixel size of its image.
				BgUiSprite.MakePixelPerfect();
			}

			// Sends the background's click messages to this object, so its handler methods here
			// receive them.
			UIButtonMessage uiBg = BgSprite.GetComponent<UIButtonMessage>();            	
			if (uiBg != null){
				uiBg.target = this.gameObject;
			}
			
			
        }

        // Each highlight tweens its local scale toward 0.8 over 0.5 s and back, looping forever,
        // which makes it pulse while it is visible.
        iTween.ScaleTo(mCircle, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0.8f), "islocal", true, "time", 0.5f, "EaseType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
        iTween.ScaleTo(mRect, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0.8f), "islocal", true, "time", 0.5f, "EaseType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
        // Turns on the label fade-in sequence that Update drives.
        PlayLabel = true;
        // The portrait and furnace buttons belong to other controllers. Their scales are recorded
        // in the two fields right after this.
        PortraitButton = _uiMsgRec._DisplayGround._LeftTopController.transform.Find("RolePanel/PortraitButton").gameObject;
        FurnaceButton = _uiMsgRec.mShortcutBar.Item_FurnaceButton.gameObject;
        mPortraitButtonScale = PortraitButton.transform.localScale;
        mFurnaceButtonScale = FurnaceButton.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        // For example, a local y of 10 gives an alpha of 0.75. A negative y gives an alpha above
        // 1.
        mMoveGuide.alpha = (40f - mMoveGuide.transform.localPosition.y) / 40f;

        // Each step sets the tips panel's alpha to 0. Adding deltaTime every frame fades it back
        // in over about one second.
        if (mTipsUIPanel.alpha < 1.0f)
        {
            mTipsUIPanel.alpha += Time.deltaTime;
        }

        if (PlayLabel)
        {
            // Dividing by timeScale undoes the scaling in deltaTime, so label timing follows real
            // time whatever timeScale is.
            LabelTime = (float)(LabelTime + Time.deltaTime / Time.timeScale);
            if (LabelTime > 2.0f)
            {
                LabelStatus++;
                LabelTime = 0;
                // With three labels, indexes 0, 1 and 2 start fading at about 0 s, 2 s and 4 s.
                // The next tick reaches the else branch.
                if (LabelStatus < LabelArr.Count)
                {
                    StartCoroutine(LabelAlpha(LabelArr[LabelStatus]));
                }
                else
                {
                    // This runs on each two-second tick after the labels are done. The guide moves
                    // on only when the source still holds the first clip and has stopped playing;
                    // a muted clip still plays at volume 0, so the wait still applies.
                    if (mSmelterTipsSound != null && mSmelterTipsSound.GetComponent<AudioSource>().clip == mSmelterTipsSound.audio001 && !mSmelterTipsSound.GetComponent<AudioSource>().isPlaying)
                    {
                        StartCoroutine(GuideMove());
                        PlayLabel = false;
                    }
                }
            }
        }

        // The counter has already been advanced when this runs. For example, step 2 calls
        // MoveToQHS and leaves mIndex at 3, so a deferred MoveToQHS resumes here under mIndex 3;
        // steps 1 and 3 resume the same way under mIndex 2 and 4.
        if (mCheckQianghua)
        {
            GameObject EquipTexture = GameObject.Find("0_武器");
            if (EquipTexture != null)
            {
                mCheckQianghua = false;
                if (mIndex == 3 && GameObject.Find("2_STONE") != null)
                    MoveToQHS();
                else if (mIndex == 4 && GameObject.Find("1_STONES") != null)
                    MoveToChoseQHS();
                else
                    MoveToSmelter();
            }
        }
    }

    /// <summary>
    /// Raises the label's alpha by 0.12 on every fourth frame and stops at 1. From 0 this takes
    /// nine increments (1.08, clamped to 1), about 36 frames, so the speed depends on frame rate.
    /// </summary>
    IEnumerator LabelAlpha(UILabel label)
    {
        bool UnOver = true;
        int _time = 0;
        while (UnOver)
        {
            _time++;
            if (_time > 3)
            {
                _time = 0;
                label.alpha += 0.12f;
            }

            if (label.alpha >= 1)
            {
                label.alpha = 1;
                UnOver = false;
            }
            yield return null;
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, unlike the label timer in Update.
    /// </summary>
    IEnumerator GuideMove()
    {
        yield return new WaitForSeconds(0.5f);

        MoveGuide();
    }
	
	/// <summary>
	/// Public entry point that runs MoveGuide from outside this class.
	/// </summary>
	public void doMoveGuide()
    {
        MoveGuide();
    }

    /// <summary>
    /// Hides the accept and cancel buttons and stops the label sequence. Nothing else happens
    /// unless the portrait button has a child named "Background".
    /// </summary>
    void MoveGuide()
    {
		cancelButton.SetActive(false);
		acceptButton.SetActive(false);
        PlayLabel = false;
        Vector3 PortraitButtonPosition = Vector3.zero;

        if (PortraitButton != null)
        {
            foreach (Transform t in PortraitButton.transform)
            {
                if (t.name == "Background")
                {
					mTipsUIPanel.alpha = 0;
					
                    if (mSmelterTipsSound != null)
                    {
                        mSmelterTipsSound.audio001 = null;
                        // Each step drops the previous clip reference and loads the next numbered
                        // clip before playing it.
                        mSmelterTipsSound.audio002 = Resources.Load("Audio/SmelterTips/smeltertips002", typeof(AudioClip)) as AudioClip;
                        mSmelterTipsSound.PlaySound("002");
                    }

                    PortraitButtonPosition = t.position;

                    PortraitButtonPosition = new Vector3(PortraitButtonPosition.x, PortraitButtonPosition.y, -1);

                    // The intro background and labels are hidden here, not destroyed.
                    BgSprite.SetActive(false);
                    LabelPanel.SetActive(false);
                    GuidePanel.SetActive(true);
					
					mTipsLabList[0].text = "请您点击人物头像，打开快捷操作栏。";
        			mTipsLabList[1].text = string.Empty;
					mTipsLabList[2].text = string.Empty;
					mTipsPanel.SetActive(true);
					
                    mCircle.transform.position = PortraitButtonPosition;
                    mCircle.transform.localPosition = new Vector3(mCircle.transform.localPosition.x, mCircle.transform.localPosition.y, -2);
                    mCircle.SetActive(true);

                    GuidePanel.transform.position = PortraitButtonPosition;
                    GuidePanel.transform.localPosition = new Vector3(GuidePanel.transform.localPosition.x, GuidePanel.transform.localPosition.y - 120f, -2);

                	// Snapping the tips panel to the left anchor first means localPosition.x below
                	// reads the anchor's x in the panel's parent space.
                	mTipsPanel.transform.position = _uiMsgRec.leftAnchor.transform.position;
            
                	float ptx = 0;
            
                	// If the pointer is less than 300 units to the right of the anchor, the panel
                	// goes to anchor x + 320; otherwise it lines up with the pointer. For example,
                	// anchor -500 and pointer -350 give -180, while pointer 0 gives 0.
                	if (GuidePanel.transform.localPosition.x - mTipsPanel.transform.localPosition.x < 300) {
                    	ptx = mTipsPanel.transform.localPosition.x + 320;
                	}else {
                    	ptx = GuidePanel.transform.localPosition.x;
                	}

                	// The panel starts 50 units left of its final x and 110 below the pointer,
                	// then slides right over one second.
                	mTipsPanel.transform.localPosition = new Vector3(ptx - 50, GuidePanel.transform.localPosition.y - 110, -2);
			
					// Stops any slide still running from an earlier step, so the new MoveTo does
					// not compete with it.
					iTween.Stop(mTipsPanel);
					iTween.MoveTo(mTipsPanel, iTween.Hash("position", new Vector3(ptx, GuidePanel.transform.localPosition.y - 110, -2), "time", 1.0f, "EaseType", iTween.EaseType.linear, "islocal", true));
                }
            }
        }
    }

    void GuideMoveOver(Vector3 v3)
    {
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so MoveGuide's BgSprite.SetActive(false)
    /// in this same call still finds the object.
    /// </summary>
    void DesPanel()
    {
        for (int i = 0; i < LabelArr.Count; i++)
        {
            if (LabelArr[i] != null)
            {
                Destroy(LabelArr[i].gameObject);
            }
        }
        if (BgSprite != null)
        {
            Destroy(BgSprite);
        }
        if (LabelPanel != null)
        {
            Destroy(LabelPanel.gameObject);
        }

        MoveGuide();
    }

    /// <summary>
    /// Runs the action for mIndex and then advances it by one. While mGuideMoving is set, the click
    /// is ignored and the counter does not move.
    /// </summary>
    void Guide_Click()
    {
        if (mGuideMoving == true)
        {
            return;
        }

        Msgparam param = new Msgparam();

        switch (mIndex)
        {
            // Step 0: the portrait has been clicked. When the shortcut bar's status is 0, a
            // message is sent, and half a second later MoveToShortCut points at the furnace
            // button.
            case 0:
                {
                    if (ShortcutBarController.PanelStatus == 0)
                    {
                        param.msgType = 1;
                        param.msgDirection = 0;
                        Global.mUIReceive.SendMessage("uiToui", param);
                    }

                    mGuideMoving = true;
                    Invoke("MoveToShortCut", 0.5f);
                }
                break;

            // Step 1: the furnace has been clicked. ShowSmelter opens the smelter and later calls
            // MoveToSmelter.
            case 1:
                {
                    mGuideMoving = true;
                    ShowSmelter();
                }
                break;

            // Step 2: an equipment slot has been chosen. MoveToQHS runs at once; if the stone slot
            // is not there yet, Update resumes it.
            case 2:
                {
                    mGuideMoving = true;
                    MoveToQHS();
                }
                break;

            // Step 3: the QiangHua component's ShowStoneClick(1) runs, then after 0.5 s the guide
            // moves to the stone choices.
            case 3:
                {
                    Smelter sme = _uiMsgRec.smelterPanel.GetComponent<Smelter>();
                    QiangHua qiangHua = sme.ZBQHPanel.GetComponent<QiangHua>();
                    qiangHua.ShowStoneClick(1);

                    mGuideMoving = true;
                    Invoke("MoveToChoseQHS", 0.5f);
                }
                break;

            // Step 4: a stone has been chosen. The highlight switches from the circle to a 250 by
            // 120 rectangle, with a collider of the same size, over the strengthen button's
            // background, and the seventh clip plays unless the stop icon is active.
            case 4:
                {
                    if (_uiMsgRec != null && _uiMsgRec.smelterPanel != null)
                    {
                        Smelter sme = _uiMsgRec.smelterPanel.GetComponent<Smelter>();

                        if (sme != null && sme.ZBQHPanel != null)
                        {
                            QiangHua qiangHua = sme.ZBQHPanel.GetComponent<QiangHua>();

                            qiangHua.ShowStoneClick(0);

                            if (qiangHua != null)
                            {
								mTipsUIPanel.alpha = 0;
								
								if (mSmelterTipsSound != null)
								{
									mSmelterTipsSound.audio006 = null;
									mSmelterTipsSound.audio007 = Resources.Load("Audio/SmelterTips/smeltertips007", typeof(AudioClip)) as AudioClip;
									mSmelterTipsSound.PlaySound("007");
									mSmelterTipsSound.GetComponent<AudioSource>().volume = mLabaStopList[0].activeSelf ? 0f : 1f;
								}
								
								Vector3 PortraitButtonPosition = Vector3.zero;
								
								PortraitButtonPosition = qiangHua.mQianghuaButtonBg.transform.position;
								
								mCircle.SetActive(false);
								mRect.SetActive(true);
								
								mRect.GetComponentInChildren<UISprite>().width = 250;
								mRect.GetComponentInChildren<UISprite>().height = 120;
								mRect.GetComponentInChildren<BoxCollider>().size = new Vector3(250, 120, 0);
								
								
								mRect.transform.position = PortraitButtonPosition;
								mRect.transform.localPosition = new Vector3(mRect.transform.localPosition.x, mRect.transform.localPosition.y, -2);
								
								GuidePanel.transform.position = PortraitButtonPosition;
								GuidePanel.transform.localPosition = new Vector3(GuidePanel.transform.localPosition.x, GuidePanel.transform.localPosition.y + 120f, -2);
								GuidePanel.transform.localRotation = new Quaternion(GuidePanel.transform.localRotation.x, 
																					GuidePanel.transform.localRotation.y, 
																					180f, 
																					GuidePanel.transform.localRotation.w);
								
								mTipsLabList[0].text = "请点击强化按钮，即可进行装备强化。";
		        				mTipsLabList[1].text = string.Empty;
								mTipsLabList[2].text = string.Empty;
								
                    			mTipsPanel.transform.position = _uiMsgRec.leftAnchor.transform.position;
            
								// Both the tips panel's start and end positions are taken from the
								// pointer: 50 units to the left and 240 above it, then a
								// one-second slide right.
								mTipsPanel.transform.localPosition = new Vector3(GuidePanel.transform.localPosition.x - 50, GuidePanel.transform.localPosition.y + 240f, -2);
			
								iTween.Stop(mTipsPanel);
								iTween.MoveTo(mTipsPanel, iTween.Hash("position", new Vector3(GuidePanel.transform.localPosition.x, GuidePanel.transform.localPosition.y + 240f, -2), "time", 1.0f, "EaseType", iTween.EaseType.linear, "islocal", true));
                            }
                        }
                    }
                }
                break;

            // Step 5: hides every highlight and the tips panel, replaces the skip object with the
            // finish text, and runs QiangHuaClick to perform the strengthening.
            case 5:
                {
                    if (_uiMsgRec != null && _uiMsgRec.smelterPanel != null)
                    {
                        Smelter sme = _uiMsgRec.smelterPanel.GetComponent<Smelter>();

                        if (sme != null && sme.ZBQHPanel != null)
                        {
                            QiangHua qiangHua = sme.ZBQHPanel.GetComponent<QiangHua>();

                            if (qiangHua != null)
                            {
                                GuidePanel.SetActive(false);
								mRect.SetActive(false);
								mTipsPanel.SetActive(false);
								
								mTiaoguoGo.SetActive(false);
								mFinishText.SetActive(true);
								
                                qiangHua.QiangHuaClick();
                            }
                        }
                    }
                }
                break;

            // Step 6: no action; the click only advances mIndex to 7.
            case 6:
                break;
            // Step 7 ends the tutorial. Any later click matches no case but still increments
            // mIndex.
            case 7:
                {
                    CloseSmelterTips();
					
					mSmelterTipsSound.audio006 = null;
                }
                break;
        }

        mIndex++;
    }
    
    /// <summary>
    /// Needs the "2_STONE" object. When it is missing, only mCheckQianghua is set, and mGuideMoving
    /// stays true until Update's retry finds it.
    /// </summary>
    void MoveToQHS()
    {		
        GameObject items = GameObject.Find("2_STONE");
        if (items != null)
        {
        	
        	if (mSmelterTipsSound != null)
            {
                mSmelterTipsSound.audio004 = null;
                mSmelterTipsSound.audio005 = Resources.Load("Audio/SmelterTips/smeltertips005", typeof(AudioClip)) as AudioClip;
                mSmelterTipsSound.PlaySound("005");
            }

            foreach (Transform t in items.transform)
            {
                // Only the first child named "1_ITEM" is used; the break stops the search there.
                if (t.name == "1_ITEM")
                {
					mTipsUIPanel.alpha = 0;
					
                    Vector3 EquipPosition = Vector3.zero;

                    EquipPosition = t.position;

                    mCircle.transform.position = EquipPosition;
                    mCircle.transform.localPosition = new Vector3(mCircle.transform.localPosition.x, mCircle.transform.localPosition.y, -2);

                    GuidePanel.transform.position = EquipPosition;
                    GuidePanel.transform.localPosition = new Vector3(GuidePanel.transform.localPosition.x, GuidePanel.transform.localPosition.y - 120f, -2);
                    GuidePanel.transform.localRotation = new Quaternion(GuidePanel.transform.localRotation.x, 
																		GuidePanel.transform.localRotation.y, 
																		0f, 
																		GuidePanel.transform.localRotation.w);

					mTipsLabList[0].text = "点击强化石图标，选择您可用的强化石。";
		        	mTipsLabList[1].text = string.Empty;
					mTipsLabList[2].text = string.Empty;

                    mTipsPanel.transform.position = _uiMsgRec.leftAnchor.transform.position;
            
                	float ptx = 0;
            
                	if (GuidePanel.transform.localPosition.x - mTipsPanel.transform.localPosition.x < 300) {
                    	ptx = mTipsPanel.transform.localPosition.x + 320;
                	}else {
                    	ptx = GuidePanel.transform.localPosition.x;
                	}

					
					// The running slide is stopped before the start position is written, so an
					// older tween cannot overwrite it.
					iTween.Stop(mTipsPanel);
					mTipsPanel.transform.localPosition = new Vector3(ptx - 50, GuidePanel.transform.localPosition.y - 80, -2);
			
					iTween.MoveTo(mTipsPanel, iTween.Hash("position", new Vector3(ptx, GuidePanel.transform.localPosition.y - 80, -2), "time", 1.0f, "EaseType", iTween.EaseType.linear, "islocal", true));
                
                    break;
                }
            }

            // The local Vector3 shares the name CloseButton with the field, so this.CloseButton is
            // needed to move the tutorial's close button over the smelter's "10-Close" child.
            GameObject smelterPanel = GameObject.Find("OutterBG");
            if (smelterPanel != null)
            {
                foreach (Transform t in smelterPanel.transform)
                {
                    if (t.name == "10-Close")
                    {
                        Vector3 CloseButton = Vector3.zero;

                        CloseButton = t.position;

                        this.CloseButton.SetActive(true);
						
						
						this.CloseButton.transform.position = CloseButton;
										
						this.CloseButton.transform.localPosition = new Vector3(this.CloseButton.transform.localPosition.x, this.CloseButton.transform.localPosition.y, -2);

                        break;
                    }
                }
            }

            // Clears the click guard only after the stone slot has been found.
            mGuideMoving = false;
        }
        else
        {
            mCheckQianghua = true;
        }

    }

    /// <summary>
    /// Same structure as MoveToQHS, but it targets the "0_Normal" child of "1_STONES" and plays the
    /// voice at 0.7 unless the stop icon is active.
    /// </summary>
    void MoveToChoseQHS()
    {
        GameObject items = GameObject.Find("1_STONES");
        if (items != null)
        {
        	
        	if (mSmelterTipsSound != null)
            {
                mSmelterTipsSound.audio005 = null;
                mSmelterTipsSound.audio006 = Resources.Load("Audio/SmelterTips/smeltertips006", typeof(AudioClip)) as AudioClip;
                mSmelterTipsSound.PlaySound("006");
				mSmelterTipsSound.GetComponent<AudioSource>().volume = mLabaStopList[0].activeSelf ? 0f : 0.7f;
            }
			
			

            // 強化石
            foreach (Transform t in items.transform)
            {
                if (t.name == "0_Normal")
                {
					mTipsUIPanel.alpha = 0;
					
                    Vector3 EquipPosition = Vector3.zero;

                    EquipPosition = t.position;

                    mCircle.transform.position = EquipPosition;
                    mCircle.transform.localPosition = new Vector3(mCircle.transform.localPosition.x, mCircle.transform.localPosition.y, -2);

                    GuidePanel.transform.position = EquipPosition;
                    GuidePanel.transform.localPosition = new Vector3(GuidePanel.transform.localPosition.x, GuidePanel.transform.localPosition.y - 120f, -2);
                    GuidePanel.transform.localRotation = new Quaternion(GuidePanel.transform.localRotation.x, 
																		GuidePanel.transform.localRotation.y, 
																		0f, 
																		GuidePanel.transform.localRotation.w);

					// Three lines of text telling the player that only +1 stones are available now
					// and asking them to click that icon.
					mTipsLabList[0].text = "很可惜，您现在只有+1强化石。前往强化";
        			mTipsLabList[1].text = "圣境或者商城可以得到高级强化石哦！现在请点击";
					mTipsLabList[2].text = "+1强化石图标继续进行强化操作吧！";

                    mTipsPanel.transform.position = _uiMsgRec.leftAnchor.transform.position;
            
                	float ptx = 0;
            
                	if (GuidePanel.transform.localPosition.x - mTipsPanel.transform.localPosition.x < 300) {
                    	ptx = mTipsPanel.transform.localPosition.x + 320;
                	}else {
                    	ptx = GuidePanel.transform.localPosition.x;
                	}

					mTipsPanel.transform.localPosition = new Vector3(ptx - 50, GuidePanel.transform.localPosition.y - 80, -2);
			
					iTween.Stop(mTipsPanel);
					// The target y is read back from the local y set just above, which is the
					// pointer's y minus 80.
					iTween.MoveTo(mTipsPanel, iTween.Hash("position", new Vector3(ptx, mTipsPanel.transform.localPosition.y, -2), "time", 1.0f, "EaseType", iTween.EaseType.linear, "islocal", true));
                
                    break;
                }
            }

            GameObject smelterPanel = GameObject.Find("OutterBG");
            if (smelterPanel != null)
            {
                foreach (Transform t in smelterPanel.transform)
                {
                    if (t.name == "10-Close")
                    {
                        Vector3 CloseButton = Vector3.zero;

                        CloseButton = t.position;

						this.CloseButton.SetActive(true);
						
						this.CloseButton.transform.position = CloseButton;
										
						this.CloseButton.transform.localPosition = new Vector3(this.CloseButton.transform.localPosition.x, this.CloseButton.transform.localPosition.y, -2);

                        break;
                    }
                }
            }

            mGuideMoving = false;
        }
        else
        {
            mCheckQianghua = true;
        }
    }

    /// <summary>
    /// Places the pointer 120 units to the left of the "1_CloseUI" child of "SmelterPanel", keeping
    /// its local z at -2. The circle is left where it was.
    /// </summary>
    void MoveToCloseUI()
    {
        GameObject smelterPanel = GameObject.Find("SmelterPanel");
        if (smelterPanel != null)
        {
            foreach (Transform t in smelterPanel.transform)
            {
                if (t.name == "1_CloseUI")
                {
                    Vector3 CloseButton = Vector3.zero;

                    CloseButton = t.position;

                    GuidePanel.transform.position = CloseButton;
                    GuidePanel.transform.localPosition = new Vector3(GuidePanel.transform.localPosition.x, GuidePanel.transform.localPosition.y, -2);
                    GuidePanel.transform.localPosition += new Vector3(-120, 0, 0);

                    GuideMoveOver(CloseButton);

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Puts the pointer 120 units to the left of "4_XiangqianButton" when that object exists.
    /// </summary>
    void MoveToXiangqian()
    {
        GameObject xiangqianButton = GameObject.Find("4_XiangqianButton");

        if (xiangqianButton != null)
        {
            Vector3 xiangqianButtonPosition = Vector3.zero;

            xiangqianButtonPosition = xiangqianButton.transform.position;

            GuidePanel.transform.position = xiangqianButtonPosition;
            GuidePanel.transform.localPosition = new Vector3(GuidePanel.transform.localPosition.x, GuidePanel.transform.localPosition.y, -2);
            GuidePanel.transform.localPosition += new Vector3(-120, 0, 0);

            GuideMoveOver(xiangqianButtonPosition);
        }
    }

    /// <summary>
    /// No break here, so when several children are named "Load", the pointer ends at the last one.
    /// </summary>
    void MoveToInBaoshi()
    {
        GameObject StoneInType = GameObject.Find("IntroducePanel");
        if (StoneInType != null)
        {
            foreach (Transform t in StoneInType.transform)
            {
                if (t.name == "Load")
                {
                    Vector3 setPosition = Vector3.zero;

                    setPosition = t.transform.position;

                    GuidePanel.transform.position = setPosition;
                    GuidePanel.transform.localPosition = new Vector3(GuidePanel.transform.localPosition.x, GuidePanel.transform.localPosition.y, -2);
                    GuidePanel.transform.localPosition += new Vector3(-120, 0, 0);

                    GuideMoveOver(setPosition);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors the left-anchored layout from the right anchor. If the anchor is less than 300 units
    /// to the right of the pointer, the panel goes to anchor x - 320; for example, anchor 500 and
    /// pointer 350 give 180. The panel then slides left from 50 units to the right.
    /// </summary>
    void MoveToShortCut()
    {
        if (FurnaceButton != null)
        {
        	mTipsUIPanel.alpha = 0;
        	
        	if (mSmelterTipsSound != null)
            {
                mSmelterTipsSound.audio002 = null;
                mSmelterTipsSound.audio003 = Resources.Load("Audio/SmelterTips/smeltertips003", typeof(AudioClip)) as AudioClip;
                mSmelterTipsSound.PlaySound("003");
            }
			
            Vector3 FurnaceButtonPosition = Vector3.zero;

            FurnaceButtonPosition = FurnaceButton.transform.position;

            GuidePanel.transform.position = FurnaceButtonPosition;
            mCircle.transform.position = FurnaceButtonPosition;

            mCircle.transform.localPosition = new Vector3(mCircle.transform.localPosition.x, mCircle.transform.localPosition.y, -2);

			mTipsLabList[0].text = "请点击锻造按钮，进入强化界面。";
        	mTipsLabList[1].text = string.Empty;
			mTipsLabList[2].text = string.Empty;
			
            // The pointer sits 100 units above the furnace button, and the tips panel 240 above
            // the pointer.
            GuidePanel.transform.localPosition = new Vector3(GuidePanel.transform.localPosition.x, GuidePanel.transform.localPosition.y + 100f, -2);
            GuidePanel.transform.localRotation = new Quaternion(GuidePanel.transform.localRotation.x, 
																GuidePanel.transform.localRotation.y, 
																180f, 
																GuidePanel.transform.localRotation.w);

    		mTipsPanel.transform.position = _uiMsgRec.rightAnchor.transform.position;
            
            float ptx = 0;
            
            if (mTipsPanel.transform.localPosition.x - GuidePanel.transform.localPosition.x < 300) {
                ptx = mTipsPanel.transform.localPosition.x - 320;
            }else {
                ptx = GuidePanel.transform.localPosition.x;
            }

            mTipsPanel.transform.localPosition = new Vector3(ptx + 50, GuidePanel.transform.localPosition.y + 240f, -2);
			
			iTween.Stop(mTipsPanel);
			iTween.MoveTo(mTipsPanel, iTween.Hash("position", new Vector3(ptx, GuidePanel.transform.localPosition.y + 240f, -2), "time", 1.0f, "EaseType", iTween.EaseType.linear, "islocal", true));
        }

        // Cleared even when FurnaceButton is null, so the next click is not blocked.
        mGuideMoving = false;
    }

    /// <summary>
    /// Picks the slot for the first equipment type the main character holds in mItems, in list
    /// order. For example, with no -4 key but a -8 key, the slot is "1_头盔". If no type is held, it
    /// keeps the "0_武器" object found above.
    /// </summary>
    void MoveToSmelter()
    {
        GameObject EquipTexture = GameObject.Find("0_武器");

        List<string> strList = new List<string>{"0_武器","1_头盔","2_衣服","3_左护腕","4_左戒指",
												"5_宝石","6_项链","7_腰带","8_右护腕","9_右戒指",
												"10_鞋子"};
		
        List<int> TypeList = new List<int>{-4,-8,-6,-12,-10,
								   -22,-14,-18,-13,-11,
								   -20};
		
        int _status = 0;
        bool isEquip = false;
        // The bound 11 matches the length of both lists; TypeList[i] and strList[i] describe the
        // same slot.
        for (_status = 0; _status < 11; _status++)
        {
            isEquip = Global.mInterClient.mMainCharacter.mItems.ContainsKey(TypeList[_status]);
            if (isEquip)
            {
                EquipTexture = GameObject.Find(strList[_status]);
                break;
            }                
        }

        // If the chosen slot's object is not in the scene, mCheckQianghua makes Update poll,
        // though Update waits for "0_武器" specifically.
        if (EquipTexture != null)
        {
	        	if (mSmelterTipsSound != null)
	            {
	                mSmelterTipsSound.audio003 = null;
	                mSmelterTipsSound.audio004 = Resources.Load("Audio/SmelterTips/smeltertips004", typeof(AudioClip)) as AudioClip;
	                mSmelterTipsSound.PlaySound("004");
	            }

            foreach (Transform t in EquipTexture.transform)
            {
                if (t.name == "2_ZBTexture")
                {
					mTipsUIPanel.alpha = 0;
					
                    Vector3 EquipPosition = Vector3.zero;

                    EquipPosition = t.position;

                    mCircle.transform.position = EquipPosition;
                    mCircle.transform.localPosition = new Vector3(mCircle.transform.localPosition.x, mCircle.transform.localPosition.y, -2);

                    GuidePanel.transform.position = EquipPosition;
                    GuidePanel.transform.localPosition = new Vector3(GuidePanel.transform.localPosition.x, GuidePanel.transform.localPosition.y - 120f, -2);
					
                    GuidePanel.transform.localRotation = new Quaternion(GuidePanel.transform.localRotation.x, 
																		GuidePanel.transform.localRotation.y, 
																		0f, 
																		GuidePanel.transform.localRotation.w);
					
					mTipsLabList[0].text = "在这个界面，您可以强化您的装备，";
        			mTipsLabList[1].text = "请点击您需要强化的装备。";
					mTipsLabList[2].text = string.Empty;

                    mTipsPanel.transform.position = _uiMsgRec.leftAnchor.transform.position;
            
                    float ptx = 0;
            
                    if (GuidePanel.transform.localPosition.x - mTipsPanel.transform.localPosition.x < 300) {
                        ptx = mTipsPanel.transform.localPosition.x + 320;
                    }else {
                        ptx = GuidePanel.transform.localPosition.x;
                    }
                    
					mTipsPanel.transform.localPosition = new Vector3(ptx - 50, GuidePanel.transform.localPosition.y - 80, -2);
			
					iTween.Stop(mTipsPanel);
                    
					iTween.MoveTo(mTipsPanel, iTween.Hash("position", new Vector3(ptx, GuidePanel.transform.localPosition.y - 80, -2), "time", 1.0f, "EaseType", iTween.EaseType.linear, "islocal", true));
                    break;
                }
            }

            GameObject smelterPanel = GameObject.Find("OutterBG");
            if (smelterPanel != null)
            {
                foreach (Transform t in smelterPanel.transform)
                {
                    if (t.name == "10-Close")
                    {
                        Vector3 CloseButton = Vector3.zero;

                        CloseButton = t.position;
						
						this.CloseButton.SetActive(true);
						
						this.CloseButton.transform.position = CloseButton;
										
						this.CloseButton.transform.localPosition = new Vector3(this.CloseButton.transform.localPosition.x, this.CloseButton.transform.localPosition.y, -2);

                        break;
                    }
                }
            }
            mGuideMoving = false;
        }
        else
        {
            mCheckQianghua = true;
        }
    }

    /// <summary>
    /// Puts the pointer 120 units to the left of "2_BaoshiXiangqian" when it exists.
    /// </summary>
    void MoveToBsXiangqian()
    {
        GameObject baoshiButton = GameObject.Find("2_BaoshiXiangqian");
        if (baoshiButton != null)
        {
            Vector3 xiangqianButtonPosition = Vector3.zero;

            xiangqianButtonPosition = baoshiButton.transform.position;

            GuidePanel.transform.position = xiangqianButtonPosition;
            GuidePanel.transform.localPosition = new Vector3(GuidePanel.transform.localPosition.x, GuidePanel.transform.localPosition.y, -2);
            GuidePanel.transform.localPosition += new Vector3(-120, 0, 0);

            GuideMoveOver(xiangqianButtonPosition);
        }
    }

    /// <summary>
    /// Targets the "bg" child of "Equip1". When "Equip1" is missing, it only sets mCheckXiangqian.
    /// </summary>
    void MoveToBaoshiEquip()
    {
        GameObject baoshiEquip = GameObject.Find("Equip1");
        if (baoshiEquip != null)
        {
            foreach (Transform t in baoshiEquip.transform)
            {
                if (t.name == "bg")
                {
                    Vector3 baoshiEquipPosition = Vector3.zero;

                    baoshiEquipPosition = t.position;

                    GuidePanel.transform.position = baoshiEquipPosition;
                    GuidePanel.transform.localPosition = new Vector3(GuidePanel.transform.localPosition.x, GuidePanel.transform.localPosition.y, -2);
                    GuidePanel.transform.localPosition += new Vector3(-120, 0, 0);

                    GuideMoveOver(baoshiEquipPosition);

                    break;
                }
            }
        }
        else
        {
            mCheckXiangqian = true;
        }
    }

    /// <summary>
    /// Every enumerated child is non-null, so the pointer goes to the first child of
    /// "3_KeXiangqianBs".
    /// </summary>
    void MoveToBaoshi()
    {
        GameObject baoshiButton = GameObject.Find("3_KeXiangqianBs");
        if (baoshiButton != null)
        {
            foreach (Transform t in baoshiButton.transform)
            {
                if (t != null)
                {
                    Vector3 xiangqianButtonPosition = Vector3.zero;

                    xiangqianButtonPosition = t.position;

                    GuidePanel.transform.position = xiangqianButtonPosition;
                    GuidePanel.transform.localPosition = new Vector3(GuidePanel.transform.localPosition.x, GuidePanel.transform.localPosition.y, -2);
                    GuidePanel.transform.localPosition += new Vector3(-120, 0, 0);

                    GuideMoveOver(xiangqianButtonPosition);

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sends the open message with param 1, then waits half a second so the panel exists before
    /// MoveToSmelter searches it.
    /// </summary>
    void ShowSmelter()
    {
        Msgparam param = new Msgparam();
        param.msgType = 1792;
        param.param = 1;
        Global.mUIReceive.SendMessage("uiToui", param);

        Invoke("MoveToSmelter", 0.5f);
    }

    /// <summary>
    /// Final success hint. The eighth clip plays and the pointer and circle are shown even if the
    /// strengthen panel cannot be found; the positioning needs that panel.
    /// </summary>
    public void ShowGuide()
    {
        IsCilckout=true;
        
		if (mSmelterTipsSound != null)
        {
            mSmelterTipsSound.audio007 = null;
            mSmelterTipsSound.audio008 = Resources.Load("Audio/SmelterTips/smeltertips008", typeof(AudioClip)) as AudioClip;
            mSmelterTipsSound.PlaySound("008");
        }
		
        GuidePanel.SetActive(true);
        mCircle.SetActive(true);

        if (_uiMsgRec != null && _uiMsgRec.smelterPanel != null)
        {
            Smelter sme = _uiMsgRec.smelterPanel.GetComponent<Smelter>();

            if (sme != null && sme.ZBQHPanel != null)
            {
                QiangHua qiangHua = sme.ZBQHPanel.GetComponent<QiangHua>();

                if (qiangHua != null)
                {
					mTipsUIPanel.alpha = 0;
					
                    // The pointer starts at fixed local coordinates tilted -50 degrees and tweens
                    // to (430, 237) over 0.5 s. The circle tweens to (510, 308) at the same time.
                    GuidePanel.transform.localPosition = new Vector3(335, 147, -2);
                    GuidePanel.transform.localEulerAngles = new Vector3(0, 0, -50);
                    
                    iTween.MoveTo(GuidePanel, iTween.Hash( "position",new Vector3(430, 237, -2), "islocal", true, "time", 0.5f, "EaseType", iTween.EaseType.linear));
                    iTween.MoveTo(mCircle, iTween.Hash("position", new Vector3(510, 308, -2), "islocal", true, "time", 0.5f, "EaseType", iTween.EaseType.linear));
                    
                    mTipsLabList[0].text = "恭喜您强化成功！您果然就是我们要找的王者！";
        			mTipsLabList[1].text = "记得多来强化哦，对您的战力提升很有裨益的！";
					mTipsLabList[2].text = string.Empty;
					
        			mTipsPanel.SetActive(true);
					iTween.Stop(mTipsPanel);
					// The tips panel appears at (0, -60) right away, without the one-second slide
					// the other steps use.
					mTipsPanel.transform.localPosition = new Vector3(0, -60, -2);
                }
            }
        }

    }

    void ScaleRect()
    {
        // Makes the rectangle pulse toward 1.5 times its scale and back every 0.5 s.
        iTween.ScaleTo(mRect, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1.5f), "islocal", true, "time", 0.5f, "EaseType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
    }

    void DelayGuide()
    {
        GuidePanel.SetActive(true);
    }

    /// <summary>
    /// At mIndex 0 it starts the first pointer step. Otherwise it slides BgPanel to local x -1500
    /// over 0.5 s, and at mIndex 5 it also points at the gem-inlay button.
    /// </summary>
    void HideBgPanel()
    {
        if (mIndex == 0) {
            MoveGuide();
        } else {
            iTween.MoveTo(BgPanel, iTween.Hash( "position",new Vector3(-1500f, BgPanel.transform.localPosition.y, BgPanel.transform.localPosition.z), "time", 0.5f, "EaseType", iTween.EaseType.linear, "islocal", true));

            if (mIndex == 5)
            {
                MoveToBsXiangqian();
            }
        }
    }
	
	public void doClickLaba()
    {
        ClickLaba();
    }
	/// <summary>
	/// Toggles mute using stop icon 0 as the state. Unmuting enables the voice source, sets the
	/// global listener volume and IncidentalMusic[7] to 1, and resumes the voice if it has stopped.
	/// Muting zeroes only IncidentalMusic[7] and shows the icons; later steps read the icon state
	/// when they set the voice volume.
	/// </summary>
	void ClickLaba()
	{
		if(mLabaStopList[0].activeSelf)
		{
			AudioSource ATmpGet = mSmelterTipsSound.gameObject.GetComponent<AudioSource>();
            ATmpGet.enabled = true;
			AudioListener.volume = 1.0f;
            _uiMsgRec.IncidentalMusic[7].GetComponent<AudioSource>().volume=1.0f;
			if (ATmpGet.isPlaying == false)
			{
				ATmpGet.Play();
			}
		
			mLabaStopList[0].SetActive(false);
			mLabaStopList[1].SetActive(false);
		}
		else
		{
			_uiMsgRec.IncidentalMusic[7].GetComponent<AudioSource>().volume=0.0f;
				
			mLabaStopList[0].SetActive(true);
			mLabaStopList[1].SetActive(true);
		}
	}
	
	/// <summary>
	/// Shared close-time cleanup: task fetching restarts, the music volume lowered in Start is
	/// restored, and the receiver's sounds are re-initialised.
	/// </summary>
	void AudioRset()
	{
		_xmlDataParse.StartToGetTask();
		
		_uiMsgRec._tenLoopSound.GetComponent<AudioSource>().volume = tenLoopSound;
		_uiMsgRec.SoundInit();
	}

    /// <summary>
    /// Does nothing until ShowGuide has set IsCilckout.
    /// </summary>
    public void doCloseUI()
    {
        if (IsCilckout)
        {
            CloseSmelterTips();
        }
    }
	
	
	/// <summary>
	/// Used when the player declines the tutorial: CloseUI runs first, then the first clip's
	/// reference is cleared and playback stops.
	/// </summary>
	public void CancelCloseUI()
	{
		CloseUI();
		
     	mSmelterTipsSound.audio001 = null;
		mSmelterTipsSound.StopPlay(string.Empty);
		
		_xmlDataParse.StartToGetTask();

		_uiMsgRec._tenLoopSound.GetComponent<AudioSource>().volume = tenLoopSound;
	}
	
	/// <summary>
	/// Sends 1793 and then 13057 through one reused Msgparam.
	/// </summary>
	void CloseUI()
	{
		AudioRset();
		
		GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 1793;
        Global.mUIReceive.SendMessage("uiToui", param);
		
		param.msgType = 13057;
        Global.mUIReceive.SendMessage("uiToui", param);
	}
	
	
	public void doCloseSmelterTips()
    {
        CloseSmelterTips();
    }

	/// <summary>
	/// Clears both DisplayMap task flags before sending 13057, the same last message CloseUI sends,
	/// but without 1793.
	/// </summary>
	void CloseSmelterTips()
	{
		AudioRset();
		
			DisplayMap.mIsDoTask = false; 
			DisplayMap.mIsDoingTask = false;	
			
			GarteRel.Msgparam param = new GarteRel.Msgparam();
        	param.msgType = 13057;
        	Global.mUIReceive.SendMessage("uiToui", param);
	}

    /// <summary>
    /// Skipping goes through Guide_Click, so it advances exactly one step and is ignored while
    /// mGuideMoving is set.
    /// </summary>
    void Pass()
    {
        Guide_Click();
    }
}
