/*
 * Drives the character-selection screen. On Start it loads the background, portrait, weapon and
 * sound assets, then shows the first entry of Global.mInterClient.mCharList, or sends the
 * create-character panel message when that list is empty. mCharacterName keeps the full name of
 * the shown character, and both the delete path and the enter-game path use it. Deleting takes two
 * steps: ShowDeleteTips opens the confirmation, then DeleteCharacter sends the request, and the
 * result arrives through SuccessDelete or FailedDelete. Entering the game chains Invoke timers
 * from StartGame through PlayHuoYan to EnterGame, which hands the name to the "Login" object.
 */
using System.Collections.Generic;
using UnityEngine;
using InterMsg;
using System.Text.RegularExpressions;

public class SelectCharacter : MonoBehaviour
{
    private GameObject mTarget;
    private UIMsgReceive _uiMsgRec;
    public GameObject mDelTips;
    public GameObject mStartGameButton;
    public GameObject mDeleteButton;
    public UILabel CharLevelJob;
    public UILabel CharName;
    public UITexture BG;
    public UITexture mCharacterTexture;
    public UITexture mWuQiTexture;
	public UISprite	JobWeapen;
    public UISprite gg;
    public UISprite fh;
    public BoxCollider mGonggaoBox;
    public AudioSource EnterGameSound;
    public AudioSource mCharSound;
    public AudioSource HuoYanSound;
    public List<AudioClip> JobSound = new List<AudioClip>();
    public List<Texture> AllCharTexture;
    public List<Texture> AllWuQi = new List<Texture>(); 
    public List<GameObject> CharWuQiTeXiao;
    public List<GameObject> HuoTeXiao = new List<GameObject>();
    public List<GameObject> WuQiTeXiao;
    public List<BoxCollider> AllButtons = new List<BoxCollider>();
    public List<Transform> ALLAnchors = new List<Transform>();
    public   ParticleRenderQ mRenderQ;
    private LoginController _loginController;
    private UIAtlas ggfh;
    private string mCharacterName = string.Empty;

    void Awake()
    {
        //ggfhAtlas//
        ggfh = Resources.Load("GGFHAtlas/ggfhAtlas", typeof(UIAtlas)) as UIAtlas;
        gg.atlas = ggfh;
        fh.atlas = ggfh;
        // The particle render queue is set relative to the panel's own starting queue, so it
        // follows the panel if that value changes.
        mRenderQ.SetRenderQ(gameObject.GetComponent<UIPanel>().startingRenderQueue + 7, false);
    }

    void Start()
    {
        mTarget = GameObject.Find("Login");
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        _uiMsgRec.DengLuMusicDown = true;
        // The blocking box spans from the left anchor to the right anchor and from the bottom
        // anchor to the top anchor. For example, anchors at x -640 and 640 give a width of 1280,
        // so clicks behind the delete tip cannot reach the buttons.
        mDelTips.GetComponent<BoxCollider>().size = new Vector3(_uiMsgRec.rightAnchor.transform.localPosition.x - _uiMsgRec.leftAnchor.transform.localPosition.x, _uiMsgRec.TopAnchor.transform.localPosition.y - _uiMsgRec.DownAnchor.transform.localPosition.y, 0); //角色创建屏蔽框，屏蔽常去区域
        _loginController = GameObject.Find("Login").GetComponent<LoginController>(); //登录组件挂载者

        BG.mainTexture = Global.TextAssetToTexture("Login/CreatCharBG"); //背景贴图

        // This indexes into the inspector-filled lists, so AllCharTexture needs at least six
        // entries and AllWuQi at least three. init picks from these slots by job and gender, so
        // their order must match.
        AllCharTexture[0] = Global.TextAssetToTexture("Login/RoleTexture/nanzhanshi_s"); //男战士贴图
        AllCharTexture[1] = Global.TextAssetToTexture("Login/RoleTexture/nanfashi_s"); //男法师贴图
        AllCharTexture[2] = Global.TextAssetToTexture("Login/RoleTexture/nandaoshi_s"); //男道士贴图
        AllCharTexture[3] = Global.TextAssetToTexture("Login/RoleTexture/nvzhanshi_s"); //女战士贴图
        AllCharTexture[4] = Global.TextAssetToTexture("Login/RoleTexture/nvfashi_s"); //女法师贴图
        AllCharTexture[5] = Global.TextAssetToTexture("Login/RoleTexture/nvdaoshi_s"); //女道士贴图
        AllWuQi[0] = Global.TextAssetToTexture("Login/RoleTexture/dao");
        AllWuQi[1] = Global.TextAssetToTexture("Login/RoleTexture/fazhang");
        AllWuQi[2] = Global.TextAssetToTexture("Login/RoleTexture/jian");   
        EnterGameSound.clip = Resources.Load("Audio/DengLu/EnterGame", typeof(AudioClip)) as AudioClip; // 进入游戏声音
        HuoYanSound.clip = Resources.Load("Audio/DengLu/HuoYan", typeof(AudioClip)) as AudioClip;  //火烟声音

        // init runs after the textures above are loaded, because it assigns them to the UI.
        init(Global.mInterClient.mCharList);
        PosAdaptation();
        SetupShinePicState();
    }

