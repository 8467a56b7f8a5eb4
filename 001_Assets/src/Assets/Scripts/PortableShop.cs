/*
 * Runs a portable NPC shop window with three jobs: selling bag items, buying from the shop's goods
 * list and repairing equipment. On start it lays out a grid of background cells and one item
 * sprite per sellable bag item. Each sprite has a gray overlay, and an item counts as picked for
 * sale only while its overlay is hidden. The button-number dictionaries hold the shared state that
 * ItemClick, the category toggles, SellTotal, Sell and ChangeItem all read and rebuild. The Buy
 * tab requests the goods list on first use and shows a spinner until InitBuy builds the goods
 * grid. Buy quantities and repair costs are then worked out locally before the request goes to the
 * client.
 */
using System.Collections.Generic;
using InterMsg;
using UnityEngine;

public class PortableShop : MonoBehaviour
{
	private string ImageFormat = ".png";

	public GameObject OneKeySellButton;

	/// <summary>
	/// Shop NPC id, set once by InitShopID and passed to every sell, buy and repair request.
	/// </summary>
	private uint mShopID;

	public UISprite mTitle;

	public UIMsgReceive mUIMsgReceive;

	/// <summary>
	/// Guards InitShopID so the shop id and the panel switch are applied only once.
	/// </summary>
	private bool mInitFlag;

	public GameObject mSellPanel;

	public GameObject mBuyPanel;

	public GameObject mLoadingPanel;

	private float mLoadingTime;

	public Transform mLoadingRound;

	public UISprite mSellPanelButton;

	public UISprite mBuyPanelButton;

	public Shader Res_ItemShader;

	/// <summary>
	/// Never assigned in this class, so it stays 0 and a button number indexes its grid cell
	/// directly.
	/// </summary>
	private int Offset;

	public GameObject Res_EquipSpr;

	public GameObject Res_EquipItemBg;

	public GameObject Res_EquipItemBgL;

	public GameObject Res_EquipGray;

	public Transform mItemPanel;

	public Transform mItemBgPanel;

	private List<GameObject> mEquipBgArr = new List<GameObject>();

	/// <summary>
	/// One row per grid cell: [0] is the button number placed there (-1 if empty), [1] and [2] are
	/// its local x and y. Only the first mRow * mColumn rows are filled by InitArr.
	/// </summary>
	private float[,] mEquip2V3 = new float[1000, 3];

	private int mColumn = 10;

	private int mRow = 5;

	private int mMaxEquipNum = 50;

	private Vector3 mEquipPos = new Vector3(-470f, 154.4f, -4f);

	private float gridBGWidth = 96f;

	private float gridBGHeight = 96f;

	private bool mEquipFlag;

	public UIToggle mDrugToggle;

	public UIToggle mEquipToggle;

	public UIToggle mUnEquipToggle;

	public UILabel mGameMoney;

	public UILabel mGameMoneyBind;

	public UILabel mVCoin;

	public UILabel mVCoinBind;

	public UILabel mSellLabel;

	private List<EquipSpr> mEquipArr = new List<EquipSpr>();

	/// <summary>
	/// Caches materials by icon name, so bag items sharing an icon share one material.
	/// </summary>
	private Dictionary<string, Material> mItemMat = new Dictionary<string, Material>();

	/// <summary>
	/// Gray overlay per button number. An active overlay means the item is not picked for sale.
	/// </summary>
	private Dictionary<int, GameObject> mGrayItemLis = new Dictionary<int, GameObject>();

	/// <summary>
	/// Every sprite on the grid, by button number. The drug, equip and unequip lists below are
	/// subsets of it, and an item sits in at most one of them.
	/// </summary>
	private Dictionary<int, EquipSpr> mAllEquipItemLis = new Dictionary<int, EquipSpr>();

	private Dictionary<int, EquipSpr> mDrugItemLis = new Dictionary<int, EquipSpr>();

	private Dictionary<int, EquipSpr> mEquipItemLis = new Dictionary<int, EquipSpr>();

	private Dictionary<int, EquipSpr> mUnEquipItemLis = new Dictionary<int, EquipSpr>();

	/// <summary>
	/// Category flags mirror the three toggles. When a flag is true, CheckItemType picks every item
	/// in that category.
	/// </summary>
	private bool mDrugFlag = true;

	private bool mUnEquipFlag = true;

	/// <summary>
	/// Set by InitBuy, so later visits to the Buy tab show the built panel instead of asking for
	/// the list again.
	/// </summary>
	private bool mInitBuy;

	public GameObject Res_BuyItem;

	public Transform mBuyItemPanel;

	public GameObject mRepairPanel;

	public GameObject mRepairConfirmPanel;

	public GameObject mRepairUnPanel;

	public GameObject mRepairInsPanel;

	public UILabel mRepairLabel;

	private int mRepairPrice;

	public GameObject mBuyNumPanel;

	public UILabel mBuyItemName;

	public UILabel mBuyItemPrice;

	public UILabel mBuyItemTotal;

	public UITexture mBuyItemTexture;

	public UILabel mBuyItemNum;

	public UISlider mBuySlider;

	private PortableShopBuyItem mBuyItem;

	private int mBuyNum;

	/// <summary>
	/// Icon url of each goods entry, used to match late icon loads in Update_PortableShop_BuyIcon.
	/// </summary>
	private Dictionary<PortableShopBuyItem, string> mBuyItems = new Dictionary<PortableShopBuyItem, string>();

	private PortableShopHelper helper = new PortableShopHelper();

	/// <summary>
	/// Order matters: the grid coordinates must exist before the cells and sprites are placed, and
	/// SellTotal needs the overlays InitEquip creates.
	/// </summary>
	private void Start()
	{
		InitToggle();
		InitArr();
		Init();
		InitEquip();
		SellTotal();
	}

