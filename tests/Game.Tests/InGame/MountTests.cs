using GameServer;
using Xunit;

namespace Game.Tests.InGame
{
	// The mount panel's jobs as the Player runs them (stubs/Player/runs/mount.txt): HUD "Mount" opens the panel with
	// the character's mount from the server (script "MountSystem" 100) and what feeding takes (200); feeding
	// without a pill spends its 元宝 price and raises the exp (the crit drawn multiplies it), at the next exp the
	// star, and the panel follows; the one-key upgrade feeds on while the 元宝 last; at the last star full the
	// phase up takes 朱果; riding: the mount dressed from the entry, got off by the panel's button.
	[Collection("InterClientEvent")]
	public class MountTests : InGameTest
	{
		const string MOUNT = "UI/Camera/Center/BGController/mountpanel(Clone)";

		void OpenMount()
		{
			Type("click " + GAME_CON + "ShortcutBar/Items/Mount");
			// Text is null until the label exists, so it is checked before EndsWith; the "5" is
			// the 元宝 one feeding costs.
			Until(() => Text(MOUNT + "/mUnLevelYuanBaoUpLabel") != null && Text(MOUNT + "/mUnLevelYuanBaoUpLabel").EndsWith("5"), "what feeding takes");
		}

		[Fact]
		public void TheMountPanelShowsTheMountAndFeedingRaisesTheStar()
		{
			// No crit, so one feeding adds its plain 60: 50 + 60 = 110 passes the first star's
			// 100, leaving 10/200 on the second star.
			mHost.mWorld.mountCritRate = 0;
			EnterGame();
			OpenMount();
			Assert.Equal("50", Text(MOUNT + "/mNowLife"));
			Assert.Equal("3 - 6", Text(MOUNT + "/mNowAC"));
			Assert.Equal("50/100", Text(MOUNT + "/mLevelBarLabel"));

			Type("send " + MOUNT + " Click_UpStar");
			Until(() => Text(MOUNT + "/mLevelBarLabel") == "10/200", "the next star's exp on the panel");
			Assert.Equal(10102001, Me.mount.mTypeId);
			Assert.Equal("80", Text(MOUNT + "/mNowLife"));
			// 88 元宝 less the 5 one feeding costs.
			Assert.Equal(88 - 5, Me.vcoin);
			Until(() => Text(GAME_CON + "LeftTop/Label_Coin") == "83", "the 元宝 left");
		}

		[Fact]
		public void ACritMultipliesTheExpAndShowsItsTimes()
		{
			// Every feeding crits, and the crit multiplies the 60 fed by a drawn 2 to 10.
			mHost.mWorld.mountCritRate = 100;
			EnterGame();
			OpenMount();
			Type("send " + MOUNT + " Click_UpStar");
			Until(() => Me.vcoin == 83, "the feeding");
			Until(() => !string.IsNullOrEmpty(Text(MOUNT + "/mCritNum")), "the crit's times");
			int times = int.Parse(Text(MOUNT + "/mCritNum"));
			Assert.InRange(times, 2, 10);
			// the stars' exp before this one (100, 200), the last star's full at 300
			int total = (Me.mount.mTypeId == 10102001 ? 100 : Me.mount.mTypeId == 10103001 ? 300 : 0) + Me.mount.mUExp;
			Assert.Equal(System.Math.Min(50 + 60 * times, 600), total);
		}

		[Fact]
		public void TheOneKeyUpgradeFeedsWhileTheVcoinLasts()
		{
			mHost.mWorld.mountCritRate = 0;
			// At 5 each, 12 元宝 pays for two feedings and leaves 2, too few for a third. 50 + 60 +
			// 60 = 170 is 70 past the first star's 100.
			mHost.mWorld.FindCharacter("战神无双").vcoin = 12;
			EnterGame();
			OpenMount();
			Type("send " + MOUNT + " OneKeyUp");
			Until(() => Me.vcoin == 2, "two feedings");
			Until(() => Text(MOUNT + "/mLevelBarLabel") == "70/200", "the exp of two feedings");
			// Sixty idle frames with 2 元宝 unchanged show that the one-key upgrade stops rather
			// than trying again.
			mConsole.Frames(60);
			Assert.Equal(2, Me.vcoin);
		}

