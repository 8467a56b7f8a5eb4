using System;
using Xunit;

namespace Game.Tests.InGame
{
	// The death compensation as the Player runs it (stubs/Player/runs/activities.txt): once he has died
	// "deathGift"'s deaths times (3 here; he had died twice), reviving offers its items (DeadGift, the ICON talk
	// "compensation"); its button takes them (ServerScript "compensation") once.
	[Collection("InterClientEvent")]
	public class DeadGiftTests : InGameTest
	{
		const string REVIVAL = "UI/Camera/Center/Windows/revivalpanel(Clone)";
		const string GIFT = "UI/Camera/Center/Windows/DeadGiftPanel(Clone)";
		const uint CHICKEN = 50001;

		[Fact]
		public void TheThirdDeathOffersTheCompensationWhichIsTakenOnce()
		{
			// The chicken's attack of 1000 makes the fight end in his death.
			mHost.mWorld.FindMap("tc").FindMonster(CHICKEN).attack = 1000;
			mHost.mWorld.deathGift.deaths = 3;
			// Two earlier deaths make this one the third, matching the count of 3.
			mHost.mWorld.FindCharacter("战神无双").deaths = 2;
			EnterGame();
			// Counted before, so the gift's five are checked as added to what he had.
			int had = BagCount(10001);
			Until(() => DisplayMap.mLayerMid.find_object(CHICKEN) != null && DisplayMap.mGround.initflag == 2, "the chicken");
			Type("click " + GAME_CON + "MainPanel/AttackButton");
			Until(() => Shown(REVIVAL), "the revival panel");
			Assert.False(Shown(GIFT));
			Type("send " + REVIVAL + " BackCityRevival");
			Until(() => Shown(GIFT + "/ItemTran/10101"), "the compensation");
			Assert.Equal("死亡补偿礼包", Text(GIFT + "/Content"));
			Assert.Equal("5", Text(GIFT + "/ItemTran/10001/Num"));
			Assert.Equal(3, Me.deaths);

			Type("send " + GIFT + " ButtonClick");
			Until(() => !Shown(GIFT), "the panel closed");
			Until(() => BagCount(10001) == had + 5 && BagCount(10101) >= 5, "its items in the bag");
			Until(() => Tip("获得死亡补偿礼包"), "its float");
			Assert.True(Me.deathGiftTaken);
			// Taking the gift empties DeadGiveEquip.
			Assert.Equal(string.Empty, UI.DeadGiveEquip);
		}

		// a death short of the count offers nothing
		[Fact]
		public void ADeathShortOfTheCountOffersNothing()
		{
			mHost.mWorld.FindMap("tc").FindMonster(CHICKEN).attack = 1000;
			mHost.mWorld.deathGift.deaths = 3;
			// One earlier death makes this one the second, short of three.
			mHost.mWorld.FindCharacter("战神无双").deaths = 1;
			EnterGame();
			Until(() => DisplayMap.mLayerMid.find_object(CHICKEN) != null && DisplayMap.mGround.initflag == 2, "the chicken");
			Type("click " + GAME_CON + "MainPanel/AttackButton");
			Until(() => Shown(REVIVAL), "the revival panel");
			Type("send " + REVIVAL + " BackCityRevival");
			Until(() => Me.hp > 0 && !Shown(REVIVAL), "revived");
			// Thirty frames give a late offer time to show before asserting there is none.
			mConsole.Frames(30);
			Assert.False(Shown(GIFT));
			Assert.Equal(2, Me.deaths);
			Assert.False(Me.deathGiftTaken);
		}
	}
}
