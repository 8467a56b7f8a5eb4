using System;
using Xunit;

namespace Game.Tests.InGame
{
	// The chat jobs (Chat, ChatMessage): lines sent from the chat window on each channel, relayed by the server
	// stand-in, shown in the window and on the main screen's ticker.
	[Collection("InterClientEvent")]
	public class ChatTests : InGameTest
	{
		const string CHAT = "UI/Camera/Chat/";
		const string PANEL = CHAT + "chattingpanel(Clone)";

		// a new program: the world chat's last line and time (Chat's statics) start again
		public ChatTests()
		{
			// Chat keeps the world channel's last time, line and index in statics, which live as
			// long as the test process. Each test resets them so no world line from an earlier
			// test holds up this test's first line.
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
			// A time thirty seconds back, so the first world line is not held by the twenty second
			// wait.
			typeof(Chat).GetField("LastWorldChatTime", flags).SetValue(null, -30f);
			typeof(Chat).GetField("LastWorldChatMessage", flags).SetValue(null, string.Empty);
			typeof(Chat).GetField("LastWorldChatIndex", flags).SetValue(null, 0);
		}

		void OpenChat()
		{
			Type("click " + CHAT + "ChattingButton");
			Until(() => Shown(PANEL), "the chat panel");
			// Two more frames let the panel finish opening before the next steps act on it.
			mConsole.Frames(2);
		}

		// the texts of the chat window's lines, the last one first
		string[] WindowLines()
		{
			return Lines(PANEL + "/uiMessagePanel");
		}

		/// <summary>
		/// With no panel this returns an empty array, so a wait on Length keeps waiting instead of
		/// failing.
		/// </summary>
		static string[] Lines(string path)
		{
			UnityEngine.GameObject panel = UnityEngine.GameObject.Find(path);
			if (panel == null) return new string[0];
			ChatText[] texts = panel.GetComponentsInChildren<ChatText>();
			string[] lines = new string[texts.Length];
			// The loop fills the array from the end, so the order is reversed. Texts a, b, c give
			// { c, b, a }.
			for (int i = 0; i < texts.Length; i++)
				lines[texts.Length - 1 - i] = texts[i].label.text;
			return lines;
		}

		[Fact]
		public void WorldChatShowsInTheWindow()
		{
			EnterGame();
			OpenChat();
			Type("send " + PANEL + " SelectWorldButton_Click",
				"type " + PANEL + "/input 大家好",
				"send " + PANEL + " SendMesButton_Click");
			Until(() => WindowLines().Length > 0, "the line in the window");
			// The sender's own line puts its name in brackets with spaces and has two spaces
			// before the colon. Another player's line has neither (see the whisper test).
			Assert.Equal("[7030a0][世界][-] [url=event:local_name_战神无双][00FF00][ 战神无双 ][-][/url]  : 大家好", WindowLines()[0]);
			// Sending empties the input.
			Assert.Equal("", UnityEngine.GameObject.Find(PANEL + "/input").GetComponent<UIInput>().value);
		}

		// the other player says a line on the world channel from its chat window
		static void SayInTheWorld(OtherPlayer other, string text)
		{
			other.Type("click " + CHAT + "ChattingButton");
			// Waits for the other player's panel before its buttons are sent.
			other.Shows(PANEL, "(?m)^chattingpanel");
			other.Type("send " + PANEL + " SelectWorldButton_Click");
			other.Type("type " + PANEL + "/input " + text);
			other.Type("send " + PANEL + " SendMesButton_Click");
		}

