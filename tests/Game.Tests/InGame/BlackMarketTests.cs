using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The black market (私货) as the Player runs it (stubs/Player/runs/events.txt): while the sale runs (its count
	// down, activity 152) the activity panel's 特惠 page shows its button; the panel (script "marketer") shows the
	// goods with the price before and now and the time left; buying spends the 元宝 and gives the goods once.
	[Collection("InterClientEvent")]
	public class BlackMarketTests : InGameTest
	{
		const string ACTIVITY = "UI/Camera/Center/BGController/activitypanel(Clone)";
		const string SIHUO = "UI/Camera/Center/BGController/sihuopanel(Clone)";

		[Fact]
		public void TheOfferShowsAndBuyingSpendsTheVcoinUntilSoldOut()
		{
			// A sale of 600 s shows as 09 minutes once counting down.
			mHost.mWorld.blackMarket.seconds = 600;
			EnterGame();
			int had = BagCount(20003);
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/THButton");
			Until(() => Shown(ACTIVITY + "/Items/8"), "the black market's button");
			Type("click " + ACTIVITY + "/Items/8");
			Until(() => Text(SIHUO + "/NewMoney") == "50", "the offer");
			Assert.Equal("200", Text(SIHUO + "/OldMoney"));
			Assert.True(Shown(SIHUO + "/20003"));
			Until(() => Text(SIHUO + "/Min") == "09", "the time left");	// 09:59 .. of 10 minutes

			Type("send " + SIHUO + " BuyNow");
			Until(() => BagCount(20003) == had + 1, "the goods in the bag");
			// The character's 88 元宝 less the price of 50.
			Assert.Equal(88 - 50, Me.vcoin);
			Until(() => Global.mInterClient.mMainCharacter.mVCoin == 38, "the 元宝 spent");

			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the floats wait for it
			// The stock was one, so a second buy is refused.
			Type("send " + SIHUO + " BuyNow");
			Until(() => Tip("商品已售完"), "sold out");
			Assert.Equal(38, Me.vcoin);
		}

		// short of 元宝: refused, nothing spent
		[Fact]
		public void TooFewVcoinIsRefused()
		{
			// One short of the price of 50.
			mHost.mWorld.FindCharacter("战神无双").vcoin = 49;
			EnterGame();
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/THButton");
			Until(() => Shown(ACTIVITY + "/Items/8"), "the black market's button");
			Type("click " + ACTIVITY + "/Items/8");
			Until(() => Text(SIHUO + "/NewMoney") == "50", "the offer");
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");
			Type("send " + SIHUO + " BuyNow");
			Until(() => Tip("元宝不足"), "the refusal");
			Assert.Equal(49, Me.vcoin);
			// A refused buy leaves the one in stock.
			Assert.Equal(1, mHost.mWorld.blackMarket.stock);
		}
	}
}
