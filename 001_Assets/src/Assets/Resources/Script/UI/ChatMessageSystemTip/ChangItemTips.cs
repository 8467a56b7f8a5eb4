/*
 * Offers to equip a newly obtained item, then equips it automatically after a countdown.
 * AddChangItemTip takes the bag position and type ID from a message, creates an item slot, and
 * finds the matching item among the main character's items. It then fills name, power, quality
 * colour and icon from the item definition table. If the definition is missing, it requests it,
 * and the UpdataInterDef coroutine retries RefreshItemDef every 0.5 s until it appears.
 * ChangeItem_Click, by click or when the countdown ends, uses the item and CloseChange sends the
 * close message and clears the shared chat state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using InterMsg;

public class ChangItemTips : MonoBehaviour {
	public Shader Item_Shader;
	public UISprite XuanZhong;
	public UILabel ZHANDOULI;
	public UILabel NAME;
	public UILabel TIME;
	public GameObject ItemPrefab;
	
	public UIMsgReceive _UIMsgReceive;
	
	public int position;
	public int typeID;

	/// <summary>
	/// Materials are cached per icon ID string, so each icon gets one Material that later slots
	/// reuse.
	/// </summary>
	private Dictionary<string,Material> ItemMat = new Dictionary<string, Material>();
	
	/// <summary>
	/// The inventory item being offered; it is null until found and again after CloseChange, and
	/// Item_Click opens the item tip only when it is set.
	/// </summary>
	private InterItem It;
	
	private bool StartCountTime = false;
	
	private SevenDayItem Items;
	
	private float cTime = 0;
	
	private int TimeCount = 0;
	// Use this for initialization
	void Start () {
		XuanZhong.atlas = Global.ItemAtlas;
		// This static flag stays set while the tip is open, and CloseChange clears it.
		ChatMessage.isChangItem = true;
	}
	void FixedUpdate(){
		UpdateEquipTip();
	}
	private void UpdateEquipTip(){
		if(StartCountTime == false){
			return;
		}
		// Real seconds build up here, and the tick below runs only after a full second.
		cTime += Time.deltaTime / Time.timeScale;
		if(cTime < 1){
			return;
		}
		cTime = 0;
		// The ticks show 4, 3, 2, 1, 0 after seconds one to five, and the sixth tick equips, about
		// six seconds after the start.
		TimeCount ++;
		if(TimeCount == 6){
			TIME.text = string.Empty;
			StartCountTime = false;
			ChangeItem_Click();
		}else{
			int DaoJiShi = 5 - TimeCount;
			TIME.text = "[00ff00]" + DaoJiShi + "[-] 秒后自动装备";
		}
	}	

	
	public void AddChangItemTip(object msg){
		// The message's param carries the bag position, and msgDirection carries the item type ID.
		position = (int)((GarteRel.Msgparam)msg).param;
		typeID = ((GarteRel.Msgparam)msg).msgDirection;
		
		GameObject a = (GameObject)Instantiate(ItemPrefab);
		a.transform.parent = gameObject.transform;
		a.transform.localScale = Vector3.one;
		a.transform.localPosition = new Vector3(-185,0,-1);
		SevenDayItem s_SevenDayItem = a.GetComponent<SevenDayItem>();
		s_SevenDayItem.init(gameObject);
		s_SevenDayItem.SetTypeID((int)typeID);
		
		lock (Global.mInterClient.mMainCharacter.mItems)
		{	
			foreach (var thisItemID in Global.mInterClient.mMainCharacter.mItems.Values) 
			{
				InterItem chItem = thisItemID as InterItem;
				// The first item matching both type ID and bag position is the one offered.
				if(chItem.mTypeID == typeID && chItem.mPosition == position){
					It = chItem;
					break;
				}
			}
		}
		// The countdown starts even when no item matched or no definition is loaded yet.
		StartCountTime = true;
		bool HASDEFINITION = false;
		lock (Global.mInterClient.mItemDesp2)
		{
			if (Global.mInterClient.mItemDesp2.ContainsKey( (int)typeID ))
			{
				HASDEFINITION = true;
				s_SevenDayItem.Pos = (int)typeID;
				Items = s_SevenDayItem;
				Items.SetTypeID((int)typeID);
				
				Texture2D tex = new Texture2D(4, 4,Global.TextureFormatMode,false);
				NAME.text = Global.mInterClient.mItemDesp2[ (int)typeID].mName;
				// Here power comes from EquipUtil on the found item, while RefreshItemDef uses the
				// definition's mComatEffectiveness.
				ZHANDOULI.text = "+" + EquipUtil.GetMaxPower(It);
				
				byte[] data;
				string strIconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[(int)typeID].mIconID);
				s_SevenDayItem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				s_SevenDayItem.OpenEffect = true;
				s_SevenDayItem.StartLoading = true;
				int mQuality = Global.mInterClient.mItemDesp2[(int)typeID].mQuality;
				s_SevenDayItem.EffectColor = EquipUtil.GetEffectColor( mQuality);
				NAME.color = EquipUtil.GetEffectLabelColor( mQuality);
				// Qualities with an empty effect colour turn the slot effect off.
				if (s_SevenDayItem.EffectColor.Equals(string.Empty))
				{
					s_SevenDayItem.OpenEffect = false;
				}
				string url = "data/i/" + strIconID + ".png";
				data = Global.netload.LoadData(url, (int)Global.ELocalFileType.elft_ItemType);
				if(data != null)
				{
					tex = Global.byte2texture(data);
					if(tex != null)
					{
						
						// When a cached material exists, the newly decoded texture is not used.
						if (ItemMat.ContainsKey(strIconID))
							s_SevenDayItem.ItemTex.material = ItemMat[strIconID];
						else
						{
							Material mat = new Material(Item_Shader);
							mat.mainTexture = tex;
							s_SevenDayItem.ItemTex.material = mat;
							ItemMat[strIconID] = mat;
						}
						
						tex = null;
					}
					data = null;
				}
				
			}
			
			if(!HASDEFINITION)
			{
				// Requests the missing definition and polls for it every 0.5 s through
				// UpdataInterDef.
				Global.mInterClient.GetItemDesp((int)typeID, string.Empty);
				Dictionary<string,object> param = new Dictionary<string, object>() ;
				param.Add("typeid",(int)typeID);
				param.Add("mItem",s_SevenDayItem);
				this.StartCoroutine("UpdataInterDef",param);
			}
		}
	}
	/// <summary>
	/// Reapplies the icon when the delivered url equals the current slot's icon url; it indexes
	/// mItemDesp2 with Items.Pos, so Items must be set and its definition present.
	/// </summary>
	public void Update_RoleIcon( string url)
	{
		byte[] RoleData;
		Texture2D tex = new Texture2D(4, 4,Global.TextureFormatMode, false);
		string strIconID;
		lock (Global.mInterClient.mItemDesp2)
		{	
			InterItemDef itDef = Global.mInterClient.mItemDesp2[Items.Pos];
			strIconID = ToolsID2String.tran(itDef.mIconID);
			string new_url = "data/i/" + strIconID + ".png";
			if(url == new_url)
			{
				
				
				RoleData = Global.netload.LoadData(new_url, (int)Global.ELocalFileType.elft_ItemType);
				if(RoleData != null)
				{
					
					tex = Global.byte2texture(RoleData);
					if(tex != null)
					{
						if (ItemMat.ContainsKey(strIconID))
							Items.ItemTex.material = ItemMat[strIconID];
						else
						{
							Material mat = new Material(Item_Shader);
							mat.mainTexture = tex;
							Items.ItemTex.material = mat;
							ItemMat[strIconID] = mat;
						}

						tex = null;
					}
					RoleData = null;
				}
				
			}
		}

	}
	IEnumerator UpdataInterDef(object param){
		// The wait uses scaled time, unlike the countdown.
		yield return new WaitForSeconds(0.5f);
		RefreshItemDef(param);
	}
	
	private void RefreshItemDef(object tmp){
		Dictionary<string,object> param = (Dictionary<string,object>)tmp;
		int typeid = (int)param["typeid"];
		SevenDayItem mItem = (SevenDayItem)param["mItem"];
		bool HASDEFINITION = false;
		lock (Global.mInterClient.mItemDesp2)
		{
			if (Global.mInterClient.mItemDesp2.ContainsKey((int) typeid)) 
			{	
				HASDEFINITION = true;
				mItem.Pos = (int)typeid;
				mItem.SetTypeID((int)typeid);
				Items = mItem;
				Texture2D tex = new Texture2D(4, 4,Global.TextureFormatMode,false);
				NAME.text = Global.mInterClient.mItemDesp2[(int)typeid].mName;
				ZHANDOULI.text = "+" + Global.mInterClient.mItemDesp2[(int)typeid].mComatEffectiveness;
				
				byte[] data;
				string strIconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[(int)typeid].mIconID);
				mItem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				mItem.OpenEffect = true;
				mItem.StartLoading = true;
				int mQuality = Global.mInterClient.mItemDesp2[(int)typeid].mQuality;
				NAME.color = EquipUtil.GetEffectLabelColor(mQuality);
				mItem.EffectColor = EquipUtil.GetEffectColor(mQuality);
				if (mItem.EffectColor.Equals(string.Empty))
				{
					mItem.OpenEffect = false;
				}
				string url = "data/i/" + strIconID + ".png";
				data = Global.netload.LoadData(url, (int)Global.ELocalFileType.elft_ItemType);
				if(data != null)
				{
					tex = Global.byte2texture(data);
					if(tex != null)
					{
						
						if (ItemMat.ContainsKey(strIconID))
							mItem.ItemTex.material = ItemMat[strIconID];
						else
						{
							Material mat = new Material(Item_Shader);
							mat.mainTexture = tex;
							mItem.ItemTex.material = mat;
							ItemMat[strIconID] = mat;
						}
						
						tex = null;
					}
					data = null;
				}
			}
			// Each failed check starts a new coroutine with a fresh parameter dictionary, so
			// retries continue every 0.5 s until the definition arrives.
			if(!HASDEFINITION)
			{
				param = new Dictionary<string,object>();
				param.Add("typeid",(int)typeid);
				param.Add("mItem",mItem);
				this.StartCoroutine("UpdataInterDef",param);
			}
		}
	}
	
	
	
	public void Item_Click(GameObject obj){
		SevenDayItem mItem = obj.GetComponent<SevenDayItem>();
		
		if ( It != null)
		{
			_UIMsgReceive.itemTipPanel.Init(It, 0, string.Empty, true, true);
		}
		// Points the shared item tip at the selection marker and shows it.
		_UIMsgReceive.itemTipPanel.mTargetTip = XuanZhong.gameObject;
		XuanZhong.gameObject.SetActive(true);
	}
	
	
	
	
	public void ChangeItem_Click(){
		// Uses one unit of the item at the stored bag position and type ID, then closes the tip.
		Global.mInterClient.BagUseItem(position,(int)typeID,1);
		CloseChange();
	}
	
	
	
	public void Close(){
		CloseChange();
		// After closing, asks the chat message to show its item change panel again.
		_UIMsgReceive._ChatMessage.ShowItemChangePanel();
	}
	
	public void CloseChange(bool gc_clean = true)
	{
		GarteRel.Msgparam msg = new GarteRel.Msgparam();
		msg.msgType = (int)Global.EMessageType.EMT_CloseChangItemTip;
		msg.param = gc_clean;
		Global.mUIReceive.SendMessage("uiToui", msg);
		
		// Removes this bag position's entry from the chat's ItemList.
		if (_UIMsgReceive._ChatMessage.ItemList.ContainsKey(position))
		{
			_UIMsgReceive._ChatMessage.ItemList.Remove(position);
		}
		
		ChatMessage.isChangItem = false;
		It = null;
	}
	
	public void ButtonSound()
	{
		Global.OpenCloseSound();
	}
}
