/*
 * Shows a guild's member list as rows built from a prefab and runs the per-member action menu.
 * setMemberData copies the guild's mRealMembers dictionaries into arr, sorts them by title and
 * schedules ReGrid, which builds one row per entry. The sort methods and MemberSearch clear the
 * grid and rebuild it from the same arr. MemberOperate records the chosen name in MemberName, and
 * each action later reads MemberName and the main character's mGuildTitle to decide what it may
 * send. init must supply the loading object before any rebuild, because ReGrid and MemberSearch
 * toggle it without a null check.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using InterMsg;
using UnityEngine;

public class GuildMember : MonoBehaviour
{
    public GameObject MemberOperationPanel;
    public GameObject ChuanWeiPanel;
    public UILabel chuanweiname;
    /// <summary>
    /// 0 while the operation panel is closed and 1 while it is open for MemberName; OtherClick sets
    /// it back to 0.
    /// </summary>
    private int MemberOperationStat;
    public GameObject MemberList;
    public GameObject MemberListPref;
    /// <summary>
    /// Loading indicator passed in through init; ReGrid and MemberSearch throw
    /// NullReferenceException if it is still null.
    /// </summary>
    private GameObject DUQUZHONG;
    private string GuildName = string.Empty;
    public UIScrollBar mScrollBar;
    /// <summary>
    /// Name of the member the action buttons act on; it is still set after OtherClick closes the
    /// panel, so queding can use it after the confirm panel opens.
    /// </summary>
    private string MemberName = string.Empty;
    /// <summary>
    /// Full member list for the current guild. Sorting, searching and the permission checks in
    /// jiangdi and chuanwei all read it, and a search never shrinks it.
    /// </summary>
    private List<MemberType> arr = new List<MemberType>();
    /// <summary>
    /// Each of these starts at 1, so the first click on a column sorts descending and switches the
    /// flag to 0, and the next click sorts ascending.
    /// </summary>
    private int namecom = 1;
    private int levelcom = 1;
    private int gongcom = 1;
    private int zhicom = 1;
    private int zuijin = 1;
    public GameObject appellation;

    private void Start()
    {
        MemberOperationPanel.SetActive(false);
        ChuanWeiPanel.SetActive(false);
        appellation.SetActive(false);
    }

    public void init(GameObject target)
    {
        DUQUZHONG = target;
    }

    /// <summary>
    /// True only when the main character's title is exactly 101; setMemberData returns early in
    /// that case.
    /// </summary>
    public bool checkInReqGuild()
    {
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 101)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing if the guild is not in mGuildList or has no mRealMembers. Otherwise arr is
    /// rebuilt from scratch. Each member dictionary must hold these keys with these boxed types: a
    /// missing key throws KeyNotFoundException, and a boxed long or other type throws
    /// InvalidCastException on the int or string cast.
    /// </summary>
    public void setMemberData(string guildname)
    {
        //! 判断是否正在申请公会
        if (checkInReqGuild())
            return;
        if (Global.mInterClient.mGuildList.ContainsKey(guildname))
        {
            InterGuild mGuild = Global.mInterClient.mGuildList[guildname];
            System.Collections.Generic.Dictionary<object, object> realmember = mGuild.mRealMembers;
            if (realmember != null)
            {
                arr.Clear();
                foreach (Dictionary<object, object> mem in realmember.Values)
                {

                    // Treats lasttime as Unix seconds: one second is 10,000,000 ticks, and the
                    // constant is the tick count of 1970-01-01. For example, 86400 gives
                    // 1970/01/02.
                    long lasttime = (int)mem["lasttime"] * 10000000L + 621355968000000000;
                    System.DateTime dtNow = new System.DateTime(lasttime);
                    arr.Add(new MemberType(
                    (string)mem["nick_name"],
                     (int)mem["level"],
                      (int)mem["donation"],
                    (int)mem["title"],
                     dtNow.ToString("yyyy/MM/dd"),
                      (int)mem["rebornlevel"]));
                }
                // A fresh load is always ordered by title, highest first, whatever the column
                // toggles currently hold.
                zhiwei_paixu();
            }
        }
    }

    /// <summary>
    /// Destroy takes effect only at the end of the frame, so the old rows are still children when
    /// Reposition runs here.
    /// </summary>
    public void clearMemberData()
    {
        foreach (Transform t in MemberList.transform)
        {
            Destroy(t.gameObject);
        }
        MemberList.GetComponent<UIGrid>().repositionNow = true;
        MemberList.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// List.Sort is not stable, so members with equal names, levels or donations may change
    /// relative order between clicks.
    /// </summary>
    private void name_paixu()
    {
        switch (namecom)
        {
            case 0:
                namecom = 1;
                arr.Sort(new MemberComparerUp(MemberComparerUp.ComparerType.Name));
                break;
            case 1:
                namecom = 0;
                arr.Sort(new MemberComparerDown(MemberComparerDown.ComparerType.Name));
                break;

        }
        clearMemberData();
        // Invoked by name after a short delay so the destroyed rows are gone before ReGrid adds
        // new ones. Renaming ReGrid breaks this without a compile error.
        Invoke("ReGrid", 0.01f);
    }
    private void dengji_paixu()
    {
        switch (levelcom)
        {
            case 0:
                levelcom = 1;
                arr.Sort(new MemberComparerUp(MemberComparerUp.ComparerType.Level));
                break;
            case 1:
                levelcom = 0;
                arr.Sort(new MemberComparerDown(MemberComparerDown.ComparerType.Level));
                break;

        }
        clearMemberData();
        Invoke("ReGrid", 0.01f);
    }
    private void gongxian_paixu()
    {
        switch (gongcom)
        {
            case 0:
                gongcom = 1;
                arr.Sort(new MemberComparerUp(MemberComparerUp.ComparerType.Gongxian));
                break;
            case 1:
                gongcom = 0;
                arr.Sort(new MemberComparerDown(MemberComparerDown.ComparerType.Gongxian));
                break;
        }
        clearMemberData();
        Invoke("ReGrid", 0.01f);
    }
    private void zhiwei_paixu()
    {
        // Always descending by title, with no toggle. 1000 sorts above 200, and 200 above 102.
        arr.Sort(new MemberComparerDown(MemberComparerDown.ComparerType.Zhiwei));
        clearMemberData();
        Invoke("ReGrid", 0.01f);
    }
    /// <summary>
    /// Builds one row for every entry of arr, in its current order. Each row is parented to
    /// MemberList with unit scale and Z = -1, then the grid is laid out once at the end.
    /// </summary>
    public void ReGrid()
    {
        DUQUZHONG.SetActive(true);
        foreach (MemberType mtemp in arr)
        {
            GameObject item = (GameObject)GameObject.Instantiate(MemberListPref);
            item.transform.parent = MemberList.transform;
            item.transform.localScale = Vector3.one;
            //设置独立的Z值
            var pos = item.transform.localPosition;
            item.transform.localPosition = new Vector3(pos.x, pos.y, -1);
            guildData gdata = item.GetComponent<guildData>();
            gdata.init(gameObject);
            gdata.MEMBERNAME.text = mtemp.Name;
            gdata.MEMBERLEVEL.text = mtemp.Level.ToString();
            string rb = string.Empty;
            // The reborn level is appended as coloured NGUI markup only when it is non-zero. Level
            // 80 with RebornLevel 2 becomes "80 [f1cc00][2转][-]".
            if (mtemp.RebornLevel != 0)
            {
                rb = " [f1cc00][" + mtemp.RebornLevel.ToString() + "转][-]";
            }
            gdata.MEMBERLEVEL.text += rb;
            gdata.MEMBERGONGXIAN.text = mtemp.Gongxian.ToString();
            // Only titles 1000, 200 and 102 get a label and colour. Any other value, such as the
            // 1000000-range values the appellation handlers send, keeps the prefab's default text.
            switch (mtemp.Zhiwei)
            {
                case 1000:
                    gdata.MEMBERZHIWEI.text = "会长";
                    gdata.MEMBERZHIWEI.color = new Color(254f / 255, 152f / 255, 51f / 255);
                    break;
                case 200:
                    gdata.MEMBERZHIWEI.text = "长老";
                    gdata.MEMBERZHIWEI.color = new Color(254f / 255, 254f / 255, 51f / 255);
                    break;
                case 102:
                    gdata.MEMBERZHIWEI.text = "会员";
                    gdata.MEMBERZHIWEI.color = new Color(255f / 255, 255f / 255, 255f / 255);
                    break;
            }
            gdata.ZUIJINDENGLU.text = mtemp.Zuijin;
        }
        MemberList.GetComponent<UIGrid>().repositionNow = true;
        MemberList.GetComponent<UIGrid>().Reposition();
        DUQUZHONG.SetActive(false);
    }

    /// <summary>
    /// Filters arr without changing it, so a later sort still works on every member. Only names
    /// that contain a 【…区】 tag can match, so untagged members never appear, even for an empty
    /// search.
    /// </summary>
    public void MemberSearch(string temp)
    {
        clearMemberData();
        //搜索公会成员
        List<MemberType> arrsearch = new List<MemberType>();
        foreach (MemberType mtemp in arr)
        {
            // The lazy group matches from the first 【 to the nearest 区】. Replace then removes
            // every occurrence of that matched text from the name.
            Regex restr = new Regex("【(.*?)区】");
            Match m = restr.Match(mtemp.Name);
            if (restr != null && m.Value != string.Empty)
            {

                string name = mtemp.Name.Replace(m.Value, string.Empty);
                // The tag is stripped before an ordinal, case-sensitive Contains. "【3区】Tom"
                // matches "To", but a search for "3区" does not match it.
                if (name.Contains(temp))
                {
                    arrsearch.Add(mtemp);
                }
            }
        }
        //初始化搜索+ 成员栏
        DUQUZHONG.SetActive(true);
        // The row setup repeats ReGrid's, so any change to row layout must be made in both places.
        for (int i = 0; i < arrsearch.Count; i++)
        {
            GameObject item = (GameObject)GameObject.Instantiate(MemberListPref);
            item.transform.parent = MemberList.transform;
            item.transform.localScale = Vector3.one;
            //设置独立的Z值
            var pos = item.transform.localPosition;
            item.transform.localPosition = new Vector3(pos.x, pos.y, -1);
            guildData gdata = item.GetComponent<guildData>();
            gdata.init(gameObject);
            gdata.MEMBERNAME.text = arrsearch[i].Name;
            gdata.MEMBERLEVEL.text = arrsearch[i].Level.ToString();
            string rb = string.Empty;
            if (arrsearch[i].RebornLevel != 0)
            {
                rb = " [f1cc00][" + arrsearch[i].RebornLevel.ToString() + "转][-]";
            }
            gdata.MEMBERLEVEL.text += rb;
            gdata.MEMBERGONGXIAN.text = arrsearch[i].Gongxian.ToString();
            switch (arrsearch[i].Zhiwei)
            {
                case 1000:
                    gdata.MEMBERZHIWEI.text = "会长";
                    gdata.MEMBERZHIWEI.color = new Color(254f / 255, 152f / 255, 51f / 255);
                    break;
                case 200:
                    gdata.MEMBERZHIWEI.text = "长老";
                    gdata.MEMBERZHIWEI.color = new Color(254f / 255, 254f / 255, 51f / 255);
                    break;
                case 102:
                    gdata.MEMBERZHIWEI.text = "会员";
                    gdata.MEMBERZHIWEI.color = new Color(255f / 255, 255f / 255, 255f / 255);
                    break;
            }
            gdata.ZUIJINDENGLU.text = arrsearch[i].Zuijin;
        }
        DUQUZHONG.SetActive(false);
        // Unlike the sort path, the rows are created in this frame and only layout and scroll
        // reset are delayed.
        Invoke("Reposition", 0.01f);
    }

    /// <summary>
    /// Lays out the grid and returns the scroll view to the top, using a fixed list position and
    /// clip region, so a short search result is not left scrolled out of view.
    /// </summary>
    private void Reposition()
    {
        MemberList.GetComponent<UIGrid>().repositionNow = true;
        MemberList.GetComponent<UIGrid>().Reposition();
        mScrollBar.scrollValue = 0;
        MemberList.transform.localPosition = new Vector3(0, 122, -1f);
        UIPanel pl = MemberList.GetComponent<UIPanel>();
        pl.clipOffset = Vector2.zero;
        pl.baseClipRegion = new Vector4(0, -160, 1046, 394);
    }

    /// <summary>
    /// Toggles the operation panel for the clicked name. The main character's own name is refused
    /// with an alert. With the panel open, clicking the same name closes it, and a different name
    /// reopens it for that name.
    /// </summary>
    private void MemberOperate(string name)
    {
        chuanweiname.text = name;
        // The transfer prompt is built only when the name carries a 【…区】 tag; otherwise the label
        // shows the raw name. The prompt's wording follows the viewer's own title, 1000 or 200.
        Regex restr = new Regex("【(.*?)区】");
        Match m = restr.Match(name);
        if (restr != null && m.Value != string.Empty)
        {

            if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000)
            {
                chuanweiname.text = "你确定将 [ff9600]会长[-] 职位传给 [f1ecbd]" + name.Replace(m.Value, string.Empty) + "[-] 吗?";
            }
            if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 200)
            {
                chuanweiname.text = "你确定将 [fefe33]长老[-] 职位传给 [f1ecbd]" + name.Replace(m.Value, string.Empty) + "[-] 吗?";
            }
        }
        if (MemberOperationStat == 0)
        {
            //如果点列表是自己,则无法进行操作
            if (name != ((InterGhost)Global.mInterClient.mMainCharacter).mName)
            {
                MemberOperationPanel.SetActive(true);
                MemberOperationStat = 1;
                MemberName = name;
            }
            else
            {
                Global.Alert("无法对自己进行操作");
            }
        }
        else
        {
            // Closes first, so the same name ends up closed: MemberName == name skips the reopen.
            OtherClick();
            if (name == ((InterGhost)Global.mInterClient.mMainCharacter).mName)
            {
                Global.Alert("无法对自己进行操作");
            }
            else if (MemberName != name)
            {
                MemberOperationPanel.SetActive(true);
                MemberOperationStat = 1;
                MemberName = name;
            }
        }
    }

    /// <summary>
    /// siliao, chakan and jiahaoyou close the panel, then forward MemberName through "uiToui" with
    /// different message types.
    /// </summary>
    public void siliao()
    {
        PlaySound();
        OtherClick();
        GarteRel.Msgparam mp = new GarteRel.Msgparam();
        mp.msgType = UIMsgType.SHOWPERSONALCHATPANEL;
        mp.param = MemberName;
        Global.mUIReceive.SendMessage("uiToui", mp);
    }

    public void chakan()
    {
        PlaySound();
        OtherClick();
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = UIMsgType.OPEN_OTHER_EQUIP;
        msg.msgDirection = 1;
        msg.param = MemberName;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }

    public void jiahaoyou()
    {
        PlaySound();
        OtherClick();
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = UIMsgType.ADDFRIEND;
        msg.param = MemberName;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }

    /// <summary>
    /// Team invites are blocked only when the "group" key exists and equals 0; a missing key counts
    /// as allowed.
    /// </summary>
    public void yaoqing()
    {
        PlaySound();
        OtherClick();
        //先判断是否允许组队,如果允许才能使用
        if (PlayerPrefs.HasKey("group") && PlayerPrefs.GetInt("group") == 0)
        {
            Global.Alert("已关闭组队,请前往队伍界面勾选允许组队");
        }
        else
        {
            Global.mInterClient.FastTeam(MemberName);
        }
    }

    /// <summary>
    /// Only title 1000 may send new title 1 for MemberName. The rows are cleared now and filled
    /// again only when a new member list arrives after reqlistguild.
    /// </summary>
    public void tisheng()
    {
        PlaySound();
        OtherClick();
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000)
        {
            Global.mInterClient.ChangeGuildMemberTitle(
                ((InterGhost)Global.mInterClient.mMainCharacter).mGuildName, MemberName, 1);
            clearMemberData();
            // Called by name through Invoke; renaming reqlistguild breaks it silently.
            Invoke("reqlistguild", 0.01f);
        }
        else
        {
            Global.Alert("权限不够,无法进行此项操作");
        }
    }

    /// <summary>
    /// Title 1000 may always send 0. Title 200 may send it only if its own title is greater than
    /// the target's title in arr. An elder demoting a 102 member passes, but demoting another 200
    /// fails because 200 &gt; 200 is false.
    /// </summary>
    public void jiangdi()
    {
        PlaySound();
        OtherClick();
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000)
        {
            Global.mInterClient.ChangeGuildMemberTitle(
                ((InterGhost)Global.mInterClient.mMainCharacter).mGuildName, MemberName, 0);
            clearMemberData();
            Invoke("reqlistguild", 0.01f);
        }
        else if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 200)
        {
            // Defaults to 1000 so that a name missing from arr fails the check for a 200 viewer.
            int mzhiwei = 1000;
            foreach (MemberType mtemp in arr)
            {
                if (mtemp.Name == MemberName)
                {
                    mzhiwei = mtemp.Zhiwei;
                    break;
                }
            }
            if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle > mzhiwei)
            {
                Global.mInterClient.ChangeGuildMemberTitle(
                    ((InterGhost)Global.mInterClient.mMainCharacter).mGuildName, MemberName, 0);
                clearMemberData();
                Invoke("reqlistguild", 0.01f);
            }
            else
            {
                Global.Alert("权限不够,无法进行此项操作");
            }
        }
        else
        {
            Global.Alert("权限不够,无法进行此项操作");
        }
    }

    /// <summary>
    /// Uses the same permission rule as jiangdi, but only opens the confirm panel; queding performs
    /// the transfer.
    /// </summary>
    public void chuanwei()
    {
        PlaySound();
        OtherClick();
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000)
        {
            ChuanWeiPanel.SetActive(true);
        }
        else if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 200)
        {
            int mzhiwei = 1000;
            foreach (MemberType mtemp in arr)
            {
                if (mtemp.Name == MemberName)
                {
                    mzhiwei = mtemp.Zhiwei;
                    break;
                }
            }
            if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle > mzhiwei)
            {
                ChuanWeiPanel.SetActive(true);
            }
            else
            {
                Global.Alert("权限不够,无法进行此项操作");
            }
        }
        else
        {
            Global.Alert("权限不够,无法进行此项操作");
        }
    }

    /// <summary>
    /// Sends the viewer's own title, 1000 or 200, as MemberName's new title. The two checks are
    /// separate ifs that both read the character's current title.
    /// </summary>
    public void queding()
    {
        PlaySound();
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000)
        {
            Global.mInterClient.ChangeGuildMemberTitle(
                ((InterGhost)Global.mInterClient.mMainCharacter).mGuildName, MemberName, 1000);
            clearMemberData();
            Invoke("reqlistguild", 0.01f);
        }
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 200)
        {
            Global.mInterClient.ChangeGuildMemberTitle(
                ((InterGhost)Global.mInterClient.mMainCharacter).mGuildName, MemberName, 200);
            clearMemberData();
            Invoke("reqlistguild", 0.01f);
        }
        ChuanWeiPanel.SetActive(false);
    }

    public void quxiao()
    {
        PlaySound();
        ChuanWeiPanel.SetActive(false);
    }

    /// <summary>
    /// Sends the same value, 0, as jiangdi, but only for title 1000.
    /// </summary>
    public void tichu()
    {
        PlaySound();
        OtherClick();
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000)
        {
            Global.mInterClient.ChangeGuildMemberTitle(
                ((InterGhost)Global.mInterClient.mMainCharacter).mGuildName, MemberName, 0);
            clearMemberData();
            Invoke("reqlistguild", 0.01f);
        }
        else
        {
            Global.Alert("权限不够,无法进行此项操作");
        }
    }

    /// <summary>
    /// Requests the member list of the main character's own guild, not the guild last passed to
    /// setMemberData.
    /// </summary>
    private void reqlistguild()
    {
        Global.mInterClient.ListGuildMember(((InterGhost)Global.mInterClient.mMainCharacter).mGuildName, 101);
    }

    /// <summary>
    /// Every action calls this first, so the next row click in MemberOperate opens the panel fresh.
    /// </summary>
    private void OtherClick()
    {
        appellation.SetActive(false);
        MemberOperationPanel.SetActive(false);
        MemberOperationStat = 0;
    }

    private void PlaySound()
    {
        Global.OpenCloseSound();
    }

    #region 新的公会编辑

    /// <summary>
    /// Titles 1000 and 200 may open the panel, but each handler below sends only for title 1000, so
    /// a 200 viewer gets the alert on every button.
    /// </summary>
    public void OnSetAppellationClick()
    {
        PlaySound();
        OtherClick();
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000 ||
             ((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 200)
        {
            appellation.SetActive(true);
        }
        else
        {
            Global.Alert("权限不够,无法进行此项操作");
        }
    }

    /// <summary>
    /// 王后点击
    /// </summary>
    private void OnLordWifeClick()
    {
        // Each appellation handler differs only in the title value it sends for MemberName, from
        // 1000000 to 1000004. Unlike tisheng, none of them clears or reloads the list afterwards.
        PlaySound();
        OtherClick();
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000)
        {
            Global.mInterClient.ChangeGuildMemberTitle(((InterGhost)Global.mInterClient.mMainCharacter).mGuildName,
                MemberName, 1000000);
        }
        else
        {
            Global.Alert("权限不够,无法进行此项操作");
        }
    }

    /// <summary>
    /// 左护法点击
    /// </summary>
    private void OnLeftHufaClick()
    {
        PlaySound();
        OtherClick();
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000)
        {
            Global.mInterClient.ChangeGuildMemberTitle(((InterGhost)Global.mInterClient.mMainCharacter).mGuildName,
                MemberName, 1000001);
        }
        else
        {
            Global.Alert("权限不够,无法进行此项操作");
        }
    }

    /// <summary>
    /// 右护法点击
    /// </summary>
    private void OnRightHufaClick()
    {
        PlaySound();
        OtherClick();
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000)
        {
            Global.mInterClient.ChangeGuildMemberTitle(((InterGhost)Global.mInterClient.mMainCharacter).mGuildName,
                MemberName, 1000002);
        }
        else
        {
            Global.Alert("权限不够,无法进行此项操作");
        }
    }

    /// <summary>
    /// 大将军点击
    /// </summary>
    private void OnGeneralClick()
    {
        PlaySound();
        OtherClick();
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000)
        {
            Global.mInterClient.ChangeGuildMemberTitle(((InterGhost)Global.mInterClient.mMainCharacter).mGuildName,
                MemberName, 1000004);
        }
        else
        {
            Global.Alert("权限不够,无法进行此项操作");
        }
    }

    /// <summary>
    /// 元帅点击
    /// </summary>
    private void OnMarshalClick()
    {
        PlaySound();
        OtherClick();
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000)
        {
            Global.mInterClient.ChangeGuildMemberTitle(((InterGhost)Global.mInterClient.mMainCharacter).mGuildName,
                MemberName, 1000003);
        }
        else
        {
            Global.Alert("权限不够,无法进行此项操作");
        }
    }

    #endregion
}
