// Stand-in for the game server's welfare, lets the project's code run here: FreshGift gives the gifts of the
// CD keys the character took on the web (newgetgift.php) into the bag.
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		[Request(MessageType.CM_FRESH_GIFT)]
		private void FreshGift(ByteArray msg)
		{
			GameServerHost.Log("FreshGift: " + mChar.giftsPending + " gift(s)");
			while (mChar.giftsPending > 0 && GameScripts.Give(this, World.giftCodeReward))
				mChar.giftsPending--;
		}
	}
}
