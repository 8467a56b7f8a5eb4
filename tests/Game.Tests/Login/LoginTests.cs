/*
 * Runs the login flow end to end through the Player: the web server list and the remembered last
 * server, sign-in and authentication failures, the character list, creating and deleting
 * characters, and a lost connection before and after entering the game. It also counts the
 * requests and pings the host receives. Each test starts from InGameTest's Player and host, drives
 * panels with typed console lines such as send, click and type, and waits with Until for text or
 * objects to change. Every read or change of the host's world is made under its lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using GameServer;
using GarteRel;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;
using Game.Tests.InGame;

namespace Game.Tests.Login
{
	// The login jobs run as the Player runs them: the first scene built by PlayerScene, typed lines through
	// PlayerConsole, against the server stand-in in-process on free ports. InterClientEvent's events are static:
	// the tests that raise them share one collection.
	[Collection("InterClientEvent")]
	public class LoginTests : InGameTest
	{
		/// <summary>
		/// The create panel is an instantiated prefab, hence the (Clone) suffix under the login
		/// root.
		/// </summary>
		const string CREATE_CHAR = LOGIN + "createcharacter(Clone)";

		// signed in and on the login panel (the recommended or last server chosen)
		void ToLoginPanel(string user = "test")
		{
			StartPlayer(user);
			// The server name label fills only once a server has been chosen, so a non-empty name
			// means the panel is ready.
			Until(() => !string.IsNullOrEmpty(Text(LOGIN_PANEL + "/mServerName")), "the login panel");
		}

		// logged in: the character list
		void ToCharacterList()
		{
			ToLoginPanel();
			Type("send " + LOGIN_PANEL + " EnterGame_Click");
			// 战神无双 is the account's first character, so its name shows once the list has arrived.
			Until(() => Text(SELECT_CHAR + "/CharName") == "战神无双", "the character list");
		}

		WorldAccount Account(string name)
		{
			// Locked like every other access to mWorld here.
			lock (mHost.mWorld)
				return mHost.mWorld.FindAccount(name);
		}

		[Fact]
		public void SelectServerListsTheWebServersAndTheChosenOneIsTheGameServerNextTime()
		{
			// Added before the Player starts, so the list it fetches already holds the second area
			// with port 7999.
			lock (mHost.mWorld)
				mHost.mWorld.servers.Add(new Dictionary<string, string> { { "id", "2" }, { "name", "本地二区" }, { "gamearea", "2" }, { "area_id", "2" }, { "port", "7999" } });
			ToLoginPanel();
			Assert.Equal("本地一区", Text(LOGIN_PANEL + "/mServerName"));	// the recommended one

			Type("send " + LOGIN_PANEL + " SelectServer_Click");
			string list = LOGIN + "selectserver(Clone)/mServerList";
			string second = null;
			Until(() =>
			{
				GameObject servers = GameObject.Find(list);
				if (servers != null)
					foreach (Transform t in servers.transform)
						if (Text(list + "/" + t.name + "/mName") == "本地二区")
							second = list + "/" + t.name;
				return second != null;
			}, "the server list");
			Type("click " + second);
			Until(() => Text(LOGIN_PANEL + "/mServerName") == "本地二区", "the login panel with the chosen server");
			// Choosing a server also sets the port the game connects to.
			Assert.Equal(7999, Global.serverPort);
			Assert.False(Shown(LOGIN + "selectserver(Clone)"));

			// the next start (same data folder) logs in to the last server, and the list shows it as the last one
			Restart();
			ToLoginPanel();
			Assert.Equal("本地二区", Text(LOGIN_PANEL + "/mServerName"));
			Assert.Equal(7999, Global.serverPort);
			Type("send " + LOGIN_PANEL + " SelectServer_Click");
			Until(() => Text(LOGIN + "selectserver(Clone)/mLastGoServer/mName") == "本地二区", "the last server in the list");
		}

		[Fact]
		public void SignInWithAnAccountTheWebLoginDoesNotKnowShowsVerifyFailed()
		{
			ToLoginPanel("nobody");
			Type("send " + LOGIN_PANEL + " EnterGame_Click");
			Until(() => Shown(LOGIN + "mAuthenTips"), "the failure tip");
			Assert.Equal("验证失败！", Text(LOGIN + "tipsText"));
			// The web login refused the account, so no authenticate request reaches the game
			// server.
			Assert.Equal(0, mHost.Received(MessageType.CM_AUTHENTICATE));
			Assert.False(Shown(SELECT_CHAR));
		}

		[Fact]
		public void AuthenticateFailuresShowTheirTips()
		{
			// a full server answers 106: the full-server tip, and the login panel takes clicks again
			lock (mHost.mWorld)
				mHost.mWorld.maxOnline = 0;
			ToLoginPanel();
			Type("send " + LOGIN_PANEL + " EnterGame_Click");
			Until(() => Shown(LOGIN + "mServerFullTips"), "the full-server tip");
			Assert.True(GameObject.Find(LOGIN_PANEL + "/mEnterCollider").GetComponent<BoxCollider>().enabled);
			Assert.False(Shown(LOGIN + "mAuthenTips"));

			// 101-105: the login failure tip
			for (int code = 101; code <= 105; code++)
			{
				// Hidden first, so that each Shown check proves this code opened the tip.
				UI._LoginController.mAuthenTips.SetActive(false);
				// Each code is sent straight into the UI as an OPEN_CONNECTION_ERROR carrying the
				// code as param, with no server involved.
				Msgparam msg = new Msgparam(StateCode.OPEN_CONNECTION_ERROR);
				msg.param = code;
				UI.interToui(msg);
				// One frame lets the UI handle the message.
				mConsole.Frames(1);
				Assert.True(Shown(LOGIN + "mAuthenTips"), "tip for " + code);
				Assert.Equal("登陆失败，请稍后再试！", Text(LOGIN + "tipsText"));
			}
			Assert.False(Shown(SELECT_CHAR));
		}

		[Fact]
		public void TheCharacterListShowsTheAccountsCharacterAndEnteringLoadsTheMapAndTheHud()
		{
			ToCharacterList();
			Assert.Equal("Lv.35   战士", Text(SELECT_CHAR + "/CharLevelJob"));
			// Both of the account's characters are in the list.
			Assert.Equal(2, Global.mInterClient.mCharList.Count);

			Type("send " + SELECT_CHAR + " StartGame");
			string level = "UI/Camera/GameCon/LeftTop/levelSpriteList";
			// The HUD draws the level one digit per sprite: 35 puts 3 in sprite 0 and 5 in sprite
			// 1, and sprite 2 stays hidden.
			Until(() => Shown(level + "1") && GameObject.Find(level + "1").GetComponent<UISprite>().spriteName == "5", "the level on the HUD");
			Assert.Equal("3", GameObject.Find(level + "0").GetComponent<UISprite>().spriteName);
			Assert.False(Shown(level + "2"));
			Assert.Equal("战神无双 Lv.35", Text("Game/Hero(Clone)/mTextName"));
			Assert.Equal("土城", Text("UI/Camera/LittleMap/Label_MapName"));
			Until(() => DisplayMap.mLogicWidth == 400, "the map data");	// tc.vdm: 400 x 320 cells
			Until(() => !Shown(SELECT_CHAR) && !Shown(LOGIN + "Loading"), "the login panels to close");
		}

		[Fact]
		public void CreateNamesByTheChosenGenderRefusesATakenNameAndAddsTheNewCharacter()
		{
			ToCharacterList();
			Type("send " + SELECT_CHAR + " AddCharater");
			Until(() => Shown(CREATE_CHAR + "/mCreateNameLabel"), "the create panel");

			// the name offered is a surname and a forename of the gender shown, each time the panel opens
			FieldInfo surnames = typeof(CreateCharacter).GetField("mSurnameList", BindingFlags.Instance | BindingFlags.NonPublic);
			// The private name lists are read by reflection, so that the offered name can be
			// checked against them.
			FieldInfo men = typeof(CreateCharacter).GetField("mForenameList_Man", BindingFlags.Instance | BindingFlags.NonPublic);
			FieldInfo women = typeof(CreateCharacter).GetField("mForenameList_Woman", BindingFlags.Instance | BindingFlags.NonPublic);
			HashSet<int> seen = new HashSet<int>();
			// The panel is reopened at most 16 times until both genders have been seen, so the
			// loop cap bounds the wait.
			for (int i = 0; i < 16 && seen.Count < 2; i++)
			{
				CreateCharacter panel = GameObject.Find(CREATE_CHAR).GetComponent<CreateCharacter>();
				// CurShowSex 200 selects the male forenames, and any other value the female ones.
				List<string> forenames = (List<string>)(panel.CurShowSex == 200 ? men : women).GetValue(panel);
				string name = Text(CREATE_CHAR + "/mCreateNameLabel");
				Assert.Contains((List<string>)surnames.GetValue(panel), s => forenames.Exists(f => s + f == name));
				seen.Add(panel.CurShowSex);
				Global.mUIReceive.SendMessage("uiToui", new Msgparam((int)UIMessage.CREATECHARACTERPANEL_OUT));
				Global.mUIReceive.SendMessage("uiToui", new Msgparam((int)UIMessage.CREATECHARACTERPANEL_OPEN));
				// Waits for a new panel object, not the one just closed.
				Until(() => GameObject.Find(CREATE_CHAR) != null && GameObject.Find(CREATE_CHAR) != panel.gameObject, "the create panel again");
			}
			Assert.Equal(2, seen.Count);

			// 灵儿 already belongs to the account, so this create is refused and the count stays at
			// two.
			Type("type " + CREATE_CHAR + "/NameInput 灵儿", "send " + CREATE_CHAR + " GotoCreateCharacter");
			Until(() => Shown(CREATE_CHAR + "/mFailCreateTips"), "the name-taken tip");
			Assert.Equal("你输入的名字已被占用，请重新输入", Text(CREATE_CHAR + "/mTipsTextLab"));
			Assert.Equal(2, Account("test").characters.Count);

			CreateCharacter create = GameObject.Find(CREATE_CHAR).GetComponent<CreateCharacter>();
			// Read before the create, so the new character can be checked against the job and
			// gender the panel showed.
			int job = create.CurShowJob, gender = create.CurShowSex;
			Type("send " + CREATE_CHAR + " QuitNameExist", "type " + CREATE_CHAR + "/NameInput 小七", "send " + CREATE_CHAR + " GotoCreateCharacter");
			Until(() => Global.mInterClient.mCharList.Exists(c => c.mName == "小七"), "the new character in the list");
			WorldCharacter made = Account("test").Find("小七");
			Assert.Equal(job, made.job);
			Assert.Equal(gender, made.gender);
			Assert.Equal(3, Global.mInterClient.mCharList.Count);
		}

		[Fact]
		public void DeleteShrinksTheListAndAFailureShowsTheTip()
		{
			ToCharacterList();
			Type("send " + SELECT_CHAR + " ShowDeleteTips");
			Assert.True(Shown(SELECT_CHAR + "/mDelTips"));
			Type("send " + SELECT_CHAR + " DeleteCharacter");
			Until(() => Global.mInterClient.mCharList.Count == 1, "the list to shrink");
			Assert.Null(Account("test").Find("战神无双"));
			// Deleting removed the selected first character, leaving 灵儿 alone.
			Assert.Equal("灵儿", Global.mInterClient.mCharList[0].mName);

			// the character went away on the server meanwhile: the delete fails
			Restart();
			lock (mHost.mWorld)
				mHost.mWorld.accounts.Find(a => a.name == "test").characters.Insert(0, new WorldCharacter { name = "战神无双", job = 100, gender = 200, level = 35, map = "tc" });
			ToCharacterList();
			lock (mHost.mWorld)
				Account("test").characters.RemoveAt(0);
			Type("send " + SELECT_CHAR + " ShowDeleteTips", "send " + SELECT_CHAR + " DeleteCharacter");
			string tip = null;
			Until(() =>
			{
				GameObject popups = GameObject.Find("Game/mPopupParent");
				// The failure arrives as a TaskTips popup, and the last one found is taken.
				foreach (TaskTips t in popups.GetComponentsInChildren<TaskTips>())
					tip = t.label.text;
				return tip != null;
			}, "the tip");
			Assert.Equal("角色删除失败", tip);
			Assert.Equal(2, Global.mInterClient.mCharList.Count);
			Assert.True(Shown(SELECT_CHAR));
		}

		[Fact]
		public void WhenTheServerClosesTheConnectionTheNoNetworkTipLeadsBackToLogin()
		{
			ToCharacterList();
			// Closes the host's side of each client connection.
			mHost.DropClients();
			Until(() => Shown(LOGIN + "nonetworktips(Clone)"), "the no-network tip");
			Assert.False(Shown(SELECT_CHAR));

			Type("send " + LOGIN + "nonetworktips(Clone) ClickToConnect");
			Until(() => !string.IsNullOrEmpty(Text(LOGIN_PANEL + "/mServerName")), "the login panel");
			Assert.False(Shown(LOGIN + "nonetworktips(Clone)"));
			Type("send " + LOGIN_PANEL + " EnterGame_Click");
			Until(() => Text(SELECT_CHAR + "/CharName") == "战神无双", "the character list again");
		}

		[Fact]
		public void InTheGameALostConnectionShowsTheReconnectTipAndEntersAgain()
		{
			ToCharacterList();
			Type("send " + SELECT_CHAR + " StartGame");
			Until(() => Text("Game/Hero(Clone)/mTextName") == "战神无双 Lv.35", "the game");
			mHost.DropClients();
			Until(() => Text(LOGIN + "ConnectAgain/LoadingType") == "连接已断开,正在重新连接 ...", "the reconnect tip");
			// A second CM_ENTER_GAME shows that the client entered again without any input.
			Until(() => mHost.Received(MessageType.CM_ENTER_GAME) == 2, "entering again");
			Until(() => !Shown(LOGIN + "ConnectAgain") && Text("Game/Hero(Clone)/mTextName") == "战神无双 Lv.35", "the game again");
		}

		[Fact]
		public void RequestsReachTheServerIntactAndPingsKeepTheConnection()
		{
			ToCharacterList();
			// the server decoded the key it had given (else no list), once each
			Assert.Equal(1, mHost.Received(MessageType.CM_AUTHENTICATE));
			Assert.Equal(1, mHost.Received(MessageType.CM_LIST_CHARACTER));

			// Counted from the current total, since pings may already have been sent during login.
			int pings = mHost.Received(MessageType.CM_PING);
			Until(() => mHost.Received(MessageType.CM_PING) >= pings + 3, "three pings");
			// Three pings later the watchdog is at most 1, so replies keep resetting it.
			Assert.True(Global.mInterClient.mPingWatchDog <= 1, "pings answered");
			Assert.True(Shown(SELECT_CHAR));
			Assert.False(Shown(LOGIN + "nonetworktips(Clone)"));
		}

		// an account named in Chinese signs in: the login's sign covers all the bytes of its name
		[Fact]
		public void AnAccountNamedInChineseSignsIn()
		{
			// Renamed before the Player signs in, so the host knows the account only by its
			// Chinese name.
			lock (mHost.mWorld)
				mHost.mWorld.FindAccount("test").name = "测试";
			ToLoginPanel("测试");
			Type("send " + LOGIN_PANEL + " EnterGame_Click");
			Until(() => Text(SELECT_CHAR + "/CharName") == "战神无双", "the character list");
		}
	}
}
