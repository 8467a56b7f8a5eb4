/*
 * Builds the spirit panel from the main character. Start binds each equipment slot to one of the
 * eleven SpiritPositions, fills it from the item table and sends the "ys" request with "100". Init
 * parses the reply into mRealms and the realm labels. Clicking a realm ball selects an index that
 * ShowRealm displays, and the level-up button sends that index back as 200 plus the index. Icons
 * not yet loaded are remembered per position in mIconUrl, and Update_SpiritIcon fills every slot
 * waiting on a finished url.
 */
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
	public List<UISprite> mRealmBalls = new List<UISprite>();	// 境界球: 物攻 魔攻 道攻 物防 魔防 生命 (SpiritTextShow 的顺序)
	public List<UILabel> mRealmLabels = new List<UILabel>();	// 各境界的等级与加成
	public UILabel mHaveLabel;				// 当前拥有的神识点
	public UILabel mCurLevelLabel;			// 选中境界: 当前等级, 加成
	public UILabel mCurAddLabel;
	public UILabel mNextLevelLabel;			// 下一等级, 加成
	public UILabel mNextAddLabel;
	public UILabel mNeedLabel;				// 提升所需神识点与金币

	private UIMsgReceive _UIMsgReceive;
	private Dictionary<int, string> mIconUrl = new Dictionary<int, string>();	// 位置 -> 等待下载的图标
	/// <summary>
	/// Empty until Init runs, so ShowRealm does nothing before the first reply.
	/// </summary>
	private string[][] mRealms = new string[0][];	// 各境界: 等级, 加成, 下一级加成, 所需神识点, 所需金币
	private int mSelected = 0;

	void Start()
	{
		_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
		// Bounded by both lengths, so slots beyond the eleven positions keep whatever identifier
		// they already have.
		for (int i = 0; i < mEquipItems.Count && i < SpiritPositions.Length; i++)
		{
			mEquipItems[i].equipIdentifier = SpiritPositions[i];
			UpdateEquipDate(SpiritPositions[i]);
		}
		UpdateShenShi();
		foreach (UISprite ball in mRealmBalls)
			UIEventListener.Get(ball.gameObject).onClick = OnRealmClick;
		UIEventListener.Get(LevelUpButton.gameObject).onClick = OnLevelUpClick;
		Global.mInterClient.IconTalk("ys", string.Empty, "100");
	}

	/// <summary>
	/// "ys" 的回应: 元神等级#神识点#各境界 (等级,加成,下一级加成,所需神识点,所需金币 以 ';' 隔开)
	/// </summary>
	public void Init(string msg)
	{
		string[] parts = msg.Split('#');
		if (parts.Length < 3)
			return;
		// TryParse writes 0 into yuanshenlevel when the first field is not a number.
		int.TryParse(parts[0], out Global.mInterClient.mMainCharacter.yuanshenlevel);
		mHaveLabel.text = parts[1];
		string[] realms = parts[2].Split(';');
		// Example: "3,120,150,500,2000;10,300,0,0,0" gives two realms, the second at max level.
		mRealms = new string[realms.Length][];
		for (int i = 0; i < realms.Length; i++)
		{
			mRealms[i] = realms[i].Split(',');
			if (i < mRealmLabels.Count)
				mRealmLabels[i].text = mRealms[i][0] + "级 +" + mRealms[i][1];
		}
		UpdateShenShi();
		ShowRealm();
	}

	// 选中境界的当前与下一等级
	private void ShowRealm()
	{
		if (mSelected >= mRealms.Length)
			return;
		string[] r = mRealms[mSelected];
		mCurLevelLabel.text = r[0];
		mCurAddLabel.text = r[1];
		// Zero required points marks a maxed realm; every other realm needs all five fields, since
		// r[2] to r[4] are read below.
		if (r[3] == "0")
		{
			mNextLevelLabel.text = "已满级";
			mNextAddLabel.text = string.Empty;
			mNeedLabel.text = string.Empty;
			return;
		}
		mNextLevelLabel.text = (int.Parse(r[0]) + 1).ToString();
		mNextAddLabel.text = r[2];
		mNeedLabel.text = "神识" + r[3] + " 金币" + r[4];
	}

	private void OnRealmClick(GameObject ball)
	{
		mSelected = mRealmBalls.IndexOf(ball.GetComponent<UISprite>());
		ShowRealm();
	}

	// 提升选中的境界
	private void OnLevelUpClick(GameObject button)
	{
		// Selected index 0 sends "200", and index 2 sends "202".
		Global.mInterClient.IconTalk("ys", string.Empty, (200 + mSelected).ToString());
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
		// An empty position, or an item type with no definition, clears the slot and drops any
		// icon still waiting for it.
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
		// A false result means the icon is not available yet; the slot shows loading until
		// Update_SpiritIcon receives this url.
		if (!LoadIcon(slot, url))
			slot.LoadingImage();
	}

	/// <summary>
	/// 图标下载完成
	/// </summary>
	public void Update_SpiritIcon(string url)
	{
		// Walks a copy of the map and refreshes every position waiting on this url, since several
		// slots can share one icon.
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
			// Null entries in the list are skipped, and the first slot with that identifier wins.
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
		// Each successful load makes a new material with Item_Shader.
		Material mat = new Material(Item_Shader);
		mat.mainTexture = tex;
		slot.ShowEquipImage(mat, tex);
		return true;
	}
}
