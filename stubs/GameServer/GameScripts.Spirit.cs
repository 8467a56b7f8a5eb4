// Stand-in for the game server's scripts, lets the project's code run here: the spirit panel's script "ys":
// 100 the spirit's level#神识点#each realm's level,bonus,next bonus,神识点,gold to raise it (';' between; 0 at
// the top) (talk 1); 200 + n raises realm n: its 神识点 and gold are taken, the combat power gains the bonus,
// and talk 1 follows; lacking either, refused with the tip.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		const int SPIRIT_LEVEL_UP = 200;

		[Script("ys")]
		static void Spirit(ScriptCall call)
		{
			int p;
			int.TryParse(call.Param, out p);
			if (p == 100)
				SpiritTalk(call, call.World, call.Me);
			else if (p >= SPIRIT_LEVEL_UP && p < SPIRIT_LEVEL_UP + call.Me.realms.Length)
				SpiritLevelUp(call, call.World, call.Me, p - SPIRIT_LEVEL_UP);
		}

		static void SpiritTalk(ScriptCall call, World w, WorldCharacter c)
		{
			List<string> realms = new List<string>();
			foreach (int l in c.realms)
			{
				WorldSpiritLevel next = l < w.spiritLevels.Count ? w.spiritLevels[l] : null;
				realms.Add(l + "," + w.SpiritAdd(l) + "," + (next != null ? next.add : 0) + "," + (next != null ? next.shenshi : 0) + "," + (next != null ? next.gold : 0));
			}
			call.Icon(1, c.SpiritLevel + "#" + c.shenshi + "#" + string.Join(";", realms));
		}

		static void SpiritLevelUp(ScriptCall call, World w, WorldCharacter c, int realm)
		{
			int level = c.realms[realm];
			if (level >= w.spiritLevels.Count)
				return;
			WorldSpiritLevel next = w.spiritLevels[level];
			if (c.shenshi < next.shenshi || c.gold < next.gold)
			{
				GameServerHost.Log("ys: realm " + realm + " refused");
				call.Session.SystemMsg("您的神识点或金币不足", 100);
				return;
			}
			c.shenshi -= next.shenshi;
			c.gold -= next.gold;
			c.realms[realm] = level + 1;
			c.power += next.add - w.SpiritAdd(level);
			GameServerHost.Log("ys: realm " + realm + " up to " + (level + 1) + ", power " + c.power);
			InterPayload power = GameSession.Msg(MessageType.SM_MAIN_POWER);
			power.Int(c.power);
			call.Session.Send(call.Session.MoneyUpdate(), power.Buffer);
			SpiritTalk(call, w, c);
		}
	}
}
