/*
 * Records clicks on a floating panel in two flags its opener reads, and keeps the panel at one
 * screen spot by shifting it against the vertical moves of its parent that are reported through
 * Init.
 */
using UnityEngine;

// 物品介绍浮窗 (预制体 Chat/mPanel): 点在窗上不关, 点关闭按钮关; 父物体移动时保持在屏幕上的位置
public class ShowPanel : MonoBehaviour
{
    public UISprite bgSprite;           //背景
    public UITexture texture;           //物品图标
    public bool isClickPanel;           //这次点击点在了浮窗上 (打开者读后清掉)
    public bool isClosePanel;           //点了关闭

    float mParentY;
    bool mInit;

    void Start()
    {
        if (bgSprite != null)
            UIEventListener.Get(bgSprite.gameObject).onClick = OnBgClick;
    }

    /// <summary>
    /// parentY 父物体当前的 y; 之后父物体移动时再调用, 浮窗反向移动保持原处
    /// </summary>
    public void Init(float parentY)
    {
        // Later calls cancel the parent's move: a parent y of 100 followed by 60 adds 40 to the
        // panel's y.
        if (mInit)
        {
            Vector3 pos = transform.localPosition;
            transform.localPosition = new Vector3(pos.x, pos.y + mParentY - parentY, pos.z);
        }
        else
        {
            // Only the first call clears the flags.
            isClickPanel = false;
            isClosePanel = false;
            mInit = true;
        }
        mParentY = parentY;
    }

    void OnBgClick(GameObject go)
    {
        isClickPanel = true;
    }

    void OnClick()
    {
        isClickPanel = true;
    }

    void ClosePanel()
    {
        // A close click also counts as a click on the panel.
        isClickPanel = true;
        isClosePanel = true;
    }
}
