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
		const string TIP = "UI/Camera/Center/ItemTipPanel";
		const string TIP_BUTTONS = TIP + "/mButtonRoot/";

		void OpenBag()
		{
			Type("click " + GAME_CON + "ShortcutBar/Items/Equip");
			Until(() => Shown(SLOTS + "Item0"), "the bag");
			mConsole.Frames(2);
		}

		// the slot showing the bag's position pos (the slots are named in the order they were filled)
		static string Slot(int pos)
		{
			GameObject panel = GameObject.Find(BAG + "/ItemPanel");
			foreach (Transform t in panel.transform)
			{
				EquipSpr spr = t.gameObject.activeSelf ? t.GetComponent<EquipSpr>() : null;
				if (spr != null && spr.it != null && spr.it.mPosition == pos)
					return SLOTS + t.name;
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
			Assert.False(Shown(Slot(2) + "/TheLabel"));
			Assert.NotNull(Slot(21));
			Assert.Equal("52300", Text(BAG + "/CoinLabel"));
			Assert.Equal("88", Text(BAG + "/IngotLabel"));
		}

		[Fact]
		public void APotionRaisesHpAndItsCountFalls()
		{
			EnterGame();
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
			Until(() => Me.ItemAt(-4).type == 20001, "the sword worn");
			Assert.Equal(20002, Me.ItemAt(20).type);
			Until(() => Slot(20) != null && GameObject.Find(Slot(20)).GetComponent<EquipSpr>().it.mTypeID == 20002, "the old sword in the bag");
		}
	}
}