    private void SetupShinePicState()
    {
        if (gg != null&&fh!=null)
        {
            gg.spriteName = "gg0";
            fh.spriteName = "fh0";
        }
    }
    
    /// <summary>
    /// The display strips the first 【…区】 tag from the name, but mCharacterName keeps the full name
    /// for deletion and entry. mLevel packs a rebirth count in its upper 16 bits and the level in
    /// its lower 16. For example, 131077 = 2*65536+5 shows "[2转]" after the name and "Lv.5".
    /// </summary>
    private void init(List<InterChar> chars)//角色纹理处理
    {
        if (chars.Count == 0)
        {
            AddCharater();
            return;
        }
        Regex reg = new Regex(@"【(.*?)区】");       
        mCharacterName = chars[0].mName;
        var match = reg.Match(mCharacterName);
        // Regex.Match never returns null. When there is no tag, Value is empty and the name is
        // shown unchanged.
        if (match != null && !string.IsNullOrEmpty(match.Value))
        {
            CharName.text = mCharacterName.Replace(match.Value,string.Empty);
        }
        else
        {
            CharName.text = mCharacterName;
        }
        if ((chars[0].mLevel >> 16) > 0)
        {
            CharName.text += "[" + (chars[0].mLevel >> 16) + "转]";
        }
        if ((chars[0].mLevel >> 16) > 0)
        {
            CharLevelJob.text = (chars[0].mLevel % 65536).ToString();
        }
        else
        {
            CharLevelJob.text = chars[0].mLevel.ToString();
        }

        // Only jobs 100, 101 and 102 are handled. Any other value leaves the textures unset, and
        // the level label shows just the number without "Lv." or a job.
        switch (chars[0].mJob)
        {
            case 100: //战士
				// In both WuQiTeXiao and CharWuQiTeXiao, the entry matching the job is activated
				// and the other two are turned off.
				WuQiTeXiao[0].SetActive(true);  //假武器
				WuQiTeXiao[1].SetActive(false);
				WuQiTeXiao[2].SetActive(false);
				JobWeapen.spriteName = "jian_a"; //真实武器

                mWuQiTexture.mainTexture = AllWuQi[0]; //武器贴图  
                CharLevelJob.color = new Color(255f / 255f, 108f / 255f, 0);  //等级职业颜色
                // The job suffix is appended to the level text built above, giving for example
                // "Lv.5   战士".
                CharLevelJob.text = "Lv." + CharLevelJob.text + "   战士"; //等级职业

                // Gender 200 selects the first three portraits. Any other value selects the last
                // three.
                if (chars[0].mGender == 200)
                {
                    mCharacterTexture.mainTexture = AllCharTexture[0];  // 角色贴图位子
                    mWuQiTexture.gameObject.transform.localPosition = new Vector3(-116f, 44.84f, -1f); //武器位置
                    CharWuQiTeXiao[0].transform.localPosition = new Vector3(-0.35f, 0.32f, 0);//武器特效位置
                }
                else
                {
                    mCharacterTexture.mainTexture = AllCharTexture[3]; //右边贴图位置
                    mWuQiTexture.gameObject.transform.localPosition = new Vector3(-114f, 45.3f, -1f);
                    CharWuQiTeXiao[0].transform.localPosition = new Vector3(-0.35f, 0.32f, 0);//武器特效位置
                }
                CharWuQiTeXiao[0].SetActive(true);  //武器特效
                CharWuQiTeXiao[1].SetActive(false);
                CharWuQiTeXiao[2].SetActive(false);
                break;
            case 101:  //法师
				WuQiTeXiao[0].SetActive(false);  
				WuQiTeXiao[1].SetActive(true);
				WuQiTeXiao[2].SetActive(false);
				JobWeapen.spriteName = "shu_a";
	
				mWuQiTexture.mainTexture = AllWuQi[1]; //武器纹理
				CharLevelJob.color = new Color(0 / 255f, 204f / 255f, 255f / 255f);
				CharLevelJob.text = "Lv." + CharLevelJob.text + "   法师"; //等级职业
				
				if (chars[0].mGender == 200) 
				{
					mCharacterTexture.mainTexture = AllCharTexture[1]; //角色纹理
					mWuQiTexture.gameObject.transform.localPosition = new Vector3(-101f, 18.8f, -1f);
					CharWuQiTeXiao[1].transform.localPosition = new Vector3(-0.4f, 0.34f, 0);//武器特效位置
				}
				else 
				{
					mCharacterTexture.mainTexture = AllCharTexture[4]; //右边贴图位置
					mWuQiTexture.gameObject.transform.localPosition = new Vector3(-100.6f, 16.5f, -1f);
					CharWuQiTeXiao[1].transform.localPosition = new Vector3(-0.4f, 0.34f, 0);//武器特效位置
				}
				CharWuQiTeXiao[0].SetActive(false);  //武器特效
				CharWuQiTeXiao[1].SetActive(true);
				CharWuQiTeXiao[2].SetActive(false);
				break;
            case 102:  //道士
				WuQiTeXiao[0].SetActive(false);
				WuQiTeXiao[1].SetActive(false);
				WuQiTeXiao[2].SetActive(true);
				JobWeapen.spriteName = "fo_a";
			
				mWuQiTexture.mainTexture = AllWuQi[2]; //武器纹理
				CharLevelJob.color = new Color(38f / 255f, 204f / 255f, 0);
				CharLevelJob.text = "Lv." + CharLevelJob.text + "   道士"; //等级职业

				if (chars[0].mGender == 200) 
				{
					mCharacterTexture.mainTexture = AllCharTexture[2]; //角色纹理
					mWuQiTexture.gameObject.transform.localPosition = new Vector3(-115f, 40.8f, -1f);
					CharWuQiTeXiao[2].transform.localPosition = new Vector3(-0.45f, 0.32f, 0);//武器特效位置
				}
				else 
				{
					mCharacterTexture.mainTexture = AllCharTexture[5]; //右边贴图位置
					mWuQiTexture.gameObject.transform.localPosition = new Vector3(-116f, 41.8f, -1f);
					CharWuQiTeXiao[2].transform.localPosition = new Vector3(-0.45f, 0.32f, 0);//武器特效位置
				}
				CharWuQiTeXiao[0].SetActive(false);  //武器特效
				CharWuQiTeXiao[1].SetActive(false);
				CharWuQiTeXiao[2].SetActive(true);
				break;
        }
        // The weapon widget is resized to the assigned texture only after the switch, so each
        // job's texture sets its size.
        mWuQiTexture.MakePixelPerfect();
    }

