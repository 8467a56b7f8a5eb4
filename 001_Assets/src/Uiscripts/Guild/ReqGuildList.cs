/*
 * Lists the players applying to join a guild, meaning the members whose title is REQ_TITLE, and
 * lets each row approve or refuse them. reqsetdata rebuilds the list from the guild's mRealMembers
 * in Global.mInterClient.mGuildList. It must run first, because it also stores the guild name that
 * Answer sends. Approving or refusing sends the title change and then asks the server for the
 * member list again.
 */
using System.Collections.Generic;
using InterMsg;
using UnityEngine;

/// <summary>
/// 公会申请列表 (Guild 的 REQLIST 页, 长老以上): 显示申请加入本会的玩家 (职位 101),
/// 每行的 agree/refuse 按钮批准或拒绝
/// </summary>
public class ReqGuildList : MonoBehaviour
{
    public const int REQ_TITLE = 101;       //申请中的职位

    public GameObject ReqListGrid;          //列表 (UIGrid)
    public GameObject ReqListPref;          //一行: name, level 为 UILabel, agree, refuse 为按钮
    public UIScrollBar mScrollBar;

    private GameObject DUQUZHONG;           //读取中
    private string GuildName = string.Empty;
    private List<MemberType> arr = new List<MemberType>();

    public void init(GameObject target)
    {
        DUQUZHONG = target;
    }

    /// <summary>
    /// 用服务器返回的成员列表刷新申请者
    /// </summary>
    public void reqsetdata(string guildname)
    {
        GuildName = guildname;
        arr.Clear();
        if (Global.mInterClient.mGuildList.ContainsKey(guildname))
        {
            InterGuild mGuild = Global.mInterClient.mGuildList[guildname];
            foreach (Dictionary<object, object> mem in mGuild.mRealMembers.Values)
            {
                if ((int)mem["title"] != REQ_TITLE)
                {
                    continue;
                }
                // Converts seconds since 1970 to DateTime ticks: 10,000,000 ticks per second plus
                // the tick count of 1970-01-01, so 86400 gives 1970/01/02. The long literal makes
                // the multiplication run in long, so it cannot overflow int.
                long lasttime = (int)mem["lasttime"] * 10000000L + 621355968000000000;
                arr.Add(new MemberType((string)mem["nick_name"], (int)mem["level"], (int)mem["donation"],
                    (int)mem["title"], new System.DateTime(lasttime).ToString("yyyy/MM/dd"), (int)mem["rebornlevel"]));
            }
        }
        ShowList(arr);
    }

    /// <summary>
    /// 按名字搜索申请者 (不含区号)
    /// </summary>
    public void ReqSearch(string temp)
    {
        ShowList(GuildListTools.Search(arr, m => m.Name, temp));
    }

    private void ShowList(List<MemberType> list)
    {
        GuildListTools.ShowList(ReqListGrid, ReqListPref, DUQUZHONG, list, m => m.Name, (mtemp, item) =>
        {
            item.transform.Find("name").GetComponent<UILabel>().text = GuildListTools.ShortName(mtemp.Name);
            string level = mtemp.Level.ToString();
            if (mtemp.RebornLevel != 0)
            {
                // Only an applicant with a rebirth level gets the coloured suffix: level 80 with
                // rebirth 2 reads "80 [2转]" in that colour.
                level += " [f1cc00][" + mtemp.RebornLevel.ToString() + "转][-]";
            }
            item.transform.Find("level").GetComponent<UILabel>().text = level;
            UIEventListener.Get(item.transform.Find("agree").gameObject).onClick = Agree;
            UIEventListener.Get(item.transform.Find("refuse").gameObject).onClick = Refuse;
        });
    }

    //批准: 升为会员
    private void Agree(GameObject button)
    {
        Answer(button, 1);
    }

    //拒绝
    private void Refuse(GameObject button)
    {
        Answer(button, 0);
    }

    private void Answer(GameObject button, int dir)
    {
        Global.OpenCloseSound();
        // The buttons are direct children of the row, and the row's name is the applicant's full
        // name including the zone tag.
        string name = button.transform.parent.name;
        Global.mInterClient.ChangeGuildMemberTitle(GuildName, name, dir);
        Global.mInterClient.ListGuildMember(GuildName, 100);
    }
}
