using GameServer;
using InterMsg;
using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The forge (神农坊): HUD "Furnace" opens Smelter on its strengthening tab; the tabs' jobs against the
	// server stand-in's forge rules (data/world.json "forge"). 战神无双 wears a +3 青铜剑 and carries five
	// +4 stones (bag position 10).
	[Collection("InterClientEvent")]
	public class ForgeTests : InGameTest
	{
		const string SMELTER = "UI/Camera/Center/BGController/smelterbar(Clone)";
		const string QIANGHUA = SMELTER + "/zbqhpanel(Clone)";
		const string XILIAN = SMELTER + "/zbxlpanel(Clone)";
		const string BOLI = SMELTER + "/zbblpanel(Clone)";
		const string XIANGQIAN = SMELTER + "/bsxqpanel(Clone)";
		const string HECHENG = SMELTER + "/djhcpanel(Clone)";
		const string FURNACE = GAME_CON + "ShortcutBar/Items/Furnace";

		void OpenForge()
		{
			PlayerPrefs.SetString("QiangHua", "战神无双");	// the tutorial done (TheFirstOpeningRunsTheTutorialOnce)
			Type("click " + FURNACE);
			Until(() => Shown(QIANGHUA + "/ZhuangBei/0_武器"), "the strengthening tab");
		}

		// the weapon chosen: its current and next level's stats arrive
		void ChooseWeapon()
		{
			Type("send " + QIANGHUA + "/ZhuangBei/0_武器 EquipClick");
			Until(() => !string.IsNullOrEmpty(Text(QIANGHUA + "/NeedGold")) && Text(QIANGHUA + "/NeedGold") != "/", "the next level's data");
		}

		WorldItem Worn(int pos)
		{
			return Me.items.Find(i => i.pos == pos);
		}

		static InterItem Item(int pos)
		{
			lock (Global.mInterClient.mMainCharacter.mItems)
			{
				object it;
				return Global.mInterClient.mMainCharacter.mItems.TryGetValue(pos, out it) ? (InterItem)it : null;
			}
		}

		[Fact]
		public void StrengthenRaisesTheLevelForItsStoneAndGold()
		{
			mHost.mWorld.forge.strengthen[3].rate = 100;
			EnterGame();
			OpenForge();
			ChooseWeapon();
			Assert.Equal("3", Text(QIANGHUA + "/BeforeLevel"));
			Assert.Equal("4", Text(QIANGHUA + "/AfterLevel"));
			Assert.Equal("+4强化石", Text(QIANGHUA + "/SelectedStoneName"));
			Assert.Equal("4000", Text(QIANGHUA + "/NeedGold"));
			Assert.Equal("9~20", Text(QIANGHUA + "/BeforeParamLabel1"));	// 物攻 6~14 + 3~6
			Assert.Equal("10~22", Text(QIANGHUA + "/AfterParamLabel1"));

			Type("send " + QIANGHUA + " QiangHuaClick");
			Until(() => Text(QIANGHUA + "/SelectedEquipUpgrade") == "+4", "the strengthened weapon");
			Assert.Equal(4, Worn(World.POS_WEAPON).level);
			Assert.Equal(4, Item(10).mZipNum);
			Until(() => Global.mInterClient.mMainCharacter.mAllce == 1868, "the new power");	// the weapon's 40 -> 48
			InterItem weapon = Item(World.POS_WEAPON);
			Assert.Equal(48, weapon.mComat_effectiveness);		// its tip's 战斗力, the same rule
			Assert.Contains("[ffffff]4[-]-[ffffff]8[-]", Global.mInterClient.ItemTip(weapon, Global.mInterClient.mItemDesp2[weapon.mTypeID], null, null, true, false, true)["Strengthen"]);
			Assert.Equal(0, Global.mInterClient.mMainCharacter.mGameMoneyBind);		// bound gold first
			Assert.Equal(52300 - 2800, Global.mInterClient.mMainCharacter.mGameMoney);
			// no +5 stone: the panel takes the advanced +6 one
			Until(() => Text(QIANGHUA + "/AfterLevel") == "6", "the next stone's level");
			Assert.Equal("+6高级强化石", Text(QIANGHUA + "/SelectedStoneName"));
		}

		[Fact]
		public void FailedStrengtheningSpendsTheStoneAndKeepsTheLevel()
		{
			mHost.mWorld.forge.strengthen[3].rate = 0;
			EnterGame();
			OpenForge();
			ChooseWeapon();
			Type("send " + QIANGHUA + " QiangHuaClick");
			Until(() => Item(10) != null && Item(10).mZipNum == 4 && Worn(World.POS_WEAPON).level == 3, "the result");
			Assert.Equal(3, Worn(World.POS_WEAPON).level);
			Assert.Equal(3, Item(World.POS_WEAPON).mUpgradeCount);
			Assert.Equal(52300 - 2800, Global.mInterClient.mMainCharacter.mGameMoney);
		}

		[Fact]
		public void StrengtheningHoldsAtTheMaximumAndIsRefusedWithoutGold()
		{
			mHost.mWorld.FindCharacter("战神无双").items.Find(i => i.pos == World.POS_WEAPON).level = 10;
			EnterGame();
			OpenForge();
			Type("send " + QIANGHUA + "/ZhuangBei/0_武器 EquipClick");
			Until(() => Text(QIANGHUA + "/BeforeLevel") == "10", "the weapon's data");
			Assert.Equal("已满级", Text(QIANGHUA + "/SelectedStoneName"));
			Assert.False(GameObject.Find(QIANGHUA + "/QiangHuaButtonBox").GetComponent<BoxCollider>().enabled);

			// the armour with a +1 stone, but the gold gone meanwhile: the server refuses, nothing changes
			Type("send " + QIANGHUA + "/ZhuangBei/2_衣服 EquipClick");
			Until(() => Text(QIANGHUA + "/NeedGold") == "1000", "the armour's next level");
			Me.gold = Me.goldBind = 0;
			int asked = mHost.Received(MessageType.CM_UPGRADE_EQUIP);
			Type("send " + QIANGHUA + " QiangHuaClick");
			Until(() => mHost.Received(MessageType.CM_UPGRADE_EQUIP) >= asked + 3, "the refused strengthening and the panel's refresh");
			Assert.Equal(0, Worn(World.POS_CLOTH).level);
			Assert.Equal(2, Me.items.Find(i => i.pos == 11).count);
			Assert.Equal(2, Item(11).mZipNum);
		}

		[Fact]
		public void RefiningGivesTheItemTheNewAttributeItShows()
		{
			EnterGame();
			OpenForge();
			Type("send " + SMELTER + " ShowZBXLPanel");
			Until(() => Shown(XILIAN + "/ZhuangBei/0_武器"), "the refining tab");
			Type("send " + XILIAN + "/ZhuangBei/0_武器 EquipClick");
			Assert.Equal("暂无属性", Text(XILIAN + "/PARAMType0"));

			Type("send " + XILIAN + " PolishedButton");
			Until(() => Item(World.POS_WEAPON).mWashPrayAdd > 0, "the refined weapon");
			WorldItem weapon = Worn(World.POS_WEAPON);
			Assert.InRange(weapon.washAdd, 1, mHost.mWorld.forge.refine.max[weapon.washFlags]);
			Assert.Equal(weapon.washAdd.ToString(), Text(XILIAN + "/Point1"));
			Assert.Equal(weapon.washFlags, Item(World.POS_WEAPON).mWashPrayflags);
			Assert.Equal(52300 + 1200 - 2000, Me.gold + Me.goldBind);
			// chosen again, it shows the attribute it keeps
			Type("send " + XILIAN + "/ZhuangBei/0_武器 EquipClick");
			Assert.Equal(weapon.washAdd.ToString(), Text(XILIAN + "/Point0"));

			// 祈灵 without 元宝: refused, the attribute stays
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the floats wait for it
			Me.vcoin = Me.vcoinBind = 0;
			int asked = mHost.Received(MessageType.CM_EQUIP_PRAYER_UPGRADE);
			int add = weapon.washAdd;
			Type("send " + XILIAN + " QilingButton");
			Until(() => System.Array.Exists(GameObject.Find("UI/Camera/Chat/TipPanel").GetComponentsInChildren<UILabel>(), l => l.text.Contains("元宝不足,无法祈灵!")), "the float");
			Assert.Equal(add, weapon.washAdd);
			Assert.Equal(add, Item(World.POS_WEAPON).mWashPrayAdd);
		}

		[Fact]
		public void StrippingTakesTheLevelOffIntoItsStone()
		{
			mHost.mWorld.forge.strip.rates[4] = 100;
			EnterGame();
			OpenForge();
			Type("send " + SMELTER + " ShowZBBLPanel");
			// only the bag's +5 sword is above +3
			Until(() => Shown(BOLI + "/ZhuangBei/0_青铜剑"), "the stripping tab");
			Type("send " + BOLI + "/ZhuangBei/0_青铜剑 EquipClick");
			Assert.Equal("+5高级强化石", Text(BOLI + "/GetStoneName"));
			Assert.Equal("100", Text(BOLI + "/SuccessPercent"));
			Assert.Equal("5000", Text(BOLI + "/NeedGold"));

			Type("send " + BOLI + " BoLiClick");
			Until(() => Item(13) != null && Item(13).mUpgradeCount == 0, "the stripped sword");
			Assert.Equal(0, Me.items.Find(i => i.pos == 13).level);
			Assert.Contains(Me.items, i => i.type == 13005 && i.count == 1);
			Assert.Equal(52300 + 1200 - 5000, Me.gold + Me.goldBind);
			Until(() => !Shown(BOLI + "/ZhuangBei/0_青铜剑"), "the list without the sword");
		}

		[Fact]
		public void AGemChosenForAHoleIsInlaidAndShowsInTheTip()
		{
			EnterGame();
			OpenForge();
			Type("send " + SMELTER + " ShowBSXQPanel");
			Until(() => Shown(XIANGQIAN + "/ZhuangBei/0_青铜剑"), "the gem inlay tab");
			// the weapon (first) is chosen: its red hole is empty, the picker offers the bag's 物攻 gems
			Assert.Equal("未镶嵌宝石", Text(XIANGQIAN + "/Gems0/GemName"));
			Type("click " + XIANGQIAN + "/Gems0");
			string gem = XIANGQIAN + "/gemsPopup/gemParent/origin(Clone)";
			Assert.Equal("1级物攻", Text(gem + "/name"));
			Assert.Equal("2", Text(gem + "/NumLabel"));
			Type("send " + gem + " BeClick");
			Assert.Equal("1级物攻宝石", Text(XIANGQIAN + "/Gems0/GemName"));

			Type("send " + XIANGQIAN + " InlayButtonClick");
			Until(() => Item(World.POS_WEAPON).mStone1 == 130300, "the inlaid weapon");
			Assert.Equal(130300, Worn(World.POS_WEAPON).gems[0]);
			Assert.Equal(1, Item(14).mZipNum);
			InterItem weapon = Item(World.POS_WEAPON);
			string tip = Global.mInterClient.ItemTip(weapon, Global.mInterClient.mItemDesp2[weapon.mTypeID], null, null, true, false, true)["Stone"];
			Assert.Contains("1级物攻宝石", tip);
			Assert.Contains("+5%", tip);
		}

		// the gem in two stacks of one: the weapon's two holes that take it get one each
		[Fact]
		public void AGemInTwoStacksFillsTwoHoles()
		{
			WorldCharacter me = mHost.mWorld.FindCharacter("战神无双");
			me.items.Find(i => i.pos == 14).count = 1;
			me.items.Add(new WorldItem { pos = 16, type = 130300 });
			EnterGame();
			OpenForge();
			Type("send " + SMELTER + " ShowBSXQPanel");
			Until(() => Shown(XIANGQIAN + "/ZhuangBei/0_青铜剑"), "the gem inlay tab");
			for (int h = 0; h < 2; h++)
			{
				Type("click " + XIANGQIAN + "/Gems" + h);
				Type("send " + XIANGQIAN + "/gemsPopup/gemParent/origin(Clone) BeClick");
			}
			Type("send " + XIANGQIAN + " InlayButtonClick");
			Until(() => Item(World.POS_WEAPON).mStone1 == 130300, "the inlaid weapon");
			Assert.Equal(new[] { 130300, 130300, 0, 0 }, Worn(World.POS_WEAPON).gems);
		}

		[Fact]
		public void ThreeStonesFuseIntoOneOfTheNextLevel()
		{
			mHost.mWorld.FindItemDef(12004, null).mLuck = 100;
			EnterGame();
			OpenForge();
			Type("send " + SMELTER + " ShowDJHCPanel");
			// the five +4 stones offer one +5
			Until(() => Shown(HECHENG + "/Items/0_12005"), "the synthesis tab");
			Assert.Equal("1", Text(HECHENG + "/Items/0_12005/Num"));
			Type("send " + HECHENG + "/Items/0_12005 ItemClick");
			Assert.Equal("100", Text(HECHENG + "/SuccessPercent"));

			Type("send " + HECHENG + " HeChengClick");
			Until(() => Item(10).mZipNum == 2, "the fused stones gone");
			Assert.Equal(2, Me.items.Find(i => i.type == 12004).count);
			Assert.Contains(Me.items, i => i.type == 12005 && i.count == 1);
			Until(() => !Shown(HECHENG + "/Items/0_12005"), "no more to fuse");
		}

		// three gem chips (宝石碎片, bag position 30) make a level 1 gem of any type: the synthesis tab offers the six, the chosen one is made
		[Fact]
		public void GemChipsFuseIntoALevelOneGem()
		{
			mHost.mWorld.FindItemDef(World.GEM_CHIP, null).mLuck = 100;
			EnterGame();
			OpenForge();
			Type("send " + SMELTER + " ShowDJHCPanel");
			Until(() => Shown(HECHENG + "/Items/2_130300"), "the synthesis tab");
			Assert.True(Shown(HECHENG + "/Items/2_130000") && Shown(HECHENG + "/Items/2_130500"));
			Assert.Equal("1", Text(HECHENG + "/Items/2_130300/Num"));
			Type("send " + HECHENG + "/Items/2_130300 ItemClick");
			Assert.Equal("100", Text(HECHENG + "/SuccessPercent"));

			Type("send " + HECHENG + " HeChengClick");
			Until(() => Item(30) == null, "the chips fused");
			Assert.Equal(3, Me.ItemAt(14).count);		// the 1级物攻宝石 joins the two in the bag
			Until(() => !Shown(HECHENG + "/Items/2_130300"), "no more to fuse");
		}

		// the first opening runs the strengthening tutorial (SmelterTips: its voice, the music lowered); its steps open
		// the shortcut bar and the forge, point at the weapon and the stones and strengthen it; from then on
		// (QiangHua.QHResult keeps the name in PlayerPrefs) the forge opens without it
		[Fact]
		public void TheFirstOpeningRunsTheTutorialOnce()
		{
			const string TIPS = "UI/Camera/Center/Windows/smeltertips(Clone)";
			mHost.mWorld.forge.strengthen[3].rate = 100;
			EnterGame();
			Type("click " + FURNACE);
			Until(() => Shown(TIPS), "the tutorial");
			mConsole.Frames(2);
			Assert.Equal(0.75f, UI.GameMusic[1].volume);
			Assert.NotNull(GameObject.Find("SmelterTipsSound").GetComponent<AudioSource>().clip);
			Assert.Null(GameObject.Find(SMELTER));
			for (int step = 0; step < 8; step++)
			{
				Type("send " + TIPS + " Guide_Click", "frames 40");
				if (step == 1)
					ChooseWeapon();
			}
			Until(() => GameObject.Find(TIPS) == null, "the tutorial's end");
			Until(() => PlayerPrefs.GetString("QiangHua") == "战神无双", "the strengthening's result");
			Assert.Equal(4, Worn(-4).level);
			Assert.Equal(1f, UI.GameMusic[1].volume);

			Type("click " + GAME_CON + "GamePanelOut", "frames 2", "click " + FURNACE);
			Until(() => Shown(QIANGHUA + "/ZhuangBei/0_武器"), "the forge");
			Assert.Null(GameObject.Find(TIPS));
		}

		// stripping with a lucky item bought for 元宝: the auto-buy asks the confirm window first; confirmed, the
		// strip buys the best lucky item (幸运符(大), 20 元宝) and its luck adds to the rate
		[Fact]
		public void TheAutoBuyOfALuckyItemIsConfirmedAndPaidWithTheStrip()
		{
			mHost.mWorld.forge.strip.rates[4] = 80;
			EnterGame();
			OpenForge();
			Type("send " + SMELTER + " ShowZBBLPanel");
			Until(() => Shown(BOLI + "/ZhuangBei/0_青铜剑"), "the stripping tab");
			Type("send " + BOLI + "/ZhuangBei/0_青铜剑 EquipClick");
			Until(() => (Text(BOLI + "/Lucks/18002/Num") ?? "").StartsWith("20%"), "the lucky items offered");
			Type("send " + BOLI + " AutoBuyLuck");
			Transform t = UI.confirmWindow.transform;
			string confirm = t.name;
			for (Transform p = t.parent; p != null; p = p.parent)
				confirm = p.name + "/" + confirm;
			Until(() => Shown(confirm), "the confirm window");
			Assert.Contains("自动花费元宝购买", Text(confirm + "/label"));
			Type("send " + confirm + " PressOK");
			Assert.True(Shown(BOLI + "/AutoBuyTip"));
			Assert.Equal("20%幸运符", Text(BOLI + "/LuckItemName"));
			// 80 % and the lucky item's 20: the strip cannot fail
			Type("send " + BOLI + " BoLiClick");
			Until(() => Item(13) != null && Item(13).mUpgradeCount == 0, "the stripped sword");
			Assert.Equal(88 - 20, Me.vcoin);
		}

		[Fact]
		public void WithoutTheNextLevelsStoneTheAdvancedOneIsTakenNotTheCommonPlusTen()
		{
			// the armour at 0, its +1 stones (bag position 11) a +10 one instead; the bag's advanced +6 stone stays
			mHost.mWorld.FindCharacter("战神无双").items.Find(i => i.pos == 11).type = 12010;
			EnterGame();
			OpenForge();
			Type("send " + QIANGHUA + "/ZhuangBei/2_衣服 EquipClick");
			Until(() => Text(QIANGHUA + "/AfterLevel") == "6", "the advanced stone's level");
			Assert.Equal("+6高级强化石", Text(QIANGHUA + "/SelectedStoneName"));
		}
	}
}
