/*
 * Drives one equipment slot in the UI every frame. It spins the Loading indicator while
 * StartLoading is set and no texture has arrived. It shows the ItemEffect sprite only while
 * OpenEffect, an atlas and EffectColor are all present. It refreshes the stars from Item. A click
 * forwards this slot to mTarget.
 */
using UnityEngine;


public class QHZhuangBei : MonoBehaviour
{
    public EquipStar equipStar;
    public UILabel UpgradeCount;
    public UITexture EquipTex;
    public UISprite NoEquipTex;
    public UISprite ItemEffect;
    public string EffectColor = string.Empty;
    public GameObject Loading;

    public GameObject mTarget;
    public InterMsg.InterItem Item;
    public bool StartLoading;		// 开始动画
    public bool OpenEffect;
    private float mItemEffectTime;
    private float mSpeed = 0.25f;

    public int Pos;
    private float LoadingTime;
	
    void Start()
    {

        UpgradeCount.transform.localPosition = new Vector3(42, 41);
    }

    void Update()
    {
        if (Loading != null)
        {
            if (!EquipTex.gameObject.activeSelf)
            {
                Loading.SetActive(false);
            }
        }
		
        if (Loading != null)
        {
            if (StartLoading && null == EquipTex.mainTexture)
            {
                // Dividing by timeScale undoes game-time scaling. For example, deltaTime 0.005 at
                // timeScale 0.5 adds 0.01, which is enough for one spinner step.
                LoadingTime += Time.deltaTime / Time.timeScale;
                if (LoadingTime >= 0.01f)
                {
                    if (!Loading.activeSelf)
                        Loading.SetActive(true);
					
                    LoadingTime = 0;
                    // Turns the loader by 8 degrees about z after resetting the timer, so steps
                    // stay at least 0.01 seconds apart.
                    Loading.transform.Rotate(new Vector3(0, 0, -8));
                }
            }
            else
            {
                if (Loading.activeSelf == true)
                    Loading.SetActive(false);
            }
		
        }
        if (OpenEffect && ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty)
        {
            if(!ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(true);
            }            
            mItemEffectTime += Time.deltaTime / Time.timeScale;
            if (mItemEffectTime >= mSpeed)
            {
                mItemEffectTime = 0;
                ItemEffect.spriteName = EffectColor;
                if (ItemEffect.color.a < 98 || ItemEffect.color.a > 102)
                {
                    ItemEffect.color = Color.white;
                }
            }        	     
        }
        // This is the exact inverse of the show condition above, so the effect is hidden whenever
        // any requirement fails.
        if (!OpenEffect || ItemEffect == null || ItemEffect.atlas == null || EffectColor == string.Empty)
        {
            if (ItemEffect != null && ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(false);
            }
        }

        if (equipStar != null)
        {
            // Runs every frame with the current Item, so the stars follow whichever item is
            // assigned.
            equipStar.Init(this.Item);
        }
 
    }
    public void EquipClick()
    {
        // Passes this component itself, so the receiver gets the whole slot, including Item and
        // Pos.
        mTarget.SendMessage("Equip_Click", this);
    }

    public void PlaySound()
    {
        Global.OpenCloseSound();
    }
	
}
