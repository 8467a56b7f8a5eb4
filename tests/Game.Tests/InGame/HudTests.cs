using InterMsg;
using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The HUD: its buttons open their panels by a click, as a player's tap.
	[Collection("InterClientEvent")]
	public class HudTests : InGameTest
	{
		const string BAR = GAME_CON + "ShortcutBar/Items/";
		const string SETTINGS = "UI/Camera/Center/BGController/settingpanel(Clone)";

		[Fact]
		public void AShortcutButtonOpensItsPanelByItsKey()
		{
			EnterGame();
			Type("click " + BAR + "Role");
			Until(() => UI.attributePanel != null, "the role panel");
			Assert.True(UI.attributePanel.activeInHierarchy);

			// the close button takes it away
			Type("click " + GAME_CON + "GamePanelOut", "frames 2");
			Assert.Null(UI.attributePanel);
			Assert.False(Shown("UI/Camera/Center/BGController/attributepanel(Clone)"));
		}
	
		// leaving: change role, change account (settings panel), the back key

		// (once the map's loading panel has gone: the way back shows it again)
		void OpenSettings()
		{
			Until(() => UI.loadingPanel == null, "the loading panel to go");
			Type("click " + BAR + "Set");
			Until(() => Shown(SETTINGS), "the settings panel");
			mConsole.Frames(2);
		}

		[Fact]
		public void ChangeRoleGoesBackToTheCharacterListOnANewConnection()
		{
			EnterGame();
			InterClient before = Global.mInterClient;
			OpenSettings();
			Type("send " + SETTINGS + " ChangeRoleButton_Click");
			Until(() => Shown(SELECT_CHAR + "/CharName") && Global.mInterClient != before, "the character list");
			Until(() => Text(SELECT_CHAR + "/CharName") == "战神无双", "the characters");
			Assert.False(Shown("UI/Camera/GameCon"));
			Type("send " + SELECT_CHAR + " StartGame");
			Until(() => Shown("UI/Camera/GameCon") && Me != null, "the game again");
		}

		[Fact]
		public void ChangeAccountGoesBackToTheLoginPanelThroughTheSdk()
		{
			EnterGame();
			OpenSettings();
			Type("send " + SETTINGS + " ChangeAccoutButton_Click");
			Until(() => !Shown("UI/Camera/GameCon") && !string.IsNullOrEmpty(Text(LOGIN_PANEL + "/mServerName")), "the login panel");
			Assert.Null(Me);
		}

		[Fact]
		public void TheBackKeyOpensTheSdksQuitDialogWhichEndsThePlayer()
		{
			EnterGame();
			Assert.True(mConsole.Execute("frames 1"));
			Assert.False(mConsole.Execute("key Escape"));
			Assert.True(Application.QuitRequested);
		}
	}
}
