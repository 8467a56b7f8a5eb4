/*
 * Drives the client's mall and an npc's shop through typed console commands, then waits with Until
 * for the server's character and the client's labels to agree. OpenMall and Buy are shared steps:
 * Buy needs the mall already open, since it sends to the mall panel's handlers.
 */
using System.Collections.Generic;
using InterMsg;
using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The shops' jobs as the Player runs them (stubs/Player/runs/shops.txt): the 元宝 mall opened from the
	// HUD, buying on the server's money.
	[Collection("InterClientEvent")]
	public class ShopsTests : InGameTest
	{
		const string MALL = "UI/Camera/Center/Windows/mallpanel(Clone)";
		const string MALL_ITEMS = MALL + "/mMallItemList/";

		void OpenMall()
		{
			Type("click " + GAME_CON + "ShortcutBar/Items/Mall");
			Until(() => Shown(MALL_ITEMS + "Item2"), "the mall's hot page");
		}

		// buys count of the mall's goods at pos: the buy panel, its count, the sure button
		void Buy(int pos, int count)
		{
			// The buy panel is opened for the goods at pos. Plus is then sent count - 1 times, so
			// Buy(0, 2) sends it once.
			Type("send " + MALL + " BuyButtonClick " + MALL_ITEMS + "Item" + pos + "/mBuyButton");
			for (int i = 1; i < count; i++)
				Type("send " + MALL + " Plus");
			mConsole.Frames(1);
			Type("send " + MALL + " SureButton_Click");
		}

		[Fact]
		public void TheMallListsItsPagesAndBuyingSpendsVcoinForTheGoods()
		{
			EnterGame();
			OpenMall();
			Assert.Equal("祝福油", Text(MALL_ITEMS + "Item0/mNameLabel"));
			Assert.Equal("30", Text(MALL_ITEMS + "Item0/mSpriceLabel"));

			Buy(0, 2);
			// From 88 元宝, two at 30 leave 28.
			Until(() => Me.vcoin == 28 && BagCount(50001) == 2, "the goods in the bag");
			Assert.Contains(Me.items, i => i.type == 50001 && i.count == 2 && i.pos == 3);
			mConsole.Frames(2);
			Assert.Equal("28", Text(MALL + "/coinLabel0"));

			Type("send " + MALL + " DrugButton_Click");
			Until(() => Text(MALL_ITEMS + "Item1/mNameLabel") == "魔法药(中)", "the drugs' page");
		}

		[Fact]
		public void AnNpcsShopSellsForGoldAndRepairs()
		{
			const string DIALOG = "UI/Camera/Center/DialogPanel/ListLabel";
			const string SHOP = MALL + "/mNpcShopItemList/";
			GoFromTheGuideTo("event:local_goto_tc_335_263_药店老板");
			Until(() => Text(DIALOG).Contains("talk_shop"), "the druggist's dialog");
			Type("click " + DIALOG + " event:talk_shop");
			Until(() => Shown(SHOP + "Item1"), "the druggist's shop");
			Assert.Equal("金创药(小)", Text(SHOP + "Item0/mNameLabel"));
			Assert.Equal("10", Text(SHOP + "Item0/mSpriceLabel"));

			Type("send " + MALL + " BuyButtonClick " + SHOP + "Item0/mBuyButton");
			for (int i = 1; i < 5; i++)
				Type("send " + MALL + " Plus");
			mConsole.Frames(1);
			Type("send " + MALL + " SureButton_Click");
			// Five potions at 10 each take 52300 down to 52250. The 12 held become 17.
			Until(() => Me.gold == 52250 && BagCount(10001) == 17, "the potions in the bag");
			Assert.Contains(Me.items, i => i.type == 10001 && i.pos == 0 && i.count == 17);

			// the worn sword at 4000 of 8000: its repair's gold, then whole
			Type("send " + MALL + " ShowRepairPanel");
			Assert.Equal("133", Text(MALL + "/mRepairGoldLab"));
			Type("send " + MALL + " Repair");
			Until(() => Me.gold == 52117, "the repair");
			Assert.Contains(Me.items, i => i.pos == -4 && i.dura == -1);
			Until(() => ((InterItem)Global.mInterClient.mMainCharacter.mItems[-4]).mDuration == 8000, "the sword whole");
		}

		[Fact]
		public void NotEnoughVcoinShowsTheTipAndBuysNothing()
		{
			mHost.mWorld.FindCharacter("战神无双").vcoin = 29;
			EnterGame();
			OpenMall();
			Buy(0, 1);
			Until(() => UI.mPopupParent.transform.Find("tasktipspanel(Clone)") != null, "the tip");
			mConsole.Frames(2);
			Assert.Equal(29, Me.vcoin);
			Assert.Equal(0, BagCount(50001));
		}
	}
}
