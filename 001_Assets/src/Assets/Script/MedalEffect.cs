/*
 * Plays a sprite animation of 13 frames once, then deactivates its own GameObject. PlayEffect
 * restarts it, and enabling the object calls PlayEffect as well.
 */
using UnityEngine;

public class MedalEffect : MonoBehaviour {

    //  物品效果
    public UISprite mMedalSprite;

    //  勋章特效帧
    private int mMedalFrame = 0;
    private float mMedalTime = 0;
    public float mUpdateTime = 0.02f;

    private int[,] mMedalEffectOffset = {
       {10,12},{4,1},{2,0},{4,4},{8,7},
                    {1,1},{2,2},{1,2},{0,2},{2,1},
                    {10,1},{39,17},{50,47}//第13帧最后一帧
        };

    //  激活时播放效果
    private void OnEnable()
    {
        PlayEffect();
    }

    public void PlayEffect()
    {
        mMedalFrame = 0;
        mMedalTime = mUpdateTime;
        mMedalSprite.spriteName = "0000";
        this.gameObject.SetActive(true);
    }
    //  计算能量法阵的帧  jump frame
    private void Update()
    {
        // Dividing by timeScale cancels the time scale. Frames 0 to 12 use the names "0000"
        // through "00012".
        mMedalTime += Time.deltaTime / Time.timeScale;
        if (mMedalTime > mUpdateTime)
        {
            mMedalTime = 0;
            mMedalSprite.spriteName = "000" + mMedalFrame;
            mMedalFrame++;
            if (mMedalFrame > 12)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
