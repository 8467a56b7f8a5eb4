/*
 * Drives the HUD's bottom shortcut bar. It slides the item row in and out and moves the rotary
 * panel, joystick, chat and hook buttons with it, and it animates the toggle tag sprite. It also
 * plays the new-function unlock effect: ShowNewFunction clones the target button's icon at the
 * screen centre, and a click on the background calls Click_NewFunctionEffect. That flies the clone
 * to its button with iTween, and FuncShowOver then unlocks the button, resumes or cancels the task
 * and sends tip messages. Unlocks that arrive while an effect plays wait in mWaitingFunctions, and
 * Update replays them one at a time. The static PanelStatus is read by ShowPanel and by every
 * slide coroutine to decide whether to keep moving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShortcutBarController : MonoBehaviour 
{
	public UIMsgReceive _UiMsgReceive;
	
	public GameObject gameController;
	public GameObject Items;
	public UIAnchor ShortcutAnchor;
	public UIAnchor RotaryPanel;
	public UIAnchor mJoystickAnchor;
	public BoxCollider mJoystickCollider;
	
	/// <summary>
	/// 1 means the bar is slid in by InPanel and 0 means it is slid out. Being static, it is shared
	/// by every instance, and the tag and joystick coroutines poll it so a reversed toggle cuts
	/// them short.
	/// </summary>
	public static int PanelStatus = 0;
	
	/// <summary>
	/// Layout order: ItemPosHander gives consecutive slots to the entries that are active or
	/// ReadyStat, in list order.
	/// </summary>
	public List< ShortcutSendMsg> ItemButton = new List<ShortcutSendMsg>();
	public ShortcutSendMsg Item_SkillButton;
	public ShortcutSendMsg Item_WingButton;
	public ShortcutSendMsg Item_FurnaceButton;
	public ShortcutSendMsg Item_SpiritButton;
	public ShortcutSendMsg Item_MountButton;
	public ShortcutSendMsg Item_MedalButton;
	public ShortcutSendMsg Item_GuildButton;
	public ShortcutSendMsg Item_RankingButton;
	
	/// <summary>
	/// Destination of the current unlock effect; null sends the clone to the VIP button instead.
	/// </summary>
	private ShortcutSendMsg Item_Hander;
	
	public Transform CenterAnchor;
	public NewFunctionTip NewFunctionTip;
	public NewFunctionEffect NewFunctionEffectPanel;
	public GameObject NewFunctionBg;
	UISprite mNewFunctionBgSprite;
	GameObject NewFunctionEffectIcon;
	
	public GameObject NewFunctionParticle;
	
	/// <summary>
	/// Lazily caches the background sprite that FadeOutNewFunctionBG fades, so this must run before
	/// any click on the effect.
	/// </summary>
	public void Init()
	{
		if(null == mNewFunctionBgSprite) mNewFunctionBgSprite = NewFunctionBg.GetComponent<UISprite>();
	}
	
	/// <summary>
	/// Collapses the bar, then gives each listed feature button its locked look: red background,
	/// foreground and label shown, icon hidden, collider off. ItemActive undoes this. Keys not
	/// listed, such as Role or Mall, are left as they are.
	/// </summary>
	public void InitFunction()
	{
		ShowPanel(1);
		
		NewFunctionParticle.SetActive(false);
		
		for(int i = 0; i < ItemButton.Count; i++)
		{
			switch(ItemButton[i].mKey)
			{
			case "Skill":
			case "Guild":
			case "Ranking":
			case "Furnace":
			case "Medal":
			case "Wing":
			case "Mount":
			case "Spirit":
				ItemButton[i].ItemIconBG.color = new Color(1,0,0);
				ItemButton[i].ItemIconForeground.gameObject.SetActive(true);
				ItemButton[i].ItemIcon.gameObject.SetActive(false);
				ItemButton[i].ItemLabel.gameObject.SetActive(true);
				ItemButton[i].gameObject.GetComponent<Collider>().enabled = false;
			break;
			}
		}
		
		ItemPosHander();
	}
	
	public static bool ShowNewFunctionEffect = false;
	List<string> mWaitingFunctions = new List<string>();	//特效播放中又开启的功能: 前一个飞到按钮后依次播放
	
	/// <summary>
	/// Starts at most one queued effect per frame, and only once FuncShowOver has cleared
	/// ShowNewFunctionEffect, so queued unlocks play in arrival order.
	/// </summary>
	void Update()
	{
		if(!ShowNewFunctionEffect && mWaitingFunctions.Count > 0)
		{
			string Icon = mWaitingFunctions[0];
			mWaitingFunctions.RemoveAt(0);
			ShowNewFunction(Icon);
		}
	}
	
	//新功能开启特效: 图标在屏幕中央, 点击背景后飞向它的按钮 (VIP 飞向左上的 VIP 按钮)
	public void ShowNewFunction(string Icon)
	{
		// A second unlock during a running effect is queued, not dropped.
		if(ShowNewFunctionEffect)
		{
			mWaitingFunctions.Add(Icon);
			return;
		}
		Init();
		// Any unmatched name leaves Item_Hander null, which routes the effect to the VIP button.
		switch(Icon)
		{
		case "技能系统": Item_Hander = Item_SkillButton; break;
		case "翅膀系统": Item_Hander = Item_WingButton; break;
		case "装备强化": Item_Hander = Item_FurnaceButton; break;
		case "元神系统": Item_Hander = Item_SpiritButton; break;
		case "坐骑系统": Item_Hander = Item_MountButton; break;
		case "勋章系统": Item_Hander = Item_MedalButton; break;
		case "公会系统": Item_Hander = Item_GuildButton; break;
		case "排行系统": Item_Hander = Item_RankingButton; break;
		default: Item_Hander = null; break;
		}
		// ReadyStat makes ItemPosHander reserve a slot for the button even while its GameObject is
		// inactive.
		if(null != Item_Hander) Item_Hander.ReadyStat = true;
		
		NewFunctionBg.SetActive(true);
		NewFunctionBg.GetComponent<Collider>().enabled = true;
		NewFunctionEffectPanel.gameObject.SetActive(true);
		NewFunctionEffectPanel.PanelStat = NewFunctionEffect.NewFunctionEffectEnum.In;
		
		// The clone copies the destination's own sprite, so the flying icon matches the button it
		// lands on.
		GameObject Icon_Obj = null != Item_Hander ? Item_Hander.ItemIcon.gameObject : _UiMsgReceive._DisplayGround._LeftTopController.VipButtonBg.gameObject;
		NewFunctionEffectIcon = Instantiate(Icon_Obj) as GameObject;
		NewFunctionEffectIcon.transform.parent = CenterAnchor;
		NewFunctionEffectIcon.transform.localPosition = Vector3.zero;
		NewFunctionEffectIcon.transform.localScale = Vector3.one;
		NewFunctionEffectIcon.SetActive(true);
		
		// Allows exactly one background click for this effect; ShowNewFunctionEffect stays true
		// until FuncShowOver, which makes later calls queue.
		mNewFunctionClick = false;
		ShowNewFunctionEffect = true;
		// The smelter unlock gets the QiangHua tip in FuncShowOver, skips task resumption and
		// keeps the bar open.
		mIsOpenSmelter = Icon == "装备强化";
		mOpenGuildTips = OpenGuildTips(Icon);
	}
	
	//开启后的引导 (GuildTips), 每个角色一次: 引导结束时 DestroyGuildTipsPanel 记下角色名
	string OpenGuildTips(string Icon)
	{
		string Name = Global.mInterClient.mMainCharacter.mName;
		switch(Icon)
		{
		case "公会系统": return PlayerPrefs.GetString("mGuildTips") != Name ? "OpenGuild" : null;
		case "技能系统": return PlayerPrefs.GetString("mSkillTips") != Name ? "OpenSkill" : null;
		case "坐骑系统": return PlayerPrefs.GetString("mMountTips") != Name ? "OpenMount" : null;
		case "元神系统": return "OpenSpirit";	//它的"完成"记在服务器 (ServerScript "ys"), 开启只有一次
		}
		return null;
	}
	
	/// <summary>
	/// The mNewFunctionClick guard ignores repeated clicks during the flight. For a button target
	/// the bar is opened so the button is on screen when the icon lands.
	/// </summary>
	public void Click_NewFunctionEffect()
	{
		if(mNewFunctionClick) return;
		
		mNewFunctionClick = true;
		
		NewFunctionEffectPanel.PanelStat = NewFunctionEffect.NewFunctionEffectEnum.Out;
		StartCoroutine("FadeOutNewFunctionBG");
		
		CloseNewFunctionBg();
		if(null != Item_Hander) ShowShortcutBar(); 
	}
	
	/// <summary>
	/// Lowers alpha by 0.05 each frame, about 20 frames from 1 to 0. It then restores alpha to 1
	/// before hiding the background, so the next effect starts opaque.
	/// </summary>
	IEnumerator FadeOutNewFunctionBG()
	{
		var fadeOut = true;
		while(fadeOut)
		{
			mNewFunctionBgSprite.alpha -= .05f;
			if(mNewFunctionBgSprite.alpha <= 0)
			{
				mNewFunctionBgSprite.alpha = 1;
				NewFunctionBg.SetActive(false);
				fadeOut = false;
			}
			yield return false;
		}
	}
	
	public GameObject mHookButton;
	bool mIsOpenSmelter;
	string mOpenGuildTips;
	bool mNewFunctionClick;
	
	/// <summary>
	/// Plays the unlock sound when the source is enabled and sound effects are on, then tweens the
	/// clone to its target for 1 second. On completion iTween calls FuncShowOver on this object
	/// with true for a button target and false for the VIP target. Without a clone,
	/// FuncShowOver(true) runs at once.
	/// </summary>
	void CloseNewFunctionBg()
	{
		AudioSource SourceAgent = GetComponent<AudioSource>();
		SourceAgent.clip = NewFunctionEffectPanel.NewFunctionAudio;
        SourceAgent.volume = 0.5f;
        if (SourceAgent.enabled && Global.YinXiaoIsOn)
            SourceAgent.Play();
		
		
		if(null != NewFunctionEffectIcon)
		{
			// Cancels any tween still running on the clone before the new MoveTo.
			iTween.Stop(NewFunctionEffectIcon);
			
			if(null != Item_Hander)
			{
				float x = Vector3.Distance(NewFunctionEffectIcon.transform.position, Item_Hander.transform.position) * .3f;
				if(Item_Hander.transform.position.x < NewFunctionEffectIcon.transform.position.x) x = -x;
				Vector3 Pos = new Vector3(x, NewFunctionEffectIcon.transform.position.y - (Mathf.Abs(Item_Hander.transform.position.y) + Mathf.Abs(NewFunctionEffectIcon.transform.position.y)) * .3f, 0);
				iTween.MoveTo(NewFunctionEffectIcon, iTween.Hash("position", Item_Hander.transform.position, "time", 1f, "EaseType", iTween.EaseType.easeInCirc, "oncomplete", "FuncShowOver", "oncompleteparams", true, "oncompleteTarget", gameObject));
			}
			else
			{
				float x = Vector3.Distance(_UiMsgReceive._DisplayGround._LeftTopController.VipButtonBg.transform.position, NewFunctionEffectIcon.transform.position) * .3f;
				if(_UiMsgReceive._DisplayGround._LeftTopController.VipButtonBg.transform.position.x < NewFunctionEffectIcon.transform.position.x) x = -x;
				Vector3 Pos = new Vector3(x, NewFunctionEffectIcon.transform.position.y - (Mathf.Abs(_UiMsgReceive._DisplayGround._LeftTopController.VipButtonBg.transform.position.y) + Mathf.Abs(NewFunctionEffectIcon.transform.position.y)) * .3f, 0);
				iTween.MoveTo(NewFunctionEffectIcon, iTween.Hash("position", _UiMsgReceive._DisplayGround._LeftTopController.VipButtonBg.transform.position, "time", 1f, "EaseType", iTween.EaseType.easeInCirc, "oncomplete", "FuncShowOver", "oncompleteparams", false, "oncompleteTarget", gameObject));
			}
		}
		else FuncShowOver(true);
	}
	
	
	
	/// <summary>
	/// ContinueTask is false only when the VIP button was the target. Clearing
	/// ShowNewFunctionEffect lets Update start the next queued unlock. The particle burst plays at
	/// the landing point for 3 seconds, and the effect panel is reset to In with zero alpha, ready
	/// for reuse.
	/// </summary>
	void FuncShowOver(bool ContinueTask)
	{
		if(null != Item_Hander)
		{
			Item_Hander.ItemActive();
			Item_Hander.ReadyStat = false;
		}
		ShowNewFunctionEffect = false;
		
		NewFunctionBg.GetComponent<Collider>().enabled = false;
		
		if(null != NewFunctionEffectIcon) NewFunctionParticle.transform.position = NewFunctionEffectIcon.transform.position;
		NewFunctionParticle.SetActive(true);
		StartCoroutine(ParticleTime());
		
		Destroy(NewFunctionEffectIcon);
		
		NewFunctionEffectPanel.gameObject.SetActive(false);
		NewFunctionEffectPanel.PanelStat = NewFunctionEffect.NewFunctionEffectEnum.In;
		NewFunctionEffectPanel.MyPanel.alpha = 0;
		
		// Resumes the automatic task only if one was running and the unlock was not the smelter.
		if(DisplayMap.mIsDoingTask && ContinueTask && !mIsOpenSmelter)
		{
			_UiMsgReceive._xmlDataParse.StartToGetTask();
		}
		else if(!ContinueTask) 
		{
			GarteRel.Msgparam mMsgparam5888 = new GarteRel.Msgparam();
			mMsgparam5888.msgType = UIMsgType.OPEN_VIP_PANEL;
			Global.mUIReceive.SendMessage("uiToui", mMsgparam5888);
			DisplayMap.mIsDoingTask = false;
			DisplayMap.mIsDoTask = false;
		}
		
		if(null != Item_Hander && !mIsOpenSmelter)//如果不是开启强化的话就关闭侧边栏
		{
			// Started by name so that ShowPanel's StopCoroutine("CloseShortcutBar") can cancel the
			// pending close if the player toggles the bar first.
			StartCoroutine("CloseShortcutBar");
		}
		
		if(mIsOpenSmelter)
		{
			GarteRel.Msgparam msg = new GarteRel.Msgparam();
		    msg.msgType = UIMsgType.SHOWGUILDTIPS;
		    msg.param = "QiangHua";
		    Global.mUIReceive.SendMessage("uiToui", msg);
			mIsOpenSmelter = false;
		}
		else if(null != mOpenGuildTips)
		{
			GarteRel.Msgparam msg = new GarteRel.Msgparam();
			msg.msgType = UIMsgType.SHOWGUILDTIPS;
			msg.param = mOpenGuildTips;
			Global.mUIReceive.SendMessage("uiToui", msg);
			mOpenGuildTips = null;
		}
	}

	/// <summary>
	/// Closes the bar 5 seconds after an unlock, unless ShowPanel stops it earlier.
	/// </summary>
	IEnumerator CloseShortcutBar()
	{
		yield return new WaitForSeconds(5f);
		ShowPanel(1);
	}
	
	IEnumerator ParticleTime()
	{
		yield return new WaitForSeconds(3f);
		NewFunctionParticle.SetActive(false);
	}
	
	/// <summary>
	/// Unlike ShowPanel, this forces PanelStatus to 1 and slides in whatever the current state. The
	/// layout runs first so the ReadyStat button already has its slot.
	/// </summary>
	void ShowShortcutBar()
	{
		ItemPosHander();
		PanelStatus = 1;
		
		InPanel();
	}
	
	/// <summary>
	/// Unlocks a button directly, without the effect. The relayout is skipped while an effect is
	/// playing.
	/// </summary>
	public void ConfirmNewFunction(string Icon)
	{
		switch(Icon)
		{
		case "技能系统":
			Item_SkillButton.ItemActive();
			break;
			
		case "翅膀系统":
			Item_WingButton.ItemActive();
        	break;
		case "装备强化":
			Item_FurnaceButton.ItemActive();
			break;
		case "元神系统":
			Item_SpiritButton.ItemActive();
			break;
		case "坐骑系统":
			Item_MountButton.ItemActive();
			break;
		case "勋章系统":
			Item_MedalButton.ItemActive();
			break;
			
		case "公会系统":
			Item_GuildButton.ItemActive();
			break;
		case "排行系统":
			Item_RankingButton.ItemActive();
			break;
		}
	
		if(!ShowNewFunctionEffect) ItemPosHander();
	}
	
	/// <summary>
	/// Places qualifying buttons from x = -495 in steps of 90. The first slot sits at y 79 and the
	/// others at 97, except the slot index Count-1, which is only reached when every button
	/// qualifies and also sits at 79. Example with three of eight qualifying: x = -495, -405, -315
	/// and y = 79, 97, 97.
	/// </summary>
	private void ItemPosHander()
	{
		int t_int = 0;
		float StartPos = -495;
		float Interval = 90;
		for(int i = 0; i < ItemButton.Count; i++)
		{
			if(ItemButton[i].gameObject.activeSelf || ItemButton[i].ReadyStat)
			{
				if(t_int == 0) ItemButton[i].transform.localPosition = new Vector3(StartPos, 79, 0);
				else if(t_int == ItemButton.Count - 1) ItemButton[i].transform.localPosition = new Vector3(StartPos + t_int * Interval, 79, 0);
				else ItemButton[i].transform.localPosition = new Vector3(StartPos + t_int * Interval, 97, 0);
				
				t_int++;
			}
		}
	}
	
	/// <summary>
	/// _num 0 toggles the bar; any other value only closes it. Opening from 0 waits until
	/// RotaryPanel's offset is back at zero, so a click during the slide-down is ignored. Every
	/// call cancels a pending CloseShortcutBar.
	/// </summary>
	public void ShowPanel(int _num)
	{
		StopCoroutine("CloseShortcutBar");
		
		if(_num == 0) 
		{
			if(PanelStatus == 0) 
			{
				if(RotaryPanel.relativeOffset == Vector2.zero)//折叠完成
				{
					PanelStatus++;
					InPanel();
				}
			}
			else if(PanelStatus == 1) 
			{
				OutPanel();
				PanelStatus--;
			}
		}
		else
		{
			if(PanelStatus == 1) 
			{
				OutPanel();
				PanelStatus = 0;
			}
		}
	}
	
	/// <summary>
	/// Raises items, chat and hook buttons over 0.6 s and shrinks the joystick collider to 150
	/// square, centred. Opposing coroutines are stopped before the raise coroutines start, and
	/// these start immediately while the lowering ones wait 0.4 s.
	/// </summary>
	void InPanel()
	{
		iTween.MoveTo(Items, iTween.Hash("position", Vector3.zero, "time", .6f, "islocal", true, "EaseType", iTween.EaseType.easeOutBack));
		iTween.MoveTo(_UiMsgReceive._ChatMessage.ChattingButton, iTween.Hash("position", new Vector3(-192, 144, 0), "time", .6f, "islocal", true, "EaseType", iTween.EaseType.easeOutBack));
		iTween.MoveTo(_UiMsgReceive._ChatMessage.ChatButton, iTween.Hash("position", new Vector3(0, 200, 0), "time", .6f, "islocal", true, "EaseType", iTween.EaseType.easeOutBack));
		iTween.MoveTo(mHookButton, iTween.Hash("position", new Vector3(mHookButton.transform.localPosition.x, 188, mHookButton.transform.localPosition.z), "islocal", true, "time", .6f, "EaseType", iTween.EaseType.easeOutBack));
		
		mJoystickCollider.center = Vector3.zero;
		mJoystickCollider.size = new Vector3(150f, 150f, 0f);
		
		StopCoroutine("RotaryPanelyDown");
		StopCoroutine("JoystickDown");
		StopCoroutine("ShortcutBarTagUp");
		
		StartCoroutine(RotaryPanelyUp());
		StartCoroutine(JoystickUp());
		StartCoroutine("ShortcutBarTagUp");
	}
	
	/// <summary>
	/// Drops the items by 178 and the chat and hook buttons lower, and widens the joystick collider
	/// to 300 with an offset centre. With gameController inactive there is no frame animation:
	/// anchors and tag snap straight to their rest values.
	/// </summary>
	void OutPanel()
	{
		iTween.MoveTo(Items, iTween.Hash("position", new Vector3(0, -178, 0), "time", .6f, "islocal", true, "EaseType", iTween.EaseType.easeInBack));
		iTween.MoveTo(_UiMsgReceive._ChatMessage.ChattingButton, iTween.Hash("position", new Vector3(-192, 230, 0), "time", 1f, "islocal", true, "EaseType", iTween.EaseType.linear));
		iTween.MoveTo(_UiMsgReceive._ChatMessage.ChatButton, iTween.Hash("position", new Vector3(0, 285, 0), "time", 1f, "islocal", true, "EaseType", iTween.EaseType.linear));
		iTween.MoveTo(mHookButton, iTween.Hash("position", new Vector3(mHookButton.transform.localPosition.x, 94, mHookButton.transform.localPosition.z), "islocal", true, "time", 1f, "EaseType", iTween.EaseType.easeInOutBack));
		
		mJoystickCollider.center = new Vector3(-39.3f, -53f, 0f);
		mJoystickCollider.size = new Vector3(300f, 300f, 0f);
		
		StopCoroutine("RotaryPanelyUp");
		StopCoroutine("JoystickUp");
		StopCoroutine("ShortcutBarTagUp");
		
		if(gameController.activeSelf)
		{
			StartCoroutine(RotaryPanelyDown(0.4f));
			StartCoroutine(JoystickDown(0.4f));
			StartCoroutine(ShortcutBarTagDown(0.4f));
		}
		else
		{
			RotaryPanel.relativeOffset = Vector2.zero;
			mJoystickAnchor.relativeOffset = Vector2.zero;
			ShortcutBarTag.transform.localEulerAngles = Vector3.zero;
			ShortcutBarTag.width = 32;
			ShortcutBarTag.height = 32;
		}
	}
	
	public UISprite ShortcutBarTag;
	/// <summary>
	/// Runs once per frame: the tag shrinks by 2 down to 25, rotates by -30 degrees until the z
	/// angle reads 180 or less, then grows back to 32. Unity reports z in 0..360, so from 0 the
	/// reads are 330, 300, ..., 180, which takes six frames before the angle is set to -180.
	/// </summary>
	IEnumerator ShortcutBarTagUp()//0：变小   1：旋转   2：变大
	{
		int ShortcutBarTagStat = 0;
		bool Move = true;
		while(Move)
		{
			// Closing the bar ends the loop after this frame's step, leaving the tag
			// mid-animation.
			if(PanelStatus == 0) 
			{
				Move = false;
			}
				
			switch(ShortcutBarTagStat)
			{
			case 0:
				ShortcutBarTag.width -= 2;
				ShortcutBarTag.height -= 2;
				
				if(ShortcutBarTag.width <= 25) 
				{
					ShortcutBarTag.width = 25;
					ShortcutBarTag.height = 25;
					ShortcutBarTagStat = 1;
				}
				break;
			case 1:
				ShortcutBarTag.transform.localEulerAngles = new Vector3(0, 0, ShortcutBarTag.transform.localEulerAngles.z - 30);
				
				if(ShortcutBarTag.transform.localEulerAngles.z <= 180) 
				{
					ShortcutBarTag.transform.localEulerAngles = new Vector3(0, 0, 180 - 360);
					ShortcutBarTagStat = 2;
				}
				break;
			case 2:
				ShortcutBarTag.width += 2;
				ShortcutBarTag.height += 2;
				
				if(ShortcutBarTag.width >= 32) 
				{
					ShortcutBarTag.width = 32;
					ShortcutBarTag.height = 32;
					Move = false;
				}
				break;
			}
			
			yield return false;
		}
	}
	
	/// <summary>
	/// Same three stages after WaitTime, but the rotation continues from 180 to a reading of 1 or
	/// less, six frames of 30 degrees, and lands exactly on 0.
	/// </summary>
	IEnumerator ShortcutBarTagDown(float WaitTime)
	{
		yield return new WaitForSeconds(WaitTime);
		
		int ShortcutBarTagStat = 0;
		bool Move = true;
		while(Move)
		{
			if(PanelStatus == 1) 
			{
				Move = false;
			}
				
			switch(ShortcutBarTagStat)
			{
			case 0:
				ShortcutBarTag.width -= 2;
				ShortcutBarTag.height -= 2;
				
				if(ShortcutBarTag.width <= 25) 
				{
					ShortcutBarTag.width = 25;
					ShortcutBarTag.height = 25;
					ShortcutBarTagStat = 1;
				}
				break;
			case 1:
				ShortcutBarTag.transform.localEulerAngles = new Vector3(0, 0, ShortcutBarTag.transform.localEulerAngles.z - 30);
				
				if(ShortcutBarTag.transform.localEulerAngles.z <= 1) 
				{
					ShortcutBarTag.transform.localEulerAngles = new Vector3(0, 0, 0);
					ShortcutBarTagStat = 2;
				}
				break;
			case 2:
				ShortcutBarTag.width += 2;
				ShortcutBarTag.height += 2;
				
				if(ShortcutBarTag.width >= 32) 
				{
					ShortcutBarTag.width = 32;
					ShortcutBarTag.height = 32;
					Move = false;
				}
				break;
			}
			
			yield return false;
		}
	}
	
	/// <summary>
	/// Moves the anchor up 0.017 per frame and clamps it at 0.13, which takes eight frames from 0
	/// (0.136 exceeds the cap). If the bar is already closed when this starts, the anchor snaps to
	/// 0 instead.
	/// </summary>
	IEnumerator RotaryPanelyUp()
	{
		bool Move = true;
		
		if(PanelStatus == 0) 
		{
			Move = false;
			RotaryPanel.relativeOffset = Vector2.zero;
		}
		
		while(Move)
		{
			RotaryPanel.relativeOffset = new Vector2(0, RotaryPanel.relativeOffset.y + 17f/1000);
			
			if(RotaryPanel.relativeOffset.y > 130f/1000) 
			{
				RotaryPanel.relativeOffset = new Vector2(0, 130f/1000);
				Move = false;
			}
			
			yield return false;
		}
	}
	
	/// <summary>
	/// After WaitTime, moves down 0.017 per frame to 0, eight frames from 0.13. Reaching exactly
	/// zero is what lets ShowPanel open the bar again.
	/// </summary>
	IEnumerator RotaryPanelyDown(float WaitTime)
	{
		yield return new WaitForSeconds(WaitTime);
		
		bool Move = true;
		
		if(PanelStatus == 1) 
		{
			Move = false;
			RotaryPanel.relativeOffset = new Vector2(0, 130f/1000);
		}
		
		while(Move)
		{
			RotaryPanel.relativeOffset = new Vector2(0, RotaryPanel.relativeOffset.y - 17f/1000);
			
			if(RotaryPanel.relativeOffset.y < 0) 
			{
				RotaryPanel.relativeOffset = new Vector2(0, 0);
				Move = false;
			}
			
			yield return false;
		}
	}
	
	/// <summary>
	/// Same climb as the rotary panel, but capped at 0.11, which takes seven frames from 0.
	/// </summary>
	IEnumerator JoystickUp()
	{
		bool Move = true;
		
		if(PanelStatus == 0)
		{
			Move = false;
		}
		
		while(Move)
		{
			mJoystickAnchor.relativeOffset = new Vector2(0, mJoystickAnchor.relativeOffset.y + 17f/1000);
			
			if(mJoystickAnchor.relativeOffset.y > 110f/1000) 
			{
				mJoystickAnchor.relativeOffset = new Vector2(0, 110f/1000);
				Move = false;
			}
			
			yield return false;
		}
	}
	
	/// <summary>
	/// Lowers the joystick anchor after WaitTime, or does nothing if the bar has been reopened by
	/// then.
	/// </summary>
	IEnumerator JoystickDown(float WaitTime)
	{
		yield return new WaitForSeconds(WaitTime);
		
		bool Move = true;
		
		if(PanelStatus == 1) 
		{
			Move = false;
		}
		
		while(Move)
		{
			mJoystickAnchor.relativeOffset = new Vector2(0, mJoystickAnchor.relativeOffset.y - 17f/1000);
			
			if(mJoystickAnchor.relativeOffset.y < 0) 
			{
				mJoystickAnchor.relativeOffset = new Vector2(0, 0);
				Move = false;
			}
			
			yield return false;
		}
	}
	
	public void ClickSound()
	{
		Global.OpenCloseSound();
	}
	
	public GameObject objIcon;
}
