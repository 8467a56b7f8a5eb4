/*
 * Holds the message direction values; only one is defined.
 */
namespace GarteRel
{
	// Msgparam.msgDirection values.
	public static class MsgDirection
	{
		public const int straight = 0;
	}
}
