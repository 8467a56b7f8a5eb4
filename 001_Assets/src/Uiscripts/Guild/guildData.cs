/*
 * One row of a guild member list: clicking it sends MemberOperate, with the member's shown name,
 * to the panel set by init. Before init, a click does nothing.
 */
using UnityEngine;

/// <summary>
/// 公会成员列表的一行 (GuildMember): 点击后让成员面板对该成员操作
/// </summary>
public class guildData : MonoBehaviour
{
    public UILabel MEMBERNAME;
    public UILabel MEMBERLEVEL;
    public UILabel MEMBERGONGXIAN;
    public UILabel MEMBERZHIWEI;
    public UILabel ZUIJINDENGLU;

    private GameObject mTarget;     //成员面板

    public void init(GameObject target)
    {
        mTarget = target;
    }

    private void OnClick()
    {
        if (mTarget != null)
        {
            mTarget.SendMessage("MemberOperate", MEMBERNAME.text);
        }
    }
}
