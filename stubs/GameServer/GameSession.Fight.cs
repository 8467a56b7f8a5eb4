// Stand-in for the game server, lets the project's code run here: the actors of the map shown to a player,
// and fighting (UseSkill): a hit by the plain rule, the injury and the death sent to the map's players, the
// dead monster's body going and its drop told to the map, the monster coming back after its respawn time; the
// kill's exp (SM_EXP_UPDATE) and a skill's cool-down (SM_SKILL_CD; a use before it ends is refused).
using System.Collections.Generic;
using System.Threading.Tasks;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		private const int HIT_DELAY = 100;		// ms from the blow to its number (SM_INJURY / SM_DIE delay)
		private const int BODY_TIME = 2000;		// ms a dead monster's body stays
		private const int HIT_BACK_DELAY = 500;	// ms from the character's blow to the monster's
		private const int RELIVE_HERE = 101;

		private readonly Dictionary<int, System.DateTime> mSkillUsed = new Dictionary<int, System.DateTime>();	// a skill with a cool-down: its last use

		// the living actors of the character's map, each as an SM_MAP_MEET
		private List<ByteArray> MapMeets()
		{
			List<ByteArray> msgs = new List<ByteArray>();
			WorldMap map = World.FindMap(mChar.map);
			if (map == null)
				return msgs;
			foreach (WorldNpc n in map.npcs)
				msgs.Add(Meet(World.ToGhost(n)));
			foreach (WorldMonster m in map.monsters)
			{
				if (!m.dead)
					msgs.Add(Meet(World.ToGhost(m)));
			}
			foreach (WorldGroundItem it in map.ground)
				msgs.Add(Meet(World.ToGhost(it)));
			foreach (WorldPlant p in map.plants)
			{
				if (!p.gathered)
					msgs.Add(Meet(World.ToGhost(p)));
			}
			foreach (GameSession s in mHost.InGame())
			{
				if (s != this && s.mChar.map == mChar.map)
					msgs.Add(Meet(World.ToGhost(s.mChar)));
			}
			return msgs;
		}

		private static ByteArray Meet(InterGhost g)
		{
			InterPayload p = Msg(MessageType.SM_MAP_MEET);
			p.Ghost(g);
			return p.Buffer;
		}

		private static ByteArray Bye(uint id)
		{
			ByteArray ba = InterClient.BuildBA((int)MessageType.SM_MAP_BYE);
			ba.writeUnsignedInt(id);
			return ba;
		}

		// to every player on the map (this one too)
		private void ToMap(string map, params ByteArray[] msgs)
		{
			foreach (GameSession s in mHost.InGame())
			{
				if (s.mChar != null && s.mChar.map == map)
					s.Send(msgs);
			}
		}

		// later, under the world's lock
		private void Later(int ms, System.Action job)
		{
			Task.Delay(ms).ContinueWith(t =>
			{
				lock (mHost.mWorld)
					job();
			});
		}

		// the monster strikes back at the character next to it; at 0 HP he dies (SM_KILLED tells him by whom, and
		// from which level he may revive where he fell)
		private void HitBack(WorldMonster m, WorldMap map)
		{
			int hit = World.Hit(m.attack, mChar.ac);
			mChar.hp = System.Math.Max(0, mChar.hp - hit);
			GameServerHost.Log(m.name + " " + m.id + " hits \"" + mChar.name + "\": -" + hit + ", " + mChar.hp + " left");
			InterPayload strike = Msg(MessageType.SM_USE_SKILL);
			strike.Uint(m.id);
			strike.Int(100);
			strike.Int(mChar.x);
			strike.Int(mChar.y);
			strike.Uint(mChar.id);
			InterPayload injury = Msg(MessageType.SM_INJURY);
			injury.Uint(mChar.id);
			injury.Int(mChar.hp);
			injury.Int(-hit);
			injury.Int(HIT_BACK_DELAY);
			if (mChar.hp > 0)
			{
				ToMap(map.id, strike.Buffer, injury.Buffer);
				return;
			}
			mChar.deaths++;
			InterPayload killed = Msg(MessageType.SM_KILLED);
			killed.String(m.name + "?_-1");
			killed.Int(World.freeReliveLevel);
			Send(killed);
			InterPayload die = Msg(MessageType.SM_DIE);
			die.Uint(mChar.id);
			die.Int(HIT_BACK_DELAY);
			ToMap(map.id, strike.Buffer, injury.Buffer, die.Buffer);
		}

		// Relive(type, cost): 101 where he fell (from the world's level on, or reborn), 100 in the town of his map
		// (its safe area); full HP, shown to the map's players (SM_RELIVE)
		[Request(MessageType.CM_RELIVE)]
		private void Relive(ByteArray msg)
		{
			int type = msg.readInt();
			if (mChar.hp > 0)
				return;
			WorldMap map = World.FindMap(mChar.map);
			if (type == RELIVE_HERE && mChar.reborn < 1 && mChar.level < World.freeReliveLevel)
			{
				GameServerHost.Log("Relive here \"" + mChar.name + "\": level " + mChar.level + " < " + World.freeReliveLevel);
				return;
			}
			if (type != RELIVE_HERE && map != null)
			{
				mChar.x = map.safeX;
				mChar.y = map.safeY;
			}
			mChar.hp = mChar.maxHp;
			GameServerHost.Log("Relive " + type + " \"" + mChar.name + "\" " + mChar.x + "," + mChar.y);
			InterPayload p = Msg(MessageType.SM_RELIVE);
			p.Uint(mChar.id);
			p.Int(mChar.hp);
			p.Int(mChar.x);
			p.Int(mChar.y);
			ToMap(mChar.map, p.Buffer);
			GameScripts.OfferDeathGift(this);
		}

		// ChangeAttackMode(mode): 100 all ... 105 camp (AttackMode), answered with the mode kept
		[Request(MessageType.CM_CHANGE_ATTACK_MODE)]
		private void ChangeAttackMode(ByteArray msg)
		{
			int mode = msg.readInt();
			if (mode < 100 || mode > 105)
			{
				GameServerHost.Log("ChangeAttackMode " + mode + ": no such mode");
				return;
			}
			mChar.attackMode = mode;
			GameServerHost.Log("ChangeAttackMode \"" + mChar.name + "\": " + mode);
			InterPayload p = Msg(MessageType.SM_ATTACK_MODE);
			p.Int(mode);
			Send(p);
		}

		// PickUp(id): an item lying where the character stands or next to him goes into his bag (SM_ITEM_ADD)
		// and off the map
		[Request(MessageType.CM_PICK_UP)]
		private void PickUp(ByteArray msg)
		{
			uint id = msg.readUnsignedInt();
			WorldMap map = World.FindMap(mChar.map);
			WorldGroundItem it = map == null ? null : map.ground.Find(g => g.id == id);
			if (it == null || System.Math.Abs(it.x - mChar.x) > 1 || System.Math.Abs(it.y - mChar.y) > 1)
			{
				GameServerHost.Log("PickUp " + id + ": " + (it == null ? "nothing there" : "too far"));
				return;
			}
			List<ByteArray> msgs = new List<ByteArray>();
			foreach (KeyValuePair<WorldItem, int> added in World.BagAdd(mChar, it.type, 1))
				msgs.Add(ItemAdd(added.Key, added.Value));
			if (msgs.Count == 0)
			{
				GameServerHost.Log("PickUp " + it.name + ": the bag is full");
				return;
			}
			map.ground.Remove(it);
			GameServerHost.Log("PickUp \"" + mChar.name + "\": " + it.name);
			Send(msgs.ToArray());
			ToMap(map.id, Bye(it.id));
		}

		// UseSkill(skill, x, y, target ...): the normal attack (100) or a learned skill on a monster; without a
		// monster for target, the one next to the character is hit
		[Request(MessageType.CM_USE_SKILL)]
		private void UseSkill(ByteArray msg)
		{
			int skill = msg.readInt();
			int x = msg.readInt();
			int y = msg.readInt();
			uint target = msg.readUnsignedInt();
			if (mChar.hp <= 0)
				return;
			if (skill != 100 && !mChar.skills.Exists(s => s.type == skill))
			{
				GameServerHost.Log("UseSkill " + skill + ": not learned");
				return;
			}
			int cd;
			System.DateTime used;
			if (World.skillCDs.TryGetValue(skill, out cd) && mSkillUsed.TryGetValue(skill, out used) && System.DateTime.UtcNow < used.AddSeconds(cd))
			{
				GameServerHost.Log("UseSkill " + skill + ": cooling down");
				return;
			}
			WorldMap map = World.FindMap(mChar.map);
			WorldMonster m = map == null ? null : map.FindMonster(target);
			if (m == null && map != null)
				m = map.monsters.Find(n => !n.dead && System.Math.Abs(n.x - mChar.x) <= 1 && System.Math.Abs(n.y - mChar.y) <= 1);
			if (m == null || m.dead)
			{
				GameServerHost.Log("UseSkill " + skill + ": no target");
				return;
			}
			if (cd > 0)
			{
				mSkillUsed[skill] = System.DateTime.UtcNow;
				InterPayload wait = Msg(MessageType.SM_SKILL_CD);
				wait.Int(skill);
				wait.Int(cd);
				Send(wait);
			}
			int hit = World.Hit(mChar.dc, m.defence);
			m.damage += hit;
			GameServerHost.Log("UseSkill " + skill + " on " + m.name + " " + m.id + ": -" + hit + ", " + m.Hp + " left");
			InterPayload strike = Msg(MessageType.SM_USE_SKILL);
			strike.Uint(mChar.id);
			strike.Int(skill);
			strike.Int(m.x);
			strike.Int(m.y);
			strike.Uint(m.id);
			InterPayload injury = Msg(MessageType.SM_INJURY);
			injury.Uint(m.id);
			injury.Int(m.Hp);
			injury.Int(-hit);
			injury.Int(HIT_DELAY);
			if (m.Hp > 0)
			{
				ToMap(map.id, strike.Buffer, injury.Buffer);
				if (System.Math.Abs(m.x - mChar.x) <= 1 && System.Math.Abs(m.y - mChar.y) <= 1)
					HitBack(m, map);
				return;
			}
			m.dead = true;
			TaskKill(m.name);
			CampKill(map, m);
			XueYuKill(map);
			if (m.exp > 0)
			{
				int level = mChar.level;
				World.AddExp(mChar, m.exp);
				GameServerHost.Log("\"" + mChar.name + "\" +" + m.exp + " exp: level " + mChar.level + " exp " + mChar.exp);
				InterPayload exp = Msg(MessageType.SM_EXP_UPDATE);
				exp.Int(m.exp);
				exp.Uint(mChar.exp);
				exp.Uint(mChar.expNext);
				exp.Int(mChar.level);
				Send(exp);
				LevelReached(level);
			}
			InterPayload die = Msg(MessageType.SM_DIE);
			die.Uint(m.id);
			die.Int(HIT_DELAY);
			ToMap(map.id, strike.Buffer, injury.Buffer, die.Buffer);
			WorldGroundItem drop = World.Drop(map, m);
			if (drop != null)
			{
				ToMap(map.id, Meet(World.ToGhost(drop)));
				// the drop told to the map's players (their chat's system line: the name's and the item's links)
				InterItemDef d = World.FindItemDef(drop.type, null);
				ToMap(map.id, SystemMsgBuffer("[name]" + mChar.name + "[/name]击杀了" + m.name + "，掉落了##" + d.mName + ":" + d.mQuality + "##", 10, 0));
			}
			Later(BODY_TIME, () => ToMap(map.id, Bye(m.id)));
			m.comesBack = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + m.respawn;
			Later(m.respawn * 1000, () =>
			{
				m.dead = false;
				m.damage = 0;
				ToMap(map.id, Meet(World.ToGhost(m)));
			});
		}
	}
}
