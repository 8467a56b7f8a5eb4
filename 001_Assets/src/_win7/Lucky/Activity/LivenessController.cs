/*
 * Shows the liveness points as a label and a slider, a reached mark for each reward tier, and the
 * icons of the reward items. Tier arrays are matched by index, and only as far as the shorter
 * array reaches. When an item definition or its icon data is missing, UpdataReward asks for it and
 * leaves that icon unchanged until a later call.
 */
using UnityEngine;
using InterMsg;

/// <summary>
/// 活跃度面板: 显示当前活跃度 (DisplayMap.mAllActivityLevelPoint) 与各档奖励.
/// 活跃度变化时 UIMsgReceive 调 UpdateLiveness, 奖励图标从网上取回后 (LIVENESS_ICONLOAD) 调 UpdataReward
/// </summary>
public class LivenessController : MonoBehaviour
{
    public UILabel mPointLabel;         //活跃度 "当前/最大"
    public UISlider mLivenessSlider;
    public int[] mRewardPoints = new int[0];     //各档奖励需要的活跃度
    public GameObject[] mReachedMarks;  //各档已达到的标志
    public int[] mRewardItemIDs = new int[0];     //各档奖励物品的类型ID
    public UITexture[] mRewardTex;      //各档奖励物品图标
    public Shader Item_Shader;

    void Start()
    {
        UpdataReward();
    }

    /// <summary>
    /// 刷新活跃度
    /// </summary>
    public void UpdateLiveness()
    {
        int point = DisplayMap.mAllActivityLevelPoint;
        int max = DisplayMap.mMaxActivityLevelPoint;
        mPointLabel.text = point.ToString() + "/" + max.ToString();
        // A max of zero gives an empty bar; 60 of 150 gives 0.4, and points above max stay at 1.
        mLivenessSlider.value = max > 0 ? Mathf.Clamp01((float)point / max) : 0f;
        for (int i = 0; i < mRewardPoints.Length && i < mReachedMarks.Length; i++)
        {
            mReachedMarks[i].SetActive(point >= mRewardPoints[i]);
        }
    }

    /// <summary>
    /// 刷新奖励图标 (没有物品说明的先向服务器要)
    /// </summary>
    public void UpdataReward()
    {
        for (int i = 0; i < mRewardItemIDs.Length && i < mRewardTex.Length; i++)
        {
            InterItemDef def = null;
            // netItemDesp fills mItemDesp2 under this same lock.
            lock (Global.mInterClient.mItemDesp2)
            {
                Global.mInterClient.mItemDesp2.TryGetValue(mRewardItemIDs[i], out def);
            }
            if (def == null)
            {
                Global.mInterClient.GetItemDesp(mRewardItemIDs[i], string.Empty);
                continue;
            }
            string url = "data/i/" + ToolsID2String.tran(def.mIconID) + ".png";
            byte[] data = Global.netload.LoadData(url, UIMsgType.LIVENESS_ICONLOAD);
            // Null data means the icon has not loaded yet, so this texture is skipped for now.
            Texture2D tex = data != null ? Global.byte2texture(data) : null;
            if (tex != null)
            {
                Material mat = new Material(Item_Shader);
                mat.mainTexture = tex;
                mRewardTex[i].material = mat;
            }
        }
    }
}
