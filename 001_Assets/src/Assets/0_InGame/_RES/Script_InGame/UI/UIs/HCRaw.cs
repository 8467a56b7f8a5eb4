/*
 * One cell of the charm panel: BoLi fills its label, bonus, type ID and bag slot, and a click
 * forwards the cell to its target's Luck_Click by SendMessage. SetTarget must run before
 * SetEffect, because SetEffect reads the atlas from the UIMsgReceive that SetTarget caches.
 * SetEffect picks a glow sprite by quality, gated by the DisplayMap flags, and changes nothing
 * when the definition is missing.
 */
using UnityEngine;
using InterMsg;
using Engine;
using Engine.Utility;

public class HCRaw : MonoBehaviour
{
	public UITexture ItemTex;//物品贴图
	public UILabel Num;
	public GameObject mTarget;
	public int Type = 0;
	public int Index = 0;
	
	private UIMsgReceive _UIMsgReceive;
	public InterItem mInterItem;
	public int mTypeID;
	/// <summary>
	/// Bag slot sent for this charm.
	/// </summary>
	public int mLuckPos;
	public int AddSuccess;
	public UISprite ItemEffect;
	
	public void SetTarget(GameObject Target)
	{
		this.mTarget = Target;
		_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
	}
	
	public void SetItemTexture(Texture t)
	{
		ItemTex.mainTexture = t;
	}
	
	public void ClearItemTexture()
	{
		ItemTex.mainTexture = null;
	}

	
	public void Clear()
	{
		// Resets only the data fields, not the label or texture; mLuckPos becomes 0 here, while
		// BoLi uses int.MaxValue for no slot.
		mInterItem = null;
		mTypeID = 0;
		mLuckPos = 0;
		AddSuccess = 0;
	}
	
	void OnClick()
	{
		// DontRequireReceiver keeps a target without Luck_Click from raising an error.
		if (mTarget != null)
			mTarget.SendMessage("Luck_Click", this, SendMessageOptions.DontRequireReceiver);
	}
	
	public void SetEffect(int TypeID)
	{
		lock( Global.mInterClient.mItemDesp2 ) {
			if (Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
			{
				switch (Global.mInterClient.mItemDesp2[TypeID].mQuality)
				{
				case 1:
					ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
					
					if (DisplayMap.mBlueEffectFlag) {
						ItemEffect.spriteName = "Blue";
					} else {
						ItemEffect.spriteName = "";
					}
					
					break;
				case 2:
					ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
					if (DisplayMap.mPurpleEffectFlag) {
						ItemEffect.spriteName = "Purple";
					} else {
						ItemEffect.spriteName = "";
					}
					
					break;
				case 3:
					
					ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
					if (DisplayMap.mGoldenEffectFlag) {
						ItemEffect.spriteName = "Yellow";
					} else {
						ItemEffect.spriteName = "";
					}
					break;
				case 4:
					ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
					if (DisplayMap.mOrangeEffectFlag) {
						ItemEffect.spriteName = "Orange";
					} else {
						ItemEffect.spriteName = "";
					}
					break;
				case 5:
					ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
					if (DisplayMap.mRedEffectFlag) {
						ItemEffect.spriteName = "Red";
					} else {
						ItemEffect.spriteName = "";
					}
					break;
				default:
					ItemEffect.spriteName = string.Empty;
					ItemEffect.atlas = null;
					break;
				}
			}
		}
	}
	
}
