/*
 * Holds one skill or item slot of the rotary. SetButton stores the id and refreshes the icon,
 * toggle state and cooldown, while Update runs the cooldown mask and the item count. A click
 * either places a selection through the RotaryContrillers or casts the skill or uses the item.
 * Item slots look the item up again in the 50 bag slots, since the stored position may no longer
 * hold it.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

// 技能轮盘上的一个按钮: 放一个技能 (1283) 或一种物品 (1027), 点击放技能/用物品, 显示冷却和开关技能的状态
public class RotaryButton : MonoBehaviour
{
	public const int TYPE_ITEM = (int)EnumButtonType.ItemUse;	//1027
	public const int TYPE_SKILL = 1283;
	private const int BAG_SIZE = 50;							//背包位置 0..49
	private const string ImageFormat = ".jpg";

	public RotaryContrillers _RotaryContrillers;
	public int ButtonID;					//技能id 或 物品类型id, 0 为空
	public int ButtonType;
	public int ButtonPos;					//物品在背包的位置
	public int ButtonIcon;					//物品图标id
	public int ButtonFlag;					//放上来的先后 (同一个技能放了多个时去掉最早的)
	public bool isQuickButton;				//快捷按钮, 不接受拖放
	public bool isRotateContriller;			//转盘上的小按钮 (否则是大按钮)
	public bool ButtonSelecting;			//正在给技能/物品选位置

	public GameObject Maskbg;				//图标
	public GameObject mActiveEffect;		//开关技能开着
	public GameObject mAddEffect;			//新放上技能的特效
	public UILabel mNumLabel;				//物品数量
	public UISlider mCDMask;				//冷却遮罩
	public bool mCDBegin;
	public float mCDTime;
	public float mCurCDTime;

	private Vector3 mIconScale = Vector3.one;
	private bool mScaleSaved;

	void Awake()
	{
		SaveIconScale();
	}

	void Update()
	{
		if (mCDBegin && mCDTime > 0)
		{
			mCurCDTime += Time.deltaTime / Time.timeScale;
			// The mask shows the remaining fraction: with mCDTime 4, after 1 s it reads 0.75, and
			// at 0 the cooldown ends.
			mCDMask.sliderValue = (mCDTime - mCurCDTime) / mCDTime;
			if (mCDMask.sliderValue <= 0)
			{
				mCDMask.sliderValue = 0.0f;
				mCDBegin = false;
			}
		}
		// The count is recomputed from the bag every frame.
		if (ButtonType == TYPE_ITEM && ButtonID != 0 && mNumLabel != null)
		{
			int num = CountItem();
			mNumLabel.text = num > 0 ? num.ToString() : "0";
		}
	}

	public void SetButton(int id, int type, int pos, int icon)
	{
		SetButton(id, type, pos, icon, -1, false);
	}

	/// <summary>
	/// 放一个技能或物品; flag 为 -1 时取一个比其他按钮都新的; effect 播放新放上的特效
	/// </summary>
	public void SetButton(int id, int type, int pos, int icon, int flag, bool effect)
	{
		ButtonID = id;
		// An id of 0 empties the slot, so type and flag are cleared with it.
		ButtonType = id == 0 ? 0 : type;
		ButtonPos = pos;
		ButtonIcon = icon;
		// NextFlag gives one more than the highest flag among the other buttons: with 3 and 5
		// elsewhere, this one gets 6.
		ButtonFlag = id == 0 ? 0 : (flag >= 0 ? flag : NextFlag());
		mCDBegin = false;
		mCurCDTime = 0;
		if (mCDMask != null)
			mCDMask.sliderValue = 0.0f;
		if (mNumLabel != null)
			mNumLabel.text = string.Empty;

		SetRotaryButtonIcon(ButtonType, id, icon);
		CheckActive();

		if (effect && mAddEffect != null)
		{
			mAddEffect.SetActive(true);
			// Cancelling first restarts the one-second effect when SetButton runs again.
			CancelInvoke("HideAddEffect");
			Invoke("HideAddEffect", 1f);
		}
	}

	void HideAddEffect()
	{
		mAddEffect.SetActive(false);
	}

	private int NextFlag()
	{
		int max = 0;
		if (_RotaryContrillers != null)
		{
			foreach (RotaryButton button in _RotaryContrillers.ButtonTrans)
			{
				if (button != null && button != this && button.ButtonFlag > max)
					max = button.ButtonFlag;
			}
		}
		return max + 1;
	}

	/// <summary>
	/// 换图标: 技能用技能图, 物品用物品图 (还没下载的等 UpdateButton_Icon)
	/// </summary>
	public void SetRotaryButtonIcon(int type, int id, int icon)
	{
		Renderer render = Maskbg.GetComponent<Renderer>();
		// A fresh material is built on each call, masked with the small or large mask depending on
		// the button kind.
		Material mat = new Material(_RotaryContrillers.button_shader);
		mat.SetTexture("_Mask", isRotateContriller ? _RotaryContrillers.MinMask : _RotaryContrillers.MaxMask);
		Texture tex = _RotaryContrillers.defaultTexture;
		if (id != 0)
		{
			string path;
			if (type == TYPE_SKILL)
				path = "data/s/skill" + id + ImageFormat;
			else
				path = "data/i/" + ToolsID2String.tran(icon) + ImageFormat;
			// A null result keeps the default texture.
			byte[] data = Global.netload.LoadData(path, 3330);
			if (data != null)
			{
				Texture2D loaded = Global.byte2texture(data);
				if (loaded != null)
					tex = loaded;
			}
		}
		mat.SetTexture("_MainTex", tex);
		render.material = mat;
		// The renderer is off only for an empty slot with no default texture.
		render.enabled = id != 0 || tex != null;
	}

	/// <summary>
	/// 开关类技能 (如刺杀、半月) 开着时显示特效
	/// </summary>
	public void CheckActive()
	{
		bool active = false;
		if (ButtonType == TYPE_SKILL && ButtonID != 0)
		{
			// The skill table is read under a lock, as the item lookups below also do.
			lock (Global.mInterClient.mMainCharacter.mSkills)
			{
				if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(ButtonID))
				{
					InterSkill skill = Global.mInterClient.mMainCharacter.mSkills[ButtonID] as InterSkill;
					// A non-zero mParam1 marks the toggle as on.
					active = skill != null && skill.mParam1 != 0;
				}
			}
		}
		if (mActiveEffect != null)
			mActiveEffect.SetActive(active);
	}

	/// <summary>
	/// 点了按钮: 选位置中就放到这里, 否则放技能或用物品
	/// </summary>
	public void ClickHander()
	{
		if (ButtonSelecting)
		{
			_RotaryContrillers.ReadyButtonSelect(this);
			return;
		}
		// Without DisplayMap.mTarget, nothing is cast or used.
		if (ButtonID == 0 || DisplayMap.mTarget == null)
			return;

		if (ButtonType == TYPE_SKILL)
		{
			if (mCDBegin)
			{
				Global.Alert("技能冷却中");
				return;
			}
			if (ButtonID == 103 || ButtonID == 104)
			{
				//开关类技能: 对自己用一次切换开关
				Global.mInterClient.UseSkill(ButtonID, 0, 0, Global.mInterClient.mMainCharacter.mID, 0);
				return;
			}
			DisplayMap.mTarget.AttackButton(ButtonID);
		}
		else if (ButtonType == TYPE_ITEM)
		{
			int pos = FindItemPos();
			if (pos < 0)
			{
				Global.Alert("物品已用完");
				return;
			}
			// The found slot is remembered, so the next FindItemPos checks it first.
			ButtonPos = pos;
			Global.mInterClient.BagUseItem(pos, ButtonID);
		}
	}

	public void OnClick()
	{
		ClickHander();
	}

	//按下时图标缩小一点
	void OnPress(bool isDown)
	{
		SaveIconScale();
		// Pressing shows 90% of the saved scale; the scale is saved only once, so repeated presses
		// never compound the shrink.
		Maskbg.transform.localScale = isDown ? mIconScale * 0.9f : mIconScale;
	}

	private void SaveIconScale()
	{
		if (!mScaleSaved && Maskbg != null)
		{
			mIconScale = Maskbg.transform.localScale;
			mScaleSaved = true;
		}
	}

	//背包里这种物品的位置 (先看上次用的位置)
	private int FindItemPos()
	{
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			InterItem it;
			if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(ButtonPos))
			{
				it = Global.mInterClient.mMainCharacter.mItems[ButtonPos] as InterItem;
				if (it != null && it.mTypeID == ButtonID)
					return ButtonPos;
			}
			// Otherwise the lowest bag slot holding this type wins.
			for (int i = 0; i < BAG_SIZE; i++)
			{
				if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
					continue;
				it = Global.mInterClient.mMainCharacter.mItems[i] as InterItem;
				if (it != null && it.mTypeID == ButtonID)
					return i;
			}
		}
		return -1;
	}

	private int CountItem()
	{
		int num = 0;
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			for (int i = 0; i < BAG_SIZE; i++)
			{
				if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
					continue;
				InterItem it = Global.mInterClient.mMainCharacter.mItems[i] as InterItem;
				if (it != null && it.mTypeID == ButtonID)
					num += it.mZipNum > 0 ? it.mZipNum : 1;
			}
		}
		return num;
	}
}
