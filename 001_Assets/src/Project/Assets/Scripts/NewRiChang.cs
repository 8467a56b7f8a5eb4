/*
 * On Start, points the guide arrow at the first item whose name equals HYDGuideTip, and leaves the
 * arrow hidden when there is no name or no match. Closing clears UIMsgReceive's reference and
 * destroys the panel.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 日常活动面板 (UIMsgReceive.NewRiChangPanel). HYDGuideTip: 要指引的活动名 (从活跃度打开时为 "经验副本"),
/// 面板打开时箭头指到同名的活动项上
/// </summary>
public class NewRiChang : MonoBehaviour
{
    public UIMsgReceive _UIMsgReceive;
    public string HYDGuideTip = string.Empty;
    public List<GameObject> mItems = new List<GameObject>();   //活动项, 以活动名命名
    public GameObject mGuideArrow;                              //指引箭头

    void Start()
    {
        mGuideArrow.SetActive(false);
        if (string.IsNullOrEmpty(HYDGuideTip))
        {
            return;
        }
        foreach (GameObject item in mItems)
        {
            if (item != null && item.name == HYDGuideTip)
            {
                // The arrow joins the item's parent, so the item's local position places it over
                // the item.
                mGuideArrow.transform.parent = item.transform.parent;
                mGuideArrow.transform.localPosition = item.transform.localPosition;
                mGuideArrow.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// 关闭面板 (UIMsgReceive.PanelOut)
    /// </summary>
    public void CloseNewRiChang()
    {
        // The reference is cleared only when it still points at this panel, so a newer panel keeps
        // its entry.
        if (_UIMsgReceive != null && _UIMsgReceive.NewRiChangPanel == this)
        {
            _UIMsgReceive.NewRiChangPanel = null;
        }
        Destroy(gameObject);
    }
}