    private void WaitPlayCharSound() //播放角色音效
    {
        // While the loading panel is visible, the sound is delayed until LoginLoadingTime plus 0.3
        // seconds. CancelInvoke first keeps repeated calls from queuing several plays.
        if (_uiMsgRec.loadingPanel != null && _uiMsgRec.loadingPanel.activeSelf)
        {
            CancelInvoke("PlayCharSound");
            Invoke("PlayCharSound", _uiMsgRec.LoginLoadingTime + 0.3f);
        }
        else
        {
            PlayCharSound();
        }
    }
    private void PlayCharSound()
    {
    }

    private void DeleteButtonBack() //删除恢复位置
    {
        // This undoes the press offset from ShowDeleteTips by moving (-4,+4) from wherever the
        // button is now.
        TweenPosition.Begin(mDeleteButton, 0.2f, new Vector3(mDeleteButton.transform.localPosition.x - 4f, mDeleteButton.transform.localPosition.y + 4f,0f)).method =UITweener.Method.EaseInOut;
        Invoke("DeleteButtonEnabled", 0.2f);
    }

    private void DeleteButtonEnabled()  //删除按钮可用
    {
        mDeleteButton.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// The press moves the button (+4,-4) for 0.2 seconds and disables its collider.
    /// DeleteButtonBack then moves it back and re-enables the collider 0.2 seconds later, about 0.4
    /// seconds after the press.
    /// </summary>
    public void ShowDeleteTips()   //显示删除提示
    {
        TweenPosition.Begin(mDeleteButton, 0.2f, new Vector3(mDeleteButton.transform.localPosition.x + 4f, mDeleteButton.transform.localPosition.y - 4f,0f)).method = UITweener.Method.EaseInOut;
        Invoke("DeleteButtonBack", 0.2f);
        mDeleteButton.GetComponent<Collider>().enabled = false;
        Global.OpenCloseSound();
        mDelTips.SetActive(true);
    }

    public void DeleteCharacter()   //删除角色
    {
        Global.OpenCloseSound();
        // The request is sent only when a character exists. The JiaZai overlay stays up until
        // SuccessDelete or FailedDelete hides it.
        if (Global.mInterClient.mCharList.Count > 0)
        {
            mDelTips.SetActive(false);
            _uiMsgRec.JiaZai.SetActive(true);
            Global.mInterClient.DeleteCharacter(mCharacterName);
        }
    }

    public void Cancel()  //删除取消
    {
        Global.OpenCloseSound();
        mDelTips.SetActive(false);
    }

    /// <summary>
    /// The first entry whose name equals mCharacterName is removed. The break is required because
    /// the next step of a foreach would throw once its list has been modified. Afterwards the
    /// create-character panel is shown.
    /// </summary>
    public void SuccessDelete()  //角色删除成功
    {
        if (_loginController != null)
        {
            _loginController.DelectChar();
        }
        foreach (var c in Global.mInterClient.mCharList)
        {
            if (c.mName == mCharacterName)
            {
                Global.mInterClient.mCharList.Remove(c);
                break;
            }
        }
        _uiMsgRec.JiaZai.SetActive(false);
        Global.Alert("角色已删除");
        AddCharater();
    }

    public void FailedDelete()   //角色删除失败
    {
        _uiMsgRec.JiaZai.SetActive(false);
        Global.Alert("角色删除失败");
    }

    private void StartGameButtonBack()   //开始按钮恢复位置
    {
        TweenPosition.Begin(mStartGameButton, 0.2f, new Vector3(mStartGameButton.transform.localPosition.x - 4f, mStartGameButton.transform.localPosition.y + 4f,0f)).method = UITweener.Method.EaseInOut;
    }

    /// <summary>
    /// Timeline: at 0 seconds the buttons are toggled off, the button is pressed and the enter
    /// sound plays. At 0.2 the button returns, at 0.6 PlayHuoYan runs, and at 2.1 EnterGame runs.
    /// </summary>
    public void StartGame()
    {
        SetCollider();
        TweenPosition.Begin(mStartGameButton, 0.2f, new Vector3(mStartGameButton.transform.localPosition.x + 4f, mStartGameButton.transform.localPosition.y - 4f,0f)).method = UITweener.Method.EaseInOut;
        Invoke("StartGameButtonBack", 0.2f);
        EnterGameSound.Play();
        Invoke("PlayHuoYan",0.6f);
    }

    private void PlayHuoYan()
    {
        // Each flame effect is deactivated and then reactivated, so it starts again even if it was
        // already active.
        HuoTeXiao[0].SetActive(false);
        HuoTeXiao[1].SetActive(false);
        HuoTeXiao[0].SetActive(true);
        HuoTeXiao[1].SetActive(true);
        HuoYanSound.Play();
        Invoke("EnterGame", 1.5f);
    }

    private void EnterGame()
    {
        HuoTeXiao[0].SetActive(false);
        HuoTeXiao[1].SetActive(false);
        DisplayMap.mConnectState = 5;
        GarteRel.Msgparam msgParam = new GarteRel.Msgparam();
        msgParam.msgType = UIMsgType.QUITSELECTCHARACTERPANEL;
        Global.mUIReceive.SendMessage("uiToui", msgParam);
        // SendMessage delivers immediately, so the Login object has the character name before it
        // receives StartGame.
        mTarget.SendMessage("SetCharacterName", mCharacterName);
        mTarget.SendMessage("StartGame");
        
        // This second toggle undoes the one made in StartGame and brings the buttons back to their
        // earlier state.
        SetCollider();
    }

    public void ShowLogin()
    {
        Global.OpenCloseSound();
        GarteRel.Msgparam msgParam = new GarteRel.Msgparam();
        msgParam.msgType = UIMsgType.LOGINPANEL;
        msgParam.param = null;
        Global.mUIReceive.SendMessage("uiToui", msgParam);
    }

    public void AddCharater()   //显示创建角色界面
    {
        GarteRel.Msgparam msgParam = new GarteRel.Msgparam();
        msgParam.msgType = UIMsgType.CREATECHARACTERPANEL;
        msgParam.param = null;
        Global.mUIReceive.SendMessage("uiToui", msgParam);
    }

    public void ShowNotice()   //点击公告按钮 显示公告列表
    {
        Global.OpenCloseSound();
        // The notice button stays disabled for 2 seconds, so repeated clicks cannot request the
        // bulletin again in that time.
        mGonggaoBox.enabled = false;
        Invoke("ResetGonggaoBox", 2f);
        _loginController.GetBullentin(false);
    }
	
	/// <summary>
	/// Each collider's own state is flipped rather than set to one value. Paired calls therefore
	/// restore the layout, but a button that was already disabled becomes enabled.
	/// </summary>
	private void SetCollider()  //切换全部按钮的可用状态
	{
		foreach (var i in AllButtons) 
		{
			if (i.enabled) {
				i.enabled = false;
			}
			else {
				i.enabled = true;
			}
		}
	}
    private void ResetGonggaoBox()
    {
        mGonggaoBox.enabled = true;
    }

    private void PosAdaptation() //按锚点调整公告、防火墙和按钮位置
    {
        // ALLAnchors needs entries at indices 2, 5, 6, 7 and 8. The gg container sits 70 units
        // right of anchor 5 and half the sprite height below it, so a height of 100 gives a -50
        // offset.
        gg.transform.parent.localPosition = new Vector3(ALLAnchors[5].localPosition.x + 70f, ALLAnchors[5].localPosition.y - gg.height/2, 0);
        fh.transform.parent.localPosition = new Vector3(ALLAnchors[6].localPosition.x - 70f, ALLAnchors[6].localPosition.y - fh.height / 2, 0);
        // The delete button and the object holding EnterGameSound mirror each other: +20 right of
        // anchor 7 and -20 left of anchor 8, both raised by 70.
        mDeleteButton.transform.localPosition = new Vector3(ALLAnchors[7].localPosition.x + 20, ALLAnchors[7].localPosition.y + 70f, 0);
        EnterGameSound.gameObject.transform.localPosition = new Vector3(ALLAnchors[8].localPosition.x - 20, ALLAnchors[8].localPosition.y + 70f, 0);
        // The weapon effect group is moved through its grandparent, so the three WuQiTeXiao
        // entries are placed together.
        WuQiTeXiao[0].transform.parent.parent.localPosition = new Vector3(ALLAnchors[2].localPosition.x - 60f , ALLAnchors[2].localPosition.y + 110, 0);
    }
}
