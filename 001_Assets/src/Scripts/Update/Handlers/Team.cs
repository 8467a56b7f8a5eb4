/*
 * Builds and drives a team panel for a Unity UI. setInfoData clears the member grid and, after a
 * short delay, rebuilds one row per entry in the main character's group member list. setStaData
 * later refreshes the level and online labels of those rows, matching each row by its GameObject
 * name. Clicking another member opens an operation panel and remembers that member's name and
 * state, which the kick, leader transfer, friend, equipment and chat actions then use. Leaving the
 * team relies on the member count and successor name recorded during the last rebuild.
 */
using UnityEngine; 
using System.Collections.Generic;
using System;
using InterMsg;
using GarteRel;

public class Team : MonoBehaviour {
    /// <summary>
    /// Member count from the last rebuild; Leave_Team uses it to tell a leader who is alone from
    /// one with other members.
    /// </summary>
    private int numb;
    public GameObject TargetBG;
    public GameObject TeamPref;
    public GameObject TeamItem;
    public GameObject LeaveTeamButton;

    public UIToggle checkbox;
    /// <summary>
    /// NAME and STATE belong to the member picked in Pitch_On and stay set after the panel closes,
    /// so the action methods act on the last member picked.
    /// </summary>
    private string NAME = string.Empty;
    private string STATE = string.Empty;
    /// <summary>
    /// First member found during a rebuild who is neither the leader nor marked offline; Leave_Team
    /// hands leadership to this member.
    /// </summary>
    private string nextNAME = string.Empty;
    /// <summary>
    /// 0 while the operation panel is closed and 1 while it is open; Pitch_On uses this to decide
    /// whether a click opens the panel or first closes it.
    /// </summary>
    private int OperationState = 0;
    public GameObject OperationPanel;