	private void Update()
	{
		// The money labels are refreshed every frame from the main character, so they follow any
		// change the client applies.
		if (Global.mInterClient.mMainCharacter != null)
		{
			mGameMoney.text = ((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney.ToString();
			mGameMoneyBind.text = Global.mInterClient.mMainCharacter.mGameMoneyBind.ToString();
			mVCoin.text = Global.mInterClient.mMainCharacter.mVCoin.ToString();
			mVCoinBind.text = Global.mInterClient.mMainCharacter.mVCoinBind.ToString();
		}
		if (mLoadingPanel.activeSelf)
		{
			// Dividing by Time.timeScale removes game-speed scaling, so the spinner turns about 8
			// degrees per 0.01 s of scaled-back time.
			mLoadingTime += Time.deltaTime / Time.timeScale;
			if (mLoadingTime >= 0.01f)
			{
				mLoadingTime = 0f;
				mLoadingRound.transform.Rotate(new Vector3(0f, 0f, -8f));
			}
		}
	}

	private void OnDestroy()
	{
		GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
		msgparam.msgType = 1024;
		// Tells the UI receiver this window is going away, through the shared uiToui message with
		// type 1024.
		Global.mUIReceive.SendMessage("uiToui", msgparam);
	}

	public void InitShopID()
	{
		// Repeated calls are ignored once the id is set.
		if (!mInitFlag)
		{
			mShopID = Global.mInterClient.mVcoinShopNpcID;
			mLoadingPanel.SetActive(value: false);
			mSellPanel.SetActive(value: true);
			mInitFlag = true;
		}
	}

	private void InitToggle()
	{
		// These starting values match the flag defaults: drugs and other-job gear are picked,
		// own-job low-level gear is not.
		mDrugToggle.value = true;
		mEquipToggle.value = false;
		mUnEquipToggle.value = true;
	}

	private void InitArr()
	{
		int num = 0;
		// Rounds the row count up so a partial last row still gets cells. With 50 items and 10
		// columns this is 5. Another 51 would make 6.
		mRow = ((mMaxEquipNum % mColumn != 0) ? (mMaxEquipNum / mColumn + 1) : (mMaxEquipNum / mColumn));
		for (int i = 0; i < mRow; i++)
		{
			for (int j = 0; j < mColumn; j++)
			{
				mEquip2V3[num, 0] = -1f;
				// Cells are 96 wide with an 8 gap, so they step 104. For example cell 12 (row 1,
				// column 2) lands at x = -470 + 208 = -262 and y = 154.4 - 104 = 50.4.
				mEquip2V3[num, 1] = mEquipPos.x + (float)j * (gridBGWidth + 8f);
				mEquip2V3[num, 2] = mEquipPos.y - (float)i * (gridBGHeight + 8f);
				num++;
			}
		}
	}

	private void Init()
	{
		int num = mMaxEquipNum;
		int num2 = 0;
		int i = 0;
		// Destroys the cells from any earlier call first, so repeated layouts do not stack
		// backgrounds.
		for (int j = 0; j < mEquipBgArr.Count; j++)
		{
			Object.Destroy(mEquipBgArr[j]);
		}
		mEquipBgArr.Clear();
		// The collider is 98 * 1.3 = 127.4 square, larger than the 98-pixel sprite, which widens
		// the click area.
		float num3 = (gridBGWidth + 2f) * 1.3f;
		for (; i < num; i++)
		{
			GameObject gameObject = Object.Instantiate(Res_EquipItemBg);
			gameObject.GetComponent<UISprite>().atlas = Global.ItemAtlas;
			gameObject.transform.parent = mItemBgPanel;
			gameObject.transform.localScale = Vector3.one;
			BoxCollider component = gameObject.GetComponent<Collider>() as BoxCollider;
			component.size = new Vector3(num3, num3, 0f);
			UISprite component2 = gameObject.GetComponent<UISprite>();
			component2.width = (int)gridBGWidth + 2;
			component2.height = (int)gridBGHeight + 2;
			gameObject.transform.localPosition = new Vector3(mEquip2V3[i, 1], mEquip2V3[i, 2], 0f);
			mEquipBgArr.Add(gameObject);
			num2++;
			if (num2 >= mColumn)
			{
				num2 = 0;
			}
		}
	}

	private void InitEquip()
	{
		// Button numbers come from num and count only the items that pass the filters below, so
		// they run 0, 1, 2… with no gaps.
		int num = 0;
		for (int i = 0; i < mEquipArr.Count; i++)
		{
			mEquipArr[i].gameObject.SetActive(value: false);
			mEquipArr[i].TheTexture.material = null;
		}
		mEquipArr.Clear();
		InitArr();
		Init();
		// The character's item table is locked while it is read, because other code may change it.
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			foreach (InterItem value in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				// Only bag positions 0–99 are listed. Negative positions are the equipped slots
				// that ClassifyItem and RepairPanel read, and type 19003 is always left out.
				if (value.mPosition < 0 || value.mPosition >= 100 || value.mTypeID == 19003)
				{
					continue;
				}
				// Hero equipment that CanBeSell rejects is never shown. Other items are not
				// checked against it.
				if (EquipUtil.IsHeroEquip(value.mTypeID) && !CanBeSell(value))
				{
					continue;
				}
				GameObject obj = Object.Instantiate(Res_EquipSpr);
				EquipSpr component = obj.GetComponent<EquipSpr>();
				EquipButton equipBt = component.EquipBt;
				equipBt.ItemPanel = mItemPanel.gameObject;
				obj.transform.parent = mItemPanel;
				obj.transform.localScale = Vector3.one;
				GameObject obj2 = Object.Instantiate(Res_EquipGray);
				obj2.transform.parent = obj.transform;
				obj2.transform.localPosition = Vector3.zero;
				obj2.transform.localScale = Vector3.one;
				// Every new sprite starts grayed. CheckItemType at the end un-grays whole
				// categories according to the flags.
				obj2.SetActive(value: true);
				mGrayItemLis.Add(num, obj2);
				component.mGraySprite = obj2;
				BoxCollider boxCollider = obj.GetComponent<Collider>() as BoxCollider;
				boxCollider.size = new Vector3(103f, 103f, 0f);
				component._UiMsgReceive = mUIMsgReceive;
				component.it = value;
				component.mEquipTitle.atlas = mTitle.atlas;
				SetEquipPowerTitle(component);
				component.SetUpgradeCount(value.mUpgradeCount);
				string text;
				string url;
				lock (Global.mInterClient.mItemDesp2)
				{
					// The icon path is "data/i/" plus the translated icon id plus ".png". It is
					// built under the item-definition lock that SetItemEffect also needs.
					text = ToolsID2String.tran(Global.mInterClient.mItemDesp2[value.mTypeID].mIconID);
					url = "data/i/" + text + ImageFormat;
					SetItemEffect(component);
				}
				// If no data comes back, the sprite stays without a material until
				// Update_PortableShop_SellIcon is called with the same url.
				byte[] data = Global.netload.LoadData(url, 16130);
				// The stack count is shown only for stacks above one.
				if (value.mZipNum > 1)
				{
					component.TheLabel.gameObject.SetActive(value: true);
					component.TheLabel.text = value.mZipNum.ToString();
					component.TheLabel.transform.localPosition = new Vector3(41f, -30f, -2f);
				}
				else
				{
					component.TheLabel.gameObject.SetActive(value: false);
				}
				if (data != null)
				{
					Texture2D texture2D = Global.byte2texture(data);
					if (texture2D != null)
					{
						if (mItemMat.ContainsKey(text))
						{
							component.TheTexture.material = mItemMat[text];
						}
						else
						{
							Material material = new Material(Res_ItemShader);
							material.mainTexture = texture2D;
							component.TheTexture.material = material;
							mItemMat[text] = material;
						}
						texture2D = null;
					}
					data = null;
				}
				obj.name = "Item" + num;
				equipBt.buttonNum = num;
				equipBt.TransactionClick = true;
				equipBt.isPortable = true;
				equipBt.isEquip = false;
				equipBt.isSend = true;
				equipBt.mPortableShop = this;
				SetItemType(num, component, Global.mInterClient.mItemDesp2[value.mTypeID]);
				obj.transform.localPosition = new Vector3(mEquip2V3[num - Offset, 1], mEquip2V3[num - Offset, 2], -4f);
				mEquip2V3[num - Offset, 0] = num;
				component.it = value;
				// Bit 1 of the item flags marks it as bound, which drives the lock icon.
				if ((1 & value.mItemFlags) != 0)
				{
					component.Binding = true;
				}
				else
				{
					component.Binding = false;
				}
				component.mLockTitle.atlas = mTitle.atlas;
				component.SetEquipItemLockStatus(component.Binding);
				mEquipArr.Add(component);
				num++;
			}
		}
		// Applies the starting category flags to the overlays created above.
		CheckItemType();
	}

	/// <summary>
	/// Late icon loader for the sell grid. Each sprite whose icon url matches gets a new material,
	/// and that material replaces the cached one for the icon name, so later InitEquip runs reuse
	/// it.
	/// </summary>
	public void Update_PortableShop_SellIcon(string url)
	{
		for (int i = 0; i < mEquipArr.Count; i++)
		{
			string text;
			lock (Global.mInterClient.mItemDesp2)
			{
				// Sprites whose type has no definition are skipped rather than risking a
				// missing-key lookup.
				if (mEquipArr.Count <= i || !Global.mInterClient.mItemDesp2.ContainsKey(mEquipArr[i].it.mTypeID))
				{
					continue;
				}
				text = "data/i/" + ToolsID2String.tran(Global.mInterClient.mItemDesp2[mEquipArr[i].it.mTypeID].mIconID) + ImageFormat;
			}
			if (!(url == text))
			{
				continue;
			}
			byte[] array = null;
			Texture2D texture2D = new Texture2D(4, 4, Global.TextureFormatMode, mipmap: false);
			array = Global.netload.LoadData(url, 16130);
			if (array != null)
			{
				texture2D = Global.byte2texture(array);
				if (texture2D != null)
				{
					Material material = new Material(Res_ItemShader);
					material.mainTexture = texture2D;
					EquipSpr component = mEquipArr[i].GetComponent<EquipSpr>();
					component.TheTexture.material = material;
					string key;
					lock (Global.mInterClient.mItemDesp2)
					{
						key = ToolsID2String.tran(Global.mInterClient.mItemDesp2[component.it.mTypeID].mIconID);
					}
					mItemMat[key] = material;
				}
			}
		}
	}

	/// <summary>
	/// Drops sprites whose bag position is no longer in the character's items, then renumbers the
	/// rest. This loop uses the index as the key, so it relies on the keys running 0..Count-1,
	/// which InitEquip and the renumbering below both keep.
	/// </summary>
	public void ChangeItem(int Pos)
	{
		bool flag = false;
		List<int> list = new List<int>(mAllEquipItemLis.Keys);
		for (int i = 0; i < list.Count; i++)
		{
			if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(mAllEquipItemLis[i].it.mPosition))
			{
				mAllEquipItemLis[i].gameObject.SetActive(value: false);
				mGrayItemLis[i].SetActive(value: false);
				mGrayItemLis.Remove(i);
				mAllEquipItemLis.Remove(i);
				flag = true;
			}
		}
		// Nothing was removed, so the layout and numbering stay as they are.
		if (!flag)
		{
			return;
		}
		// Every cell is marked empty because the survivors are about to be packed from cell 0
		// again.
		for (int j = 0; j < mEquip2V3.GetLength(0); j++)
		{
			mEquip2V3[j, 0] = -1f;
		}
		// The copy keeps the survivors while every lookup is cleared and then rebuilt by
		// SetItemType. A sprite keeps its overlay object, and with it its picked or unpicked
		// state.
		Dictionary<int, EquipSpr> dictionary = new Dictionary<int, EquipSpr>(mAllEquipItemLis);
		mGrayItemLis.Clear();
		mDrugItemLis.Clear();
		mEquipItemLis.Clear();
		mUnEquipItemLis.Clear();
		mAllEquipItemLis.Clear();
		int num = 0;
		foreach (EquipSpr value in dictionary.Values)
		{
			// Items whose type has lost its definition are left out of every dictionary and keep
			// their old position.
			if (Global.mInterClient.mItemDesp2.ContainsKey(value.it.mTypeID))
			{
				// For example, with buttons 0, 1 and 2, if item 1 is gone the old button 2 becomes
				// button 1 and moves into cell 1. Cell 2 is then empty.
				value.transform.localPosition = new Vector3(mEquip2V3[num - Offset, 1], mEquip2V3[num - Offset, 2], -4f);
				mGrayItemLis.Add(num, value.mGraySprite);
				mEquip2V3[num - Offset, 0] = num;
				value.gameObject.name = "Item" + num;
				value.EquipBt.buttonNum = num;
				SetItemType(num, value, Global.mInterClient.mItemDesp2[value.it.mTypeID]);
				num++;
			}
		}
	}

