/*
 * This popup lists the gems a player can put into one socket of the equipment open in the inlay
 * panel. Init records the clicked hole and gathers matching gems from the main character's items.
 * It then subtracts gems already queued for inlay, sorts the result and lays out one cloned
 * GemToBeSeclect per gem type in a four-column grid. A cell click comes back through SelectGem,
 * which takes one gem from the count, tells the panel to fill the hole and closes the popup.
 * Closing destroys the clones.
 */
using UnityEngine;
using System.Collections.Generic;   
using System;

public class GemsPopup : MonoBehaviour
{
	public XiangQian XiangQianPanel;
	
	//the hole that the player clicked
	private BSXQHole BSXQGem;
	/// <summary>
	/// Socket type copied from the hole. Values 0 to 5 each name one attribute. Value 100 accepts
	/// any gem whose attribute the target equipment has.
	/// </summary>
	private int type;
	
	//the equipment gems the player have
	private Dictionary<int ,int> GemsTypeAndNum;
	private List<ItemPair> itemPairs;
	
	//the template of a gem
	public GemToBeSeclect origin;
	
	public UIScrollView gemParent;
	public UISprite BG;
	
	// Use this for initialization
	void Start ()
	{ 
		
	}
	
	public void Init (BSXQHole targetHole, float x, float y, bool flipX, bool flipY)
	{
		BSXQGem = targetHole;
		this.type = targetHole.type;
		this.gameObject.SetActive (true);
		this.transform.localPosition = new Vector3 (x, y, 0);
		// The order matters: sortGems reads the dictionary that FindFitGem builds, and
		// GenerateGems reads the sorted list.
		FindFitGem ();
		sortGems ();
		GenerateGems (flipX, flipY);
	}
	
	private void GenerateGems (bool flipX, bool flipY)
	{
		int count = itemPairs.Count;
		// With nothing to offer, the popup closes at once and shows a message for the socket type.
		// Types outside 0 to 5 get a general message.
		if (count == 0) {
			ClosePopup ();
			string alertMsg = string.Empty;
			switch (this.type) {
			case 0:
				alertMsg = "您没有合适的紫色生命宝石！";
				break;
			case 1:
				alertMsg = "您没有合适的橙红色物防宝石！";
				break;
			case 2:
				alertMsg = "您没有合适的绿色魔防宝石！";
				break;
			case 3:
				alertMsg = "您没有合适的红色物攻宝石！";
				break;
			case 4:
				alertMsg = "您没有合适的蓝色魔攻宝石！";
				break;
			case 5:
				alertMsg = "您没有合适的黄色道攻宝石！";
				break;
			default:
				alertMsg = "您没有与本装备基础属性相符的宝石！";
				break;
			}
			Global.Alert (alertMsg);
			return;
		}
		// Cells are 110 units wide, four to a row. Three gems give a 330x110 background, and 5 to
		// 8 gems fill two rows at 440x220. More than 8 gems add 15 units of width for the
		// scrollbar and turn scrolling on.
		if (count <= 4) {
			BG.width = 110 * count;
			BG.height = 110;
			gemParent.verticalScrollBar.gameObject.SetActive (false);
			gemParent.enabled = false;
		} else if (count <= 8) {
			BG.width = 440;
			BG.height = 220;
			gemParent.verticalScrollBar.gameObject.SetActive (false);
			gemParent.enabled = false;
		} else {
			BG.width = 440+15;
			BG.height = 220;
			gemParent.verticalScrollBar.gameObject.SetActive (true);
			gemParent.enabled = true;
			gemParent.Press (true);
		}
		for (int i = 0; i<count; i++) {
			GenerateOneGem (itemPairs [i], i);
		}
		// Flipping shifts the popup left by its width or up by its height, so it opens on the
		// other side of the anchor point. At the same time it scales up from 0.1 to full size over
		// 0.3 seconds.
		Vector3 pos = this.transform.localPosition;
		if (flipX) {
			pos.x -= BG.width;
		}
		if (flipY) {
			pos.y += BG.height;
		}
		pos = new Vector3 (pos.x, pos.y, pos.z);
		TweenPosition.Begin(this.gameObject, 0.3f, pos);
		
		this.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
		TweenScale.Begin (this.gameObject, 0.3f, Vector3.one);
	}
	
	private void sortGems ()
	{
		itemPairs = new List<ItemPair>();
		
		foreach (KeyValuePair<int,int> kv in GemsTypeAndNum) {
			itemPairs.Add(new ItemPair(kv.Key, kv.Value));
		}
		
		// ItemPair sorts by descending type ID, so types 5 and 9 come out as 9, 5.
		itemPairs.Sort();
	}
	
