using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the open activities, as ActivityController and LittleMap read them (mEnable_Window's
	// "num", "windownid"; REFLASH_ACTIVITY's "windowid", "flag")
	public partial class InterClient
	{
		private void netActivityList(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			List<int> ids = new List<int>();
			int n = p.Count(0);
			for (int i = 0; i < n; i++)
				ids.Add(p.Int(0));
			Dictionary<string, object> enable = new Dictionary<string, object>();
			enable["num"] = ids.Count;
			enable["windownid"] = ids;
			mEnable_Window = enable;
			InterClientEvent.Call_ACTIVITY_STARTED();
		}

		private void netActivityFlag(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<string, int> flag = new Dictionary<string, int>();
			flag["windowid"] = p.Int(0);
			flag["flag"] = p.Int(0);
			InterClientEvent.Call_ACTIVITY_FLAG(flag);
		}
	}
}
