using System;
using Xunit;

namespace Game.Tests.InGame
{
	// System messages (SYSTEM_MSG: ChatMessage.ShowSystemMessage, the <HDTS> tip) and the floats of the main
	// screen, as the server stand-in sends them (its typed line say, a mail's attachment, a monster's drop).
	[Collection("InterClientEvent")]
	public class SystemMessageTests : InGameTest
	{
		const string CHAT = "UI/Camera/Chat/";

		/// <summary>
		/// Gives an empty array while the panel does not exist, so Until can poll before it is
		/// built.
		/// </summary>
		static string[] Labels(string path)
		{
			UnityEngine.GameObject go = UnityEngine.GameObject.Find(path);
			if (go == null) return new string[0];
			return Array.ConvertAll(go.GetComponentsInChildren<UILabel>(), l => l.text);
		}

		[Fact]
		public void ASystemLineShowsInTheTickerWithItsMarks()
		{
			EnterGame();
			// Level 10 puts the line in the ticker (MessPanel).
			GameServer.GameSession.SystemMsgAll(mHost, "恭喜[name]逍遥子[/name]获得##魔法药(中):2##", 10, 0);
			Until(() => Labels(CHAT + "MessPanel").Length > 0, "the ticker's line");
			// [name]..[/name] turns into a green name link; ##item:count## turns into a purple
			// item-tip link showing the name without the count.
			Assert.Equal("[FFFF00][系统][-]恭喜[url=event:local_name_逍遥子][00FF00][逍遥子][-][/url]获得[url=event:local_tipitm_魔法药(中)][f100ff]魔法药(中)[-][/url]",
				Labels(CHAT + "MessPanel")[0]);
		}

		// a monster's drop told to the map: the killer's name and the item as links in the ticker's line
		[Fact]
		public void AKillsDropIsToldInTheTicker()
		{
			EnterGame();
			Until(() => DisplayMap.mLayerMid.find_object(50001) != null, "the chicken");
			Type("click " + GAME_CON + "MainPanel/AttackButton");
			Until(() => mHost.mWorld.FindMap("tc").FindMonster(50001).damage > 0, "the first hit");
			System.Threading.Thread.Sleep(650);		// a near skill holds 600 ms
			Type("click " + GAME_CON + "MainPanel/AttackButton");
			// The drop's line is looked up by its words, since other lines can come before it in
			// the ticker.
			Until(() => Array.Exists(Labels(CHAT + "MessPanel"), l => l.Contains("掉落了")), "the drop's line");
			Assert.Contains("[url=event:local_name_战神无双][00FF00][战神无双][-][/url]击杀了鸡，掉落了[url=event:local_tipitm_金创药(小)]",
				Array.Find(Labels(CHAT + "MessPanel"), l => l.Contains("掉落了")));
		}

		[Fact]
		public void FloatsAndTipsShowWhereTheirLevelSays()
		{
			EnterGame();
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the floats wait for it
			// Level 100 shows as a float in the TipPanel.
			GameServer.GameSession.SystemMsgAll(mHost, "服务器将于十分钟后维护", 100, 0);
			Until(() => Array.IndexOf(Labels(CHAT + "TipPanel"), "服务器将于十分钟后维护") >= 0, "the float");
			// The <HDTS> mark sends the rest of the line to its own tip panel, without the mark.
			GameServer.GameSession.SystemMsgAll(mHost, "<HDTS>攻城战开始了", 1, 0);
			Until(() => Text("UI/Camera/Center/hdtspanel(Clone)/label") == "攻城战开始了", "the HDTS tip");
			// Level 10000 shows as the activity tip, coloured yellow.
			GameServer.GameSession.SystemMsgAll(mHost, "攻城战即将开始", 10000, 0);
			Until(() => UnityEngine.Object.FindObjectOfType(typeof(ActivityTips)) != null, "the activity tip");
			Assert.Equal("[f9ee1c]攻城战即将开始[-]", ((ActivityTips)UnityEngine.Object.FindObjectOfType(typeof(ActivityTips))).label.text);
			mConsole.Frames(100);		// 2 s: still there to be read
			Assert.True(Shown("UI/Camera/Center/Windows/activitytipspanel(Clone)"));
		}
	}
}
