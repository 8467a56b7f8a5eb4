using System.Linq;
using GameServer;
using InterMsg;
using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The bag (Equip in its modes), item tips, using and wearing items, the depots, selling, the character panel.
	// 战神无双's bag: 0 金创药 x12, 1 魔法药 x6, 2 铁手镯, 20 木剑, 21 炼狱 (level 40); worn 青铜剑 (-4), 轻型盔甲 (-6).
	[Collection("InterClientEvent")]
	public class BagTests : InGameTest
	{
		const string BAG = "UI/Camera/Center/BGController/equippanel(Clone)";
		const string SLOTS = BAG + "/ItemPanel/";
		const string DEPOT = "UI/Camera/Center/BGController/depotpanel(Clone)";
		const string ROLE = "UI/Camera/Center/BGController/attributepanel(Clone)";
		const string TIP = "UI/Camera/Center/ItemTipPanel";
		const string WHEEL = GAME_CON + "MainPanel/";
		const string TIP_BUTTONS = TIP + "/mButtonRoot/";
		const string SELL = "UI/Camera/Center/BGController/sellpanel(Clone)";
		const string SHOP = "UI/Camera/Center/BGController/portableshop(Clone)";
		const string TREASURE = "UI/Camera/Center/BGController/bonusdepotpanel(Clone)";
		const string CONFIRM = "UI/Camera/Center/ConfirmWindow";

		void OpenBag()
		{
			Type("click " + GAME_CON + "ShortcutBar/Items/Equip");
			Until(() => Shown(SLOTS + "Item0"), "the bag");
			// Only Item0 was waited for, so two more frames let the other slots fill.
			mConsole.Frames(2);
		}

		// the slot showing the bag's position pos (the slots are named in the order they were filled)
		static string Slot(int pos, string bag = BAG)
		{
			GameObject panel = GameObject.Find(bag + "/ItemPanel");
			foreach (Transform t in panel.transform)
			{
				// Inactive slots are skipped, so a slot hidden after its item left never matches.
				// Null comes back when no shown slot holds pos.
				EquipSpr spr = t.gameObject.activeSelf ? t.GetComponent<EquipSpr>() : null;
				if (spr != null && spr.it != null && spr.it.mPosition == pos)
					return bag + "/ItemPanel/" + t.name;
			}
			return null;
		}

		// taps the slot, then the tip's button
		void Use(int pos, string button)
		{
			Type("click " + Slot(pos));
			Until(() => Shown(TIP_BUTTONS + button), "the tip's " + button);
			Type("click " + TIP_BUTTONS + button);
		}

		[Fact]
		public void TheBagShowsItsItemsAndMoney()
		{
			EnterGame();
			OpenBag();
			Assert.Equal("12", Text(Slot(0) + "/TheLabel"));
			Assert.Equal("6", Text(Slot(1) + "/TheLabel"));
			// A single piece (the 铁手镯) shows no count label.
			Assert.False(Shown(Slot(2) + "/TheLabel"));
			Assert.NotNull(Slot(21));
			Assert.Equal("52300", Text(BAG + "/CoinLabel"));
			Assert.Equal("88", Text(BAG + "/IngotLabel"));
		}

		[Fact]
		public void APotionRaisesHpAndItsCountFalls()
		{
			EnterGame();
			// HP is set to 700 so the potion's 30 shows: 700 + 30 = 730, under the 820 maximum.
			Me.hp = 700;
			OpenBag();
			Use(0, "UseButton");
			Until(() => Text(Slot(0) + "/TheLabel") == "11", "the potion's count");
			Assert.Equal(730, Me.hp);
			Assert.Equal(730, Global.mInterClient.mMainCharacter.mHp);
		}

		[Fact]
		public void WearingAWeaponPutsTheOldOneInTheBag()
		{
			EnterGame();
			OpenBag();
			Use(20, "EquipButton");
			// -4 is the weapon's place. The worn 青铜剑 (20002) swaps into position 20, where the 木剑
			// was.
			Until(() => Me.ItemAt(-4).type == 20001, "the sword worn");
			Assert.Equal(20002, Me.ItemAt(20).type);
			Until(() => Slot(20) != null && GameObject.Find(Slot(20)).GetComponent<EquipSpr>().it.mTypeID == 20002, "the old sword in the bag");

			// the combat power follows the pieces' power, their tips' 战斗力 (青铜剑 +3 40, 木剑 7): the character panel shows it
			Until(() => Global.mInterClient.mMainCharacter.mAllce == 1827, "the new power");
			Assert.Equal(1827, Me.power);
			Type("click " + GAME_CON + "ShortcutBar/Items/Role");
			Until(() => Text(ROLE + "/Label_Power") == "1827", "the power on the character panel");
		}

		[Fact]
		public void APieceAboveTheLevelIsRefusedWithTheTip()
		{
			EnterGame();
			// Tips only show once the loading has ended, so the refusal is waited for after it.
			Until(() => DisplayMap.mGround.initflag == 2, "the loading's end (tips show from then)");
			OpenBag();
			// 炼狱 needs level 40 and the character is 35.
			Use(21, "EquipButton");
			Until(() => Tip("等级不足"), "the tip");
			Assert.Equal(20003, Me.ItemAt(21).type);
			Assert.Equal(20002, Me.ItemAt(-4).type);
		}

		[Fact]
		public void SortingJoinsTheBagInOrder()
		{
			EnterGame();
			OpenBag();
			// Only the bag's positions (0 to 999) are counted; depot places lie outside them.
			int count = Me.items.Count(i => i.pos >= 0 && i.pos < 1000);
			Type("send " + BAG + " arrange");
			// Sorted, the items fill positions 0 to count-1 with no gap, so the last is at count-1
			// and 21 empties.
			Until(() => Slot(count - 1) != null && Slot(21) == null, "the sorted bag");
			int[] types = Enumerable.Range(0, count).Select(p => Me.ItemAt(p).type).ToArray();
			// The order is by type id, ascending.
			Assert.Equal(types.OrderBy(t => t), types);
		}

		[Fact]
		public void SplittingDroppingAndDestroyingEmptyTheirSlots()
		{
			EnterGame();
			OpenBag();
			Use(0, "DivideButton");
			Until(() => Shown(BAG + "/DividePanel"), "the split dialog");
			// The split count starts at 1, and two AddDivideNum make it 3: 12 - 3 leaves 9.
			Type("send " + BAG + " AddDivideNum", "send " + BAG + " AddDivideNum", "send " + BAG + " enterDivide");
			// The split stack lands in position 3, the first free one after 0, 1 and 2.
			Until(() => Slot(3) != null, "the split stack");
			Assert.Equal("3", Text(Slot(3) + "/TheLabel"));
			Assert.Equal("9", Text(Slot(0) + "/TheLabel"));

			Use(3, "DiscardButton");
			Until(() => Shown(BAG + "/DiscardPanel"), "the drop dialog");
			Type("send " + BAG + " enterDiscard");
			Until(() => Slot(3) == null, "the dropped stack gone");

			Use(1, "DestroyButton");
			Until(() => Shown(BAG + "/DestroyPanel"), "the destroy dialog");
			Type("send " + BAG + " enterDestroy");
			Until(() => Slot(1) == null, "the destroyed stack gone");
			Assert.Null(Me.ItemAt(1));
			Assert.Null(Me.ItemAt(3));
			Assert.Equal(9, Me.ItemAt(0).count);
		}

		[Fact]
		public void TheCharacterPanelShowsTheStatsAndTheWornEquipment()
		{
			EnterGame();
			Type("click " + GAME_CON + "ShortcutBar/Items/Role");
			Until(() => Shown(ROLE + "/Equip4"), "the character panel");
			mConsole.Frames(2);
			Assert.Equal("战神无双", Text(ROLE + "/Label_Name"));
			Assert.Equal("35", Text(ROLE + "/Label_Level"));
			Assert.Equal("1860", Text(ROLE + "/Label_Power"));
			Assert.Equal("820/820", Text(ROLE + "/Label_Hp"));
			Assert.Equal("+3", Text(ROLE + "/Equip4/mUpgradeCount"));
			Type("click " + ROLE + "/Equip6");
			Until(() => Shown(TIP), "the tip");
			Assert.Contains("轻型盔甲", Text(TIP + "/mNameLabel"));

			// a piece whose definition the client does not know: the tip asks for it (GetItemDesp) and shows it when it comes
			lock (Global.mInterClient.mItemDesp2)
				Global.mInterClient.mItemDesp2.Remove(20002);
			Type("click " + ROLE + "/Equip4");
			Until(() => Text(TIP + "/mNameLabel") != null && Text(TIP + "/mNameLabel").Contains("青铜剑"), "the tip after the definition");
			Assert.True(mHost.Received(MessageType.CM_GET_ITEM_DESP) > 0);
		}

		// a VIP (the card bought from the bag's depot tip) stores from the bag and opens the depot from it
		[Fact]
		public void TheDepotStoresTakesBackAndBuysPlaces()
		{
			// The 元宝 are set on the server's character before entering, so the login carries them.
			// The VIP costs 360 (1000 to 640) and a depot place 200 (640 to 440).
			mHost.mWorld.FindCharacter("战神无双").vcoin = 1000;
			EnterGame();
			OpenBag();
			Type("send " + BAG + " VIP_openDepot", "send " + BAG + " BuyVip");
			Until(() => UIMsgReceive.VIPTIME > 0, "the VIP time");
			Use(0, "PutToDepotButton");
			// The bag's position 0 empties as the potions move to the depot's first place.
			Until(() => Me.ItemAt(World.DEPOT_FIRST) != null && Slot(0) == null, "the potions in the depot");

			Type("send " + BAG + " VIP_openDepot");
			Until(() => Shown(DEPOT + "/ItemPanel/Item0"), "the depot");
			mConsole.Frames(2);
			Assert.Equal("12", Text(DEPOT + "/ItemPanel/Item0/TheLabel"));

			// The ten frames let the confirm show before SureButton_Click is sent to it.
			Type("send " + DEPOT + " UpLvDepot", "frames 10", "send " + DEPOT + " SureButton_Click");
			Until(() => Global.mInterClient.mMainCharacter.mDepotSlotAdd == 1, "the place bought");
			Assert.Equal(440, Me.vcoin);
			Assert.Equal(1, Me.depotSlotAdd);
			Until(() => Text(GAME_CON + "LeftTop/Label_Coin") == "440", "the 元宝 on the left top");

			Type("click " + DEPOT + "/ItemPanel/Item0");
			Until(() => Shown(TIP_BUTTONS + "PutToEquipButton"), "the tip's PutToEquipButton");
			Type("click " + TIP_BUTTONS + "PutToEquipButton");
			Until(() => Me.ItemAt(0) != null && !Shown(DEPOT + "/ItemPanel/Item0"), "the potions back in the bag");
			// The potions come back into the bag's first free position, 0.
			Assert.Equal(10001, Me.ItemAt(0).type);
		}

		// a potion set on the skill wheel from its tip shows its count there and is used from there
		[Fact]
		public void APotionOnTheWheelShowsItsCountAndIsUsedFromThere()
		{
			EnterGame();
			Me.hp = 700;
			OpenBag();
			Use(0, "ShortcutButton");
			// The first tap on the wheel places the potion chosen with ShortcutButton; the second
			// tap uses it.
			Type("click " + WHEEL + "ButtonTrans2");
			Until(() => Text(WHEEL + "ButtonTrans2/mNumLabel") == "12", "the potion on the wheel");
			Type("click " + WHEEL + "ButtonTrans2");
			Until(() => Text(WHEEL + "ButtonTrans2/mNumLabel") == "11", "the count on the wheel");
			Assert.Equal(730, Me.hp);
		}

		[Fact]
		public void TakingBackIntoAFullBagIsRefusedWithTheTip()
		{
			WorldCharacter c = mHost.mWorld.FindCharacter("战神无双");
			c.vcoin = 1000;
			// Every empty position of the bag's 50 is filled, so nothing more fits.
			for (int pos = 0; pos < 50; pos++)
				if (c.ItemAt(pos) == null)
					c.items.Add(new WorldItem { pos = pos, type = 10101 });
			c.items.Add(new WorldItem { pos = World.DEPOT_FIRST, type = 10001, count = 5 });
			EnterGame();
			OpenBag();
			Type("send " + BAG + " VIP_openDepot", "send " + BAG + " BuyVip");
			// 1000 - 360 = 640 once the VIP is bought.
			Until(() => UIMsgReceive.VIPTIME > 0 && Me.vcoin == 640, "the VIP time");
			Type("send " + BAG + " VIP_openDepot");
			Until(() => Shown(DEPOT + "/ItemPanel/Item0"), "the depot");
			mConsole.Frames(2);
			Type("click " + DEPOT + "/ItemPanel/Item0");
			Until(() => Shown(TIP_BUTTONS + "PutToEquipButton"), "the tip's PutToEquipButton");
			Type("click " + TIP_BUTTONS + "PutToEquipButton");
			// The refusal shows as tasktipspanel under the popup parent.
			Until(() => UI.mPopupParent.transform.Find("tasktipspanel(Clone)") != null, "the tip");
			Assert.Equal(10001, Me.ItemAt(World.DEPOT_FIRST).type);

			// taking the armour off into the full bag: the server refuses it with the float
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the floats wait for it
			Type("click " + GAME_CON + "ShortcutBar/Items/Role");
			Until(() => Shown(ROLE + "/Equip6"), "the character panel");
			mConsole.Frames(2);
			Type("click " + ROLE + "/Equip6");
			Until(() => Shown(TIP_BUTTONS + "UndressButton"), "the tip's UndressButton");
			Type("click " + TIP_BUTTONS + "UndressButton");
			Until(() => GameObject.Find("UI/Camera/Chat/TipPanel").GetComponentsInChildren<UILabel>().Any(l => l.text.Contains("背包已满")), "the float");
			// -6 is the armour's place; the piece stays worn.
			Assert.Equal(30002, Me.ItemAt(-6).type);
		}

		// an item held (0.4 s) and dragged three places right and four rows down lands on the empty position 43, the
		// fifth row of the bag's 50 places (ItemPositionExchange)
		[Fact]
		public void DraggingAnItemMovesItToTheEmptySlot()
		{
			EnterGame();
			OpenBag();
			GameObject item = GameObject.Find(Slot(0));
			Vector2 at = UICamera.lastTouchPosition;
			// The first drag holds the item in place for 30 frames before it moves.
			Type("drag " + Slot(0) + " " + at.x + " " + at.y, "frames 30");
			// The held item's path is read again from its parents after the hold, as it may now
			// sit under another parent.
			string path = item.name;
			for (Transform t = item.transform.parent; t != null; t = t.parent)
				path = t.name + "/" + path;
			// Three places right is 288 (96 each) and four rows down is 416 (104 each). With 10 to
			// a row, 0 + 3 + 4 * 10 = 43.
			Type("drag " + path + " " + (at.x + 288) + " " + (at.y - 416), "release " + path);
			Until(() => Me.ItemAt(0) == null && Slot(43) != null, "the potions at position 43");
			Assert.Equal(10001, Me.ItemAt(43).type);
			Assert.Equal("12", Text(Slot(43) + "/TheLabel"));
		}

		// the druggist's 卖东西 opens the bag as the sell panel (XmlDataParse.mIsSell); a tapped item's 出售 opens the
		// count dialog with the price (a third of the potion's 10), its confirm sells them for gold (NPCSell)
		[Fact]
		public void TheDruggistBuysPotionsForGold()
		{
			const string DIALOG = "UI/Camera/Center/DialogPanel/ListLabel";
			GoFromTheGuideTo("event:local_goto_tc_335_263_药店老板");
			Until(() => Text(DIALOG).Contains("talk_sell"), "the druggist's dialog");
			Type("click " + DIALOG + " event:talk_sell");
			Until(() => Shown(SELL + "/ItemPanel/Item0"), "the sell panel");
			mConsole.Frames(2);
			Assert.Null(GameObject.Find("UI/Camera/Center/Windows/mallpanel(Clone)"));

			Type("click " + SELL + "/ItemPanel/Item0");
			Until(() => Shown(TIP_BUTTONS + "SellButton"), "the tip's SellButton");
			Type("click " + TIP_BUTTONS + "SellButton", "send " + SELL + " AddSellNum", "frames 2");
			// The count starts at 1, and one AddSellNum makes it 2.
			Assert.Equal("2", Text(SELL + "/SellPanlNumLabel"));
			// Each sells for 3 (a third of 10, rounded down), so 2 * 3 = 6, and the gold becomes
			// 52300 + 6 = 52306.
			Assert.Equal("6", Text(SELL + "/SellPrice"));
			Type("send " + SELL + " Sell_Click");
			Until(() => Me.gold == 52306 && Text(SELL + "/CoinLabel") == "52306", "the gold");
			// 12 - 2 = 10 potions are left.
			Assert.Equal(10, Me.ItemAt(0).count);
			Until(() => Text(Slot(0, SELL) + "/TheLabel") == "10", "the potions' count");
		}

		// the character panel's tip of a worn piece takes it off (UndressItem): the place empties, the piece is in the bag,
		// the power falls
		[Fact]
		public void TakingOffAPiecePutsItInTheBag()
		{
			EnterGame();
			Type("click " + GAME_CON + "ShortcutBar/Items/Role");
			Until(() => Shown(ROLE + "/Equip6"), "the character panel");
			mConsole.Frames(2);
			Type("click " + ROLE + "/Equip6");
			Until(() => Shown(TIP_BUTTONS + "UndressButton"), "the tip's UndressButton");
			Type("click " + TIP_BUTTONS + "UndressButton");
			Until(() => Me.ItemAt(-6) == null && Global.mInterClient.mMainCharacter.mItems.ContainsKey(3), "the armour in the bag");
			Assert.Equal(30002, Me.ItemAt(3).type);
			Until(() => GameObject.Find(ROLE + "/Equip6").GetComponent<AttributeButton>().BuiTexture.mainTexture == null, "the place's icon gone");
			Until(() => Text(ROLE + "/Label_Power") == "1848", "the power without it");	// 1860 less its 12
		}

		// an item used many at once (mDoAction 2) offers 一键使用: SelectNumberPanel picks the count, its confirm uses them
		[Fact]
		public void UsingManyAtOncePicksTheCountInTheNumberPanel()
		{
			const string NUMBER = BAG + "/otherPanelTran/SelectNumberPanel(Clone)";
			// The definition is changed on the server before entering, so the client gets
			// mDoAction 2 for 魔法药 (10101, 6 in the bag).
			mHost.mWorld.FindItemDef(10101, null).mDoAction = 2;
			EnterGame();
			// MP is set to 50 so that three potions at 30 each give 50 + 90 = 140, leaving 6 - 3 =
			// 3.
			Me.mp = 50;
			OpenBag();
			Use(1, "OneKeyUseButton");
			Until(() => Shown(NUMBER), "the number panel");
			mConsole.Frames(2);
			Assert.Equal("魔法药(小)", Text(NUMBER + "/mName"));
			Type("send " + NUMBER + " OnAdd", "send " + NUMBER + " OnAdd");
			// The count starts at 1, and two OnAdd make it 3.
			Assert.Equal("3", Text(NUMBER + "/number"));
			Type("send " + NUMBER + " OnEnter");
			Until(() => Text(Slot(1) + "/TheLabel") == "3", "the potions' count");
			Assert.Equal(140, Me.mp);
			Assert.False(Shown(NUMBER));
		}
	

		// the bag's portable shop (its npc synced on entering) offers the potions to sell at once, not a piece strengthened
		// above +3; a tapped one is left out; one-key selling (BatchNpcSell) sells the rest for gold (a third of the price each)
		[Fact]
		public void ThePortableShopSellsTheChosenItemsAtOnce()
		{
			EnterGame();
			OpenBag();
			Type("send " + BAG + " openPortableShop");
			Until(() => Shown(SHOP + "/mItemPanel/Item1"), "the portable shop");
			mConsole.Frames(2);
			// The 60 is 12 金创药 at 3 (36) plus 6 魔法药 at 4 (24).
			Assert.Equal("60", Text(SHOP + "/mSellLabel"));
			// the +5 青铜剑 (strengthened above +3) is not offered
			Assert.DoesNotContain(GameObject.Find(SHOP + "/mItemPanel").GetComponentsInChildren<EquipSpr>(), s => s.it != null && s.it.mPosition == 13);
			// Item1, the 魔法药, is tapped and so left out, which takes 24 off: 60 - 24 = 36.
			Type("click " + SHOP + "/mItemPanel/Item1");
			Assert.Equal("36", Text(SHOP + "/mSellLabel"));
			Type("send " + SHOP + " Sell");
			// 52300 + 36 = 52336; the 金创药 are sold and the 魔法药 stay.
			Until(() => Me.gold == 52336 && Text(SHOP + "/mGameMoney") == "52336", "the gold");
			Assert.Null(Me.ItemAt(0));
			Assert.Equal(6, Me.ItemAt(1).count);
			Until(() => Text(SHOP + "/mItemPanel/Item0/TheLabel") == "6", "the potions sold gone from the shop");
		}
	

		// the treasure panel (the activity panel's ShowBonusPanel) opens its depot: 2000 炼狱, 2001 +2高级强化石 x3
		void OpenTreasureDepot()
		{
			EnterGame();
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/FLButton");
			Until(() => Shown("UI/Camera/Center/BGController/activitypanel(Clone)"), "the activity panel");
			Type("send UI/Camera/Center/BGController/activitypanel(Clone) ShowBonusPanel 0");
			Until(() => Shown("UI/Camera/Center/BGController/bonuspanel(Clone)"), "the treasure panel");
			Type("send UI/Camera/Center/BGController/bonuspanel(Clone) BounsDepot");
			Until(() => Shown(TREASURE + "/ItemPanel/Item1"), "the treasure depot");
			mConsole.Frames(2);
		}

		// recovering sells the depot's equipment for gold (a third of 炼狱's 3000); taking out puts the rest in the bag
		[Fact]
		public void TheTreasureDepotRecoversEquipmentAndTakesItemsOut()
		{
			OpenTreasureDepot();
			Type("send " + TREASURE + " RecoverItem");
			// 炼狱's 3000 sells for a third, 1000: 52300 + 1000 = 53300.
			Until(() => Me.gold == 53300 && Me.ItemAt(World.TREASURE_FIRST) == null, "the gold for the piece");
			Until(() => Text(TREASURE + "/ItemPanel/Item0/TheLabel") == "3", "the potions left");
			Type("send " + TREASURE + " GetBonusItem");
			Until(() => Me.ItemAt(World.TREASURE_FIRST + 1) == null && !Shown(TREASURE + "/ItemPanel/Item0"), "the depot emptied");
			// The stones taken out land in the bag's first free position, 3.
			Assert.Equal(13002, Me.ItemAt(3).type);
			Assert.Equal(3, Me.ItemAt(3).count);
		}

		// recycling asks the points first (ConfirmWindow, cancel keeps all); with a gold piece in the depot its OK asks
		// again, the second OK turns everything into points
		[Fact]
		public void RecyclingTheTreasureDepotIsConfirmedTwiceForAGoldPiece()
		{
			// Quality 3 makes 炼狱 a gold piece, and only that brings the second confirm.
			mHost.mWorld.FindItemDef(20003, null).mQuality = 3;
			OpenTreasureDepot();
			Type("send " + TREASURE + " TrDptEqptRcylA");
			Until(() => Shown(CONFIRM) && Text(CONFIRM + "/label").EndsWith("本次兑换可获得：60"), "the points asked");
			// Ten frames after the cancel, nothing has been taken from the depot.
			Type("send " + CONFIRM + " PressCancle", "frames 10");
			Assert.NotNull(Me.ItemAt(World.TREASURE_FIRST));

			Type("send " + TREASURE + " TrDptEqptRcylA");
			Until(() => Shown(CONFIRM), "the points asked");
			Type("send " + CONFIRM + " PressOK");
			// The first OK turns the same window into the warning about gold pieces.
			Assert.Contains("金色或以上装备", Text(CONFIRM + "/label"));
			Type("send " + CONFIRM + " PressOK");
			Until(() => Me.treasurePoints == 60 && !Shown(TREASURE + "/ItemPanel/Item0"), "the depot recycled");
			Assert.Null(Me.ItemAt(World.TREASURE_FIRST + 1));
			Assert.False(Shown(CONFIRM));
		}
	}
}
