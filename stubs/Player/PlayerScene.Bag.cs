// Stand-in for the Unity player's loading of the panel prefabs (the bag's), lets the project's code run here.
// The bag, the depot and the treasure depots are one prefab script, Equip, in its modes; its item slots are
// copies of an item prefab whose button opens the item's tip.
using UnityEngine;

namespace Player
{
	public static partial class PlayerScene
	{
		static void BagPrefabs()
		{
			foreach (string bag in new[] { "equippanel", "depotpanel", "bonusdepotpanel", "bonusitempanel" })
				AssetBundle.PrefabScripts[bag] = new[] { typeof(Equip) };
		}

		// before the rule's links: the prefabs the bag makes copies of (an item's slot, the count picker)
		static void BagPrefabsOf(Component c)
		{
			Equip bag = c as Equip;
			if (bag == null)
				return;
			bag.Res_EquipSpr = ItemSlot();
			bag.objResource = Resources.Load<SelectNumberPanel>("Scene/SelectNumberPanel");
		}

		// the sell dialog's item sits in it; hidden until the code shows them: the item tip's mark, the dialogs
		static void BagLinks(Component c)
		{
			Equip bag = c as Equip;
			if (bag == null)
				return;
			bag.SellTarget.transform.parent = bag.SellPanel.transform;
			foreach (GameObject go in new[] { bag.mItemTip.gameObject, bag.DividePanel, bag.SellPanel, bag.UpLvDepotPanel, bag.DestroyPanel,
				bag.DiscardPanel, bag.DepotTipPanel, bag.DepotBuyTip, bag.LockPanel, bag.mGrayBg })
				go.SetActive(false);
		}

		// the bag's item prefab (Equip.Res_EquipSpr): the slot's sprite script and its button, which opens the
		// item's tip (Equip.showPanel) rather than sending a message
		static GameObject ItemSlot()
		{
			GameObject slot = (GameObject)Resources.Load("Scene/EquipSpr");
			EquipSpr spr = slot.GetComponent<EquipSpr>();
			if (spr.EquipBt == null)
			{
				spr.EquipBt = slot.GetComponent<EquipButton>();
				spr.EquipBt.isSend = false;
			}
			return slot;
		}
	}
}