		// the name menu's whisper; the whisper to one gone; its friend, black list and inspect entries
		[Fact]
		public void AWhisperToANameTappedInTheChat()
		{
			EnterGame();
			using (OtherPlayer other = new OtherPlayer(mHost, "test2"))
			{
				other.EnterGame(mHost, "逍遥子");
				OpenChat();
				SayInTheWorld(other, "在吗");
				Until(() => WindowLines().Length > 0, "the other's line");
				Assert.Equal("[7030a0][世界][-] [url=event:local_name_逍遥子][00FF00]逍遥子[-][/url]: 在吗", WindowLines()[0]);
				// The click goes to the line's prefab with the link's event, as a tap on the name
				// would.
				Type("click " + PANEL + "/uiMessagePanel/changePref(Clone) event:local_name_逍遥子");
				Until(() => Shown(PANEL + "/buttonPanel(Clone)"), "the name's menu");
				Type("click " + PANEL + "/buttonPanel(Clone)/siliao");
				// The menu's whisper entry fills in "/name ", and a line starting with it is sent
				// as a whisper.
				Assert.Equal("/逍遥子 ", UnityEngine.GameObject.Find(PANEL + "/input").GetComponent<UIInput>().value);
				Type("type " + PANEL + "/input /逍遥子 你好",
					"send " + PANEL + " SendMesButton_Click");
				Until(() => WindowLines().Length > 1, "the whisper in the window");
				Assert.Equal("[3E75A6][私聊][-] 你对[url=event:local_name_逍遥子][00FF00][ 逍遥子 ][-][/url] 说: 你好", WindowLines()[0]);
				Assert.Contains("[url=event:local_name_战神无双][00FF00]战神无双[-][/url] 对你说: 你好", other.Shows(CHAT + "MessPanel", "对你说"));
			}
			// gone from the game: the server answers with its system line
			Until(() => mHost.InGame().Count == 1, "the other player leaving");
			Type("type " + PANEL + "/input /逍遥子 还在吗",
				"send " + PANEL + " SendMesButton_Click");
			Until(() => WindowLines()[0].Contains("系统"), "the answer");
			Assert.Equal("[FFFF00][系统][-] " + GameServer.GameSession.NOT_ONLINE, WindowLines()[0]);
			// the menu's friend and black list entries reach the friends' job: the server's list has him as a
			// friend, then as black listed; its inspect entry shows his equipment
			foreach (string entry in new[] { "jwhy", "lahei", "ckzb" })
			{
				// Each entry closes the menu. Waiting for it to close keeps the next check from
				// seeing the old menu rather than the reopened one.
				Until(() => !Shown(PANEL + "/buttonPanel(Clone)"), "the menu closed");
				Type("click " + PANEL + "/uiMessagePanel/changePref(Clone) event:local_name_逍遥子");
				Until(() => Shown(PANEL + "/buttonPanel(Clone)"), "the name's menu again");
				Type("click " + PANEL + "/buttonPanel(Clone)/" + entry);
				// Only "jwhy" makes him a friend. After "lahei" the inspect entry "ckzb" leaves
				// him on the black list, so both expect BLACKLIST.
				int title = entry == "jwhy" ? GameServer.World.FRIEND : GameServer.World.BLACKLIST;
				Until(() => Me.friends.Exists(f => f.name == "逍遥子" && f.title == title), "his place on the lists after " + entry);
			}
			Until(() => Text("UI/Camera/Center/BGController/otherplayerproperty(Clone)/Label_Name") == "逍遥子", "his equipment");
		}

		// a place shared in the chat (Chat.SendGPSPos: the sharer's map and cell as a link, sent as the code
		// encodes links, [vrl=...], and shown decoded): a tap on it walks there
		[Fact]
		public void APlaceSharedInTheChatLeadsThere()
		{
			EnterGame();
			using (OtherPlayer other = new OtherPlayer(mHost, "test2"))
			{
				other.EnterGame(mHost, "逍遥子");
				OpenChat();
				other.Type("click " + CHAT + "ChattingButton");
				other.Shows(PANEL, "(?m)^chattingpanel");
				other.Type("send " + PANEL + " SelectCommonButton_Click");
				other.Type("send " + PANEL + " SendGPSPos");
				Until(() => WindowLines().Length > 0, "the other's place");
				// The link's event carries the map and the cell: tc, 334, 266.
				Assert.Equal("[ffc000][普通][-] [url=event:local_name_逍遥子][00FF00]逍遥子[-][/url]: [url=event:local_GPS_tc_334_266][00f2e7] 坐标 | 土城【334.266】[-][/url]", WindowLines()[0]);
				Type("click " + PANEL + "/uiMessagePanel/changePref(Clone) event:local_GPS_tc_334_266");
				// (he stands on the cell: the walk ends next to it)
				Until(() => Math.Abs(Me.x - 334) <= 1 && Math.Abs(Me.y - 266) <= 1, "the walk to the place");
			}
		}

