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
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
			typeof(Chat).GetField("LastWorldChatTime", flags).SetValue(null, -30f);
			typeof(Chat).GetField("LastWorldChatMessage", flags).SetValue(null, string.Empty);
			typeof(Chat).GetField("LastWorldChatIndex", flags).SetValue(null, 0);
		}

		void OpenChat()
		{
			Type("click " + CHAT + "ChattingButton");
			Until(() => Shown(PANEL), "the chat panel");
			mConsole.Frames(2);
		}

		// the texts of the chat window's lines, the last one first
		string[] WindowLines()
		{
			return Lines(PANEL + "/uiMessagePanel");
		}

		static string[] Lines(string path)
		{
			UnityEngine.GameObject panel = UnityEngine.GameObject.Find(path);
			if (panel == null) return new string[0];
			ChatText[] texts = panel.GetComponentsInChildren<ChatText>();
			string[] lines = new string[texts.Length];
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
			Assert.Equal("[7030a0][世界][-] [url=event:local_name_战神无双][00FF00][ 战神无双 ][-][/url]  : 大家好", WindowLines()[0]);
			Assert.Equal("", UnityEngine.GameObject.Find(PANEL + "/input").GetComponent<UIInput>().value);
		}

		[Fact]
		public void WorldChatReachesTheOtherPlayer()
		{
			EnterGame();
			using (OtherPlayer other = new OtherPlayer(mHost, "test2"))
			{
				other.EnterGame(mHost, "逍遥子");
				OpenChat();
				Type("send " + PANEL + " SelectWorldButton_Click",
					"type " + PANEL + "/input 大家好",
					"send " + PANEL + " SendMesButton_Click");
				string shown = other.Shows(CHAT + "MessPanel", "大家好");
				Assert.Contains("[url=event:local_name_战神无双][00FF00]战神无双[-][/url]: 大家好", shown);
			}
		}
	}
}
