// Stand-in for the Unity player's loading of the first scene (its HUD buttons), lets the project's code run here.
// The scene's buttons carry the values the code switches on: each shortcut button its mKey
// (ShortcutSendMsg.OnClick), the left top's and the right top's buttons their target and function
// (LeftTopSendMsg, LittleMapSendMsg), the chat buttons their keys and ChatMessage's handlers.
using UnityEngine;

namespace Player
{
	public static partial class PlayerScene
	{
		// the shortcut bar's row in the order the guides point at (GuildTips: [1] bag, [2] skill, [4] guild,
		// [9] mount, [10] spirit), the buttons ConfirmNewFunction unlocks among them; the mall and the
		// settings beside the row
		static void ShortcutButtons(ShortcutBarController bar)
		{
			bar.Items = Child(bar.gameObject, "Items");
			foreach (string key in new[] { "Role", "Equip", "Skill", "Furnace", "Guild", "Friends", "Team", "Ranking", "Medal", "Mount", "Spirit", "Wing" })
				bar.ItemButton.Add(Shortcut(bar.Items, key));
			Shortcut(bar.Items, "Mall");
			Shortcut(bar.Items, "Set");
			bar.Item_SkillButton = bar.ItemButton[2];
			bar.Item_FurnaceButton = bar.ItemButton[3];
			bar.Item_GuildButton = bar.ItemButton[4];
			bar.Item_RankingButton = bar.ItemButton[7];
			bar.Item_MedalButton = bar.ItemButton[8];
			bar.Item_MountButton = bar.ItemButton[9];
			bar.Item_SpiritButton = bar.ItemButton[10];
			bar.Item_WingButton = bar.ItemButton[11];
		}

		static ShortcutSendMsg Shortcut(GameObject parent, string key)
		{
			ShortcutSendMsg button = Add<ShortcutSendMsg>(Child(parent, key));
			button.mKey = key;
			return button;
		}

		// the chat's two buttons open the chat panel by their keys and tell ChatMessage
		static void ChatButtons(ChatMessage chat)
		{
			chat.ChatButton = Shortcut(chat.gameObject, "ChatButton").gameObject;
			chat.ChatButton.GetComponent<ShortcutSendMsg>().mKey = "Chat";
			Message(chat.ChatButton, chat.gameObject, "ChatButton_Click");
			chat.ChattingButton = Shortcut(chat.gameObject, "ChattingButton").gameObject;
			chat.ChattingButton.GetComponent<ShortcutSendMsg>().mKey = "Chatting";
			Message(chat.ChattingButton, chat.gameObject, "ChattingButton_Click");
		}

		// the left top's buttons call LeftTopController, the activity buttons sit in its list (the grid
		// SetActivityButtonStatus lays out); the right top's activity buttons call LittleMap
		static void HudButtons(LeftTopController leftTop, RightTopIcon rightTop, UIMsgReceive uimr)
		{
			GameObject lt = leftTop.gameObject;
			LeftTop(leftTop.Portrait.gameObject, lt, "Portrait_Click");
			LeftTop(leftTop.VipButtonBg.gameObject, lt, "Vip_Click");
			LeftTop(Child(lt, "ChongZhiButton"), lt, "ChongZhi_Click");
			LeftTop(leftTop.PeaceMode.gameObject, lt, "ShowModePanel");
			LeftTop(leftTop.emailTips, lt, "OnEmailTipsClick");
			LeftTop(leftTop.offlineTips, lt, "OnOfflineTipsClick");
			leftTop.offlineTips.SetActive(false);	// (shown while the offline exp waits: UpdateOfflineTips)
			Transform list = leftTop.mActivityButtonList.transform;
			foreach (GameObject button in new[] { leftTop.mEmailGo, leftTop.mEveryDayButton, leftTop.mTransactionButton, leftTop.mActivityButton })
				button.transform.parent = list;
			LeftTop(leftTop.mEmailGo, lt, "OpenEmail");
			LeftTop(leftTop.mEveryDayButton, lt, "OpenEveyDay");
			LeftTop(leftTop.mTransactionButton, lt, "OpenTransaction");
			LeftTop(leftTop.mActivityButton, lt, "OpenActivity");

			LittleMap map = rightTop._LittleMap;
			LittleMap(rightTop.HDButton, map, "Activity_HuoDong");
			LittleMap(rightTop.THButton, map, "Activity_TeHui");
			LittleMap(rightTop.FLButton, map, "Activity_FuLi");
			LittleMap(rightTop.RCButton, map, "Activity_RiChang");
			LittleMap(rightTop.KFButton, map, "Activity_KaiFu");
			LittleMap(map.PickUpButton, map, "PickUpMapPanel");
			// the hook button (the shortcut bar's and the skill wheel's, one object) starts and stops hooking
			ShortcutBarController bar = uimr.mShortcutBar;
			uimr.Rotary.mHookButton = bar.mHookButton.transform;
			Message(bar.mHookButton, uimr.gameObject, "HookButton_Click");
			// the unlock animation's background (ShowNewFunction shows it): its tap lets the icon fly
			Message(bar.NewFunctionBg, bar.gameObject, "Click_NewFunctionEffect");
			bar.NewFunctionBg.SetActive(false);
			bar.NewFunctionEffectPanel.gameObject.SetActive(false);
			// the next function's preview, shown when the server names it
			uimr.rightAnchor.transform.Find("FunPreNotice").GetComponent<FunPreNotice>().whole.SetActive(false);

			// the anti-addiction window (FCM_OPEN shows it with its tip), hidden until then
			uimr.FCM.transform.parent = uimr.CenterAnchor.transform;
			uimr.mChinaLimitTipsLab.transform.parent = uimr.FCM.transform;
			uimr.FCM.SetActive(false);
		}