	private void FindFitGem ()
	{
		GemsTypeAndNum = new Dictionary<int,int>();
		InterMsg.InterItem it;
		foreach (var kv in Global.mInterClient.mMainCharacter.mItems) {
			it = kv.Value as InterMsg.InterItem;
			// Stacks of the same type are added up by mZipNum, giving one entry per type.
			if (it != null && isFit (it)) {
				if (GemsTypeAndNum.ContainsKey (it.mTypeID)) {
					GemsTypeAndNum [it.mTypeID] += it.mZipNum;
				} else {
					GemsTypeAndNum.Add (it.mTypeID, it.mZipNum);
				}
			}
		}
		MinusUsedGems ();
	}
	
	/// <summary>
	/// for now just check the type.
	/// </summary>
	private bool isFit (InterMsg.InterItem it)
	{
		// Only items in positions 0 to 49 are offered.
		if (it.mPosition < 0 || it.mPosition >= 50) {
			return false;
		}
		if (!InterMsg.InterItemDef.IsGemStone (it.mTypeID)) {
			return false;
		}
		if (it.mSubType == 0) {
			return false;
		}
		// The last decimal digit of the subtype names the attribute. Subtype 13 fits socket type
		// 3. Under type 100 it fits only if the target's mDCMax is above 0.
		if (it.mSubType % 10 == this.type) {
			return true;
		}
		if (this.type == 100) {
			switch (it.mSubType % 10) {
			case 0:
				return XiangQianPanel.XQTarget.ItemDef.mMaxHp > 0;
			case 1:
				return XiangQianPanel.XQTarget.ItemDef.mACMax > 0;
			case 2:
				return XiangQianPanel.XQTarget.ItemDef.mMACMax > 0;
			case 3:
				return XiangQianPanel.XQTarget.ItemDef.mDCMax > 0;
			case 4:
				return XiangQianPanel.XQTarget.ItemDef.mMCMax > 0;
			case 5:
				return XiangQianPanel.XQTarget.ItemDef.mSCMax > 0;
			}
		}
		return false;
	}
	
	public void SelectGem (int GemTypeID)
	{
		// Picking the gem already in the hole just closes the popup. Otherwise a gem is placed
		// only while its count is positive, and the count drops by one.
		if (GemTypeID == BSXQGem.gemID) {
			ClosePopup ();
			return;
		} else if (GemsTypeAndNum [GemTypeID] > 0) {
			GemsTypeAndNum [GemTypeID] -= 1;
			XiangQianPanel.SelectGemToHole (BSXQGem.HoleIndex, GemTypeID);
		}
		ClosePopup ();
	}
	
	public void ClosePopup ()
	{
		// Resets scrolling for the next opening, then destroys every cloned cell while keeping the
		// template if it is among the children.
		gemParent.verticalScrollBar.value = 0;
		this.gameObject.SetActive (false);
		
		foreach (Transform child in gemParent.transform) {
			if (child.gameObject.GetInstanceID () != origin.gameObject.GetInstanceID ()) {
				Destroy (child.gameObject);
			}
		}
	}
	
	private void GenerateOneGem (ItemPair itemPair, int i)
	{
		// For example, index 5 gives row 1, column 1 and is placed at (110, -110).
		int row = i / 4;
		int col = i - row * 4;
		
		GameObject ga = NGUITools.AddChild (gemParent.gameObject, origin.gameObject);
		ga.GetComponent<GemToBeSeclect> ().Init (BSXQGem.HoleIndex, itemPair.typeID, itemPair.num);
		ga.transform.localPosition = new Vector3 (col * 110, -row * 110, 0);
		ga.SetActive (true);
	}
	
	//-----------inner class------------
	private class ItemPair : IComparable
	{
		public int typeID;
		public int num;
		
		public ItemPair (int itemTypeID, int num)
		{
			this.typeID = itemTypeID;
			this.num = num;
		}

		int IComparable.CompareTo (object obj)
		{ 
			// Subtracts this type ID from the other's, which reverses the usual ascending order.
			return (obj as ItemPair).typeID - this.typeID;
		}
	}
	
	private void MinusUsedGems ()
	{
		int gemTypeID;
		// Each of the panel's four queued inlay entries removes one gem of its type, if that type
		// was found.
		for (int i = 0; i < 4; i++) {
			gemTypeID = XiangQianPanel.InlayTask [i];
			if (GemsTypeAndNum.ContainsKey (gemTypeID)) {
				GemsTypeAndNum [gemTypeID] = GemsTypeAndNum [gemTypeID] - 1;
			}
		}
	}
}
