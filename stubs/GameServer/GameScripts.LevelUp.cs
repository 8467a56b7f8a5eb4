// Stand-in for the game server's scripts, lets the project's code run here: 修炼 (the guide's "学艺" window,
// its button event:clienttalk_xiulian, which recorded the character's attributes first: NewDialogButton's
// attrrec) buys a level with gold; the level's new attributes reach the client, then the level-up window
// (SM_CLIENT_WINDOW 300: AddPoint shows them before and after). Without the gold: the tip, nothing changes.
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		public const int WINDOW_LEVEL_UP = 300;		// UIMsgReceive.processSevenDayWindown: the AddPoint panel

		[Script("xiulian")]
		static void XiuLian(ScriptCall call)
		{
			WorldCharacter c = call.Me;
			GameSession s = call.Session;
			if (c.gold < call.World.xiulian.gold)
			{
				GameServerHost.Log("xiulian: " + c.gold + " gold, " + call.World.xiulian.gold + " asked: refused");
				s.SystemMsg("金币不足，无法修炼", 100);
				return;
			}
			c.gold -= call.World.xiulian.gold;
			int before = c.level;
			call.World.LevelUp(c);
			GameServerHost.Log("xiulian: level " + c.level + ", hp " + c.maxHp + ", power " + c.power);
			InterPayload attr = GameSession.Msg(MessageType.SM_ATTR_UPDATE);
			attr.Int(c.dc);
			attr.Int(c.mc);
			attr.Int(c.sc);
			attr.Int(c.ac);
			attr.Int(c.mac);
			InterPayload power = GameSession.Msg(MessageType.SM_MAIN_POWER);
			power.Int(c.power);
			s.Send(s.MoneyUpdate(), s.ExpUpdate(0), s.HpMp(), attr.Buffer, power.Buffer);
			s.LevelReached(before);
			InterPayload window = GameSession.Msg(MessageType.SM_CLIENT_WINDOW);
			window.Int(WINDOW_LEVEL_UP);
			s.Send(window);
		}
	}
}
