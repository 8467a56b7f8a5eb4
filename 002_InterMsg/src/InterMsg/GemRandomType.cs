/*
 * Random gem attribute kinds; None is zero and the rest follow in order.
 */
namespace InterMsg
{
	// 宝石的随机属性 (GemUtil)
	public enum GemRandomType
	{
		None,
		CritRage,
		DCPercent,
		DCFixed,
		ACPercent,
		ACFixed,
		MACPercent,
		MACFixed,
		HPPercent,
		HPFixed
	}
}
