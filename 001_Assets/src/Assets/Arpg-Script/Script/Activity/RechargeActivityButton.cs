/*
 * Scrolls a button's title back and forth when its text is wider than 182 units, and passes clicks
 * with ButtonID to the owning RechargeActivity. Start launches Init, which waits for the label's
 * bitmap font before measuring. If the label is too wide, Init parks it at the right limit and
 * turns on the movement flags. Update then steps it between +mMoveMax and -mMoveMax.
 */
using UnityEngine;
using System.Collections;

public class RechargeActivityButton : MonoBehaviour
{
    /// <summary> 脚本 </summary>
    [HideInInspector]
    public RechargeActivity _RechargeActivity;
    /// <summary> 标签对应的ID值 </summary>
    public int ButtonID;
    /// <summary> 按钮标题 </summary>
    public UILabel ButtonName;
    public UISprite ButtonBg;
    public UIPanel mLabelMask;
    bool mMoveLabel = false;
    float mMoveTime;
    float mMoveMax;
    float mMoveOut = 0.05f;
    bool moveleft = false;
    bool moveright = false;
    /// <summary>
    /// Step size per tick: adding -1 moves the label left, and subtracting it moves the label
    /// right.
    /// </summary>
    private int mMoveCont = -1;

    void Start() 
    {
        StartCoroutine(Init());
    }
    IEnumerator Init(float wait = 0)
    {
        yield return new WaitForSeconds(wait);
        if (ButtonName.bitmapFont == null)
        {
            // Each retry starts a fresh coroutine after 0.1s, so polling continues until the font
            // is assigned.
            StartCoroutine(Init(0.1f));
        }
        else
        {
            ButtonName.UpdateNGUIText();
            if (ButtonName.width > 182)
            {
                mMoveLabel = true;
                moveleft = true;
                moveright = false;
                // Half the overflow, e.g. width 282 gives (282-182)/2 = 50, so the label travels
                // between x = 50 and about -50.
                mMoveMax = (ButtonName.width - 182) / 2;
                this.ButtonName.transform.localPosition = new Vector3(mMoveMax, 0, 0);
            }
        }
    }
    /// <summary>
    /// 点击按钮的时候
    /// </summary>
    public void OnClick() 
    {
        _RechargeActivity.Click_TagButton(ButtonID);
    }
    void Update() 
    {
        if (mMoveLabel)
        {
            mMoveTime += Time.deltaTime;
            if (mMoveTime > mMoveOut)
            {
                mMoveTime = 0;
                if (moveleft)
                {
                    this.ButtonName.transform.localPosition += new Vector3(mMoveCont, 0, 0);
                    // The direction flips only once x passes the limit, so the label overshoots it
                    // by up to one unit.
                    if (this.ButtonName.transform.localPosition.x < -mMoveMax)
                    {
                        moveleft = false;
                        moveright = true;
                    }
                }
                else if (moveright) 
                {
                    this.ButtonName.transform.localPosition -= new Vector3(mMoveCont, 0, 0);
                    if (this.ButtonName.transform.localPosition.x > mMoveMax)
                    {
                        moveright = false;
                        moveleft = true;
                    }
                }
            }
        }
    }
}
