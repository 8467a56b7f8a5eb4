/*
 * Reads the activity messages into the dictionaries the UI reads: the open activity ids, a flag
 * for one activity window, a countdown per activity, and a liveness change. Each reader takes the
 * fields in wire order, so keys and read order must change together with the server's layout.
 */
using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the open activities, as ActivityController and LittleMap read them (mEnable_Window's
	// "num", "windownid"; REFLASH_ACTIVITY's "windowid", "flag"; mCountDownTime's "id", "NowTime" (seconds),
	// "delay"), and the liveness points (ACTIVITYLEVEL_CHANGE's "allpoint", "addpoint", "addCnt", "addtype")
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
			// The key is spelled windownid because that is the spelling its readers use.
			// mEnable_Window is replaced as a whole, never merged.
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

		private void netCountDown(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> count = new Dictionary<object, object>();
			count["id"] = p.Int(0);
			count["delay"] = p.Int(0);
			// Records the time of receipt in whole UTC seconds. A later message with the same id
			// replaces this entry.
			count["NowTime"] = System.DateTime.Now.ToUniversalTime().Ticks / 10000000;
			lock (mCountDownTime)
				mCountDownTime[count["id"]] = count;
		}

		private void netLiveness(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<string, object> change = new Dictionary<string, object>();
			change["allpoint"] = p.Int(0);
			change["addpoint"] = p.Int(0);
			change["addCnt"] = p.Int(0);
			change["addtype"] = p.String(null);
			InterClientEvent.Call_ACTIVITYLEVEL_CHANGE(change);
		}
	}
}
