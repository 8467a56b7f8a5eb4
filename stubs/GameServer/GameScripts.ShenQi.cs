// Stand-in for the game server's scripts, lets the project's code run here: the 神器神甲 panel's script "hjwq"
// (ShenQiShenJia, its SQSJWidget buttons): 100 the tabs (talk 1: unselected_selected_state_message a tab, '*'
// between, ';' and the pictures' time), the first chosen; tabN a tab's goods (talk 2: picture_state_message);
// itemN-M one of them (talk 3: time#picture#1#buyN-M#button#x#y#1#notice#tip#price?, a purchase confirmed in
// its notice); buyN-M spends its 元宝 and puts the item in the bag, or refuses with the tip.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{

		[Script("hjwq")]
		static void ShenQi(ScriptCall call)
		{
			World w = call.World;
			string pictures = call.Session.Host.ResUrl + "sqsj/";
			int tab, item;
			if (call.Param == "100")
			{
				List<string> tabs = new List<string>();
				for (int i = 0; i < w.showcase.Count; i++)
					tabs.Add(pictures + "tab/" + i + ".png_" + pictures + "tab/" + i + "s.png_" + (i == 0 ? 1 : 0) + "_tab" + i);
				call.Icon(1, string.Join("*", tabs) + ";" + call.World.showcaseTime);
			}
			else if (call.Param.StartsWith("tab") && int.TryParse(call.Param.Substring(3), out tab) && tab >= 0 && tab < w.showcase.Count)
			{
				List<string> goods = new List<string>();
				for (int i = 0; i < w.showcase[tab].goods.Count; i++)
					goods.Add(pictures + "left/" + tab + "-" + i + ".png_" + (i == 0 ? 1 : 0) + "_item" + tab + "-" + i);
				call.Icon(2, string.Join("*", goods) + ";" + call.World.showcaseTime);
			}
			else if (ShowcaseGoods(w, call.Param, "item", out tab, out item))
			{
				WorldGoods g = w.showcase[tab].goods[item];
				InterItemDef d = w.FindItemDef(g.type, null);
				call.Icon(3, call.World.showcaseTime + "#" + pictures + "right/" + tab + "-" + item + ".png#1#buy" + tab + "-" + item + "#" + pictures + "buy.png#0#-220#1#"
					+ pictures + "notice.png#确定花费" + g.price + "元宝购买" + d.mName + "？#" + g.price + "?");
			}
			else if (ShowcaseGoods(w, call.Param, "buy", out tab, out item))
				ShowcaseBuy(call, w, w.showcase[tab].goods[item]);
		}

		// "itemN-M" / "buyN-M": the tab's goods
		static bool ShowcaseGoods(World w, string param, string prefix, out int tab, out int item)
		{
			tab = item = -1;
			if (!param.StartsWith(prefix))
				return false;
			string[] nm = param.Substring(prefix.Length).Split('-');
			return nm.Length == 2 && int.TryParse(nm[0], out tab) && int.TryParse(nm[1], out item)
				&& tab >= 0 && tab < w.showcase.Count && item >= 0 && item < w.showcase[tab].goods.Count;
		}

		static void ShowcaseBuy(ScriptCall call, World w, WorldGoods g)
		{
			WorldCharacter c = call.Me;
			string refused = null;
			if (c.vcoin < g.price)
				refused = "元宝不足";
			else if (!w.BagFits(c, g.type, 1))
				refused = "背包已满";
			GameServerHost.Log("hjwq: buying " + g.type + " for " + g.price + " 元宝: " + (refused ?? "bought"));
			if (refused != null)
			{
				call.Session.SystemMsg(refused, 100);
				return;
			}
			c.vcoin -= g.price;
			Give(call.Session, new List<WorldReward> { new WorldReward { type = g.type } });
			call.Session.Send(call.Session.MoneyUpdate());
		}
	}
}