	/// <summary>
	/// Flips one item between picked and unpicked, then recomputes the sale total.
	/// </summary>
	public void ItemClick(int ButtonID)
	{
		if (mGrayItemLis[ButtonID].activeSelf)
		{
			mGrayItemLis[ButtonID].SetActive(value: false);
		}
		else
		{
			mGrayItemLis[ButtonID].SetActive(value: true);
		}
		// Unpicking an item clears its category flag and toggle, so the toggle no longer claims
		// the whole category is picked. Picking never sets a flag.
		if (mGrayItemLis[ButtonID].activeSelf)
		{
			if (mDrugItemLis.ContainsKey(ButtonID))
			{
				mDrugFlag = false;
				mDrugToggle.value = false;
			}
			else
			{
				if (mEquipItemLis.ContainsKey(ButtonID))
				{
					mEquipFlag = false;
					mEquipToggle.value = false;
				}
				if (mUnEquipItemLis.ContainsKey(ButtonID))
				{
					mUnEquipFlag = false;
					mUnEquipToggle.value = false;
				}
			}
		}
		SellTotal();
	}

	/// <summary>
	/// Total sale price of picked items. The unit price is a third of the list price, and equipment
	/// with a maximum durability is scaled down by its current durability. The unit price is at
	/// least 1, and the total multiplies it by the stack size.
	/// </summary>
	private void SellTotal()
	{
		int num = 0;
		int num2 = 0;
		lock (Global.mInterClient.mItemDesp2)
		{
			foreach (int key in mGrayItemLis.Keys)
			{
				GameObject gameObject = mGrayItemLis[key];
				if (gameObject.activeSelf)
				{
					continue;
				}
				InterItem it = mAllEquipItemLis[key].it;
				InterItemDef interItemDef = Global.mInterClient.mItemDesp2[it.mTypeID];
				num2 = interItemDef.mPrice / 3;
				if (InterItemDef.IsEquipment(it.mTypeID) && it.mDuraMax > 0)
				{
					// The division happens before the durability scaling. For example, price 300
					// with durability 50/100 gives 100 * 50 / 100 = 50.
					num2 = interItemDef.mPrice / 3 * it.mDuration / it.mDuraMax;
				}
				if (num2 <= 0)
				{
					num2 = 1;
				}
				num += num2 * it.mZipNum;
			}
		}
		mSellLabel.text = num.ToString();
	}

