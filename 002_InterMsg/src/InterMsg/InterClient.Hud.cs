using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: what the HUD is told once in the game (UpdateChinaLimit's answer): the anti-addiction tip,
	// the functions open and the next to open (the dictionary UIMsgReceive.processNewFunction reads), the offline tip
	public partial class InterClient
	{
		private void netNewFunctionInfo(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["flag"] = p.Int(0);
			d["Icon"] = p.String(null);
			d["msg"] = p.String(null);
			d["msgDetail"] = p.String(null);
			InterClientEvent.Call_NEWFUNCTION_INFO(d);
		}

		// the left top's offline tip: offline exp waits to be taken (1) or was taken (0)
		private void netOfflineTips(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			InterClientEvent.Call_OFFLINE_TIPS(p.Int(0) != 0);
		}

		private void netChinaLimit(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			InterClientEvent.Call_CHINA_LIMIT(p.String(null));
		}
	}
}