		[Fact]
		public void AnEmptyLineIsNotSentAndTheWorldWaitsTwentySeconds()
		{
			EnterGame();
			OpenChat();
			Type("send " + PANEL + " SelectWorldButton_Click",
				"send " + PANEL + " SendMesButton_Click");
			Assert.Equal("请输入任意文字！！", Text(PANEL + "/Warning"));
			Type("type " + PANEL + "/input 第一句",
				"send " + PANEL + " SendMesButton_Click",
				"type " + PANEL + "/input 第二句",
				"send " + PANEL + " SendMesButton_Click");
			// The second world line comes inside the twenty seconds. The tip gives the seconds
			// left, 19 or 20 depending on whether a second has turned.
			Until(() => Alert() != null, "the tip");
			Assert.Matches("世界频道发言还需间隔(19|20)秒！", Alert());
			Until(() => WindowLines().Length > 0, "the first line");
			// Twenty frames give a second world message time to reach the host before the count is
			// taken.
			mConsole.Frames(20);
			Assert.Equal(1, mHost.Received(global::InterMsg.MessageType.CM_WORLD_CHAT));
			Assert.Single(WindowLines());
		}

		// the world channel below level 30: refused with the code's tip, nothing sent
		[Fact]
		public void TheWorldChannelWantsLevelThirty()
		{
			// One level under the thirty the world channel asks for.
			mHost.mWorld.FindCharacter("战神无双").level = 29;
			EnterGame();
			OpenChat();
			Type("send " + PANEL + " SelectWorldButton_Click",
				"type " + PANEL + "/input 大家好",
				"send " + PANEL + " SendMesButton_Click");
			Until(() => Alert() != null, "the tip");
			Assert.Equal("30级后才能发送世界消息", Alert());
			// Frames before asserting that nothing was sent, so a late send would be counted.
			mConsole.Frames(20);
			Assert.Equal(0, mHost.Received(global::InterMsg.MessageType.CM_WORLD_CHAT));
			Assert.Empty(WindowLines());
		}

		// the chat window open keeps the last 199 lines (Chat.Update drops the older ones when a line comes to 200 or more)
		[Fact]
		public void TheChatKeepsTheLast199Lines()
		{
			EnterGame();
			OpenChat();
			// 205 system lines fill the window past its limit. The 206th line makes Update trim
			// the list.
			for (int i = 1; i <= 205; i++)
				GameServer.GameSession.SystemMsgAll(mHost, "第" + i + "句", 10, 0);
			Until(() => WindowLines().Length > 0 && WindowLines()[0].EndsWith("第205句"), "the lines");
			GameServer.GameSession.SystemMsgAll(mHost, "第206句", 10, 0);
			Until(() => WindowLines()[0].EndsWith("第206句"), "the next line");
			// Two frames so Update has run after the 206th line.
			mConsole.Frames(2);
			System.Collections.Generic.List<string> kept = ((ChatMessage)UnityEngine.Object.FindObjectOfType(typeof(ChatMessage))).AllRecieveMessage;
			Assert.Equal(199, kept.Count);
			// The 199 kept lines run 206 - 199 + 1 = 8 to 206.
			Assert.Equal("第8句", kept[0]);
			Assert.Equal("第206句", kept[198]);
		}

