using UnityEngine;

public class RechargeActivityTagItems : MonoBehaviour
{
    /// <summary> 标签标题 </summary>
    public UILabel mTitle;
    /// <summary> 排序组件 </summary>
    public UIGrid mItemsTransform;
}
