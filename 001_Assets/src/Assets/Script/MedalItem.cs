/*
 * One clickable entry in the medal list. Medal.InitMedal sets Target, mTypeId, the texture and the
 * quality, and the OnClick message passes mTypeId to Target.MedalItem_Click. Start gives the
 * listed sprites the shared item atlas.
 */
using UnityEngine;
using System.Collections.Generic;

public class MedalItem : MonoBehaviour {

    public Medal Target;
    public int mTypeId;
    public UITexture BTexture;
    public UISprite mQuality;
    public UILabel mMedalNum;

    //  物品UISprite变色
    public List<UISprite> mItemSprite = new List<UISprite>();

    private void Start()
    {
        //  物品图集赋值
        foreach (UISprite sprite in mItemSprite)
        {
            if (sprite != null)
            {
                sprite.atlas = Global.ItemAtlas;
            }
        }
    }

    private void OnClick()
    {
        Target.MedalItem_Click(mTypeId);
    }

    public void SetQuality(UIAtlas qualityAtlas, int quality)
    {
        mQuality.atlas = qualityAtlas;
        // Qualities 1 to 5 set a colour frame only when the matching DisplayMap flag is on. With
        // the flag off the old sprite name stays, and any other quality clears it.
        switch (quality)
        {
            case 1:
                if (DisplayMap.mBlueEffectFlag)
                {
                    mQuality.spriteName = "Blue";
                }
                break;
            case 2:
                if (DisplayMap.mPurpleEffectFlag)
                {
                    mQuality.spriteName = "Purple";
                }
                break;
            case 3:
                if (DisplayMap.mGoldenEffectFlag)
                {
                    mQuality.spriteName = "Yellow";
                }
                break;
            case 4:
                if (DisplayMap.mOrangeEffectFlag)
                {
                    mQuality.spriteName = "Orange";
                }
                break;
            case 5:
                if (DisplayMap.mRedEffectFlag)
                {
                    mQuality.spriteName = "Red";
                }
                break;
            default:
                mQuality.spriteName = string.Empty;
                break;
        }
    }
}
