using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The events' jobs as the Player runs them (stubs/Player/runs/events.txt): a new character's first entry
	// (in the new players' village) shows the instruction splash, which a tap fades into the new player's tips,
	// whose "start game" opens the main interface;
	// entering a dungeon (神识之塔, by its exit in 土城) starts its count down with the floor's banner, and its
	// time ending puts the character out and closes it.
	[Collection("InterClientEvent")]
	public class EventsTests : InGameTest
	{
		const string CREATE_CHAR = LOGIN + "createcharacter(Clone)";
		const string TIPS = LOGIN + "NewPlayerTips(Clone)";
		const string SPLASH = LOGIN + "gameinstructionpanel(Clone)";
		const string COUNT_DOWN = "UI/Camera/Center/Windows/fbcounttime(Clone)";
		const string PK_COUNT = "UI/Camera/Center/Windows/pkcounttime(Clone)";

		// the first entry is the program's (static): the next program starts without it
		public override void Dispose()
		{
			// The flag is static and would otherwise carry into the next test. It is reset after
			// the base teardown.
			base.Dispose();
			DisplayMap.mIsFirstInGame = false;
		}

		[Fact]
		public void ANewCharactersFirstEntryShowsTheSplashThenTheTipsAndStartGameOpensTheMainInterface()
		{
			StartPlayer();
			Until(() => !string.IsNullOrEmpty(Text(LOGIN_PANEL + "/mServerName")), "the login panel");
			Type("send " + LOGIN_PANEL + " EnterGame_Click");
			Until(() => !string.IsNullOrEmpty(Text(SELECT_CHAR + "/CharName")), "the character list");
			Type("send " + SELECT_CHAR + " AddCharater");
			Until(() => Shown(CREATE_CHAR + "/mCreateNameLabel"), "the create panel");
			Type("type " + CREATE_CHAR + "/NameInput 新人", "send " + CREATE_CHAR + " GotoCreateCharacter");
			Until(() => Shown(SPLASH), "the instruction splash");
			Assert.False(Shown(TIPS));
			Type("send " + SPLASH + " On_Click");		// it fades, then sends QUITGAMEINST: the tips
			Until(() => Shown(TIPS), "the new player's tips");
			Assert.False(Shown(SPLASH));
			Assert.Equal("新人", Text(TIPS + "/mNameLabel"));
			// The main interface stays hidden until StartGame.
			Assert.False(Shown("UI/Camera/LittleMap"));

			Type("send " + TIPS + " StartGame");
			Until(() => !Shown(TIPS) && Shown("UI/Camera/LittleMap"), "the main interface");
			// StartGame clears the first entry flag.
			Assert.False(DisplayMap.mIsFirstInGame);
			Assert.Equal("新手村", Text("UI/Camera/LittleMap/Label_MapName"));
		}

		[Fact]
		public void ADungeonsCountDownStartsOnEnteringAndItsTimeEndingPutsTheCharacterOut()
		{
			// A three second limit, so the count down reads 00:0x and ends within the test.
			mHost.mWorld.FindMap("sszt").limitTime = 3;
			EnterGame();
			Until(() => DisplayMap.mBlockData != null, "the map");
			Type("drag " + GAME_CON + "Joystick 540 260");		// down left: the exit to 神识之塔
			Until(() => Me.map == "sszt", "the dungeon");
			// Released once inside the dungeon, otherwise the joystick keeps walking.
			Type("release " + GAME_CON + "Joystick");
			// Text gives null while the count down's panel is missing, hence the empty string.
			Until(() => (Text(COUNT_DOWN + "/time") ?? "").StartsWith("00:0"), "the count down");
			Assert.Equal("第1层", GameObject.Find(COUNT_DOWN).GetComponent<FBCOUNTTIME>().title.text);	// (hidden: the banner shows it)
			// The floor banner's label for the first floor.
			Assert.Equal("D1L", GameObject.Find("UI/Camera/Center/Windows").GetComponentsInChildren<ShenShiZhiTaLevel>()[0]._Label.text);

			Until(() => Me.map == "tc" && !Shown(COUNT_DOWN), "the time's end");
			Until(() => Text("UI/Camera/LittleMap/Label_MapName") == "土城", "the town");
		}

		// the arena (竞技场, its exit put down right of the character): its count down "竞猜倒计时" at 00:08 starts the PK
		// count down (PKCOUNTTIME: it flies in, then 4 .. 0 in the middle), which goes at its end
		[Fact]
		public void TheArenasCountDownStartsThePKCountDown()
		{
			// A ten second limit: the count reads 00:09 first, and at 00:08 the PK count down
			// starts.
			mHost.mWorld.FindMap("jjc").limitTime = 10;
			GameServer.WorldConn arena = mHost.mWorld.FindMap("tc").conns.Find(c => c.to == "jjc");
			arena.x = 333;		// its exit down right of the character
			arena.y = 269;
			EnterGame();
			Until(() => DisplayMap.mBlockData != null, "the map");
			// Dragged right, toward the arena's exit placed down right of him.
			Type("drag " + GAME_CON + "Joystick 740 260");
			Until(() => Me.map == "jjc", "the arena");
			Type("release " + GAME_CON + "Joystick");
			Until(() => Text(COUNT_DOWN + "/time") == "00:09", "the arena's count down");
			// At 00:09 the PK count down has not started.
			Assert.False(Shown(PK_COUNT));
			Until(() => Shown(PK_COUNT), "the PK count down");
			PKCOUNTTIME pk = GameObject.Find(PK_COUNT).GetComponent<PKCOUNTTIME>();
			System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
			Until(() =>
			{
				// Each new sprite is recorded in the order shown until the panel goes. The null
				// check covers the component once its object is destroyed.
				if (pk != null && !shown.Contains(pk.Tex.spriteName))
					shown.Add(pk.Tex.spriteName);
				return !Shown(PK_COUNT);
			}, "its end");
			Assert.Equal(new[] { null, "4", "3", "2", "1", "0" }, shown);	// (none yet while it flies in)
		}
	}
}
