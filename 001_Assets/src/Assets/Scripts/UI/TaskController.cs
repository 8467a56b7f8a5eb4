/*
 * Task list panel. Each update rebuilds one row per entry of XmlDataParse.mInstance.mTaskMap and
 * names the row with its task id, so a click can recover the id and show that task's description.
 * The selection survives a rebuild while its id is still present; otherwise it falls to the first
 * key enumerated, or -1 when there are no tasks. When IsWaitForNewTask is set, the first id that
 * was not shown in the previous rebuild becomes the selection and the flag is cleared.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 任务面板: 列出身上的任务 (XmlDataParse.mTaskMap), 点一个显示它的说明.
/// 任务变化时 UIMsgReceive 调 UpdateTaskUI; 刚接了任务 (IsWaitForNewTask) 时新来的任务被选中
/// </summary>
public class TaskController : MonoBehaviour
{
    public static bool IsWaitForNewTask = false;

    public UIGrid mTaskGrid;        //任务列表
    public GameObject mTaskPref;    //一行 (UILabel 显示任务名)
    public UILabel mDespLabel;      //选中任务的说明

    private int mSelectedID = -1;
    private List<int> mShownIDs = new List<int>();

    void Start()
    {
        UpdateTaskUI();
    }

    /// <summary>
    /// 按当前任务刷新列表
    /// </summary>
    public void UpdateTaskUI()
    {
        Dictionary<int, TaskData> tasks = XmlDataParse.mInstance.mTaskMap;
        // mShownIDs still holds the previous rebuild's ids here, so an id missing from it is newly
        // arrived; if none is new, the flag stays set for the next update.
        if (IsWaitForNewTask)
        {
            foreach (int id in tasks.Keys)
            {
                if (!mShownIDs.Contains(id))
                {
                    mSelectedID = id;
                    IsWaitForNewTask = false;
                    break;
                }
            }
        }
        if (!tasks.ContainsKey(mSelectedID))
        {
            mSelectedID = -1;
            foreach (int id in tasks.Keys)
            {
                mSelectedID = id;
                break;
            }
        }

        foreach (Transform t in mTaskGrid.transform)
        {
            Destroy(t.gameObject);
        }
        // Refilled below so the next IsWaitForNewTask check can compare against this rebuild.
        mShownIDs.Clear();
        foreach (TaskData task in tasks.Values)
        {
            GameObject item = (GameObject)Instantiate(mTaskPref);
            item.name = task.mTaskID.ToString();
            item.transform.parent = mTaskGrid.transform;
            item.transform.localScale = Vector3.one;
            item.GetComponent<UILabel>().text = task.mName;
            UIEventListener.Get(item).onClick = SelectTask;
            mShownIDs.Add(task.mTaskID);
        }
        mTaskGrid.repositionNow = true;
        mTaskGrid.Reposition();
        ShowDesp();
    }

    void SelectTask(GameObject item)
    {
        Global.OpenCloseSound();
        // A name that is not a number makes TryParse set 0, and ShowDesp then shows an empty text
        // unless task 0 exists.
        int.TryParse(item.name, out mSelectedID);
        ShowDesp();
    }

    void ShowDesp()
    {
        TaskData task;
        if (XmlDataParse.mInstance.mTaskMap.TryGetValue(mSelectedID, out task))
        {
            mDespLabel.text = task.mDesp;
        }
        else
        {
            mDespLabel.text = string.Empty;
        }
    }
}
