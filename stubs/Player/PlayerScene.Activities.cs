// Stand-in for the Unity player's loading of the first scene, lets the project's code run here: the panel
// prefabs of the activities (the activity panel, the daily sign-in, the offline exp) and their scripts; the
// activity panel's buttons (ActivityItem: its window id and the panel's method it calls, by the method's name).
using UnityEngine;

namespace Player
{
	public static partial class PlayerScene
	{
		static void ActivitiesPrefabs()
		{
			AssetBundle.PrefabScripts["signinpanel"] = new[] { typeof(EveryDay) };
			AssetBundle.PrefabScripts["activitypanel"] = new[] { typeof(ActivityController) };
			AssetBundle.PrefabScripts["livenesspanel"] = new[] { typeof(LivenessController) };
			AssetBundle.PrefabScripts["fulipanel"] = new[] { typeof(Fuli) };
			AssetBundle.PrefabScripts["offlinepanel"] = new[] { typeof(Offline) };
			AssetBundle.PrefabScripts["7daypanel"] = new[] { typeof(SevenDay) };
			AssetBundle.PrefabScripts["zgbq"] = new[] { typeof(ZGBQ) };
			AssetBundle.PrefabScripts["zjjn"] = new[] { typeof(ZJJN) };
			AssetBundle.PrefabScripts["qwfw"] = new[] { typeof(QWFW) };
			AssetBundle.PrefabScripts["rechargeactivitypanel"] = new[] { typeof(RechargeActivity) };
			AssetBundle.PrefabScripts["czjianglipanel"] = new[] { typeof(SevenDayCz) };
			AssetBundle.PrefabScripts["9ugiftpanel"] = new[] { typeof(JYGift) };
			AssetBundle.PrefabScripts["jylpanel"] = new[] { typeof(JYLPanel) };
			AssetBundle.PrefabScripts["DeadGiftPanel"] = new[] { typeof(DeadGift) };		// (Resources)
		}

		// the activity panel's buttons with a window id (ActivityController.Init's pages): 活动 146 活跃度, 151 诸侯争霸,
		// 140 世界BOSS; 特惠 207 首充, 126 助广宝旗, 120 黄金武器, 119 至尊会员, 136 超值礼包, 121 终极技能, 123 千万福缘;
		// 日常 148 每日活动, 147 我要变强; 福利 143 福利大厅 (the welfare panel), 141 七天登录礼
		// (the 7-day panel goes back to this page; the daily sign-in has its own button on the left top), 112 在线奖励, 144 聚宝八卦, 138 邮件
		static readonly object[] ACTIVITY_BUTTONS = {
			146, "Liveness", 151, "huangchengzhengba", 140, "boss",
			207, "shouchonglibao", 126, "zhuguangbaoqi", 120, "huangjinwuqi", 119, "zhizunhuiyuan", 136, "chaozhilibao", 121, "zhongjijineng", 123, "qianwanfuweng",
			148, "meirihuodong", 147, "woyaobianqiang",
			143, "fulidating", 141, "Show7DayPane", 112, "zaixianjiangli", 144, "jubaobagua", 138, "EMail" };

