// Stand-in for the game server's gift packs, lets the project's code run here: a pack's script (the panel's
// IconTalk, 100) answers its items (SM_GIFT_PACK); GetGift takes the pack of a type once, spending its price in
// 元宝, its items into the bag (SM_GIFT_GOT with the tip, and the money's update), or refuses with the tip.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		[Script("zgbq")]
		[Script("zjjn")]
		[Script("qwfw")]
		[Script("qhlb")]
		static void GiftPackInfo(ScriptCall call)
		{
			call.Session.SendGiftPack(call.World.FindGiftPack(call.Name, 0));
		}
	}

	public partial class GameSession
	{
		public void SendGiftPack(WorldGiftPack pack)
		{
			SendGiftPack(pack, mChar.giftPacksTaken.Contains(pack.type) ? 1 : 0);
		}

		public void SendGiftPack(WorldGiftPack pack, int stat)
		{
			List<int> types = new List<int>();
			string names = "";
			foreach (WorldReward r in pack.items)
			{
				types.Add(r.type);
				names += World.FindItemDef(r.type, null).mName + ",";
			}
			SendItemDefs(types);
			InterPayload p = Msg(MessageType.SM_GIFT_PACK);
			p.Int(pack.type);
			p.Int(stat);
			p.String(names);
			Send(p.Buffer);
		}

		[Request(MessageType.CM_GET_GIFT)]
		private void GetGift(ByteArray msg)
		{
			int type = msg.readInt();
			if (XueYuAutoClear(type))
				return;
			WorldGiftPack pack = World.FindGiftPack(null, type);
			string refused = null;
			if (pack == null)
				refused = "没有这个礼包";
			else if (mChar.giftPacksTaken.Contains(type))
				refused = "已经领取过了";
			else if (mChar.vcoin < pack.price)
				refused = "元宝不足";
			else if (!GameScripts.Give(this, pack.items))
				refused = "背包已满";
			GameServerHost.Log("GetGift " + type + ": " + (refused ?? "taken"));
			InterPayload p = Msg(MessageType.SM_GIFT_GOT);
			p.Int(pack == null ? 0 : pack.window);
			p.Int(0);
			p.Int(0);
			p.String(refused ?? "获得" + pack.name);
			p.String(pack == null ? "" : pack.name);
			if (refused != null)
			{
				Send(p.Buffer);
				return;
			}
			mChar.vcoin -= pack.price;
			mChar.giftPacksTaken.Add(type);
			Send(MoneyUpdate(), p.Buffer);
			SendGiftPack(pack);
		}
	}
}
