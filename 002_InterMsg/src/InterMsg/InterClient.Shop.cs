using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the shops (the 元宝 shop's pages, an npc's shop) and what buying changes, the main
	// character's bag and money
	public partial class InterClient
	{
		// uint npc id, int page, string msg, the goods: "srcid", "page", "msg", "data" (List<InterGoods>),
		// the dictionary UIMsgReceive.OpenNpcShop and Mall.RecieveCommmessage read
		private Dictionary<object, object> readShop(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			d["srcid"] = p.Uint(0);
			d["page"] = p.Int(0);
			d["msg"] = p.String(null);
			List<InterGoods> goods = new List<InterGoods>();
			p.List(goods, p.Goods);
			d["data"] = goods;
			return d;
		}

		// the 元宝 shop's npc is the one the mall and the portable shop buy from
		private void netVcoinShopList(ByteArray msg)
		{
			Dictionary<object, object> d = readShop(msg);
			mVcoinShopNpcID = (uint)d["srcid"];
			mVcoinShopNpc.mID = mVcoinShopNpcID;
			mVcoinShopNpc.mNpcGoodPage = (int)d["page"];
			mVcoinShopNpc.mNpcGoods = (List<InterGoods>)d["data"];
			InterClientEvent.Call_BUY_NPC_SHOP(d);
		}

		private void netNpcShop(ByteArray msg)
		{
			InterClientEvent.Call_BUY_NPC_SHOP(readShop(msg));
		}

		// an item put in (or changed in, or taken from) the bag: "position", "show_flags"
		private void netItemAdd(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			int at = msg.position;
			InterItem it = new InterItem();
			p.Item(it);
			Dictionary<string, int> d = new Dictionary<string, int>();
			d["position"] = it.mPosition;
			lock (mMainCharacter.mItems)
			{
				// the item already there changes in place (the panels holding it see it); count 0 empties the place
				object old;
				if (it.mZipNum <= 0)
					mMainCharacter.mItems.Remove(it.mPosition);
				else if (mMainCharacter.mItems.TryGetValue(it.mPosition, out old) && ((InterItem)old).mTypeID == it.mTypeID)
				{
					msg.position = at;
					p.Item((InterItem)old);
				}
				else
					mMainCharacter.mItems[it.mPosition] = it;
			}
			d["show_flags"] = p.Int(0);
			InterClientEvent.Call_ITEM_ADD(d);
		}

		// the new amounts; the event carries the changes (ChatMessage.GetMoneyMessage's keys)
		private void netMoneyUpdate(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			InterCharacter c = mMainCharacter;
			Dictionary<object, object> d = new Dictionary<object, object>();
			int gm = p.Int(0), gmb = p.Int(0), vc = p.Int(0), vcb = p.Int(0);
			d["gm_change"] = gm - c.mGameMoney;
			d["gmb_change"] = gmb - c.mGameMoneyBind;
			d["vc_change"] = vc - c.mVCoin;
			d["vcb_change"] = vcb - c.mVCoinBind;
			d["consign_gm_change"] = 0;
			d["consign_vc_change"] = 0;
			c.mGameMoney = gm;
			c.mGameMoneyBind = gmb;
			c.mVCoin = vc;
			c.mVCoinBind = vcb;
			InterClientEvent.Call_MONEY_UPDATE(d);
		}
	}
}
