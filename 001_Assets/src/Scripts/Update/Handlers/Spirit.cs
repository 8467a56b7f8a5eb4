using UnityEngine;
using System.Collections.Generic;

using InterMsg;

/// <summary>
/// 元神面板: 元神等级, 战斗力, 元神装备 (身上位置 -30 .. -48), 元神提升
/// </summary>
public class Spirit : MonoBehaviour
{
	// 元神装备的位置: 武器 衣服 头盔 手镯 手镯 戒指 戒指 腰带 靴子 宝石 项链 (与 OtherPlayerProperty 相同)
	public static readonly int[] SpiritPositions = { -30, -32, -36, -38, -39, -40, -41, -42, -44, -46, -48 };

	public List<SpiritEquipItem> mEquipItems = new List<SpiritEquipItem>();	// 与 SpiritPositions 一一对应
	public UILabel mShenShiLabel;			// 元神等级
	public UILabel mPowerLabel;				// 战斗力
	public UISprite gongjibg;				// 攻击境界
	public Transform LevelUpButton;			// 提升按钮
	public Shader Item_Shader;

	private UIMsgReceive _UIMsgReceive;
	private Dictionary<int, string> mIconUrl = new Dictionary<int, string>();	// 位置 -> 等待下载的图标

	void Start()
	{
		_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
		for (int i = 0; i < mEquipItems.Count && i < SpiritPositions.Length; i++)
		{
			mEquipItems[i].equipIdentifier = SpiritPositions[i];
			UpdateEquipDate(SpiritPositions[i]);
		}
		UpdateShenShi();
		Global.mInterClient.IconTalk("ys", string.Empty, "100");
	}

	/// <summary>
	/// 元神等级和战斗力
	/// </summary>
	public void UpdateShenShi()
	{
		InterGhost main = Global.mInterClient.mMainCharacter;
		mShenShiLabel.text = main.yuanshenlevel.ToString();
		mPowerLabel.text = main.mAllce.ToString();
	}

	/// <summary>
	/// 身上某位置的物品变了
	/// </summary>
	public void UpdateEquipDate(int position)
	{
		SpiritEquipItem slot = FindSlot(position);
		if (slot == null)
			return;
		InterItem it = null;
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(position))
				it = Global.mInterClient.mMainCharacter.mItems[position] as InterItem;
		}
		InterItemDef def = null;
		if (it == null || !Global.mInterClient.mItemDesp2.TryGetValue(it.mTypeID, out def))
		{
			mIconUrl.Remove(position);
			slot.NoEquip();
			return;
		}
		slot.SetSpiritPanel(this);
		slot.SetInterItem(it);
		string url = "data/i/" + ToolsID2String.tran(def.mIconID) + ".png";
		mIconUrl[position] = url;
		if (!LoadIcon(slot, url))
			slot.LoadingImage();
	}

	/// <summary>
	/// 图标下载完成
	/// </summary>
	public void Update_SpiritIcon(string url)
	{
		foreach (KeyValuePair<int, string> kv in new List<KeyValuePair<int, string>>(mIconUrl))
		{
			if (kv.Value == url)
				LoadIcon(FindSlot(kv.Key), url);
		}
	}

	/// <summary>
	/// 点了一件元神装备: 显示物品提示
	/// </summary>
	public void OnEquipItemClick(int position, GameObject sender)
	{
		Global.OpenCloseSound();
		InterItem it = null;
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(position))
				it = Global.mInterClient.mMainCharacter.mItems[position] as InterItem;
		}
		if (it != null)
			_UIMsgReceive.itemTipPanel.Init(it, it.mTypeID, string.Empty);
	}


	private SpiritEquipItem FindSlot(int position)
	{
		foreach (SpiritEquipItem slot in mEquipItems)
		{
			if (slot != null && slot.equipIdentifier == position)
				return slot;
		}
		return null;
	}

	private bool LoadIcon(SpiritEquipItem slot, string url)
	{
		byte[] data = Global.netload.LoadData(url, 3586);
		if (data == null)
			return false;
		Texture2D tex = Global.byte2texture(data);
		if (tex == null)
			return false;
		Material mat = new Material(Item_Shader);
		mat.mainTexture = tex;
		slot.ShowEquipImage(mat, tex);
		return true;
	}
}
