/*
 * Drives one equipment slot widget every frame. It spins a loading indicator while StartLoading is
 * set and no texture has arrived. It shows the glow sprite named by EffectColor only while
 * OpenEffect, an atlas and a non-empty color are all present, and it re-inits the star display
 * from Item. Clicks go to mTarget by SendMessage, and which message is sent depends on whether Pos
 * was assigned.
 */
using UnityEngine;
using InterMsg;

public class XQZhuangBei : MonoBehaviour
{
	public EquipStar equipStar;
	public UISprite mState;
	public UISprite ItemEffect; 
	public UITexture EquipTex; 
	public string EffectColor = string.Empty;
	public UILabel mName;
	public UILabel UpgradeCount;
	public GameObject Loading;
	public GameObject mTarget; 
	public bool StartLoading;
	public bool OpenEffect; 
	private float mSpeed = 0.25f;
	private float mItemEffectTime;
	private float LoadingTime;
	
    public InterItem Item;
	public InterItemDef ItemDef;
	/// <summary>
	/// int.MaxValue means no position was assigned, so OnClick sends EquipLogoClick instead of
	/// Equip_Click.
	/// </summary>
	public int Pos = int.MaxValue; 
	
	// Use this for initialization
	void Start()
	{
		UpgradeCount.transform.localPosition = new Vector3(-52f, 41f, 0f);
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Loading != null && !EquipTex.gameObject.activeSelf)
		{
			Loading.SetActive(false);
		}
		
		if (Loading != null)
		{
			if (StartLoading && EquipTex.mainTexture == null)
			{
				// Dividing by timeScale counts unscaled time, so the spin keeps its pace when
				// gameplay is slowed.
				LoadingTime += Time.deltaTime/Time.timeScale;
				
				if (LoadingTime >= 0.01f)
				{
					if (!Loading.activeSelf)
					{
						Loading.SetActive(true);
					}
					LoadingTime = 0f;
					Loading.transform.Rotate(new Vector3(0f, 0f, -8f));
				}
			}
			else if (Loading.activeSelf)
			{
				Loading.SetActive(false);
			}
		}
		
		// The hide check below is the exact negation of this condition, so each frame either keeps
		// the glow active or deactivates it.
		if (OpenEffect && ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty)
		{	
			if (!ItemEffect.gameObject.activeSelf)
			{
				ItemEffect.gameObject.SetActive(true);
			}
			
			mItemEffectTime += Time.deltaTime/Time.timeScale;
			if (mItemEffectTime >= mSpeed)
			{
				mItemEffectTime = 0f;
				ItemEffect.spriteName = EffectColor;
				
				if (ItemEffect.color.a < 98f || ItemEffect.color.a > 102f)
				{
					ItemEffect.color = new Color(1f, 1f, 1f, 1f);
				}
			}
		}
		
		if (!OpenEffect || ItemEffect == null || ItemEffect.atlas == null || EffectColor == string.Empty)
		{
			if (ItemEffect != null && ItemEffect.gameObject.activeSelf)
			{
				ItemEffect.gameObject.SetActive(false);
			}
		}
		
		if (equipStar != null)
		{
			equipStar.Init(Item);
		}
	}
	
	public void EquipClick()
	{	
		// This sends Equip_Click even when Pos is unset, and unlike OnClick it uses the default
		// option that requires a receiver.
		mTarget.SendMessage("Equip_Click", this);
	}
	
	// NGUI 点击: 装备格子选中装备, 没有位置的是标志格
	private void OnClick()
	{
		if (mTarget != null)
		{
			if (Pos != int.MaxValue)
				mTarget.SendMessage("Equip_Click", this, SendMessageOptions.DontRequireReceiver);
			else
				mTarget.SendMessage("EquipLogoClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	// 音效
	public void PlaySound()
	{
		Global.OpenCloseSound();
	}
}
