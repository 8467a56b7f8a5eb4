using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the mailbox's messages, raised as the mail panel's cases read them (EmailController)
	public partial class InterClient
	{
		// the list: List<Dictionary<string, int>> of "index", "istate"
		private void netMailList(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();
			int n = p.Count(0);
			for (int i = 0; i < n; i++)
			{
				Dictionary<string, int> mail = new Dictionary<string, int>();
				mail["index"] = p.Int(0);
				mail["istate"] = p.Int(0);
				list.Add(mail);
			}
			InterClientEvent.Call_MAIL_LIST(list);
		}

		// a mail's title ("index", "title", "sender"), its content ("index", "content", "item"), or a notice
		// about it ("index": new, attachment taken, deleted)
		private void netMail(int msgtype, ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			d["index"] = p.Int(0);
			if (msgtype == (int)MessageType.SM_MAIL_TITLE)
			{
				d["title"] = p.String(null);
				d["sender"] = p.String(null);
			}
			else if (msgtype == (int)MessageType.SM_MAIL_DATA)
			{
				d["content"] = p.String(null);
				d["item"] = p.Int(0);
			}
			InterClientEvent.Call_MAIL(msgtype, d);
		}
	}
}
