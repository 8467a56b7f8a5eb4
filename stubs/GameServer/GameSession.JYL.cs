// Stand-in for the game server's invitations, lets the project's code run here: once the game's interface is up (InterfaceUp) each
// invitation to the character is a player talk "<confirm_game>head#name#level#reborn#desc#event" (JYLPanel's
// row: the inviter's head, name, level and 转, what for; its button's link flies to where the inviter stands).
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		public void SendInvites()
		{
			foreach (WorldInvite inv in World.invites)
			{
				WorldCharacter from = World.FindCharacter(inv.from);
				if (inv.to != mChar.name || from == null)
					continue;
				string msg = "<confirm_game>" + from.job + "#" + from.name + "#" + from.level + "#" + from.reborn + "#" + inv.desc
					+ "#event:fly_" + from.map + "_" + from.x + "_" + from.y;
				new ScriptCall { Session = this }.PlayerTalk(msg, (int)from.id);
			}
		}
	}
}