		[Fact]
		public void AtTheLastStarFullThePhaseUpTakesZhuGuo()
		{
			WorldCharacter c = mHost.mWorld.FindCharacter("战神无双");
			// Starts at the last star full, where feeding ends and only the phase up remains.
			c.mount.mTypeId = 10103001;
			c.mount.mUExp = 300;
			EnterGame();
			Type("click " + GAME_CON + "ShortcutBar/Items/Mount");
			Until(() => Text(MOUNT + "/mLevelUpLabel") != null && Text(MOUNT + "/mLevelUpLabel").EndsWith("朱果 x 1"), "what the phase up takes");

			// no 朱果: refused (the tip shows once the map is loaded)
			Until(() => DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2, "the map");
			Type("send " + MOUNT + " Click_MountUpPhase");
			Until(() => Tip("朱果不足"), "the refusal");
			Assert.Equal(10103001, Me.mount.mTypeId);

			// The 12102 added here is what the phase up then takes; its absence is what was
			// refused above.
			Me.items.Add(new WorldItem { pos = 30, type = 12102 });
			Type("send " + MOUNT + " Click_MountUpPhase");
			Until(() => Text(MOUNT + "/mLevelBarLabel") == "0/400", "the next phase on the panel");
			Assert.Equal(20101001, Me.mount.mTypeId);
			Assert.DoesNotContain(Me.items, i => i.type == 12102);
			Assert.Equal(1, Global.mInterClient.mMainCharacter.mMount);
			Assert.Equal("200", Text(MOUNT + "/mNowLife"));
		}

		// 逍遥子, without a mount, reaching 40 (坐骑系统) by his offline exp gets the first star (影驹, its preview's);
		// the mount's guide (OpenMount) after the unlock, tapped twice, opens the panel on it
		[Fact]
		public void ReachingTheMountsLevelGivesTheFirstMountWhosePanelTheGuideOpens()
		{
			const string GUIDE = "UI/Camera/Center/Windows/OpenMountTips";
			// Two days offline, counted in minutes.
			GameScripts.SetLogout(mHost, "逍遥子", 2 * 24 * 60);
			GameSession.SetLevel(mHost, "逍遥子", 39, 0, 14400);
			EnterGame("test2");
			Until(() => Shown("UI/Camera/Center/BGController/offlinepanel(Clone)"), "the offline panel");
			Type("send UI/Camera/Center/BGController/offlinepanel(Clone) AddExp");
			Until(() => Shown(GAME_CON + "ShortcutBar/NewFunctionBg"), "the unlock animation");
			Type("click " + GAME_CON + "ShortcutBar/NewFunctionBg");
			Until(() => Shown(GUIDE), "the mount's guide");
			// The guide is tapped twice, with frames between the taps.
			Type("frames 1", "click " + GUIDE + "/Kuang", "frames 2", "click " + GUIDE + "/Kuang");
			Until(() => Text(MOUNT + "/mNowLife") == "50", "the mount panel the guide opens");
			Assert.Equal(10101001, Me.mount.mTypeId);
		}

		// 逍遥子, at 40 in the world without a mount, holds the one reaching 坐骑系统 gives: his panel shows 影驹
		[Fact]
		public void PastTheMountsLevelThePanelShowsTheMountReachingItGives()
		{
			EnterGame("test2");
			Until(() => Shown(GAME_CON + "ShortcutBar/Items/Mount/ItemIcon"), "the mount's button");
			Type("click " + GAME_CON + "ShortcutBar/Items/Mount");
			Until(() => Text(MOUNT + "/mNowLife") == "50", "the mount panel on 影驹");
		}

		[Fact]
		public void TheMountIsRiddenFromTheEntryAndGotOffByThePanel()
		{
			EnterGame();
			Until(() => DisplayMap.mTarget.mPlayer.Action == 8, "riding");
			OpenMount();
			Type("send " + MOUNT + " ChangeMountStatus");
			Assert.True(DisplayMap.mTarget.mMountClose);
			Type("drag " + GAME_CON + "Joystick 540 360");
			Until(() => DisplayMap.mTarget.mPlayer.Action == 2, "walking, not riding");
			Type("release " + GAME_CON + "Joystick");
		}
	}
}
