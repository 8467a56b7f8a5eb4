/*
 * Builds parts of an item tooltip as NGUI color-tagged strings. makespan wraps text in a color
 * looked up by style name. The name, sell price and description helpers each return one such span,
 * or an empty string when there is no description.
 */
using System.Collections.Generic;

namespace InterMsg
{
	// 物品提示的公用部分: 文字着色 (NGUI 颜色码)、名字、售价、说明
	public partial class InterClient
	{
		// 提示样式 -> 颜色 (与 coordinate.I_Color 相同)
		private static readonly Dictionary<string, string> mTipColor = new Dictionary<string, string>
		{
			{ "i_name", "fedc33" },
			{ "i_sell_price", "dc9855" },
			{ "i_desp", "ffff00" },
			{ "i_need_ok", "00ff00" },
			{ "i_need_fail", "ff0000" },
			{ "i_duration", "ffffff" },
			{ "i_domain_base", "87ba55" },
			{ "i_value_base", "ffffff" },
			{ "i_upgrade_star", "ffff00" },
			{ "i_value_add", "3386b9" },
			{ "i_domain_adv", "ed6655" },
			{ "i_power", "ff9900" },
		};

		// 品质 1..5 的名字颜色 (同 ItemTipGem)
		private static readonly string[] mQualityColor = { "00b1ff", "f100ff", "fffa00", "ff8400", "ff0000" };

		// 样式名或六位颜色码 -> "[颜色]text[-]"
		private string makespan(string style, string text)
		{
			string color;
			if (!mTipColor.TryGetValue(style, out color))
			{
				// An unknown style is used as the color itself, which lets mQualityColor's raw
				// codes pass through.
				color = style;
			}
			return "[" + color + "]" + text + "[-]";
		}

		private string tip_make_name(InterItem item, InterItemDef item_define)
		{
			// Quality 1 to 5 picks its color, for example 3 gives "fffa00"; any other value uses
			// the plain name color.
			if (item_define.mQuality >= 1 && item_define.mQuality <= mQualityColor.Length)
			{
				return makespan(mQualityColor[item_define.mQuality - 1], item_define.mName);
			}
			return makespan("i_name", item_define.mName);
		}

		// 卖给商店: 定价的三分之一, 装备按耐久折算, 至少 1; 绑定物品得绑定金币 (同 Equip.SellPriceHander)
		private string tip_make_sell_price(InterItem item, InterItemDef item_define)
		{
			int price = item_define.mPrice / 3;
			if (InterItemDef.IsEquipment(item.mTypeID) && item.mDuraMax > 0)
			{
				// The integer math runs left to right. With price 300, duration 50 and max 100:
				// 300/3 = 100, times 50 is 5000, divided by 100 gives 50.
				price = item_define.mPrice / 3 * item.mDuration / item.mDuraMax;
			}
			if (price <= 0)
			{
				price = 1;
			}
			// A stack is priced per piece times its count.
			price *= (item.mZipNum > 1) ? item.mZipNum : 1;
			// Bit 1 of mItemFlags marks a bound item.
			string unit = ((item.mItemFlags & 1) != 0) ? " 绑定金币" : " 金币";
			return makespan("i_sell_price", "出售价格:" + price + unit);
		}

		private string tip_make_desp(InterItemDef item_define)
		{
			if (string.IsNullOrEmpty(item_define.mDesp))
			{
				// With no description the tooltip gets no empty colored span.
				return "";
			}
			return makespan("i_desp", item_define.mDesp);
		}
	}
}
