// Stand-in for the Unity player's loading of the panel prefabs (the bag's), lets the project's code run here.
// The bag, the depot and the treasure depots are one prefab script, Equip, in its modes; its item slots are
// copies of an item prefab whose button opens the item's tip (the portable shop's are copies of it too).
using UnityEngine;

namespace Player
{
	public static partial class PlayerScene
	{
		static void BagPrefabs()
		{
			foreach (string bag in new[] { "equippanel", "depotpanel", "bonusdepotpanel", "sellpanel" })
				AssetBundle.PrefabScripts[bag] = new[] { typeof(Equip) };
			AssetBundle.PrefabScripts["attributepanel"] = new[] { typeof(Attribute) };
			AssetBundle.PrefabScripts["portableshop"] = new[] { typeof(PortableShop) };
			AssetBundle.PrefabScripts["bonuspanel"] = new[] { typeof(TreasureDig) };
			AssetBundle.PrefabScripts["bonusitempanel"] = new[] { typeof(TreasureItem) };	// the treasure's catalogue
		}

		// the worn places (Equip.GetItemDef: weapon -4, cloth -6 ..., two for bracelets and rings)
		static readonly int[] WORN = { -4, -6, -8, -10, -11, -12, -13, -14, -16, -18, -20, -22, -24, -62 };

		// before the rule's links: the prefabs the bag makes copies of (an item's slot, the count picker)
		static void BagPrefabsOf(Component c)
		{
			// the treasure's catalogue reads the scene's UIMsgReceive (its effects' atlases, the item tip)
			TreasureItem catalogue = c as TreasureItem;
			if (catalogue != null)
				catalogue._UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
			PortableShop shop = c as PortableShop;
			if (shop != null)
				shop.Res_EquipSpr = ItemSlot();
			Equip bag = c as Equip;
			if (bag == null)
				return;
			bag.Res_EquipSpr = ItemSlot();
			bag.objResource = Resources.Load<SelectNumberPanel>("Scene/SelectNumberPanel");
		}

		// the sell dialog's item sits in it (with the scene's UIMsgReceive, as the slots get it); hidden until the code shows them: the item tip's mark, the dialogs.
		// The character panel: a slot a worn place ("Equip4" for -4)
		static void BagLinks(Component c)
		{
			Attribute role = c as Attribute;
			if (role != null && role.EquipButtons.Count == 0)
				foreach (int pos in WORN)
				{
					AttributeButton button = role.transform.Find("Equip" + -pos).GetComponent<AttributeButton>();
					button.buttonPos = pos;
					role.EquipButtons.Add(button);
				}
			PortableShop shop = c as PortableShop;
			if (shop != null)
				foreach (GameObject go in new[] { shop.mBuyPanel, shop.mBuyNumPanel, shop.mRepairPanel, shop.mRepairConfirmPanel })
					go.SetActive(false);
			Equip bag = c as Equip;
			if (bag == null)
				return;
			// the grid's corners (the first slot at -468,203 of ItemPanel, ten columns, five rows of 104): a drop outside is a discard
			float y = bag.ItemPanel.transform.localPosition.y;
			bag.LT.localPosition = new Vector3(-530f, y + 260f, 0f);
			bag.RD.localPosition = new Vector3(530f, y - 360f, 0f);
			bag.SellTarget.transform.parent = bag.SellPanel.transform;
			bag.SellTarget._UiMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
			foreach (GameObject go in new[] { bag.mItemTip.gameObject, bag.DividePanel, bag.SellPanel, bag.UpLvDepotPanel, bag.DestroyPanel,
				bag.DiscardPanel, bag.DepotTipPanel, bag.DepotBuyTip, bag.LockPanel, bag.mGrayBg })
				go.SetActive(false);
		}

		// the bag's item prefab (Equip.Res_EquipSpr): the slot's sprite script and its button, which opens the
		// item's tip (Equip.showPanel) rather than sending a message, and drags the item
		static GameObject ItemSlot()
		{
			GameObject slot = (GameObject)Resources.Load("Scene/EquipSpr");
			EquipSpr spr = slot.GetComponent<EquipSpr>();
			if (spr.EquipBt == null)
			{
				spr.EquipBt = slot.GetComponent<EquipButton>();
				spr.EquipBt.isSend = false;
				// held, it is dragged (its own UIDragObject moves it) and dropped on another place (Equip.DragHandler)
				spr.EquipBt.isDrag = true;
				spr.EquipBt.DargMessage = "DragHandler";
				spr.EquipBt.DragTarget = slot.AddComponent<UIDragObject>();
				spr.EquipBt.DragTarget.target = slot.transform;
				spr.EquipBt.DragTarget.Karl_iSDiy = true;
			}
			return slot;
		}
	}
}
