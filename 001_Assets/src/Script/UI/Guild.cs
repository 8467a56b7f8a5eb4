/*
 * Drives a guild window with four tabs: my guild, member list, join requests and the guild list,
 * plus a dialog for joining and one for creating a guild. ShowStat holds the open tab. Each tab
 * switch destroys the old tab's panel through ClosePanel, sets ShowStat, and lets ChangeTopBg
 * restyle the tab buttons, build the new panel from a prefab and send its server request. Access
 * checks read the main character's guild name, guild title, level and guild setting from
 * Global.mInterClient. DUQUZHONG is a loading spinner shared with every panel, and FixedUpdate
 * turns it while it is active. Two comparers at the end sort GuildType entries in ascending or
 * descending order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using InterMsg;

/// <summary>
/// The guild window controller. Its public GameObject and UISprite fields are wired in the scene,
/// and the tab panel fields are also filled and cleared at runtime.
/// </summary>
public class Guild : MonoBehaviour
{
    public const int MYGUILD = 0;
    public const int MEMBERLIST = 1;
    public const int REQLIST = 2;
    public const int GUILDLIST = 3;
    public GameObject yijingshenqing;
    public GameObject chuangjiangonghui;
    public GameObject zidongpizhun;
    public UISprite zidongshengqingbg;
    public UISprite zidongshengqingfont;
    public GameObject ReqJoinPanel;
    public UILabel ReqGuildName;
    public GameObject MyGuild;
    public GameObject GuildMember;
    public GameObject ReqGuildList;
    public GameObject GuildList;
    public GameObject CreatGuild;
    public GameObject MyPanel;
    public GameObject BottomPanel;
    public GameObject DUQUZHONG;
    /// <summary>
    /// Defaults to the guild list tab, so the first call to ChangeTopBg in Start builds that tab
    /// unless a different value is set on the serialized field.
    /// </summary>
    public int ShowStat = GUILDLIST;

    /// <summary>
    /// Time gathered since the spinner last turned, in seconds. It is used only while DUQUZHONG is
    /// active.
    /// </summary>
    float LoadingTime = 0;

    public UISprite MyGuildButtonBG;
    public UISprite ReqListButtonBG;
    public UISprite MemberListButtonBG;
    public UISprite GuildListButtonBG;
    public UISprite CreatGuildButtonBG;

    public UILabel SearchLabel;

	/// <summary>
	/// Hides the bottom bar and the join dialog, then builds whichever tab ShowStat names.
	/// </summary>
	void Start () 
    {
        BottomPanel.SetActive(false);
        ReqJoinPanel.SetActive(false);
        ChangeTopBg();
    }

    /// <summary>
    /// The step is rotated by -8 degrees about Z once 0.01 s has gathered. The counter is reset to
    /// zero rather than reduced, so it turns at most once per fixed step.
    /// </summary>
    void FixedUpdate()
    {
        if (DUQUZHONG.activeSelf == true)
        {
            LoadingTime += Time.deltaTime / Time.timeScale;
            if (LoadingTime >= 0.01f)
            {
                LoadingTime = 0.0f;
                DUQUZHONG.transform.Rotate(new Vector3(0, 0, -8));
            }
        }
    }

    /// <summary>
    /// Reports whether the guild title equals 101. CheckReq and ReqCheck treat that value as a
    /// pending join application, and then show the guild name as under review.
    /// </summary>
    public bool checkInReqGuild()
    {
        if (Global.mInterClient.mMainCharacter.mGuildTitle == 101)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Every tab handler follows the same order: ClosePanel runs while ShowStat still names the old
    /// tab, because it switches on that value. Only then is ShowStat changed, so ChangeTopBg builds
    /// the new tab.
    /// </summary>
    public void MyGuild_Click()
    {
        if (checkInReqGuild())
        {
            Global.Alert("您还未加入任何公会");
            return;
        }
        // Clicking the tab that is already open does nothing, so its panel is not destroyed and
        // rebuilt.
        if (ShowStat == MYGUILD)
            return;
        if (Global.mInterClient.mMainCharacter.mGuildName != string.Empty)
        {
            ClosePanel();
            CancelCreatGuild();
            ShowStat = MYGUILD;
            ChangeTopBg();
            DUQUZHONG.SetActive(true);
        }
        else
        {
            Global.Alert("您还未加入任何公会");
        }
    }

    /// <summary>
    /// Three checks come in order: a pending application, no guild, then a title below 200. Only a
    /// guild member whose title is 200 or more reaches the request list.
    /// </summary>
    public void ReqList_Click()
    {
        if (checkInReqGuild())
        {
            Global.Alert("您还未加入任何公会");
            return;
        }
        if (ShowStat == REQLIST) 
            return;
        if (Global.mInterClient.mMainCharacter.mGuildName == string.Empty)
        {
            Global.Alert("您还未加入任何公会");
        }
        else if (Global.mInterClient.mMainCharacter.mGuildTitle < 200)
        {
            Global.Alert("权限不够,无法查看此项");
        }
        else
        {
            ClosePanel();
            CancelCreatGuild();
            ShowStat = REQLIST;
            ChangeTopBg();
            DUQUZHONG.SetActive(true);
        }
    }

    /// <summary>
    /// Same flow as MyGuild_Click, but it opens the member list tab.
    /// </summary>
    public void MemberList_Click()
    {
        if (checkInReqGuild())
        {
            Global.Alert("您还未加入任何公会");
            return;
        }
        if (ShowStat == MEMBERLIST)
            return;
        if (Global.mInterClient.mMainCharacter.mGuildName != string.Empty)
        {
            ClosePanel();
            CancelCreatGuild();
            ShowStat = MEMBERLIST;
            ChangeTopBg();
            DUQUZHONG.SetActive(true);
        }
        else
        {
            Global.Alert("您还未加入任何公会");
        }
    }

    /// <summary>
    /// Invoke finds the method by its name string, so renaming MemberList_Click breaks this delay
    /// with no compile error.
    /// </summary>
    public void DelayMemberList_Click(float sec)
    {
        this.Invoke("MemberList_Click",sec);
    }

    /// <summary>
    /// The only tab with no guild check, because the guild list is for players who are not in a
    /// guild.
    /// </summary>
    public void GuildList_Click() 
    {
        if (ShowStat == GUILDLIST)
            return;
        ClosePanel();
        CancelCreatGuild();
        ShowStat = GUILDLIST;
        ChangeTopBg();
        DUQUZHONG.SetActive(true);
    }

    /// <summary>
    /// Handles a request to join the guild called name. Below level 12 it refuses. With a pending
    /// application, it only shows the name of the guild already applied to. With no guild, it sends
    /// JoinGuild. A player already in a guild is told to leave first.
    /// </summary>
    public void CheckReq(string name)
    {
        if(Global.mInterClient.mMainCharacter.mLevel < 12)
        {
            Global.Alert("11级以上才能申请加入行会");
            return;
        }
        if (checkInReqGuild())
        {
            this.ReqJoinPanel.SetActive(true);
            string captainguildname = Global.mInterClient.mMainCharacter.mGuildName;
            // Removes a server prefix of the form 【…区】 before display. For example, "【3区】Dragon"
            // becomes "Dragon" here, while the full name still goes to the server.
            System.Text.RegularExpressions.Regex GuildNameRegex = new System.Text.RegularExpressions.Regex("【(.*?)区】");
            System.Text.RegularExpressions.Match result = GuildNameRegex.Match(captainguildname);
            if (result != null && !string.IsNullOrEmpty(result.Value))
            {
                captainguildname = captainguildname.Replace(result.Value, string.Empty);
            }
            this.ReqGuildName.text = "你申请加入 [ffff00]" + captainguildname + "[-] 公会的申请正在审核当中,请耐心等候...";
        }
        else if(Global.mInterClient.mMainCharacter.mGuildName == string.Empty)
        {
            this.ReqJoinPanel.SetActive(true);
            string guildname = name;
            System.Text.RegularExpressions.Regex GuildNameRegex = new System.Text.RegularExpressions.Regex("【(.*?)区】");
            System.Text.RegularExpressions.Match result = GuildNameRegex.Match(guildname);
            if (result != null && !string.IsNullOrEmpty(result.Value))
            {
                guildname = guildname.Replace(result.Value, string.Empty);
            }
            this.ReqGuildName.text = "你申请加入 [ffff00]" + guildname + "[-] 公会的申请正在审核当中,请耐心等候...";
            // The raw name, prefix included, is what the server receives, and the alert appears as
            // soon as the request is sent.
            Global.mInterClient.JoinGuild(name, 0);
            Global.Alert("申请已发送");
        }
        else
        {
            Global.Alert("请先退出公会后再申请加入其它公会");
        }
    }

    /// <summary>
    /// Like the pending branch of CheckReq, but it sends nothing and only opens the "under review"
    /// dialog for an application that already exists.
    /// </summary>
    public void ReqCheck()
    {
        if (Global.mInterClient.mMainCharacter.mLevel < 12)
        {
            Global.Alert("11级以上才能申请加入行会");
            return;
        }
        if (checkInReqGuild())
        {
            this.ReqJoinPanel.SetActive(true);
            string captainguildname = Global.mInterClient.mMainCharacter.mGuildName;
            System.Text.RegularExpressions.Regex GuildNameRegex = new System.Text.RegularExpressions.Regex("【(.*?)区】");
            System.Text.RegularExpressions.Match result = GuildNameRegex.Match(captainguildname);
            if (result != null && !string.IsNullOrEmpty(result.Value))
            {
                captainguildname = captainguildname.Replace(result.Value, string.Empty);
            }
            this.ReqGuildName.text = "你申请加入 [ffff00]" + captainguildname + "[-] 公会的申请正在审核当中,请耐心等候...";
        }
        else
        {
            Global.Alert("你未申请加入任何公会");
        }
    }

    /// <summary>
    /// Closes the join dialog and leaves the application standing.
    /// </summary>
    public void queding()
    {
        PlaySound();
        ReqJoinPanel.SetActive(false);
    }

    /// <summary>
    /// Unlike queding, it sends LeaveGuild before hiding the dialog.
    /// </summary>
    public void quxiao()
    {
        PlaySound();
        Global.mInterClient.LeaveGuild();
        ReqJoinPanel.SetActive(false);
    }

    /// <summary>
    /// Switches the guild setting between 0 and 1 on the server. Titles below 200 are refused. The
    /// switch sprites change right away, while the local mGuildSet is left to whatever updates it
    /// later. Any value other than 0 or 1 does nothing.
    /// </summary>
    public void GuildSet_Click()
    {
        if (Global.mInterClient.mMainCharacter.mGuildTitle < 200)
        {
            Global.Alert("权限不够,无法更改此设置");
        }
        else
        {
            switch (Global.mInterClient.mMainCharacter.mGuildSet)
            {
                case 0:
                    Global.mInterClient.ChangeGuildSet(Global.mInterClient.mMainCharacter.mGuildName, 1u);
                    // A red background with the kaiqi label marks setting 1, and a grey one with
                    // the guanbi label marks setting 0. These are the same pairs ChangeTopBg uses
                    // on the request list.
                    zidongshengqingbg.spriteName = "changan_hong";
                    zidongshengqingfont.spriteName = "zdkaiqi";
                    zidongshengqingbg.MakePixelPerfect();
                    zidongshengqingfont.MakePixelPerfect();
                    break;
                case 1:
                    Global.mInterClient.ChangeGuildSet(Global.mInterClient.mMainCharacter.mGuildName, 0u);
                    zidongshengqingbg.spriteName = "changan_hui";
                    zidongshengqingfont.spriteName = "zdguanbi";
                    zidongshengqingbg.MakePixelPerfect();
                    zidongshengqingfont.MakePixelPerfect();
                    break;
            }
        }
    }

    /// <summary>
    /// Opens the create-guild dialog over the current tab. A pending application, an open dialog,
    /// or being in a guild already each stop it.
    /// </summary>
    public void CreatGuild_Click()
    {
        if (checkInReqGuild())
        {
            Global.Alert("您已申请加入其它公会,无法创建");
            return;
        }
        if (this.CreatGuild != null)
            return;
        if (Global.mInterClient.mMainCharacter.mGuildName == string.Empty)
        {
            if (this.CreatGuild == null)
            {
                GameObject tmp = Resources.Load("GameController/Prefab/Guild/5_creatguild", typeof(GameObject)) as GameObject;
                this.CreatGuild = (GameObject)GameObject.Instantiate(tmp);
                // Setting parent keeps the world transform, so scale and local position are reset
                // after it. The z of -5 places the dialog apart from the tab panels, which sit at
                // zero.
                this.CreatGuild.transform.parent = this.MyPanel.transform;
                this.CreatGuild.transform.localScale = Vector3.one;
                this.CreatGuild.transform.localPosition = new Vector3(0, 0, -5);
                CreatGuild cg = this.CreatGuild.GetComponent<CreatGuild>();
                // The dialog gets this window's GameObject, and the loading spinner is hidden
                // while the dialog is open.
                cg.init(this.gameObject);
                this.DUQUZHONG.SetActive(false);
            }
        }
        else
        {
            Global.Alert("请先退出公会再创建");
        }
    }

    /// <summary>
    /// Takes the dialog's values: index 0 is the guild name, and index 1 is passed as the third
    /// argument of SetGuildInfo. With fewer than two entries it returns and leaves the dialog open.
    /// </summary>
    void CompleteCreat(List<string> list)
    {
        if (list.Count < 2)
        {
            return;
        }
        string tmp1 = list[0];
        string tmp2 = list[1];
        CancelCreatGuild();
        if (!string.IsNullOrEmpty(tmp1))
        {
            // Adds the current area prefix. With mGameArea 3 and name "Dragon", the name sent is
            // "【3区】Dragon". An empty name is sent with no prefix.
            tmp1 = "【" + DisplayMap.mGameArea + "区】" + tmp1;
        }
        Global.mInterClient.CreateGuild(tmp1, 0);
        Global.mInterClient.SetGuildInfo(tmp1, string.Empty, tmp2);
        // Waits one second and then checks membership through isinguild, which lets the server
        // reply update mGuildName.
        Invoke("isinguild", 1);
    }

    /// <summary>
    /// Opens my guild if a guild name is now set, and otherwise the guild list. If the guild list
    /// tab is already open, GuildList_Click returns early and nothing changes.
    /// </summary>
    void isinguild()
    {
        if (Global.mInterClient.mMainCharacter.mGuildName != string.Empty)
        {
            MyGuild_Click();
        }
        else
        {
            GuildList_Click();
        }
    }
    void CancelCreat()
    {
        CancelCreatGuild();
    }

    /// <summary>
    /// Destroys the create dialog if one exists and clears the field, so CreatGuild_Click can open
    /// it again.
    /// </summary>
    void CancelCreatGuild()
    {
        if (this.CreatGuild != null)
        {
            GameObject.Destroy(this.CreatGuild);
            this.CreatGuild = null;
        }
    }

    /// <summary>
    /// Filters the open tab with the search text. The "请输入" placeholder or an empty text reloads
    /// the full data instead. Each branch first scrolls back to the top. My guild, or a tab whose
    /// panel is null, does nothing.
    /// </summary>
    public void Search()
    {
        switch (ShowStat)
        {
            case MEMBERLIST:
                if (this.GuildMember != null)
                {
                    this.GuildMember.GetComponent<GuildMember>().mScrollBar.scrollValue = 0;
                    if (SearchLabel.text == "请输入" || SearchLabel.text == string.Empty)
                    {
                        this.GuildMember.GetComponent<GuildMember>().setMemberData(Global.mInterClient.mMainCharacter.mGuildName);
                    }
                    else
                    {
                        this.GuildMember.GetComponent<GuildMember>().MemberSearch(SearchLabel.text);
                    }
                }
                break;
            case REQLIST:
                if (this.ReqGuildList != null)
                {
                    this.ReqGuildList.GetComponent<ReqGuildList>().mScrollBar.scrollValue = 0;
                    if (SearchLabel.text == "请输入" || SearchLabel.text == string.Empty)
                    {
                        this.ReqGuildList.GetComponent<ReqGuildList>().reqsetdata(Global.mInterClient.mMainCharacter.mGuildName);
                    }
                    else
                    {
                        this.ReqGuildList.GetComponent<ReqGuildList>().ReqSearch(SearchLabel.text);
                    }
                }
                break;
            case GUILDLIST:
                if (this.GuildList != null)
                {
                    this.GuildList.GetComponent<GuildList>().mScrollBar.scrollValue = 0;
                    if (SearchLabel.text == "请输入" || SearchLabel.text == string.Empty)
                    {
                        this.GuildList.GetComponent<GuildList>().setGuildListData();
                    }
                    else
                    {
                        this.GuildList.GetComponent<GuildList>().GuildSearch(SearchLabel.text);
                    }
                }
                break;
        }
    }

    void PlaySound()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// Asks the UI receiver to close the whole guild window by sending a QUITGUILDPANEL message
    /// through its uiToui method.
    /// </summary>
    void CloseGuild()
    {
        PlaySound();
        GarteRel.Msgparam tmp = new GarteRel.Msgparam();
        tmp.msgType = UIMsgType.QUITGUILDPANEL;
        Global.mUIReceive.SendMessage("uiToui", tmp);
    }

    /// <summary>
    /// Destroys the panel of the tab in ShowStat and nulls the field. Destroy only takes effect at
    /// the end of the frame, so nulling makes the null check in ChangeTopBg build a new panel at
    /// once.
    /// </summary>
    void ClosePanel()
    {
        switch (ShowStat)
        {
            case MYGUILD:
                GameObject.Destroy(this.MyGuild);
                this.MyGuild = null;
                break;
            case MEMBERLIST:
                GameObject.Destroy(this.GuildMember);
                this.GuildMember = null;
                break;
            case REQLIST:
                GameObject.Destroy(this.ReqGuildList);
                this.ReqGuildList = null;
                break;
            case GUILDLIST:
                GameObject.Destroy(this.GuildList);
                this.GuildList = null;
                break;
        }
    }

    /// <summary>
    /// Restyles the four tab buttons for ShowStat: the chosen one gets sprite biapqian_a at 170x50,
    /// and the others get biapqian_b at 170x39. It then builds that tab's panel if its field is
    /// null. A panel is only built, and its data only requested, when the field is empty, so a
    /// panel assigned in the scene sends no request.
    /// </summary>
    void ChangeTopBg()
    {
        switch (ShowStat)
        {
            case MYGUILD:
                this.BottomPanel.SetActive(false);
                MyGuildButtonBG.spriteName = "biapqian_a";
                MyGuildButtonBG.width = 170;
                MyGuildButtonBG.height = 50;
                ReqListButtonBG.spriteName = "biapqian_b";
                ReqListButtonBG.width = 170;
                ReqListButtonBG.height = 39;
                MemberListButtonBG.spriteName = "biapqian_b";
                MemberListButtonBG.width = 170;
                MemberListButtonBG.height = 39;
                GuildListButtonBG.spriteName = "biapqian_b";
                GuildListButtonBG.width = 170;
                GuildListButtonBG.height = 39;
                // My guild has no search, so the text is cleared rather than set to the
                // placeholder that Search checks for.
                SearchLabel.text = string.Empty;
                if (this.MyGuild == null)
                {
                    GameObject tmp = Resources.Load("GameController/Prefab/Guild/1_myguild", typeof(GameObject)) as GameObject;
                    this.MyGuild = (GameObject)GameObject.Instantiate(tmp);
                    MyGuild myguild = this.MyGuild.GetComponent<MyGuild>();
                    // Each new panel gets the shared spinner through init. The tab handlers have
                    // just activated that spinner.
                    myguild.init(this.DUQUZHONG);
                    this.MyGuild.transform.parent = this.MyPanel.transform;
                    this.MyGuild.transform.localScale = Vector3.one;
                    this.MyGuild.transform.localPosition = Vector3.zero;
                    Global.mInterClient.GetGuildInfo(Global.mInterClient.mMainCharacter.mGuildName, 0);
                }
                break;
            // The apply and create controls and the auto-approve switch belong to other tabs, so
            // all three are hidden here.
            case MEMBERLIST:
                this.BottomPanel.SetActive(true);
                this.yijingshenqing.SetActive(false);
                this.chuangjiangonghui.SetActive(false);
                this.zidongpizhun.SetActive(false);
                MyGuildButtonBG.spriteName = "biapqian_b";
                MyGuildButtonBG.width = 170;
                MyGuildButtonBG.height = 39;
                ReqListButtonBG.spriteName = "biapqian_b";
                ReqListButtonBG.width = 170;
                ReqListButtonBG.height = 39;
                MemberListButtonBG.spriteName = "biapqian_a";
                MemberListButtonBG.width = 170;
                MemberListButtonBG.height = 50;
                GuildListButtonBG.spriteName = "biapqian_b";
                GuildListButtonBG.width = 170;
                GuildListButtonBG.height = 39;
                SearchLabel.text = "请输入";
                if (this.GuildMember == null)
                {
                    GameObject tmp = Resources.Load("GameController/Prefab/Guild/2_member", typeof(GameObject)) as GameObject;
                    this.GuildMember = (GameObject)GameObject.Instantiate(tmp);
                    GuildMember guildmember = this.GuildMember.GetComponent<GuildMember>();
                    guildmember.init(this.DUQUZHONG);
                    this.GuildMember.transform.parent = this.MyPanel.transform;
                    this.GuildMember.transform.localScale = Vector3.one;
                    this.GuildMember.transform.localPosition = Vector3.zero;
                    // Member and request lists use the same ListGuildMember call. The second
                    // argument, 101 here and 100 for requests, is the only difference.
                    Global.mInterClient.ListGuildMember(Global.mInterClient.mMainCharacter.mGuildName, 101);
                }
                break;
            case REQLIST:
                this.BottomPanel.SetActive(true);
                this.yijingshenqing.SetActive(false);
                this.chuangjiangonghui.SetActive(false);
                // The auto-approve switch is shown only for setting 0 or 1. With any other value
                // it keeps its previous active state.
                switch (Global.mInterClient.mMainCharacter.mGuildSet)
                {
                    case 0:
                        this.zidongpizhun.SetActive(true);
                        zidongshengqingbg.spriteName = "changan_hui";
                        zidongshengqingfont.spriteName = "zdguanbi";
                        zidongshengqingbg.MakePixelPerfect();
                        zidongshengqingfont.MakePixelPerfect();
                        break;
                    case 1:
                        this.zidongpizhun.SetActive(true);
                        zidongshengqingbg.spriteName = "changan_hong";
                        zidongshengqingfont.spriteName = "zdkaiqi";
                        zidongshengqingbg.MakePixelPerfect();
                        zidongshengqingfont.MakePixelPerfect();
                        break;
                }
                MyGuildButtonBG.spriteName = "biapqian_b";
                MyGuildButtonBG.width = 170;
                MyGuildButtonBG.height = 39;
                ReqListButtonBG.spriteName = "biapqian_a";
                ReqListButtonBG.width = 170;
                ReqListButtonBG.height = 50;
                MemberListButtonBG.spriteName = "biapqian_b";
                MemberListButtonBG.width = 170;
                MemberListButtonBG.height = 39;
                GuildListButtonBG.spriteName = "biapqian_b";
                GuildListButtonBG.width = 170;
                GuildListButtonBG.height = 39;
                SearchLabel.text = "请输入";
                if (this.ReqGuildList == null)
                {
                    GameObject tmp = Resources.Load("GameController/Prefab/Guild/3_reqlist", typeof(GameObject)) as GameObject;
                    this.ReqGuildList = (GameObject)GameObject.Instantiate(tmp);
                    ReqGuildList reqguildlist = this.ReqGuildList.GetComponent<ReqGuildList>();
                    reqguildlist.init(this.DUQUZHONG);
                    this.ReqGuildList.transform.parent = this.MyPanel.transform;
                    this.ReqGuildList.transform.localScale = Vector3.one;
                    this.ReqGuildList.transform.localPosition = Vector3.zero;
                    Global.mInterClient.ListGuildMember(Global.mInterClient.mMainCharacter.mGuildName, 100);
                }
                break;
            // This is the only tab that shows the apply and create controls, which matches
            // GuildList_Click being the only tab open to players with no guild.
            case GUILDLIST:
                this.BottomPanel.SetActive(true);
                this.yijingshenqing.SetActive(true);
                this.chuangjiangonghui.SetActive(true);
                this.zidongpizhun.SetActive(false);
                MyGuildButtonBG.spriteName = "biapqian_b";
                MyGuildButtonBG.width = 170;
                MyGuildButtonBG.height = 39;
                ReqListButtonBG.spriteName = "biapqian_b";
                ReqListButtonBG.width = 170;
                ReqListButtonBG.height = 39;
                MemberListButtonBG.spriteName = "biapqian_b";
                MemberListButtonBG.width = 170;
                MemberListButtonBG.height = 39;
                GuildListButtonBG.spriteName = "biapqian_a";
                GuildListButtonBG.width = 170;
                GuildListButtonBG.height = 50;
                SearchLabel.text = "请输入";
                if (this.GuildList == null)
                {
                    GameObject tmp = Resources.Load("GameController/Prefab/Guild/4_guildlist", typeof(GameObject)) as GameObject;
                    this.GuildList = (GameObject)GameObject.Instantiate(tmp);
                    GuildList guildlist = this.GuildList.GetComponent<GuildList>();
                    guildlist.init(this.DUQUZHONG);
                    // The panel is marked as being on its last page before ListGuild(0) requests
                    // the first page.
                    guildlist.isLastPage = true;
                    this.GuildList.transform.parent = this.MyPanel.transform;
                    this.GuildList.transform.localScale = Vector3.one;
                    this.GuildList.transform.localPosition = Vector3.zero;
                    Global.mInterClient.ListGuild(0);
                }
                break;
        }
    }
}

/// <summary>
/// Sorts GuildType entries in ascending order by the field chosen at construction. It can be passed
/// to List.Sort.
/// </summary>
public class GuildComparerUp : IComparer<GuildType>
{
    /// <summary>
    /// A separate type from GuildComparerDown.ComparerType, so a value from one cannot be passed to
    /// the other comparer's constructor.
    /// </summary>
    public enum ComparerType
    {
        Name,
        Level,
        Fanrong,
        Renshu,
        Mastername
    }

    private ComparerType type;

    public GuildComparerUp(ComparerType type)
    {
        this.type = type;
    }

    /// <summary>
    /// The default branch covers Name and any value outside the enum. String fields use CompareTo,
    /// which is culture-sensitive. A null x or a null string field in x throws.
    /// </summary>
    public int Compare(GuildType x, GuildType y)
    {
        switch (type)
        {
            default:
                return x.Name.CompareTo(y.Name);
            case ComparerType.Level:
                return x.Level.CompareTo(y.Level);
            case ComparerType.Fanrong:
                return x.Fanrong.CompareTo(y.Fanrong);
            case ComparerType.Renshu:
                return x.Renshu.CompareTo(y.Renshu);
            case ComparerType.Mastername:
                return x.Mastername.CompareTo(y.Mastername);
        }
    }
}

/// <summary>
/// Mirrors GuildComparerUp but sorts in descending order, by swapping x and y in every comparison.
/// </summary>
public class GuildComparerDown : IComparer<GuildType>
{
    public enum ComparerType
    {
        Name,
        Level,
        Fanrong,
        Renshu,
        Mastername
    }

    private ComparerType type;

    public GuildComparerDown(ComparerType type)
    {
        this.type = type;
    }

    /// <summary>
    /// Calling y.CompareTo(x) reverses the order: Level 5 against Level 3 gives a positive value,
    /// so the level 5 entry is placed first.
    /// </summary>
    public int Compare(GuildType x, GuildType y)
    {
        switch (type)
        {
            default:
                return y.Name.CompareTo(x.Name);
            case ComparerType.Level:
                return y.Level.CompareTo(x.Level);
            case ComparerType.Fanrong:
                return y.Fanrong.CompareTo(x.Fanrong);
            case ComparerType.Renshu:
                return y.Renshu.CompareTo(x.Renshu);
            case ComparerType.Mastername:
                return y.Mastername.CompareTo(x.Mastername);
        }
    }
}
