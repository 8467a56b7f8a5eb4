using UnityEngine;
using System.Collections.Generic;
using InterMsg;

// On "Game": the auto-fight (hook) settings the hook panel edits, kept in PlayerPrefs, and what they do
// while the player hooks: HP/MP potions below the set percentages, the taoist's summon; and the hooking
// itself (the HUD's hook button): the main character finds the monsters near him and fights them.
public class HookController : MonoBehaviour
{
	public const int HOOK_OPTION_COUNT = 22;		// HookPanel's check boxes, PlayerPrefs "hook0".."hook21"
	public const int OPTION_AUTO_ZHAOHUAN = 14;		// the taoist's "summon while hooking" box
	static readonly int[] SUMMON_SKILLS = { 513, 505 };	// 无极召唤, 多元召唤

	public List<int> mHookSelectedList = new List<int>();

	// percentages of HP/MP and seconds
	public int mNormalAutoHPHighBP = 70;
	public int mNormalAutoHPTime = 3;
	public int mNormalAutoMPHighBP = 50;
	public int mNormalAutoMPTime = 3;
	public int mSpecialAutoHPLowBP = 30;
	public int mSpecialAutoHPTime = 1;
	public int mSpecialAutoMPLowBP = 20;
	public int mSpecialAutoMPTime = 1;
	public int mRandomLowHPBP = 20;
	public int mRandomProHPLowTime = 1;
	public int mEscapeLowHPBP = 10;
	public int mEscapeHPLowTime = 1;

	private float mNextHP;
	private float mNextMP;
	private float mNextAttack;
	public float mAttackInterval = 1f;		// seconds between two blows while hooking

	void Awake()
	{
		GetSettingData();
	}

	public void GetSettingData()
	{
		mHookSelectedList.Clear();
		for (int i = 0; i < HOOK_OPTION_COUNT; i++)
			mHookSelectedList.Add(PlayerPrefs.GetInt("hook" + i));

		mNormalAutoHPHighBP = PlayerPrefs.GetInt("hook_normal_hp", mNormalAutoHPHighBP);
		mNormalAutoHPTime = PlayerPrefs.GetInt("hook_normal_hp_time", mNormalAutoHPTime);
		mNormalAutoMPHighBP = PlayerPrefs.GetInt("hook_normal_mp", mNormalAutoMPHighBP);
		mNormalAutoMPTime = PlayerPrefs.GetInt("hook_normal_mp_time", mNormalAutoMPTime);
		mSpecialAutoHPLowBP = PlayerPrefs.GetInt("hook_special_hp", mSpecialAutoHPLowBP);
		mSpecialAutoHPTime = PlayerPrefs.GetInt("hook_special_hp_time", mSpecialAutoHPTime);
		mSpecialAutoMPLowBP = PlayerPrefs.GetInt("hook_special_mp", mSpecialAutoMPLowBP);
		mSpecialAutoMPTime = PlayerPrefs.GetInt("hook_special_mp_time", mSpecialAutoMPTime);
		mRandomLowHPBP = PlayerPrefs.GetInt("hook_random_hp", mRandomLowHPBP);
		mRandomProHPLowTime = PlayerPrefs.GetInt("hook_random_hp_time", mRandomProHPLowTime);
		mEscapeLowHPBP = PlayerPrefs.GetInt("hook_escape_hp", mEscapeLowHPBP);
		mEscapeHPLowTime = PlayerPrefs.GetInt("hook_escape_hp_time", mEscapeHPLowTime);
	}

	// the panel's label texts; a text that is no number keeps the old value
	public void SaveSetting(string normalHP, string normalHPTime, string normalMP, string normalMPTime,
		string specialHP, string specialHPTime, string specialMP, string specialMPTime,
		string randomHP, string randomHPTime, string escapeHP, string escapeHPTime)
	{
		for (int i = 0; i < mHookSelectedList.Count; i++)
			PlayerPrefs.SetInt("hook" + i, mHookSelectedList[i]);

		mNormalAutoHPHighBP = Save("hook_normal_hp", normalHP, mNormalAutoHPHighBP);
		mNormalAutoHPTime = Save("hook_normal_hp_time", normalHPTime, mNormalAutoHPTime);
		mNormalAutoMPHighBP = Save("hook_normal_mp", normalMP, mNormalAutoMPHighBP);
		mNormalAutoMPTime = Save("hook_normal_mp_time", normalMPTime, mNormalAutoMPTime);
		mSpecialAutoHPLowBP = Save("hook_special_hp", specialHP, mSpecialAutoHPLowBP);
		mSpecialAutoHPTime = Save("hook_special_hp_time", specialHPTime, mSpecialAutoHPTime);
		mSpecialAutoMPLowBP = Save("hook_special_mp", specialMP, mSpecialAutoMPLowBP);
		mSpecialAutoMPTime = Save("hook_special_mp_time", specialMPTime, mSpecialAutoMPTime);
		mRandomLowHPBP = Save("hook_random_hp", randomHP, mRandomLowHPBP);
		mRandomProHPLowTime = Save("hook_random_hp_time", randomHPTime, mRandomProHPLowTime);
		mEscapeLowHPBP = Save("hook_escape_hp", escapeHP, mEscapeLowHPBP);
		mEscapeHPLowTime = Save("hook_escape_hp_time", escapeHPTime, mEscapeHPLowTime);
		PlayerPrefs.Save();
	}