		// the sign-in's day (EveryDay.ItemPrefab) is a prefab of its own, copied for each day
		static void ActivitiesLinks(Component c)
		{
			EveryDay signIn = c as EveryDay;
			if (signIn != null)
				FillLinks(signIn.ItemPrefab.GetComponent<EVERYDayObj>(), true);
			Fuli fuli = c as Fuli;
			if (fuli != null)
			{
				// the CD key is typed into the input whose label CD_KEY is
				fuli.CD_KEY.GetComponent<UIInput>().label = fuli.CD_KEY;
				// each page's tab button sits in its own tab, which ChangeTopBg shows or hides
				fuli.LevelGiftButtonBG.transform.parent = fuli.transform.Find("LevelGiftTab");
				fuli.CDKEYButtonBG.transform.parent = fuli.transform.Find("CDKEYTab");
				fuli.OnLineButtonBG.transform.parent = fuli.transform.Find("OnLineTab");
			}
			ActivityController activity = c as ActivityController;
			if (activity != null)
				ActivityButtons(activity);
			// 九游豪礼's three rows (首创, 每日, 首充), each with its items' place, its button and 已领取
			JYGift jy = c as JYGift;
			if (jy != null)
			{
				for (int i = 0; i < 3; i++)
				{
					Transform row = jy.transform.Find("Row" + i);
					jy.ButtonMSG.Add((i + 1).ToString());
					jy.ItemPanel.Add(row.Find("ItemPanel"));
					jy.LQButton.Add(row.Find("LQButton").gameObject);
					jy.LQButtonBG.Add(row.Find("LQButton/LQButtonBG").GetComponent<UISprite>());
					jy.YLQ.Add(row.Find("YLQ").gameObject);
				}
			}
			// 千玩风尚's pictures and price, which its Init looks up among its sprites by name and its one label
			QWFW qwfw = c as QWFW;
			if (qwfw != null)
			{
				foreach (string name in new[] { "human", "content", "title" })
					qwfw.transform.Find(name).GetComponent<UISprite>();
				qwfw.transform.Find("money").GetComponent<UILabel>();
			}
			// the recharge rewards' row of an amount (a prefab of its own) starts with neither its button, its claims
			// left nor 已领取
			SevenDayCz rewards = c as SevenDayCz;
			if (rewards != null)
			{
				rewards.CZLB = (GameObject)Resources.Load("Scene/CZLB");
				CZLB row = rewards.CZLB.GetComponent<CZLB>();
				FillLinks(row, true);
				row.YLQ.SetActive(false);
				row.ButtonNumObj.SetActive(false);
				row.LQButton.gameObject.SetActive(false);
			}
		}

		// before the rule's links: the prefabs the panels make copies of (the welfare's rows, level gift and online
		// gift, each with its item prefab)
		static void ActivitiesPrefabsOf(Component c)
		{
			Fuli fuli = c as Fuli;
			if (fuli == null)
				return;
			fuli.FuLiPrefab = WelfareRow("Scene/FuLiPrefab");
			fuli.OnLinePrefab = WelfareRow("Scene/OnLinePrefab");
		}

		static GameObject WelfareRow(string name)
		{
			GameObject row = (GameObject)Resources.Load(name);
			Fuliobj obj = row.GetComponent<Fuliobj>();
			if (obj.ItemPrefab == null)
			{
				obj.ItemPrefab = (GameObject)Resources.Load("Scene/FuliItem");
				FillLinks(obj, true);
				FillLinks(obj.ItemPrefab.GetComponent<SevenDayItem>(), true);
			}
			return row;
		}

		// the buttons sit in the panel's grid (Items), hidden until Init shows the open ones; those without an
		// id (the page's own: 激活码, 闲人挂机, 私货, 副本 ...) are shown by Init by name
		static void ActivityButtons(ActivityController activity)
		{
			for (int i = 0; i < ACTIVITY_BUTTONS.Length; i += 2)
			{
				ActivityItem item = activity.Items.transform.Find("Activity" + ACTIVITY_BUTTONS[i]).GetComponent<ActivityItem>();
				item.ActivityID = (int)ACTIVITY_BUTTONS[i];
				item.FunctionName = (string)ACTIVITY_BUTTONS[i + 1];
				item.Target = activity.gameObject;
				activity.ActivityItemList.Add(item);
			}
			ActivityItem[] own = { activity.WYBQ_S, activity.JHMDH_S, activity.HCZB_S, activity.BOSS_S, activity.OffDeadTime_S, activity.SiHuoTime_S, activity.FuBen_S };
			string[] calls = { "woyaobianqiang", "jihuomaduihuan", "huangchengzhengba", "boss", "openOffTime", "openSiHuo", "OpenFuBen" };
			for (int i = 0; i < own.Length; i++)
			{
				own[i].transform.parent = activity.Items.transform;
				own[i].FunctionName = calls[i];
				own[i].Target = activity.gameObject;
				own[i].gameObject.SetActive(false);
				own[i].Sign.SetActive(false);		// (Init readies only the listed ones: these start as it leaves them)
				own[i].Movies.SetActive(false);
				own[i].Ring.SetActive(false);
			}
		}
	}
}
