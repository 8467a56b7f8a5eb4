// Stand-in for the game server's guilds, lets the project's code run here: the guild list, a guild's
// details, creating (level and gold asked), joining (auto-approved or as an applicant the leader answers),
// the notice and the auto-approve setting, titles, leaving, donations to the funds, and the guild chat,
// all on the world's guilds, and the guild shop (goods paid with the member's contribution). A refused request answers with its tip (a floating system message).
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		private const int GUILD_PAGE = 10;
		private const int TIP = 100;		// SystemMsg's lv of a floating tip
		private const int GUILD_POST = 1000000;	// GuildMember's posts: 1000000 + n, world.json imperialHegemony's posts

		[Request(MessageType.CM_LIST_GUILD)]
		private void ListGuild(ByteArray msg)
		{
			int page = msg.readInt();
			List<WorldGuild> all = World.guilds;
			InterPayload p = Msg(MessageType.SM_GUILD_LIST);
			p.Int(page);
			int from = Math.Min(page * GUILD_PAGE, all.Count);
			List<WorldGuild> rows = all.GetRange(from, Math.Min(GUILD_PAGE, all.Count - from));
			p.Count(rows.Count);
			foreach (WorldGuild g in rows)
				InterClient.GuildRow(p, ToGuild(g));
			Send(p);
		}

		[Request(MessageType.CM_GET_GUILD_INFO)]
		private void GetGuildInfo(ByteArray msg)
		{
			WorldGuild g = World.FindGuild(InterFrame.ReadRequestString(msg));
			if (g != null)
				Send(GuildInfo(g));
		}

		[Request(MessageType.CM_CREATE_GUILD)]
		private void CreateGuild(ByteArray msg)
		{
			string name = InterFrame.ReadRequestString(msg);
			WorldGuildMember me;
			string refused = null;
			if (World.GuildOf(mChar.name, out me) != null)
				refused = "请先退出公会再创建";
			else if (name == "" || World.FindGuild(name) != null)
				refused = "公会名已存在";
			else if (mChar.level < World.guildCreateLevel)
				refused = "等级不足" + World.guildCreateLevel + "级,无法创建公会";
			else if (mChar.gold < World.guildCreateGold)
				refused = "金币不足,创建公会需要" + World.guildCreateGold + "金币";
			GameServerHost.Log("CreateGuild \"" + name + "\": " + (refused ?? "created"));
			if (refused != null)
			{
				SystemMsg(refused, TIP);
				return;
			}
			mChar.gold -= World.guildCreateGold;
			WorldGuild g = new WorldGuild { name = name };
			g.members.Add(new WorldGuildMember { name = mChar.name, title = World.GUILD_LEADER });
			World.guilds.Add(g);
			Send(MoneyUpdate(), MyGuild());
		}

		[Request(MessageType.CM_JOIN_GUILD)]
		private void JoinGuild(ByteArray msg)
		{
			WorldGuild g = World.FindGuild(InterFrame.ReadRequestString(msg));
			WorldGuildMember me;
			if (g == null || World.GuildOf(mChar.name, out me) != null)
				return;
			if (g.Count >= World.guildMaxMembers)
			{
				SystemMsg("该公会人数已满", TIP);
				return;
			}
			int title = g.autoApprove != 0 ? World.GUILD_MEMBER : World.GUILD_APPLICANT;
			g.members.Add(new WorldGuildMember { name = mChar.name, title = title });
			GameServerHost.Log("JoinGuild \"" + g.name + "\" \"" + mChar.name + "\": " + title);
			Send(MyGuild());
		}

		[Request(MessageType.CM_SET_GUILD_INFO)]
		private void SetGuildInfo(ByteArray msg)
		{
			WorldGuild g = World.FindGuild(InterFrame.ReadRequestString(msg));
			InterFrame.ReadRequestString(msg);
			string notice = InterFrame.ReadRequestString(msg);
			if (g == null || Title(g) != World.GUILD_LEADER)
				return;
			g.notice = notice;
			Send(GuildInfo(g));
		}

		[Request(MessageType.CM_CHANGE_GUILD_SET)]
		private void ChangeGuildSet(ByteArray msg)
		{
			WorldGuild g = World.FindGuild(InterFrame.ReadRequestString(msg));
			uint set = msg.readUnsignedInt();
			if (g == null || Title(g) < World.GUILD_ELDER)
				return;
			g.autoApprove = (int)set;
			Send(MyGuild());
		}

		// 101: the members, 100: the applicants
		[Request(MessageType.CM_LIST_GUILD_MEMBER)]
		private void ListGuildMember(ByteArray msg)
		{
			WorldGuild g = World.FindGuild(InterFrame.ReadRequestString(msg));
			int list = msg.readInt();
			if (g == null)
				return;
			List<WorldGuildMember> rows = g.members.FindAll(m => (m.title == World.GUILD_APPLICANT) == (list == 100));
			InterPayload p = Msg(MessageType.SM_GUILD_MEMBERS);
			p.String(g.name);
			p.Int(list);
			p.Count(rows.Count);
			foreach (WorldGuildMember m in rows)
			{
				WorldCharacter c = World.FindCharacter(m.name);
				p.String(m.name);
				p.Int(c == null ? 0 : c.level);
				p.Int(m.donation);
				p.Int(m.title);
				p.Int((int)(GuildMemberSession(m.name) != null ? DateTimeOffset.UtcNow.ToUnixTimeSeconds() : m.lasttime));
				p.Int(c == null ? 0 : c.reborn);
			}
			Send(p);
		}

		// dir 1: an applicant is taken in, a member becomes an elder; 0: an elder becomes a member, a member or
		// an applicant is out; 1000 (the leader) / 200 (an elder): hands his title to the member; 1000000 + n:
		// the city's post n (城主夫人, 左护法, 右护法, 元帅, 大将军), given by the leader of the guild holding it
		[Request(MessageType.CM_CHANGE_GUILD_MEMBER_TITLE)]
		private void ChangeGuildMemberTitle(ByteArray msg)
		{
			WorldGuild g = World.FindGuild(InterFrame.ReadRequestString(msg));
			string name = InterFrame.ReadRequestString(msg);
			int dir = msg.readInt();
			WorldGuildMember me = g == null ? null : g.members.Find(m => m.name == mChar.name);
			WorldGuildMember him = g == null ? null : g.members.Find(m => m.name == name);
			if (me == null || him == null || him == me || me.title < World.GUILD_ELDER || him.title >= me.title)
			{
				SystemMsg("权限不够,无法进行此项操作", TIP);
				return;
			}
			if (dir == 1 && him.title == World.GUILD_APPLICANT)
			{
				if (g.Count >= World.guildMaxMembers)
				{
					SystemMsg("公会人数已满", TIP);
					return;
				}
				him.title = World.GUILD_MEMBER;
			}
			else if (dir == 1 && me.title == World.GUILD_LEADER)
				him.title = World.GUILD_ELDER;
			else if (dir == 0 && him.title == World.GUILD_ELDER)
				him.title = World.GUILD_MEMBER;
			else if (dir == 0)
				g.members.Remove(him);
			else if (dir == me.title)
			{
				him.title = me.title;
				me.title = World.GUILD_MEMBER;
				Send(MyGuild());
			}
			else if (dir >= GUILD_POST && dir < GUILD_POST + 5)
			{
				if (me.title != World.GUILD_LEADER || g.isKing == 0)
				{
					SystemMsg("权限不够,无法进行此项操作", TIP);
					return;
				}
				while (World.imperialHegemony.posts.Count <= dir - GUILD_POST)
					World.imperialHegemony.posts.Add("");
				World.imperialHegemony.posts[dir - GUILD_POST] = name;
			}
			else
				return;
			GameServerHost.Log("ChangeGuildMemberTitle \"" + g.name + "\" \"" + name + "\" " + dir + ": " + (g.members.Contains(him) ? him.title.ToString() : "out"));
			GameSession other = GuildMemberSession(name);
			if (other != null)
				other.Send(other.MyGuild());
		}

		[Request(MessageType.CM_LEAVE_GUILD)]
		private void LeaveGuild(ByteArray msg)
		{
			WorldGuildMember me;
			WorldGuild g = World.GuildOf(mChar.name, out me);
			if (g == null || me.title == World.GUILD_LEADER)
				return;
			g.members.Remove(me);
			Send(MyGuild());
		}

		// the donation of this kind spends its gold or 元宝 and adds to the funds (the level rises with them)
		// and to the member's contribution
		[Request(MessageType.CM_DONATE)]
		private void Donate(ByteArray msg)
		{
			int type = msg.readInt();
			WorldGuildMember me;
			WorldGuild g = World.GuildOf(mChar.name, out me);
			if (g == null || me.title == World.GUILD_APPLICANT || type < 0 || type >= World.guildDonate.Count)
				return;
			WorldGuildDonate d = World.guildDonate[type];
			if (mChar.gold < d.gold)
			{
				SystemMsg("金币不足", TIP);
				return;
			}
			if (mChar.vcoin < d.vcoin)
			{
				SystemMsg("元宝不足", TIP);
				return;
			}
			mChar.gold -= d.gold;
			mChar.vcoin -= d.vcoin;
			g.funds += d.funds;
			me.donation += d.funds;
			while (World.NextLevelFunds(g) > 0 && g.funds >= World.NextLevelFunds(g))
				g.level++;
			GameServerHost.Log("Donate " + type + " to \"" + g.name + "\": funds " + g.funds + ", level " + g.level);
			Send(MoneyUpdate(), MyGuild(), GuildInfo(g));
		}

		// ReqGuildShop(page): the goods with how many the member may still buy, their definitions first
		[Request(MessageType.CM_REQ_GUILD_SHOP)]
		private void ReqGuildShop(ByteArray msg)
		{
			int page = msg.readInt();
			WorldGuildMember me;
			if (World.GuildOf(mChar.name, out me) == null || me.title == World.GUILD_APPLICANT)
				return;
			List<int> types = new List<int>();
			List<InterGoods> goods = new List<InterGoods>();
			for (int i = 0; i < World.guildShop.Count; i++)
			{
				WorldGoods g = World.guildShop[i];
				types.Add(g.type);
				goods.Add(new InterGoods { type_id = g.type, good_id = i, pos = i, price = g.price, price_type = g.priceType, number = g.number, limit_param = me.ShopLeft(i, g) });
			}
			SendItemDefs(types);
			InterPayload p = Msg(MessageType.SM_GUILD_SHOP);
			p.Int(page);
			p.List(goods, p.Goods);
			Send(p);
		}

		// GuildBuy(page, index, num): the price times num off the member's contribution, the goods in the bag
		[Request(MessageType.CM_GUILD_BUY)]
		private void GuildBuy(ByteArray msg)
		{
			msg.readInt();
			int pos = msg.readInt();
			int num = msg.readInt();
			WorldGuildMember me;
			WorldGuild guild = World.GuildOf(mChar.name, out me);
			WorldGoods g = pos < 0 || pos >= World.guildShop.Count ? null : World.guildShop[pos];
			string refused = null;
			if (guild == null || me.title == World.GUILD_APPLICANT || g == null || num < 1)
				refused = "no such goods";
			else if (num > me.ShopLeft(pos, g))
				refused = "超出购买限制";
			else if (me.donation < g.price * num)
				refused = "贡献值不足";
			else if (!World.BagFits(mChar, g.type, num))
				refused = "背包已满";
			GameServerHost.Log("GuildBuy " + pos + " x" + num + ": " + (refused ?? "bought"));
			if (refused != null)
			{
				if (guild != null && g != null)
					SystemMsg(refused, TIP);
				return;
			}
			me.donation -= g.price * num;
			int had;
			me.shopBought.TryGetValue(pos, out had);
			me.shopBought[pos] = had + num;
			List<ByteArray> msgs = new List<ByteArray>();
			foreach (KeyValuePair<WorldItem, int> added in World.BagAdd(mChar, g.type, num))
				msgs.Add(ItemAdd(added.Key, added.Value));
			msgs.Add(MyGuild());
			InterPayload p = Msg(MessageType.SM_GUILD_BUY);
			p.Int(pos);
			p.Int(me.ShopLeft(pos, g));
			msgs.Add(p.Buffer);
			Send(msgs.ToArray());
		}

		[Request(MessageType.CM_GUILD_CHAT)]
		private void GuildChat(ByteArray msg)
		{
			string text = ChatText(msg);
			WorldGuildMember me;
			WorldGuild g = World.GuildOf(mChar.name, out me);
			if (g == null || me.title == World.GUILD_APPLICANT)
			{
				SystemMsg("您还未加入任何公会", TIP);
				return;
			}
			foreach (GameSession s in mHost.InGame())
			{
				WorldGuildMember m = g.members.Find(x => x.name == s.mChar.name);
				if (s != this && m != null && m.title != World.GUILD_APPLICANT)
					s.Send(ChatLine(MessageType.SM_GUILD_CHAT, text));
			}
			Send(ChatSent(MessageType.SM_GUILD_CHAT_SENT, text));
		}

		// the character's guild, title, the guild's auto-approve and funds, and his contribution
		public ByteArray MyGuild()
		{
			WorldGuildMember me;
			WorldGuild g = World.GuildOf(mChar.name, out me);
			InterPayload p = Msg(MessageType.SM_MY_GUILD);
			p.String(g == null ? "" : g.name);
			p.Int(g == null ? 0 : me.title);
			p.Int(g == null ? 0 : g.autoApprove);
			p.Int(g == null ? 0 : g.funds);
			p.Int(g == null ? 0 : me.donation);
			return p.Buffer;
		}

		private ByteArray GuildInfo(WorldGuild g)
		{
			WorldGuildMember me = g.members.Find(m => m.name == mChar.name);
			InterPayload p = Msg(MessageType.SM_GUILD_INFO);
			InterClient.GuildRow(p, ToGuild(g));
			p.Int(me == null ? 0 : me.donation);
			p.Int(World.NextLevelFunds(g));
			p.String(g.notice);
			p.Int(g.isKing);
			return p.Buffer;
		}

		private InterGuild ToGuild(WorldGuild g)
		{
			WorldGuildMember leader = g.Leader;
			InterGuild ig = new InterGuild();
			ig.mName = g.name;
			ig.mLevel = g.level;
			ig.mMasterName = leader == null ? "" : Regex.Match(g.name, "【(.*?)区】").Value + leader.name;	// with the zone tag the guild's name carries (MyGuild)
			ig.mMemberNumber = g.Count;
			ig.Member_Max = World.guildMaxMembers;
			ig.mDonation = g.funds;
			return ig;
		}

		private int Title(WorldGuild g)
		{
			WorldGuildMember me = g.members.Find(m => m.name == mChar.name);
			return me == null ? 0 : me.title;
		}

		private GameSession GuildMemberSession(string name)
		{
			foreach (GameSession s in mHost.InGame())
				if (s.mChar.name == name)
					return s;
			return null;
		}
	}
}
