/*
 * Item quality grades as int constants, numbered 1 (BLUE) through 5 (RED).
 */
namespace InterMsg
{
	// 物品品质 (InterItemDef.mQuality)
	public class Quality
	{
		public const int BLUE = 1;
		public const int PUTPPLE = 2;
		public const int GOLDEN = 3;
		public const int ORANGE = 4;
		public const int RED = 5;
	}
}