	/// <summary>
	/// flag picks the category to refresh: 1 drugs, 2 own-job equipment, 3 other-job equipment, 0
	/// all three. A true flag un-grays the whole category and a false one grays it.
	/// </summary>
	private void CheckItemType(int flag = 0)
	{
		if (flag == 1 || flag == 0)
		{
			if (mDrugFlag)
			{
				using Dictionary<int, EquipSpr>.ValueCollection.Enumerator enumerator = mDrugItemLis.Values.GetEnumerator();
				while (enumerator.MoveNext())
				{
					EquipSpr current = enumerator.Current;
					mGrayItemLis[current.EquipBt.buttonNum].SetActive(value: false);
				}
			}
			else
			{
				using Dictionary<int, EquipSpr>.ValueCollection.Enumerator enumerator2 = mDrugItemLis.Values.GetEnumerator();
				while (enumerator2.MoveNext())
				{
					EquipSpr current2 = enumerator2.Current;
					mGrayItemLis[current2.EquipBt.buttonNum].SetActive(value: true);
				}
			}
		}
		if (flag == 2 || flag == 0)
		{
			if (mEquipFlag)
			{
				using Dictionary<int, EquipSpr>.ValueCollection.Enumerator enumerator3 = mEquipItemLis.Values.GetEnumerator();
				while (enumerator3.MoveNext())
				{
					EquipSpr current3 = enumerator3.Current;
					mGrayItemLis[current3.EquipBt.buttonNum].SetActive(value: false);
				}
			}
			else
			{
				using Dictionary<int, EquipSpr>.ValueCollection.Enumerator enumerator4 = mEquipItemLis.Values.GetEnumerator();
				while (enumerator4.MoveNext())
				{
					EquipSpr current4 = enumerator4.Current;
					// An item listed in both equipment lists is grayed only when the other list's
					// flag is also off.
					if (mUnEquipItemLis.ContainsKey(current4.EquipBt.buttonNum))
					{
						if (!mUnEquipFlag)
						{
							mGrayItemLis[current4.EquipBt.buttonNum].SetActive(value: true);
						}
					}
					else
					{
						mGrayItemLis[current4.EquipBt.buttonNum].SetActive(value: true);
					}
				}
			}
		}
		if (flag != 3 && flag != 0)
		{
			return;
		}
		if (mUnEquipFlag)
		{
			using Dictionary<int, EquipSpr>.ValueCollection.Enumerator enumerator5 = mUnEquipItemLis.Values.GetEnumerator();
			while (enumerator5.MoveNext())
			{
				EquipSpr current5 = enumerator5.Current;
				mGrayItemLis[current5.EquipBt.buttonNum].SetActive(value: false);
			}
		}
		else
		{
			using Dictionary<int, EquipSpr>.ValueCollection.Enumerator enumerator6 = mUnEquipItemLis.Values.GetEnumerator();
			while (enumerator6.MoveNext())
			{
				EquipSpr current6 = enumerator6.Current;
				if (mEquipItemLis.ContainsKey(current6.EquipBt.buttonNum))
				{
					if (!mEquipFlag)
					{
						mGrayItemLis[current6.EquipBt.buttonNum].SetActive(value: true);
					}
				}
				else
				{
					mGrayItemLis[current6.EquipBt.buttonNum].SetActive(value: true);
				}
			}
		}
	}

