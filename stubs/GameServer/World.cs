// Stand-in for the game server's world, lets the project's code run here: the accounts, characters, maps and
// definitions of data/world.json, kept in memory (changes are not written back), the rules of the login
// requests, and the InterMsg model objects the replies carry.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using InterMsg;

namespace GameServer
{
	public partial class World
	{
		public const int JOB_WARRIOR = 100, JOB_TAOIST = 102;
		public const int MALE = 200, FEMALE = 201;
		public const int POS_WEAPON = -4, POS_CLOTH = -6;
		public const int MAX_NAME = 7;

		public string serverKey = "";
		public int maxOnline = 100;
		public int maxCharacters = 3;
		public string resVersion = "1.0.1";
		public WorldStart start = new WorldStart();
		public List<WorldAccount> accounts = new List<WorldAccount>();
		public List<WorldMap> maps = new List<WorldMap>();
		public List<InterItemDef> itemDefs = new List<InterItemDef>();
		public Dictionary<int, InterSkillDef> skillDefs = new Dictionary<int, InterSkillDef>();
		// ServerData's fields (id, name, state ...); the host fills in its own addresses
		public List<Dictionary<string, string>> servers = new List<Dictionary<string, string>>();
		public List<WorldNotice> notices = new List<WorldNotice>();
		public List<string> giftCodes = new List<string>();

		private uint mNextID = 10000;
		private readonly HashSet<string> mGiftsTaken = new HashSet<string>();

		public static World Load(string path)
		{
			JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, ReadCommentHandling = JsonCommentHandling.Skip };
			World w = JsonSerializer.Deserialize<World>(File.ReadAllText(path), options);
			foreach (WorldAccount a in w.accounts)
				foreach (WorldCharacter c in a.characters)
					c.id = w.mNextID++;
			return w;
		}

		public WorldAccount FindAccount(string name)
		{
			return accounts.Find(a => a.name == name);
		}

		public WorldCharacter FindCharacter(string name)
		{
			foreach (WorldAccount a in accounts)
			{
				WorldCharacter c = a.Find(name);
				if (c != null)
					return c;
			}
			return null;
		}

		public WorldMap FindMap(string id)
		{
			return maps.Find(m => m.id == id);
		}

		public InterItemDef FindItemDef(int type_id, string name)
		{
			return itemDefs.Find(d => type_id != 0 ? d.mTypeID == type_id : d.mName == name);
		}

		// 1 to 7 letters or digits (the create panel cuts names at 7)
		public static int CheckName(string name)
		{
			if (string.IsNullOrEmpty(name) || name.Length > MAX_NAME)
				return InterResult.NAME_BAD_LENGTH;
			foreach (char ch in name)
			{
				if (!char.IsLetterOrDigit(ch))
					return InterResult.NAME_INVALID_CHARACTERS;
			}
			return InterResult.SUCCESS;
		}

		public int CreateCharacter(WorldAccount account, string name, int job, int gender, out WorldCharacter made)
		{
			made = null;
			int check = CheckName(name);
			if (check != InterResult.SUCCESS)
				return check;
			if (FindCharacter(name) != null)
				return InterResult.NAME_TAKEN;
			if (account.characters.Count >= maxCharacters || job < JOB_WARRIOR || job > JOB_TAOIST || (gender != MALE && gender != FEMALE))
				return InterResult.CREATE_REFUSED;

			made = new WorldCharacter { id = mNextID++, name = name, job = job, gender = gender, level = 1, expNext = start.expNext,
				hp = start.hp, maxHp = start.hp, mp = start.mp, maxMp = start.mp, map = start.map, x = start.x, y = start.y };
			foreach (WorldItem it in start.items)
				made.items.Add(new WorldItem { pos = it.pos, type = it.type, count = it.count });
			List<int> skills;
			if (start.skills.TryGetValue(job, out skills))
				foreach (int s in skills)
					made.skills.Add(new WorldSkill { type = s, level = 1 });
			account.characters.Add(made);
			return InterResult.SUCCESS;
		}

		public int DeleteCharacter(WorldAccount account, string name)
		{
			WorldCharacter c = account.Find(name);
			if (c == null)
				return InterResult.NO_CHARACTER;
			account.characters.Remove(c);
			return InterResult.SUCCESS;
		}

		// a gift code is taken once per character
		public bool TakeGift(string character, string code)
		{
			if (!giftCodes.Contains(code) || !mGiftsTaken.Add(character + "\n" + code))
				return false;
			WorldCharacter c = FindCharacter(character);
			if (c != null)
				c.giftsPending++;	// the game server gives it on FreshGift
			return true;
		}

		// ---- the model objects of the replies ----

		public InterChar ToChar(WorldCharacter c)
		{
			InterChar ic = new InterChar();
			ic.mName = c.name;
			ic.mLevel = (c.reborn << 16) | c.level;
			ic.mJob = c.job;
			ic.mGender = c.gender;
			return ic;
		}

