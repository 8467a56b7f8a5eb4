using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The camp war (阵营战) as the Player runs it (stubs/Player/runs/events.txt): the war map 阵营战场 (its exit below
	// the character in 土城) puts him on a side and opens its black board (ZYZ) in place of the task list; a kill there
	// scores for him and his side; the war's time ending puts him out and the board goes.
	[Collection("InterClientEvent")]
	public class CampWarTests : InGameTest
	{
		const string BOARD = "UI/Camera/Center/Windows/zyzpanel(Clone)";
		const uint GUARD = 50201;

		[Fact]
		public void TheWarsBoardFollowsTheScoreAndGoesWhenTheWarEnds()
		{
			// A short war time lets the test see the war end and the character put back in 土城.
			mHost.mWorld.FindMap("zyzc").limitTime = 6;
			EnterGame();
			Until(() => DisplayMap.mBlockData != null, "the map");
			Type("drag " + GAME_CON + "Joystick 640 260");		// down: the exit to 阵营战场
			Until(() => Me.map == "zyzc", "the war map");
			// The joystick is only released once he is on the war map, so the walk is not cut
			// short.
			Type("release " + GAME_CON + "Joystick");
			Until(() => Shown(BOARD), "the black board");
			ZYZ zyz = GameObject.Find(BOARD).GetComponent<ZYZ>();
			Assert.Equal("神族", zyz.mCampLabels[0].text);		// the side with fewer there (none): 神族
			Assert.Equal("魔族", zyz.oCampLabels[0].text);
			Assert.Equal("0", zyz.mCampLabels[1].text);
			Assert.Equal("3", zyz.mCampNum.text);
			Assert.False(Shown(GAME_CON + "LeftTaskPanel"));

			Until(() => DisplayMap.mLayerMid.find_object(GUARD) != null, "the guard");
			Type("click " + GAME_CON + "MainPanel/AttackButton");
			// The first hit leaves the guard at 20 HP, so the second kills it.
			Until(() => ((DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(GUARD)).mCurHp == 20, "the first hit");
			System.Threading.Thread.Sleep(650);		// UseSkill holds a near skill 600 ms
			Type("click " + GAME_CON + "MainPanel/AttackButton");
			// A kill scores 10 for his side and 10 for him; the other side stays at 0.
			Until(() => zyz.mCampLabels[1].text == "10", "the side's score");
			Assert.Equal("10", zyz.mCampLabels[2].text);
			Assert.Equal("0", zyz.oCampLabels[1].text);
			ZYZParam first = zyz.mCampTran.GetComponentsInChildren<ZYZParam>()[0];
			Assert.Equal("1.战神无双", first.Name.text);
			Assert.Equal("10", first.Point.text);

			// When the war's time ends, he is back in 土城 and the board has closed.
			Until(() => Me.map == "tc" && !Shown(BOARD), "the war's end");
			Assert.True(Shown(GAME_CON + "LeftTaskPanel"));
		}
	}
}
