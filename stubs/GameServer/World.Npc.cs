// Stand-in for the game server's world, lets the project's code run here: the npcs of the maps as the
// client sees them (ghosts of type 500) and their dialogs (data/world.json "npcTalks": npc name -> talk
// param -> the dialog's markup, the {"taskroot": ...} that DialogController reads, or a plain text).
using System.Collections.Generic;
using System.Text.Json;
using InterMsg;

namespace GameServer
{
	public partial class World
	{
		public const int GHOST_NPC = 500;
		public const string FIRST_TALK = "100";		// NpcTalk's param when the player comes to the npc

		public Dictionary<string, Dictionary<string, JsonElement>> npcTalks = new Dictionary<string, Dictionary<string, JsonElement>>();
		// the items whose use opens a talk (by type): their dialog and the script their links (ItemTalk) reach
		public Dictionary<int, WorldItemTalk> itemTalks = new Dictionary<int, WorldItemTalk>();

		// the npc of this id on that map, or null
		public WorldNpc FindNpc(WorldMap map, uint id)
		{
			return map == null ? null : map.npcs.Find(n => n.id == id);
		}

		// the npc's dialog for that param (its markup), or null
		public string NpcDialog(string npc, string param)
		{
			Dictionary<string, JsonElement> talks;
			JsonElement talk;
			if (!npcTalks.TryGetValue(npc, out talks) || !talks.TryGetValue(param, out talk))
				return null;
			// a dialog's markup, or a plain talk (the npcs whose talk opens their panel: 传送员, 转生使者)
			return talk.ValueKind == JsonValueKind.String ? talk.GetString() : talk.GetRawText();
		}

		public InterGhost ToGhost(WorldNpc n)
		{
			return new InterGhost { mID = n.id, mName = n.name, mType = GHOST_NPC, mX = n.x, mY = n.y, mLevel = 1, mHp = 1, mMaxHp = 1 };
		}
	}

	public class WorldItemTalk
	{
		public string script = "";
		public JsonElement talk;		// the dialog's markup, its links event:itemtalk_PARAM
		public List<WorldItem> gives = new List<WorldItem>();	// what a gift bag holds
	}
}