		public InterCharacter ToMainCharacter(WorldCharacter c)
		{
			InterCharacter m = new InterCharacter();
			m.mID = c.id;
			m.mName = c.name;
			m.mType = 999;		// the main character (DisplayMap's hero, ZYZ's own side)
			m.mJob = m.mGhostJob = c.job;
			m.mGender = m.mGhostGender = c.gender;
			m.mLevel = c.level;
			m.mRebornLevel = c.reborn;
			m.mExperience = c.exp;
			m.mExperienceNext = c.expNext;
			m.mHp = c.hp;
			m.mMaxHp = c.maxHp;
			m.mMp = c.mp;
			m.mMaxMp = c.maxMp;
			m.mMaxDC = c.dc;
			m.mMaxMC = c.mc;
			m.mMaxSC = c.sc;
			m.mMaxAC = c.ac;
			m.mMaxMAC = c.mac;
			m.mAllce = c.power;
			m.mGameMoney = c.gold;
			m.mGameMoneyBind = c.goldBind;
			m.mVCoin = c.vcoin;
			m.mVCoinBind = c.vcoinBind;
			m.mX = c.x;
			m.mY = c.y;
			m.mDir = c.dir;
			m.mVip = c.vip;
			m.mAttackMode = c.attackMode;
			m.mDepotSlotAdd = c.depotSlotAdd;
			m.mWeapon = WornResource(c, POS_WEAPON);
			m.mCloth = WornResource(c, POS_CLOTH);
			return m;
		}

		// the look of what is worn at pos: its definition's resource id
		private int WornResource(WorldCharacter c, int pos)
		{
			WorldItem it = c.items.Find(i => i.pos == pos);
			InterItemDef d = it == null ? null : FindItemDef(it.type, null);
			return d == null ? 0 : d.mResourceID;
		}

		public InterMap ToMap(WorldMap wm)
		{
			InterMap m = new InterMap();
			m.mMap_ID = wm.id;
			m.mName = wm.name;
			m.mMapFile = wm.file;
			m.mNotmount = wm.noMount;
			m.mSafeareaX = wm.safeX;
			m.mSafeareaY = wm.safeY;
			m.mSafeareaSize = wm.safeSize;
			foreach (WorldConn c in wm.conns)
			{
				WorldMap to = FindMap(c.to);
				m.mConn.Add(new InterMapConn { mDesMapID = c.to, mDesMapName = to == null ? c.to : to.name, mFromX = c.x, mFromY = c.y });
			}
			foreach (WorldNpc n in wm.npcs)
				m.mMiniNpc.Add(new InterMapMiniNpc { mNpcName = n.name, mX = n.x, mY = n.y });
			return m;
		}

		public InterItem ToItem(WorldItem it)
		{
			InterItem i = new InterItem();
			i.mPosition = it.pos;
			i.mTypeID = it.type;
			i.mZipNum = it.count;
			i.mLevel = it.level;
			i.mUpgradeCount = it.level;
			InterItemDef d = FindItemDef(it.type, null);
			i.mSubType = d == null ? 0 : d.SubType;
			i.mDuraMax = d == null ? 0 : d.mDurationMax;
			i.mDuration = it.dura >= 0 && it.dura < i.mDuraMax ? it.dura : i.mDuraMax;
			ForgeItem(it, d, i);
			return i;
		}

		public InterSkillDef SkillDef(int type)
		{
			InterSkillDef d;
			return skillDefs.TryGetValue(type, out d) ? d : new InterSkillDef();
		}
	}

	public class WorldStart
	{
		public string map = "";
		public int x, y, hp, mp;
		public uint expNext;
		public List<WorldItem> items = new List<WorldItem>();
		// job -> skills a new character knows
		public Dictionary<int, List<int>> skills = new Dictionary<int, List<int>>();
	}

	public class WorldAccount
	{
		public string name = "";
		public List<WorldCharacter> characters = new List<WorldCharacter>();
		public bool chinaLimit;			// under the anti-addiction limit (no adult's real name)
		public int onlineMinutes;		// played today

		public WorldCharacter Find(string name)
		{
			return characters.Find(c => c.name == name);
		}
	}

	public partial class WorldCharacter
	{
		public uint id;
		public string name = "";
		public int job, gender, level, reborn;
		public uint exp, expNext;
		public int hp, maxHp, mp, maxMp, dc, mc, sc, ac, mac, power;
		public int gold, goldBind, vcoin, vcoinBind, vip;
		public string map = "";
		public int x, y, dir;
		public List<WorldItem> items = new List<WorldItem>();
		public List<WorldSkill> skills = new List<WorldSkill>();
	}

	public partial class WorldItem
	{
		public int pos, type, count = 1, level;
	}

	public class WorldSkill
	{
		public int type, level, exp;
	}

	public partial class WorldMap
	{
		public string id = "", name = "", file = "";
		public int width = 100, height = 100;		// in cells (48 x 32 pixels)
		public int noMount, safeX, safeY, safeSize;
		public List<WorldConn> conns = new List<WorldConn>();
		public List<WorldNpc> npcs = new List<WorldNpc>();
	}

	public class WorldConn
	{
		public string to = "";
		public int x, y;
	}

	public class WorldNpc
	{
		public uint id;
		public string name = "";
		public int x, y;
	}

	public class WorldNotice
	{
		public string type = "", ggid = "", ver = "", title = "", starttime = "", endtime = "", url = "", content = "";
	}
}
