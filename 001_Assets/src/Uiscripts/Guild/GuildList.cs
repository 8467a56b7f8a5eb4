/*
 * Shows the server's guilds as rows ranked by prosperity, filters them by name and applies to a
 * guild when its row is clicked. setGuildListData rebuilds the rows from
 * Global.mInterClient.mGuildList. Update asks for the next page when the scroll bar reaches the
 * bottom. isLastPage stops further requests once a reply adds no guilds. Each row is named after
 * the guild's full name, and ReqJoin passes that name to the parent Guild.
 */
using System.Collections.Generic;
using InterMsg;
using UnityEngine;

/// <summary>
/// 公会列表 (Guild 的 GUILDLIST 页): 显示服务器返回的公会 (mGuildList), 点击一行申请加入该公会;
/// 滚到底部时请求下一页, 没有新公会时为最后一页
/// </summary>
public class GuildList : MonoBehaviour
{
    public GameObject GuildListGrid;    //列表 (UIGrid)
    public GameObject GuildListPref;    //一行: 子物体 paiming, name, level, renshu, master, fanrong 为 UILabel
    public UIScrollBar mScrollBar;
    /// <summary>
    /// Update sets this before each page request, so it asks only once per reply; setGuildListData
    /// sets it again from the reply.
    /// </summary>
    public bool isLastPage;

    private GameObject DUQUZHONG;       //读取中
    private List<GuildType> arr = new List<GuildType>();
    private int mPage;
    private int mLastCount;

    public void init(GameObject target)
    {
        DUQUZHONG = target;
    }

    void Update()
    {
        if (!isLastPage && arr.Count > 0 && mScrollBar.scrollValue >= 0.999f)
        {
            // This is set before the request, so the next frames, still at the bottom, send no
            // second request while this one is pending.
            isLastPage = true;
            mPage++;
            DUQUZHONG.SetActive(true);
            Global.mInterClient.ListGuild(mPage);
        }
    }

    /// <summary>
    /// 用服务器返回的公会刷新列表 (按繁荣度排名)
    /// </summary>
    public void setGuildListData()
    {
        arr.Clear();
        foreach (InterGuild guild in Global.mInterClient.mGuildList.Values)
        {
            arr.Add(new GuildType(guild.mName, guild.mLevel, guild.mDonation, guild.mMemberNumber, guild.Member_Max, 0, guild.mMasterName, 0));
        }
        arr.Sort(new GuildComparerDown(GuildComparerDown.ComparerType.Fanrong));
        for (int i = 0; i < arr.Count; i++)
        {
            arr[i].Paiming = i + 1;
        }
        // A reply that leaves the count unchanged was the last page: 20 guilds before and 20 now
        // gives true, and 20 then 40 gives false. An empty first reply (0 == 0) also stops paging.
        isLastPage = arr.Count == mLastCount;
        mLastCount = arr.Count;
        ShowList(arr);
    }

    /// <summary>
    /// 按公会名搜索 (不含区号)
    /// </summary>
    public void GuildSearch(string temp)
    {
        ShowList(GuildListTools.Search(arr, g => g.Name, temp));
    }

    private void ShowList(List<GuildType> list)
    {
        GuildListTools.ShowList(GuildListGrid, GuildListPref, DUQUZHONG, list, g => g.Name, (guild, item) =>
        {
            SetLabel(item, "paiming", guild.Paiming.ToString());
            SetLabel(item, "name", GuildListTools.ShortName(guild.Name));
            SetLabel(item, "level", guild.Level.ToString());
            SetLabel(item, "renshu", guild.Renshu.ToString() + "/" + guild.MaxRenshu.ToString());
            SetLabel(item, "master", GuildListTools.ShortName(guild.Mastername));
            SetLabel(item, "fanrong", guild.Fanrong.ToString());
            UIEventListener.Get(item).onClick = ReqJoin;
        });
    }

    //申请加入点击的公会
    private void ReqJoin(GameObject item)
    {
        Global.OpenCloseSound();
        // Nothing happens unless the list sits under a Guild. item.name is the full guild name
        // with its zone tag, not the shortened label.
        Guild guild = GetComponentInParent<Guild>();
        if (guild != null)
        {
            guild.CheckReq(item.name);
        }
    }

    private static void SetLabel(GameObject item, string name, string text)
    {
        Transform t = item.transform.Find(name);
        if (t != null)
        {
            t.GetComponent<UILabel>().text = text;
        }
    }
}
