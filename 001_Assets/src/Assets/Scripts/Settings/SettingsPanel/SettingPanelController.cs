/*
 * Drives the settings window's four tabs (hook, UI, effect, music) and keeps one content panel
 * visible, with the left tab backgrounds matching it. Each Click_ handler closes the panel
 * recorded in mState, then records the new tab and shows its panel, so mState must always name the
 * panel currently shown. The restore-defaults button forwards to the shown panel's own
 * comeback_Click. The account buttons send messages through the UIMsgReceive cached in Start, so
 * Start has to run before any click.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 4个选项卡：磕碰钩，游戏页面设置，特效设置，音乐设置
/// </summary>
public class SettingPanelController : MonoBehaviour
{
    /// <summary>
    /// 当前设置面板的状态
    /// </summary>
    private int mState;

    /// <summary>
    /// Found by object name in Start and used only to open the account manager.
    /// </summary>
    private Recieve m_recieve;

    /// <summary>
    /// 设置面板左侧按钮背景
    /// </summary>
    public List<UISprite> mBgList;

    /// <summary>
    /// 按钮栏的按钮
    /// </summary>
    public List<GameObject> mButtonList;

    /// <summary>
    /// 按钮栏的横线
    /// </summary>
    public GameObject mLine;

    private UIMsgReceive _uiMsgRec;

    public GameObject EffectSettingPanel, MusicSettingPanel, UISettingPanel, HookPanel;

    /// <summary>
    /// Cached in Start so that leaving the hook tab can call its BackSetting.
    /// </summary>
    private HookPanel _hookPanel;

    public UISprite uisprite1_;

    public UISprite uisprite2_;

    void Start()
    {
        // Cached before any tab handler runs, because the UI, effect and music handlers call
        // BackSetting on it.
        _hookPanel = HookPanel.GetComponent<HookPanel>();

        UISettingPanel.SetActive(true);

        // mState is set to UI to match the panel just shown. The Click_Effect call at the end then
        // closes this panel, so the effect tab is the one open after start.
        mState = SettingState.UI;


        HookPanel.SetActive(false);

        EffectSettingPanel.SetActive(false);

        MusicSettingPanel.SetActive(false);

        // Cached for the role and account buttons; Global.mUIReceive must already exist when this
        // runs.
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        m_recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();

        Click_Effect();
    }

    // 点击磕碰钩设置.
    public void Click_Hook()
    {
        // The chosen tab's background gets a different sprite name from the other three.
        // MakePixelPerfect then resizes each sprite to its new image.
        mBgList[0].spriteName = "biapqian_a";
        mBgList[1].spriteName = "biapqian_b";
        mBgList[2].spriteName = "biapqian_b";
        mBgList[3].spriteName = "biapqian_b";

        foreach (UISprite sprite in mBgList)
        {
            sprite.MakePixelPerfect();
        }
        // The hook tab hides every button in the bar and the line under them.
        foreach (GameObject button in mButtonList)
        {
            button.SetActive(false);
        }

        mLine.SetActive(false);

        // ClosePanel reads the old mState, so it must run before mState is changed.
        ClosePanel();
        mState = SettingState.HOOK;
        HookPanel.SetActive(true);
    }

    // 点击UI设置.
    public void Click_UI()
    {
        // Leaving the hook tab lets that panel run BackSetting first. The null check covers a
        // HookPanel object that lacks the component.
        if(_hookPanel!=null) {
            _hookPanel.BackSetting();
        }
        mBgList[0].spriteName = "biapqian_b";
        mBgList[1].spriteName = "biapqian_a";
        mBgList[2].spriteName = "biapqian_b";
        mBgList[3].spriteName = "biapqian_b";
        foreach (UISprite sprite in mBgList)
        {
            sprite.MakePixelPerfect();
        }
        for (int i = 0; i < mButtonList.Count; i++)
        {
            mButtonList[i].SetActive(true);
        }

        mLine.SetActive(true);

        ClosePanel();
        mState = SettingState.UI;
        UISettingPanel.SetActive(true);
    }

    // 点击特效设置.
    public void Click_Effect()
    {
        if (_hookPanel != null)
        {
            _hookPanel.BackSetting();
        }

        mBgList[0].spriteName = "biapqian_b";
        mBgList[1].spriteName = "biapqian_b";
        mBgList[2].spriteName = "biapqian_a";
        mBgList[3].spriteName = "biapqian_b";

        foreach (UISprite sprite in mBgList)
        {
            sprite.MakePixelPerfect();
        }
        // Every case shows the button, so entries 0 to 3 are shown and any later entries are left
        // as they were.
        for (int i = 0; i < mButtonList.Count; i++)
        {
            switch (i)
            {
                case 0 :
                case 1 :
                case 2 :
                case 3 :
                    {
                        mButtonList[i].SetActive(true);
                        break;
                    }
            }
        }
        mLine.SetActive(true);
        ClosePanel();
        mState = SettingState.EFFECT;
        EffectSettingPanel.SetActive(true);
    }

    // 点击音乐设置.
    public void Click_Music()
    {
        if (_hookPanel != null)
        {
            _hookPanel.BackSetting();
        }

        mBgList[0].spriteName = "biapqian_b";
        mBgList[1].spriteName = "biapqian_b";
        mBgList[2].spriteName = "biapqian_b";
        mBgList[3].spriteName = "biapqian_a";

        foreach (UISprite sprite in mBgList)
        {
            sprite.MakePixelPerfect();
        }
        // Music tab: entries 0 and 1 are hidden, 2 and 3 are shown, and later entries are
        // untouched.
        for (int i = 0; i < mButtonList.Count; i++)
        {
            switch (i)
            {
                case 0:
                case 1:
                    {
                        mButtonList[i].SetActive(false);
                        break;
                    }
                case 2:
                case 3:
                    {
                        mButtonList[i].SetActive(true);
                        break;
                    }
            }
        }

        mLine.SetActive(true);
        ClosePanel();
        mState = SettingState.MUSIC;
        MusicSettingPanel.SetActive(true);
    }

    // 关闭当前状态的面板.
    public void ClosePanel()
    {
        // Hides only the panel named by mState; a value outside the four constants hides nothing.
        switch (mState)
        {
            case SettingState.HOOK:
                HookPanel.SetActive(false);
                break;
            case SettingState.UI:
                UISettingPanel.SetActive(false);
                break;
            case SettingState.EFFECT:
                EffectSettingPanel.SetActive(false);
                break;
            case SettingState.MUSIC:
                MusicSettingPanel.SetActive(false);
                break;
        }
    }
    public void ChangeRoleButton_Click()
    {
        // Sends BACKSELECTCHAR through the cached receiver, then clears DisplayMap's auto-login
        // flag.
        GarteRel.Msgparam msg = new GarteRel.Msgparam();

        msg.msgType = UIMsgType.BACKSELECTCHAR;

        _uiMsgRec.uiToui(msg);

        DisplayMap.mIsAutoLogin = false;
    }

    public void ChangeAccoutButton_Click()
    {
        // Same as the role button, but the message type is BACKLOGIN.
        GarteRel.Msgparam msg = new GarteRel.Msgparam();

        msg.msgType = UIMsgType.BACKLOGIN;

        _uiMsgRec.uiToui(msg);

        DisplayMap.mIsAutoLogin = false;
    }
    
    // 恢复默认按钮
    public void comeback_Click()
    {

        // Forwards to the current tab's panel, and only if that panel is active. The hook tab has
        // no case, yet the alert below is shown in every case.
        switch (mState)
        {
            case SettingState.UI:
                if (UISettingPanel.activeSelf)
                {
                    UISettingPanel controller = UISettingPanel.GetComponent<UISettingPanel>();
                    controller.comeback_Click();
                }
                break;
            case SettingState.EFFECT:
                {
                    if (EffectSettingPanel.activeSelf)
                    {
                        EffectSettingPanel controller = EffectSettingPanel.GetComponent<EffectSettingPanel>();
                        controller.comeback_Click();
                    }
                    break;
                }
            case SettingState.MUSIC:
                if (MusicSettingPanel.activeSelf)
                {
                    MusicSettingPanel controller = MusicSettingPanel.GetComponent<MusicSettingPanel>();
                    controller.comeback_Click();
                }
                break;
        }
        
        Global.Alert("已恢复默认");
    }

    //打开游戏账号下载管理界面
    public void PersonalCentreButton_Click()
    {
        m_recieve.OpenAccountsManager();
    }

    public void ButtonSound()
    {
        Global.OpenCloseSound();
    }
}
