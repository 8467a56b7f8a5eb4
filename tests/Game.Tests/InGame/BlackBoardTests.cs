using Xunit;

namespace Game.Tests.InGame
{
	// The war's black board (RETURN_BLACKBOARD: InterClient.mBlackBoardMsg) as the server stand-in pushes it
	// (its typed line board): it opens the ZYZ panel in place of the task list; an empty board closes it.
	// An actor's new name (RETURN_SENDNAMES) reaches its name on the map.
	[Collection("InterClientEvent")]
	public class BlackBoardTests : InGameTest
	{
		const string BOARD = "UI/Camera/Center/Windows/zyzpanel(Clone)";

		[Fact]
		public void TheBoardShowsInPlaceOfTheTasksUntilItIsEmpty()
		{
			EnterGame();
			// The board's fields are joined by "_": the first shows in mCampNum and the fourth in
			// mCampLabels[2].
			GameServer.GameSession.BlackBoardAll(mHost, "0_120_340_55");
			Until(() => Shown(BOARD), "the black board");
			ZYZ zyz = UnityEngine.GameObject.Find(BOARD).GetComponent<ZYZ>();
			Assert.Equal("0", zyz.mCampNum.text);
			Assert.Equal("55", zyz.mCampLabels[2].text);
			Assert.False(Shown(GAME_CON + "LeftTaskPanel"));

			// An empty board closes the panel and brings the task list back.
			GameServer.GameSession.BlackBoardAll(mHost, "");
			Until(() => !Shown(BOARD), "the board closed");
			Assert.True(Shown(GAME_CON + "LeftTaskPanel"));
		}

		[Fact]
		public void ANewNameReachesTheActorOnTheMap()
		{
			EnterGame();
			// The hero's actor has to be on the map first, or the name has nothing to reach.
			Until(() => DisplayMap.mLayerMid != null && DisplayMap.mLayerMid.find_object(Me.id) != null, "the hero on the map");
			// The name is changed on the server's character, which the push then sends.
			Me.name = "战神无敌";
			GameServer.GameSession.SendNamesAll(mHost, Me);
			Until(() => ((DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(Me.id)).mName == "战神无敌", "the new name");
		}
	}
}