	/// <summary>
	/// Sorts a sprite into the category lists by button number. Every item lands in
	/// mAllEquipItemLis, so Dictionary.Add throws if the button number is already used.
	/// </summary>
	private void SetItemType(int ButtonID, EquipSpr equipSpr, InterItemDef interItemDef)
	{
		if (helper.IsDrug(equipSpr.it.mTypeID))
		{
			// Drugs whose names contain either of these two words are kept out of the drug group,
			// so the drug toggle never picks them.
			if (!interItemDef.mName.Contains("强效") && !interItemDef.mName.Contains("超级"))
			{
				mDrugItemLis.Add(ButtonID, equipSpr);
			}
		}
		else if (EquipUtil.IsHeroEquip(equipSpr.it.mTypeID))
		{
			// ClassifyItem result 1 joins the equip list and 2 the unequip list. Result 0 joins
			// neither, so those items are left to individual clicks.
			switch (ClassifyItem(equipSpr.it))
			{
			case 1:
				mEquipItemLis.Add(ButtonID, equipSpr);
				break;
			case 2:
				mUnEquipItemLis.Add(ButtonID, equipSpr);
				break;
			}
		}
		mAllEquipItemLis.Add(ButtonID, equipSpr);
	}

	/// <summary>
	/// Items whose quality yields no effect color get no effect.
	/// </summary>
	private void SetItemEffect(EquipSpr espr)
	{
		int mQuality = Global.mInterClient.mItemDesp2[espr.it.mTypeID].mQuality;
		espr.EffectColor = EquipUtil.GetEffectColor(mQuality);
		espr.OpenEffect = !string.IsNullOrEmpty(espr.EffectColor);
	}

	/// <summary>
	/// Picks the sprite's title: -1 for non-equipment, 2 if the character cannot wear it (wrong
	/// job, level or reborn level, or a cloth model for the other gender), otherwise the result of
	/// comparing it with the worn item.
	/// </summary>
	public void SetEquipPowerTitle(EquipSpr equipSpr)
	{
		if (!EquipUtil.IsHeroEquip(equipSpr.it.mTypeID))
		{
			equipSpr.EquipTitleInit(-1);
			return;
		}
		InterItemDef otherDef = Global.mInterClient.mItemDesp2[equipSpr.it.mTypeID];
		if (!helper.IsMyJobEquip(equipSpr.it) || otherDef.mNeedParam > ((InterGhost)Global.mInterClient.mMainCharacter).mLevel || otherDef.mNeedParam2 > ((InterGhost)Global.mInterClient.mMainCharacter).mRebornLevel)
		{
			equipSpr.EquipTitleInit(2);
		}
		else if (InterItemDef.IsCloth(otherDef.mTypeID) && ((Global.mInterClient.mMainCharacter.mGender == 201 && otherDef.mResourceID < 1000 && otherDef.mResourceID != 0) || (Global.mInterClient.mMainCharacter.mGender == 200 && otherDef.mResourceID >= 1000 && otherDef.mResourceID < 2000 && otherDef.mResourceID != 0)))
		{
			equipSpr.EquipTitleInit(2);
		}
		else
		{
			equipSpr.EquipTitleInit(ClassifyItem(equipSpr.it, 0));
		}
	}