		// an item shown from the bag: the line carries its link, tapping it opens the item's tip
		[Fact]
		public void AnItemShownInTheChatOpensItsTip()
		{
			const string BAG = "UI/Camera/Center/BGController/equippanel(Clone)";
			EnterGame();
			Type("click " + GAME_CON + "ShortcutBar/Items/Equip");
			Until(() => Shown(BAG + "/ItemPanel/Item8/mUpgradeCount"), "the bag");
			Type("click " + BAG + "/ItemPanel/Item8");
			Until(() => Shown("UI/Camera/Center/ItemTipPanel/mButtonRoot/ShowButton"), "the item's tip");
			Type("click UI/Camera/Center/ItemTipPanel/mButtonRoot/ShowButton");
			Until(() => Shown(PANEL), "the chat panel");
			mConsole.Frames(2);
			Assert.Equal("##13,青铜剑##", UnityEngine.GameObject.Find(PANEL + "/input").GetComponent<UIInput>().value);
			Type("send " + PANEL + " SendMesButton_Click");
			Until(() => WindowLines().Length > 0, "the line");
			Assert.StartsWith("[7030a0][世界][-] [url=event:local_name_战神无双][00FF00][ 战神无双 ][-][/url]  : [url=event:local_tipitm_青铜剑,20002,", WindowLines()[0]);
			// The item's link, taken from the line, is clicked as a tap on it would be.
			string link = System.Text.RegularExpressions.Regex.Match(WindowLines()[0], @"\[url=(event:local_tipitm_[^\]]+)\]").Groups[1].Value;
			// The line ends with the item's name once, after the link.
			Assert.EndsWith("][00b1ff]青铜剑[-][/url]", WindowLines()[0]);		// its link once
			Assert.False(Shown("UI/Camera/Center/ItemTipPanel"));
			Type("click " + PANEL + "/uiMessagePanel/changePref(Clone) " + link);
			Until(() => Shown("UI/Camera/Center/ItemTipPanel"), "the item's tip from the chat");
			Assert.StartsWith("[00b1ff]青铜剑[-]", Text("UI/Camera/Center/ItemTipPanel/mNameLabel"));
			Assert.Contains("+5", Text("UI/Camera/Center/ItemTipPanel/mAttributeLabel"));
		}

		// the team channel: refused in no team (the code's tip), said to the team once there is one
		[Fact]
		public void TheTeamChannelWantsATeam()
		{
			EnterGame();
			OpenChat();
			Type("send " + PANEL + " SelectTeamButton_Click",
				"type " + PANEL + "/input 集合",
				"send " + PANEL + " SendMesButton_Click");
			Until(() => Alert() != null, "the tip");
			Assert.Equal("您未加入任何队伍，不能发言", Alert());
			Type("send " + PANEL + " CloseButton_Click",
				"click " + GAME_CON + "ShortcutBar/Items/Team");
			Until(() => Shown("UI/Camera/Center/BGController/teampanel(Clone)"), "the team panel");
			Type("send UI/Camera/Center/BGController/teampanel(Clone) Creat_Team");
			Until(() => Global.mInterClient.mMainCharacter.mGroupMembers.Count > 0, "the team");
			OpenChat();
			Type("send " + PANEL + " SelectTeamButton_Click",
				"type " + PANEL + "/input 集合",
				"send " + PANEL + " SendMesButton_Click");
			Until(() => WindowLines().Length > 0, "the line");
			Assert.Equal("[00b0f0][队伍][-] [url=event:local_name_战神无双][00FF00][ 战神无双 ][-][/url]  : 集合", WindowLines()[0]);
		}

		// a player's line that comes while system lines still wait for the ticker: each line shows there once, the
		// player's without the system mark
		[Fact]
		public void ALineComingWhileSystemLinesWaitShowsOnce()
		{
			EnterGame();
			// The lines are sent only once the map is shown.
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");
			// A world chat line built by hand: name, text and a zero. It is sent in one batch
			// after two system lines, so it arrives while they still wait for the ticker.
			global::InterMsg.InterPayload line = GameServer.GameSession.Msg(global::InterMsg.MessageType.SM_WORLD_CHAT);
			line.String("逍遥子");
			line.String("在吗");
			line.Int(0);
			mHost.InGame()[0].Send(GameServer.GameSession.SystemMsgBuffer("第一句", 10, 0),
				GameServer.GameSession.SystemMsgBuffer("第二句", 10, 0), line.Buffer);
			Until(() => Lines(CHAT + "MessPanel").Length >= 3, "the lines");
			// Five more frames so a line shown twice would appear before exactly three are
			// counted.
			mConsole.Frames(5);
			string[] lines = Lines(CHAT + "MessPanel");
			Assert.Equal(3, lines.Length);
			Assert.Single(lines, l => l.EndsWith("第一句"));
			Assert.Single(lines, l => l.EndsWith("第二句"));
			Assert.Single(lines, l => l.EndsWith("在吗") && !l.Contains("[系统]"));
		}
	}
}
