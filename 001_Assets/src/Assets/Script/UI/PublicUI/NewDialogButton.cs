/*
 * A dialog option button that fills its sprite atlas, background, label and size from the values
 * passed to init, and on click passes its event link to a DialogEventHandler. When a guide text is
 * given, it clones the label as a yellow outlined hint above the button and registers it in a
 * FontTest label list found through UIMsgReceive. It also starts two looping iTween animations, a
 * pulsing highlight sprite and a bobbing arrow. A click can first record the main character's
 * stats into UIMsgReceive.OldCharPoint, then strips a "_FlyEffect" suffix while playing the fly
 * effect, calls the handler and stops the guide tweens. init must run before OnClick, because it
 * sets both the handler and _xmlDataParse.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

public class NewDialogButton : MonoBehaviour
{
    public DialogEventHandler handler;
    public UILabel mlabel;
    public UISprite mTextImg;
    public UISprite mBg;
    /// <summary>
    /// Link handed to the handler on click; receiveEvent can replace it and PlayFlyEffect trims it.
    /// </summary>
    System.String event_link;
    private string spname;
    private string text;
    private int width;
    private int height;
    private string alname;
    private string bgname;
    private int fontsize;
    /// <summary>
    /// OnClick compares this with the exact string "true"; any other value skips the stat snapshot.
    /// </summary>
    private string attrrec;
    /// <summary>
    /// Hint text; an empty value or the string "false" turns the guide visuals off.
    /// </summary>
    private string guide;
    public UIAtlas GameUI;
    public UIAtlas GameUI2;
    public UIAtlas GameUI3;
    public UISprite mGuideTex;
    public UISprite mGuideArrow;
    private XmlDataParse _xmlDataParse;
    //对话记录人物属性
    public void init(DialogEventHandler handler, string event_link, int width, int height, string spname, string text, string alname, string bgname, int fontsize, string attrrec = "false", string guide = "false")
    {
        this.handler = handler;
        this.event_link = event_link;
        this.spname = spname;
        this.text = text;
        this.width = width;
        this.height = height;
        this.alname = alname;
        this.bgname = bgname;
        this.fontsize = fontsize;
        this.attrrec = attrrec;
        this.guide = guide;
        ButtonInit();
        // Runs after ButtonInit, so the visuals are set even when this lookup fails; without a
        // GameObject named "Game" the GetComponent call throws.
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
    }
    private void ButtonInit()
    {
        // An unknown atlas name leaves mTextImg's current atlas unchanged.
        switch (alname)
        {
            case "GameUI":
                mTextImg.atlas = GameUI;
                break;
            case "GameUI2":
                mTextImg.atlas = GameUI2;
                break;
            case "GameUI3":
                mTextImg.atlas = GameUI3;
                break;
            default:
                break;
        }
        // Each part is filled and shown only when its string is non-empty; otherwise it keeps the
        // prefab's state.
        if (!string.IsNullOrEmpty(spname))
        {
            mTextImg.spriteName = spname;
            mTextImg.MakePixelPerfect();
            mTextImg.gameObject.SetActive(true);
        }
        if (!string.IsNullOrEmpty(bgname))
        {
            mBg.spriteName = bgname;
        }
        if (!string.IsNullOrEmpty(text))
        {
            mlabel.text = text;
            mlabel.fontSize = fontsize;
            mlabel.gameObject.SetActive(true);
        }
        
        // 100 by 100 means native sprite size, so it triggers MakePixelPerfect. Any other pair,
        // such as 100 by 60, sets the background to exactly 100 by 60.
        if (width == 100 && height == 100)
        {
            mBg.MakePixelPerfect();
        }
        else
        {
            
            mBg.width = width;
            mBg.height = height;
        }
         
		

        if (!string.IsNullOrEmpty(guide) && guide!="false")
        {
            // The clone copies mlabel and is placed 190 units above it. Global.mFont14 replaces
            // the clone's font.
            UILabel m_posText = (UILabel)UnityEngine.Object.Instantiate(mlabel);
            m_posText.bitmapFont = Global.mFont14;
            m_posText.transform.parent = transform;
            m_posText.transform.localScale = Vector3.one;
            m_posText.transform.localPosition = new Vector3(mlabel.transform.localPosition.x, mlabel.transform.localPosition.y + 190, mlabel.transform.localPosition.z);
            UIMsgReceive UIManager = Global.mUIReceive.GetComponent<UIMsgReceive>();
            if (UIManager != null && UIManager._dialogControllerSpecial != null)
            {
                FontTest mfont = UIManager._dialogControllerSpecial.GetComponent<FontTest>();
                if (mfont != null && mfont.mLabelList != null)
                {
                    // Drops destroyed labels before adding the new one; i-- re-checks the slot
                    // that the next element shifted into after RemoveAt.
                    for (int i = 0; i < mfont.mLabelList.Count; i++)
                    {
                        if (mfont.mLabelList[i] == null)
                        {
                            mfont.mLabelList.RemoveAt(i);
                            i--;
                        }
                    }
                    mfont.mLabelList.Add(m_posText);
                }
            }
            m_posText.fontSize = 30;
            m_posText.color = Color.yellow;
            m_posText.effectStyle = UILabel.Effect.Outline;
            // Outline colour given as RGB fractions of 255.
            m_posText.effectColor = new Color(157/255.0f,0/255.0f,28/255.0f);
            m_posText.spacingX = -2;
            m_posText.text = guide;
            mGuideArrow.gameObject.SetActive(true);
            // The arrow sits 20 units below the hint text and is flipped by the 180-degree
            // rotations.
            mGuideArrow.transform.localPosition = new Vector3(m_posText.transform.localPosition.x, m_posText.transform.localPosition.y - 20, m_posText.transform.localPosition.z);
            mGuideArrow.transform.localEulerAngles = new Vector3(0, -180, -180);
            mGuideArrow.width = 50;
            mGuideArrow.height = 70;
            SetGuideAnim();
        }
    }
    private void SetGuideAnim()
    {
        if (mGuideTex != null)
        {
            mGuideTex.gameObject.SetActive(true);
            mGuideTex.transform.localScale = Vector3.one;
            // The highlight is 10 wider and 25 taller than the background, e.g. 200x80 gives
            // 210x105.
            mGuideTex.width = mBg.width+10;
            mGuideTex.height = mBg.height+25;
            ScaleGuideUp();
        }
        if (mGuideArrow != null)
        {
            MoveArrowDown();
        }
    }
    /// <summary>
    /// MoveArrowUp and MoveArrowDown start each other through iTween's oncomplete message sent to
    /// this GameObject. Each leg moves 20 units in 0.3 s, from wherever the arrow is when it
    /// starts.
    /// </summary>
    private void MoveArrowUp()
    {
        iTween.MoveTo(mGuideArrow.gameObject, iTween.Hash("position", new Vector3(mGuideArrow.transform.localPosition.x, mGuideArrow.transform.localPosition.y + 20, mGuideArrow.transform.localPosition.z), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true, "oncomplete", "MoveArrowDown", "oncompletetarget", this.gameObject));
    }
    private void MoveArrowDown()
    {
        iTween.MoveTo(mGuideArrow.gameObject, iTween.Hash("position", new Vector3(mGuideArrow.transform.localPosition.x, mGuideArrow.transform.localPosition.y - 20, mGuideArrow.transform.localPosition.z), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true, "oncomplete", "MoveArrowUp", "oncompletetarget", this.gameObject));
    }
    private void ScaleGuideUp()
    {
        // Pairs with ScaleGuideDown in the same oncomplete loop, pulsing x and y between 1 and
        // 1.5.
        iTween.ScaleTo(mGuideTex.gameObject, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1.0f), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true, "oncomplete", "ScaleGuideDown", "oncompletetarget", this.gameObject));
    }
    private void ScaleGuideDown()
    {
        iTween.ScaleTo(mGuideTex.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true, "oncomplete", "ScaleGuideUp", "oncompletetarget", this.gameObject));
    }
    public void receiveEvent(string event_link)
    {
        // Replaces only the link; the visuals and the guide are untouched.
        this.event_link = event_link; 
    }

    #region UI事件处理
    public void OnClick()
    {
        if (attrrec == "true")
        {
            SaveMyPoint();
        }
        // Runs before the handler so that the handler receives the link without the "_FlyEffect"
        // suffix.
        PlayFlyEffect(event_link);
        handler.handle(event_link,this);
		// Called directly, this only stops the guide tweens and hides the highlight; the button
		// itself stays alive. Unity also calls it when the object is destroyed.
		OnDestroy();
    }

	
	//对话记录人物属性
	void SaveMyPoint(){
		// Without a client or main character, OldCharPoint is left as it was.
		if(Global.mInterClient == null || Global.mInterClient.mMainCharacter == null){
			return;
		}
		
		UIMsgReceive UIManager = Global.mUIReceive.GetComponent<UIMsgReceive>();
		string dcmcsc = string.Empty;
		// Any job other than these three leaves the attack field empty, giving two adjacent
		// underscores.
		switch(Global.mInterClient.mMainCharacter.mJob){
		case (int)JOBTYPE.JOB_WARRIOR:
			dcmcsc = ((InterGhost)Global.mInterClient.mMainCharacter).mMaxDC.ToString();
			break;
		case (int)JOBTYPE.JOB_MAGE:
			dcmcsc = ((InterGhost)Global.mInterClient.mMainCharacter).mMaxMC.ToString();
			break;
		case (int)JOBTYPE.JOB_WIZARD:
			dcmcsc = ((InterGhost)Global.mInterClient.mMainCharacter).mMaxSC.ToString();
			break;
		}
		
		// Underscore-joined record: level_maxHp_maxMp_attack_maxAC_maxMAC_mAllce.
		UIManager.OldCharPoint = 
			((InterGhost)Global.mInterClient.mMainCharacter).mLevel.ToString() + "_" +
			((InterGhost)Global.mInterClient.mMainCharacter).mMaxHp.ToString() + "_" +
			((InterGhost)Global.mInterClient.mMainCharacter).mMaxMp.ToString() + "_" +
			dcmcsc + "_" +
			((InterGhost)Global.mInterClient.mMainCharacter).mMaxAC.ToString() + "_" +
			((InterGhost)Global.mInterClient.mMainCharacter).mMaxMAC.ToString() + "_" +
			((InterGhost)Global.mInterClient.mMainCharacter).mAllce.ToString();
	}
    private void PlayFlyEffect(string event_link)
    {
        // e.g. "open_shop_FlyEffect" gives index 9 and the link "open_shop". Anything after the
        // suffix is dropped too.
        int index=event_link.IndexOf("_FlyEffect");
        if (index>=0)
        {
            _xmlDataParse.PlayFlyEffect();
            this.event_link = event_link.Substring(0, index);
        }
        else
        {
            return;
        }
    }
    void OnDestroy()
    {
        // Stops only when a guide was set and the highlight is still active.
        if (mGuideTex != null && mGuideArrow != null && (!string.IsNullOrEmpty(guide)) && mGuideTex.gameObject.activeSelf)
        {
            iTween.Stop(mGuideTex.gameObject);
            iTween.Stop(mGuideArrow.gameObject);
            mGuideTex.gameObject.SetActive(false);
        }
       
    }
    static Dictionary<string, int> my;
}
    #endregion
