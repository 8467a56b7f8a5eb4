using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the treasure dig's prizes ("TreasureDig" 1 or 10): one dig rolls the turntable to its prize
	// (AWARD_BOX_ROLL), ten digs' prizes are in the treasure depot (RETURN_LOCALBOX_INFO)
	public partial class InterClient
	{
		private void netTreasureDig(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			int digs = p.Int(0);
			int count = p.Count(0);
			Dictionary<string, object> prize = new Dictionary<string, object>();
			for (int i = 0; i < count; i++)
			{
				prize["place"] = p.Int(0);
				prize["type"] = p.Int(0);
				prize["num"] = p.Int(0);
			}
			if (digs == 1 && count == 1)
				InterClientEvent.Call_AWARD_BOX_ROLL(prize);
			else
				InterClientEvent.Call_RETURN_LOCALBOX_INFO();
		}
	}
}
