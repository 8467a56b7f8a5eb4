/*
 * Drives one reward slot in the recharge activity. Start gives the item sprites the shared item
 * atlas and the effect sprite the atlas from _UiMsgReceive. Update spins a loading indicator until
 * mItem_Texture has a texture. It shows ItemEffect while all of its conditions hold and hides it
 * otherwise. Init_ItemNum formats the count label, and OnClick passes nonzero item IDs with this
 * transform to RechargeActivity. Each timer divides deltaTime by timeScale, so its pace does not
 * follow game speed. FixedUpdate cycles ShinePicState through 1 to 4 every 0.2s.
 */
using UnityEngine;
using System.Collections.Generic;

public class RechargeActivityItem : MonoBehaviour
{
    /// <summary> 脚本 </summary>
    [HideInInspector]
    public UIMsgReceive _UiMsgReceive;
    /// <summary> 脚本 </summary>
    [HideInInspector]
    public RechargeActivity _RechargeActivity;
    /// <summary> 物品图标的ID </summary>
    [HideInInspector]
    public int mIconID;
    /// <summary> 物品的ID </summary>
    [HideInInspector]
    public int mItemID;
    /// <summary> 物品图片 </summary>
    public UITexture mItem_Texture;
    /// <summary> 物品个数 </summary>
    public UILabel mLabel_ItemNum;
    /// <summary> 典藏加载 </summary>
    public Transform mLoading;
    /// <summary>
    /// Collects time between spinner steps and is reset after each step.
    /// </summary>
    private float LoadingTime;
    /// <summary> 物品主题 </summary>
    public List<UISprite> mItemSprite = new List<UISprite>();
    /// <summary> 物品挂载的特效 </summary>
    public UISprite ItemEffect;
    /// <summary> 启用特效 </summary>
    [HideInInspector]
    public bool OpenEffect;
    /// <summary> 特效颜色 </summary>
    [HideInInspector]
    public string EffectColor = string.Empty;
    [HideInInspector]
    public int mEffectID;

    /// <summary>
    /// Seconds between refreshes of the effect sprite name and color.
    /// </summary>
    private float mSpeed = 0.25f;
    /// <summary> 特效计时 </summary>
    private float mItemEffectTime;
    /// <summary> 切张图片的游戏 </summary>
    private float mTime;
    /// <summary> 园当前切张图的第几帧 </summary>
    private int ShinePicState = 1;


    void Start()
    {
        foreach (var v in mItemSprite) 
        {
            if (v != null) 
            {
                v.atlas = Global.ItemAtlas;
            }
        }
        if (ItemEffect != null) 
        {
            // The effect starts hidden, and Update enables it only once OpenEffect, an atlas and a
            // non-empty EffectColor are all present.
            ItemEffect.gameObject.SetActive(false);
            // _UiMsgReceive must be assigned before Start runs, because the effect atlas comes
            // from it.
            ItemEffect.atlas = _UiMsgReceive.Res_ItemEffect;
        }
    }
    void FixedUpdate()
    {
        //特效计数[第二版]
        mTime += Time.deltaTime / Time.timeScale;
        if (this.mTime >= .2f)
        {
            this.mTime = 0;
            ShinePicState += 1;
            if (ShinePicState > 4)
            {
                ShinePicState = 1;
            }
        }
    }
    void Update()
    {
        if (mLoading != null) 
        {
            if (mItem_Texture.mainTexture == null)
            {
                LoadingTime += Time.deltaTime / Time.timeScale;
                // With a 0.01s threshold the spinner turns by -8 degrees about z on nearly every
                // frame while the texture is missing.
                if (LoadingTime >= 0.01f)
                {
                    if (!mLoading.gameObject.activeSelf)
                    {
                        mLoading.gameObject.SetActive(true);
                    }
                    LoadingTime = 0f;
                    mLoading.Rotate(new Vector3(0, 0, -8));
                }
            }
            else if (mLoading.gameObject.activeSelf)
            {
                mLoading.gameObject.SetActive(false);
            }
        }
        // 特效
        if (OpenEffect && ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty)
        {
            if (!ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(true);
            }
            // Counts only while the effect is shown, and every 0.25s it reapplies EffectColor as
            // the sprite name.
            mItemEffectTime += Time.deltaTime / Time.timeScale;
            if (mItemEffectTime >= mSpeed) {// 0.25s 秒切换一次准备改变
                mItemEffectTime = 0f;
                ItemEffect.spriteName = EffectColor;
                if (ItemEffect.color.a < 98 || ItemEffect.color.a > 102)
                {
                    ItemEffect.color = Color.white;
                }
            }
        }
        // This test is the exact negation of the show condition above, so the effect is hidden as
        // soon as any requirement fails.
        if (!OpenEffect || ItemEffect == null || ItemEffect.atlas == null || EffectColor == string.Empty) 
        {
            if (ItemEffect != null && ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// For "5" the label shows "5". A value of "1" or any negative number clears the label. Text
    /// that does not parse leaves num at 0, so "abc" or "0" is shown as given. An empty string
    /// returns early and keeps the old text.
    /// </summary>
    public void Init_ItemNum(string str_num) 
    {
        if (str_num == string.Empty)
        {
            return;
        }
        int num = 0;
        int.TryParse(str_num, out num);
        if (num > 1)
        {
            mLabel_ItemNum.text = num.ToString();
        }
        else if (num == 0)
        {
            mLabel_ItemNum.text = str_num;
        }
        else
        {
            mLabel_ItemNum.text = string.Empty;
        }
    }
    void OnClick() 
    {
        // An item ID of 0 marks an empty slot, and clicks on it are not passed on.
        if (mItemID != 0)
        {
            _RechargeActivity.Click_Item(mItemID, transform);
        }
    }
    void ClickSound() 
    {
        Global.OpenCloseSound();
    }
}
