/*
 * Plays a nine-frame death effect over a DisplayObjectPlayer, taking sprite frames 1 to 9 from the
 * animation loader cached in DisplayMap.mMonsterDieAnimLoader and stepping one frame every 0.075
 * seconds of real time. It follows the target at a fixed offset and destroys its own GameObject
 * after the last frame, or as soon as the target is gone, inactive, or its mState is not 7.
 */
using UnityEngine;

public class DisplayDieEffect : MonoBehaviour {

    public DisplayObjectPlayer mTarget;

    public tk2dSprite mEffect;

    private GarteRel.DisplayAnim mAnim;

    //死亡特效帧数
    private int DieEffectFrame = 1;

    // 过去的时间总数
    private float Sp_time = 0;

    // 当前时间点
    private float mTick = 0; //这是动态时间

    // 每两帧之间的间隔
    private float mGap = 0.075f; //这是动态时间

	void Start () {
        mAnim = DisplayMap.mMonsterDieAnimLoader;

        Init();
        mTarget.mTextName.text = string.Empty;
        mTarget.Clothing_sprite.gameObject.SetActive(false);
	}

    private void Init()
    {
        if (mAnim == null)
        {
            DisplayMap.mMonsterDieAnimLoader = DisplayMap.mAnimLoader.LoadAnim("e/10001/1", false);
        }
    }
	
	// Update is called once per frame
	void Update () {

        //获取过去时间
        Sp_time += Time.deltaTime / Time.timeScale;
        // Catch-up loop where each pass shows at most one frame; a 0.2 s frame runs passes at
        // mTick 0, 0.075 and 0.15, so it advances three frames at once.
        while (mTick < Sp_time)
        {
            if (mAnim != null && DieEffectFrame < 10)
            {
                tk2dSpriteCollectionData SpriteData = mAnim.GetGameObject();

                if (SpriteData != null)
                {
                    mEffect.SetSprite(SpriteData, DieEffectFrame.ToString());
                    if (mTarget)
                    {
                        transform.localPosition = new Vector3(mTarget.transform.localPosition.x + 26,
                            mTarget.transform.localPosition.y + 25, mTarget.transform.localPosition.z - 1);
                    }

                    DieEffectFrame++;
                    if (DieEffectFrame > 9)
                    {
                       DestroyTheEnd();  
                    }
                }
                SpriteData = null;
            }
            //累计时间
            mTick += mGap;
        }

        if (mTarget == null || !mTarget.gameObject.activeSelf || mTarget.mState != 7)
        {
            DestroyTheEnd();
        }
	}

    private void DestroyTheEnd()
    {
        Destroy(this.gameObject);
    }
}
