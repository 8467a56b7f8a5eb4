/*
 * Classifies a gem item definition by its first positive stat in a fixed priority order, and maps
 * that kind to a display label and a percent flag. GetGemRandomTypeAndValue produces the
 * GemRandomType that the other two methods take as input.
 */
namespace InterMsg
{
	public class GemUtil
	{
        /// <summary>
        /// Each test assigns value before comparing, so value ends as the field that matched; e.g.
        /// mDCMax 0, mDC 5 and mAC 3 give DCFixed with value 5. If nothing is positive, None is
        /// returned and value holds mMaxHp, which is then zero or negative.
        /// </summary>
        public static GemRandomType GetGemRandomTypeAndValue(InterItemDef gemDef, out int value)
        {
            if ((value = gemDef.mCritRate) > 0)
            {
                return GemRandomType.CritRage;
            }
            else if ((value = gemDef.mDCMax) > 0)
            {
                return GemRandomType.DCPercent;
            }
            else if ((value = gemDef.mDC) > 0)
            {
                return GemRandomType.DCFixed;
            }
            else if ((value = gemDef.mACMax) > 0)
            {
                return GemRandomType.ACPercent;
            }
            else if ((value = gemDef.mAC) > 0)
            {
                return GemRandomType.ACFixed;
            }
            else if ((value = gemDef.mMACMax) > 0)
            {
                return GemRandomType.MACPercent;
            }
            else if ((value = gemDef.mMAC) > 0)
            {
                return GemRandomType.MACFixed;
            }
            else if ((value = gemDef.mMaxMp) > 0)
            {
                return GemRandomType.HPPercent;
            }
            else if ((value = gemDef.mMaxHp) > 0)
            {
                return GemRandomType.HPFixed;
            }
            else
            {
                return GemRandomType.None;
            }
        }

        /// <summary>
        /// Percent and fixed variants of a stat share one label; None and any unlisted value give
        /// an empty string.
        /// </summary>
        public static string GetGemRandomName(GemRandomType type)
        {
            switch (type)
            {
                case GemRandomType.None:
                    return string.Empty;

                case GemRandomType.CritRage:
                    return "暴击";

                case GemRandomType.DCPercent:
                case GemRandomType.DCFixed:
                    return "攻击";

                case GemRandomType.ACPercent:
                case GemRandomType.ACFixed:
                    return "物防";

                case GemRandomType.MACPercent:
                case GemRandomType.MACFixed:
                    return "魔防";

                case GemRandomType.HPPercent:
                case GemRandomType.HPFixed:
                    return "生命上限";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// True only for the four Percent members; None, CritRage and every Fixed kind give false.
        /// </summary>
        public static bool IsPercentRandom(GemRandomType type)
        {
            switch (type)
            {
                case GemRandomType.DCPercent:
                case GemRandomType.ACPercent:
                case GemRandomType.MACPercent:
                case GemRandomType.HPPercent:
                    return true;

                default:
                    return false;
            }
        }
    }
}
