/*
 * Fills the "my guild" panel from the guild record in mGuildList and from the main character, and
 * handles donations, the notice, leaving the guild and the help and donate panels. init must
 * supply the loading object before mguildsetdata runs, since that method hides it. The notice text
 * loaded there is stored in mNote and restored whenever an edit is rejected.
 */
using System;
using System.Text.RegularExpressions;
using InterMsg;
using UnityEngine;

public class MyGuild : MonoBehaviour
{
    /// <summary>
    /// Last notice loaded from the server; SaveNote restores it but never updates it.
    /// </summary>
    private string mNote = string.Empty;
    public UILabel mGuildName;
    public UILabel mGuildLevel;
    public UILabel mGuildCommander;
    public UILabel mGuildNumb;
    public UILabel mMap;
    public UILabel mGuildProsperity;
    public UILabel mGuildJob;
    public UILabel mGuildContribution;
    public UILabel NeedPro;
    public UILabel mGuildNoticeInput;

    public GameObject HelpPanel;
    /// <summary>
    /// Tracks the donate panel separately from activeSelf; it starts at 0 because Start hides the
    /// panel.
    /// </summary>
    private int JuanPanelState;
    public GameObject JuanPanel;

    private GameObject DUQUZHONG;//读取中Window

    private void Start()
    {
        HelpPanel.SetActive(false);
        JuanPanel.SetActive(false);
    }

    /// <summary>
    /// 设置载入进度窗口类
    /// </summary>
    public void init(GameObject target)
    {
        DUQUZHONG = target;
    }


    //设置公会信息数据
    public void mguildsetdata(string guildname)
    {
        // If the guild is missing, nothing is updated and the loading indicator stays visible.
        if (Global.mInterClient.mGuildList.ContainsKey(guildname))
        {
            InterMsg.InterGuild mGuild = Global.mInterClient.mGuildList[guildname];
            mGuildName.text = mGuild.mName;
            mGuildLevel.text = mGuild.mLevel.ToString();
            // Removes a 【…区】 tag from the leader and guild names before display; untagged names
            // are shown unchanged.
            Regex restr = new Regex("【(.*?)区】");
            mGuildCommander.text = mGuild.mMasterName;
            Match m = restr.Match(mGuild.mMasterName);
            if (restr != null && m.Value != string.Empty)
            {
                mGuildCommander.text = mGuild.mMasterName.Replace(m.Value, string.Empty);
            }
            m = restr.Match(mGuild.mName);
            if (restr != null && m.Value != string.Empty)
            {
                mGuildName.text = mGuild.mName.Replace(m.Value, string.Empty);
            }
            mGuildNumb.text = mGuild.mMemberNumber.ToString() + "/" + mGuild.Member_Max.ToString();
            mGuildProsperity.text = mGuild.mDonation.ToString();
            // The viewer's own title is shown, not the leader's. Values other than 1000, 200 and
            // 102 leave the label unchanged.
            switch (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle)
            {
                case 1000:
                    mGuildJob.text = "会长";
                    mGuildJob.color = new Color(254f / 255, 152f / 255, 51f / 255);
                    break;
                case 200:
                    mGuildJob.text = "长老";
                    mGuildJob.color = new Color(254f / 255, 254f / 255, 51f / 255);
                    break;
                case 102:
                    mGuildJob.text = "会员";
                    mGuildJob.color = new Color(255f / 255, 255f / 255, 255f / 255);
                    break;
            }
            // Any non-zero IsKingGuild shows the same fixed map text.
            if (mGuild.IsKingGuild == 0)
            {
                mMap.text = "当前公会没有占领的驻地,快去驻地争霸占领吧.";
            }
            else
            {
                mMap.text = "皇城";
            }
            mGuildContribution.text = mGuild.mMydonation.ToString();

            NeedPro.text = NeedDonation(mGuild);

            mGuildNoticeInput.text = mGuild.mNotice;
             mNote = mGuild.mNotice;
            DUQUZHONG.SetActive(false);
        }
    }

    /// <summary>
    /// Returns red markup with the remaining amount, or green full-level text when nothing remains.
    /// Next 5000 and current 3200 give "[ff0000]1800[-]", and current ≥ next gives the full-level
    /// text.
    /// </summary>
    private string NeedDonation(InterGuild mGuild)
    {
        //公会升级所需贡献
        int Donation = mGuild.mNextLevelDonation - mGuild.mDonation;
        if (Donation > 0)
        {
            return "[ff0000]" + Donation.ToString() + "[-]";
        }
        else
        {
            return "[00ff00]已满级[-]";
        }
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    /// <param name="guildname"></param>
    public void mguildresetdata(string guildname)
    {
        //! 判断是否正在申请公会
        if (checkInReqGuild())
            return;
        // Takes the donation figures from the main character rather than the guild record, but
        // still needs the guild record for NeedDonation.
        if (Global.mInterClient.mGuildList.ContainsKey(guildname))
        {
            mGuildProsperity.text = ((InterGhost)Global.mInterClient.mMainCharacter).GuildDonation.ToString();
            mGuildContribution.text = ((InterGhost)Global.mInterClient.mMainCharacter).MemberDonation.ToString();

            NeedPro.text = NeedDonation(Global.mInterClient.mGuildList[guildname]);
        }
        // Checked independently of the branch above. A character without a guild gets placeholder
        // values and the loading indicator hidden.
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildName == string.Empty)
        {
            mGuildName.text = "未加入公会";
            mGuildLevel.text = "无";
            mGuildCommander.text = "无";
            mGuildNumb.text = "0/40";
            mGuildProsperity.text = "0";
            mGuildJob.text = "无";
            mGuildContribution.text = "0";
            NeedPro.text = "/";
            mGuildNoticeInput.text = string.Empty;
            DUQUZHONG.SetActive(false);
        }
    }

