// Stand-in for the game server's world, lets the project's code run here: the monsters of the maps and the
// plain rule of a hit (the attacker's attack less the target's defence, at least 1).
using System;
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class World
	{
		public const int TYPE_PLAYER = 501, TYPE_MONSTER = 502, TYPE_GROUND_ITEM = 503;

		public int freeReliveLevel;		// from this level on a character may revive where he fell
		public Dictionary<int, int> skillCDs = new Dictionary<int, int>();	// skill: seconds from one use to the next

		// the exp of a kill: a full bar is a level more (the bar's length stays)
		public static void AddExp(WorldCharacter c, int exp)
		{
			uint total = c.exp + (uint)exp;
			if (c.expNext > 0)
			{
				c.level += (int)(total / c.expNext);
				total %= c.expNext;
			}
			c.exp = total;
		}

		public static int Hit(int attack, int defence)
		{
			return Math.Max(1, attack - defence);
		}

		public InterGhost ToGhost(WorldMonster m)
		{
			InterGhost g = new InterGhost();
			g.mID = m.id;
			g.mName = m.name;
			g.mType = TYPE_MONSTER;
			g.mX = m.x;
			g.mY = m.y;
			g.mDir = m.dir;
			g.mLevel = m.level;
			g.mHp = m.Hp;
			g.mMaxHp = m.hp;
			g.mCloth = m.look;
			g.mDead = m.dead ? 1 : 0;
			return g;
		}

		// what a dead monster leaves where it fell (nothing when it drops nothing)
		public WorldGroundItem Drop(WorldMap map, WorldMonster m)
		{
			InterItemDef d = m.drop == 0 ? null : FindItemDef(m.drop, null);
			if (d == null)
				return null;
			WorldGroundItem it = new WorldGroundItem { id = mNextID++, type = d.mTypeID, name = d.mName, x = m.x, y = m.y };
			map.ground.Add(it);
			return it;
		}

		public InterGhost ToGhost(WorldGroundItem it)
		{
			InterGhost g = new InterGhost();
			g.mID = it.id;
			g.mName = it.name;
			g.mType = TYPE_GROUND_ITEM;
			InterItemDef d = FindItemDef(it.type, null);
			g.mCloth = d == null ? 0 : d.mIconID;		// its look
			g.mX = it.x;
			g.mY = it.y;
			return g;
		}

		// another player as the map shows him
		public InterGhost ToGhost(WorldCharacter c)
		{
			InterGhost g = new InterGhost();
			g.mID = c.id;
			g.mName = c.name;
			g.mType = TYPE_PLAYER;
			g.mX = c.x;
			g.mY = c.y;
			g.mDir = c.dir;
			g.mLevel = c.level;
			g.mRebornLevel = c.reborn;
			g.mHp = c.hp;
			g.mMaxHp = c.maxHp;
			g.mGhostJob = c.job;
			g.mGhostGender = c.gender;
			g.mCloth = WornResource(c, POS_CLOTH);
			g.mWeapon = WornResource(c, POS_WEAPON);
			g.mVip = c.vip;
			g.mDead = c.hp <= 0 ? 1 : 0;
			WorldTeam t = TeamOf(c);
			g.mGroupID = t == null ? 0 : t.id;
			return g;
		}
	}

	public partial class WorldCharacter
	{
		public int attackMode = 101;	// AttackMode: peace
	}

	public partial class WorldMap
	{
		public List<WorldMonster> monsters = new List<WorldMonster>();
		public List<int[]> blocks = new List<int[]>();		// [x, y]: cells nobody walks on
		public List<WorldGroundItem> ground = new List<WorldGroundItem>();	// items lying on the map

		public WorldMonster FindMonster(uint id)
		{
			return monsters.Find(m => m.id == id);
		}
	}

	// a monster of a map: hp is its full HP; damage what it lost since it (re)appeared
	public partial class WorldMonster
	{
		public uint id;
		public string name = "";
		public int level, hp, attack, defence, x, y, dir, look;
		public int respawn = 10;		// seconds from its death to its coming back
		public int exp;					// what its killer gains
		public int drop;				// the item type it leaves when it dies (0 none)
		public int damage;
		public bool dead;
		public long comesBack;			// when a dead one comes back (unix seconds)

		public int Hp
		{
			get { return Math.Max(0, hp - damage); }
		}
	}

	// an item lying on a map until someone picks it up
	public class WorldGroundItem
	{
		public uint id;
		public int type, x, y;
		public string name = "";
	}
}
