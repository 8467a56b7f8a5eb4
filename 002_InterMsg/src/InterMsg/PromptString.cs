/*
 * Text constants for item tooltips, grouped into requirements, durability and consumables,
 * attributes, gem bonuses and section headings. Labels that end in ':' are prefixes for a value.
 * The four section headings wrap their title in NGUI colour markup ([ccbb77] ... [-]) and end with
 * <br>.
 */
namespace InterMsg
{
	// 物品提示的文字
	public class PromptString
	{
		// 需求
		public const string cItemNeedLevel = "需要等级:";
		public const string cItemNeedRebornLevel = "需要转生:";
		public const string cItemNeedYuanshenLevel = "需要元神等级:";
		/// <summary>
		/// cItemNeedDC, cItemNeedMC and cItemNeedSC hold class names (warrior, mage, Taoist), while
		/// cItemTipDC, cItemTipMC and cItemTipSC below hold the matching attribute words.
		/// </summary>
		public const string cItemNeedDC = "战士";
		public const string cItemNeedMC = "法师";
		public const string cItemNeedSC = "道士";
		public const string cItemNeedGenderMale = "性别需求:男";
		public const string cItemNeedGenderFamale = "性别需求:女";

		// 耐久与消耗品
		public const string cItemDura = "耐久:";
		public const string cItemBreak = "已损坏";
		public const string cItemHPRevo = "恢复生命:";
		public const string cItemMPRevo = "恢复魔法:";
		public const string cItemHPRevoK = "瞬间恢复生命:";
		public const string cItemMPRevoK = "瞬间恢复魔法:";
		public const string cItemCanUse = "可使用";
		public const string cItemStellUse = "还可使用";
		/// <summary>
		/// cItemCi ("times") and cItemTipDian ("points") have no colon; they are units that follow
		/// a number.
		/// </summary>
		public const string cItemCi = "次";
		public const string cItemCanGet = "可领取:";
		public const string cItemTipContent = "内含:";
		public const string cItemTipNumber = "数量:";
		public const string cItemTipDownPK = "减少PK值:";
		/// <summary>
		/// These two start with 秒 ("seconds"), so the number of seconds goes in front of them.
		/// </summary>
		public const string cItemTipHPRevoPSec = "秒恢复生命";
		public const string cItemTipMPRevoPSec = "秒恢复魔法";
		public const string cItemTipDian = "点";
		public const string cItemTipAddProb = "增加成功率:";
		public const string cItemTipPingJi = "评级:";

		// 属性
		public const string cItemTipAC = "物防";
		public const string cItemTipMAC = "魔防";
		public const string cItemTipDC = "攻击";
		public const string cItemTipMC = "魔法";
		public const string cItemTipSC = "道术";
		public const string cItemTipLuck = "幸运";
		/// <summary>
		/// cItemTipUnluck ("curse") is the counterpart of cItemTipLuck.
		/// </summary>
		public const string cItemTipUnluck = "诅咒";
		public const string cItemTipAcc = "准确";
		public const string cItemTipDodge = "敏捷";
		public const string cItemCriteRate = "暴击";
		public const string cItemTipMDodge = "魔法躲避";
		public const string cItemTipPosionDodge = "中毒躲避";
		public const string cItemTipMaxHp = "生命上限";
		public const string cItemTipMaxMp = "魔法上限";
		public const string cItemTipPower = "战斗力";

		// 宝石
		public const string cItemTipActivateAC = "物防加成";
		public const string cItemTipActivateMAC = "魔防加成";
		public const string cItemTipActivateDC = "攻击加成";
		public const string cItemTipActivateMC = "魔法加成";
		public const string cItemTipActivateSC = "道术加成";
		public const string cItemOneGemStone = "已镶嵌宝石";

		// 分段标题
		public const string cTipBaseAttribute = "[ccbb77]基础属性[-]<br>";
		public const string cTipEquipMent = "[ccbb77]强化属性[-]<br>";
		public const string cTipGemInaly = "[ccbb77]宝石镶嵌[-]<br>";
		public const string cTipItemDescription = "[ccbb77]物品说明[-]<br>";
	}
}
