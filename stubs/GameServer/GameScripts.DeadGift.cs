// Stand-in for the game server's scripts, lets the project's code run here: the death compensation. Once a
// character has died world.json "deathGift"'s deaths times, reviving offers its items (the ICON talk
// "compensation": "text:typexcount,..."); ServerScript "compensation" takes them once (their items in the
// bag and the float of the gift), anything else is refused with the float of its reason.
using System.Collections.Generic;

namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("compensation")]
		static void DeathGift(ScriptCall call)
		{
			WorldDeathGift g = call.World.deathGift;
			WorldCharacter c = call.Me;
			string refused = null;
			if (c.deathGiftTaken)
				refused = "已经领取过了";
			else if (c.deaths < g.deaths)
				refused = "没有可领取的补偿";
			else if (!Give(call.Session, g.items))
				refused = "背包已满";
			GameServerHost.Log("compensation \"" + c.name + "\": " + (refused ?? "taken"));
			if (refused != null)
			{
				call.Session.SystemMsg(refused, 100);
				return;
			}
			c.deathGiftTaken = true;
			call.Session.SystemMsg("获得" + g.text, 100);
		}

		// after a death: the compensation offered once it is due and not yet taken
		public static void OfferDeathGift(GameSession s)
		{
			WorldDeathGift g = s.World.deathGift;
			WorldCharacter c = s.mChar;
			if (c.deathGiftTaken || g.deaths <= 0 || c.deaths < g.deaths)
				return;
			List<string> items = new List<string>();
			List<int> types = new List<int>();
			foreach (WorldReward r in g.items)
			{
				items.Add(r.type + "x" + r.count);
				types.Add(r.type);
			}
			s.SendItemDefs(types);
			new ScriptCall { Session = s, Name = "compensation" }.Icon(0, g.text + ":" + string.Join(",", items));
		}
	}
}
