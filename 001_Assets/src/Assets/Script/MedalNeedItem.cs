/*
 * A required-material slot. Medal.MedalLevelUpdataData sets its type, icon and quality, and a
 * click opens the item tip for mTypeID through mMedal.MedalItemTip.
 */
using UnityEngine;

public class MedalNeedItem : MonoBehaviour {

    public Medal mMedal;
    public UITexture mTexture;
    public UISprite mQuality;
    public int mTypeID;

    public void OnClick()
    {
        mMedal.MedalItemTip(mTypeID);
    }

    public void SetQuality(UIAtlas qualityAtlas, int quality)
    {
        mQuality.atlas = qualityAtlas;
        // Same mapping as MedalItem.SetQuality: qualities 1 to 5 set a colour only if the
        // DisplayMap flag is on, otherwise the old name stays, and any other value clears it.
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
