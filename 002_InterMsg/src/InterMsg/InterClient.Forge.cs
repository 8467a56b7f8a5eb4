using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: what the forge's actions change in the main character's model: its items (changed in
	// place, so the panels holding an InterItem see the change) and its money. The forge's panel data come
	// as the answers of its scripts (ICON, title "UpgradeSystem" / "FusionSystem").
	public partial class InterClient
	{
		private void netItemChange(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			int n = p.Count(0);
			lock (mMainCharacter.mItems)
			{
				for (int i = 0; i < n; i++)
				{
					int at = msg.position;
					InterItem it = new InterItem();
					p.Item(it);
					object old;
					if (it.mZipNum <= 0)
						mMainCharacter.mItems.Remove(it.mPosition);
					else if (mMainCharacter.mItems.TryGetValue(it.mPosition, out old) && ((InterItem)old).mTypeID == it.mTypeID)
					{
						msg.position = at;		// the same item: read again into it
						p.Item((InterItem)old);
					}
					else
						mMainCharacter.mItems[it.mPosition] = it;
				}
			}
		}

		private void netMoneyChange(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			mMainCharacter.mGameMoney = p.Int(0);
			mMainCharacter.mGameMoneyBind = p.Int(0);
			mMainCharacter.mVCoin = p.Int(0);
			mMainCharacter.mVCoinBind = p.Int(0);
		}
	}
}
