/*
 * Lays out the character's items as a grid of icon sprites for one of four modes: bag, selling,
 * depot or treasure-hunt depot. Start picks the buttons, title, capacity and a position offset for
 * the mode, builds slot coordinates (InitArr) and background cells (Init), then StartEquip fills
 * the grid from Global.mInterClient.mMainCharacter.mItems, reusing pooled EquipSpr objects.
 * Equip2V3 is the shared grid state: column 0 of each row marks which EquipArr index sits in that
 * slot (-1 when empty), and columns 1 and 2 hold its local x and y. showPanel records the clicked
 * item in TargetObj, SellTarget and DivideTarget, and the button handlers that follow act on that
 * item by sending requests to the client. ChangeItem refreshes one position, and Update keeps the
 * currency labels and the slider-driven counts current.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using InterMsg;
using GarteRel;

public class Equip : MonoBehaviour
{
	/// <summary>
	/// Filter that ItemPosHander applies to the shown items. DragHandler moves items only while it
	/// is ALLItem (value 0).
	/// </summary>
	private enum EquipShowStat
	{
		ALLItem,
		Equip,
		Drug,
		Other
	}

	/// <summary>
	/// Selects the buttons, the capacity and the mItems position range shown: 0–99 for Equip and
	/// Sell, 1000–1999 for Depot, 2000–2099 for TreasureHuntDeport.
	/// </summary>
	public enum EquipMode
	{
		Equip,
		Sell,
		Depot,
		TreasureHuntDeport
	}

	public EquipMode mMode = EquipMode.Equip;

	public UISprite mTitle;

	/// <summary>
	/// Hidden EquipSpr objects kept for reuse. StartEquip and ChangeItem take from index 0 before
	/// instantiating Res_EquipSpr.
	/// </summary>
	private List<EquipSpr> ItemPool = new List<EquipSpr>();

	/// <summary>
	/// Sprites currently placed in the grid. An entry's list index is the value stored in Equip2V3
	/// column 0 and in its EquipButton.buttonNum.
	/// </summary>
	private List<EquipSpr> EquipArr = new List<EquipSpr>();

	/// <summary>
	/// Rebuilt by ItemPosHander on each call; maps EquipArr indices to the sprites that pass the
	/// current filter.
	/// </summary>
	private Dictionary<int, EquipSpr> EquipReady = new Dictionary<int, EquipSpr>();

	/// <summary>
	/// Materials keyed by icon id string, so items sharing an icon share one Material.
	/// </summary>
	private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();

	/// <summary>
	/// Background cell objects created by Init, one per slot.
	/// </summary>
	private List<GameObject> EquipBgArr = new List<GameObject>();

	/// <summary>
	/// Subtracted from an item's mPosition to get its grid slot. For example, a depot item at
	/// position 1012 with offset 1000 lands in slot 12.
	/// </summary>
	private int Offset;

	public UIMsgReceive _UIMsgReceive;

	public ItemTipPanel mItemTipPanel;

	public UISprite ED_UseButtonSprite;

	public Transform mItemTip;

	public Transform mItemPanelDrag;

	private EquipShowStat ShowStat;

	public GameObject EquipBg;

	public UILabel CoinLabel;

	public UILabel IngotLabel;

	public UILabel BindCoinLabel;

	public UILabel BindIngotLabel;

	public Transform RD;

	public Transform LT;

	public GameObject LockPanel;

	public UILabel UnlockLabel;

	public Shader Item_Shader;

	public GameObject ArrangeButton;

	public GameObject ReloadsButton;

	public GameObject DepotButton;

	public UISprite DepotButtonBG;

	public UISprite DepotButtonTitle;

	public GameObject PortableButton;

	public GameObject FreshVcoinButton;

	public GameObject Res_EquipSpr;

	public GameObject EquipItemBg;

	public GameObject EquipItemBgL;

	public GameObject ItemPanel;

	public GameObject ItemBgPanel;

	public GameObject DestroyPanel;

	public GameObject DiscardPanel;

	public GameObject DepotTipPanel;

	public GameObject DepotBuyPanel;

	public GameObject DepotBuyTip;

	private InterItem DiscardItem;

	public UISprite AllButtonBg;
	
	public UISprite EquipButtonBg;
	
	public UISprite DrugButtonBg;
	
	public UISprite OtherButtonBg;
	
	/// <summary>
	/// One row per slot, up to 1000. Column 0 holds the occupying EquipArr index or -1, columns 1
	/// and 2 hold the slot's local x and y.
	/// </summary>
	public float[,] Equip2V3 = new float[1000, 3];

	/// <summary>
	/// Set by Start after the grid is built; StartEquip returns early while it is false.
	/// </summary>
	private bool isInstantiation;

	private bool isClickPanel;

	/// <summary>
	/// Local position of slot 0. Columns step right and rows step down by cell size plus 8.
	/// </summary>
	private Vector3 equipPos = new Vector3(-468f, 203.4f, -4f);

	private int column = 10;

	private int row = 5;

	/// <summary>
	/// Slot count. It is 50 by default, becomes 50 plus mDepotSlotAdd in Depot mode and 100 in
	/// treasure depot mode, and must be final before InitArr and Init run.
	/// </summary>
	private int MaxEquipNum = 50;

	private float gridBGWidth = 96f;

	private float gridBGHeight = 96f;

	private string ImageFormat = ".png";

	public RotaryContrillers _RotaryContrillers;

	public OtherPlayerStatus _OtherPlayerStatus;

	/// <summary>
	/// True while the discard or destroy confirmation is open. Item colliders are disabled then and
	/// arrange does nothing.
	/// </summary>
	private bool ready_Discard;

	/// <summary>
	/// When set, depot actions are offered even if UIMsgReceive.VIPTIME is not positive.
	/// </summary>
	public bool showPutToDepot;

	private SliderShower mSliderShower;

	public GameObject DividePanel;

	public UITexture DivideTexture;

	public UILabel DivideNameLabel;

	public UILabel DivideNumLabel;

	public UISlider DivideSlider;

	/// <summary>
	/// Stack chosen in showPanel for splitting. DivideNum is the amount to split off, kept between
	/// 1 and mZipNum - 1.
	/// </summary>
	private EquipSpr DivideTarget;

	private int DivideNum;

	public UIPanel mGrayPanel;

	public GameObject mGrayBg;

	public GameObject ToEquipButton;

	public GameObject UpLvDepotPanel;

	public UILabel UpLvNum;

	public UILabel UpLvPrice;

	/// <summary>
	/// Accumulates unscaled time so Update re-reads the UpLvNum label at most every 0.1 seconds.
	/// </summary>
	private float mUpLvTime;

	private int mUpLvNum;

	public int mSeed;

	public GameObject PutAllToEquipButton;

	public GameObject RecoverButton;

	public GameObject mLabelBG;

	public uint NpcID;

	/// <summary>
	/// Units to sell, derived from SellSlider in Update and kept at least 1.
	/// </summary>
	private int SellNum;

	public GameObject SellPanel;

	public UILabel SellPrice;

	public UISprite LockCoinPrice;

	public UILabel SellPanlNumLabel;

	public UISlider SellSlider;

	/// <summary>
	/// Must be assigned in the scene; showPanel writes into its it field rather than replacing the
	/// object.
	/// </summary>
	public EquipSpr SellTarget;

	public UIScrollBar Scroll;

	private Recieve mRecieve;

	/// <summary>
	/// Key is a tip-panel button name and value the method name on this object that
	/// mItemTipPanel.InitButton binds to it. Non-Equip modes keep the entries added in Start.
	/// </summary>
	private Dictionary<string, string> mButtonList = new Dictionary<string, string>();

	/// <summary>
	/// Item and binding flag of the last item opened through showPanel; the click handlers read it.
	/// </summary>
	private TargetData TargetObj = new TargetData();

	/// <summary>
	/// functionname and equipnum are filled by InitWindows and consumed by the confirm callbacks
	/// firstalert and secondalert.
	/// </summary>
	private string functionname = string.Empty;

	public SelectNumberPanel objResource;

	public Transform otherPanelTran;

	private EquipSpr nowEquipSpr;

	private int equipnum;

	/// <summary>
	/// mSliderShower is fetched here because Start reads mSliderShower.mSpriteLabel in Depot and
	/// treasure modes.
	/// </summary>
	private void Awake()
	{
		mSliderShower = ArrangeButton.GetComponent<SliderShower>();
		// Initial scroll bar size and position at the top.
		Scroll.barSize = 0.17143f;
		Scroll.value = 0f;
		Scroll.Velvovan_IsChange = true;
		Scroll.foregroundWidget.transform.localScale = Vector3.one;
	}

	private void Start()
	{
		// Needs a scene object named "AF_Recieve" carrying a Recieve component, or GetComponent
		// throws.
		mRecieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
		// Stretches the gray backdrop over the screen. Horizontal scale is (768 / Screen.height +
		// 0.2) times the camera's orthographic size; at a 768-pixel-high screen that factor is
		// 1.2.
		UISprite component = mGrayBg.GetComponent<UISprite>();
		component.width = Screen.width + 1;
		component.height = 769;
		float num = 768f / (float)Screen.height + 0.2f;
		mGrayBg.transform.localScale = new Vector3(num * UICamera.mainCamera.orthographicSize, UICamera.mainCamera.orthographicSize + 0.2f, 1f);
		BoxCollider boxCollider = mGrayBg.GetComponent<Collider>() as BoxCollider;
		// Collider covers the scaled sprite so clicks behind the backdrop are blocked.
		boxCollider.size = new Vector3((float)(int)component.width * mGrayBg.transform.localScale.x, (float)component.height * mGrayBg.transform.localScale.y, 0f);
		// Cancels the parent window's offset so the backdrop centers on the screen.
		mGrayBg.transform.localPosition = new Vector3(0f - _UIMsgReceive.Windows.transform.localPosition.x, 0f - _UIMsgReceive.Windows.transform.localPosition.y, 0f);
		ToEquipButton.SetActive(false);
		PutAllToEquipButton.SetActive(false);
		RecoverButton.SetActive(false);
		PortableButton.SetActive(false);
		// Mode-specific setup. Depot capacity is raised here, before InitArr, so the extra slots
		// get coordinates and backgrounds.
		switch (mMode)
		{
		case EquipMode.Equip:
			DepotButton.SetActive(true);
			FreshVcoinButton.SetActive(true);
			PortableButton.SetActive(true);
			ArrangeButton.transform.localPosition = new Vector3(-400f, -276f, -1f);
			DepotButton.transform.localPosition = new Vector3(-200f, -276f, -1f);
			PortableButton.transform.localPosition = new Vector3(0f, -276f, -1f);
			ReloadsButton.transform.localPosition = new Vector3(200f, -276f, -1f);
			FreshVcoinButton.transform.localPosition = new Vector3(400f, -276f, -1f);
			mTitle.spriteName = "beibao";
			break;
		case EquipMode.Sell:
			mButtonList.Add("SellButton", "AddSellPanel");
			mTitle.spriteName = "beibao";
			break;
		case EquipMode.Depot:
			mButtonList.Add("PutToEquipButton", "PutToEquip");
			mButtonList.Add("ShowButton", "Show_Click");
			mButtonList.Add("DiscardButton", "Discard_Click");
			ToEquipButton.SetActive(true);
			MaxEquipNum += Global.mInterClient.mMainCharacter.mDepotSlotAdd;
			ArrangeButton.SetActive(true);
			ReloadsButton.SetActive(true);
			DepotButton.SetActive(false);
			mSliderShower.mSpriteLabel.spriteName = "zhenglicangku";
			mTitle.spriteName = "cankubt";
			break;
		case EquipMode.TreasureHuntDeport:
			mTitle.spriteName = "xunbaock";
			ArrangeButton.transform.localPosition = new Vector3(-398.3292f, -250f, -1f);
			PutAllToEquipButton.transform.localPosition = new Vector3(-144.3f, -250f, -1f);
			RecoverButton.transform.localPosition = new Vector3(113f, -250f, -1f);
			ReloadsButton.transform.localPosition = new Vector3(370f, -250f, -1f);
			mButtonList.Add("PutToEquipButton", "PutToEquip");
			mButtonList.Add("ShowButton", "Show_Click");
			ArrangeButton.SetActive(true);
			ReloadsButton.SetActive(false);
			PutAllToEquipButton.SetActive(true);
			RecoverButton.SetActive(true);
			MaxEquipNum = 100;
			mLabelBG.SetActive(false);
			CoinLabel.gameObject.SetActive(false);
			IngotLabel.gameObject.SetActive(false);
			BindCoinLabel.gameObject.SetActive(false);
			BindIngotLabel.gameObject.SetActive(false);
			DepotButton.SetActive(false);
			mSliderShower.mSpriteLabel.spriteName = "zhenglicangku";
			break;
		}
		mTitle.MakePixelPerfect();
		// Offset must match the position ranges filtered in StartEquip and ChangeItem.
		switch (mMode)
		{
		case EquipMode.Equip:
		case EquipMode.Sell:
			Offset = 0;
			break;
		case EquipMode.Depot:
			Offset = 1000;
			break;
		case EquipMode.TreasureHuntDeport:
			Offset = 2000;
			break;
		}
		// InitArr must run before Init, which places backgrounds at Equip2V3 coordinates, and
		// isInstantiation must be true before StartEquip or it returns at once.
		InitArr();
		Init();
		isInstantiation = true;
		StartEquip();
		InitLabelColor();
	}

	private void Update()
	{
		if (Global.mInterClient.mMainCharacter != null)
		{
			CoinLabel.text = Global.mInterClient.mMainCharacter.mGameMoney.ToString();
			BindCoinLabel.text = Global.mInterClient.mMainCharacter.mGameMoneyBind.ToString();
			IngotLabel.text = Global.mInterClient.mMainCharacter.mVCoin.ToString();
			BindIngotLabel.text = Global.mInterClient.mMainCharacter.mVCoinBind.ToString();
		}
		// Depot upgrade price is the typed count times 200, e.g. 3 slots show 600.
		if (UpLvDepotPanel.activeSelf)
		{
			mUpLvTime += Time.deltaTime / Time.timeScale;
			if (mUpLvTime >= 0.1f)
			{
				mUpLvTime = 0f;
				int.TryParse(UpLvNum.text, out mUpLvNum);
				UpLvPrice.text = (mUpLvNum * 200).ToString();
			}
		}
		// Sell count is the slider share of the stack, rounded, with a minimum of 1. A stack of 10
		// at slider 0.34 gives 3.
		if (SellPanel.activeSelf && SellTarget != null)
		{
			SellNum = Mathf.RoundToInt((float)SellTarget.it.mZipNum * SellSlider.sliderValue);
			if (SellNum < 1)
			{
				SellNum = 1;
			}
			SellPanlNumLabel.text = SellNum.ToString();
			SellPriceHander();
		}
		else if (DividePanel.activeSelf)
		{
			// Split amount is the slider share of mZipNum - 1, clamped to 1..mZipNum - 1. A stack
			// of 5 at slider 0.6 gives round(2.4) = 2.
			DivideNum = Mathf.RoundToInt((float)(DivideTarget.it.mZipNum - 1) * DivideSlider.sliderValue);
			if (DivideNum < 1)
			{
				DivideNum = 1;
			}
			if (DivideNum >= DivideTarget.it.mZipNum)
			{
				DivideNum = DivideTarget.it.mZipNum - 1;
			}
			DivideNumLabel.text = DivideNum.ToString();
		}
	}

	private void InitLabelColor()
	{
		Color color = new Color(251f / 255f, 197f / 255f, 1f / 255f);
		IngotLabel.color = color;
		BindIngotLabel.color = color;
		CoinLabel.color = color;
		BindCoinLabel.color = color;
	}

	/// <summary>
	/// Finds the equipped item in the slot matching typeId's group (typeId / 10000) and returns its
	/// definition. Group 2–4, 7–12 or 31 with keyPos 0 maps to slot -(group*2); groups 5 and 6 map
	/// to -10/-11 and -12/-13 by keyPos. Any other group, or keyPos non-zero in the first list,
	/// returns null.
	/// </summary>
	private InterItemDef GetItemDef(int typeId, int keyPos, out InterItem item)
	{
		int num = 0;
		string empty = string.Empty;
		item = null;
		if (!InterItemDef.IsEquipment(typeId) && !InterItemDef.IsMagicEquipment(typeId))
		{
			return null;
		}
		switch (typeId / 10000)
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
			// E.g. typeId 30512 gives group 3 and slot -6 when keyPos is 0.
			num = ((keyPos == 0) ? (-(typeId / 10000 * 2)) : 0);
			break;
		case 5:
			num = ((keyPos != 0) ? (-11) : (-10));
			break;
		case 6:
			num = ((keyPos != 0) ? (-13) : (-12));
			break;
		}
		if (num == 0)
		{
			return null;
		}
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			foreach (InterItem value in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				// item is assigned on every pass, so when no position matches it ends as the last
				// item scanned while the method returns null.
				item = value;
				if (item.mPosition == num)
				{
					InterItemDef result;
					lock (Global.mInterClient.mItemDesp2)
					{
						result = Global.mInterClient.mItemDesp2[item.mTypeID];
					}
					return result;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Opens the tip panel for a clicked item sprite. Type 19003 gets no panel.
	/// </summary>
	public void showPanel(GameObject Gobj)
	{
		EquipSpr component = Gobj.GetComponent<EquipSpr>();
		if (component.it.mTypeID == 19003)
		{
			return;
		}
		mItemTipPanel.Init(component.it, 0, string.Empty, true, true, -1);
		// Only Equip mode rebuilds the button list per item. Equipment and other items differ by
		// the Use-related and Shortcut buttons; Divide appears for stacks of 2 or more.
		if (mMode == EquipMode.Equip)
		{
			mButtonList.Clear();
			if (InterItemDef.IsEquipment(component.it.mTypeID))
			{
				mButtonList.Add("EquipButton", "Use_Click");
				mButtonList.Add("ShowButton", "Show_Click");
				if (UIMsgReceive.VIPTIME > 0 || showPutToDepot)
				{
					mButtonList.Add("PutToDepotButton", "PutToDepot");
				}
				if (component.it.mZipNum >= 2)
				{
					mButtonList.Add("DivideButton", "Divide_Click");
				}
				mButtonList.Add("DiscardButton", "Discard_Click");
				mButtonList.Add("DestroyButton", "Destroy_Click");
			}
			else
			{
				mButtonList.Add("UseButton", "Use_Click");
				if (CanOneKeyUse(component.it.mTypeID))
				{
					mButtonList.Add("OneKeyUseButton", "OneKeyUse_Click");
				}
				mButtonList.Add("ShowButton", "Show_Click");
				if (UIMsgReceive.VIPTIME > 0 || showPutToDepot)
				{
					mButtonList.Add("PutToDepotButton", "PutToDepot");
				}
				if (component.it.mZipNum >= 2)
				{
					mButtonList.Add("DivideButton", "Divide_Click");
				}
				mButtonList.Add("DiscardButton", "Discard_Click");
				mButtonList.Add("DestroyButton", "Destroy_Click");
				if (CanSettingRoatry(component.it.mTypeID))
				{
					mButtonList.Add("ShortcutButton", "Shortcut_Click");
				}
			}
		}
		mItemTipPanel.InitButton(mButtonList, base.gameObject);
		// Panel sits at the item's world x and y with a fixed z of -0.6.
		mItemTipPanel.transform.position = new Vector3(Gobj.transform.position.x, Gobj.transform.position.y, -0.6f);
		// Every later action button reads these targets, so they must be set before mItemTip is
		// shown.
		TargetObj.it = component.it;
		SellTarget.it = component.it;
		TargetObj.Binding = component.Binding;
		DivideTarget = component;
		DivideNameLabel.text = Global.mInterClient.mItemDesp2[component.it.mTypeID].mName;
		DivideTexture.material = component.TheTexture.material;
		mItemTip.parent = Gobj.transform.parent;
		mItemTip.localPosition = Gobj.transform.localPosition;
		mItemTipPanel.mTargetTip = mItemTip.gameObject;
		mItemTip.gameObject.SetActive(true);
		nowEquipSpr = component;
	}

	/// <summary>
	/// True for non-equipment whose definition has mDoAction 1, which adds the shortcut button.
	/// </summary>
	public bool CanSettingRoatry(int type_id)
	{
		if (!InterItemDef.IsEquipment(type_id) && Global.mInterClient.mItemDesp2[type_id].mDoAction == 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True for non-equipment with mDoAction 2 or 3, which adds the batch-use button.
	/// </summary>
	private bool CanOneKeyUse(int type_id)
	{
		if (!InterItemDef.IsEquipment(type_id))
		{
			int mDoAction = Global.mInterClient.mItemDesp2[type_id].mDoAction;
			if (mDoAction == 2 || mDoAction == 3)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Applies a loaded icon to every shown item whose path "data/i/&lt;icon&gt;.png" equals url.
	/// The icon is loaded again through Global.netload and replaces any cached material for that
	/// icon id in ItemMat.
	/// </summary>
	public void Update_EquipIcon(string url)
	{
		for (int i = 0; i < EquipArr.Count; i++)
		{
			string text;
			lock (Global.mInterClient.mItemDesp2)
			{
				// Rechecks the list bound and skips items whose type has no definition.
				if (EquipArr.Count <= i || !Global.mInterClient.mItemDesp2.ContainsKey(EquipArr[i].it.mTypeID))
				{
					continue;
				}
				text = "data/i/" + ToolsID2String.tran(Global.mInterClient.mItemDesp2[EquipArr[i].it.mTypeID].mIconID) + ImageFormat;
			}
			if (!(url == text))
			{
				continue;
			}
			Texture2D texture2D = new Texture2D(4, 4, Global.TextureFormatMode, false);
			byte[] array = Global.netload.LoadData(url, 1026);
			if (array != null)
			{
				texture2D = Global.byte2texture(array);
				if (texture2D != null)
				{
					Material material = new Material(Item_Shader);
					material.mainTexture = texture2D;
					EquipSpr component = EquipArr[i].GetComponent<EquipSpr>();
					component.TheTexture.material = material;
					string key;
					lock (Global.mInterClient.mItemDesp2)
					{
						key = ToolsID2String.tran(Global.mInterClient.mItemDesp2[component.it.mTypeID].mIconID);
					}
					ItemMat[key] = material;
				}
			}
		}
	}

	/// <summary>
	/// Fills slot coordinates for ceil(MaxEquipNum / column) full rows, e.g. 50 gives 5 rows and 55
	/// gives 6. Every touched row's occupancy is reset to -1, so callers must re-mark occupied
	/// slots afterwards.
	/// </summary>
	private void InitArr()
	{
		int num = 0;
		row = ((MaxEquipNum % column != 0) ? (MaxEquipNum / column + 1) : (MaxEquipNum / column));
		for (int i = 0; i < row; i++)
		{
			for (int j = 0; j < column; j++)
			{
				Equip2V3[num, 0] = -1f;
				// Each step is the cell size plus an 8-unit gap: slot 12 (row 1, column 2) is at x
				// -468 + 208 = -260, y 203.4 - 104 = 99.4.
				Equip2V3[num, 1] = equipPos.x + (float)j * (gridBGWidth + 8f);
				Equip2V3[num, 2] = equipPos.y - (float)i * (gridBGHeight + 8f);
				num++;
			}
		}
	}

	/// <summary>
	/// Destroys the previous background cells and creates MaxEquipNum new ones from EquipItemBg
	/// under ItemBgPanel at the coordinates from InitArr.
	/// </summary>
	private void Init()
	{
		int num = MaxEquipNum;
		int num2 = 0;
		int num3 = 0;
		for (int i = 0; i < EquipBgArr.Count; i++)
		{
			UnityEngine.Object.Destroy(EquipBgArr[i]);
		}
		EquipBgArr.Clear();
		// Cell collider side is (96 + 2) * 1.3 = 127.4, wider than the 98-unit sprite.
		float num4 = (gridBGWidth + 2f) * 1.3f;
		for (int j = 0; j < num; j++)
		{
			GameObject gameObject = null;
			gameObject = UnityEngine.Object.Instantiate(EquipItemBg) as GameObject;
			if (!(gameObject != null))
			{
				continue;
			}
			gameObject.GetComponent<UISprite>().atlas = Global.ItemAtlas;
			gameObject.transform.parent = ItemBgPanel.transform;
			gameObject.transform.localScale = Vector3.one;
			BoxCollider boxCollider = gameObject.GetComponent<Collider>() as BoxCollider;
			boxCollider.size = new Vector3(num4, num4, 0f);
			UISprite component = gameObject.GetComponent<UISprite>();
			component.width = (int)gridBGWidth + 2;
			component.height = (int)gridBGHeight + 2;
			gameObject.transform.localPosition = new Vector3(Equip2V3[j, 1], Equip2V3[j, 2], 0f);
			EquipBgArr.Add(gameObject);
			num2++;
			if (num2 >= column)
			{
				num3++;
				num2 = 0;
			}
		}
	}

	/// <summary>
	/// Rebuilds the whole grid from mItems: all shown sprites go back to the pool, coordinates and
	/// backgrounds are rebuilt, then each item in the mode's position range gets a sprite at slot
	/// mPosition - Offset.
	/// </summary>
	public void StartEquip()
	{
		if (!isInstantiation)
		{
			return;
		}
		int num = 0;
		Texture2D texture2D = new Texture2D(4, 4, Global.TextureFormatMode, false);
		for (int i = 0; i < EquipArr.Count; i++)
		{
			// Clearing the material keeps a pooled sprite from showing its previous icon.
			EquipArr[i].gameObject.SetActive(false);
			EquipArr[i].TheTexture.material = null;
			ItemPool.Add(EquipArr[i]);
		}
		EquipArr.Clear();
		InitArr();
		Init();
		// Holds the mItems lock for the whole pass so the collection is not changed
		// mid-enumeration by code that also locks it.
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			foreach (InterItem value in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				bool flag = false;
				InterItem it = value;
				switch (mMode)
				{
				case EquipMode.Equip:
				case EquipMode.Sell:
					// Same ranges as ChangeItem; items outside them, including negative
					// equipped-slot positions, are skipped.
					if (it.mPosition >= 0 && it.mPosition < 100)
					{
						flag = true;
					}
					break;
				case EquipMode.Depot:
					if (it.mPosition >= 1000 && it.mPosition < 2000)
					{
						flag = true;
					}
					break;
				case EquipMode.TreasureHuntDeport:
					if (it.mPosition >= 2000 && it.mPosition < 2100)
					{
						flag = true;
					}
					break;
				}
				if (!flag)
				{
					continue;
				}
				GameObject gameObject;
				if (ItemPool.Count != 0)
				{
					gameObject = ItemPool[0].gameObject;
					gameObject.SetActive(true);
					ItemPool.RemoveAt(0);
				}
				else
				{
					gameObject = UnityEngine.Object.Instantiate(Res_EquipSpr) as GameObject;
				}
				EquipSpr component = gameObject.GetComponent<EquipSpr>();
				EquipButton component2 = component.EquipBt;
				component2.ItemPanel = ItemPanel;
				gameObject.transform.parent = ItemPanel.transform;
				gameObject.transform.localScale = Vector3.one;
				BoxCollider boxCollider = gameObject.GetComponent<Collider>() as BoxCollider;
				boxCollider.size = new Vector3(103f, 103f, 0f);
				component._UiMsgReceive = _UIMsgReceive;
				component.it = it;
				component.mEquipTitle.atlas = mTitle.atlas;
				SetEquipPowerTitle(component);
				component.SetUpgradeCount(it.mUpgradeCount);
				lock (Global.mInterClient.mItemDesp2)
				{
					if (Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
					{
						string text = ToolsID2String.tran(Global.mInterClient.mItemDesp2[it.mTypeID].mIconID);
						string url = "data/i/" + text + ImageFormat;
						byte[] array = Global.netload.LoadData(url, 1026);
						if (array != null)
						{
							texture2D = Global.byte2texture(array);
							if (texture2D != null)
							{
								// Reuses the cached material for this icon id when present,
								// otherwise creates one with Item_Shader and caches it.
								if (ItemMat.ContainsKey(text))
								{
									component.TheTexture.material = ItemMat[text];
								}
								else
								{
									Material material = new Material(Item_Shader);
									material.mainTexture = texture2D;
									component.TheTexture.material = material;
									ItemMat[text] = material;
								}
								texture2D = null;
							}
							array = null;
						}
						SetItemEffect(component);
					}
				}
				// Count label shows only for stacks larger than 1.
				if (it.mZipNum > 1)
				{
					component.TheLabel.gameObject.SetActive(true);
					component.TheLabel.text = it.mZipNum.ToString();
					component.TheLabel.transform.localPosition = new Vector3(41f, -30f, -2f);
				}
				else
				{
					component.TheLabel.gameObject.SetActive(false);
				}
				gameObject.name = "Item" + num;
				component2.Target = this;
				// num equals EquipArr.Count before the Add below, so buttonNum and the occupancy
				// mark are this sprite's list index.
				component2.buttonNum = num;
				try
				{
					// If mPosition - Offset falls outside Equip2V3, the catch returns and the rest
					// of the items are not placed.
					gameObject.transform.localPosition = new Vector3(Equip2V3[it.mPosition - Offset, 1], Equip2V3[it.mPosition - Offset, 2], -4f);
					Equip2V3[it.mPosition - Offset, 0] = num;
				}
				catch
				{
					return;
				}
				component.it = it;
				// Bit 1 of mItemFlags marks a bound item, except type 19003, which instead gets
				// TransactionClick.
				if ((it.mItemFlags & 1) != 0 && it.mTypeID != 19003)
				{
					component.Binding = true;
				}
				else
				{
					component.Binding = false;
				}
				if (it.mTypeID == 19003)
				{
					component.EquipBt.TransactionClick = true;
				}
				component.mLockTitle.atlas = mTitle.atlas;
				component.SetEquipItemLockStatus(component.Binding);
				EquipArr.Add(component);
				num++;
			}
		}
	}

	/// <summary>
	/// Recomputes the comparison title on every shown sprite.
	/// </summary>
	public void ResetEquipPowerTitle()
	{
		for (int i = 0; i < EquipArr.Count; i++)
		{
			SetEquipPowerTitle(EquipArr[i]);
		}
	}

	/// <summary>
	/// Sets a sprite's title code. Hero equipment the character cannot use gets 2, usable hero
	/// equipment gets CheckItemPower's result, and anything else gets -1.
	/// </summary>
	public void SetEquipPowerTitle(EquipSpr equipSpr)
	{
		if (EquipUtil.IsHeroEquip(equipSpr.it.mTypeID))
		{
			InterItemDef interItemDef = Global.mInterClient.mItemDesp2[equipSpr.it.mTypeID];
			// Unusable when the required job is non-zero and differs, when level is too low and
			// reborn level does not exceed mNeedParam2, or when mNeedParam2 exceeds the reborn
			// level.
			if ((interItemDef.mNeedType != Global.mInterClient.mMainCharacter.mJob && interItemDef.mNeedType != 0) || (interItemDef.mNeedParam > Global.mInterClient.mMainCharacter.mLevel && Global.mInterClient.mMainCharacter.mRebornLevel <= interItemDef.mNeedParam2) || interItemDef.mNeedParam2 > Global.mInterClient.mMainCharacter.mRebornLevel)
			{
				equipSpr.EquipTitleInit(2);
				return;
			}
			if (InterItemDef.IsCloth(interItemDef.mTypeID))
			{
				// Cloth is also unusable when its mResourceID range does not suit the character's
				// gender value: 1..999 is rejected for 201, and 1000..1999 for 200.
				if (Global.mInterClient.mMainCharacter.mGender == 201)
				{
					if (interItemDef.mResourceID < 1000 && interItemDef.mResourceID != 0)
					{
						equipSpr.EquipTitleInit(2);
						return;
					}
				}
				else if (Global.mInterClient.mMainCharacter.mGender == 200 && interItemDef.mResourceID >= 1000 && interItemDef.mResourceID < 2000 && interItemDef.mResourceID != 0)
				{
					equipSpr.EquipTitleInit(2);
					return;
				}
			}
			equipSpr.EquipTitleInit(CheckItemPower(equipSpr.it));
		}
		else
		{
			equipSpr.EquipTitleInit(-1);
		}
	}

	/// <summary>
	/// Compares mComat_effectiveness with the item equipped in the matching negative slot. It
	/// returns 1 if the new item is higher or nothing is equipped, 3 if equal or the type has no
	/// slot, and 0 if lower.
	/// </summary>
	private int CheckItemPower(InterItem interItem)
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
			// Same slot mapping as GetItemDef, e.g. group 4 compares against slot -8.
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
		// Groups 5 and 6 have two slots. With both filled, beating either gives 1 and equalling
		// both gives 3. Traced through the lines below, an empty slot in either position gives 1.
		if (typeID / 10000 == 5 || typeID / 10000 == 6)
		{
			if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(num) && Global.mInterClient.mMainCharacter.mItems.ContainsKey(num2))
			{
				InterItem interItem2 = (InterItem)Global.mInterClient.mMainCharacter.mItems[num];
				InterItem interItem3 = (InterItem)Global.mInterClient.mMainCharacter.mItems[num2];
				if (interItem.mComat_effectiveness > interItem2.mComat_effectiveness || interItem.mComat_effectiveness > interItem3.mComat_effectiveness)
				{
					return 1;
				}
				if (interItem.mComat_effectiveness == interItem2.mComat_effectiveness && interItem.mComat_effectiveness == interItem3.mComat_effectiveness)
				{
					return 3;
				}
				return 0;
			}
			if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(num2))
			{
				num = num2;
			}
			if (num != 0)
			{
				if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(num))
				{
					InterItem interItem4 = (InterItem)Global.mInterClient.mMainCharacter.mItems[num];
					if (interItem.mComat_effectiveness > interItem4.mComat_effectiveness)
					{
						return 1;
					}
					if (interItem.mComat_effectiveness == interItem4.mComat_effectiveness)
					{
						return 3;
					}
					return 0;
				}
				return 1;
			}
			return 3;
		}
		if (num != 0)
		{
			if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(num))
			{
				InterItem interItem5 = (InterItem)Global.mInterClient.mMainCharacter.mItems[num];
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
			return 1;
		}
		return 3;
	}

	/// <summary>
	/// Refreshes the sprite for mItems position Pos. Any sprite showing Pos is pooled, a new one is
	/// placed if Pos is still in this mode's range, and then the grid is renumbered and the filter
	/// reapplied.
	/// </summary>
	public void ChangeItem(int Pos)
	{
		bool flag = false;
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			bool flag2 = false;
			int num = 0;
			InterItem interItem = new InterItem();
			Texture2D texture2D = new Texture2D(4, 4, Global.TextureFormatMode, false);
			foreach (InterItem value in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				interItem = value;
				flag = false;
				switch (mMode)
				{
				case EquipMode.Equip:
				case EquipMode.Sell:
					if (interItem.mPosition >= 0 && interItem.mPosition < 100)
					{
						flag = true;
					}
					break;
				case EquipMode.Depot:
					if (interItem.mPosition >= 1000 && interItem.mPosition < 2000)
					{
						flag = true;
					}
					break;
				case EquipMode.TreasureHuntDeport:
					if (interItem.mPosition >= 2000 && interItem.mPosition < 2100)
					{
						flag = true;
					}
					break;
				}
				// num counts in-range items up to and including the one at Pos, in dictionary
				// order; it only names the sprite provisionally.
				if (flag)
				{
					num++;
					if (interItem != null && interItem.mPosition == Pos)
					{
						flag2 = true;
						break;
					}
				}
			}
			for (int i = 0; i < EquipArr.Count; i++)
			{
				// Pooling clears the slot's occupancy mark so DragHandler treats it as free.
				if (EquipArr[i].it.mPosition == Pos)
				{
					EquipArr[i].gameObject.SetActive(false);
					Equip2V3[Pos - Offset, 0] = -1f;
					EquipArr[i].TheTexture.material = null;
					ItemPool.Add(EquipArr[i]);
					EquipArr.RemoveAt(i);
				}
			}
			if (flag2)
			{
				GameObject gameObject;
				if (ItemPool.Count != 0)
				{
					gameObject = ItemPool[0].gameObject;
					gameObject.SetActive(true);
					ItemPool.RemoveAt(0);
				}
				else
				{
					gameObject = UnityEngine.Object.Instantiate(Res_EquipSpr) as GameObject;
				}
				EquipButton component = gameObject.GetComponent<EquipButton>();
				component.ItemPanel = ItemPanel;
				gameObject.transform.parent = ItemPanel.transform;
				gameObject.transform.localScale = Vector3.one;
				BoxCollider boxCollider = gameObject.GetComponent<Collider>() as BoxCollider;
				boxCollider.size = new Vector3(103f, 103f, 0f);
				EquipSpr component2 = gameObject.GetComponent<EquipSpr>();
				component2._UiMsgReceive = _UIMsgReceive;
				component2.it = interItem;
				component2.mEquipTitle.atlas = mTitle.atlas;
				SetEquipPowerTitle(component2);
				component2.SetUpgradeCount(interItem.mUpgradeCount);
				if (interItem.mZipNum > 1)
				{
					component2.TheLabel.gameObject.SetActive(true);
					component2.TheLabel.text = interItem.mZipNum.ToString();
					component2.TheLabel.transform.localPosition = new Vector3(41f, -30f, -2f);
				}
				else
				{
					component2.TheLabel.gameObject.SetActive(false);
				}
				lock (Global.mInterClient.mItemDesp2)
				{
					if (Global.mInterClient.mItemDesp2.ContainsKey(interItem.mTypeID))
					{
						string text = ToolsID2String.tran(Global.mInterClient.mItemDesp2[interItem.mTypeID].mIconID);
						string url = "data/i/" + text + ImageFormat;
						byte[] array = Global.netload.LoadData(url, 1026);
						if (array != null)
						{
							texture2D = Global.byte2texture(array);
							if (texture2D != null)
							{
								if (ItemMat.ContainsKey(text))
								{
									component2.TheTexture.material = ItemMat[text];
								}
								else
								{
									Material material = new Material(Item_Shader);
									material.mainTexture = texture2D;
									component2.TheTexture.material = material;
									ItemMat[text] = material;
								}
								texture2D = null;
							}
							array = null;
						}
						SetItemEffect(component2);
					}
				}
				gameObject.name = "Item" + num.ToString();
				component.Target = this;
				component.buttonNum = num;
				gameObject.transform.localPosition = new Vector3(Equip2V3[interItem.mPosition - Offset, 1], Equip2V3[interItem.mPosition - Offset, 2], -4f);
				// Binding here comes from bit 1 of mItemFlags alone.
				if ((interItem.mItemFlags & 1) != 0)
				{
					component2.Binding = true;
				}
				else
				{
					component2.Binding = false;
				}
				component2.mLockTitle.atlas = mTitle.atlas;
				component2.SetEquipItemLockStatus(component2.Binding);
				Equip2V3[interItem.mPosition - Offset, 0] = num;
				EquipArr.Add(component2);
			}
		}
		// Resets coordinates and occupancy, then the loop renumbers every sprite by its list
		// index, overwriting the provisional num values so buttonNum and Equip2V3 column 0 match
		// EquipArr again.
		InitArr();
		for (int j = 0; j < EquipArr.Count; j++)
		{
			EquipArr[j].EquipBt.buttonNum = j;
			EquipArr[j].gameObject.name = "Item" + j.ToString();
			Equip2V3[EquipArr[j].it.mPosition - Offset, 0] = j;
			EquipArr[j].gameObject.transform.localPosition = new Vector3(Equip2V3[EquipArr[j].it.mPosition - Offset, 1], Equip2V3[EquipArr[j].it.mPosition - Offset, 2], -4f);
		}
		ItemPosHander();
	}

	/// <summary>
	/// Starts rotary shortcut selection and raises the gray backdrop in front (z -160) to block
	/// other clicks.
	/// </summary>
	public void TryShortcutSelect(int ItemID, int Position)
	{
		_UIMsgReceive.Rotary.ShowButtonSelect(ItemID, 0, Position);
		mGrayBg.SetActive(true);
		mGrayBg.transform.localPosition = new Vector3(0f, 0f, -160f);
	}

	/// <summary>
	/// Confirms the rotary selection and hides the backdrop.
	/// </summary>
	public void enterEquipSelect()
	{
		_UIMsgReceive.Rotary.EnterButtonSelect();
		mGrayBg.SetActive(false);
		mGrayBg.transform.localPosition = new Vector3(0f - _UIMsgReceive.Windows_BG.transform.localPosition.x, _UIMsgReceive.Windows_BG.transform.localPosition.y, -160f);
	}

	/// <summary>
	/// Handles the end of a drag. _arr[0] is the EquipArr index; _arr[1] and _arr[2] are the x and
	/// y movement, subtracted from the position to return the sprite home. A drop outside the LT–RD
	/// area takes the drop-out path; otherwise the movement is rounded to whole cells and the item
	/// moves there if that slot is free.
	/// </summary>
	public void DragHandler(float[] _arr, bool isEnter, RotaryButton rotary)
	{
		int index = (int)_arr[0];
		float count = Mathf.Abs(_arr[1]);
		float count2 = Mathf.Abs(_arr[2]);
		float num = _arr[3];
		bool flag = false;
		Vector3 vector = EquipArr[index].transform.localPosition + new Vector3(0f, 0f, -1f);
		// The y bounds are shifted by ItemPanel's local y because the sprite's position is local
		// to that panel.
		if (!(vector.x >= LT.localPosition.x) || !(vector.x <= RD.localPosition.x) || !(vector.y <= LT.transform.localPosition.y - ItemPanel.transform.localPosition.y) || !(vector.y >= RD.transform.localPosition.y - ItemPanel.transform.localPosition.y))
		{
			EquipSpr equipSpr = EquipArr[index];
			// Consumables are first offered to the rotary controls. If checkTrans refuses, unbound
			// items open the discard confirmation and bound items raise an alert.
			if (InterItemDef.IsDissipative(equipSpr.it.mTypeID))
			{
				flag = _RotaryContrillers.checkTrans(equipSpr.transform.position, equipSpr.it.mTypeID, 1027, equipSpr.it.mPosition);
			}
			if (!flag)
			{
				if (!equipSpr.Binding)
				{
					DiscardItem = EquipArr[index].it;
					DiscardPanel.SetActive(true);
					for (int i = 0; i < EquipArr.Count; i++)
					{
						EquipArr[i].gameObject.GetComponent<Collider>().enabled = false;
					}
					ready_Discard = true;
				}
				else
				{
					Global.Alert("亲，绑定物品不能丢弃哦！");
				}
			}
			Vector3 vector2 = vector - new Vector3(_arr[1], _arr[2], 0f);
			EquipArr[index].transform.localPosition = vector2;
			return;
		}
		// Cells moved are 0 below half a cell (48 units), else (|d| - 48) / 96 + 1 truncated. 150
		// units gives 2, 40 gives 0.
		int num2 = (int)((count - gridBGWidth / 2f) / gridBGWidth + 1f);
		num2 = ((count < gridBGWidth / 2f) ? 0 : num2);
		num2 = ((_arr[1] < 0f) ? (-num2) : num2);
		int num3 = (int)((count2 - gridBGWidth / 2f) / gridBGWidth + 1f);
		num3 = ((count2 < gridBGWidth / 2f) ? 0 : num3);
		// Negative y movement means down the screen, so it yields a positive row step, since rows
		// grow downward.
		num3 = ((_arr[2] < 0f) ? num3 : (-num3));
		for (int j = 0; j < MaxEquipNum; j++)
		{
			// Target slot is source slot + rows*10 + columns. From slot 3, moving 150 right and
			// 110 down gives 3 + 10 + 2 = 15.
			int num4 = num3 * column + j + num2;
			// Off-grid targets, or any filter other than ALLItem, animate the sprite back to its
			// slot over 0.2 seconds.
			if (num4 > Equip2V3.GetLength(0) || num4 >= MaxEquipNum || ShowStat != 0)
			{
				Vector3 vector3 = vector - new Vector3(_arr[1], _arr[2], 0f);
				iTween.MoveTo(EquipArr[index].gameObject, iTween.Hash("position", vector3, "time", 0.2f, "EaseType", iTween.EaseType.linear, "islocal", true));
				break;
			}
			if (Equip2V3[j, 0] == (float)index)
			{
				// Negative or occupied targets also snap back; otherwise the sprite moves, the
				// server gets the exchange to target + Offset, and the occupancy marks swap.
				if (num4 < 0 || Equip2V3[num4, 0] != -1f)
				{
					Vector3 vector4 = vector - new Vector3(_arr[1], _arr[2], 0f);
					iTween.MoveTo(EquipArr[index].gameObject, iTween.Hash("position", vector4, "time", 0.2f, "EaseType", iTween.EaseType.linear, "islocal", true));
					break;
				}
				EquipArr[index].transform.localPosition = new Vector3(Equip2V3[num4, 1], Equip2V3[num4, 2], -4f);
				EquipSpr component = EquipArr[index].GetComponent<EquipSpr>();
				Global.mInterClient.ItemPositionExchange(component.it.mPosition, num4 + Offset);
				Equip2V3[num4, 0] = index;
				Equip2V3[j, 0] = -1f;
				break;
			}
		}
	}

	/// <summary>
	/// When the drop point lies within EquipBg's scale rectangle around this panel, requests moving
	/// pos to the first slot whose occupancy is -1. If none is empty, slot 0 is used.
	/// </summary>
	public void CheckPos(float x, float y, int id, int pos)
	{
		float x2 = EquipBg.transform.localScale.x;
		float y2 = EquipBg.transform.localScale.y;
		if (!(x < base.transform.localPosition.x + x2 / 2f) || !(x > base.transform.localPosition.x - x2 / 2f) || !(y < base.transform.localPosition.y + y2 / 2f) || !(y > base.transform.localPosition.y - y2 / 2f))
		{
			return;
		}
		int num = 0;
		for (int i = 0; i < Equip2V3.GetLength(0); i++)
		{
			if (Equip2V3[i, 0] == -1f)
			{
				num = i;
				break;
			}
		}
		Global.mInterClient.ItemPositionExchange(pos, num);
	}

	/// <summary>
	/// Shows every sprite again with its full stack count.
	/// </summary>
	public void SellRep()
	{
		for (int i = 0; i < EquipArr.Count; i++)
		{
			EquipArr[i].gameObject.SetActive(true);
			EquipArr[i].TheLabel.text = EquipArr[i].it.mZipNum.ToString();
		}
	}

	public void SellRepItem(int Pos)
	{
		for (int i = 0; i < EquipArr.Count; i++)
		{
			if (EquipArr[i].it.mPosition == Pos)
			{
				EquipArr[i].gameObject.SetActive(true);
				EquipArr[i].TheLabel.text = EquipArr[i].it.mZipNum.ToString();
				break;
			}
		}
	}

	/// <summary>
	/// Shows what is left after Num units are put up for sale: stack 5 with Num 2 shows 3, and Num
	/// at or above the stack hides the sprite.
	/// </summary>
	public void SellSetObj(int Pos, int Num)
	{
		for (int i = 0; i < EquipArr.Count; i++)
		{
			if (EquipArr[i].it.mPosition == Pos)
			{
				if (Num < EquipArr[i].it.mZipNum)
				{
					EquipArr[i].TheLabel.text = (EquipArr[i].it.mZipNum - Num).ToString();
				}
				else
				{
					EquipArr[i].gameObject.SetActive(false);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Applies ShowStat. EquipReady is rebuilt from the matching sprites, the others are hidden,
	/// and the matches are positioned.
	/// </summary>
	private void ItemPosHander()
	{
		EquipReady.Clear();
		// Resets occupancy before the shown sprites re-mark their slots below.
		InitArr();
		switch (ShowStat)
		{
		case EquipShowStat.ALLItem:
			for (int n = 0; n < EquipArr.Count; n++)
			{
				EquipArr[n].gameObject.SetActive(true);
				EquipReady[n] = EquipArr[n];
			}
			break;
		case EquipShowStat.Equip:
			for (int l = 0; l < EquipArr.Count; l++)
			{
				if (InterItemDef.IsEquipment(EquipArr[l].it.mTypeID))
				{
					EquipArr[l].gameObject.SetActive(true);
					EquipReady[l] = EquipArr[l];
				}
				else
				{
					EquipArr[l].gameObject.SetActive(false);
				}
			}
			break;
		case EquipShowStat.Drug:
			for (int m = 0; m < EquipArr.Count; m++)
			{
				if (InterItemDef.IsDrug(EquipArr[m].it.mTypeID))
				{
					EquipArr[m].gameObject.SetActive(true);
					EquipReady[m] = EquipArr[m];
				}
				else
				{
					EquipArr[m].gameObject.SetActive(false);
				}
			}
			break;
		case EquipShowStat.Other:
			for (int k = 0; k < EquipArr.Count; k++)
			{
				if (!InterItemDef.IsEquipment(EquipArr[k].it.mTypeID) && !InterItemDef.IsDrug(EquipArr[k].it.mTypeID))
				{
					EquipArr[k].gameObject.SetActive(true);
					EquipReady[k] = EquipArr[k];
				}
				else
				{
					EquipArr[k].gameObject.SetActive(false);
				}
			}
			break;
		}
		int num = 0;
		// Only EquipArr indices below MaxEquipNum are positioned.
		for (int j = 0; j < MaxEquipNum; j++)
		{
			if (!EquipReady.ContainsKey(j))
			{
				continue;
			}
			// With no filter, each item keeps the slot given by its own position.
			if (ShowStat == EquipShowStat.ALLItem)
			{
				EquipReady[j].transform.localPosition = new Vector3(Equip2V3[EquipReady[j].it.mPosition - Offset, 1], Equip2V3[EquipReady[j].it.mPosition - Offset, 2], -4f);
				Equip2V3[EquipReady[j].it.mPosition - Offset, 0] = num;
				EquipReady[j].EquipBt.buttonNum = j;
				num++;
				continue;
			}
			// With a filter, items are packed from slot 0 in position order: the slot is the count
			// of shown items with a smaller mPosition. Positions 4, 9 and 17 land in slots 0, 1
			// and 2, and the slot number itself is stored as the occupancy mark.
			foreach (EquipSpr value in EquipReady.Values)
			{
				if (EquipReady[j].it.mPosition > value.it.mPosition)
				{
					num++;
				}
			}
			EquipReady[j].transform.localPosition = new Vector3(Equip2V3[num, 1], Equip2V3[num, 2], -4f);
			Equip2V3[num, 0] = num;
			EquipReady[j].EquipBt.buttonNum = j;
			num = 0;
		}
	}

	/// <summary>
	/// Maps item quality 1–5 to an effect color name, each gated by its DisplayMap flag. With the
	/// flag off the effect stays on with an empty color; other qualities turn it off.
	/// </summary>
	private void SetItemEffect(EquipSpr espr)
	{
		espr.OpenEffect = true;
		switch (Global.mInterClient.mItemDesp2[espr.it.mTypeID].mQuality)
		{
		case 1:
			if (DisplayMap.mBlueEffectFlag)
			{
				espr.EffectColor = "Blue";
			}
			else
			{
				espr.EffectColor = string.Empty;
			}
			break;
		case 2:
			if (DisplayMap.mPurpleEffectFlag)
			{
				espr.EffectColor = "Purple";
			}
			else
			{
				espr.EffectColor = string.Empty;
			}
			break;
		case 3:
			if (DisplayMap.mGoldenEffectFlag)
			{
				espr.EffectColor = "Yellow";
			}
			else
			{
				espr.EffectColor = string.Empty;
			}
			break;
		case 4:
			if (DisplayMap.mOrangeEffectFlag)
			{
				espr.EffectColor = "Orange";
			}
			else
			{
				espr.EffectColor = string.Empty;
			}
			break;
		case 5:
			if (DisplayMap.mRedEffectFlag)
			{
				espr.EffectColor = "Red";
			}
			else
			{
				espr.EffectColor = string.Empty;
			}
			break;
		default:
			espr.OpenEffect = false;
			break;
		}
	}

	/// <summary>
	/// Unit price is mPrice / 3. Equipment with mDuraMax &gt; 0 is scaled by durability, e.g. price
	/// 300 at 50/100 durability gives 100 * 50 / 100 = 50, so 3 units show 150.
	/// </summary>
	private void SellPriceHander()
	{
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		SellPrice.text = string.Empty;
		lock (Global.mInterClient.mItemDesp2)
		{
			InterItemDef interItemDef = Global.mInterClient.mItemDesp2[SellTarget.it.mTypeID];
			num3 = interItemDef.mPrice / 3;
			if (InterItemDef.IsEquipment(SellTarget.it.mTypeID) && SellTarget.it.mDuraMax > 0)
			{
				num3 = interItemDef.mPrice / 3 * SellTarget.it.mDuration / SellTarget.it.mDuraMax;
			}
			// Never below 1 per unit.
			if (num3 <= 0)
			{
				num3 = 1;
			}
			// Bound items add to the bound total, which shows with the LockCoinPrice icon instead
			// of plain coins.
			if ((SellTarget.it.mItemFlags & 1) != 0)
			{
				num2 += num3 * SellNum;
			}
			else
			{
				num += num3 * SellNum;
			}
			if (num > 0)
			{
				SellPrice.text += num.ToString();
				LockCoinPrice.gameObject.SetActive(false);
			}
			else if (num2 > 0)
			{
				SellPrice.text += num2.ToString();
				LockCoinPrice.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Asks the server to sort the mode's container (2 bag, 1 depot, 3 treasure depot) and restarts
	/// the button's slider animation. Ignored while a discard or destroy confirmation is open.
	/// </summary>
	public void arrange()
	{
		if (ready_Discard)
		{
			return;
		}
		int num = 2;
		switch (mMode)
		{
		case EquipMode.Equip:
		case EquipMode.Sell:
			num = 2;
			break;
		case EquipMode.Depot:
			num = 1;
			break;
		case EquipMode.TreasureHuntDeport:
			num = 3;
			break;
		}
		Global.mInterClient.SortItem(num);
		mSliderShower.Restart();
	}

	/// <summary>
	/// Bound items cannot be dropped. Otherwise the item is remembered and the confirmation opens
	/// with item colliders off so the grid cannot be clicked meanwhile.
	/// </summary>
	public void Discard_Click()
	{
		if (!TargetObj.Binding)
		{
			DiscardItem = TargetObj.it;
			DiscardPanel.SetActive(true);
			for (int i = 0; i < EquipArr.Count; i++)
			{
				EquipArr[i].gameObject.GetComponent<Collider>().enabled = false;
			}
			ready_Discard = true;
		}
		else
		{
			Global.Alert("亲，绑定物品不能丢弃哦！");
		}
	}

	/// <summary>
	/// Confirmation handler: drops the remembered item, then restores colliders and clears
	/// ready_Discard.
	/// </summary>
	public void enterDiscard()
	{
		if (DiscardItem != null)
		{
			Global.mInterClient.DropItem(DiscardItem.mPosition, DiscardItem.mTypeID);
		}
		CloseDiscardPanel();
	}

	public void CloseDiscardPanel()
	{
		DiscardPanel.SetActive(false);
		for (int i = 0; i < EquipArr.Count; i++)
		{
			EquipArr[i].gameObject.GetComponent<Collider>().enabled = true;
		}
		ready_Discard = false;
	}
	
	/// <summary>
	/// Sends the item link "##&lt;position&gt;,&lt;name&gt;##" to the UI as message 3075.
	/// </summary>
	public void Show_Click()
	{
		lock (Global.mInterClient.mItemDesp2)
		{
			if (Global.mInterClient.mItemDesp2.ContainsKey(TargetObj.it.mTypeID))
			{
				InterItemDef interItemDef = Global.mInterClient.mItemDesp2[TargetObj.it.mTypeID];
				Msgparam _Msg = new Msgparam();
				_Msg.msgType = 3075;
				_Msg.param = "##" + TargetObj.it.mPosition + "," + interItemDef.mName + "##";
				_UIMsgReceive.uiToui(_Msg);
			}
		}
	}

	public void Streng_Click()
	{
	}

	/// <summary>
	/// Posts message 5890 through Global.mUIReceive.
	/// </summary>
	public void reloads()
	{
		Msgparam _Msg = new Msgparam();
		_Msg.msgType = 5890;
		Global.mUIReceive.SendMessage("uiToui", _Msg);
	}

	/// <summary>
	/// Opens the destroy confirmation for TargetObj, locking the grid the same way as discard.
	/// </summary>
	public void Destroy_Click()
	{
		DestroyPanel.SetActive(true);
		for (int i = 0; i < EquipArr.Count; i++)
		{
			EquipArr[i].gameObject.GetComponent<Collider>().enabled = false;
		}
		ready_Discard = true;
	}

	public void enterDestroy()
	{
		Global.mInterClient.DestoryItem(TargetObj.it.mPosition, TargetObj.it.mTypeID);
		CloseDestroyPanel();
	}

	public void CloseDestroyPanel()
	{
		DestroyPanel.SetActive(false);
		for (int i = 0; i < EquipArr.Count; i++)
		{
			EquipArr[i].gameObject.GetComponent<Collider>().enabled = true;
		}
		ready_Discard = false;
	}

	/// <summary>
	/// Opens the depot through UI message 4353 when VIP time remains or showPutToDepot is set,
	/// otherwise shows the purchase tip.
	/// </summary>
	public void VIP_openDepot()
	{
		if (UIMsgReceive.VIPTIME > 0 || showPutToDepot)
		{
			Msgparam _Msg = new Msgparam();
			_Msg.msgType = 4353;
			Global.mUIReceive.SendMessage("uiToui", _Msg);
		}
		else
		{
			DepotTipPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Requests the purchase only with at least 360 mVCoin; otherwise swaps the buy panel for the
	/// shortfall tip.
	/// </summary>
	public void BuyVip()
	{
		if (Global.mInterClient.mMainCharacter.mVCoin >= 360)
		{
			Global.mInterClient.ReqToBuyVip(0);
			CloseDepotTip();
		}
		else
		{
			DepotBuyPanel.SetActive(false);
			DepotBuyTip.SetActive(true);
		}
	}

	/// <summary>
	/// Restores the tip panels to their default state for the next opening.
	/// </summary>
	public void CloseDepotTip()
	{
		DepotTipPanel.SetActive(false);
		DepotBuyPanel.SetActive(true);
		DepotBuyTip.SetActive(false);
	}

	public void openPortableShop()
	{
		Msgparam _Msg = new Msgparam();
		_Msg.msgType = 16128;
		Global.mUIReceive.SendMessage("uiToui", _Msg);
	}

	/// <summary>
	/// Stacks above one first run mItemTipPanel.Tip_Click. Subtypes 1, 2, 4, 5, 7 and 8 play sound
	/// 1003, then one unit is used.
	/// </summary>
	public void Use_Click()
	{
		if (TargetObj.it.mZipNum > 1)
		{
			mItemTipPanel.Tip_Click();
		}
		if (TargetObj.it.mSubType == 1 || TargetObj.it.mSubType == 2 || TargetObj.it.mSubType == 4 || TargetObj.it.mSubType == 5 || TargetObj.it.mSubType == 7 || TargetObj.it.mSubType == 8)
		{
			_UIMsgReceive._UseItemSound.PlaySound(1003);
		}
		Global.mInterClient.BagUseItem(TargetObj.it.mPosition, TargetObj.it.mTypeID, 1);
	}

	/// <summary>
	/// Opens a quantity picker capped at the stack size; OnOneKeyUseCallBack uses the chosen
	/// number.
	/// </summary>
	private void OneKeyUse_Click()
	{
		if (TargetObj.it.mSubType == 1 || TargetObj.it.mSubType == 2 || TargetObj.it.mSubType == 4 || TargetObj.it.mSubType == 5 || TargetObj.it.mSubType == 7 || TargetObj.it.mSubType == 8)
		{
			_UIMsgReceive._UseItemSound.PlaySound(1003);
		}
		SelectNumberPanel.Create(objResource, "选择数量", TargetObj.it.mTypeID, TargetObj.it.mZipNum, nowEquipSpr.TheTexture.material, nowEquipSpr.EffectColor, otherPanelTran, OnOneKeyUseCallBack);
	}

	private void OnOneKeyUseCallBack(int number)
	{
		Global.mInterClient.BagUseItem(TargetObj.it.mPosition, TargetObj.it.mTypeID, number);
	}

	/// <summary>
	/// Moves TargetObj into the first free depot position from 1000 up to 1047 + mDepotSlotAdd,
	/// e.g. 1000..1057 with 10 added slots, or alerts when none is free.
	/// </summary>
	public void PutToDepot()
	{
		int num = -1;
		int num2 = 1048 + Global.mInterClient.mMainCharacter.mDepotSlotAdd;
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			for (int i = 1000; i < num2; i++)
			{
				if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
				{
					num = i;
					break;
				}
			}
		}
		if (num == -1)
		{
			Global.Alert("仓库已满,无法存入");
		}
		else
		{
			Global.mInterClient.ItemPositionExchange(TargetObj.it.mPosition, num);
		}
	}

	/// <summary>
	/// Stacks below 3 can only split off 1, so the request is sent at once; larger stacks open the
	/// split panel starting at 1.
	/// </summary>
	public void Divide_Click()
	{
		if (DivideTarget.it.mZipNum < 3)
		{
			Global.mInterClient.DivideItem(DivideTarget.it.mPosition, 1);
			return;
		}
		DivideSlider.sliderValue = 1f / (float)DivideTarget.it.mZipNum;
		DivideNum = 1;
		DivideNumLabel.text = DivideNum.ToString();
		DividePanel.SetActive(true);
	}

	/// <summary>
	/// Slider is set to n / (mZipNum - 1), so Update's rounding returns the same n. For a stack of
	/// 5, n = 2 gives 0.5.
	/// </summary>
	public void AddDivideNum()
	{
		if (DivideNum != DivideTarget.it.mZipNum - 1)
		{
			DivideNum++;
			DivideSlider.sliderValue = (float)DivideNum / (float)(DivideTarget.it.mZipNum - 1);
		}
	}

	public void CutDivideNum()
	{
		if (DivideNum != 1)
		{
			DivideNum--;
			DivideSlider.sliderValue = (float)DivideNum / (float)(DivideTarget.it.mZipNum - 1);
		}
	}

	/// <summary>
	/// Sends the split with the amount last computed in Update or set by the buttons.
	/// </summary>
	public void enterDivide()
	{
		Global.mInterClient.DivideItem(DivideTarget.it.mPosition, DivideNum);
		CloseDivide();
	}

	public void CloseDivide()
	{
		DividePanel.SetActive(false);
		DivideSlider.sliderValue = 0f;
		DivideTexture.material = null;
		DivideNum = 0;
	}

	public void FreshVcoin()
	{
		Global.mInterClient.FreshVcoin();
	}

	public void Shortcut_Click()
	{
		TryShortcutSelect(TargetObj.it.mTypeID, TargetObj.it.mPosition);
	}

	public void Open_Equip()
	{
		Msgparam _Msg = new Msgparam();
		_Msg.msgType = 1024;
		_UIMsgReceive.uiToui(_Msg);
	}

	/// <summary>
	/// Refreshes the backgrounds after a capacity change; Init destroys and recreates all cells
	/// from the current MaxEquipNum.
	/// </summary>
	public void UpLvDepotHander()
	{
		InitArr();
		if (EquipBgArr.Count > 0)
		{
			GameObject obj = EquipBgArr[EquipBgArr.Count - 1];
			EquipBgArr.RemoveAt(EquipBgArr.Count - 1);
			UnityEngine.Object.Destroy(obj);
		}
		Init();
	}

	/// <summary>
	/// Moves TargetObj to the first free bag position in 0..49, or alerts when the bag is full.
	/// </summary>
	public void PutToEquip()
	{
		int num = -1;
		int num2 = 50;
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			for (int i = 0; i < num2; i++)
			{
				if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
				{
					num = i;
					break;
				}
			}
		}
		if (num == -1)
		{
			Global.Alert("背包已满,无法取出");
		}
		else
		{
			Global.mInterClient.ItemPositionExchange(TargetObj.it.mPosition, num);
		}
	}

	/// <summary>
	/// Opens the depot-upgrade panel with a default count of 1; Update derives the price from this
	/// label.
	/// </summary>
	public void UpLvDepot()
	{
		UpLvNum.text = "1";
		UpLvDepotPanel.SetActive(true);
	}

	/// <summary>
	/// Requests mUpLvNum slots as last parsed by Update, unless 999 or more background cells
	/// already exist.
	/// </summary>
	public void SureButton_Click()
	{
		if (EquipBgArr.Count < 999)
		{
			Global.mInterClient.AddDepotSlot(mUpLvNum);
		}
		UpLvDepotPanel.SetActive(false);
		ClickSound();
	}

	public void CancleButton_Click()
	{
		UpLvDepotPanel.SetActive(false);
		ClickSound();
	}

	public void GetBonusItem()
	{
		Global.mInterClient.GetFromTreasuresDepot(0);
	}

	/// <summary>
	/// Asks the server to recover equipment only when the treasure depot holds at least one item.
	/// </summary>
	public void RecoverItem()
	{
		if (CheckPos() > 0)
		{
			Global.mInterClient.RecoverEquipmentFromTreasuresDepot();
		}
		else
		{
			Global.Alert("宝藏仓库内空无一物");
		}
	}

	public void JiFenDuiHuan()
	{
		Global.mInterClient.VcoinShopList(0, 2);
	}

	/// <summary>
	/// Counts the items in treasure-depot positions 2000..2099.
	/// </summary>
	private int CheckPos()
	{
		int num = 0;
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			for (int i = 2000; i < 2100; i++)
			{
				if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
				{
					num++;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Ignores everything after '?' and needs at least three '_' parts: the second becomes
	/// functionname, the third equipnum, and the first goes into the confirm text. "A_B_3" gives
	/// functionname "B" and equipnum 3.
	/// </summary>
	public void InitWindows(string msg)
	{
		msg = msg.Split('?')[0];
		if (msg.Contains("_") && msg.Split('_').Length > 2)
		{
			functionname = msg.Split('_')[1];
			int.TryParse(msg.Split('_')[2], out equipnum);
			string msg2 = "宝藏回收_" + msg.Split('_')[0];
			_UIMsgReceive.confirmWindow.Init(msg2, firstalert, null, false);
		}
	}

	/// <summary>
	/// On confirm, a positive equipnum asks for a second confirmation (and resets the count);
	/// otherwise the request is sent with functionname at once.
	/// </summary>
	public void firstalert(bool result)
	{
		Global.OpenCloseSound();
		if (result)
		{
			if (equipnum > 0)
			{
				string msg = "宝藏仓库内有[fffa00]金色或以上装备[-]，是否继续兑换？";
				_UIMsgReceive.confirmWindow.Init(msg, secondalert, null, false);
				equipnum = 0;
			}
			else
			{
				Global.mInterClient.IconTalk("TreasureDig", string.Empty, functionname);
				functionname = string.Empty;
				_UIMsgReceive.confirmWindow.PressCancle();
			}
		}
	}

	/// <summary>
	/// Second confirmation: sends the stored request and clears functionname.
	/// </summary>
	public void secondalert(bool result)
	{
		Global.OpenCloseSound();
		if (result)
		{
			Global.mInterClient.IconTalk("TreasureDig", string.Empty, functionname);
			functionname = string.Empty;
			_UIMsgReceive.confirmWindow.PressCancle();
		}
	}

	/// <summary>
	/// These three send PlayerTalk with mSeed and their own method name as the command.
	/// </summary>
	public void TrDptEqptRcylA()
	{
		Global.mInterClient.PlayerTalk(mSeed, "TrDptEqptRcylA");
	}

	public void TrDptEqptRcylB()
	{
		Global.mInterClient.PlayerTalk(mSeed, "TrDptEqptRcylB");
	}

	public void TrDptEqptRcylC()
	{
		Global.mInterClient.PlayerTalk(mSeed, "TrDptEqptRcylC");
	}

	/// <summary>
	/// Starts the sell slider at one unit; Update then keeps SellNum in step with the slider.
	/// </summary>
	public void AddSellPanel()
	{
		SellSlider.sliderValue = 1f / (float)SellTarget.it.mZipNum;
		SellNum = 1;
		SellPanel.SetActive(true);
	}

	/// <summary>
	/// Keeps SellNum within 1..mZipNum and moves the slider to n / mZipNum so Update's rounding
	/// agrees.
	/// </summary>
	public void AddSellNum()
	{
		if (SellNum != SellTarget.it.mZipNum)
		{
			SellNum++;
			SellSlider.sliderValue = (float)SellNum / (float)SellTarget.it.mZipNum;
		}
	}

	public void CutSellNum()
	{
		if (SellNum != 1)
		{
			SellNum--;
			SellSlider.sliderValue = (float)SellNum / (float)SellTarget.it.mZipNum;
		}
	}

	/// <summary>
	/// Sends one NPCSell request per unit, SellNum requests in total.
	/// </summary>
	public void Sell_Click()
	{
		if (SellTarget != null && SellTarget.it != null)
		{
			for (int i = 0; i < SellNum; i++)
			{
				Global.mInterClient.NPCSell(NpcID, SellTarget.it.mPosition, SellTarget.it.mTypeID);
			}
		}
		CloseSellPanel();
	}

	public void CloseSellPanel()
	{
		SellPanel.SetActive(false);
		SellSlider.sliderValue = 0f;
		SellNum = 0;
	}

	/// <summary>
	/// Posts UI message 12288 with this panel's game object as the parameter.
	/// </summary>
	public void OtherClick()
	{
		Msgparam _Msg = new Msgparam();
		_Msg.msgType = 12288;
		_Msg.param = base.gameObject;
		Global.mUIReceive.SendMessage("uiToui", _Msg);
	}

	public void ClickSound()
	{
		Global.OpenCloseSound();
	}
}
