/*
 * Updates the experience bar and the health and mana bars from the main character's values.
 * ExpUpdate tweens the experience bar's x-scale with iTween. When the level threshold has changed,
 * it first fills the bar to full, and onAnimationHalf, named as that tween's completion callback,
 * restarts the bar from nearly empty up to the new fraction. _DisplayGround holds the cached
 * experience and threshold that decide which path runs.
 */
using System.Collections;
using UnityEngine;

public class ExpControl : MonoBehaviour
{

    public UISprite ExpSprite;
    public UILabel ExpPoint;
    public Transform TexturePanel;

    public UISlider Lift;
    public UISlider Magic;
    public UILabel Label_Lift;
    public UILabel Label_Magic;

    float Exppercent;
    float scale_x;

    public DisplayGround _DisplayGround;
    public void ExpUpdate()
    {
        if (_DisplayGround.isingame)
        {
            if (DisplayMap.mTarget != null && Global.mInterClient.mMainCharacter.mExperienceNext > 0)
            {
                // The same threshold as last time means the same level, so only a changed
                // experience value starts a tween.
                if (_DisplayGround.mExpNext == Global.mInterClient.mMainCharacter.mExperienceNext)
                {
                    if (_DisplayGround.ExpSave != Global.mInterClient.mMainCharacter.mExperience)
                    {
                        _DisplayGround.ExpSave = Global.mInterClient.mMainCharacter.mExperience;
                        Exppercent = Global.mInterClient.mMainCharacter.mExperience / (float)Global.mInterClient.mMainCharacter.mExperienceNext;
                        // The fraction is clamped to 0.01..1. 300 of 1000 gives 0.3, and scale_x /
                        // 950 gives 0.3 back.
                        Exppercent = Exppercent < 0.01f ? 0.01f : Exppercent;
                        Exppercent = Exppercent > 1.00f ? 1.00f : Exppercent;
                        scale_x = 950 * Exppercent;
                        Hashtable ht = new Hashtable();
                        ExpPoint.text = Global.mInterClient.mMainCharacter.mExperience.ToString() + "/" + Global.mInterClient.mMainCharacter.mExperienceNext.ToString();
                        ht.Add("time", 1.0f);
                        ht.Add("scale", new Vector3(scale_x / 950, 1, 1));
                        ht.Add("oncompleteTarget", gameObject);
                        ht.Add("easeType", iTween.EaseType.linear);
                        iTween.ScaleTo(ExpSprite.gameObject, ht);
                    }
                }
                else
                {
                    Exppercent = Global.mInterClient.mMainCharacter.mExperience / (float)Global.mInterClient.mMainCharacter.mExperienceNext;
                    Exppercent = Exppercent < 0.01f ? 0.01f : Exppercent;
                    Exppercent = Exppercent > 1.00f ? 1.00f : Exppercent;
                    scale_x = 950 * Exppercent;
                    Hashtable ht = new Hashtable();
                    ExpPoint.text = Global.mInterClient.mMainCharacter.mExperience.ToString() + "/" + Global.mInterClient.mMainCharacter.mExperienceNext.ToString();
                    // Filling takes 1 - fraction seconds and regrowing takes fraction seconds. A
                    // level-up landing at 0.3 takes 0.7 s plus 0.3 s, one second in all.
                    ht.Add("time", 1 - Exppercent);
                    ht.Add("scale", new Vector3(1, 1, 1));
                    ht.Add("oncompleteTarget", gameObject);
                    ht.Add("oncomplete", "onAnimationHalf");
                    ht.Add("easeType", iTween.EaseType.linear);
                    iTween.ScaleTo(ExpSprite.gameObject, ht);
                }
            }
            else
            {
                // The text is cleared when there is no target or no threshold to divide by.
                ExpPoint.text = string.Empty;
            }
        }
    }
    public void HP_MP_Update(string UpdateTime="")
    {
        if (Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
        {
            return;
        }
        Label_Lift.text = Global.mInterClient.mMainCharacter.mHp+"/"+ Global.mInterClient.mMainCharacter.mMaxHp;
        // Each slider takes current over maximum, so 250 of 1000 HP gives 0.25.
        Lift.sliderValue = (float)Global.mInterClient.mMainCharacter.mHp / (float)Global.mInterClient.mMainCharacter.mMaxHp;
        Label_Magic.text = Global.mInterClient.mMainCharacter.mMp + "/" + Global.mInterClient.mMainCharacter.mMaxMp;
        Magic.sliderValue = (float)Global.mInterClient.mMainCharacter.mMp / (float)Global.mInterClient.mMainCharacter.mMaxMp;
    }
    void onAnimationHalf()
    {
        // Stores the new threshold so the next ExpUpdate takes the same-level path.
        _DisplayGround.mExpNext = Global.mInterClient.mMainCharacter.mExperienceNext;
        ExpSprite.transform.localScale = new Vector3(0.01f, 1, 1);
        Hashtable ht = new Hashtable();
        ht.Add("time", Exppercent);
        ht.Add("scale", new Vector3(scale_x / 950, 1, 1));
        ht.Add("oncompleteTarget", gameObject);
        ht.Add("easeType", iTween.EaseType.linear);
        iTween.ScaleTo(ExpSprite.gameObject, ht);
    }
 }
