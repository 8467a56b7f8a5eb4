// Stand-in for the game server's mail, lets the project's code run here: the mailbox's list (also after
// entering the game, for the count on the left top), a mail's title and content (read then), its attachment
// into the bag (the mail is deleted then), each followed by the list, and a new mail's notice.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		[Request(MessageType.CM_OPEN_MAIL)]
		private void OpenMail(ByteArray msg)
		{
			Send(MailList());
		}

		public ByteArray MailList()
		{
			InterPayload p = Msg(MessageType.SM_MAIL_LIST);
			p.Count(mChar.mails.Count);
			foreach (WorldMail m in mChar.mails)
			{
				p.Int(m.index);
				p.Int(m.read ? 1 : 0);
			}
			return p.Buffer;
		}

		[Request(MessageType.CM_GET_MAIL_TITLE)]
		private void GetMailTitle(ByteArray msg)
		{
			WorldMail m = FindMail(msg.readInt());
			if (m == null)
				return;
			InterPayload p = Msg(MessageType.SM_MAIL_TITLE);
			p.Int(m.index);
			p.String(m.title);
			p.String(m.sender);
			Send(p);
		}

		[Request(MessageType.CM_GET_MAIL_DATA)]
		private void GetMailData(ByteArray msg)
		{
			WorldMail m = FindMail(msg.readInt());
			if (m == null)
				return;
			m.read = true;
			List<ByteArray> msgs = new List<ByteArray>();
			InterItemDef d = m.item == 0 ? null : World.FindItemDef(m.item, null);
			if (d != null)
				msgs.Add(ItemDesp(d));		// the attachment's name
			InterPayload p = Msg(MessageType.SM_MAIL_DATA);
			p.Int(m.index);
			p.String(m.content);
			p.Int(m.item);
			msgs.Add(p.Buffer);
			msgs.Add(MailList());		// the count on the left top follows
			Send(msgs.ToArray());
		}

		[Request(MessageType.CM_GET_MAIL_ITEM)]
		private void GetMailItem(ByteArray msg)
		{
			int index = msg.readInt();
			WorldMail m = FindMail(index);
			string refused = null;
			if (m == null || m.item == 0)
				refused = "no attachment";
			else if (!World.BagFits(mChar, m.item, m.count))
				refused = "the bag is full";
			GameServerHost.Log("GetMailItem " + index + ": " + (refused ?? "taken"));
			if (refused != null)
				return;
			List<ByteArray> msgs = new List<ByteArray>();
			foreach (KeyValuePair<WorldItem, int> added in World.BagAdd(mChar, m.item, m.count))
				msgs.Add(ItemAdd(added.Key, added.Value));
			msgs.Add(MailNotice(MessageType.SM_MAIL_ITEM, index));
			mChar.mails.Remove(m);
			msgs.Add(MailNotice(MessageType.SM_MAIL_DELETE, index));
			msgs.Add(MailList());
			Send(msgs.ToArray());
		}

		// a mail from the system into the character's mailbox; in the game, the notice of it (the count on the
		// left top grows). False: no such character
		public static bool SendMail(GameServerHost host, string to, string title, string content, int item, int count)
		{
			lock (host.mWorld)
			{
				WorldCharacter c = host.mWorld.FindCharacter(to);
				GameServerHost.Log("mail to \"" + to + "\": " + (c == null ? "no such character" : title));
				if (c == null)
					return false;
				WorldMail m = host.mWorld.AddMail(c, title, "系统", content, item, count);
				foreach (GameSession s in host.InGame())
					if (s.mChar == c)
						s.Send(MailNotice(MessageType.SM_MAIL_NEW, m.index));
				return true;
			}
		}

		private WorldMail FindMail(int index)
		{
			return mChar.mails.Find(m => m.index == index);
		}

		private static ByteArray MailNotice(MessageType id, int index)
		{
			InterPayload p = Msg(id);
			p.Int(index);
			return p.Buffer;
		}
	}
}
