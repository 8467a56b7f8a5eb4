using GameServer;
using Xunit;

namespace Game.Tests.InGame
{
	// The 神器神甲 showcase as the Player runs it (stubs/Player/runs/shops.txt): the mall's 神器神甲 button opens the
	// panel (sqsjpanel), whose script "hjwq" answers its tabs, a tab's goods and the chosen one with its price;
	// the purchase confirmed in its notice spends the 元宝 on the server and puts the item in the bag.
	[Collection("InterClientEvent")]
	public class ShenQiTests : InGameTest
	{
		const string MALL = "UI/Camera/Center/Windows/mallpanel(Clone)";
		const string SQSJ = "UI/Camera/Center/BGController/sqsjpanel(Clone)";
		const string RIGHT = SQSJ + "/Right/WidgetPrefab(Clone)";

		[Fact]
		public void TheShowcaseListsItsTabsAndGoodsAndAPurchaseSpendsVcoin()
		{
			EnterGame();
			Type("click " + GAME_CON + "ShortcutBar/Items/Mall");
			Until(() => Shown(MALL + "/mMallItemList/Item0"), "the mall");
			Type("send " + MALL + " SQSJ_Click");
			Until(() => Shown(SQSJ + "/Left/LeftButton1"), "the first tab's goods");
			// The price shows once the chosen goods are answered.
			Until(() => Text(RIGHT + "/Coast") == "50", "the first goods' price");
			Assert.True(Shown(SQSJ + "/Top/TopButton1"));

			// the purchase: its notice (queding) sends the buy
			Type("click " + RIGHT);
			Until(() => Shown(RIGHT + "/NoticePanel"), "the notice");
			Assert.Equal("确定花费50元宝购买炼狱？", Text(RIGHT + "/NoticePanel/BuyTip"));
			Type("send " + RIGHT + "/NoticePanel queding");
			// Waits on both the server's bag (one 炼狱 held before) and the client's 元宝: 88 - 50 =
			// 38.
			Until(() => mHost.mWorld.BagCount(Me, 20003) == 2 && Global.mInterClient.mMainCharacter.mVCoin == 88 - 50, "a second 炼狱 in the bag, 50 元宝 spent");
			Assert.Equal(88 - 50, Me.vcoin);
			Assert.False(Shown(RIGHT + "/NoticePanel"));

			// the second tab: 神甲 for 40, more than the 38 left
			Type("click " + SQSJ + "/Top/TopButton1");
			Until(() => Text(RIGHT + "/Coast") == "40", "the second tab's goods");
			// The 元宝不足 tip waits for the map to be shown, so the buy is sent only after it.
			Until(() => DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2, "the map");
			Type("click " + RIGHT, "send " + RIGHT + "/NoticePanel queding");
			Until(() => Tip("元宝不足"), "the refusal");
			// Nothing is added to the bag and no 元宝 are spent.
			Assert.Equal(0, mHost.mWorld.BagCount(Me, 30002));
			Assert.Equal(88 - 50, Me.vcoin);
		}
	}
}
