using Xunit;

namespace Game.Tests.InGame
{
	// The mount panel's job as the Player runs it (stubs/Player/runs/mount.txt): HUD "Mount" opens the panel with
	// the character's mount from the server (script "MountSystem" 100) and what feeding takes (200); feeding
	// without a pill spends its 元宝 price and raises the exp, at the next exp the star.
	[Collection("InterClientEvent")]
	public class MountTests : InGameTest
	{
		const string MOUNT = "UI/Camera/Center/BGController/mountpanel(Clone)";

		[Fact]
		public void TheMountPanelShowsTheMountAndFeedingSpendsVcoin()
		{
			EnterGame();
			Type("click " + GAME_CON + "ShortcutBar/Items/Mount");
			Until(() => Text(MOUNT + "/mUnLevelYuanBaoUpLabel") != null && Text(MOUNT + "/mUnLevelYuanBaoUpLabel").EndsWith("5"), "what feeding takes");
			Assert.Equal("50", Text(MOUNT + "/mNowLife"));
			Assert.Equal("3 - 6", Text(MOUNT + "/mNowAC"));
			Assert.Equal("50/100", Text(MOUNT + "/mLevelBarLabel"));

			Type("send " + MOUNT + " OneKeyUp");
			Until(() => Me.mount.mUExp == 10, "the next star");
			Assert.Equal(10000002, Me.mount.mTypeId);
			Assert.Equal(88 - 5, Me.vcoin);
			Until(() => Text(GAME_CON + "LeftTop/Label_Coin") == "83", "the 元宝 left");
		}
	}
}
