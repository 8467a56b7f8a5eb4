using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The events' jobs as the Player runs them (stubs/Player/runs/events.txt): a new character's first entry
	// (in the new players' village) shows the new player's tips, whose "start game" opens the main interface.
	[Collection("InterClientEvent")]
	public class EventsTests : InGameTest
	{
		const string CREATE_CHAR = LOGIN + "createcharacter(Clone)";
		const string TIPS = LOGIN + "NewPlayerTips(Clone)";

		// the first entry is the program's (static): the next program starts without it
		public override void Dispose()
		{
			base.Dispose();
			DisplayMap.mIsFirstInGame = false;
		}

		[Fact]
		public void ANewCharactersFirstEntryShowsTheTipsAndStartGameOpensTheMainInterface()
		{
			StartPlayer();
			Until(() => !string.IsNullOrEmpty(Text(LOGIN_PANEL + "/mServerName")), "the login panel");
			Type("send " + LOGIN_PANEL + " EnterGame_Click");
			Until(() => !string.IsNullOrEmpty(Text(SELECT_CHAR + "/CharName")), "the character list");
			Type("send " + SELECT_CHAR + " AddCharater");
			Until(() => Shown(CREATE_CHAR + "/mCreateNameLabel"), "the create panel");
			Type("type " + CREATE_CHAR + "/NameInput 新人", "send " + CREATE_CHAR + " GotoCreateCharacter");
			Until(() => Shown(TIPS), "the new player's tips");
			Assert.Equal("新人", Text(TIPS + "/mNameLabel"));
			Assert.False(Shown("UI/Camera/LittleMap"));

			Type("send " + TIPS + " StartGame");
			Until(() => !Shown(TIPS) && Shown("UI/Camera/LittleMap"), "the main interface");
			Assert.False(DisplayMap.mIsFirstInGame);
			Assert.Equal("新手村", Text("UI/Camera/LittleMap/Label_MapName"));
		}
	}
}
