// Stand-in for the game server's world (the mailboxes), lets the project's code run here: each character's
// mails with their text and attachment.
using System.Collections.Generic;

namespace GameServer
{
	public partial class WorldCharacter
	{
		public List<WorldMail> mails = new List<WorldMail>();
	}

	public class WorldMail
	{
		public int index;
		public string title = "", sender = "", content = "";
		public int item, count = 1;			// the attachment: its type (0 none) and count
		public bool read;
	}

	public partial class World
	{
		// a new mail in the character's mailbox, numbered after the others
		public WorldMail AddMail(WorldCharacter c, string title, string sender, string content, int item, int count)
		{
			WorldMail m = new WorldMail { title = title, sender = sender, content = content, item = item, count = count };
			foreach (WorldMail other in c.mails)
				m.index = System.Math.Max(m.index, other.index);
			m.index++;
			c.mails.Add(m);
			return m;
		}
	}
}