		// the HUD's panels whose loading code does not look up their script
		static void HudPrefabs()
		{
			AssetBundle.PrefabScripts["settingpanel"] = new[] { typeof(SettingPanelController) };
			AssetBundle.PrefabScripts["OtherPanel"] = new[] { typeof(LeftTopOther) };	// the PK-mode menu (Resources)
			AssetBundle.PrefabScripts["guildtipspanel"] = new[] { typeof(GuildTips) };	// the guides
		}

		// the settings panel's pages (tabs) are children of the panel, each with its script
		static void HudPrefabLinks(Component c)
		{
			// the PK-mode menu's buttons send their names (LeftTopController.modeButton's cases)
			LeftTopOther modes = c as LeftTopOther;
			if (modes != null)
			{
				ModeButton(modes.PeaceButton, "0.PeaceButton");
				ModeButton(modes.Evilutton, "1.EvilButton");
				ModeButton(modes.CampButton, "2.CampButton");
				ModeButton(modes.Guildutton, "3.GuildButton");
				ModeButton(modes.TeamButton, "4.TeamButton");
				ModeButton(modes.AllButton, "5.AllButton");
			}
			// a guide's words sit on their background; a tap on its frame (Kuang) takes the next step
			GuildTips guide = c as GuildTips;
			if (guide != null)
			{
				guide.TipsLabel.transform.parent = guide.TipsFontBG.transform;
				Message(guide.Kuang.gameObject, guide.gameObject, "Kuang_Click");
			}
			SettingPanelController settings = c as SettingPanelController;
			if (settings == null) return;
			FillLinks(settings.UISettingPanel.GetComponent<UISettingPanel>(), true);
			FillLinks(settings.EffectSettingPanel.GetComponent<EffectSettingPanel>(), true);
			FillLinks(settings.MusicSettingPanel.GetComponent<MusicSettingPanel>(), true);
			HookPanel hook = settings.HookPanel.GetComponent<HookPanel>();
			FillLinks(hook, true);
			// a check box for each of the hook's options (HookController's list): HookOptionN, its tick "Select"
			// (what SeletedController toggles) the list's entry
			for (int i = hook.mSelectedSpriteList.Count; i < HookController.HOOK_OPTION_COUNT; i++)
				hook.mSelectedSpriteList.Add(hook.transform.Find("mSelectedSpriteList" + i).gameObject);
			for (int i = 0; i < hook.mSelectedSpriteList.Count; i++)
			{
				GameObject tick = hook.mSelectedSpriteList[i];
				tick.transform.parent = hook.transform.Find("HookOption" + i);
				tick.name = "Select";
			}
			// the percentages and seconds are typed into their labels' inputs
			foreach (UILabel label in new[] { hook.mNormalAutoHPLabel, hook.mNormalAutoMPLabel, hook.mNormalAutoHPTimeLabel, hook.mNormalAutoMPTimeLabel,
				hook.mSpecialAutoHPLabel, hook.mSpecialAutoMPLabel, hook.mSpecialAutoHPTimeLabel, hook.mSpecialAutoMPTimeLabel,
				hook.mRandomProHPLabel, hook.mRandomProHPTimeLabel, hook.mEscapeHPLabel, hook.mEscapeHPTimeLabel })
				label.GetComponent<UIInput>().label = label;
		}

		static void ModeButton(LeftTopSendMsg button, string name)
		{
			button.gameObject.name = name;
			button.FunctionName = "modeButton";
			button.sendMode = LeftTopSendMsg.SendMode.Name;
		}

		static void LeftTop(GameObject button, GameObject target, string function)
		{
			LeftTopSendMsg send = button.AddComponent<LeftTopSendMsg>();
			send.Target = target;
			send.FunctionName = function;
		}

		static void LittleMap(GameObject button, LittleMap target, string function)
		{
			LittleMapSendMsg send = button.AddComponent<LittleMapSendMsg>();
			send.target = target.gameObject;
			send.functionName = function;
		}

		static void Message(GameObject button, GameObject target, string function)
		{
			UIButtonMessage send = button.AddComponent<UIButtonMessage>();
			send.target = target;
			send.functionName = function;
		}
	}
}
