/*
 * Runs the treasure-dig panel. Start shows the dig page and sends "100" to the "TreasureDig"
 * script. Update recounts the shovels in the bag every frame. One_Treasure and Ten_Treasure go
 * through Dig, which checks the shovel count (and, for a single dig, bag space), records ChouType
 * and sends "1" or "10". InitFind shows what a dig found. InitInterGood builds the exchange grid
 * from mVcoinShopNpc's goods, and Update_Icon reloads the icons whose download finished.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;
using GarteRel;

/// <summary>
/// 寻宝面板: 用洛阳铲挖宝 (挖到的放进宝藏仓库), 兑换商店 (NPC 商店 "treasureshop" 的商品)
/// </summary>
public class TreasureDig : MonoBehaviour
{
	public const string SHOVEL_NAME = "洛阳铲";	//挖宝消耗的道具

	public GameObject BonusPanel;			//挖宝页
	public GameObject mGoodPanel;			//兑换页
	public UISprite OneDigType;				//挖一次按钮
	public Transform mDepotButton;			//宝藏仓库按钮
	public UILabel mDigNumLabel;			//拥有的洛阳铲
	public UILabel mNeedDigNumLabel;		//每次需要的洛阳铲
	public Transform mGoodGrid;				//兑换商品的父节点
	public RewardItem Res_GoodItem;			//兑换商品预制体
	public GameObject mFindPanel;			//挖到的宝物页
	public UILabel mFindLabel;				//挖到的宝物

	public int OpenSubType;					//打开来源: 2 从宝藏仓库打开
	public int ChouType;					//上次挖宝: 1 挖一次, 2 挖十次 (挖到的进宝藏仓库)
	public int mDigNum;						//拥有的洛阳铲
	public int NeedDigNum = 1;				//挖一次需要的洛阳铲 (服务器 TreasureDig 101)

	private List<RewardItem> mGoodItems = new List<RewardItem>();

	void Start()
	{
		BackToBonusPanel();
		Global.mInterClient.IconTalk("TreasureDig", string.Empty, "100");
	}

	void Update()
	{
		// Recounting every frame keeps both labels current as the bag changes; Dig recounts once
		// more right before its check.
		CountDigNum();
	}

	/// <summary>
	/// 挖到的宝物 (放进了宝藏仓库): 物品ID_数量;...
	/// </summary>
	public void InitFind(string msg)
	{
		List<string> lines = new List<string>();
		// Each entry is "typeId_count". For "10846_2;x_1;" only the first becomes a line ("name
		// x2"): a non-numeric id, a missing "_" or the empty entry after a trailing ';' is
		// skipped. The count text is shown as is, without parsing.
		foreach (string find in msg.Split(';'))
		{
			string[] parts = find.Split('_');
			int typeId;
			if (parts.Length < 2 || !int.TryParse(parts[0], out typeId))
				continue;
			lines.Add(ItemName(typeId) + " x" + parts[1]);
		}
		mFindLabel.text = string.Join("\n", lines.ToArray());
		mFindPanel.SetActive(true);
	}

	/// <summary>
	/// 打开奇宝图鉴
	/// </summary>
	public void ShowItems()
	{
		Global.OpenCloseSound();
		Msgparam bonusitem = new Msgparam();
		bonusitem.msgType = UIMsgType.SHOWBONUSITEM;
		Global.mUIReceive.SendMessage("uiToui", bonusitem);
	}

	private string ItemName(int typeId)
	{
		InterItemDef def;
		if (Global.mInterClient.mItemDesp2.TryGetValue(typeId, out def))
			return def.mName;
		// When the description has not arrived yet, the type id itself is shown as the name.
		return typeId.ToString();
	}

	//从背包里数洛阳铲
	private void CountDigNum()
	{
		int num = 0;
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			foreach (object obj in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				InterItem it = obj as InterItem;
				// Only items at positions 0 to 999 are counted.
				if (it == null || it.mPosition < 0 || it.mPosition >= 1000)
					continue;
				InterItemDef def;
				bool found;
				lock (Global.mInterClient.mItemDesp2)
				{
					found = Global.mInterClient.mItemDesp2.TryGetValue(it.mTypeID, out def);
				}
				if (found && def.mName == SHOVEL_NAME)
					num += it.mZipNum > 0 ? it.mZipNum : 1;
			}
		}
		mDigNum = num;
		mDigNumLabel.text = mDigNum.ToString();
		mNeedDigNumLabel.text = NeedDigNum.ToString();
	}

	/// <summary>
	/// 挖一次
	/// </summary>
	public void One_Treasure()
	{
		Dig(1, NeedDigNum, "1");
	}

	/// <summary>
	/// 挖十次, 挖到的放进宝藏仓库
	/// </summary>
	public void Ten_Treasure()
	{
		// Ten digs need ten times the per-dig cost: with NeedDigNum 1, that is 10 shovels.
		Dig(2, NeedDigNum * 10, "10");
	}

	private void Dig(int type, int need, string msg)
	{
		Global.OpenCloseSound();
		CountDigNum();
		if (mDigNum < need)
		{
			Global.Alert(SHOVEL_NAME + "不足");
			return;
		}
		// Only the single dig (type 1) is refused when the bag is full; the ten-dig skips this
		// check.
		if (type == 1 && Global.IsBagFull())
		{
			Global.Alert("背包已满");
			return;
		}
		ChouType = type;
		Global.mInterClient.IconTalk("TreasureDig", string.Empty, msg);
	}

	/// <summary>
	/// 打开宝藏仓库
	/// </summary>
	public void BounsDepot()
	{
		Global.OpenCloseSound();
		Msgparam bonusdepot = new Msgparam();
		bonusdepot.msgType = UIMsgType.OPENBONUSDEPOT;
		Global.mUIReceive.SendMessage("uiToui", bonusdepot);
	}

	/// <summary>
	/// 切到兑换页
	/// </summary>
	public void DuiHuan_Click()
	{
		BonusPanel.SetActive(false);
		mGoodPanel.SetActive(true);
	}

	/// <summary>
	/// 回到挖宝页
	/// </summary>
	public void BackToBonusPanel()
	{
		mGoodPanel.SetActive(false);
		mFindPanel.SetActive(false);
		BonusPanel.SetActive(true);
	}

	/// <summary>
	/// 用 NPC 商店的商品填兑换页
	/// </summary>
	public void InitInterGood()
	{
		// Old entries are destroyed first, so calling this again rebuilds the grid rather than
		// adding to it.
		foreach (RewardItem item in mGoodItems)
		{
			if (item != null)
				Destroy(item.gameObject);
		}
		mGoodItems.Clear();

		List<InterGoods> goods = Global.mInterClient.mVcoinShopNpc.mNpcGoods;
		for (int i = 0; i < goods.Count; i++)
		{
			InterItemDef def;
			// A good without a description requests it and is skipped. It appears only when
			// InitInterGood runs again.
			if (!Global.mInterClient.mItemDesp2.TryGetValue(goods[i].type_id, out def))
			{
				Global.mInterClient.GetItemDesp(goods[i].type_id, string.Empty);
				continue;
			}
			RewardItem item = (RewardItem)Instantiate(Res_GoodItem);
			item.transform.parent = mGoodGrid;
			item.transform.localScale = Vector3.one;
			// Places by the goods index i, four per row, so a skipped good leaves a gap: i = 5
			// goes to column 1, row 1, at (120, -150).
			item.transform.localPosition = new Vector3((i % 4) * 120, -(i / 4) * 150, 0);
			item.mLoadType = 1045;
			string url = "data/i/" + ToolsID2String.tran(def.mIconID) + ".png";
			item.SetData(url, EquipUtil.GetEffectColor(def.mQuality), def.mName, goods[i].price.ToString(), def.mTypeID);
			mGoodItems.Add(item);
		}
	}

	/// <summary>
	/// 图标下载完成
	/// </summary>
	public void Update_Icon(string url)
	{
		// Every item with a matching URL reloads its icon, so identical icons all update at once.
		foreach (RewardItem item in mGoodItems)
		{
			if (item != null && item.mIconUrl == url)
				item.LoadIcon();
		}
	}
}
