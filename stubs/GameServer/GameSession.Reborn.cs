// Stand-in for the game server's rebirth (转生), lets the project's code run here: the 转生使者's talk tells the
// rebirth's numbers (SM_REBORN_INFO) with his dialog; RebornUpdate reborns the character at the level and gold the
// next rebirth needs (his level falls, points are given; the map's players are told: SM_ZHUANSHENG_SUCCESS);
// RebornAttributeChange spreads the points (type 101) or gives them back for 999 元宝 (type 100). A refused one
// answers with the tip.
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		public ByteArray RebornInfo()
		{
			InterPayload p = Msg(MessageType.SM_REBORN_INFO);
			p.Reborn(World.ToReborn(mChar));
			return p.Buffer;
		}

		[Request(MessageType.CM_REBORN_UPDATE)]
		private void RebornUpdate(ByteArray msg)
		{
			msg.readInt();
			if (msg.readInt() != 0)
				return;		// the gift rebirths bought with 元宝: not sold here
			WorldReborn next = mChar.reborn < World.reborns.Count ? World.reborns[mChar.reborn] : null;
			string refused = next == null ? "已达到最高转生" : mChar.level < next.level ? "等级不足" : mChar.gold < next.gold ? "金币不足" : null;
			if (refused != null)
			{
				GameServerHost.Log("RebornUpdate: refused, " + refused);
				SystemMsg(refused, 100);
				return;
			}
			mChar.reborn++;
			mChar.level -= next.down;
			mChar.gold -= next.gold;
			mChar.rebornPoints += next.points;
			GameServerHost.Log("RebornUpdate: \"" + mChar.name + "\" reborn " + mChar.reborn + ", level " + mChar.level);
			InterPayload done = Msg(MessageType.SM_ZHUANSHENG_SUCCESS);
			done.Uint(mChar.id);
			Send(RebornInfo(), MoneyUpdate(), done.Buffer);
			ToOthers(done.Buffer);
		}

		const int REBORN_CLEAR = 100, REBORN_CLEAR_VCOIN = 999;	// RebirthPanel.EnterClearPoint's type and price

		[Request(MessageType.CM_REBORN_ATTRIBUTE)]
		private void RebornAttributeChange(ByteArray msg)
		{
			int type = msg.readInt();
			if (type == REBORN_CLEAR)
			{
				ClearRebornPoints();
				return;
			}
			int[] add = new int[9];
			int cost = 0;
			bool ok = type == 101;
			for (int i = 0; i < add.Length; i++)
			{
				add[i] = msg.readInt();
				ok &= add[i] >= 0;
				cost += add[i] * World.rebornCosts[i];
			}
			if (!ok || cost > mChar.rebornPoints)
			{
				GameServerHost.Log("RebornAttributeChange: refused, " + cost + " of " + mChar.rebornPoints + " points");
				SystemMsg("属性点不足", 100);
				return;
			}
			mChar.rebornPoints -= cost;
			for (int i = 0; i < add.Length; i++)
				mChar.rebornAttrs[i] += add[i];
			GameServerHost.Log("RebornAttributeChange: " + cost + " points spread");
			Send(RebornInfo());
		}

		// the spread points given back for 999 元宝
		private void ClearRebornPoints()
		{
			if (mChar.vcoin < REBORN_CLEAR_VCOIN)
			{
				GameServerHost.Log("RebornAttributeChange: clearing refused, " + mChar.vcoin + " 元宝");
				SystemMsg("元宝不足，请充值", 100);
				return;
			}
			mChar.vcoin -= REBORN_CLEAR_VCOIN;
			for (int i = 0; i < mChar.rebornAttrs.Length; i++)
			{
				mChar.rebornPoints += mChar.rebornAttrs[i] * World.rebornCosts[i];
				mChar.rebornAttrs[i] = 0;
			}
			GameServerHost.Log("RebornAttributeChange: the points cleared, " + mChar.rebornPoints + " to spread");
			Send(RebornInfo(), MoneyUpdate());
		}
	}
}
