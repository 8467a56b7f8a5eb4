// Stand-in for the game server's scripts, lets the project's code run here: the imperial hegemony's script
// "WarKing" (ImperialHegemony.ParseMsg): 100 the state "guild:worships:days:lord:wife:left:right:marshal:general:
// seconds to the war:worship event:lord benefit event:guild award event:apply event"; the events (the panel's
// buttons) worship the lord, give the lord's benefit and the guild's award once a day, and take a guild leader's
// application for the next war; a refusal answers the float of its reason.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public static partial class GameScripts
	{
		const string WORSHIP = "mbcz", LORD_BENEFIT = "czfl", GUILD_AWARD = "ghjl", APPLY_WAR = "sqgc";

		[Script("WarKing")]
		static void WarKing(ScriptCall call)
		{
			World w = call.World;
			WorldWarKing ih = w.imperialHegemony;
			WorldGuild king = w.KingGuild();
			WorldGuildMember lord = king == null ? null : king.Leader;
			WorldCharacter c = call.Me;
			if (call.Param == "100")
			{
				List<string> state = new List<string> { king == null ? string.Empty : king.name, ih.worship.ToString(), ih.days.ToString(),
					lord == null ? string.Empty : lord.name };
				for (int i = 0; i < 5; i++)
					state.Add(king != null && i < ih.posts.Count ? ih.posts[i] : string.Empty);
				state.Add(ih.LeftTime().ToString());
				state.AddRange(new[] { WORSHIP, LORD_BENEFIT, GUILD_AWARD, APPLY_WAR });
				call.Icon(0, string.Join(":", state));
				return;
			}
			WorldGuildMember member;
			WorldGuild own = w.GuildOf(c.name, out member);
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			string taken;
			bool takenToday = c.warKingTaken.TryGetValue(call.Param, out taken) && taken == today;
			string refused = null, done = null;
			switch (call.Param)
			{
				case WORSHIP:
					if (lord == null)
						refused = "皇城暂无城主";
					else if (takenToday)
						refused = "今天已经膜拜过了";
					else
					{
						ih.worship++;
						c.gold += ih.worshipGold;
						done = "膜拜城主成功，获得金币" + ih.worshipGold;
					}
					break;
				case LORD_BENEFIT:
					if (lord == null || lord.name != c.name)
						refused = "只有城主才能领取城主福利";
					else if (takenToday)
						refused = "今天已经领取过了";
					else
					{
						c.vcoin += ih.lordVcoin;
						c.gold += ih.lordGold;
						done = "领取城主福利：元宝" + ih.lordVcoin + "，金币" + ih.lordGold;
					}
					break;
				case GUILD_AWARD:
					if (king == null || own != king)
						refused = "只有皇城公会的成员才能领取";
					else if (takenToday)
						refused = "今天已经领取过了";
					else if (!w.BagFits(c, ih.awardItem, ih.awardCount))
						refused = "背包已满";
					else
					{
						foreach (KeyValuePair<WorldItem, int> added in w.BagAdd(c, ih.awardItem, ih.awardCount))
							call.Session.Send(call.Session.ItemAdd(added.Key, added.Value));
						done = "领取公会奖励成功";
					}
					break;
				case APPLY_WAR:
					if (own == null || member.title != World.GUILD_LEADER)
						refused = "只有公会会长才能申请攻城";
					else if (own == king)
						refused = "守城公会不能申请攻城";
					else if (ih.warAt != 0)
						refused = "已有公会申请攻城";
					else if (c.gold < ih.applyGold)
						refused = "金币不足";
					else
					{
						c.gold -= ih.applyGold;
						ih.warAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ih.warDelay;
						ih.attacker = own.name;
						done = "申请攻城成功";
					}
					break;
				default:
					return;
			}
			GameServerHost.Log("WarKing " + call.Param + ": " + (refused ?? done));
			if (refused != null)
			{
				call.Session.SystemMsg(refused, 100);
				return;
			}
			if (call.Param != APPLY_WAR)
				c.warKingTaken[call.Param] = today;
			call.Session.Send(call.Session.MoneyUpdate());
			call.Session.SystemMsg(done, 100);
		}
	}
}