    void Start()
    {
        OperationPanel.SetActive(false);

        // The "group" preference holds 1 or 0 and drives the checkbox's initial state; on first
        // run it is written as 1, so the box starts checked.
        if (PlayerPrefs.HasKey("group"))
        {
            int grop = PlayerPrefs.GetInt("group");
            if (grop == 1)
            {
                checkbox.startsActive = true;
            }
            else
            {
                checkbox.startsActive = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt("group", 1);
            checkbox.startsActive = true;
        }
    }


    public void setInfoData()
    {
        // Destroy only takes effect at the end of the frame, so the rebuild runs on a delayed call
        // after the old rows are gone.
        clearData();
        Invoke("setrealInfoData", 0.01f);
    }

    private void setrealInfoData()
    {
        // Copies the member collection into an array sized by its current Count, so the loop below
        // works on a snapshot.
        Dictionary<object, object>[] TeamInfo = new Dictionary<object, object>[Global.mInterClient.mMainCharacter.mGroupMembers.Count];
        Global.mInterClient.mMainCharacter.mGroupMembers.CopyTo(TeamInfo);
        numb = TeamInfo.Length;
        if (numb > 0)
        {
            LeaveTeamButton.SetActive(true);
        }
        else
        {
            LeaveTeamButton.SetActive(false);
        }

        nextNAME = string.Empty;
        for (int i = 0; i < TeamInfo.Length; i++)
        {
            GameObject player = GameObject.Instantiate(TeamPref) as GameObject;
            player.name = (String)TeamInfo[i]["name"];
            // A jobs value of 100000 or more marks an offline member, so only an online non-leader
            // can become nextNAME; the first one found wins.
            if ((nextNAME == string.Empty && (String)TeamInfo[i]["name"] != (Global.mInterClient.mMainCharacter).mGroupLeader) && (Int32)TeamInfo[i]["jobs"] < 100000)
            {
                nextNAME = (String)TeamInfo[i]["name"];
            }
            teamData th = player.GetComponent<teamData>();
            th.mtarget = this.gameObject;
            // The leader's row gets the "huangying" icon and every other row gets "baiying".
            if ((String)TeamInfo[i]["name"] == (Global.mInterClient.mMainCharacter).mGroupLeader)
            {
                th.ICON.spriteName = "huangying";
            }
            else
            {
                th.ICON.spriteName = "baiying";
            }
            th.NAME.text = (String)TeamInfo[i]["name"];
            th.LEVEL.text = TeamInfo[i]["levels"].ToString();
            // Offline members have their job and gender stored with an offset, and % 1000 gives
            // back the base code. For example, jobs 100101 gives 101 and the mage label. Codes
            // outside 100 to 102 or 200 to 201 leave those labels unchanged.
            if ((Int32)TeamInfo[i]["jobs"] > 99999)
            {
                switch ((Int32)TeamInfo[i]["jobs"] % 1000)
                {
                    case 100:
                        th.JOB.text = "战士";
                        th.JOB.color = new Color(1f, 0f, 0f);
                        break;
                    case 101:
                        th.JOB.text = "法师";
                        th.JOB.color = new Color(0.3882353f, 0.7921569f, 0.9686275f);
                        break;
                    case 102:
                        th.JOB.text = "道士";
                        th.JOB.color = new Color(0.9686275f, 0.7450981f, 0f);
                        break;
                }
                switch ((Int32)TeamInfo[i]["genders"] % 1000)
                {
                    case 200:
                        th.SEX.text = "男";
                        break;
                    case 201:
                        th.SEX.text = "女";
                        break;
                }

                th.STATE.text = "离线";
                th.STATE.color = new Color(0.7098039f, 0.7098039f, 0.7058824f);
            }
            else
            {
                switch ((Int32)TeamInfo[i]["jobs"])
                {
                    case 100:
                        th.JOB.text = "战士";
                        th.JOB.color = new Color(1f, 0f, 0f);
                        break;
                    case 101:
                        th.JOB.text = "法师";
                        th.JOB.color = new Color(0.3882353f, 0.7921569f, 0.9686275f);
                        break;
                    case 102:
                        th.JOB.text = "道士";
                        th.JOB.color = new Color(0.9686275f, 0.7450981f, 0f);
                        break;
                }
                switch ((Int32)TeamInfo[i]["genders"])
                {
                    case 200:
                        th.SEX.text = "男";
                        break;
                    case 201:
                        th.SEX.text = "女";
                        break;
                }

                th.STATE.text = "在线";
            }
            int Vip_Gift_DaysTime = 0;
            Int64 time = System.DateTime.Now.ToUniversalTime().Ticks;
            // Subtracts the seconds since login (tick difference divided by TicksPerSecond) and
            // mLoadtime from the member's "vips" value. For example, vips 5000, 1000 s since login
            // and mLoadtime 200 give 3800, which is above 0, so the VIP badge shows.
            Vip_Gift_DaysTime = (Int32)TeamInfo[i]["vips"] - (Int32)((time - UIMsgReceive.LoginTime) / TimeSpan.TicksPerSecond) - Global.mInterClient.mMainCharacter.mLoadtime;
            if (Vip_Gift_DaysTime > 0)
            {
                th.VIP.SetActive(true);
            }
            else
            {
                th.VIP.SetActive(false);
            }
            // Parents the row under the grid at unit scale, with z set to -1 so it draws in front
            // of the background.
            player.transform.parent = TeamItem.transform;
            player.transform.localScale = Vector3.one;
            player.transform.localPosition = new Vector3(player.transform.localPosition.x, player.transform.localPosition.y, -1);

        }
        // Repositions the grid once, after all rows are added.
        TeamItem.GetComponent<UIGrid>().repositionNow = true;
        TeamItem.GetComponent<UIGrid>().Reposition();
    }

    public void setStaData()
    {
        Invoke("setrealStaData", 0.01f);
    }
    private void setrealStaData()
    {
        Dictionary<object, object>[] TeamInfo = new Dictionary<object, object>[Global.mInterClient.mMainCharacter.mGroupMembers.Count];
        Global.mInterClient.mMainCharacter.mGroupMembers.CopyTo(TeamInfo);

        // Nested scan that compares every member with every row by name, so only rows created by
        // setrealInfoData are found. Members without a "state" key are skipped.
        for (int i = 0; i < TeamInfo.Length; i++)
        {
            foreach (Transform child in TeamItem.transform)
            {
                if (child.gameObject.name == (String)TeamInfo[i]["name"])
                {
                    teamData th = child.gameObject.GetComponent<teamData>();

                    if (TeamInfo[i].ContainsKey("state"))
                    {
                        th.LEVEL.text = (TeamInfo[i]["levels"].ToString());

                        // State 100 shows the grey offline label, and 101 or 102 shows online; any
                        // other value leaves the label as it was.
                        switch ((Int32)TeamInfo[i]["state"])
                        {
                            case 100:
                                th.STATE.text = "离线";
                                th.STATE.color = new Color(0.7098039f, 0.7098039f, 0.7058824f);
                                break;
                            case 101:
                            case 102:
                                th.STATE.text = "在线";
                                th.LEVEL.text = ((Int32)TeamInfo[i]["levels"]).ToString();
                                break;
                        }
                    }
                }
            }

        }
    }

    public void clearData()
    {
        foreach (Transform child in TeamItem.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        TeamItem.GetComponent<UIGrid>().repositionNow = true;
        TeamItem.GetComponent<UIGrid>().Reposition();
    }
    private void Creat_Team()
    {
        // A group ID of 0 means the character has no team, so only then is a create request sent.
        if (Global.mInterClient.mMainCharacter.mGroupID == 0)
        {
            Global.mInterClient.CreateGroup(0);
        }
        else
        {
            Global.Alert("您已有队伍");
        }
    }

    private void Leave_Team()
    {

        if (Global.mInterClient.mMainCharacter.mGroupID != 0)
        {
            // A non-leader, or a leader who is the only member, simply leaves. A leader with
            // others first names nextNAME as leader, if a successor was found, and then leaves.
            if (Global.mInterClient.mMainCharacter.mGroupLeader != (Global.mInterClient.mMainCharacter).mName)
            {
                Global.mInterClient.LeaveGroup();
            }
            else if (numb == 1)
            {
                Global.mInterClient.LeaveGroup();
            }
            else
            {
                if (nextNAME != string.Empty)
                {
                    Global.mInterClient.GroupSetLeader(nextNAME);
                }
                Global.mInterClient.LeaveGroup();
            }
        }
    }
    //点选队员 (teamData.Player_Click): 只高亮这一行
    private void TeamMember_Click(teamData member)
    {
        foreach (Transform child in TeamItem.transform)
        {
            teamData th = child.gameObject.GetComponent<teamData>();
            // Rows whose component or Selected object is missing are skipped.
            if (th != null && th.Selected != null)
            {
                th.Selected.SetActive(th == member);
            }
        }
    }
    private void Pitch_On(Getnameandpos doteam)
    {
        // With the panel closed, a click on another member opens it. With it open, the click first
        // closes it, so clicking the same member again leaves it closed, while clicking a
        // different member reopens it there.
        if (OperationState == 0)
        {
            if (doteam.name != (Global.mInterClient.mMainCharacter).mName)
            {
                // Places the panel at the clicked world position, then shifts its local position
                // right and down by half of TargetBG's scale and sets z to -10 so it draws in
                // front.
                OperationPanel.transform.position = new Vector3(doteam.xpos, doteam.ypos, 0);
                OperationPanel.transform.localPosition = new Vector3(OperationPanel.transform.localPosition.x + TargetBG.transform.localScale.x / 2, OperationPanel.transform.localPosition.y - TargetBG.transform.localScale.y / 2, -10);
                OperationPanel.SetActive(true);
                OperationState = 1;
                NAME = doteam.name;
                // STATE is later compared with the online label in Transfer_Captain.
                STATE = doteam.state;
            }
            else
            {
                Global.Alert("无法对自己进行操作");
            }
        }
        else
        {
            OtherClick();
            if (doteam.name == (Global.mInterClient.mMainCharacter).mName)
            {
                Global.Alert("无法对自己进行操作");
            }
            else if (NAME != doteam.name)
            {
                OperationPanel.transform.position = new Vector3(doteam.xpos, doteam.ypos, 0);
                OperationPanel.transform.localPosition = new Vector3(OperationPanel.transform.localPosition.x + TargetBG.transform.localScale.x / 2, OperationPanel.transform.localPosition.y - TargetBG.transform.localScale.y / 2, -10);
                OperationPanel.SetActive(true);
                OperationState = 1;
                NAME = doteam.name;
                STATE = doteam.state;
            }
        }
    }
    private void OtherClick()
    {

        OperationPanel.SetActive(false);
        OperationState = 0;
        // After closing the panel, this sends message type 12288, with this panel as the
        // parameter, through the shared UI receiver.
        Msgparam msgparam = new Msgparam();
        msgparam.msgType = 12288;
        msgparam.param = this.gameObject;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    private void Kick_Out()
    {
        // Only the leader may kick. In that case the panel is just hidden, without sending
        // OtherClick's message, before the request names the remembered member.
        if ((Global.mInterClient.mMainCharacter).mGroupLeader == (Global.mInterClient.mMainCharacter).mName)
        {
            OperationPanel.SetActive(false);
            OperationState = 0;
            Global.mInterClient.GroupKickMember(NAME);
        }
        else
        {
            OtherClick();
            Global.Alert("您不是队长");

        }
    }
    private void Transfer_Captain()
    {
        // The online check uses the state captured when the member was picked, not the current
        // row.
        if (STATE == "在线")
        {

            if ((Global.mInterClient.mMainCharacter).mGroupLeader == (Global.mInterClient.mMainCharacter).mName)
            {
                OperationPanel.SetActive(false);
                OperationState = 0;
                Global.mInterClient.GroupSetLeader(NAME);
            }
            else
            {
                OtherClick();
                Global.Alert("您不是队长");

            }
        }
        else
        {
            Global.Alert("该玩家不在线,无法移交队长");
        }

    }
    private void Add_Friend()
    {
        // Each of the friend, equipment and chat actions closes the panel first, then forwards the
        // remembered NAME to the UI receiver as the message parameter.
        OtherClick();
        Msgparam msg = new Msgparam();
        msg.msgType = UIMsgType.ADDFRIEND;
        msg.param = NAME;
        Global.mUIReceive.SendMessage("uiToui", msg);

    }
    private void Check_Equip()
    {
        OtherClick();
        Msgparam msgparam = new Msgparam();
        msgparam.msgType = UIMsgType.OPEN_OTHER_EQUIP;
        // Only the equipment request sets msgDirection, to 1.
        msgparam.msgDirection = 1;
        msgparam.param = NAME;
        Global.mUIReceive.SendMessage("uiToui", msgparam);

    }
    private void Private_Chat()
    {
        OtherClick();
        Msgparam pri = new Msgparam();
        pri.msgType = UIMsgType.SHOWPERSONALCHATPANEL;
        pri.param = NAME;
        Global.mUIReceive.SendMessage("uiToui", pri);

    }


    private void Enable_Team()
    {
        // Stores the checkbox state as 1 or 0 under "group", the value Start reads to restore it.
        if (checkbox.isChecked)
        {
            PlayerPrefs.SetInt("group", 1);
        }
        else
        {
            PlayerPrefs.SetInt("group", 0);
        }
    }

    private void PlaySound()
    {
        Global.OpenCloseSound();
    }
    private void CloseTeam()
    {
        // Plays the open/close sound, then asks the UI receiver to close the team panel.
        PlaySound();
        Msgparam msgparam = new Msgparam();
        msgparam.msgType = UIMsgType.QUITTEAMPANEL;
        Global.mUIReceive.SendMessage("uiToui", msgparam);

    }
}
