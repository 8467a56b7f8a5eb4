// Stand-in for the game server's camp war (阵营战), lets the project's code run here: those on a war map get its
// black board (ZYZ.setData: "rows_魔族 score_神族 score_own points_#name_points#..." the sides' best, 神族 and 魔族
// in turn), again at each kill scored or anyone coming or going; one leaving the map (or put out when its time
// ends) gets an empty board, which closes it.
using System.Collections.Generic;
using System.Text;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		// the character changed maps (ChangeMap): the boards of the war maps he left and came on
		private void CampBoard(WorldMap from, WorldMap to)
		{
			if (from != null && from != to && from.campWar > 0)
			{
				BlackBoard(string.Empty);
				CampBoardTo(from);
			}
			if (to.campWar > 0)
				CampBoardTo(to);
		}

		// a monster died on the map: a war's score for the killer and his side
		private void CampKill(WorldMap map, WorldMonster m)
		{
			if (map.campWar <= 0 || m.campPoints <= 0 || mChar.camp == 0)
				return;
			mChar.campPoints += m.campPoints;
			map.campScore[mChar.camp] += m.campPoints;
			GameServerHost.Log("camp war: \"" + mChar.name + "\" +" + m.campPoints + ", 神族 " + map.campScore[1] + " 魔族 " + map.campScore[2]);
			CampBoardTo(map);
		}

		private void CampBoardTo(WorldMap map)
		{
			lock (mHost.mWorld)
			{
				List<GameSession> there = mHost.InGame().FindAll(s => s.mChar.map == map.id);
				foreach (GameSession s in there)
					s.BlackBoard(CampBoardText(map, there, s.mChar));
			}
		}

		private static string CampBoardText(WorldMap map, List<GameSession> there, WorldCharacter me)
		{
			List<WorldCharacter>[] sides = { null, Side(there, 1), Side(there, 2) };
			StringBuilder b = new StringBuilder();
			b.Append(map.campWar).Append('_').Append(map.campScore[2]).Append('_').Append(map.campScore[1]).Append('_').Append(me.campPoints).Append('_');
			for (int i = 0; i < map.campWar; i++)
			{
				for (int side = 1; side <= 2; side++)
				{
					WorldCharacter c = i < sides[side].Count ? sides[side][i] : null;
					b.Append('#').Append(c == null ? string.Empty : c.name).Append('_').Append(c == null ? 0 : c.campPoints);
				}
			}
			return b.ToString();
		}

		// a side's characters on the map, the best first
		private static List<WorldCharacter> Side(List<GameSession> there, int camp)
		{
			List<WorldCharacter> side = there.FindAll(s => s.mChar.camp == camp).ConvertAll(s => s.mChar);
			side.Sort((a, b) => b.campPoints.CompareTo(a.campPoints));
			return side;
		}
	}
}
