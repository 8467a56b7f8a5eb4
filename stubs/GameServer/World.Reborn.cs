// Stand-in for the game server's rebirth (转生) table, lets the project's code run here: each rebirth (the first
// first) needs a level and gold, takes levels away and gives points, which are spread on nine attributes, each
// addition costing the points the client counts with (InterCharacter.Incr*Point).
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class World
	{
		public List<WorldReborn> reborns = new List<WorldReborn>();
		// an addition's points, in RebornAttributeChange's order: dc mc sc ac mac accuracy dodge hp mp
		public int[] rebornCosts = new int[9];

		// the main character's rebirth as SM_REBORN_INFO tells it (the next rebirth's needs; none past the last)
		public InterCharacter ToReborn(WorldCharacter c)
		{
			WorldReborn next = c.reborn < reborns.Count ? reborns[c.reborn] : new WorldReborn();
			int[] a = c.rebornAttrs;
			return new InterCharacter
			{
				mRebornLevel = c.reborn, mLevel = c.level, mNeedLevel = next.level, mDownLevel = next.down,
				mAddAttrPoint = next.points, mRebornSuccessProb = next.prob, mRebornNeedGameMoney = next.gold,
				mRemainRebornTimes = reborns.Count - c.reborn, mRebornPropsPoint = c.rebornPoints,
				mDCReb = a[0], mMCReb = a[1], mSCReb = a[2], mACReb = a[3], mMACReb = a[4],
				mAccuracyReb = a[5], mDodgeReb = a[6], mHPMAXReb = a[7], mMPMAXReb = a[8]
			};
		}
	}

	public class WorldReborn
	{
		public int level, gold, down, points, prob;
	}

	public partial class WorldCharacter
	{
		public int rebornPoints;					// points not spread yet
		public int[] rebornAttrs = new int[9];		// spread, in RebornAttributeChange's order
	}
}
