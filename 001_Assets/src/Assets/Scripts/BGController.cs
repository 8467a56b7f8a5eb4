using UnityEngine;

// The window frame behind the big panels: UIMsgReceive sets its size and inner area before opening a panel
// (the panels are children of this object), PanelOut hides it again.
public class BGController : MonoBehaviour
{
    public UISprite mOuterBG;                   // the frame
    public UISprite mInnerBG;                   // the inner area
    public GameObject mTitle;
    public GameObject mCloseButton;
    public string[] mFrameSprites = new string[] { "1-8-BG_1", "1-8-BG_2" };   // by style

    // frame: centre and size
    public float center_x;
    public float center_y;
    public float width;
    public float height;
    // inner area: distance from the frame's top, top-left corner and size
    public float innerToTop;
    public float innerBGLeftX;
    public float innerBGTopY;
    public float innerBGWidth;
    public float innerBGHeight;

    private int mInnerOffset;

    // extra room above the inner area (a tab row), in pixels
    public void SetInnerBG(int offset)
    {
        mInnerOffset = offset;
    }

    public void ChangeInnerBG(string spriteName)
    {
        if (mInnerBG != null)
            mInnerBG.spriteName = spriteName;
    }

    // lays the frame out from the values set; noInner: a panel that draws its own inside
    public void ShowBG(bool noInner, bool noTitle, bool noClose, int style)
    {
        if (mOuterBG != null)
        {
            if (style >= 0 && style < mFrameSprites.Length)
                mOuterBG.spriteName = mFrameSprites[style];
            mOuterBG.transform.localPosition = new Vector3(center_x, center_y, 0f);
            mOuterBG.width = (int)width;
            mOuterBG.height = (int)height;
            mOuterBG.gameObject.SetActive(true);
        }
        if (mInnerBG != null)
        {
            bool show = !noInner && innerBGWidth > 0 && innerBGHeight > 0;
            if (show)
            {
                mInnerBG.transform.localPosition = new Vector3(innerBGLeftX, innerBGTopY - mInnerOffset, 0f);
                mInnerBG.width = (int)innerBGWidth;
                mInnerBG.height = (int)innerBGHeight - mInnerOffset;
            }
            mInnerBG.gameObject.SetActive(show);
        }
        if (mTitle != null)
        {
            mTitle.transform.localPosition = new Vector3(center_x, center_y + height / 2f, 0f);
            mTitle.SetActive(!noTitle);
        }
        if (mCloseButton != null)
        {
            mCloseButton.transform.localPosition = new Vector3(center_x + width / 2f, center_y + height / 2f, 0f);
            mCloseButton.SetActive(!noClose);
        }
    }

    // the frame goes; the panels under this object are the caller's
    public void HideBG()
    {
        mInnerOffset = 0;
        if (mOuterBG != null) mOuterBG.gameObject.SetActive(false);
        if (mInnerBG != null) mInnerBG.gameObject.SetActive(false);
        if (mTitle != null) mTitle.SetActive(false);
        if (mCloseButton != null) mCloseButton.SetActive(false);
    }
}
