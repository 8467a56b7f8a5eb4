// Stand-in for the game server's events and dungeons, lets the project's code run here: entering a dungeon's
// map starts its count down (SM_FBCOUNT_TIME), leaving it closes it, and when the time ends the character is
// put out by the dungeon's exit. The blood-jade dungeon (血玉副本) tells its progress as its monsters die, clears
// them for 元宝 (XueYuFB's buttons) and gives its rewards when none is left.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		private const string XUEYU = "xueyufb";	// the blood-jade dungeon's pack (world.json giftPacks)
		private int mDungeonEntry;		// counts the entries into dungeons: a time ending after a later entry does nothing

		// the character came on a map (ChangeMap): a dungeon's count down starts, another map's closes the last
		private void DungeonTime(WorldMap from, WorldMap to)
		{
			if (to.limitTime <= 0)
			{
				if (from != null && from.limitTime > 0)
					SendCountDown(0, "");
				return;
			}
			int entry = ++mDungeonEntry;
			SendCountDown(to.limitTime, to.floor);
			if (to.xueyu)
				XueYuProgress(to);
			Later(to.limitTime * 1000, () =>
			{
				if (entry != mDungeonEntry || mChar == null || mChar.map != to.id || to.conns.Count == 0)
					return;
				WorldMap exit = World.FindMap(to.conns[0].to);
				GameServerHost.Log("\"" + mChar.name + "\" time ended in " + to.id);
				if (exit != null)
					ChangeMap(exit, exit.safeX, exit.safeY);
			});
		}

		// the blood-jade dungeon's progress: its pack (type -1) with the monsters left -> UPDATE_XUEYUFB, which opens XueYuFB
		private int XueYuProgress(WorldMap map)
		{
			int left = map.monsters.FindAll(m => !m.dead).Count;
			WorldGiftPack pack = World.FindGiftPack(XUEYU, 0);
			if (pack != null)
				SendGiftPack(pack, left);
			return left;
		}

		// a monster of the blood-jade dungeon died: its progress; the last one gives the rewards
		private void XueYuKill(WorldMap map)
		{
			if (!map.xueyu || XueYuProgress(map) > 0)
				return;
			WorldGiftPack pack = World.FindGiftPack(XUEYU, 0);
			bool given = GameScripts.Give(this, pack.items);
			GameServerHost.Log("\"" + mChar.name + "\" cleared " + map.id + (given ? "" : ": the bag is full"));
			Send(GiftGot(pack, given ? "血玉副本通关，获得奖励" : "背包已满"));
		}

		// XueYuFB's buttons (GetGift of the dungeon's type): the auto-clear (自动消灭魔物) for its price in 元宝, the
		// monsters left die at once; false for another pack's type
		private bool XueYuAutoClear(int type)
		{
			WorldGiftPack pack = World.FindGiftPack(XUEYU, 0);
			if (pack == null || pack.type != type)
				return false;
			WorldMap map = World.FindMap(mChar.map);
			List<WorldMonster> left = map == null ? new List<WorldMonster>() : map.monsters.FindAll(m => !m.dead);
			string refused = null;
			if (map == null || !map.xueyu)
				refused = "不在血玉副本中";
			else if (left.Count == 0)
				refused = "魔物已经全部消灭";
			else if (mChar.vcoin < pack.price)
				refused = "元宝不足";
			GameServerHost.Log("XueYuFB auto clear: " + (refused ?? left.Count + " monsters"));
			if (refused != null)
			{
				Send(GiftGot(pack, refused));
				return true;
			}
			mChar.vcoin -= pack.price;
			Send(MoneyUpdate());
			foreach (WorldMonster m in left)
			{
				m.dead = true;
				InterPayload die = Msg(MessageType.SM_DIE);
				die.Uint(m.id);
				die.Int(HIT_DELAY);
				ToMap(map.id, die.Buffer);
				Later(BODY_TIME, () => ToMap(map.id, Bye(m.id)));
				Later(m.respawn * 1000, () =>
				{
					m.dead = false;
					m.damage = 0;
					ToMap(map.id, Meet(World.ToGhost(m)));
				});
			}
			XueYuKill(map);
			return true;
		}

		// the answer to GetGift (SM_GIFT_GOT -> DELSKILL_EFFECT: the panel's Reco shows txt)
		private ByteArray GiftGot(WorldGiftPack pack, string txt)
		{
			InterPayload p = Msg(MessageType.SM_GIFT_GOT);
			p.Int(pack.window);
			p.Int(0);
			p.Int(0);
			p.String(txt);
			p.String(pack.name);
			return p.Buffer;
		}

		private void SendCountDown(int seconds, string title)
		{
			InterPayload p = Msg(MessageType.SM_FBCOUNT_TIME);
			p.Int(seconds);
			p.String(title);
			Send(p.Buffer);
		}
	}
}
