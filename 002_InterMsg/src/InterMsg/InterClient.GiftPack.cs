using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the gift packs (SCLBActivity and its panels): a pack's items as RecieveMessage reads them
	// ("type", "stat", "itemname"), a pack taken or refused as Reco reads it ("window", "xx", "yy", "txt", "goodname")
	public partial class InterClient
	{
		private void netGiftPack(ByteArray msg)
		{
			// The fields are read in wire order: type, stat, then the item name. Reordering these
			// reads misreads the message.
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> pack = new Dictionary<object, object>();
			pack["type"] = p.Int(0);
			pack["stat"] = p.Int(0);
			pack["itemname"] = p.String(string.Empty);
			InterClientEvent.Call_GIFT_PACK(pack);
		}

		private void netGiftGot(ByteArray msg)
		{
			// The three ints come first, then the two strings. The dictionary gets the same keys
			// in that order.
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> got = new Dictionary<object, object>();
			got["window"] = p.Int(0);
			got["xx"] = p.Int(0);
			got["yy"] = p.Int(0);
			got["txt"] = p.String(string.Empty);
			got["goodname"] = p.String(string.Empty);
			InterClientEvent.Call_GIFT_GOT(got);
		}
	}
}
