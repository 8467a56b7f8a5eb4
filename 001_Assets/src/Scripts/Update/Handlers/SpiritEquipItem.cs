/*
 * Drives one equipment slot of the spirit panel: it shows exactly one of an empty marker, a
 * spinning load circle or a texture, animates a selection frame, the load circle and a quality
 * glow each frame, and forwards clicks to the owning Spirit panel. SetSpiritPanel must be called
 * before clicks reach anything, and NoEquip breaks that link again. SetInterItem stores the item
 * and picks a glow sprite from its quality and the matching DisplayMap flag, after which
 * PlayItemEffect shows or hides the glow on every frame according to that choice.
 */
using UnityEngine;
using System.Collections.Generic;

using InterMsg;
using GarteRel;

public class SpiritEquipItem : MonoBehaviour
{
    public EquipStar equipStar;
    public List<UISprite> mItemSprite = new List<UISprite>();   
	public UISprite ItemEffect;
	public UITexture equipImage;
	public UISprite particleSelected;               //选中装备之后边框闪烁效果
	public GameObject loadCircle;
	public GameObject empty;
	
	/// <summary>
	/// Passed unchanged to Spirit.OnEquipItemClick on each click so the panel can tell the slots
	/// apart.
	/// </summary>
	[HideInInspector]
	public int equipIdentifier;	
	private bool OpenEffect = false;
    private int mEffectID;            //纹理动画id
    private float mItemEffectTime;     //计时
	
	private float mTime;
	private float loadingTime;                //加载装备进度计时
	
	private Spirit spiritPanel;
    private InterMsg.InterItem it = null;
    private string EffectColor = string.Empty;
    private float mSpeed = 0.25f;
	
	int ShinePicState = 1;                        //当前纹理状态（选中时出现，4个状态逆序更替）
	
	
	public void SetSpiritPanel(Spirit spiritPanel)
	{
		this.spiritPanel = spiritPanel;
	}

    public void SetInterItem(InterMsg.InterItem it)
    {
        this.it = it;

        // SetItemEffect reads it.mTypeID, so the item passed here must not be null.
        SetItemEffect();
    }

	void Start()
	{
		InitItemAtlas();
		
		// The click handler is registered in Start, so clicks before this object's first frame are
		// not handled.
		UIEventListener.Get(gameObject).onClick = OnEquipClick;
	}
   
    void Update()
    {
		//闪烁显示当前物品框
		PlaySelectSprite();
		//装备圆圈动画效果		
		PlayLoadingSprite();
		PlayItemEffect();

        // Init is called on every frame with the current item, which stays null until SetInterItem
        // runs.
        if (equipStar != null)
        {
            equipStar.Init(this.it);
        }
    }	
    
	//初始化图集
    private void InitItemAtlas()
    {
        foreach (UISprite spr in mItemSprite)
        {
            if (spr != null)
            {
                spr.atlas = Global.ItemAtlas;
            }
        }

        if (ItemEffect != null)
        {
            ItemEffect.gameObject.SetActive(false);
            ItemEffect.atlas = Global.mUIReceive.GetComponent<UIMsgReceive>().Res_ItemEffect;
        }
    }
	
	//播放选中的动态点点点
	private void PlaySelectSprite()
	{
		if(!particleSelected.gameObject.activeSelf){
			return;
		}
		
		// Time.deltaTime is already scaled by timeScale, so dividing by it gives unscaled time,
		// and the frame steps once per 0.2 real seconds at any game speed.
		mTime += Time.deltaTime/Time.timeScale;
		if(mTime >= 0.2f)
		{
		  mTime = 0;
		  // The state runs 1, 2, 3, 4 and then wraps to 1, giving sprite names 0001 to 0004; for
		  // example, state 4 becomes 5, resets to 1 and shows 0001.
		  ShinePicState += 1;
		  if(ShinePicState > 4)
		  {
			ShinePicState = 1;	
		  }
		
		  if(particleSelected != null)
		  {
			particleSelected.spriteName = "000"+ShinePicState;
		  }
		}
	}
	
