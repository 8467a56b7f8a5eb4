using GameServer;
using InterMsg;
using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The HUD: its buttons open their panels by a click, as a player's tap.
	[Collection("InterClientEvent")]
	public class HudTests : InGameTest
	{
		/// <summary>
		/// BAR_CON holds the bar's own parts (the hook button, the unlock animation's background);
		/// BAR holds its function buttons.
		/// </summary>
		const string BAR_CON = GAME_CON + "ShortcutBar/";
		const string BAR = BAR_CON + "Items/";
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
			// Closing destroys the panel rather than hiding it, so the field goes back to null.
			Assert.Null(UI.attributePanel);
			Assert.False(Shown("UI/Camera/Center/BGController/attributepanel(Clone)"));
		}
	
		// entering logs no exception of the preview and no engine error of GamePanel: the functions come once the map's
		// loader is there (their preview loads its animation) and the invitations once GamePanel is up, whose icon goes
		// by itself after 15 s
		[Fact]
		public void EnteringLogsNoErrorAndTheInvitationsIconGoesByItself()
		{
			System.Collections.Generic.List<string> errors = new System.Collections.Generic.List<string>();
			// Only warnings, errors and exceptions count, and only those naming the preview or
			// GamePanel.
			System.Action<string, LogType> log = (text, type) => { if (type != LogType.Log && (text.Contains("FunPreNotice") || text.Contains("GamePanel"))) lock (errors) errors.Add(text); };
			// Debug.logged is static, so the handler is taken off in finally; otherwise a failed
			// run would leave it collecting for later tests.
			Debug.logged += log;
			try
			{
				EnterGame();
				// Both must be present before the icon's going is awaited; otherwise an icon not
				// yet shown would pass at once.
				Until(() => Shown(GAME_CON + "GamePanel/mJYLIcon") && Shown("UI/Camera/Right/FunPreNotice/whole"), "the invitations' icon and the preview");
				Until(() => !Shown(GAME_CON + "GamePanel/mJYLIcon"), "the icon gone after its 15 s");	// the second invitation may come frames later
				Assert.Empty(errors);
			}
			finally
			{
				Debug.logged -= log;
			}
		}

		// the left top follows the character: level and power digits, portrait, VIP mark, gold and 元宝 (the
		// money the server gives the HUD once in the game); the PK-mode menu opens and a mode is sent; an
		// account without the anti-addiction limit gets no tip
		[Fact]
		public void TheLeftTopShowsTheCharacterAndItsPkModeMenuSendsTheMode()
		{
			const string LEFT_TOP = GAME_CON + "LeftTop/";
			EnterGame();
			// Level 35 is drawn as one sprite per digit, "3" then "5"; the power is drawn the same
			// way.
			Until(() => Text(LEFT_TOP + "Label_GameMoney") == "5w" && Sprite(LEFT_TOP + "levelSpriteList0") == "3", "the left top");
			Assert.Equal("88", Text(LEFT_TOP + "Label_Coin"));
			Assert.Equal("5", Sprite(LEFT_TOP + "levelSpriteList1"));
			// Four digits, 1860, and no fifth sprite shown.
			Assert.Equal("1860", Sprite(LEFT_TOP + "powerGrid/Power0") + Sprite(LEFT_TOP + "powerGrid/Power1")
				+ Sprite(LEFT_TOP + "powerGrid/Power2") + Sprite(LEFT_TOP + "powerGrid/Power3"));
			Assert.False(Shown(LEFT_TOP + "powerGrid/Power4"));
			Assert.Equal("MalePriests", Sprite(LEFT_TOP + "Portrait"));
			Assert.Equal("VIP_c", Sprite(LEFT_TOP + "VipButtonBg"));
			Assert.False(Shown("UI/Camera/Center/FCM"));
			Assert.False(Shown(LEFT_TOP + "offlineTips"));

			Assert.Equal(101, Global.mInterClient.mMainCharacter.mAttackMode);	// the server's peace from the entry on

			Type("click " + LEFT_TOP + "PeaceMode", "frames 1");
			foreach (string mode in new[] { "0.PeaceButton", "1.EvilButton", "2.CampButton", "3.GuildButton", "4.TeamButton", "5.AllButton" })
				Assert.True(Shown(LEFT_TOP + "OtherPanel(Clone)/" + mode), mode);
			Type("click " + LEFT_TOP + "OtherPanel(Clone)/5.AllButton");
			Until(() => mHost.Received(MessageType.CM_CHANGE_ATTACK_MODE) == 2, "the attack mode");	// the left top's peace at the entry, then the menu's
		}

		// the offline tip: 逍遥子, in after two days offline, has it on the left top (the mail tip gives way) while
		// his offline exp waits; a click opens the offline panel, and the exp taken takes the tip away
		[Fact]
		public void TheOfflineTipShowsWhileTheOfflineExpWaits()
		{
			const string LEFT_TOP = GAME_CON + "LeftTop/";
			const string OFFLINE = "UI/Camera/Center/BGController/offlinepanel(Clone)";
			// 2 × 24 × 60 = 2880 minutes, two days.
			GameScripts.SetLogout(mHost, "逍遥子", 2 * 24 * 60);
			EnterGame("test2");
			Until(() => Shown(LEFT_TOP + "offlineTips") && Shown(OFFLINE), "the offline tip and panel");
			Assert.False(Shown(LEFT_TOP + "emailTips"));
			// The offline panel opens by itself on entry; it is closed so that the tip's click is
			// what opens it again.
			Type("click " + GAME_CON + "GamePanelOut");
			Until(() => !Shown(OFFLINE), "the offline panel closed");

			Type("click " + LEFT_TOP + "offlineTips");
			Until(() => Shown(OFFLINE) && DisplayMap.mGround.initflag == 2, "the offline panel again");
			Assert.True(Shown(LEFT_TOP + "offlineTips"));
			Type("send " + OFFLINE + " AddExp");
			Until(() => !Shown(LEFT_TOP + "offlineTips"), "the tip gone with the exp taken");
		}

		// an account under the anti-addiction limit: its tip shows in the anti-addiction window
		[Fact]
		public void TheChinaLimitShowsItsTip()
		{
			EnterGame("young");
			Until(() => Shown("UI/Camera/Center/FCM"), "the anti-addiction window");
			Assert.Equal("您是防沉迷用户，今日已累计在线75分钟，累计在线满3小时后游戏收益减半", Text("UI/Camera/Center/FCM/mChinaLimitTipsLab"));
		}

		// new functions: at level 35 the functions up to 元神系统 (33) are open on the shortcut bar, 坐骑系统 (40)
		// and later ones stay locked, and the preview names the next with its level
		[Fact]
		public void TheFunctionsOfTheLevelAreOpenAndTheNextIsPreviewed()
		{
			const string NOTICE = "UI/Camera/Right/FunPreNotice/whole";
			EnterGame();
			Until(() => Shown(NOTICE), "the next function's preview");
			Assert.Equal("40级开启坐骑系统", Text("UI/Camera/Right/FunPreNotice/tipTop"));
			foreach (string open in new[] { "Skill", "Furnace", "Guild", "Ranking", "Spirit" })
			{
				Assert.True(Shown(BAR + open + "/ItemIcon"), open);
				// An open function shows its icon without the lock's foreground.
				Assert.False(Shown(BAR + open + "/ItemIconForeground"), open);
			}
			foreach (string locked in new[] { "Mount", "Wing", "Medal" })
			{
				Assert.False(Shown(BAR + locked + "/ItemIcon"), locked);
				Assert.True(Shown(BAR + locked + "/ItemIconForeground"), locked);
				// A locked button also takes no tap, because its collider is off.
				Assert.False(GameObject.Find(BAR + locked).GetComponent<Collider>().enabled, locked);
			}
		}

		// a level up opens the functions of its level: 逍遥子 (14) taking his offline exp reaches 15, where
		// 装备强化 opens with its unlock animation; a tap on it unlocks the forge's button, whose guide
		// (GuildTips QiangHua) opens the forge and goes when the forge is closed
		[Fact]
		public void ALevelUpOpensTheFunctionsOfItsLevelWithTheUnlockAnimation()
		{
			const string OFFLINE = "UI/Camera/Center/BGController/offlinepanel(Clone)";
			const string GUIDE = "UI/Camera/Center/Windows/QiangHuaTips";
			GameScripts.SetLogout(mHost, "逍遥子", 2 * 24 * 60);
			lock (mHost.mWorld)
			{
				mHost.mWorld.FindCharacter("逍遥子").level = 14;
				mHost.mWorld.FindCharacter("逍遥子").exp = 40000;	// of 52000: the 14400 taken fill it
			}
			EnterGame("test2");
			Until(() => Shown(OFFLINE), "the offline panel");
			Type("send " + OFFLINE + " AddExp");
			Until(() => Shown(BAR_CON + "NewFunctionBg"), "the unlock animation");
			Assert.False(Shown(BAR + "Furnace/ItemIcon"));
			Type("click " + BAR_CON + "NewFunctionBg");
			Until(() => Shown(BAR + "Furnace/ItemIcon"), "the forge's button unlocked");
			Assert.False(Shown(BAR + "Furnace/ItemIconForeground"));
			Assert.True(GameObject.Find(BAR + "Furnace").GetComponent<Collider>().enabled);

			Until(() => Shown(GUIDE) && UI.smelterPanel != null, "the strengthen guide and the forge it opens");
			Type("click " + GAME_CON + "GamePanelOut");
			Until(() => GameObject.Find(GUIDE) == null, "the guide gone with the forge");
		}

		// several functions on one level up: 逍遥子 (29) taking his offline exp reaches 33, where 排行系统 (30) and
		// 元神系统 (33) open; their unlock animations play one after the other, each tap unlocking its button
		[Fact]
		public void SeveralFunctionsOfALevelUpUnlockOneAfterTheOther()
		{
			const string OFFLINE = "UI/Camera/Center/BGController/offlinepanel(Clone)";
			GameScripts.SetLogout(mHost, "逍遥子", 2 * 24 * 60);
			GameSession.SetLevel(mHost, "逍遥子", 29, 0, 3600);	// the 14400 taken fill four levels
			EnterGame("test2");
			Until(() => Shown(OFFLINE), "the offline panel");
			Type("send " + OFFLINE + " AddExp");
			Until(() => Shown(BAR_CON + "NewFunctionBg"), "the first unlock animation");
			Assert.False(Shown(BAR + "Ranking/ItemIcon"));
			Assert.False(Shown(BAR + "Spirit/ItemIcon"));
			Type("click " + BAR_CON + "NewFunctionBg");
			Until(() => Shown(BAR + "Ranking/ItemIcon"), "the ranking's button unlocked");
			Assert.False(Shown(BAR + "Spirit/ItemIcon"));
			// The background may still be the first animation's, fading; the effect flag shows
			// that the second one has begun.
			Until(() => Shown(BAR_CON + "NewFunctionBg") && ShortcutBarController.ShowNewFunctionEffect, "the second unlock animation");
			Type("click " + BAR_CON + "NewFunctionBg");
			Until(() => Shown(BAR + "Spirit/ItemIcon"), "the spirit's button unlocked");
			Assert.True(GameObject.Find(BAR + "Ranking").GetComponent<Collider>().enabled);
			Assert.True(GameObject.Find(BAR + "Spirit").GetComponent<Collider>().enabled);
		}

		// the last functions: 逍遥子 (48) taking his offline exp reaches 62, where 翅膀系统 (50), the one previewed, and
		// 勋章系统 (60) open; none is left to open, so the preview goes
		[Fact]
		public void TheLastFunctionOpenedTakesThePreviewAway()
		{
			const string NOTICE = "UI/Camera/Right/FunPreNotice/whole";
			const string OFFLINE = "UI/Camera/Center/BGController/offlinepanel(Clone)";
			GameScripts.SetLogout(mHost, "逍遥子", 24 * 60);
			GameSession.SetLevel(mHost, "逍遥子", 48, 0, 1000);	// the 14400 taken fill 14 levels
			EnterGame("test2");
			Until(() => Shown(OFFLINE) && Shown(NOTICE), "the offline panel and the preview");
			Assert.Equal("50级开启翅膀系统", Text("UI/Camera/Right/FunPreNotice/tipTop"));
			Type("send " + OFFLINE + " AddExp");
			Until(() => Shown(BAR_CON + "NewFunctionBg"), "the wing's unlock animation");
			Assert.False(Shown(NOTICE));
			Type("click " + BAR_CON + "NewFunctionBg");
			// Waiting for the fade keeps the next Shown from matching the wing's animation still
			// on screen.
			Until(() => !Shown(BAR_CON + "NewFunctionBg"), "the wing's animation faded");
			Until(() => Shown(BAR_CON + "NewFunctionBg"), "the medal's unlock animation");
			Type("click " + BAR_CON + "NewFunctionBg");
			Until(() => Shown(BAR + "Medal/ItemIcon"), "the medal's button unlocked");
			Assert.False(Shown(NOTICE));
			Assert.True(Shown(BAR + "Medal/ItemIcon"));
		}

		// the guild's guide: 逍遥子 (21) reaching 22 opens 公会系统; after its unlock animation the guide (GuildTips
		// OpenGuild) points at the shortcut bar, then at the guild button, whose panel it opens; the panel closed,
		// the guide goes and is marked done for the character
		[Fact]
		public void TheGuildsGuideFollowsItsUnlockAndGoesWithTheGuildPanel()
		{
			const string GUIDE = "UI/Camera/Center/Windows/OpenGuildTips";
			GuildLevelUp(false);
			Until(() => Shown(GUIDE), "the guild's guide");
			Type("frames 1", "click " + GUIDE + "/Kuang");
			Transform frame = GameObject.Find(GUIDE + "/Kuang").transform, button = GameObject.Find(BAR + "Guild").transform;
			// Only x and y are compared, so the frame and the button need not share a depth.
			Until(() => (Vector2)frame.position == (Vector2)button.position, "the guide's frame on the guild's button");
			Assert.True(Shown(GUIDE + "/StaticArrow"));
			Type("click " + GUIDE + "/Kuang");
			Until(() => UI.guildPanel != null, "the guild panel the guide opens");
			Type("click " + GAME_CON + "GamePanelOut");
			Until(() => GameObject.Find(GUIDE) == null, "the guide gone with the guild panel");
			// The guide's done mark is the character's name under the key mGuildTips;
			// FunctionLevelUp sets it the same way.
			Assert.Equal("逍遥子", PlayerPrefs.GetString("mGuildTips"));
		}

		// a character who has done the guild's guide does not get it again
		[Fact]
		public void TheGuildsGuideShowsOncePerCharacter()
		{
			GuildLevelUp(true);
			// A guide that does not come can only be shown by waiting; 100 frames give it the
			// chance.
			mConsole.Frames(100);
			Assert.Null(UI.guildTipsPanel);
		}

		// the spirit's guide: 逍遥子 (32) reaching 33 opens 元神系统; after its unlock animation the guide (GuildTips
		// OpenSpirit) points at the spirit's button, opens the spirit panel, walks through its steps and, at
		// its last, goes with the panel and tells the server it is done (ServerScript "ys")
		[Fact]
		public void TheSpiritsGuideFollowsItsUnlockThroughTheSpiritPanel()
		{
			const string GUIDE = "UI/Camera/Center/Windows/OpenSpiritTips";
			FunctionLevelUp(32, "Spirit", null);
			Until(() => Shown(GUIDE), "the spirit's guide");
			Type("frames 1", "click " + GUIDE + "/Kuang");
			Transform frame = GameObject.Find(GUIDE + "/Kuang").transform, button = GameObject.Find(BAR + "Spirit").transform;
			Until(() => (Vector2)frame.position == (Vector2)button.position, "the guide's frame on the spirit's button");
			Type("click " + GUIDE + "/Kuang");
			Until(() => UI.spiritPanel != null, "the spirit panel the guide opens");
			// Three more taps, five frames apart, walk the guide's remaining steps.
			for (int step = 0; step < 3; step++)
				Type("frames 5", "click " + GUIDE + "/Kuang");
			Until(() => GameObject.Find(GUIDE) == null && UI.spiritPanel == null, "the guide gone with the spirit panel");
		}

		// 逍遥子 from 21 to 22 by his offline exp: 公会系统's unlock animation, tapped (guideDone: his guide marked done)
		void GuildLevelUp(bool guideDone)
		{
			FunctionLevelUp(21, "Guild", guideDone ? "mGuildTips" : null);
		}

		// 逍遥子 from level to level + 1 by his offline exp: the unlock animation of the function of that level,
		// tapped till its button is unlocked (doneTips: the PlayerPrefs key of its guide marked done for him)
		void FunctionLevelUp(int level, string button, string doneTips)
		{
			const string OFFLINE = "UI/Camera/Center/BGController/offlinepanel(Clone)";
			GameScripts.SetLogout(mHost, "逍遥子", 2 * 24 * 60);
			// At 14400 a level, the 14400 the offline exp gives make exactly one level, as from 21
			// to 22 or 32 to 33.
			GameSession.SetLevel(mHost, "逍遥子", level, 0, 14400);
			EnterGame("test2");
			if (doneTips != null)
				PlayerPrefs.SetString(doneTips, "逍遥子");
			Until(() => Shown(OFFLINE), "the offline panel");
			Type("send " + OFFLINE + " AddExp");
			Until(() => Shown(BAR_CON + "NewFunctionBg"), "the unlock animation");
			Type("click " + BAR_CON + "NewFunctionBg");
			Until(() => Shown(BAR + button + "/ItemIcon"), "the function's button unlocked");
		}

		static string Sprite(string path)
		{
			UISprite[] sprites = GameObject.Find(path).GetComponents<UISprite>();
			// Null for an object with no sprite.
			return sprites.Length == 0 ? null : sprites[0].spriteName;
		}

		// settings: the effects page's shown players limit, the music page's background music, kept in
		// PlayerPrefs across a restart of the Player
		[Fact]
		public void SettingsChangeShownPlayersAndMusicAndAreKeptAcrossARestart()
		{
			EnterGame();
			OpenSettings();
			Type("send " + SETTINGS + "/EffectSettingPanel SelectLimit_0",
				"send " + SETTINGS + " Click_Music", "frames 2",
				"send " + SETTINGS + "/MusicSettingPanel GameMusic_Click");
			Assert.Equal(0, DisplayMap.mShowPlayerNum);
			// The music is turned off at the end of its fade, so the test waits for it.
			Until(() => !UI.GameMusic[0].enabled, "the music to fade out");

			Restart();
			// Cleared first, so the 0 after entry must be read back from the saved settings rather
			// than left over.
			DisplayMap.mShowPlayerNum = -1;
			EnterGame();
			Assert.Equal(0, DisplayMap.mShowPlayerNum);
			Assert.All(UI.GameMusic, music => Assert.False(music.enabled));
			OpenSettings();
			Type("send " + SETTINGS + " Click_Music", "frames 2");
			Assert.False(Shown(SETTINGS + "/MusicSettingPanel/checkBox1"));
		}

		// the hook (auto-fight) page: a ticked option and a potion percentage, saved, are the hook's settings,
		// kept across a restart
		[Fact]
		public void TheHookPagesChoicesAreKeptAcrossARestart()
		{
			const string HOOK = SETTINGS + "/HookPanel";
			EnterGame();
			OpenSettings();
			Type("send " + SETTINGS + " Click_Hook", "frames 2",
				"send " + HOOK + " SeletedController " + HOOK + "/HookOption3",
				"type " + HOOK + "/mNormalAutoHPLabel 60",
				"send " + HOOK + " SaveSetting");
			HookController hook = GameObject.Find("Game").GetComponent<HookController>();
			Assert.Equal(60, hook.mNormalAutoHPHighBP);
			Assert.Equal(1, hook.mHookSelectedList[3]);
			// Option 4, not chosen, stays unticked: only the chosen option is set.
			Assert.Equal(0, hook.mHookSelectedList[4]);

			Restart();
			EnterGame();
			hook = GameObject.Find("Game").GetComponent<HookController>();
			Assert.Equal(60, hook.mNormalAutoHPHighBP);
			Assert.Equal(1, hook.mHookSelectedList[3]);
			OpenSettings();
			Type("send " + SETTINGS + " Click_Hook", "frames 2");
			Assert.True(Shown(HOOK + "/HookOption3/Select"));
			Assert.False(Shown(HOOK + "/HookOption4/Select"));
			Assert.Equal("60", Text(HOOK + "/mNormalAutoHPLabel"));
		}

		// auto-fight: the hook button starts it, the character fights the monsters near him one after the
		// other by himself (walking to them), until the button stops it
		[Fact]
		public void TheHookButtonFightsTheMonstersNearByItselfUntilStopped()
		{
			WorldMap tc = mHost.mWorld.FindMap("tc");
			// With 50002 removed, the chicken and the scarecrow are the only monsters near.
			tc.monsters.RemoveAll(m => m.id == 50002);
			WorldMonster chicken = tc.FindMonster(50001), scarecrow = tc.FindMonster(50003);
			// A long respawn, so neither killed monster comes back before the check.
			chicken.respawn = scarecrow.respawn = 600;
			scarecrow.damage = 180;		// one blow left
			EnterGame();
			Until(() => DisplayMap.mLayerMid != null && DisplayMap.mLayerMid.find_object(50003) != null, "the monsters");
			Type("click " + GAME_CON + "ShortcutBar/mHookButton");
			Until(() => chicken.dead && scarecrow.dead, "both monsters killed");
			Assert.True(mHost.Received(MessageType.CM_WALK) + mHost.Received(MessageType.CM_SLOW_WALK) > 0, "the walk to the scarecrow, 6 cells off");

			Type("click " + GAME_CON + "ShortcutBar/mHookButton");
			// Stopping takes effect at once, with no wait before the check.
			Assert.Equal(AutoFightState.AUTO_NONE, DisplayMap.mAutoFightState);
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
			// Kept to tell the new connection from the old.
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
			// A filled server name marks the login panel as set up.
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
