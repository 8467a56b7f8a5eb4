using GameServer;
using Xunit;

namespace Game.Tests.InGame
{
	// The rebirth as the Player runs it (stubs/Player/runs/rebirth.txt): the 转生使者's panel shows his talk with the
	// rebirth's needs and the points (RebirthPanel, world.json "reborns"); points are spread (RebornAttributeChange)
	// and given back for 999 元宝 (type 100); the rebirth (RebornUpdate) raises the rebirth level, takes levels and
	// gold and shows the success tip on the reborn character; below the needed level the panel refuses with its tip.
	[Collection("InterClientEvent")]
	public class RebirthTests : InGameTest
	{
		const string ENVOY = "UI/Camera/Center/Windows/zhuanshengshizhe(Clone)";

		[Fact]
		public void PointsAreSpreadAndTheRebirthRaisesTheRebirthLevel()
		{
			// The needed level is lowered to 30 so his 35 reaches it; the refusal test below keeps
			// the world's 80.
			mHost.mWorld.reborns[0].level = 30;
			mHost.mWorld.accounts[0].characters[0].rebornPoints = 100;
			mHost.mWorld.accounts[0].characters[0].vcoin = 1000;
			GoFromTheGuideTo("event:local_goto_tc_333_270_转生使者");
			// Waits on the points label, so the other labels are read only once the panel's answer
			// is in.
			Until(() => Text(ENVOY + "/Label_Surplus") == "100", "the envoy's panel with the points");
			Assert.Equal("0转", Text(ENVOY + "/Label_NowRebLevel"));
			Assert.Equal("30", Text(ENVOY + "/Label_nextLevel"));
			Assert.Equal("50000", Text(ENVOY + "/Label_RebNeedGameMoney"));

			// two of 物攻 (17 points each)
			Type("send " + ENVOY + " addPoint 0", "send " + ENVOY + " addPoint 0");
			// Each addPoint adds 17 to the shown value, so two read 34/17; the spread count below
			// is 2.
			Assert.Equal("34/17", Text(ENVOY + "/Label_NowNum0"));
			Type("send " + ENVOY + " EnterPoint");
			Until(() => Text(ENVOY + "/Label_Surplus") == "66", "the points spread");
			Assert.Equal("2", Text(ENVOY + "/Label_AllNum0"));
			Assert.Equal(2, Me.rebornAttrs[0]);

			// cleared for 999 元宝: the points back
			Type("send " + ENVOY + " ClearPoint", "send " + ENVOY + " EnterClearPoint");
			Until(() => Text(ENVOY + "/Label_Surplus") == "100", "the points cleared");
			Assert.Equal("0", Text(ENVOY + "/Label_AllNum0"));
			// The 1000 set above, less 999 for the clearing, leaves 1.
			Assert.Equal(1000 - 999, Me.vcoin);

			Type("send " + ENVOY + " EnterReb");
			Until(() => Shown("UI/Camera/Center/Windows/zhuanshengsuccessprefab(Clone)"), "the rebirth's success tip");
			Assert.Equal(1, Me.reborn);
			// The rebirth takes 20 levels and the panel's 50000 gold: level 35 to 15, gold 52300
			// to 2300, and the points rise from 100 by 200.
			Assert.Equal(35 - 20, Me.level);
			Assert.Equal(52300 - 50000, Me.gold);
			Assert.Equal(100 + 200, Me.rebornPoints);
			Assert.Equal(1, Global.mInterClient.mMainCharacter.mRebornLevel);
			// The level shows one sprite per digit, so 15 is "1" then "5".
			Assert.Equal("1", UI._DisplayGround._LeftTopController.levelSpriteList[0].spriteName);		// the left top: level 15
			Assert.Equal("5", UI._DisplayGround._LeftTopController.levelSpriteList[1].spriteName);
		}

		[Fact]
		public void BelowTheNeededLevelThePanelRefuses()
		{
			GoFromTheGuideTo("event:local_goto_tc_333_270_转生使者");
			// Without the first test's 30, the panel asks for level 80, above his 35.
			Until(() => Text(ENVOY + "/Label_nextLevel") == "80", "the envoy's panel");
			Type("send " + ENVOY + " EnterReb");
			Until(() => (Alert() ?? "").Contains("等级不足"), "the refusal");
			Assert.Equal(0, Me.reborn);
		}
	}
}