    public bool checkInReqGuild()
    {
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 101)
            return true;
        return false;
    }
    //公会商店
    public void GuildShop()
    {
        PlaySound();
        Global.mInterClient.ReqGuildShop(0);
    }


    /// <summary>
    /// Each call flips the panel and its state, so the panel opens on odd clicks and closes on even
    /// ones.
    /// </summary>
    public void Juan()
    {
        PlaySound();
        if (JuanPanelState == 0)
        {
            JuanPanel.SetActive(true);
            JuanPanelState = 1;
        }
        else
        {
            JuanPanel.SetActive(false);
            JuanPanelState = 0;
        }

    }
    //帮助
    public void Help_Click()
    {
        if (HelpPanel.activeSelf)
        {
            HelpPanel.SetActive(false);
        }
        else
        {
            HelpPanel.SetActive(true);
        }
    }
    /// <summary>
    /// The three donate buttons differ only in the StorageType passed to Donate.
    /// </summary>
    public void GiveGold()
    {
        PlaySound();
        Global.mInterClient.Donate(InterMsg.StorageType.STORAGETYPE_PALYER_KEYBAG);
    }

    public void GiveVcion1()
    {
        PlaySound();
        Global.mInterClient.Donate(InterMsg.StorageType.STORAGETYPE_PALYER_STORAGEBAG);
    }

    public void GiveVcion2()
    {
        PlaySound();
        Global.mInterClient.Donate(InterMsg.StorageType.STORAGETYPE_PALYER_EQUIP);
    }
    public void SaveNote()
    {
        PlaySound();
        int n = CharNum(mGuildNoticeInput.text);
        // CharNum counts non-ASCII characters as 2, so 63 Chinese characters give 126 and pass,
        // while 64 give 128 and are rejected. Up to 126 ASCII characters fit.
        if (n > 126)
        {
            Global.Alert("公告内容限63字以内,请重新输入");
            mGuildNoticeInput.text = mNote;
        }
        else
        {
            // Only title 1000 sends the notice; the second argument is left empty. Other titles
            // see an alert and the text reverts to mNote.
            if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000)
            {
                Global.mInterClient.SetGuildInfo(((InterGhost)Global.mInterClient.mMainCharacter).mGuildName.ToString(),
                    string.Empty, mGuildNoticeInput.text);
            }
            else
            {
                Global.Alert("权限不够,无法修改公会公告");
                mGuildNoticeInput.text = mNote;
            }
        }
    }

    private void QuiteGuild()
    {
        PlaySound();
    }
    //确定退出
    public void Sure()
    {
        PlaySound();
        //判断人物是否有公会
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildName != string.Empty)
        {
            //如果会长则不可退出 要求系统转交
            if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000)
            {
                //公里公会需换人指挥
                Global.Alert("会长无法退出公会");
            }
            else if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 200)
            {
                // Titles 1000 and 200 cannot leave here; only other titles reach LeaveGuild.
                Global.Alert("长老无法直接退出公会");
            }
            else
            {
                Global.mInterClient.LeaveGuild();
                //退出公会后还需要重新灰化公会栏
                Guild mgu = transform.parent.parent.GetComponent<Guild>();
                // Assumes a Guild component two levels up the hierarchy; without it this line
                // throws. The alert is shown right after the request is sent, without waiting for
                // a reply.
                mgu.GuildList_Click();
                Global.Alert("您已退出公会");
            }
        }
    }

    private void Cancel()
    {
        PlaySound();
    }

    private void PlaySound()
    {
        Global.OpenCloseSound();
    }

    //字符串长度计算
    public int CharNum(string CString)
    {
        // Counts each UTF-16 unit below 128 as 1 and every other unit as 2. "ab公" gives 4, and a
        // surrogate pair counts as 4. A null string throws.
        int count = 0;
        for (int i = 0; i < CString.Length; i++)
        {
            if (Convert.ToInt32(Convert.ToChar(CString.Substring(i, 1))) < Convert.ToInt32(Convert.ToChar(128)))
            {
                count = count + 1;
            }
            else
            {
                count = count + 2;
            }
        }
        return count;
    }
}
