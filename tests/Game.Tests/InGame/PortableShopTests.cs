using InterMsg;
using Xunit;

namespace Game.Tests.InGame
{
	// The portable shop (随身商店) from the bag, without an npc (stubs/Player/runs/wing.txt): its buy page asks
	// the 元宝 shop (VcoinShopList flags 1, answered "bagshop") and buys from it for 元宝; its repair mends the
	// worn equipment for gold.
	[Collection("InterClientEvent")]
	public class PortableShopTests : InGameTest
	{
		const string BAG = "UI/Camera/Center/BGController/equippanel(Clone)";
		const string SHOP = "UI/Camera/Center/BGController/portableshop(Clone)";
		const string GOODS = SHOP + "/mBuyItemPanel/Res_BuyItem(Clone)";

		void OpenShop()
		{
			EnterGame();
			Type("click " + GAME_CON + "ShortcutBar/Items/Equip");
			Until(() => Shown(BAG + "/ItemPanel/Item0"), "the bag");
			Type("send " + BAG + " openPortableShop");
			Until(() => Shown(SHOP + "/mItemPanel/Item0"), "the portable shop");
		}

		[Fact]
		public void ThePortableShopBuysFromTheVcoinShop()
		{
			OpenShop();
			Type("send " + SHOP + " Tab_BuyPanel");
			Until(() => Text(GOODS + "/mItemName") == "祝福油", "the buy page");
			Assert.Equal("30", Text(GOODS + "/mItemPrice"));
			// The click picks the goods and AddBuyNum takes the count to 2: 2 × 30 = 60.
			Type("click " + GOODS, "send " + SHOP + " AddBuyNum");
			Assert.Equal("60", Text(SHOP + "/mBuyItemTotal"));
			Type("send " + SHOP + " Buy");
			// 88 − 60 = 28 元宝 left, the same on the panel and on the server.
			Until(() => BagCount(50001) == 2 && Text(SHOP + "/mVCoin") == "28", "the goods bought");
			Assert.Equal(88 - 60, Me.vcoin);

			// a third is more than the 28 left: the server refuses it with the mall's tip
			Until(() => DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2, "the map");
			// A third costs 30, more than the 28 left.
			Type("click " + GOODS, "send " + SHOP + " Buy");
			Until(() => Tip("您当前元宝不足，请充值！"), "the refusal");
			Assert.Equal(2, BagCount(50001));
			Assert.Equal(28, Me.vcoin);
		}

		[Fact]
		public void ThePortableShopRepairsTheWornEquipment()
		{
			OpenShop();
			Type("send " + SHOP + " RepairPanel");
			Assert.Contains("[fbc501]133[-] 绑定金币", Text(SHOP + "/mRepairLabel"));
			Type("send " + SHOP + " Repair");
			// 133 gold taken from the 52300 the character starts with, the price the repair label
			// showed.
			Until(() => Me.gold == 52300 - 133, "the repair");
			Until(() => ((InterItem)Global.mInterClient.mMainCharacter.mItems[-4]).mDuration == 8000, "the sword whole");
		}

		// 宝石碎片 (3, price 30) lies in the equipment ids but wears no durability: marked for sale each counts a third
		// of its price
		[Fact]
		public void ThePortableShopSellsAnItemWithoutDurability()
		{
			OpenShop();
			PortableShop shop = UnityEngine.GameObject.Find(SHOP).GetComponent<PortableShop>();
			// Found by type id, because the item's slot name under the panel isn't fixed.
			EquipSpr shards = System.Array.Find(shop.mItemPanel.GetComponentsInChildren<EquipSpr>(), e => e.it.mTypeID == 139000);
			int marked = int.Parse(shop.mSellLabel.text);
			Type("click " + SHOP + "/mItemPanel/" + shards.name);
			// One click marks the whole stack of 3, at a third of 30 each: 3 × 10 = 30 added to
			// what was already marked.
			Assert.Equal((marked + 30).ToString(), shop.mSellLabel.text);
		}
	}
}
