using Xunit;

namespace Game.Tests.InGame
{
	// A level up's window (AddPoint): the guide's 学艺 opens his window talk (NewDialogControllerSpecial); its
	// button records the character's attributes (NewDialogButton's attrrec) and asks for 修炼, which buys a level
	// with gold; the server's window 300 (SevenDayActivity) opens AddPoint with the attributes before and after.
	[Collection("InterClientEvent")]
	public class AddPointTests : InGameTest
	{
		const string SPECIAL = "UI/Camera/Center/DialogPanelSpecial";
		const string BUTTON = SPECIAL + "/mContent/Res_Button(Clone)";
		const string ADD_POINT = "UI/Camera/Center/Windows/AddPointPanel(Clone)";

		[Fact]
		public void TheGuidesTrainingRaisesALevelAndTheLevelUpWindowShowsIt()
		{
			GoFromTheGuideTo("event:talk_learn");
			Until(() => Text(BUTTON + "/mlabel") == "修炼", "the guide's window");
			Type("click " + BUTTON);
			Until(() => Shown(ADD_POINT), "the level-up window");
			// The guide's window closes when the level-up window opens.
			Assert.False(Shown(SPECIAL));
			Assert.Equal("35", Text(ADD_POINT + "/BeforeLevel"));
			Assert.Equal("36", Text(ADD_POINT + "/AfterLevel"));
			Assert.Equal("40", Text(ADD_POINT + "/AddHP"));
			Assert.Equal("物攻", Text(ADD_POINT + "/ATKTitle"));
			Assert.Equal("3", Text(ADD_POINT + "/AddATK"));
			Assert.Equal("2", Text(ADD_POINT + "/AddMDF"));
			Assert.Equal(36, Me.level);
			Assert.Equal(45, Me.dc);
			// The training costs 5000 gold, taken from the 52300 the character starts with (the
			// bag shows 52300).
			Assert.Equal(52300 - 5000, Me.gold);
			// Once the window has shown, the attributes the button recorded are left empty.
			Assert.Equal(string.Empty, UI.OldCharPoint);

			Type("send " + ADD_POINT + " On_Destroy");
			Until(() => !Shown(ADD_POINT), "the window closed");
		}

		[Fact]
		public void WithoutTheGoldTheTrainingIsRefusedAndNoWindowShows()
		{
			GoFromTheGuideTo("event:talk_learn");
			Until(() => Text(BUTTON + "/mlabel") == "修炼", "the guide's window");
			Until(() => DisplayMap.mGround.initflag == 2, "the loading's end (tips show from then)");
			// The gold is changed under the world's lock, the same object the host works on.
			lock (mHost.mWorld)
				Me.gold = 4999;
			Type("click " + BUTTON);
			Until(() => Tip("金币不足"), "the gold tip");
			Assert.False(Shown(ADD_POINT));
			Assert.Equal(35, Me.level);
			Assert.Equal(4999, Me.gold);
			// The client's own copy of the character stays at 35 too.
			Assert.Equal(35, Global.mInterClient.mMainCharacter.mLevel);
		}
	}
}
