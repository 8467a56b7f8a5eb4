/*
 * Checks that GemUtil takes a gem's random attribute and its value from the definition's stats,
 * with the name and percent flag that go with it, and returns None with an empty name when no stat
 * is set.
 */
using InterMsg;
using Xunit;

namespace Game.Tests.InterMsg
{
	public class GemUtilTests
	{
		[Fact]
		public void GemRandomAttributeComesFromTheFirstSetStat()
		{
			int value;
			// mAC is set as well, yet the result is DCPercent with 50, so mDCMax is taken before
			// mAC.
			InterItemDef percentDc = new InterItemDef { mDCMax = 50, mAC = 7 };
			GemRandomType type = GemUtil.GetGemRandomTypeAndValue(percentDc, out value);
			Assert.Equal(GemRandomType.DCPercent, type);
			Assert.Equal(50, value);
			Assert.Equal("攻击", GemUtil.GetGemRandomName(type));
			Assert.True(GemUtil.IsPercentRandom(type));

			type = GemUtil.GetGemRandomTypeAndValue(new InterItemDef { mMaxHp = 300 }, out value);
			Assert.Equal(GemRandomType.HPFixed, type);
			Assert.Equal("生命上限", GemUtil.GetGemRandomName(type));
			Assert.False(GemUtil.IsPercentRandom(type));

			Assert.Equal(GemRandomType.None, GemUtil.GetGemRandomTypeAndValue(new InterItemDef(), out value));
			Assert.Equal("", GemUtil.GetGemRandomName(GemRandomType.None));
		}
	}
}