	//物品箱子加载进度动作
	private void PlayLoadingSprite()
	{
		if(!loadCircle.activeSelf){
			return;
		}
		
		loadingTime += Time.deltaTime;
		// At most one 8° step runs per frame, so the spin speed follows the frame rate: at 60 fps
		// the circle turns about 480° per second, clockwise because the z step is negative.
		if(loadingTime >= 0.01f)
		{
			loadingTime = 0;	
			loadCircle.transform.Rotate(new Vector3(0,0,-8));
		}		
	}
	
	
	//道具紫光效果更换相对应的纹理动画
	private void PlayItemEffect(){
		//邪光序列帧
        if (OpenEffect && ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty)
        {			
            if (ItemEffect.gameObject.activeSelf == false)
                ItemEffect.gameObject.SetActive(true);
			
            mItemEffectTime += Time.deltaTime/Time.timeScale;//整个游戏加速,计时跟随加速
            if (mItemEffectTime >= mSpeed)
            {
                mItemEffectTime = 0;
                ItemEffect.spriteName = EffectColor;
                if (ItemEffect.color.a < 98f || ItemEffect.color.a > 102f)
                    ItemEffect.color = Color.white;
            }
        }
        // This is the exact negation of the condition above, so on each frame the glow is either
        // kept running or switched off.
        if (!OpenEffect || ItemEffect == null || ItemEffect.atlas == null || EffectColor == string.Empty)
        {
            if (ItemEffect != null && ItemEffect.gameObject.activeSelf == true)
				ItemEffect.gameObject.SetActive(false);                
        }
    }
	
    void OnClickTest(GameObject obj)
    {
        Debug.Log("click test");
    }
   
   /// <summary>
   /// Clearing spiritPanel makes later clicks do nothing, and OpenEffect false lets the next Update
   /// hide the glow.
   /// </summary>
   public void NoEquip()
   {
		spiritPanel = null;
	   
		OpenEffect = false;
		loadCircle.SetActive(false);
		equipImage.gameObject.SetActive(false);
		empty.SetActive(true);	   
   }

   /// <summary>
   /// This, NoEquip and ShowEquipImage each leave exactly one of the load circle, the image and the
   /// empty marker active.
   /// </summary>
   public void LoadingImage()
   {
		loadCircle.SetActive(true);
		equipImage.gameObject.SetActive(false);
		empty.SetActive(false);	   
   }
    
   public void ShowEquipImage(Material mat, Texture2D tex)
   {	   
		equipImage.material = mat;
		equipImage.mainTexture = tex;

		equipImage.gameObject.SetActive(true);
		loadCircle.SetActive(false);
		empty.SetActive(false);	   
    }

    void OnEquipClick(GameObject obj)
    {
        if (spiritPanel != null)
        {
            spiritPanel.OnEquipItemClick(equipIdentifier,gameObject);
        }
    }

    private void SetItemEffect()
    {
        
        OpenEffect = true;
        mEffectID = Random.Range(0, 4);

        //还是有讲究的,确保邪光道具展示效果正常
        InterItemDef idef = Global.mInterClient.mItemDesp2[it.mTypeID];
        int quality = idef.mQuality;        

        // Each quality maps to the next colour up, and only when that colour's DisplayMap flag is
        // set. For example, quality 3 gives "Yellow" if mGoldenEffectFlag is on and an empty name
        // otherwise; an empty name keeps OpenEffect true, but PlayItemEffect then hides the glow.
        // Any other quality disables the effect and leaves EffectColor as it was.
        switch (quality)
        {
            case 1://白色
                if(DisplayMap.mBlueEffectFlag)
                    EffectColor = "Blue";
                else
                    EffectColor = string.Empty;
                break;
            case 2://蓝色
                if(DisplayMap.mPurpleEffectFlag)
                    EffectColor = "Purple";
                else
                    EffectColor = string.Empty;
                break;
            case 3://紫色
                if(DisplayMap.mGoldenEffectFlag)
                    EffectColor = "Yellow"; 
                else
                    EffectColor = string.Empty;
                break;
            case 4://金色
                if(DisplayMap.mOrangeEffectFlag)
                    EffectColor = "Orange";
                else
                    EffectColor = string.Empty;
                break;
            case 5://橙色
                if(DisplayMap.mRedEffectFlag)
                    EffectColor = "Red";
                else
                    EffectColor = string.Empty;
                break;
            default:
                OpenEffect = false;
                break;

        }
    }

}