	static int Save(string key, string text, int old)
	{
		int value;
		if (!int.TryParse(text, out value))
			value = old;
		PlayerPrefs.SetInt(key, value);
		return value;
	}

	public void CloseHookUI()
	{
		Global.mUIReceive.SendMessage("uiToui", new GarteRel.Msgparam((int)UIMessage.HOOKPANEL_CLOSE));
	}

	// the HUD's hook button (ShortcutBarController.mHookButton, GuildTips "点击挂机"): hooking starts, or stops
	public void HookButton_Click()
	{
		if (DisplayMap.mAutoFightState == AutoFightState.AUTO_NONE)
		{
			DisplayMap.mAutoFightState = AutoFightState.AUTO_HOOKING;
			DisplayMap.mStartFindTarget = true;
		}
		else
		{
			StopHook();
		}
	}

	public void StopHook()
	{
		DisplayMap.mAutoFightState = AutoFightState.AUTO_NONE;
		DisplayMap.mStartAutoFight = false;
		DisplayMap.mStartFindTarget = false;
		DisplayMap.mUseSkillNowFlag = false;
	}

	// a taoist who hooks with the summon box ticked calls his summon (the best he has learned)
	public void CheckToUesZhaoHuan()
	{
		if (DisplayMap.mAutoFightState == AutoFightState.AUTO_NONE || DisplayMap.mTarget == null)
			return;
		InterCharacter me = Global.mInterClient.mMainCharacter;
		if (me.mJob != (int)JOBTYPE.JOB_WIZARD || mHookSelectedList.Count <= OPTION_AUTO_ZHAOHUAN
			|| mHookSelectedList[OPTION_AUTO_ZHAOHUAN] == 0)
			return;
		lock (me.mSkills)
		{
			foreach (int skill in SUMMON_SKILLS)
			{
				foreach (object s in me.mSkills.Values)
				{
					InterSkill learned = s as InterSkill;
					if (learned != null && learned.mTypeID == skill)
					{
						Global.mInterClient.UseSkill(skill, DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY, 0);
						return;
					}
				}
			}
		}
	}

	void Update()
	{
		if (DisplayMap.mAutoFightState == AutoFightState.AUTO_NONE || Global.mInterClient == null)
			return;
		InterCharacter me = Global.mInterClient.mMainCharacter;
		if (me == null || me.mMaxHp <= 0)
			return;
		Fight();
		if (me.mHp * 100 < me.mMaxHp * mNormalAutoHPHighBP && Time.time >= mNextHP && UseDrug(true))
			mNextHP = Time.time + mNormalAutoHPTime;
		if (me.mMaxMp > 0 && me.mMp * 100 < me.mMaxMp * mNormalAutoMPHighBP && Time.time >= mNextMP && UseDrug(false))
			mNextMP = Time.time + mNormalAutoMPTime;
	}

	// while hooking, once a blow's time: the target (the nearest monsters, a new one when it died:
	// mStartFindTarget) walked to and hit with the skill the wheel queued (mOneSkill) or the default one
	void Fight()
	{
		DisplayGameObjectMain main = DisplayMap.mTarget;
		if (main == null || main.mState != (int)InterCharacter.CT_ACTION.CT_NONE || Time.time < mNextAttack)
			return;
		mNextAttack = Time.time + mAttackInterval;
		int skill = DisplayMap.mDefaultKill > 0 ? DisplayMap.mDefaultKill : 100;
		if (DisplayMap.mSkillState == 2 && DisplayMap.mOneSkill != 0)
		{
			skill = DisplayMap.mOneSkill;
			DisplayMap.mSkillState = 0;
		}
		DisplayMap.mStartFindTarget = false;
		if (main.autoAttack(skill))
			main.attack(skill);
	}

	// uses a bag potion that restores HP (or MP); false when there is none
	bool UseDrug(bool hp)
	{
		InterCharacter me = Global.mInterClient.mMainCharacter;
		lock (me.mItems)
		{
			foreach (object o in me.mItems.Values)
			{
				InterItem it = o as InterItem;
				InterItemDef def;
				if (it == null || it.mPosition < 0 || it.mPosition >= 100 || !InterItemDef.IsDrug(it.mTypeID)
					|| !Global.mInterClient.mItemDesp2.TryGetValue(it.mTypeID, out def))
					continue;
				if ((hp ? def.HPChange : def.MPChange) > 0)
				{
					Global.mInterClient.BagUseItem(it.mPosition, it.mTypeID);
					return true;
				}
			}
		}
		return false;
	}
}