	/// <summary>
	/// Compares an item with what is worn in its slot. The slot comes from typeID / 10000: for
	/// example 30123 gives group 3, slot -6. Groups 5 and 6 use two slots each. With flag 0 the
	/// result is 1 if the item beats the worn item's combat effectiveness, 3 if it is equal, and 0
	/// if it is worse. Otherwise it returns 1 only when both level requirements are at least the
	/// worn item's. A group with no slot returns 3, and an empty slot returns 1.
	/// </summary>
	private int ClassifyItem(InterItem interItem, int flag)
	{
		int num = 0;
		int num2 = 0;
		int typeID = interItem.mTypeID;
		switch (typeID / 10000)
		{
		case 2:
		case 3:
		case 4:
		case 7:
		case 8:
		case 9:
		case 10:
		case 11:
		case 12:
		case 31:
			num = -(typeID / 10000 * 2);
			break;
		case 5:
			num = -10;
			num2 = -11;
			break;
		case 6:
			num = -12;
			num2 = -13;
			break;
		}
		if (typeID / 10000 == 5 || typeID / 10000 == 6)
		{
			// For the two-slot groups, whenever either slot is empty, num ends up naming an empty
			// slot and the result is 1.
			if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(num) || !Global.mInterClient.mMainCharacter.mItems.ContainsKey(num2))
			{
				if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(num2))
				{
					num = num2;
				}
				if (num != 0)
				{
					if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(num))
					{
						InterItem interItem2 = (InterItem)Global.mInterClient.mMainCharacter.mItems[num];
						if (flag == 0)
						{
							if (interItem.mComat_effectiveness > interItem2.mComat_effectiveness)
							{
								return 1;
							}
							if (interItem.mComat_effectiveness == interItem2.mComat_effectiveness)
							{
								return 3;
							}
							return 0;
						}
						InterItemDef interItemDef4 = Global.mInterClient.mItemDesp2[interItem2.mTypeID];
						InterItemDef interItemDef5 = Global.mInterClient.mItemDesp2[interItem.mTypeID];
						if (interItemDef5.mNeedParam2 >= interItemDef4.mNeedParam2 && interItemDef5.mNeedParam >= interItemDef4.mNeedParam)
						{
							return 1;
						}
						return 0;
					}
					return 1;
				}
				return 3;
			}
			InterItem interItem3 = (InterItem)Global.mInterClient.mMainCharacter.mItems[num];
			InterItem interItem4 = (InterItem)Global.mInterClient.mMainCharacter.mItems[num2];
			if (flag == 0)
			{
				// With both slots filled, beating either worn item is enough for 1, while 3 needs
				// a tie with both.
				if (interItem.mComat_effectiveness > interItem3.mComat_effectiveness || interItem.mComat_effectiveness > interItem4.mComat_effectiveness)
				{
					return 1;
				}
				if (interItem.mComat_effectiveness == interItem3.mComat_effectiveness && interItem.mComat_effectiveness == interItem4.mComat_effectiveness)
				{
					return 3;
				}
				return 0;
			}
			InterItemDef interItemDef6 = Global.mInterClient.mItemDesp2[interItem3.mTypeID];
			InterItemDef interItemDef7 = Global.mInterClient.mItemDesp2[interItem4.mTypeID];
			InterItemDef interItemDef8 = Global.mInterClient.mItemDesp2[interItem.mTypeID];
			if (interItemDef8.mNeedParam2 >= interItemDef6.mNeedParam2 && interItemDef8.mNeedParam >= interItemDef6.mNeedParam && interItemDef8.mNeedParam2 >= interItemDef7.mNeedParam2 && interItemDef8.mNeedParam >= interItemDef7.mNeedParam)
			{
				return 1;
			}
			return 0;
		}
		if (num != 0)
		{
			if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(num))
			{
				InterItem interItem5 = (InterItem)Global.mInterClient.mMainCharacter.mItems[num];
				if (flag == 0)
				{
					if (interItem.mComat_effectiveness > interItem5.mComat_effectiveness)
					{
						return 1;
					}
					if (interItem.mComat_effectiveness == interItem5.mComat_effectiveness)
					{
						return 3;
					}
					return 0;
				}
				InterItemDef interItemDef9 = Global.mInterClient.mItemDesp2[interItem5.mTypeID];
				InterItemDef interItemDef10 = Global.mInterClient.mItemDesp2[interItem.mTypeID];
				if (interItemDef10.mNeedParam2 >= interItemDef9.mNeedParam2 && interItemDef10.mNeedParam >= interItemDef9.mNeedParam)
				{
					return 1;
				}
				return 0;
			}
			return 1;
		}
		return 3;
	}

	/// <summary>
	/// Returns 2 for another job's equipment, 1 for own-job low-level equipment and 0 otherwise, as
	/// read by SetItemType.
	/// </summary>
	private int ClassifyItem(InterItem it)
	{
		if (!helper.IsMyJobEquip(it))
		{
			return 2;
		}
		if (helper.IsLowLevelEquip(it))
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Only consulted for hero equipment. Socketed, highly strengthened, high-level, wing and medal
	/// items are never offered for sale.
	/// </summary>
	private bool CanBeSell(InterItem it)
	{
		if (EquipUtil.CheckHasStone(it))
		{
			return false;
		}
		if (helper.IsHighStrongEquip(it))
		{
			return false;
		}
		if (helper.IsHighLevelEquip(it))
		{
			return false;
		}
		if (InterItemDef.IsWingEquip(it.mTypeID))
		{
			return false;
		}
		if (EquipUtil.IsMedal(it.mTypeID))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// True when the worn item in slot -4 (group 2) or slot -6 (group 3) passes Isshenqi. Other
	/// groups return false.
	/// </summary>
	private bool CheckShenQi(InterItem interItem)
	{
		int typeID = interItem.mTypeID;
		switch (typeID / 10000)
		{
		case 2:
			if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-4) && InterItemDef.Isshenqi(((InterItem)Global.mInterClient.mMainCharacter.mItems[-4]).mTypeID))
			{
				return true;
			}
			break;
		case 3:
			if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-6) && InterItemDef.Isshenqi(((InterItem)Global.mInterClient.mMainCharacter.mItems[-6]).mTypeID))
			{
				return true;
			}
			break;
		}
		return false;
	}

	public void Sell()
	{
		// The request is indexed by bag position: each picked item writes its type id at its own
		// position, and every other entry stays 0.
		int[] array = new int[50];
		foreach (int key in mGrayItemLis.Keys)
		{
			if (!mGrayItemLis[key].activeSelf)
			{
				array[mAllEquipItemLis[key].it.mPosition] = mAllEquipItemLis[key].it.mTypeID;
			}
		}
		Global.mInterClient.BatchNpcSell(mShopID, array);
		// The label is reset at once. The grid itself changes only when ChangeItem runs.
		mSellLabel.text = "0";
	}

	/// <summary>
	/// Each toggle handler flips its flag, refreshes only its own category and then recomputes the
	/// total.
	/// </summary>
	public void DrugToggle()
	{
		mDrugFlag = !mDrugFlag;
		CheckItemType(1);
		SellTotal();
	}

	public void EquipToggle()
	{
		mEquipFlag = !mEquipFlag;
		CheckItemType(2);
		SellTotal();
	}

	public void UnEquipToggle()
	{
		mUnEquipFlag = !mUnEquipFlag;
		CheckItemType(3);
		SellTotal();
	}

	public void InitBuy()
	{
		mInitBuy = true;
		if (!mBuyPanel.activeSelf)
		{
			mLoadingPanel.SetActive(value: false);
			mBuyPanel.SetActive(value: true);
		}
		float num = 0f;
		float num2 = 0f;
		float num3 = -265f;
		float num4 = 116f;
		float num5 = 176f;
		for (int i = 0; i < Global.mInterClient.mVcoinShopNpc.mNpcGoods.Count; i++)
		{
			InterGoods interGoods = Global.mInterClient.mVcoinShopNpc.mNpcGoods[i];
			GameObject gameObject = Object.Instantiate(Res_BuyItem);
			gameObject.transform.parent = mBuyItemPanel;
			gameObject.transform.localScale = Vector3.one;
			// Goods are laid out in two columns by their position: even positions at x = -265 and
			// odd at +265, with rows 176 apart from y = 116. For example position 5 lands at x =
			// 265, y = 116 - 2 * 176 = -236.
			num = ((interGoods.pos % 2 != 0) ? (0f - num3) : num3);
			num2 = (float)(interGoods.pos / 2) * (0f - num5);
			gameObject.transform.localPosition = new Vector3(num, num2 + num4, 0f);
			InterItemDef interItemDef = Global.mInterClient.mItemDesp2[interGoods.type_id];
			PortableShopBuyItem component = gameObject.GetComponent<PortableShopBuyItem>();
			component.Init(interGoods.good_id, interItemDef.mName, interGoods.price, interGoods, this);
			string text = ToolsID2String.tran(interItemDef.mIconID);
			string text2 = "data/i/" + text + ImageFormat;
			// Add throws if the same component is added twice. The url is kept so a later icon
			// load can find this entry.
			mBuyItems.Add(component, text2);
			byte[] data = Global.netload.LoadData(text2, 16131);
			if (data != null)
			{
				Texture2D texture2D = Global.byte2texture(data);
				if (texture2D != null)
				{
					Material material = new Material(Res_ItemShader);
					material.mainTexture = texture2D;
					component.SetItemIcon(material);
					texture2D = null;
				}
			}
		}
	}

	/// <summary>
	/// Opens the quantity dialog for one goods entry, starting at 1. The slider shows the quantity
	/// as a fraction of the entry's stock.
	/// </summary>
	public void BuyPanel(PortableShopBuyItem buyItem)
	{
		mBuyNumPanel.SetActive(value: true);
		mBuyNum = 1;
		mBuyItem = buyItem;
		mBuyItemNum.text = mBuyNum.ToString();
		mBuySlider.sliderValue = (float)mBuyNum / (float)buyItem.mInterGoods.number;
		mBuyItemPrice.text = buyItem.mPrice.ToString();
		mBuyItemName.text = buyItem.mItemName.text;
		mBuyItemTexture.material = buyItem.mItemIcon.material;
		BuyPrice();
	}

	public void Update_PortableShop_BuyIcon(string url)
	{
		Texture2D texture2D = null;
		foreach (PortableShopBuyItem key in mBuyItems.Keys)
		{
			string b = mBuyItems[key];
			if (url != b)
			{
				continue;
			}
			byte[] data = Global.netload.LoadData(url, 16131);
			if (data != null)
			{
				texture2D = Global.byte2texture(data);
				if (texture2D != null)
				{
					Material material = new Material(Res_ItemShader);
					material.mainTexture = texture2D;
					key.SetItemIcon(material);
					texture2D = null;
				}
			}
		}
	}

	public void ItemTip(int itemType)
	{
		mUIMsgReceive.itemTipPanel.Init(null, itemType, string.Empty, showSource: true, isPortableShop: true);
	}

	public void AddBuyNum()
	{
		// The quantity stops at the entry's number and, in CutBuyNum, at 1.
		if (!(mBuyItem == null) && mBuyItem.mInterGoods != null && mBuyNum != mBuyItem.mInterGoods.number)
		{
			mBuyNum++;
			mBuyItemNum.text = mBuyNum.ToString();
			mBuySlider.sliderValue = (float)mBuyNum / (float)mBuyItem.mInterGoods.number;
			BuyPrice();
		}
	}

	public void CutBuyNum()
	{
		if (!(mBuyItem == null) && mBuyItem.mInterGoods != null && mBuyNum != 1)
		{
			mBuyNum--;
			mBuyItemNum.text = mBuyNum.ToString();
			mBuySlider.sliderValue = (float)mBuyNum / (float)mBuyItem.mInterGoods.number;
			BuyPrice();
		}
	}

	public void BuyItemNumChange()
	{
		if (!(mBuyItem == null) && mBuyItem.mInterGoods != null)
		{
			int number = mBuyItem.mInterGoods.number;
			int result = 0;
			// Text that is not a number parses as 0. Only the slider moves here, and mBuyNum is
			// set by OnSliderChange.
			int.TryParse(mBuyItemNum.text, out result);
			mBuySlider.sliderValue = (float)result / (float)number;
			BuyPrice();
		}
	}

	public void OnSliderChange()
	{
		if (!(mBuyItem == null) && mBuyItem.mInterGoods != null)
		{
			int number = mBuyItem.mInterGoods.number;
			// Snaps the slider to a whole quantity of at least 1. For example, with 8 in stock a
			// slider at 0.3 gives round(2.4) = 2 and is reset to 0.25.
			int num = Mathf.RoundToInt(mBuySlider.sliderValue * (float)number);
			if (num <= 0)
			{
				num = 1;
			}
			mBuySlider.sliderValue = (float)num / (float)number;
			mBuyNum = num;
			mBuyItemNum.text = mBuyNum.ToString();
			BuyPrice();
		}
	}

	public void BuyPrice()
	{
		// Needs mBuyItem to be set first, which BuyPanel does.
		mBuyItemTotal.text = (mBuyNum * mBuyItem.mPrice).ToString();
	}

	public void Buy()
	{
		if (!(mBuyItem == null) && mBuyItem.mInterGoods != null)
		{
			// Sends the entry's position, goods id and type id with the chosen quantity, then
			// closes the dialog.
			Global.mInterClient.NpcBuy(mShopID, 0, mBuyItem.mInterGoods.pos, mBuyItem.mInterGoods.good_id, mBuyItem.mInterGoods.type_id, mBuyNum);
			CancerBuy();
		}
	}

	public void CancerBuy()
	{
		mBuyNumPanel.SetActive(value: false);
		mBuyItemTexture.material = null;
	}

	/// <summary>
	/// Adds up the repair cost of every damaged item either worn in the listed slots or in bag
	/// positions 0–100, then shows one of three panels: nothing worth repairing, not enough money,
	/// or a confirmation.
	/// </summary>
	public void RepairPanel()
	{
		mRepairPrice = 0;
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			foreach (object value in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				InterItem interItem = (InterItem)value;
				if (!(interItem != null) || interItem.mDuration >= interItem.mDuraMax || (interItem.mPosition != -4 && interItem.mPosition != -6 && interItem.mPosition != -8 && interItem.mPosition != -10 && interItem.mPosition != -11 && interItem.mPosition != -12 && interItem.mPosition != -13 && interItem.mPosition != -14 && interItem.mPosition != -16 && interItem.mPosition != -18 && interItem.mPosition != -20 && interItem.mPosition != -22 && interItem.mPosition != -62 && (interItem.mPosition < 0 || interItem.mPosition > 100)))
				{
					continue;
				}
				int num = 0;
				InterItemDef interItemDef = Global.mInterClient.mItemDesp2[interItem.mTypeID];
				if (interItem.mDuraMax > 0)
				{
					// num is the item's current sale value, and the cost is that value scaled by
					// missing over remaining durability. For example, price 300 at 25/100 gives
					// num = 25 and a cost of round(25 * 75 / 25) = 75.
					num = interItemDef.mPrice / 3 * interItem.mDuration / interItem.mDuraMax;
				}
				if (num <= 0)
				{
					// If the value rounds to 0 or less, the full third of the price is charged
					// instead.
					mRepairPrice += interItemDef.mPrice / 3;
				}
				else if (interItem.mDuration > 0)
				{
					mRepairPrice += Mathf.RoundToInt((float)num * (float)(interItem.mDuraMax - interItem.mDuration) / (float)interItem.mDuration);
				}
			}
		}
		// Totals under 10 are treated as nothing to repair.
		if (mRepairPrice < 10)
		{
			mRepairUnPanel.SetActive(value: true);
			mRepairInsPanel.SetActive(value: false);
			mRepairConfirmPanel.SetActive(value: false);
		}
		else if (((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney + Global.mInterClient.mMainCharacter.mGameMoneyBind < mRepairPrice)
		{
			mRepairInsPanel.SetActive(value: true);
			mRepairConfirmPanel.SetActive(value: false);
			mRepairUnPanel.SetActive(value: false);
		}
		else
		{
			mRepairLabel.text = "将花费 [fbc501]" + mRepairPrice + "[-] 绑定金币修理您身上的所有装备\n是否确定修理？";
			mRepairConfirmPanel.SetActive(value: true);
			mRepairInsPanel.SetActive(value: false);
			mRepairUnPanel.SetActive(value: false);
		}
		mRepairPanel.SetActive(value: true);
	}

	public void Repair()
	{
		Global.mInterClient.NpcRepair(mShopID, 0, 0, 4);
		CancelRepair();
	}

	public void CancelRepair()
	{
		mRepairPanel.SetActive(value: false);
	}

	public void Tab_SellPanel()
	{
		mBuyPanel.SetActive(value: false);
		mSellPanel.SetActive(value: true);
		// The _a and _b sprites mark the active and inactive tabs, and MakePixelPerfect resizes
		// each tab to its new sprite.
		mSellPanelButton.spriteName = "biapqian_a";
		mBuyPanelButton.spriteName = "biapqian_b";
		mSellPanelButton.MakePixelPerfect();
		mBuyPanelButton.MakePixelPerfect();
	}

	public void Tab_BuyPanel()
	{
		mSellPanel.SetActive(value: false);
		mSellPanelButton.spriteName = "biapqian_b";
		mBuyPanelButton.spriteName = "biapqian_a";
		mSellPanelButton.MakePixelPerfect();
		mBuyPanelButton.MakePixelPerfect();
		// The first visit asks the client for the goods list and shows the spinner. The panel is
		// shown only once InitBuy has run.
		if (!mInitBuy)
		{
			Global.mInterClient.VcoinShopList(1);
			mLoadingPanel.SetActive(value: true);
		}
		else
		{
			mBuyPanel.SetActive(value: true);
		}
	}

	public void PlaySound()
	{
		Global.OpenCloseSound();
	}
}
