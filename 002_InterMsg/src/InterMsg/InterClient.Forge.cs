using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the forge's (神农坊) own messages. Its panels' data come as the answers of its scripts
	// (ICON, title "UpgradeSystem" / "FusionSystem"), the items and money it changes as the bag's
	// SM_ITEM_ADD / SM_MONEY_UPDATE.
	public partial class InterClient
	{
		// the refined attribute's new value (XiLian.WashResule): "attr", "add"
		private void netWashResult(ByteArray msg)
		{
			// The read order is the wire order: the attribute name, then the added value.
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			d["attr"] = p.String(null);
			d["add"] = p.Int(0);
			InterClientEvent.Call_WASH_RESULE(d);
		}
	}
}
