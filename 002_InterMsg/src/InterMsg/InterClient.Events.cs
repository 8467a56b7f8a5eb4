using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the events and dungeons: a dungeon's count down (the dictionary the RETURN_FBCOUNT_TIME case
	// and FBCOUNTTIME.setData read)
	public partial class InterClient
	{
		private void netFBCountTime(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			d["limittime"] = p.Int(0);
			d["msg"] = p.String(null);
			InterClientEvent.Call_FBCOUNT_TIME(d);
		}
	}
}
