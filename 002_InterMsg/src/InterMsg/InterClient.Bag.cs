using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the main character's bag, worn equipment and depots emptied, and his HP/MP, as the server
	// changes them (an item added or changed and the money: InterClient.Shop), raised as ITEM_ADD; the depot's places bought (ICON_SLOTADD), the combat power (RETURN_MAINPOWER)
	public partial class InterClient
	{
		private void netItemRemove(ByteArray msg)
		{
			int position = InterPayload.Reader(msg).Int(0);
			lock (mMainCharacter.mItems)
				mMainCharacter.mItems.Remove(position);
			InterClientEvent.Call_ITEM_ADD(ItemChange(position, 0));
		}

		private static Dictionary<string, int> ItemChange(int position, int show_flags)
		{
			Dictionary<string, int> d = new Dictionary<string, int>();
			d["position"] = position;
			d["show_flags"] = show_flags;
			return d;
		}

		private void netDepotSlotAdd(ByteArray msg)
		{
			mMainCharacter.mDepotSlotAdd = InterPayload.Reader(msg).Int(0);
			InterClientEvent.Call_ICON_SLOTADD();
		}

		// the npc the portable shop deals with (PortableShop.InitShopID reads it)
		private void netSyncNpc(ByteArray msg)
		{
			mVcoinShopNpcID = InterPayload.Reader(msg).Uint(0);
			InterClientEvent.Call_SYNC_NPC();
		}

		// the new combat power: the UI is told the old and the new
		private void netMainPower(ByteArray msg)
		{
			Dictionary<object, object> d = new Dictionary<object, object>();
			d["oldAllce"] = mMainCharacter.mAllce;
			mMainCharacter.mAllce = InterPayload.Reader(msg).Int(0);
			d["newAllce"] = mMainCharacter.mAllce;
			InterClientEvent.Call_RETURN_MAINPOWER(d);
		}

		private void netHpMpUpdate(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			InterCharacter me = mMainCharacter;
			me.mHp = p.Int(0);
			me.mMaxHp = p.Int(0);
			me.mMp = p.Int(0);
			me.mMaxMp = p.Int(0);
		}
	}
}
