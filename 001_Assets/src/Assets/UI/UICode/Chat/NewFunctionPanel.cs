/*
 * Keeps at most MaxNotice notices under mGrid, oldest first in mNotices: AddNotice closes from the
 * front until there is room, then adds a Res_Notice child that is given this panel, and
 * RemoveNotice drops one and re-lays the grid.
 */
using UnityEngine;
using System.Collections.Generic;

// 新功能通知栏: 系统消息里的新功能通知排成一列, 最多 MaxNotice 条, 多了关掉最早的
public class NewFunctionPanel : MonoBehaviour
{
    public GameObject Res_Notice;       //一条通知 (NewFunctionNotice)
    public UIGrid mGrid;
    public int MaxNotice = 3;

    List<NewFunctionNotice> mNotices = new List<NewFunctionNotice>();

    public void AddNotice(string text)
    {
        // Destroyed notices compare equal to null in Unity, so they are dropped before counting.
        mNotices.RemoveAll(n => n == null);
        // The loop ends only when closing the first notice takes it out of mNotices.
        while (mNotices.Count >= MaxNotice)
            mNotices[0].Close();

        GameObject go = NGUITools.AddChild(mGrid.gameObject, Res_Notice);
        NewFunctionNotice notice = go.GetComponent<NewFunctionNotice>();
        notice.Init(text, this);
        mNotices.Add(notice);
        mGrid.Reposition();
    }

    public void RemoveNotice(NewFunctionNotice notice)
    {
        mNotices.Remove(notice);
        mGrid.Reposition();
    }

    public void ClearAll()
    {
        for (int i = mNotices.Count - 1; i >= 0; i--)
        {
            if (mNotices[i] != null)
                mNotices[i].Close();
        }
        // Empties the list whatever Close did to it.
        mNotices.Clear();
    }
}
