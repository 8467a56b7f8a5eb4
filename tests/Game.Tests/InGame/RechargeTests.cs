using com.brivania.library;
using GameServer;
using Xunit;

namespace Game.Tests.InGame
{
	// The recharge panel's job as the Player runs it (stubs/Player/runs/shops.txt): the left top's recharge button
	// opens the panel with the amounts and their 元宝 from the server (script "chongzhi"); an amount's button asks
	// the web server for an order (GET_CPID) and goes to the SDK, which answers not paid: no 元宝 are credited.
	[Collection("InterClientEvent")]
	public class RechargeTests : InGameTest
	{
		const string RECHARGE = "UI/Camera/Center/BGController/bmppanel(Clone)";

		[Fact]
		public void ARechargeGoesToTheSdkAndIsNotPaid()
		{
			EnterGame();
			Type("click " + GAME_CON + "LeftTop/ChongZhiButton");
			// Waits on the first amount; the others are read only after it.
			Until(() => Text(RECHARGE + "/RightPanel/CZPrefab0/rmb") == "￥ 6", "the amounts");
			Assert.Equal("60", Text(RECHARGE + "/RightPanel/CZPrefab0/yuanbao"));
			Assert.Equal("980", Text(RECHARGE + "/RightPanel/CZPrefab2/yuanbao"));
			// The 980 amount carries 10 more 元宝 as its gift label.
			Assert.Equal("10", Text(RECHARGE + "/RightPanel/CZPrefab2/ZENGSONG(Clone)/yuanbao"));

			mConsole.Frames(2);
			Type("send " + RECHARGE + "/RightPanel/CZPrefab2 chongzhi");
			// One order made for the 980 amount, under his name.
			Until(() => mHost.mWorld.payOrders.Count == 1, "the order");
			WorldPayOrder order = mHost.mWorld.payOrders[0];
			Assert.Equal(980, order.coinNum);
			Assert.Equal("战神无双", order.name);
			// the SDK's answer (not paid) clears the charge
			Until(() => AFSDK.Values.ContainsKey("Game_Charge_Cpid") && AFSDK.Values["Game_Charge_Cpid"] == "", "the SDK's answer");
			// Leaves time for any credit to arrive before it is checked.
			mConsole.Frames(20);
			Assert.False(order.paid);
			// His 88 元宝 are unchanged.
			Assert.Equal(88, Me.vcoin);
			Assert.Null(Alert());
		}
	}
}
