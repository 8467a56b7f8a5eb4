/*
 * Plays a looping nine-frame effect on mParalysisEffect, using the animation that the shared
 * DisplayMap loader returns for the path in Init. Frames advance on a fixed 0.08 s clock driven
 * from Update.
 */
using UnityEngine;
using GarteRel;

public class DisplayParalysis : MonoBehaviour {
    public NetLoaderAnimation mLoader;
    private DisplayAnim ParalysisAnim;

    public tk2dSprite mParalysisEffect;
    private int ParalysisFrame = 1;

    private float Sp_time, mTick, mGap = 0.08f;

	void Start () {
        mLoader = DisplayMap.mAnimLoader;
        
        Init();
	}

   private void Init()
    {
        ParalysisAnim = null;
        ParalysisAnim = mLoader.LoadAnim("m/0/0", false);
    }
	
	// Update is called once per frame
	void Update () {
        Sp_time += Time.deltaTime / Time.timeScale;

        // Fixed-step catch-up: with Sp_time 0.25 and mTick 0, the loop runs four times (ticks 0,
        // 0.08, 0.16, 0.24). Ticks still advance while sprite data is missing, so no frame backlog
        // builds up.
        while (mTick < Sp_time)
        {
            if (ParalysisAnim != null)
            {
                tk2dSpriteCollectionData tempSpriteData = ParalysisAnim.GetGameObject();
                if (tempSpriteData != null)
                {
                    mParalysisEffect.SetSprite(tempSpriteData, ParalysisFrame);
                    ParalysisFrame++;
                    if (ParalysisFrame > 9)
                    {
                        ParalysisFrame = 1;
                    }
                }
                tempSpriteData = null;
            }
            mTick += mGap;
        }
}


}
