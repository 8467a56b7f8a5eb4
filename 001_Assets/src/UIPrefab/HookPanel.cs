/*
 * Edits auto-hook settings held by a HookController: labels and checkmark objects mirror the
 * controller's values, SaveSetting writes them back, and BackSetting reloads them. The controller
 * is looked up lazily on the scene object named Game, and checkmark objects match the controller's
 * selection list by index.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;
using System;

public class AutoFightState
{
    public const int AUTO_NONE = 0;
    public const int AUTO_HOOKING = 1;
    public const int AUTO_FIGHTING = 2;
    /// <summary>
    /// NO is an alias for AUTO_NONE, so both compare equal to 0.
    /// </summary>
    public const int NO = AUTO_NONE; // 空闲 (UIMsgReceive 清数据时用)
}

public class HookPanel : MonoBehaviour {
	
	public HookController _hookController;
	public UILabel mNormalAutoHPLabel;
	public UILabel mNormalAutoMPLabel;
	public UILabel mNormalAutoHPTimeLabel;
	public UILabel mNormalAutoMPTimeLabel;
	
	public UILabel mSpecialAutoHPLabel;
	public UILabel mSpecialAutoMPLabel;
	public UILabel mSpecialAutoHPTimeLabel;
	public UILabel mSpecialAutoMPTimeLabel;


	public UILabel mRandomProHPLabel;
	public UILabel mRandomProHPTimeLabel;
	public int mRandomProHPLowTime = 1;//几秒内
	public int mRandomProHPHighTick = 0;
	
	
	public UILabel mEscapeHPLabel;
	public UILabel mEscapeHPTimeLabel;
	public int mEscapeHPLowTime = 1;//几秒内
	public int mEscapeProHPHighTick = 0;
	
	public List<GameObject> mSelectedSpriteList = new List<GameObject>();
	
	public GameObject mSkill_AutoFire;
	public GameObject mSkill_AutoShield;
	public GameObject mSkill_AutoZhaoHuan;
	public GameObject mStandAttack;



	void Start () {
		if (_hookController == null)
		{
			_hookController = GameObject.Find ("Game").GetComponent<HookController>();
		}
		
		GetSettingData ();
		SetSelected();

		// Only jobs 100, 101 and 102 reveal a skill toggle; any other value leaves all three
		// toggles and mStandAttack as the prefab set them.
		switch(Global.mInterClient.mMainCharacter.mJob)
		{
		case 100:
			mSkill_AutoFire.SetActive(true);
			mStandAttack.SetActive(true);
			break;
		case 101:
			mSkill_AutoShield.SetActive(true);
			mStandAttack.SetActive(false);
			break;
		case 102:
			mSkill_AutoZhaoHuan.SetActive(true);
			mStandAttack.SetActive(false);
			break;
		}
	}

	public void CloseHook()
	{
		if (_hookController == null)
		{
			_hookController = GameObject.Find ("Game").GetComponent<HookController>();
		}
		_hookController.CloseHookUI ();
	}

	public void SetSelected()
	{


		if (_hookController == null)
		{
			_hookController = GameObject.Find ("Game").GetComponent<HookController>();
		}
		// Loops over the controller's list count, so the sprite list needs at least as many
		// entries; 0 hides a checkmark and any other value shows it.
		for (int i=0;i<_hookController.mHookSelectedList.Count;i++)
		{
			if (_hookController.mHookSelectedList[i] == 0)
			{
				mSelectedSpriteList[i].SetActive(false);
			}
			else
			{
				mSelectedSpriteList[i].SetActive(true);
			}
		}

	}

	public void GetSettingData()
	{
		if (_hookController == null)
		{
			_hookController = GameObject.Find ("Game").GetComponent<HookController>();
		}
		// Only the threshold labels and the random and escape time labels are filled; the normal
		// and special time labels keep their current text.
		mNormalAutoHPLabel.text = _hookController.mNormalAutoHPHighBP.ToString();
		mNormalAutoMPLabel.text = _hookController.mNormalAutoMPHighBP.ToString();

		mSpecialAutoHPLabel.text = _hookController.mSpecialAutoHPLowBP.ToString();
		mSpecialAutoMPLabel.text = _hookController.mSpecialAutoMPLowBP.ToString();

		mRandomProHPLabel.text = _hookController.mRandomLowHPBP.ToString();
		mRandomProHPTimeLabel.text = _hookController.mRandomProHPLowTime.ToString();
		
		mEscapeHPLabel.text = _hookController.mEscapeLowHPBP.ToString();
		mEscapeHPTimeLabel.text = _hookController.mEscapeHPLowTime.ToString();



		for (int i=0;i<mSelectedSpriteList.Count;i++)
		{
			string val = "hook"+i.ToString();
			// Keys run hook0, hook1 and so on; a key never saved reads as 0, so its checkmark
			// starts hidden. Start calls SetSelected afterwards, which overrides these with the
			// controller's list.
			int selected = PlayerPrefs.GetInt(val);
			if (selected == 0)
			{
				mSelectedSpriteList[i].SetActive(false);
			}
			else
			{
				mSelectedSpriteList[i].SetActive(true);
			}
		}
	}

	public void BackSetting()
	{
		if (_hookController != null)
		{
			// Reloads the controller's data before re-syncing checkmarks; the labels are not
			// refreshed by this call.
			_hookController.GetSettingData();
		}
		SetSelected ();
	}

	public void SaveSetting()
	{
		if (_hookController == null)
		{
			_hookController = GameObject.Find ("Game").GetComponent<HookController>();
		}
		for (int i=0;i<mSelectedSpriteList.Count;i++)
		{
			if (mSelectedSpriteList[i].activeSelf)
			{
				// Writes by the sprite list's count, so the controller's list must be at least
				// that long.
				_hookController.mHookSelectedList[i] = 1;
			}
			else
			{
				_hookController.mHookSelectedList[i] = 0;
			}
		}

		// The twelve label texts go over unparsed, as threshold and time pairs per group.
		_hookController.SaveSetting (
			mNormalAutoHPLabel.text,
			mNormalAutoHPTimeLabel.text,
			mNormalAutoMPLabel.text,
			mNormalAutoMPTimeLabel.text,

			mSpecialAutoHPLabel.text,
			mSpecialAutoHPTimeLabel.text,
			mSpecialAutoMPLabel.text,
			mSpecialAutoMPTimeLabel.text,
			
			mRandomProHPLabel.text,
			mRandomProHPTimeLabel.text,

			mEscapeHPLabel.text,
			mEscapeHPTimeLabel.text);//设置HookController中数据；

		Global.Alert("设置保存成功");
	}



	public void SeletedController(GameObject sender)
	{

		// The sender needs a child named Select, which serves as its own checkmark.
		Transform select = sender.transform.FindChild ("Select");
		if (select.gameObject.activeSelf)
		{
			select.gameObject.SetActive (false);
			// 1_Equip switches entries 15 to 20 as a group, and once none of those remains checked
			// entry 1 is cleared too. Example: unchecking 1_Equip clears 15 to 20, then the check
			// below finds none active and clears 1.
			if (sender.name == "1_Equip")
			{
				mSelectedSpriteList[15].SetActive(false);
				mSelectedSpriteList[16].SetActive(false);
				mSelectedSpriteList[17].SetActive(false);
				mSelectedSpriteList[18].SetActive(false);
				mSelectedSpriteList[19].SetActive(false);
				mSelectedSpriteList[20].SetActive(false);
			}

			if (mSelectedSpriteList[15].activeSelf ||
			    mSelectedSpriteList[16].activeSelf ||
			    mSelectedSpriteList[17].activeSelf ||
			    mSelectedSpriteList[18].activeSelf ||
			    mSelectedSpriteList[19].activeSelf ||
				mSelectedSpriteList[20].activeSelf)
			{
				
			}
			else
			{
				mSelectedSpriteList[1].SetActive(false);
			}
		}
		else
		{
			select.gameObject.SetActive (true);
			if (sender.name == "1_Equip")
			{
				mSelectedSpriteList[15].SetActive(true);
				mSelectedSpriteList[16].SetActive(true);
				mSelectedSpriteList[17].SetActive(true);
				mSelectedSpriteList[18].SetActive(true);
				mSelectedSpriteList[19].SetActive(true);
				mSelectedSpriteList[20].SetActive(true);
			}
			
			if (sender.name.Contains("PickUp"))//如果是捡东西；
			{
				mSelectedSpriteList[1].SetActive(true);
			}
		}
	}
	
	public void HandLabelNum(UIInput input)
	{
		int num = 0;
		int.TryParse (input.value, out num);
		// Non-numeric text parses to 0 and shows 0; 100 or more becomes 99.
		input.value = (num >= 100 ? "99" : num.ToString());
	}

	public void OtherClick()//其他ui界面点击隐藏
	{
		GarteRel.Msgparam msg = new GarteRel.Msgparam();
		msg.msgType = 12288;
		// The panel itself travels as the message parameter to the uiToui handler.
		msg.param = this.gameObject;
		Global.mUIReceive.SendMessage("uiToui",msg);
	}

	public void PlaySound()
	{
		Global.OpenCloseSound ();
	}
}
