/*
 * Runs a fusion screen that combines bag items into the next level. It covers enhancement stones,
 * feathers, gems made from other gems or from chips, and WuHun, and it lets the player add lucky
 * charms to raise the success rate. Awake fills FusionData before Start reads it by index. Start
 * caches icon textures and then calls CheckFusionItemsInBag(true), which scans bag slots into
 * per-slot records and per-type totals and builds one clickable tile for each product with enough
 * material. Item_Click and the charm panel write bag positions into SendPostion, HeChengClick
 * sends those values to the server, and HeChengResult rescans the bag and rebuilds the tiles.
 * SendPostion, SelectedItem and SelectedLuckItem are the shared state that every click and refresh
 * path reads and rewrites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeCheng : MonoBehaviour 
{
	/// <summary>
	/// Filter for the next ItemInstantiate call: 0 shows every kind, 1 only stones, 2 only
	/// feathers, 3 only gems. Each call shows the current filter and then advances it, so repeated
	/// calls cycle 0→1→2→3→0.
	/// </summary>
	public int ShowItemByType;
	/// <summary>
	/// Parent transform of the product tiles; its UIGrid sorts the children by name in ReGridItem.
	/// </summary>
	public Transform Items;
	/// <summary>
	/// Parent transform under which AllLuckInit instantiates one tile per offered lucky charm.
	/// </summary>
	public Transform Lucks;

	public Shader Item_Shader;
	/// <summary>
	/// Selection highlight drawn over the clicked tile; FixedUpdate cycles its sprite through four
	/// frames.
	/// </summary>
	public UISprite XuanZhong;
	/// <summary>
	/// Quality frame over the product slot ItemTex[0]; it takes the clicked tile's effect sprite
	/// name with "_1" appended.
	/// </summary>
	public UISprite mItemEffect;
	/// <summary>
	/// Quality frames over the material slots, where otherItemEffect[i] sits over ItemTex[i+1];
	/// index 3 is the fourth slot used for the extra stone in high-level gem fusion.
	/// </summary>
	public List<UISprite> otherItemEffect;
	public UILabel SuccessPercent;
	public UIPanel mClipping;
	public UIScrollBar mScroll;
	public UITexture SelectedLuckTex;
	public UISprite SelectedItemEffect;
	public BoxCollider ShowLuckBox;
	public GameObject HelpPanel;
	public GameObject AllLucks;
	public GameObject ItemPrefab;
	public GameObject LuckPrefab;
	public GameObject TeXiao;
	public GameObject UnloadLuck;
	public GameObject AutoBuyTip;
	public GameObject LoadingRound;
	/// <summary>
	/// Burst effects indexed in parallel with SendPostion; HeChengClick shows entry i only when
	/// slot i holds a value other than int.MaxValue.
	/// </summary>
	public List<GameObject> TeXiao_Bao = new List<GameObject>();
	public List<GameObject> TeXiao_He = new List<GameObject>();
	/// <summary>
	/// Slot icons: index 0 is the product being made and indices 1 to 4 hold the materials
	/// consumed.
	/// </summary>
	public List<UITexture> ItemTex = new List<UITexture>();
	/// <summary>
	/// Ten frame pieces of the charm panel, which LuckKuangBgInit resizes and repositions for a
	/// one-row or two-row layout.
	/// </summary>
	public List<UISprite> LuckKuang = new List<UISprite>();
	/// <summary>
	/// Sound[0] plays with the fusion effect, and Sound[1] and Sound[2] are the success and failure
	/// sounds swapped by PlaySoundImpl.
	/// </summary>
	public List<AudioSource> Sound = new List<AudioSource>();
	/// <summary>
	/// Request sent to the server in index order: 0 to 3 hold material bag positions (3 also holds
	/// the extra stone for high gems), 4 the product type ID, 5 the charm bag position and 6 the
	/// charm type ID to auto-buy. int.MaxValue marks an empty position slot and 0 marks no
	/// auto-buy.
	/// </summary>
	public List<int> SendPostion;
	/// <summary>
	/// Type ID of the currently chosen charm. RefreshShowLuck treats any value above zero as a
	/// pending auto-buy and keeps the charm bonus.
	/// </summary>
	public int AutoBuyLuckID;
	/// <summary>
	/// True when fewer than five charms are offered, which selects the one-row panel layout and its
	/// slide-out offsets.
	/// </summary>
	public bool isSmallLuck = true;
	
	/// <summary>
	/// 0:强化石强化
	/// 1:羽化
	/// 2:宝石合成
	/// 3:强化石最大等级
	/// 4:羽化等级
	/// 5:宝石等级
	/// 6:宝石种类
	/// 7:宝石碎片种类
	/// 8:优先使用绑定标志
	/// 9:武魂强化
	/// 10:武魂等级
	/// </summary>
	public List<int> FusionData = new List<int>();

	// 道具精灵对象列表
	public List<UISprite> mItemSprite = new List<UISprite>();

	/// <summary>
	/// Timer for the highlight frame cycle; it is reset each time it reaches
	/// _UIMsgReceive.SelectedEffectTime.
	/// </summary>
	private float sTime;
	/// <summary>
	/// Throttle timer for the loading spinner rotation in Update.
	/// </summary>
	private float LoadingTime;
	/// <summary>
	/// Number of empty placeholder tiles needed to pad the grid to twelve.
	/// </summary>
	private int NoneItemIndex;
	private UIMsgReceive _UIMsgReceive;
	
	/// <summary>
	/// Current highlight frame, always between 1 and 4, turned into sprite names "0001" through
	/// "0004".
	/// </summary>
	private int ShinePicState = 1;
	
	/// <summary>
	/// While true, Update counts AddIndex up to AddPercent one step per frame to animate the bonus
	/// text.
	/// </summary>
	private bool StarAddSucc;
	private bool WaitForServerResponse;
	/// <summary>
	/// Set while the player has agreed to auto-buy charms. It is cleared when the charm panel
	/// slides away, when a new item is clicked, or when the charm is unloaded.
	/// </summary>
	private bool IsAutoBuyLuck;
	/// <summary>
	/// Set after a manual unload so that clicking the same charm again reselects it instead of
	/// being ignored.
	/// </summary>
	private bool IsManualUnLoadLuck;
	/// <summary>
	/// Tells ReGridItem whether to put the highlight back at XZPos after the tiles are rearranged.
	/// </summary>
	private bool IsShowXuanZhong;
	
	/// <summary>
	/// Base success rate of the selected fusion, taken from the material's item definition mLuck.
	/// </summary>
	private int CurPercent;
	/// <summary>
	/// Bonus from the selected charm, shown as CurPercent+AddPercent.
	/// </summary>
	private int AddPercent;
	private int AddIndex;
	/// <summary>
	/// 0 while the charm panel is hidden and 1 once the slide-in tween has finished; set only by
	/// the MoveOut and MoveBack tween callbacks.
	/// </summary>
	private int AllLuckShowState;
	
	/// <summary>
	/// Last highlight position, saved so ReGridItem can restore the highlight after the grid is
	/// rebuilt.
	/// </summary>
	private Vector3 XZPos = Vector3.zero;
	
	public HCRaw SelectedLuckItem = new HCRaw();
	public HCRaw SelectedItem = new HCRaw();
	
	/// <summary>
	/// Icon cache keyed by item type ID. A null value means the definition is known but the image
	/// has not loaded yet, and the RefreshTex and RefreshLuck polls wait for a non-null entry.
	/// </summary>
	private Dictionary<int, Texture> AllItemTex = new Dictionary<int, Texture>();
	
	/// <summary>
	/// Total count per charm type ID, summed across bag slots by CountItemNum.
	/// </summary>
	private Dictionary<int, int> LuckNum = new Dictionary<int, int>();
	
	private Dictionary<int, int> StoneNum = new Dictionary<int, int>();
	
	private Dictionary<int, int> FeatherNum = new Dictionary<int, int>();
	
	/// <summary>
	/// Gem totals keyed by a normalized ID, TypeID%1000+130000, so gems whose IDs share the last
	/// three digits are counted together.
	/// </summary>
	private Dictionary<int, int> GemNum = new Dictionary<int, int>();
	
	private Dictionary<int, int> GemChipNum = new Dictionary<int, int>();
	
	private Dictionary<int, int> WuHunNum = new Dictionary<int, int>();
	
	/// <summary>
	/// Per-slot charm records keyed by bag position. This key is the value sent in SendPostion[5].
	/// </summary>
	private Dictionary<int, LuckyItems> AllmLuckInBag = new Dictionary<int, LuckyItems>();
	
	private Dictionary<int, Stones> AllmStoneInBag = new Dictionary<int, Stones>();
	
	private Dictionary<int, Feathers> AllmFeatherInBag = new Dictionary<int, Feathers>();

	private Dictionary<int, GemChips> AllmGemChipInBag = new Dictionary<int, GemChips>();
	
	private Dictionary<int, Gems> AllmGemInBag = new Dictionary<int, Gems>();
	
	private Dictionary<int, WuHun> AllWuHunInBag = new Dictionary<int, WuHun>();
	
	/// <summary>
	/// Charm tiles created by AllLuckInit, keyed by charm type ID.
	/// </summary>
	private Dictionary<int, HCRaw> AllShowLucks = new Dictionary<int, HCRaw>();
	
	/// <summary>
	/// Product tiles currently shown, keyed by the product type ID, which is the material type ID
	/// plus one.
	/// </summary>
	private Dictionary<int, HCRaw> AllShowItems = new Dictionary<int, HCRaw>();
	
	/// <summary>
	/// Source of the extra-stone count and bag position required for gems of level 5 and above.
	/// </summary>
	private HeChengHelper helper = new HeChengHelper();
	
	/// <summary>
	/// 设置幸运符精灵精灵
	/// </summary>
	/// <param name="hcraw">幸运符</param>
	public void SetSelectedLuckTex(HCRaw hcraw)
	{
		// A null charm clears the selected-charm icon and hides its quality frame; otherwise both
		// are copied from the charm tile.
		if (hcraw == null)
		{
			SelectedLuckTex.mainTexture = null;
			SelectedItemEffect.spriteName = string.Empty;
			SelectedItemEffect.gameObject.SetActive(false);
		}
		else
		{
			SelectedLuckTex.mainTexture = hcraw.ItemTex.mainTexture;
			SelectedItemEffect.spriteName = hcraw.ItemEffect.spriteName;
			SelectedItemEffect.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Order matters here: ClearAllPos resets SendPostion to the empty state, and FusionData must
	/// be filled in the documented index order before Start reads FusionData[3] and the other
	/// entries.
	/// </summary>
	void Awake()
	{
		ClearAllPos();
		// Sets the particle render queue to the panel's starting render queue plus 5.
		gameObject.GetComponent<ParticleRenderQ>().SetRenderQ(gameObject.GetComponent<UIPanel>().startingRenderQueue+5,true);
		_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
		//见InterClient.CS
		FusionData.Add(Global.mInterClient.mUpStoneFusionNum);
		FusionData.Add(Global.mInterClient.mFeatherFusionNum);
		FusionData.Add(Global.mInterClient.mGemStoneFusionNum);
		FusionData.Add(Global.mInterClient.mUpStoneMaxLevel);
		FusionData.Add(Global.mInterClient.mFeatherMaxLevel);
		FusionData.Add(Global.mInterClient.mGemStoneMaxLevel);
		FusionData.Add(Global.mInterClient.mGemStoneTypeMax);
		FusionData.Add(Global.mInterClient.mGemStoneDebrislType);
		FusionData.Add(Global.mInterClient.mFusionPriorityBindFlag);
		FusionData.Add (Global.mInterClient.mWuHunFusionNum);
		FusionData.Add (Global.mInterClient.mWuHunMaxLevel);
	}
	
	// Use this for initialization
	void Start ()
	{
		// Item sprites are pointed at the shared item atlas before any tile is drawn.
		foreach (var temp in mItemSprite)
		{
			if (temp != null)
			{
				temp.atlas = Global.ItemAtlas;
			}
		}

		// Preloads icons so Item_Click can read AllItemTex by indexer. Stones cover 12001 onward,
		// feathers 10846 onward, and gems 130000+i*100+j for every kind i up to FusionData[6] and
		// level offset j below FusionData[5]. The chip 139000, the extra stone 19147 and WuHun
		// from 19201 are loaded as well.
		for (int i = 0; i < 20; ++i)
		{
			GetItemTex(18000 + i);
		}

		for (int i = 0; i < FusionData[3]; ++i)
		{
			GetItemTex(12001 + i);
		}
		for (int i = 0; i < FusionData[4]; ++i)
		{
			GetItemTex(10846 + i);
		}
		for (int i = 0; i < FusionData[6]+1; ++i)
		{
			for (int j = 0; j < FusionData[5]; ++j)
			{
				GetItemTex(130000 + i * 100 + j);
			}
		}
		GetItemTex(139000);
		GetItemTex(19147);
		for (int i = 0; i < FusionData[10]; ++i)
		{
			GetItemTex(19201 + i);
		}
		// The first scan builds the tiles through ItemInstantiate instead of the refresh path.
		CheckFusionItemsInBag(true);
		SelectedItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
	}
	
	void FixedUpdate()
	{
		// deltaTime is divided by timeScale so the frame cycle keeps its pace when game time is
		// slowed.
		sTime += Time.deltaTime/Time.timeScale;
		if(sTime >= _UIMsgReceive.SelectedEffectTime)
		{
			sTime = 0.0f;
			ShinePicState ++;
			// Wraps the frame index back to 1 after 4, so the sprite names run "0001" to "0004".
			if(ShinePicState > 4)
				ShinePicState = 1;
			if(XuanZhong != null)
				XuanZhong.spriteName = "000"+ShinePicState;
		}
	}
	
	void Update()
	{
		if (StarAddSucc)
		{
			// Advances the bonus by one point per frame. For example, a 20 bonus on a 60 base
			// shows "60+1" up to "60+20" over 20 frames.
			if (AddIndex < AddPercent)
			{
				AddIndex++;
				SuccessPercent.text = CurPercent.ToString() + "+" + AddIndex.ToString();
			}
			else
			{
				StarAddSucc = false;
			}
		}
		LoadingTime += Time.deltaTime/Time.timeScale; 
		// Rotates the spinner by 8 degrees at most once per frame, and only after 0.01 s of
		// unscaled time has built up.
		if(LoadingTime >= 0.01f)
		{
			LoadingTime = 0;
			LoadingRound.transform.Rotate(new Vector3(0,0,-8));
		}
	}
	
	/// <summary>
	/// 点击道具执行方法
	/// </summary>
	/// <param name="Item">Item.</param>
	public void Item_Click(HCRaw Item)
	{
		// Clicking the product already selected does nothing, which keeps the chosen charm and
		// slot positions.
		if((SelectedItem != null) && (Item.mTypeID == SelectedItem.mTypeID))
		{
			return;
		}
		// Tiles with Type 0 are not fusion products and are ignored.
		if(Item.Type == 0)
		{
			return;
		}
		XuanZhong.gameObject.transform.localPosition = new Vector3(Item.transform.localPosition.x,Item.transform.localPosition.y,0);
		XZPos = new Vector3(Item.transform.localPosition.x,Item.transform.localPosition.y,0);
		if(!XuanZhong.gameObject.activeSelf)
		{
			XuanZhong.gameObject.SetActive(true);
		}
		// ClearAllPos wipes every slot and the selection before the new product fills them.
		// Auto-buy is switched off because its charm was chosen for the previous product's rate.
		ClearAllPos();
		if(IsAutoBuyLuck)
		{
			AutoBuyLuck();
		}
		OtherClick();
		// The product icon comes from the clicked tile and the material icons from
		// AllItemTex[mTypeID-1], because each product is made from the type ID just below it. For
		// example, tile 12004 consumes stones of type 12003.
		ItemTex[0].mainTexture = Item.ItemTex.mainTexture;
		ItemTex[0].gameObject.SetActive(true);
		
		if(Item.ItemEffect.gameObject.activeSelf)
		{
			mItemEffect.atlas = Item.ItemEffect.atlas;
			mItemEffect.spriteName = Item.ItemEffect.spriteName+"_1";
		}
		else
		{
			mItemEffect.spriteName = string.Empty;
			mItemEffect.atlas = null;
		}
		SelectedItem = Item;
		SendPostion[4] = Item.mTypeID;
		switch(Item.Type)
		{
			case 1:
			// The success rate is read from the material definition, not the product definition.
			CurPercent = Global.mInterClient.mItemDesp2[Item.mTypeID-1].mLuck;
			SuccessPercent.text = CurPercent.ToString();
			// Only four material slots exist, so the slots are drawn only when the required count
			// fits into ItemTex[1..4].
			if(FusionData[0] <= 4)
			{
				for(int i=1;i<=FusionData[0];i++)
				{
					ItemTex[i].mainTexture = AllItemTex[Item.mTypeID-1];
					ItemTex[i].gameObject.SetActive(true);
				}
			}
			SetOtherSprite(Item.mTypeID-1);
			UseBindFirst(Item.Type,Item.mTypeID-1);
			break;
			
			case 2:
			CurPercent = Global.mInterClient.mItemDesp2[Item.mTypeID-1].mLuck;
			SuccessPercent.text = CurPercent.ToString();
			if(FusionData[1] <= 4)
			{
				for(int i=1;i<=FusionData[1];i++)
				{
					ItemTex[i].mainTexture = AllItemTex[Item.mTypeID-1];
					ItemTex[i].gameObject.SetActive(true);
				}
			}
			SetOtherSprite(Item.mTypeID-1);
			UseBindFirst(Item.Type,Item.mTypeID-1);
			break;
			
			case 3:
			if (FusionData[2] <= 4)
			{
				// A product ID ending in 00 is a level-1 gem built from chips, so chip 139000
				// supplies the rate, the icons and the bag positions.
				if (Item.mTypeID % 100 == 0) // 1级宝石,由碎片合成
				{
					CurPercent = Global.mInterClient.mItemDesp2[139000].mLuck;
					SuccessPercent.text = CurPercent.ToString();
					for (int i = 1; i <= FusionData[2]; ++i)
					{
						ItemTex[i].mainTexture = AllItemTex[139000];
						ItemTex[i].gameObject.SetActive(true);
					}
					SetOtherSprite(139000);
					UseBindFirst(Item.Type,139000);
				}
				else if (1 <= Item.mTypeID % 100 && Item.mTypeID % 100 <= 3) // 2~4级宝石
				{
					CurPercent = Global.mInterClient.mItemDesp2[Item.mTypeID-1].mLuck;
					SuccessPercent.text = CurPercent.ToString();
					for(int i=1;i<=FusionData[2];i++)
					{
						ItemTex[i].mainTexture = AllItemTex[Item.mTypeID-1];
						ItemTex[i].gameObject.SetActive(true);
					}
					SetOtherSprite(Item.mTypeID-1);
					UseBindFirst(Item.Type,Item.mTypeID-1);
				}
				else // 5级及以上宝石
				{
					// A last two digits of 4 or more mean level 5 or higher. For example, 130304
					// gives 4%100+1 = 5 through GetGemLevel. The fourth slot then shows the extra
					// stone 19147 when the helper counts any in the bag.
					CurPercent = Global.mInterClient.mItemDesp2[Item.mTypeID-1].mLuck;
					SuccessPercent.text = CurPercent.ToString();
					for(int i=1;i<=FusionData[2];i++)
					{
						ItemTex[i].mainTexture = AllItemTex[Item.mTypeID-1];
						ItemTex[i].gameObject.SetActive(true);
					}
					SetOtherSprite(Item.mTypeID-1);
					if(helper.CountShenLianShiNumber() > 0)
					{
						ItemTex[4].mainTexture = AllItemTex[19147];
						ItemTex[4].gameObject.SetActive(true);
						Set4SpriteItemEffect(19147);
					}
					UseBindFirst(Item.Type,Item.mTypeID-1);
				}
			}
			break;
			
			case 4:
			CurPercent = Global.mInterClient.mItemDesp2[Item.mTypeID-1].mLuck;
			SuccessPercent.text = CurPercent.ToString();
			if(FusionData[9] <= 4)
			{
				for(int i=1;i<=FusionData[9];i++)
				{
					ItemTex[i].mainTexture = AllItemTex[Item.mTypeID-1];
					ItemTex[i].gameObject.SetActive(true);
				}
			}
			SetOtherSprite(Item.mTypeID-1);
			UseBindFirst(Item.Type,Item.mTypeID-1);
			break;
			
			// Unknown item kinds reset the success rate, slot icons and frames to the empty state.
			default:
			CurPercent = AddPercent = AddIndex = 0;
			SuccessPercent.text = "0";
			for(int i=0;i<ItemTex.Count;i++)
			{
				ItemTex[i].mainTexture = null;
				ItemTex[i].gameObject.SetActive(false);
			}
			foreach (var temp in otherItemEffect)
			{
				temp.gameObject.SetActive(false);
			}
			ClearAllPos();
			break;
		}
	}
	
	/// <summary>
	/// Looks up the material definition and colors every material frame by its quality when the
	/// lookup callback runs.
	/// </summary>
	private void SetOtherSprite(int typeID)
	{
		EquipUtil.GetDesp(typeID, GetOtherSpriteDespCallBack, null);
	}
	
	private void GetOtherSpriteDespCallBack(InterMsg.InterItemDef itemDef, object param)
	{
		// An empty color name means the quality has no frame, so all material frames are hidden.
		var spriteName = EquipUtil.GetEffectColor(itemDef.mQuality);
		if (spriteName.Equals(string.Empty))
		{
			foreach (var temp in otherItemEffect)
			{
				temp.gameObject.SetActive(false);
			}
			return;
		}
		// The "_1" suffix selects the frame variant used on the slots, matching the product frame
		// in Item_Click.
		spriteName += "_1";
		foreach (var temp in otherItemEffect)
		{
			if (temp.atlas == null)
			{
				// The atlas is assigned the first time a frame is used.
				temp.atlas = _UIMsgReceive.Res_ItemEffect;
			}
			temp.spriteName = spriteName;
			temp.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Colors only the fourth material frame, which sits over ItemTex[4], by the given item's
	/// quality.
	/// </summary>
	private void Set4SpriteItemEffect(int typeID)
	{
		EquipUtil.GetDesp(typeID, Get4SpriteItemEffectDespCallBack, null);
	}
	
	private void Get4SpriteItemEffectDespCallBack(InterMsg.InterItemDef itemDef, object param)
	{
		// otherItemEffect[3] is the frame paired with ItemTex[4], the extra-stone slot.
		var tempItem = otherItemEffect[3];
		var spriteName = EquipUtil.GetEffectColor(itemDef.mQuality);
		if (spriteName.Equals(string.Empty))
		{
			tempItem.gameObject.SetActive(false);
			return;
		}
		spriteName += "_1";
		if (tempItem.atlas == null)
		{
			tempItem.atlas = _UIMsgReceive.Res_ItemEffect;
		}
		tempItem.spriteName = spriteName;
		tempItem.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 点击幸运符执行方法
	/// </summary>
	/// <param name="hc">所选幸运符</param>
	public void Luck_Click(HCRaw hc)
	{
		// Charm tile clicks go through the same path as the charm panel toggle, so a charm click
		// also slides the panel away.
		ShowLuckClick(hc);
	}
	
	/// <summary>
	/// 物品绑定优先使用(强化石,宝石,羽毛)
	/// </summary>
	private void UseBindFirst(int Type,int TypeID)
	{
		// Fills SendPostion with one bag position per required material, using bound items first.
		// Each bag slot is listed once per unit it holds. For example, with FusionData[0] = 3,
		// bound slot 7 holding 2 and unbound slot 12 holding 5, the bound list is [7,7], the
		// unbound list is [12,12,12,12,12] and the result is SendPostion = [7,7,12].
		List<int> BindItemPlace = new List<int>();
		List<int> UnBindItemPlace = new List<int>();
		
		switch(Type)
		{
			case 1:
			foreach(int key in AllmStoneInBag.Keys)
			{
				if(AllmStoneInBag[key].TypeID == TypeID)
				{
					if(AllmStoneInBag[key].Bind)
					{
						for(int i=0;i<AllmStoneInBag[key].Num;i++)
						{
							BindItemPlace.Add(key);
						}
					}
					else
					{
						for(int i=0;i<AllmStoneInBag[key].Num;i++)
						{
							UnBindItemPlace.Add(key);
						}
					}
				}
			}
			for(int i=0;i<FusionData[0];i++)
			{
				if(BindItemPlace.Count > i)
				{
					SendPostion[i] = BindItemPlace[i];
				}
				else
				{
					// Once the bound list is used up, the index continues into the unbound list
					// from its start.
					SendPostion[i] = UnBindItemPlace[i-BindItemPlace.Count];
				}
			}
			break;
			
			case 2:
			foreach(int key in AllmFeatherInBag.Keys)
			{
				if(AllmFeatherInBag[key].TypeID == TypeID)
				{
					if(AllmFeatherInBag[key].Bind)
					{
						for(int i=0;i<AllmFeatherInBag[key].Num;i++)
						{
							BindItemPlace.Add(key);
						}
					}
					else
					{
						for(int i=0;i<AllmFeatherInBag[key].Num;i++)
						{
							UnBindItemPlace.Add(key);
						}
					}
				}
			}
			for(int i=0;i<FusionData[1];i++)
			{
				if(BindItemPlace.Count > i)
				{
					SendPostion[i] = BindItemPlace[i];
				}
				else
				{
					SendPostion[i] = UnBindItemPlace[i-BindItemPlace.Count];
				}
			}
			break;
			
			case 3:
			// Gem materials are matched through the same normalized ID as GemNum,
			// TypeID%1000+130000. Chip 139000 is matched exactly against the chip records.
			if (TypeID != 139000) // gem
			{
				foreach (int key in AllmGemInBag.Keys)
				{
					int gemTypeID = AllmGemInBag[key].TypeID % 1000 + 130000;
					if (gemTypeID == TypeID)
					{
						if (AllmGemInBag[key].Bind)
						{
							for (int i = 0; i < AllmGemInBag[key].Num; ++i)
							{
								BindItemPlace.Add(key);
							}
						}
						else
						{
							for (int i = 0; i < AllmGemInBag[key].Num; ++i)
							{
								UnBindItemPlace.Add(key);
							}
						}
					}
				}
			}
			else // gemchip
			{
				foreach (int key in AllmGemChipInBag.Keys)
				{
					if (AllmGemChipInBag[key].TypeID == TypeID)
					{
						if (AllmGemChipInBag[key].Bind)
						{
							for (int i = 0; i < AllmGemChipInBag[key].Num; ++i)
							{
								BindItemPlace.Add(key);
							}
						}
						else
						{
							for (int i = 0; i < AllmGemChipInBag[key].Num; ++i)
							{
								UnBindItemPlace.Add(key);
							}
						}
					}
				}
			}
			for(int i=0;i<FusionData[2];i++)
			{
				if(BindItemPlace.Count > i)
				{
					SendPostion[i] = BindItemPlace[i];
				}
				else
				{
					SendPostion[i] = UnBindItemPlace[i-BindItemPlace.Count];
				}
			}
			// A material whose product ends in 4 or more, meaning level 5 or higher, also takes
			// the extra stone in slot 3. A return value of -1 from the helper leaves that slot
			// unchanged.
			if((TypeID+1) % 100 >= 4)
			{
				if(helper.CountShenLianShiNumber() > 0)
				{
					int value = helper.GetShenLianShiPosition();
					if(value != -1)
					{
						SendPostion[3] = value;
					}
				}
				else
				{
					// With no extra stone in the bag, slot 3 is marked empty and its icon and
					// frame are hidden.
					SendPostion[3] = int.MaxValue;
					ItemTex[4].mainTexture = null;
					ItemTex[4].gameObject.SetActive(false);
					otherItemEffect[3].gameObject.SetActive(false);
				}
			}
			break;
			
			case 4:
			foreach(int key in AllWuHunInBag.Keys)
			{
				if(AllWuHunInBag[key].TypeID == TypeID)
				{
					if(AllWuHunInBag[key].Bind)
					{
						for(int i=0;i<AllWuHunInBag[key].Num;i++)
						{
							BindItemPlace.Add(key);
						}
					}
					else
					{
						for(int i=0;i<AllWuHunInBag[key].Num;i++)
						{
							UnBindItemPlace.Add(key);
						}
					}
				}
			}
			for(int i=0;i<FusionData[9];i++)
			{
				if(BindItemPlace.Count > i)
				{
					SendPostion[i] = BindItemPlace[i];
				}
				else
				{
					SendPostion[i] = UnBindItemPlace[i-BindItemPlace.Count];
				}
			}
			break;
			
			default:
			ClearAllPos();
			break;
		}
		BindItemPlace.Clear();
		UnBindItemPlace.Clear();
	}
	
	public void UnloadItemClick()
	{
		// Returns the screen to the empty state: the rates, slot icons, frames, charm and
		// highlight are cleared, and the charm and help panels are closed.
		CurPercent = AddPercent = AddIndex = 0;
		SuccessPercent.text = "0";
		for(int i=0;i<ItemTex.Count;i++)
		{
			ItemTex[i].mainTexture = null;
			ItemTex[i].gameObject.SetActive(false);
		}
		foreach (var temp in otherItemEffect)
		{
			temp.gameObject.SetActive(false);
		}
		mItemEffect.spriteName = string.Empty;
		mItemEffect.atlas = null;
		ClearAllPos();
		SetSelectedLuckTex(null);
		if(XuanZhong.gameObject.activeSelf)
		{
			XuanZhong.gameObject.SetActive(false);
		}
		OtherClick();
	}
	
	/// <summary>
	/// 点击幸运符显示获取执行的方法
	/// </summary>
	/// <param name="Luck">Luck.所选幸运符</param>
	public void ShowLuckClick(HCRaw Luck = null)
	{
		// The toggle collider is off while a tween runs. MoveOut or MoveBack turns it back on,
		// which keeps a second click from starting an overlapping slide.
		ShowLuckBox.enabled = false;
		// State 0 slides the hidden charm panel to the local origin. Any other state applies the
		// clicked charm, if there is one, and slides the panel back out.
		if(AllLuckShowState == 0)    //显示幸运符
		{
			AllLucks.SetActive(true);
			iTween.MoveTo(AllLucks,iTween.Hash("position",new Vector3(0,0,0),"islocal",true,
                                               "time",0.2f,
	                                           "EaseType",iTween.EaseType.linear,
	                                           "oncomplete","MoveOut","oncompletetarget",this.gameObject));
		}
		else
		{
			if(Luck != null)
			{
				if(SelectedItem == null)
				{
					Global.Alert("请先选择需要合成的道具!");
					return;
				}
				// A different charm, or any charm after a manual unload, replaces the selection
				// and restarts the bonus count-up from zero. Clicking the current charm again only
				// closes the panel.
				if(IsManualUnLoadLuck || (Luck != SelectedLuckItem))
				{
					IsManualUnLoadLuck = false;
					SetSelectedLuckTex(Luck);
					SendPostion[5] = Luck.mLuckPos;
					AddPercent = Luck.AddSuccess;
					AddIndex = 0;
					StarAddSucc = true;
					SelectedLuckItem = Luck;
					AutoBuyLuckID = Luck.mTypeID;
				}
			}
			Vector3 next = Vector3.zero;
			// The off-screen position matches the layout chosen in AllLuckInit: y = 220 for one
			// row and y = -320 for two rows, the same values LuckKuangBgInit sets.
			if (isSmallLuck)
			{
				next = new Vector3(-540,220,0);
			}
			else
			{
				next = new Vector3(-540,-320,0);
			}
			iTween.MoveTo(AllLucks,iTween.Hash("position",next,"islocal",true,
                                               "time",0.2f,
	                                           "EaseType",iTween.EaseType.linear,
	                                           "oncomplete","MoveBack","oncompletetarget",this.gameObject));
		}
	}
	
	/// <summary>
	/// 点击合成
	/// </summary>
	public void HeChengClick()
	{
		if(SelectedItem == null)
			return;
		
		// SendPostion[4] holds the product type ID. Gems of level 5 and above stop here with an
		// alert when the helper counts no extra stones.
		if (InterMsg.InterItemDef.IsGemStone(SendPostion[4]))
		{
			int level = GetGemLevel(SendPostion[4]);
			if (level >= 5 && helper.CountShenLianShiNumber() <= 0)
			{
				Global.Alert("合成" + level + "级宝石需要[神炼石]");
				return;
			}
		}
		
		OtherClick();
		// Finishes the bonus count-up at once so the text shows the full CurPercent+AddPercent
		// value before the request is sent.
		if(StarAddSucc)
		{
			StarAddSucc = false;
			
			if(AddPercent != 0)
			{
				SuccessPercent.text = CurPercent.ToString()+"+"+AddPercent.ToString();
			}
			else
			{
				SuccessPercent.text = CurPercent.ToString();
			}
		}
		
		// The burst effect runs only on slots that hold a value, where int.MaxValue means the slot
		// is empty.
		for(int i = 0;i<SendPostion.Count;i++)
		{
			if(SendPostion[i] == int.MaxValue)
			{
				if (TeXiao_Bao[i] != null)
				{
					TeXiao_Bao[i].SetActive(false);
				}
				if (TeXiao_He[i] != null)
				{
					TeXiao_He[i].SetActive(false);
				}
			}
			else
			{
				if (TeXiao_Bao[i] != null)
				{
					TeXiao_Bao[i].SetActive(true);
				}
				if (TeXiao_He[i] != null)
				{
					TeXiao_He[i].SetActive(true);
				}
			}
		}
		
		// Starts the effect and its sound only when the effect is not already showing; CloseTeXiao
		// hides it again after 1.8 seconds. The request below is still sent on every click.
		if(!TeXiao.activeSelf)
		{
			TeXiao.SetActive(true);
			if(Global.YinXiaoIsOn)
				Sound[0].Play();
			Invoke ("CloseTeXiao",1.8f);
		}
		
		SendMsgToServer();
	}
	
	private void CloseTeXiao()
	{
		TeXiao.SetActive(false);
		if(Sound[0].isPlaying)
		{
			Sound[0].Stop();
		}
	}
	
	private void SendMsgToServer()
	{
		// The seven SendPostion entries are passed in index order, so their layout must match the
		// server call's parameter order.
		Global.mInterClient.DoGemStoneFusion(SendPostion[0]
		                                     ,SendPostion[1]
		                                     ,SendPostion[2]
		                                     ,SendPostion[3]
		                                     ,SendPostion[4]
		                                     ,SendPostion[5]
		                                     ,SendPostion[6]);
	}
	
	public void HeChengResult(System.Object Msg)
	{
		// Rescans the bag before handling the reply so tiles, counts and slot positions reflect
		// the items the fusion consumed.
		CheckFusionItemsInBag(false);

		//从服务器返回
		string temp = (string)Msg;
		// The reply is a '?'-separated string whose first field is "1" on success.
		string[] data = temp.Split('?');
		string isSuccess = data[0];
		if(isSuccess.Equals("1"))    //成功
		{
			PlaySoundImpl(2,1);
		}
		else    //失败
		{
			PlaySoundImpl(1,2);
		}
	}
	
	/// <summary>
	/// Stops the opposite result sound before playing this one, and does not restart a sound that
	/// is already playing. Playback also depends on the global sound-effects switch.
	/// </summary>
	private void PlaySoundImpl(int stopIndex, int playIndex)
	{
		if(Sound[stopIndex].isPlaying)
			Sound[stopIndex].Stop();
		if(!Sound[playIndex].isPlaying)
		{
			if(Global.YinXiaoIsOn)
				Sound[playIndex].Play();
		}
	}
	
	/// <summary>
	/// 卸载已选幸运符
	/// </summary>
	public void UnloadSelectedLuck(bool showluckkuang = false)
	{
		// AutoBuyLuck turns auto-buy off when it is on and calls back into this method. The nested
		// call finds IsAutoBuyLuck false, so the recursion stops after one level.
		if(IsAutoBuyLuck)
		{
			AutoBuyLuck();
		}
		// Lets the next click on the same charm reselect it, because ShowLuckClick otherwise
		// ignores a repeat click.
		IsManualUnLoadLuck = true;
		SetSelectedLuckTex(null);
		SelectedLuckItem = null;
		SendPostion[5] = int.MaxValue;
		SendPostion[6] = AutoBuyLuckID = 0;
		AddPercent = AddIndex = 0;
		SuccessPercent.text = CurPercent.ToString();
		if(showluckkuang)
			ShowLuckClick();
	}
	
	public void AllLuckInit(string msg)
	{
		// Only the first '?' field is used. It lists charm type IDs separated by '_', and an entry
		// that does not parse becomes 0.
		string data = msg.Split('?')[0];
		string[] LuckData = data.Split('_');
		AllShowLucks.Clear();
		
		// Fewer than five charms fit on one row; five or more use two rows of five.
		if (LuckData.Length < 5)
		{
			isSmallLuck = true;
		}
		else
		{
			isSmallLuck = false;
		}
		
		LuckKuangBgInit();
		for(int i=0;i<LuckData.Length;i++)
		{
			int key = 0;
			int.TryParse(LuckData[i],out key);
			GameObject tempLuck = GameObject.Instantiate(LuckPrefab) as GameObject;
			tempLuck.name = key.ToString();
			tempLuck.transform.parent = Lucks;
			tempLuck.transform.localScale = Vector3.one;
			
			if (isSmallLuck)
			{
				 // Tiles are placed 105 units apart starting at x = -210. For example, the third
				 // charm (i = 2) sits at x = 0.
				 tempLuck.transform.localPosition = new Vector3(-210+105*i,  50, 0);
			}
			else
			{
				if (i < 5)
				{
					tempLuck.transform.localPosition = new Vector3(-210+105*i, 100, 0);
				}
				else
				{
					tempLuck.transform.localPosition = new Vector3(-210+105*(i - 5), 0, 0);
				}
			}
			// The unload button is moved to the right of each new tile, so it ends up beside the
			// last one. The fifth tile in the two-row layout wraps it to the start of the second
			// row at (-210, 0).
			Vector3 unLoadV = Vector3.zero;
			if (isSmallLuck == false && i == 4)
			{
				unLoadV = new Vector3(-210, 0, 0);
			} 
			else
			{
				unLoadV = new Vector3(tempLuck.transform.localPosition.x+105, tempLuck.transform.localPosition.y, tempLuck.transform.localPosition.z);
			}
			UnloadLuck.transform.localPosition = unLoadV;
			
			HCRaw luck = tempLuck.GetComponent<HCRaw>();
			luck.SetTarget(gameObject);
			luck.Type = 5;
			luck.Index = i + 1;
			luck.mTypeID = key;
			luck.SetEffect(key);
			bool IsLuckInBag = false;
			// Charms whose definition is already known are drawn now. Unknown ones are requested
			// from the server and redrawn by the UpdataLuckDef poll.
			lock (Global.mInterClient.mItemDesp2) 
			{
				if(Global.mInterClient.mItemDesp2.ContainsKey(key))
				{
					IsLuckInBag = true;
					InterMsg.InterItemDef temp = Global.mInterClient.mItemDesp2[key];
					luck.Num.color = Color.gray;
					luck.Num.text = temp.mLuck.ToString()+"%\n幸运符";
					luck.AddSuccess = temp.mLuck;
					
					// Only charms the bag holds are clickable and shown in gold. Others stay gray
					// with their collider off.
					if(LuckNum != null && LuckNum.ContainsKey(key))
					{
						tempLuck.GetComponent<BoxCollider>().enabled = true;
						foreach(int tempkey in AllmLuckInBag.Keys)
						{
							if(AllmLuckInBag[tempkey].TypeID == key)
							{
								luck.Num.color = new Color(0.8039216f, 0.57254905f, 0.03137255f);
								// Bound copies are preferred: the loop stops at the first bound
								// slot and otherwise keeps the last unbound slot it finds.
								if(AllmLuckInBag[tempkey].Bind)
								{
									luck.mLuckPos = AllmLuckInBag[tempkey].Pos;
									break;
								}
								else
								{
									luck.mLuckPos = AllmLuckInBag[tempkey].Pos;
								}
							}
						}
						if(AllItemTex.ContainsKey(key) && (AllItemTex[key] != null))
						{
							luck.SetItemTexture(AllItemTex[key]);
						}
						else
						{
							Dictionary<string,object> temp1 = new Dictionary<string, object>();
							temp1.Add("Key",key);
							temp1.Add("mLuck",luck.ItemTex);
							// Icon not loaded yet, so RefreshLuck polls every 0.5 s until
							// AllItemTex holds it.
							StartCoroutine("RefreshLuck",temp1);
						}
					}
					else
					{
						tempLuck.GetComponent<BoxCollider>().enabled = false;
						luck.ClearItemTexture();
						luck.Clear();
					}
					if(!AllShowLucks.ContainsKey(key))
					{
						AllShowLucks.Add(key,luck);
					}
					else
					{
						AllShowLucks[key] = luck;
					}
				}
				if(!IsLuckInBag)
				{
					Global.mInterClient.GetItemDesp(key);
					Dictionary<string,object> temp = new Dictionary<string, object>(); 
					temp.Add("typeid",key); 
					temp.Add("mItem",luck);
					StartCoroutine("UpdataLuckDef",temp);
				}
			}
		}
	}
	
	// 幸运符更新
	private void RefreshShowLuck()
	{
		// Recolors each charm tile after a bag rescan: gold with its bag icon and first matching
		// bag position when owned, otherwise gray, unclickable, with mLuckPos set to int.MaxValue.
		foreach(int key in AllShowLucks.Keys)
		{
			if(LuckNum.ContainsKey(key))
			{
				bool temp = false;
				foreach(int tempkey in AllmLuckInBag.Keys)
				{
					if(AllmLuckInBag[tempkey].TypeID == key)
					{
						temp = true;
						AllShowLucks[key].Num.color = new Color(0.8039216f, 0.57254905f, 0.03137255f);
						AllShowLucks[key].SetItemTexture(AllmLuckInBag[tempkey].mTex);
						AllShowLucks[key].mLuckPos = AllmLuckInBag[tempkey].Pos;
						AllShowLucks[key].GetComponent<BoxCollider>().enabled = true;
						break;
					}
				}
				if(!temp)
				{
					AllShowLucks[key].Num.color = Color.gray;
					AllShowLucks[key].ClearItemTexture();
					AllShowLucks[key].mLuckPos = int.MaxValue;
					AllShowLucks[key].GetComponent<BoxCollider>().enabled = false;
					AllShowLucks[key].Clear();
				}
			}
			else
			{
				AllShowLucks[key].Num.color = Color.gray;
				AllShowLucks[key].ClearItemTexture();
				AllShowLucks[key].mLuckPos = int.MaxValue;
				AllShowLucks[key].GetComponent<BoxCollider>().enabled = false;
				AllShowLucks[key].Clear();
			}
		}
		// A selected charm with a position is looked up again because the fusion may have used it
		// up. With neither a selection nor a pending auto-buy ID, the charm bonus is cleared.
		if(SendPostion[5] != int.MaxValue && SelectedLuckItem != null)
		{
			RefreshSelectedLuck(SelectedLuckItem);
		}
		else if(AutoBuyLuckID <= 0)
		{
			AddPercent = AutoBuyLuckID = SendPostion[6] = 0;
			SetSelectedLuckTex(null);
			SuccessPercent.text = CurPercent.ToString();
		}
	}
	
	/// <summary>
	/// Finds the bag position of the selected charm type, preferring a bound copy. If none remain,
	/// auto-buy mode sends the type ID in slot 6 for purchase; otherwise the charm and its bonus
	/// are dropped.
	/// </summary>
	private void RefreshSelectedLuck(HCRaw Luck)
	{
		bool IsInBag = false;
		
		foreach(int key in AllmLuckInBag.Keys)
		{
			if(AllmLuckInBag[key].TypeID == Luck.mTypeID)
			{
				IsInBag = true;
				if(AllmLuckInBag[key].Bind)
				{
					SendPostion[5] = AllmLuckInBag[key].Pos;
					break;
				}
				else
				{
					SendPostion[5] = AllmLuckInBag[key].Pos;
				}
			}
		}

		if(!IsInBag)
		{
			if(IsAutoBuyLuck)
			{
				SendPostion[6] = AutoBuyLuckID = SelectedLuckItem.mTypeID;
			}
			else
			{
				SendPostion[6] = AutoBuyLuckID = 0;
				AddPercent = 0;
				SetSelectedLuckTex(null);
				SuccessPercent.text = CurPercent.ToString();
			}
			SendPostion[5] = int.MaxValue;
			SelectedLuckItem = null;
		}
	}
	
	private void RefreshShowWuHun()
	{
		// The keys are copied because tiles are removed from AllShowItems inside the loop.
		List<int> keylist = new List<int> (AllShowItems.Keys);
		for (int i = 0; i < keylist.Count; ++i)
		{
			// Product tiles run from 19202 up to, but not including, 19201+FusionData[10]. A tile
			// is dropped when its material (key-1) is gone or below the required count
			// FusionData[9].
			if (keylist[i] > 19201 && keylist[i] < 19201 + FusionData[10])
			{
				if (!WuHunNum.ContainsKey(keylist[i] - 1))
				{
					Object.Destroy (AllShowItems[keylist[i]].gameObject);
					AllShowItems.Remove (keylist[i]);
				}
				else
				{
					if (WuHunNum[keylist[i] - 1] < FusionData[9])
					{
						Object.Destroy (AllShowItems[keylist[i]].gameObject);
						AllShowItems.Remove (keylist[i]);
					}
				}
			}
		}
		foreach (int key in WuHunNum.Keys)
		{
			// Adds a tile when a material has enough units and its product stays within the level
			// cap: key < 19200+FusionData[10].
			if (!AllShowItems.ContainsKey(key + 1)
			    && WuHunNum[key] >= FusionData[9] && key < 19200 + FusionData[10])
			{
				GameObject tempGO = GameObject.Instantiate(ItemPrefab) as GameObject;
				tempGO.name = "0" + "_" + (key+1);
				tempGO.transform.parent = Items;
				tempGO.transform.localPosition = Vector3.zero;
				tempGO.transform.localScale = Vector3.one;
				HCRaw hraw = tempGO.GetComponent<HCRaw>();
				hraw.SetTarget(gameObject);
				hraw.Type = 4;
				hraw.mTypeID = key+1;
				hraw.OpenEffect = true;
				hraw.StartLoading = true;
				hraw.SetEffect(hraw.mTypeID);
				hraw.Info.text = (key - 19200 + 1) + "级武魂";
				// The count is the number of fusions possible, by integer division. For example, 7
				// units with 3 required show "2".
				hraw.Num.text = (WuHunNum[key]/FusionData[9]).ToString();
							
				if(AllItemTex.ContainsKey(key+1) && AllItemTex[key+1] != null)
				{
					hraw.SetItemTexture(AllItemTex[key+1]);
				}
				else
				{
					Dictionary<string,object> tempTex = new Dictionary<string, object>(); 
					tempTex.Add("Key",key+1); 
					tempTex.Add("mItem",hraw);
					StartCoroutine("RefreshTex",tempTex);
				}
				if(!AllShowItems.ContainsKey(key+1))
				{
					AllShowItems.Add(key+1,hraw);
				}
				
				// Points SelectedItem at the rebuilt tile with the same type ID so the selection
				// survives the tiles being recreated.
				if(SelectedItem != null && SelectedItem.mTypeID == hraw.mTypeID)
				{
					SelectedItem = hraw;					
				}
			}
			else if (AllShowItems.ContainsKey(key + 1))
			{
				AllShowItems[key + 1].Num.text = (WuHunNum[key]/FusionData[9]).ToString();
			}
		}
		
		if(SelectedItem != null && SelectedItem.mTypeID > 19201 && SelectedItem.mTypeID < 19201+FusionData[10])
		{
			RefreshSelectedWuHun(SelectedItem);
		}
		
		// The grid is repositioned after a delay, once the tiles handed to Destroy have left the
		// hierarchy.
		Invoke("ReGridItem",0.25f);
	}
	
	/// <summary>
	/// Reselects positions when the selected product tile still exists. Otherwise clears the
	/// selection, its slots, its charm and its frames.
	/// </summary>
	private void RefreshSelectedWuHun(HCRaw Hun)
	{
		if(AllShowItems.ContainsKey(Hun.mTypeID))
		{
			IsShowXuanZhong = true;
			UseBindFirst(4,Hun.mTypeID-1);
		}
		else
		{
			// Slots are cleared only when the required count fits the four slot icons, matching
			// how Item_Click filled them.
			if(FusionData[9] <= 4)
			{
				for(int i = 0;i < FusionData[9]; i++)
				{
					SendPostion[i] = int.MaxValue;
					ItemTex[i+1].mainTexture = null;
				}
			}
			ItemTex[0].mainTexture = null;
			SendPostion[4] = int.MaxValue;
			SelectedItem = null;
			IsShowXuanZhong = false;
			mItemEffect.spriteName = string.Empty;
			mItemEffect.atlas = null;
			CurPercent = 0;
			UnloadSelectedLuck();
			ClearOtherItemEffect();
		}
	}
	
	/// <summary>
	/// Same rebuild as RefreshShowWuHun for stones: products from 12002 below 12001+FusionData[3],
	/// materials needing FusionData[0] units each.
	/// </summary>
	private void RefreshShowStone()
	{
		List<int> keylist = new List<int> (AllShowItems.Keys);
		
		for(int i=0;i<keylist.Count;i++)
		{
			if(keylist[i] > 12001 && keylist[i] < 12001+FusionData[3])
			{
				if(!StoneNum.ContainsKey(keylist[i]-1))
				{
					Object.Destroy (AllShowItems[keylist[i]].gameObject);
					AllShowItems.Remove (keylist[i]);
				}
				else
				{
					if(StoneNum[keylist[i]-1] < FusionData[0])
					{
						Object.Destroy (AllShowItems[keylist[i]].gameObject);
						AllShowItems.Remove (keylist[i]);
					}
				}
			}
		}
		
		foreach(int key in StoneNum.Keys)
		{
			if(!AllShowItems.ContainsKey(key+1)
			   &&StoneNum[key] >= FusionData[0] &&  key < 12000+FusionData[3])
			{
				GameObject tempGO = GameObject.Instantiate(ItemPrefab) as GameObject;
				tempGO.name = "0" + "_" + (key+1);
				tempGO.transform.parent = Items;
				tempGO.transform.localPosition = Vector3.zero;
				tempGO.transform.localScale = Vector3.one;
				HCRaw hraw = tempGO.GetComponent<HCRaw>();
				hraw.SetTarget(gameObject);
				hraw.Type = 1;
				hraw.mTypeID = key+1;
				hraw.OpenEffect = true;
				hraw.StartLoading = true;
				hraw.SetEffect(hraw.mTypeID);
				// The label level is the product's offset from 12000. For example, material 12003
				// gives "+4".
				hraw.Info.text = "+"+(key - 12000 + 1)+"强化石";
				hraw.Num.text = (StoneNum[key]/FusionData[0]).ToString();
				
				if(AllItemTex.ContainsKey(key+1) && AllItemTex[key+1] != null)
				{
					hraw.SetItemTexture(AllItemTex[key+1]);
				}
				else
				{
					Dictionary<string,object> tempTex = new Dictionary<string, object>(); 
					tempTex.Add("Key",key+1); 
					tempTex.Add("mItem",hraw);
					StartCoroutine("RefreshTex",tempTex);
				}
				if(!AllShowItems.ContainsKey(key+1))
				{
					AllShowItems.Add(key+1,hraw);
				}
				
				if(SelectedItem != null && SelectedItem.mTypeID == hraw.mTypeID)
				{
					SelectedItem = hraw;					
				}
			}
			else if(AllShowItems.ContainsKey(key+1))
			{
				AllShowItems[key+1].Num.text = (StoneNum[key]/FusionData[0]).ToString();
			}
		}
		if(SelectedItem != null && SelectedItem.mTypeID > 12001 && SelectedItem.mTypeID < 12001+FusionData[3])
		{
			RefreshSelectedStone(SelectedItem);
		}
		
		Invoke("ReGridItem",0.25f);
	}
	
	/// <summary>
	/// Same reselect-or-clear logic as RefreshSelectedWuHun, using the stone count FusionData[0].
	/// </summary>
	private void RefreshSelectedStone(HCRaw Stone)
	{
		if(AllShowItems.ContainsKey(Stone.mTypeID))
		{
			IsShowXuanZhong = true;
			UseBindFirst(1,Stone.mTypeID-1);
		}
		else
		{
			if(FusionData[0] <= 4)
			{
				for(int i = 0;i < FusionData[0]; i++)
				{
					SendPostion[i] = int.MaxValue;
					ItemTex[i+1].mainTexture = null;
				}
			}
			ItemTex[0].mainTexture = null;
			SendPostion[4] = int.MaxValue;
			SelectedItem = null;
			IsShowXuanZhong = false;
			mItemEffect.spriteName = string.Empty;
			mItemEffect.atlas = null;
			CurPercent = 0;
			UnloadSelectedLuck();
			ClearOtherItemEffect();
		}
	}
	
	/// <summary>
	/// Same rebuild for feathers: products from 10847 below 10846+FusionData[4], materials needing
	/// FusionData[1] units each.
	/// </summary>
	private void RefreshShowFeather()
	{
		List<int> keylist = new List<int> (AllShowItems.Keys);
		
		for(int i=0;i<keylist.Count;i++)
		{
			if(keylist[i] > 10846 && keylist[i] < 10846+FusionData[4])
			{
				if(!FeatherNum.ContainsKey(keylist[i]-1))
				{
					Object.Destroy (AllShowItems[keylist[i]].gameObject);
					AllShowItems.Remove (keylist[i]);
				}
				else
				{
					if(FeatherNum[keylist[i]-1] < FusionData[1])
					{
						Object.Destroy (AllShowItems[keylist[i]].gameObject);
						AllShowItems.Remove (keylist[i]);
					}
				}
			}
		}
		
		foreach(int key in FeatherNum.Keys)
		{
			if(!AllShowItems.ContainsKey(key+1)
			   &&FeatherNum[key] >= FusionData[1] &&  key < 10845+FusionData[4])
			{
				GameObject tempGO = GameObject.Instantiate(ItemPrefab) as GameObject;
				tempGO.name = "1" + "_" + (key+1);
				tempGO.transform.parent = Items;
				tempGO.transform.localPosition = Vector3.zero;
				tempGO.transform.localScale = Vector3.one;
				HCRaw hraw = tempGO.GetComponent<HCRaw>();
				hraw.SetTarget(gameObject);
				hraw.Type = 2;
				hraw.mTypeID = key+1;
				hraw.OpenEffect = true;
				hraw.StartLoading = true;
				hraw.SetEffect(hraw.mTypeID);
				// Material 10846 yields the level-2 feather, since key-10845+1 = 2.
				hraw.Info.text = (key - 10845 + 1)+"级羽毛";
				hraw.Num.text = (FeatherNum[key]/FusionData[1]).ToString();
				
				if(AllItemTex.ContainsKey(key+1) && AllItemTex[key+1] != null)
				{
					hraw.SetItemTexture(AllItemTex[key+1]);
				}
				else
				{
					Dictionary<string,object> tempTex = new Dictionary<string, object>(); 
					tempTex.Add("Key",key+1); 
					tempTex.Add("mItem",hraw);
					StartCoroutine("RefreshTex",tempTex);
				}
				if(!AllShowItems.ContainsKey(key+1))
				{
					AllShowItems.Add(key+1,hraw);
				}
				
				if(SelectedItem != null && SelectedItem.mTypeID == hraw.mTypeID)
				{
					SelectedItem = hraw;					
				}
			}
			else if(AllShowItems.ContainsKey(key+1))
			{
				AllShowItems[key+1].Num.text = (FeatherNum[key]/FusionData[1]).ToString();
			}
		}
		if(SelectedItem != null && SelectedItem.mTypeID > 10846 && SelectedItem.mTypeID < 10846+FusionData[4])
		{
			RefreshSelectedFeather(SelectedItem);
		}
		
		Invoke("ReGridItem",0.25f);
	}
	
	/// <summary>
	/// Reselect-or-clear for a selected feather, using the feather count FusionData[1].
	/// </summary>
	private void RefreshSelectedFeather(HCRaw Feather)
	{
		if(AllShowItems.ContainsKey(Feather.mTypeID))
		{
			IsShowXuanZhong = true;
			UseBindFirst(2,Feather.mTypeID-1);
		}
		else
		{
			if(FusionData[1] <= 4)
			{
				for(int i = 0;i < FusionData[1]; i++)
				{
					SendPostion[i] = int.MaxValue;
					ItemTex[i+1].mainTexture = null;
				}
			}
			ItemTex[0].mainTexture = null;
			SendPostion[4] = int.MaxValue;
			SelectedItem = null;
			IsShowXuanZhong = false;
			mItemEffect.spriteName = string.Empty;
			mItemEffect.atlas = null;
			CurPercent = 0;
			UnloadSelectedLuck();
			ClearOtherItemEffect();
		}
	}
	
	/// <summary>
	/// Every gem kind's level-1 tile uses the same chip 139000, so either all kinds from 0 to
	/// FusionData[6] get a tile with ID 130000+i*100 or all of them are removed. All of them show
	/// the same count, chips/FusionData[2].
	/// </summary>
	private void RefreshShowLevelOneGem()
	{
		if(GemChipNum != null && GemChipNum.ContainsKey(139000))
		{
			if(GemChipNum[139000] >= FusionData[2])
			{
				for(int i=0;i<FusionData[6]+1;i++)
				{
					if(!AllShowItems.ContainsKey(130000+i*100))
					{
						GameObject tempGO = GameObject.Instantiate(ItemPrefab) as GameObject;
						HCRaw hraw = tempGO.GetComponent<HCRaw>();
						string temp = string.Empty;
						// Kind index i maps to both the label and the ID 130000+i*100. Indexes
						// past 5 get the generic label and ID 0.
						switch(i)
						{
						case 0:
							temp = "生命" ;
							hraw.mTypeID = 130000;
							break;
						case 1:
							temp = "物防" ;
							hraw.mTypeID = 130100;
							break;
						case 2:
							temp = "魔防" ;
							hraw.mTypeID = 130200;
							break;
						case 3:
							temp = "物攻" ;
							hraw.mTypeID = 130300;
							break;
						case 4:
							temp = "魔攻" ;
							hraw.mTypeID = 130400;
							break;
						case 5:
							temp = "道攻" ;
							hraw.mTypeID = 130500;
							break;
						default:
							temp = "宝石" ;
							hraw.mTypeID = 0;
							break;
						}
						tempGO.name = "2" + "_" + hraw.mTypeID;
						tempGO.transform.parent = Items;
						tempGO.transform.localPosition = Vector3.zero;
						tempGO.transform.localScale = Vector3.one;
						hraw.SetTarget(gameObject);
						hraw.Type = 3;
						hraw.OpenEffect = true;
						hraw.StartLoading = true;
						hraw.SetEffect(hraw.mTypeID);
						hraw.Info.text = "1级"+temp;
						hraw.Num.text = (GemChipNum[139000]/FusionData[2]).ToString();
						
						if(AllItemTex.ContainsKey(130000+i*100) && AllItemTex[130000+i*100] != null)
						{
							hraw.SetItemTexture(AllItemTex[130000+i*100]);
						}
						else
						{
							Dictionary<string,object> tempTex = new Dictionary<string, object>(); 
							tempTex.Add("Key",130000+i*100); 
							tempTex.Add("mItem",hraw);
							StartCoroutine("RefreshTex",tempTex);
						}
						
						if(!AllShowItems.ContainsKey(hraw.mTypeID))
						{
							AllShowItems.Add(hraw.mTypeID,hraw);
						}
						
						if(SelectedItem != null && SelectedItem.mTypeID == hraw.mTypeID)
						{
							SelectedItem = hraw;					
						}
					}
					else
					{
						AllShowItems[130000+i*100].Num.text = (GemChipNum[139000]/FusionData[2]).ToString();
					}
				}
			}
			else
			{
				for(int i=0;i<FusionData[6]+1;i++)
				{
					if(AllShowItems.ContainsKey(130000+i*100))
					{
						Object.Destroy (AllShowItems[130000+i*100].gameObject);
						AllShowItems.Remove (130000+i*100);
					}
				}
			}
		}
		else
		{
			for(int i=0;i<FusionData[6]+1;i++)
			{
				if(AllShowItems.ContainsKey(130000+i*100))
				{
					Object.Destroy (AllShowItems[130000+i*100].gameObject);
					AllShowItems.Remove (130000+i*100);
				}
			}
		}
		// A selected gem whose offset from 130000 ends in 00 is a level-1 gem, so its chip
		// positions are reselected or the selection is cleared.
		if(SelectedItem != null && SelectedItem.mTypeID/10000 == 13 
		   && (SelectedItem.mTypeID - 130000) % 100 == 0)
		{
			RefreshSelectedLevelOneGem(SelectedItem);
		}
		
		Invoke("ReGridItem",0.25f);
	}
	
	/// <summary>
	/// Level-1 gems take their material positions from chip 139000, not from mTypeID-1.
	/// </summary>
	private void RefreshSelectedLevelOneGem(HCRaw LevelOneGem)
	{
		if(AllShowItems.ContainsKey(LevelOneGem.mTypeID))
		{
			IsShowXuanZhong = true;
			UseBindFirst(3,139000);
		}
		else
		{
			if(FusionData[2] <= 4)
			{
				for(int i = 0;i < FusionData[2]; i++)
				{
					SendPostion[i] = int.MaxValue;
					ItemTex[i+1].mainTexture = null;
				}
			}
			ItemTex[0].mainTexture = null;
			SendPostion[4] = int.MaxValue;
			SelectedItem = null;
			IsShowXuanZhong = false;
			mItemEffect.spriteName = string.Empty;
			mItemEffect.atlas = null;
			CurPercent = 0;
			UnloadSelectedLuck();
			ClearOtherItemEffect();
		}
	}
	
	/// <summary>
	/// Rebuilds gem tiles above level 1. A product tile survives only while its material (key-1)
	/// totals at least FusionData[2] in GemNum.
	/// </summary>
	private void RefreshShowGem()
	{
		List<int> keylist = new List<int> (AllShowItems.Keys);
		
		for(int i=0;i<keylist.Count;i++)
		{
			if(IsGemLevelGreaterThan1(keylist[i]))
			{
				if(!GemNum.ContainsKey(keylist[i]-1))
				{
					Object.Destroy (AllShowItems[keylist[i]].gameObject);
					AllShowItems.Remove (keylist[i]);
				}
				else
				{
					if(GemNum[keylist[i]-1] < FusionData[2])
					{
						Object.Destroy (AllShowItems[keylist[i]].gameObject);
						AllShowItems.Remove (keylist[i]);
					}
				}
			}
		}
		
		foreach(int key in GemNum.Keys)
		{
			if(!AllShowItems.ContainsKey(key+1)
			   &&GemNum[key] >= FusionData[2] &&  (key - 130000) % 100 < FusionData[5] - 1)
			{
				GameObject tempGO = GameObject.Instantiate(ItemPrefab) as GameObject;
				HCRaw hraw = tempGO.GetComponent<HCRaw>();
				string type = (GetGemLevel(key+1)).ToString() + "级";
				string name = GetGemName(key);
				
				tempGO.name = "2" + "_" + (key+1);
				tempGO.transform.parent = Items;
				tempGO.transform.localPosition = Vector3.zero;
				tempGO.transform.localScale = Vector3.one;
				hraw.SetTarget(gameObject);
				hraw.Type = 3;
				hraw.mTypeID = key+1;
				hraw.OpenEffect = true;
				hraw.StartLoading = true;
				hraw.SetEffect(hraw.mTypeID);
				hraw.Info.text = type + name;
				hraw.Num.text = (GemNum[key]/FusionData[2]).ToString();
				
				if(AllItemTex.ContainsKey(key+1) && AllItemTex[key+1] != null)
				{
					hraw.SetItemTexture(AllItemTex[key+1]);
				}
				else
				{
					Dictionary<string,object> tempTex = new Dictionary<string, object>(); 
					tempTex.Add("Key",key+1); 
					tempTex.Add("mItem",hraw);
					StartCoroutine("RefreshTex",tempTex);
				}
				
				if(!AllShowItems.ContainsKey(key+1))
				{
					AllShowItems.Add(key+1,hraw);
				}
				
				if(SelectedItem != null && SelectedItem.mTypeID == hraw.mTypeID)
				{
					SelectedItem = hraw;					
				}
			}
			else if(AllShowItems.ContainsKey(key+1))
			{
				AllShowItems[key+1].Num.text = (GemNum[key]/FusionData[2]).ToString();
			}
		}
		
		// Gems not ending in 00 are level 2 or higher and reselect their gem materials through
		// RefreshSelectedGem.
		if(SelectedItem != null && SelectedItem.mTypeID/10000 == 13 
		   && (SelectedItem.mTypeID - 130000) % 100 != 0)
		{
			RefreshSelectedGem(SelectedItem);
		}
		
		Invoke("ReGridItem",0.25f);
	}
	
	/// <summary>
	/// True for 13xxxx IDs whose level from GetGemLevel is not 1. For example, 130200 is level 1
	/// and returns false.
	/// </summary>
	private bool IsGemLevelGreaterThan1(int typeID)
	{
		if (typeID / 10000 == 13)
		{
			if ((GetGemLevel(typeID)) != 1)
			{
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// True for 13xxxx IDs of level 5 or more. For example, 130305 has level 5+1 = 6.
	/// </summary>
	private bool IsGemLevelGreaterThan4(int typeID)
	{
		if (typeID / 10000 == 13)
		{
			if ((GetGemLevel(typeID)) >= 5)
			{
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// The level is the last two digits plus one. For example, 130203 → 203 → 3 → level 4.
	/// </summary>
	private int GetGemLevel(int typeID)
	{
		return typeID % 1000 % 100 + 1;
	}

	/// <summary>
	/// The kind is the hundreds digit of the last three digits. For example, 130203 → 203/100 = 2.
	/// </summary>
	private string GetGemName(int typeID)
	{
		switch (typeID % 1000/100)
		{
			case 0:
				return "生命";
			case 1:
				return "物防";
			case 2:
				return "魔防";
			case 3:
				return "物攻";
			case 4:
				return "魔攻";
			case 5:
				return "道攻";
			default:
				return "宝石";
		}
	}
	
	private void RefreshSelectedGem(HCRaw Gem)
	{
		if(AllShowItems.ContainsKey(Gem.mTypeID))
		{
			IsShowXuanZhong = true;
			UseBindFirst(3,Gem.mTypeID-1);
		}
		else
		{
			if(FusionData[2] <= 4)
			{
				for(int i = 0;i < FusionData[2]; i++)
				{
					SendPostion[i] = int.MaxValue;
					ItemTex[i+1].mainTexture = null;
				}
			}
			ItemTex[0].mainTexture = null;
			SendPostion[4] = int.MaxValue;
			SelectedItem = null;
			IsShowXuanZhong = false;
			mItemEffect.spriteName = string.Empty;
			mItemEffect.atlas = null;
			CurPercent = 0;
			UnloadSelectedLuck();
			ClearOtherItemEffect();
		}
	}
	
	/// <summary>
	/// Blanks and hides every material frame without touching the slot icons.
	/// </summary>
	private void ClearOtherItemEffect()
	{
		foreach (var temp in otherItemEffect)
		{
			temp.spriteName = string.Empty;
			temp.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Creates a tile for each stone material with enough units under the level cap. Unlike the
	/// refresh path, it does not check for an existing tile, because ClearItems has just emptied
	/// the grid.
	/// </summary>
	private void InitStones()
	{
		if(StoneNum != null)
		{
			foreach(int key in StoneNum.Keys)
			{
				if(StoneNum[key] >= FusionData[0] && key < 12000+FusionData[3])
				{
					GameObject tempGO = GameObject.Instantiate(ItemPrefab) as GameObject;
					tempGO.name = "0" + "_" + (key+1);
					tempGO.transform.parent = Items;
					tempGO.transform.localPosition = Vector3.zero;
					tempGO.transform.localScale = Vector3.one;
					HCRaw hraw = tempGO.GetComponent<HCRaw>();
					hraw.SetTarget(gameObject);
					hraw.Type = 1;
					hraw.mTypeID = key+1;
					hraw.OpenEffect = true;
					hraw.StartLoading = true;
					hraw.SetEffect(hraw.mTypeID);
					hraw.Info.text = "+"+(key - 12000 + 1)+"强化石";
					hraw.Num.text = (StoneNum[key]/FusionData[0]).ToString();
					
					if(AllItemTex.ContainsKey(key+1) && AllItemTex[key+1] != null)
					{
						hraw.SetItemTexture(AllItemTex[key+1]);
					}
					else
					{
						Dictionary<string,object> tempTex = new Dictionary<string, object>(); 
						tempTex.Add("Key",key+1); 
						tempTex.Add("mItem",hraw);
						StartCoroutine("RefreshTex",tempTex);
					}
					if(!AllShowItems.ContainsKey(key+1))
					{
						AllShowItems.Add(key+1,hraw);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// First-build counterpart of RefreshShowWuHun, creating a tile for each WuHun material that
	/// has enough units.
	/// </summary>
	private void InitWuHun()
	{
		if (WuHunNum != null)
		{
			foreach (int key in WuHunNum.Keys)
			{
				if (WuHunNum[key] >= FusionData[9] && key < 19200 + FusionData[10])
				{
					GameObject tempGO = GameObject.Instantiate(ItemPrefab) as GameObject;
					tempGO.name = "0" + "_" + (key+1);
					tempGO.transform.parent = Items;
					tempGO.transform.localPosition = Vector3.zero;
					tempGO.transform.localScale = Vector3.one;
					HCRaw hraw = tempGO.GetComponent<HCRaw>();
					hraw.SetTarget(gameObject);
					hraw.Type = 4;
					hraw.mTypeID = key+1;
					hraw.OpenEffect = true;
					hraw.StartLoading = true;
					hraw.SetEffect(hraw.mTypeID);
					hraw.Info.text = (key - 19200 + 1) + "级武魂";
					hraw.Num.text = (WuHunNum[key]/FusionData[9]).ToString();
					
					if(AllItemTex.ContainsKey(key+1) && AllItemTex[key+1] != null)
					{
						hraw.SetItemTexture(AllItemTex[key+1]);
					}
					else
					{
						Dictionary<string,object> tempTex = new Dictionary<string, object>(); 
						tempTex.Add("Key",key+1); 
						tempTex.Add("mItem",hraw);
						StartCoroutine("RefreshTex",tempTex);
					}
					if(!AllShowItems.ContainsKey(key+1))
					{
						AllShowItems.Add(key+1,hraw);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// First-build counterpart of RefreshShowFeather.
	/// </summary>
	private void InitFeathers()
	{
		if(FeatherNum != null)
		{
			foreach(int key in FeatherNum.Keys)
			{
				if(FeatherNum[key] >= FusionData[1] && key < 10845+FusionData[4])
				{
					GameObject tempGO = GameObject.Instantiate(ItemPrefab) as GameObject;
					tempGO.name = "1" + "_" + (key+1);
					tempGO.transform.parent = Items;
					tempGO.transform.localPosition = Vector3.zero;
					tempGO.transform.localScale = Vector3.one;
					HCRaw hraw = tempGO.GetComponent<HCRaw>();
					hraw.SetTarget(gameObject);
					hraw.Type = 2;
					hraw.mTypeID = key+1;
					hraw.OpenEffect = true;
					hraw.StartLoading = true;
					hraw.SetEffect(hraw.mTypeID);
					hraw.Info.text = (key - 10845 + 1)+"级羽毛";
					hraw.Num.text = (FeatherNum[key]/FusionData[1]).ToString();
					
					if(AllItemTex.ContainsKey(key+1) && AllItemTex[key+1] != null)
					{
						hraw.SetItemTexture(AllItemTex[key+1]);
					}
					else
					{
						Dictionary<string,object> tempTex = new Dictionary<string, object>(); 
						tempTex.Add("Key",key+1); 
						tempTex.Add("mItem",hraw);
						StartCoroutine("RefreshTex",tempTex);
					}
					if(!AllShowItems.ContainsKey(key+1))
					{
						AllShowItems.Add(key+1,hraw);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// First-build counterpart of RefreshShowLevelOneGem. It creates one level-1 tile per gem kind
	/// when chips suffice.
	/// </summary>
	private void InitLevelOneGems()
	{
		if(GemChipNum != null && GemChipNum.ContainsKey(139000))
		{
			if(GemChipNum[139000] >= FusionData[2])
			{
				for(int i=0;i<FusionData[6]+1;i++)
				{
					GameObject tempGO = GameObject.Instantiate(ItemPrefab) as GameObject;
					HCRaw hraw = tempGO.GetComponent<HCRaw>();
					string temp = string.Empty;
					switch(i)
					{
					case 0:
						temp = "生命" ;
						hraw.mTypeID = 130000;
						break;
					case 1:
						temp = "物防" ;
						hraw.mTypeID = 130100;
						break;
					case 2:
						temp = "魔防" ;
						hraw.mTypeID = 130200;
						break;
					case 3:
						temp = "物攻" ;
						hraw.mTypeID = 130300;
						break;
					case 4:
						temp = "魔攻" ;
						hraw.mTypeID = 130400;
						break;
					case 5:
						temp = "道攻" ;
						hraw.mTypeID = 130500;
						break;
					default:
						temp = "宝石" ;
						hraw.mTypeID = 0;
						break;
					}					
					tempGO.name = "2"  + "_" + hraw.mTypeID;
					tempGO.transform.parent = Items;
					tempGO.transform.localPosition = Vector3.zero;
					tempGO.transform.localScale = Vector3.one;
					hraw.SetTarget(gameObject);
					hraw.Type = 3;
					hraw.OpenEffect = true;
					hraw.StartLoading = true;
					hraw.SetEffect(hraw.mTypeID);
					hraw.Info.text = "1级"+temp;
					hraw.Num.text = (GemChipNum[139000]/FusionData[2]).ToString();
					
					if(AllItemTex.ContainsKey(130000+i*100) && AllItemTex[130000+i*100] != null)
					{
						hraw.SetItemTexture(AllItemTex[130000+i*100]);
					}
					else
					{
						Dictionary<string,object> tempTex = new Dictionary<string, object>(); 
						tempTex.Add("Key",130000+i*100); 
						tempTex.Add("mItem",hraw);
						StartCoroutine("RefreshTex",tempTex);
					}
					
					if(!AllShowItems.ContainsKey(hraw.mTypeID))
					{
						AllShowItems.Add(hraw.mTypeID,hraw);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// First-build counterpart of RefreshShowGem, labeling each tile with its kind and product
	/// level.
	/// </summary>
	private void InitGems()
	{
		if(GemNum != null)
		{
			foreach(int key in GemNum.Keys)
			{
				if(GemNum[key] >= FusionData[2] && (key - 130000) % 100 < FusionData[5] - 1)
				{
					GameObject tempGO = GameObject.Instantiate(ItemPrefab) as GameObject;
					HCRaw hraw = tempGO.GetComponent<HCRaw>();
					string type = string.Empty;
					string name = string.Empty;
					switch(key %1000 / 100)
					{
					case 0:
						name = "生命" ;
						break;
					case 1:
						name = "物防" ;
						break;	
					case 2:
						name = "魔防" ;
						break;
					case 3:
						name = "物攻" ;
						break;
					case 4:
						name = "魔攻" ;
						break;
					case 5:
						name = "道攻" ;
						break;
					default:
						name = "宝石" ;
						break;
					}
					// The product level is the material offset plus two. For example, material
					// 130201 (offset 1) gives the level-3 product 130202.
					type = ((key - 130000)%100 + 2).ToString() + "级";
					tempGO.name = "2" + "_" + (key+1);
					tempGO.transform.parent = Items;
					tempGO.transform.localPosition = Vector3.zero;
					tempGO.transform.localScale = Vector3.one;
					hraw.SetTarget(gameObject);
					hraw.Type = 3;
					hraw.mTypeID = key+1;
					hraw.OpenEffect = true;
					hraw.StartLoading = true;
					hraw.SetEffect(hraw.mTypeID);
					hraw.Info.text = type + name;
					hraw.Num.text = (GemNum[key]/FusionData[2]).ToString();
					
					if(AllItemTex.ContainsKey(key+1) && AllItemTex[key+1] != null)
					{
						hraw.SetItemTexture(AllItemTex[key+1]);
					}
					else
					{
						Dictionary<string,object> tempTex = new Dictionary<string, object>(); 
						tempTex.Add("Key",key+1); 
						tempTex.Add("mItem",hraw);
						StartCoroutine("RefreshTex",tempTex);
					}
					
					if(!AllShowItems.ContainsKey(key+1))
					{
						AllShowItems.Add(key+1,hraw);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 自动购买幸运符
	/// </summary>
	public void AutoBuyLuck()
	{
		// Acts as a toggle. When auto-buy is on it is turned off, the charm is unloaded and the
		// panel is toggled. When it is off, a confirmation is asked for before it can be turned
		// on.
		if(IsAutoBuyLuck)
		{
			SendPostion[6] = 0;
			IsAutoBuyLuck = false;
			AutoBuyTip.SetActive(false);
			UnloadSelectedLuck(true);
		}
		else
		{
			#region 参数判断
			if(SelectedItem != null)
			{
				// Auto-buy is refused when the base rate is already 100 or more, or when no
				// product is selected.
				if(CurPercent >= 100)
				{
					Global.Alert("成功率已满,无需购买幸运符!");
					return;
				}
			}
			else
			{
				Global.Alert("请先选择需要合成的道具!");
				return;
			}
			#endregion
			// DigoutResult receives the player's answer.
			_UIMsgReceive.confirmWindow.Init("[FFFF00]选中后系统将自动花费元宝购买相应幸运符[-]",DigoutResult,null,true);
		}
	}
	
	public void DigoutResult(bool result)
	{
		PlaySound();

		if (result)
		{
			// On confirmation the charm is chosen first, then the flag and tip are set and the
			// charm panel slides in.
			AutoLuckCount();
			IsAutoBuyLuck = true;
			AutoBuyTip.SetActive(true);
			ShowLuckClick();
		}
	}
	
	private void AutoLuckCount()
	{
		#region 参数判断
		List<int> Keys = new List<int>();
		// Collects the success bonus of every offered charm and sorts it in ascending order.
		foreach(int key in AllShowLucks.Keys)
		{
			Keys.Add(AllShowLucks[key].AddSuccess);
		}
		Keys.Sort();
		#endregion
		// The largest bonus is chosen when it does not push the rate past 100; otherwise the
		// smallest bonus that reaches 100 is chosen. For example, at 70% with bonuses 10, 20 and
		// 40: 40+70 = 110 > 100, so the loop checks 80, then 90, then 110 and picks 40. At 50%
		// with 10 and 20 it picks 20.
		if(Keys[Keys.Count-1]+CurPercent <= 100)
		{
			foreach(int key in AllShowLucks.Keys)
			{
				if(AllShowLucks[key].AddSuccess == Keys[Keys.Count-1])
				{
					AutoBuyLuckID = key;
					// A charm missing from the bag is bought by sending its type ID in slot 6 with
					// slot 5 empty. An owned charm is used through its bag position instead.
					if(CheckNeedBuyLuck())
					{
						SendPostion[5] = int.MaxValue;
						SendPostion[6] = AutoBuyLuckID;
						SelectedLuckItem = null;
					}
					else
					{
						SendPostion[5] = CheckLuckPos();
						SendPostion[6] = 0;
						SelectedLuckItem = AllShowLucks[key];
					}
					if(AllItemTex.ContainsKey(key) && AllItemTex[key] != null)
					{
						SelectedLuckTex.mainTexture = AllItemTex[key];
					}
					// The count-up animation restarts only when the bonus actually changes.
					if(AddPercent != AllShowLucks[key].AddSuccess)
					{
						AddPercent = AllShowLucks[key].AddSuccess;
						AddIndex = 0;
						StarAddSucc = true;
					}
					break;
				}
			}
		}
		else
		{
			for(int i=0;i<Keys.Count;i++)
			{
				if(Keys[i]+CurPercent >= 100)
				{
					foreach(int key in AllShowLucks.Keys)
					{
						if(AllShowLucks[key].AddSuccess == Keys[i])
						{
							AutoBuyLuckID = key;
							if(CheckNeedBuyLuck())
							{
								SendPostion[5] = int.MaxValue;
								SendPostion[6] = AutoBuyLuckID;
								SelectedLuckItem = null;
							}
							else
							{
								SendPostion[5] = CheckLuckPos();
								SendPostion[6] = 0;
								SelectedLuckItem = AllShowLucks[key];
							}
							if(AllItemTex.ContainsKey(key) && AllItemTex[key] != null)
							{
								SelectedLuckTex.mainTexture = AllItemTex[key];
							}
							if(AddPercent != AllShowLucks[key].AddSuccess)
							{
								AddPercent = AllShowLucks[key].AddSuccess;
								AddIndex = 0;
								StarAddSucc = true;
							}
							break;
						}
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// True when no bag slot holds a charm of AutoBuyLuckID.
	/// </summary>
	private bool CheckNeedBuyLuck()
	{
		foreach(int key in AllmLuckInBag.Keys)
		{
			if(AllmLuckInBag[key].TypeID == AutoBuyLuckID)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns the bag position, which is the AllmLuckInBag key, of the first charm with
	/// AutoBuyLuckID, or int.MaxValue when none is found.
	/// </summary>
	private int CheckLuckPos()
	{
		foreach(int key in AllmLuckInBag.Keys)
		{
			if(AllmLuckInBag[key].TypeID == AutoBuyLuckID)
			{
				return key;
			}
		}
		return int.MaxValue;
	}

	public void HelpButtonClick()
	{
		if(HelpPanel.activeSelf)
		{
			HelpPanel.SetActive(false);
		}
		else
		{
			HelpPanel.SetActive(true);
		}
	}
	
	/// <summary>
	/// Tween callback after the panel slides in. It marks the panel as shown and turns its toggle
	/// back on.
	/// </summary>
	private void MoveOut()
	{
		AllLuckShowState = 1;
		ShowLuckBox.enabled = true;
	}
	
	/// <summary>
	/// Tween callback after the panel slides out. It hides the panel and ends auto-buy mode.
	/// </summary>
	private void MoveBack()
	{
		AllLuckShowState = 0;
		ShowLuckBox.enabled = true;
		AllLucks.SetActive(false);
		if(IsAutoBuyLuck)
		{
			IsAutoBuyLuck = false;
			AutoBuyTip.SetActive(false);
		}
	}
	
	public void PlaySound()
	{
		Global.OpenCloseSound();
	}
	
	/// <summary>
	/// 切换道具
	/// </summary>
	public void ItemInstantiate()
	{
		// The existing tiles are cleared first so the chosen filter starts from an empty grid.
		// Only filter 0 includes WuHun, and values other than 0 to 3 leave the grid empty.
		ClearItems();
		switch(ShowItemByType)
		{
		case 0:
			InitStones ();
			InitFeathers();
			InitLevelOneGems();
			InitGems();
			InitWuHun ();
			ShowItemByType = 1;
			break;
		case 1:
			InitStones ();
			ShowItemByType = 2;
			break;
		case 2:
			InitFeathers();
			ShowItemByType = 3;
			break;
		case 3:
			InitLevelOneGems();
			InitGems();
			ShowItemByType = 0;
			break;
		}
	}

	/// <summary>
	/// Empty state: every slot icon and frame is hidden, every SendPostion entry is set to
	/// int.MaxValue except the last, which is set to 0 for no auto-buy, and both selections are
	/// nulled.
	/// </summary>
	private void ClearAllPos()
	{
		for(int i = 0;i<ItemTex.Count; i++)
		{
			ItemTex[i].mainTexture = null;
			ItemTex[i].gameObject.SetActive(false);
		}
		foreach (var temp in otherItemEffect)
		{
			temp.spriteName = string.Empty;
			temp.gameObject.SetActive(false);
		}
		SetSelectedLuckTex(null);
		for(int j = 0;j<SendPostion.Count;j++)
		{
			SendPostion[j] = int.MaxValue;
			if(j == SendPostion.Count-1)
			{
				SendPostion[j] = 0;
			}
		}
		SelectedItem = SelectedLuckItem = null;
	}
	
	/// <summary>
	/// 重新排序Item
	/// </summary>
	private void ReGridItem()
	{
		// The highlight is hidden while tiles move and is put back at XZPos afterwards when a
		// selection survived the refresh.
		XuanZhong.gameObject.SetActive(false);
		
		UIGrid temp = Items.gameObject.GetComponent<UIGrid>();
		if(!temp.enabled)
		{
			temp.enabled = true;
		}
		// Alphabetic sorting uses the name prefixes: "0_" for stones and WuHun, "1_" for feathers,
		// "2_" for gems and "4_None" for placeholders. Placeholders therefore sort last. The grid
		// is enabled only for the duration of the reposition.
		temp.sorting = UIGrid.Sorting.Alphabetic;
		temp.Reposition();
		if(temp.enabled)
		{
			temp.enabled = false;
		}
		LoadingRound.SetActive(false);
		Items.gameObject.SetActive(true);
		
		if(IsShowXuanZhong)
		{
			XuanZhong.transform.localPosition = XZPos;
			XuanZhong.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Hides the tile grid behind the spinner and destroys every tile except the "5_XuanZhong"
	/// highlight. It also removes any leftover SpringPanel so a running scroll spring does not move
	/// the rebuilt grid.
	/// </summary>
	private void ClearItems()
	{
		Items.gameObject.SetActive(false);
		LoadingRound.SetActive(true);
		foreach(Transform item in Items)
		{
			if(item.name != "5_XuanZhong")
			{
				Object.Destroy(item.gameObject);
			}
		}
		SpringPanel mSpringPanel = Items.gameObject.GetComponent<SpringPanel>();
		if(mSpringPanel != null)
		{
			Object.Destroy(mSpringPanel);
		}
	}
	
	public void ReSetScroll()
	{
		// Resets the scrollbar to a size of 0.16667 and its foreground scale to one.
		mScroll.barSize = 0.16667f;
		mScroll.Velvovan_IsChange = true;
		mScroll.foregroundWidget.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Sizes and places the charm panel pieces for one row (height 220) or two rows (height 320).
	/// In the two-row layout the corner piece and the toggle collider get a 180 rotation. The
	/// panel's hidden position is set to the same offset ShowLuckClick slides back to.
	/// </summary>
	private void LuckKuangBgInit()
	{
		int x;
		if (isSmallLuck)
		{
			AutoBuyTip.transform.parent.localPosition = new Vector3(-20, -50, 0);
			LuckKuang[0].height = 220;
			LuckKuang[7].width = LuckKuang[8].width = x = 150;
			LuckKuang[1].transform.localPosition = new Vector3(-245, 85, 0);
			LuckKuang[2].transform.localPosition = new Vector3(245, 85, 0);
			LuckKuang[3].transform.localPosition = new Vector3(-245, -85, 0);
			LuckKuang[4].transform.localPosition = new Vector3(245, -85, 0);
			LuckKuang[5].transform.localPosition = new Vector3(0, 85, 0);
			LuckKuang[6].transform.localPosition = new Vector3(0, -85, 0);
			LuckKuang[9].transform.localPosition = new Vector3(-251, 91, 0);
			LuckKuang[9].transform.localRotation = new Quaternion(0, 0, 0, 0);
			ShowLuckBox.transform.localPosition = new Vector3(231, -137, 0);
			ShowLuckBox.transform.localRotation = new Quaternion(0, 0, 0, 0);
			AllLucks.transform.localPosition = new Vector3(-540, 220, 0);
			mClipping.transform.localPosition = new Vector3(463, -228, 0);
			mClipping.baseClipRegion = new Vector4(0,0,540,220);
		}
		else
		{
			AutoBuyTip.transform.parent.localPosition = new Vector3(-20, -100, 0);
			LuckKuang[0].height = 320;
			LuckKuang[7].width = LuckKuang[8].width = x = 250;
			LuckKuang[1].transform.localPosition = new Vector3(-245, 135, 0);
			LuckKuang[2].transform.localPosition = new Vector3(245, 135, 0);
			LuckKuang[3].transform.localPosition = new Vector3(-245, -135, 0);
			LuckKuang[4].transform.localPosition = new Vector3(245, -135, 0);
			LuckKuang[5].transform.localPosition = new Vector3(0, 135, 0);
			LuckKuang[6].transform.localPosition = new Vector3(0, -135, 0);
			LuckKuang[9].transform.localPosition = new Vector3(-251, -141, 0);
			LuckKuang[9].transform.localRotation = new Quaternion(180, 0, 0, 0);
			ShowLuckBox.transform.localPosition = new Vector3(231, -78, 0);
			ShowLuckBox.transform.localRotation = new Quaternion(180, 0, 0, 0);
			AllLucks.transform.localPosition = new Vector3(-540, -320, 0);
			mClipping.transform.localPosition = new Vector3(463, 63, 0);
			mClipping.baseClipRegion = new Vector4(0,0,540,320);
		}
		ShowLuckBox.gameObject.SetActive(true);
	}
	/// <summary>
	/// 检查背包中的合成道具
	/// </summary>
	/// <param name="IsFirstOpen">是否是第一次打开合成.</param>
	private void CheckFusionItemsInBag(bool IsFirstOpen)
	{
		#region init
		// Every per-slot record and total is rebuilt from scratch on each scan, as is the tile
		// table.
		GemNum.Clear();
		AllmGemInBag.Clear();
		GemChipNum.Clear();
		AllmGemChipInBag.Clear();
		LuckNum.Clear();
		AllmLuckInBag.Clear();
		StoneNum.Clear();
		AllmStoneInBag.Clear();
		FeatherNum.Clear();
		AllmFeatherInBag.Clear();
		WuHunNum.Clear();
		AllWuHunInBag.Clear();
		AllShowItems.Clear();
		NoneItemIndex = 0;
		#endregion
		// The bag dictionary stays locked for the whole scan and the totals, and bag slots 0 to 49
		// are read.
		lock(Global.mInterClient.mMainCharacter.mItems)
		{
			for(int i=0; i<50; i++)
			{
				if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
				{
					InterMsg.InterItem it = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[i];
					// The order of checks decides the category. Subtype 201 counts as a charm
					// before any ID range is tested. A 13xxxx ID counts as a chip when its
					// hundreds digit equals FusionData[7] and as a gem otherwise.
					if(it.mSubType == 201)
					{
						AddItem(5,it);
					}
					else if(it.mTypeID >= 12001 && it.mTypeID < 12001+FusionData[3])
					{
						AddItem(1,it);
					}
					else if(it.mTypeID >= 10846 && it.mTypeID < 10846+FusionData[4])
					{
						AddItem(2,it);
					}
					else if(it.mTypeID/10000 == 13)
					{
						if((it.mTypeID%1000/100) == FusionData[7])
						{
							AddItem(4,it);
						}
						else
						{
							AddItem(3,it);
						}
					}
					else if(it.mTypeID >= 19201 && it.mTypeID < 19201+FusionData[10])
					{
						AddItem(6,it);
					}
				}
			}
			
			CountItemNum();
		}
		// The first open builds the tiles through the current filter. Later scans clear the grid
		// and rebuild charms and every product kind through the Refresh methods, which also
		// reselect slot positions.
		if(IsFirstOpen)
		{
			ItemInstantiate();
			IsShowXuanZhong = false;
			Invoke("ReGridItem",0.25f);
		}
		else
		{
			ClearItems();
			RefreshShowLuck();
			RefreshShowStone();
			RefreshShowFeather();
			RefreshShowLevelOneGem();
			RefreshShowGem();
			RefreshShowWuHun();
		}
		// Placeholders are added after the real tiles so the grid always shows at least twelve
		// cells.
		NoneItemInstantiate();
	}
	
	private void NoneItemInstantiate()
	{
		// Pads to twelve tiles. For example, 5 products give 7 placeholders. With twelve or more
		// products the loop does not run.
		if(AllShowItems != null)
			NoneItemIndex = 12-AllShowItems.Keys.Count;
		else
			NoneItemIndex=12;
		for(int i=0; i<NoneItemIndex; i++)
		{
			GameObject tempGO = GameObject.Instantiate(ItemPrefab) as GameObject;
			tempGO.name = "4_None";
			tempGO.transform.parent = Items;
			tempGO.transform.localPosition = Vector3.zero;
			tempGO.transform.localScale = Vector3.one;
			// Placeholders get a solid collider instead of a trigger.
			tempGO.GetComponent<BoxCollider>().isTrigger = false;
			HCRaw hraw = tempGO.GetComponent<HCRaw>();
			hraw.SetTarget(gameObject);
		}
	}
	
	/// <summary>
	/// Turns one bag slot into a typed record. The Type codes are 1 stone, 2 feather, 3 gem, 4
	/// chip, 5 charm and 6 WuHun. Bit 1 of mItemFlags marks the item as bound. The record is stored
	/// under its bag position, so a repeated position replaces the earlier record.
	/// </summary>
	private void AddItem(int Type,InterMsg.InterItem it)
	{
		switch(Type)
		{
		case 1:
			Stones stone = new Stones();
			stone.TypeID = it.mTypeID;
			stone.Pos = it.mPosition;
			stone.Num = it.mZipNum;
			if((1&it.mItemFlags)!=0)
				stone.Bind = true;
			else
				stone.Bind = false;
			// Stone level is the last two digits of the ID, and feather and WuHun levels are
			// offsets from 10845 and 19200.
			stone.Level = it.mTypeID%100;
			
			if(Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
			{
				InterMsg.InterItemDef temp = Global.mInterClient.mItemDesp2[it.mTypeID];
				// The icon is loaded from the local data path built from its icon ID. The texture
				// stays unset when the bytes or the decode are missing.
				string url = ToolsID2String.tran(temp.mIconID);
				string path = "data/i/" + url + ".png";
				byte[] texdata = Global.netload.LoadData(path,1042);
				if(texdata != null)
				{
					Texture2D newtex = new Texture2D(4,4,Global.TextureFormatMode,false);
					newtex = Global.byte2texture(texdata);
					if(newtex != null)
					{
						stone.mTex = newtex;
						newtex = null;
					}
					texdata = null;
				}
			}
			
			if(!AllmStoneInBag.ContainsKey(it.mPosition))
				AllmStoneInBag.Add(it.mPosition,stone);
			else
				AllmStoneInBag[it.mPosition] = stone;
			break;
		case 2:
			Feathers feather = new Feathers();
			feather.TypeID = it.mTypeID;
			feather.Pos = it.mPosition;
			feather.Num = it.mZipNum;
			if((1&it.mItemFlags)!=0)
				feather.Bind = true;
			else
				feather.Bind = false;
			feather.Level = it.mTypeID - 10845;
			
			if(Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
			{
				InterMsg.InterItemDef temp = Global.mInterClient.mItemDesp2[it.mTypeID];
				string url = ToolsID2String.tran(temp.mIconID);
				string path = "data/i/" + url + ".png";
				byte[] texdata = Global.netload.LoadData(path,1042);
				if(texdata != null)
				{
					Texture2D newtex = new Texture2D(4,4,Global.TextureFormatMode,false);
					newtex = Global.byte2texture(texdata);
					if(newtex != null)
					{
						feather.mTex = newtex;
						newtex = null;
					}
					texdata = null;
				}
			}
			
			if(!AllmFeatherInBag.ContainsKey(it.mPosition))
				AllmFeatherInBag.Add(it.mPosition,feather);
			else
				AllmFeatherInBag[it.mPosition] = feather;
			break;
		case 3:
			Gems gem = new Gems();
			gem.TypeID = it.mTypeID;
			gem.Pos = it.mPosition;
			// The gem kind is the hundreds digit and the level is the last two digits plus one, as
			// in GetGemLevel and GetGemName.
			gem.Type = it.mTypeID%1000/100;
			gem.Level = it.mTypeID%1000%100+1;
			gem.Num = it.mZipNum;
			if((1&it.mItemFlags)!=0)
				gem.Bind = true;
			else
				gem.Bind = false;
			if(Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
			{
				InterMsg.InterItemDef temp = Global.mInterClient.mItemDesp2[it.mTypeID];
				string url = ToolsID2String.tran(temp.mIconID);
				string path = "data/i/" + url + ".png";
				byte[] texdata = Global.netload.LoadData(path,1042);
				if(texdata != null)
				{
					Texture2D newtex = new Texture2D(4,4,Global.TextureFormatMode,false);
					newtex = Global.byte2texture(texdata);
					if(newtex != null)
					{
						gem.mTex = newtex;
						newtex = null;
					}
					texdata = null;
				}
			}
			
			if(!AllmGemInBag.ContainsKey(it.mPosition))
				AllmGemInBag.Add(it.mPosition,gem);
			else
				AllmGemInBag[it.mPosition] = gem;
			break;
		case 4:
			GemChips gemchip = new GemChips();
			gemchip.TypeID = it.mTypeID;
			gemchip.Pos = it.mPosition;
			gemchip.Num = it.mZipNum;
			if((1&it.mItemFlags)!=0)
				gemchip.Bind = true;
			else
				gemchip.Bind = false;
			
			if(Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
			{
				InterMsg.InterItemDef temp = Global.mInterClient.mItemDesp2[it.mTypeID];
				string url = ToolsID2String.tran(temp.mIconID);
				string path = "data/i/" + url + ".png";
				byte[] texdata = Global.netload.LoadData(path,1042);
				if(texdata != null)
				{
					Texture2D newtex = new Texture2D(4,4,Global.TextureFormatMode,false);
					newtex = Global.byte2texture(texdata);
					if(newtex != null)
					{
						gemchip.mTex = newtex;
						newtex = null;
					}
					texdata = null;
				}
			}
			
			if(!AllmGemChipInBag.ContainsKey(it.mPosition))
				AllmGemChipInBag.Add(it.mPosition,gemchip);
			else
				AllmGemChipInBag[it.mPosition] = gemchip;
			break;
		case 5:
			LuckyItems tempLuck = new LuckyItems();
			tempLuck.TypeID = it.mTypeID;
			tempLuck.Pos = it.mPosition;
			tempLuck.Num = it.mZipNum;
			if((1&it.mItemFlags)!=0)
				tempLuck.Bind = true;
			else
				tempLuck.Bind = false;
			if(Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
			{
				InterMsg.InterItemDef temp = Global.mInterClient.mItemDesp2[it.mTypeID];
				// Charms also record their success bonus from the definition.
				tempLuck.AddLuckPoint = temp.mLuck;
				string url = ToolsID2String.tran(temp.mIconID);
				string path = "data/i/" + url + ".png";
				byte[] texdata = Global.netload.LoadData(path,1042);
				if(texdata != null)
				{
					Texture2D newtex = new Texture2D(4,4,Global.TextureFormatMode,false);
					newtex = Global.byte2texture(texdata);
					if(newtex != null)
					{
						tempLuck.mTex = newtex;
						newtex = null;
					}
					texdata = null;
				}
			}
			
			if(!AllmLuckInBag.ContainsKey(it.mPosition))
				AllmLuckInBag.Add(it.mPosition,tempLuck);
			else
				AllmLuckInBag[it.mPosition] = tempLuck;
			break;
			
		case 6:
			WuHun wuhun = new WuHun();
			wuhun.TypeID = it.mTypeID;
			wuhun.Pos = it.mPosition;
			wuhun.Num = it.mZipNum;
			if((1&it.mItemFlags)!=0)
			{
				wuhun.Bind = true;
			}
			else
			{
				wuhun.Bind = false;
			}
			wuhun.Level = it.mTypeID - 19200;
			
			if(Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
			{
				InterMsg.InterItemDef temp = Global.mInterClient.mItemDesp2[it.mTypeID];
				string url = ToolsID2String.tran(temp.mIconID);
				string path = "data/i/" + url + ".png";
				byte[] texdata = Global.netload.LoadData(path,1042);
				if(texdata != null)
				{
					Texture2D newtex = new Texture2D(4,4,Global.TextureFormatMode,false);
					newtex = Global.byte2texture(texdata);
					if(newtex != null)
					{
						wuhun.mTex = newtex;
						newtex = null;
					}
					texdata = null;
				}
			}
			
			if(!AllWuHunInBag.ContainsKey(it.mPosition))
				AllWuHunInBag.Add(it.mPosition,wuhun);
			else
				AllWuHunInBag[it.mPosition] = wuhun;
			break;
		}
	}
	
	/// <summary>
	/// Sums units per type ID across bag slots. For example, two slots of 12003 holding 5 and 4
	/// give StoneNum[12003] = 9. Gems are summed under the normalized ID so that matching gems
	/// share one total.
	/// </summary>
	private void CountItemNum()
	{
		foreach(int key in AllmStoneInBag.Keys)
		{
			if(!StoneNum.ContainsKey(AllmStoneInBag[key].TypeID))
			{
				StoneNum.Add(AllmStoneInBag[key].TypeID,AllmStoneInBag[key].Num);
			}
			else
			{
				StoneNum[AllmStoneInBag[key].TypeID] += AllmStoneInBag[key].Num;
			}
		}
		foreach(int key in AllmFeatherInBag.Keys)
		{
			if(!FeatherNum.ContainsKey(AllmFeatherInBag[key].TypeID))
			{
				FeatherNum.Add(AllmFeatherInBag[key].TypeID,AllmFeatherInBag[key].Num);
			}
			else
			{
				FeatherNum[AllmFeatherInBag[key].TypeID] += AllmFeatherInBag[key].Num;
			}
		}
		foreach(int key in AllmGemInBag.Keys)
		{
			int typeId = (AllmGemInBag[key].TypeID%1000)+130000;
			if(!GemNum.ContainsKey(typeId))
			{
				GemNum.Add(typeId,AllmGemInBag[key].Num);
			}
			else
			{
				GemNum[typeId] += AllmGemInBag[key].Num;
			}
		}
		foreach(int key in AllmGemChipInBag.Keys)
		{
			if(!GemChipNum.ContainsKey(AllmGemChipInBag[key].TypeID))
			{
				GemChipNum.Add(AllmGemChipInBag[key].TypeID,AllmGemChipInBag[key].Num);
			}
			else
			{
				GemChipNum[AllmGemChipInBag[key].TypeID] += AllmGemChipInBag[key].Num;
			}
		}
		foreach(int key in AllmLuckInBag.Keys)
		{
			if(!LuckNum.ContainsKey(AllmLuckInBag[key].TypeID))
			{
				LuckNum.Add(AllmLuckInBag[key].TypeID,AllmLuckInBag[key].Num);
			}
			else
			{
				LuckNum[AllmLuckInBag[key].TypeID] += AllmLuckInBag[key].Num;
			}
		}
		foreach(int key in AllWuHunInBag.Keys)
		{
			if(!WuHunNum.ContainsKey(AllWuHunInBag[key].TypeID))
			{
				WuHunNum.Add(AllWuHunInBag[key].TypeID,AllWuHunInBag[key].Num);
			}
			else
			{
				WuHunNum[AllWuHunInBag[key].TypeID] += AllWuHunInBag[key].Num;
			}
		}
	}
	
	/// <summary>
	/// Polls every 0.5 s, with no limit, until the icon for the given key is cached, then sets it
	/// on the tile.
	/// </summary>
	private IEnumerator RefreshTex(object obj)
	{
		yield return new WaitForSeconds(0.5f);
		ReSetTex(obj);
	}
	
	private void ReSetTex(object obj)
	{
		Dictionary<string, object> temp = (Dictionary<string, object>)obj;
		int key = (int)temp["Key"];
		HCRaw hraw = (HCRaw)temp["mItem"];
		if(AllItemTex.ContainsKey(key) && AllItemTex[key] != null)
		{
			hraw.SetItemTexture(AllItemTex[key]);
		}
		else
		{
			Dictionary<string,object> tempTex = new Dictionary<string, object>(); 
			tempTex.Add("Key",key); 
			tempTex.Add("mItem",hraw);
			StartCoroutine("RefreshTex",tempTex);
		}
	}
	
	/// <summary>
	/// Like RefreshTex, but writes straight to a charm's UITexture and makes it visible once the
	/// icon arrives.
	/// </summary>
	private IEnumerator RefreshLuck(object obj)
	{
		yield return new WaitForSeconds(0.5f);
		ReSetLuck(obj);
	}
	
	private void ReSetLuck(object obj)
	{
		Dictionary<string, object> temp = (Dictionary<string, object>)obj;
		int key = (int)temp["Key"];
		UITexture luck = (UITexture)temp["mLuck"];
		if(AllItemTex.ContainsKey(key) && AllItemTex[key] != null)
		{
			luck.mainTexture = AllItemTex[key];
			luck.gameObject.SetActive(true);
		}
		else
		{
			Dictionary<string,object> tempTex = new Dictionary<string, object>(); 
			tempTex.Add("Key",key); 
			tempTex.Add("mLuck",luck);
			StartCoroutine("RefreshLuck",tempTex);
		}
	}
	
	/// <summary>
	/// Adds a null entry for each known definition before loading it, so pollers can tell it is
	/// pending. The decoded icon is stored as the main texture of a new material built with
	/// Item_Shader. Unknown definitions are requested from the server and retried every 0.5 s
	/// through UpdataInterDef.
	/// </summary>
	private void GetItemTex(int TypeID) 
	{ 
		lock(Global.mInterClient.mItemDesp2) 
		{ 
			if(Global.mInterClient.mItemDesp2.ContainsKey(TypeID)) 
			{
				if(!AllItemTex.ContainsKey(TypeID))
				{
					AllItemTex.Add(TypeID,null);
				}
				InterMsg.InterItemDef temp = Global.mInterClient.mItemDesp2[TypeID];
				string url = ToolsID2String.tran(temp.mIconID);
				string path = "data/i/" + url + ".png"; 
				byte[] texdata = Global.netload.LoadData(path,1042); 
				if(texdata != null) 
				{ 
					Texture2D newtex = new Texture2D(4,4,Global.TextureFormatMode,false); 
					newtex = Global.byte2texture(texdata); 
					if(newtex != null) 
					{ 
						Material newmat = new Material(Item_Shader); 
						newmat.mainTexture = newtex;
						if(AllItemTex.ContainsKey(TypeID))
						{
							AllItemTex[TypeID] = newmat.mainTexture;
						}
						newtex = null; 
						newmat = null; 
					} 
					texdata = null;
				}
			}
			else
			{
				Global.mInterClient.GetItemDesp(TypeID); 
				Dictionary<string,int> temp = new Dictionary<string, int>(); 
				temp.Add("typeid",TypeID); 
				StartCoroutine("UpdataInterDef",temp); 
			} 
		} 
	}
	
	private IEnumerator UpdataInterDef(object obj)
	{
		yield return new WaitForSeconds(0.5f);
		RefreshItemDef(obj);
	}
	
	/// <summary>
	/// Retry step for GetItemTex. It loads the icon once the definition exists; otherwise it asks
	/// the server again and schedules another try.
	/// </summary>
	private void RefreshItemDef(object obj)
	{
		Dictionary<string, int> temp = (Dictionary<string, int>)obj;
		int key = temp["typeid"];
		lock(Global.mInterClient.mItemDesp2)
		{
			if(Global.mInterClient.mItemDesp2.ContainsKey(key))
			{
				if(!AllItemTex.ContainsKey(key))
				{
					AllItemTex.Add(key,null);
				}
				InterMsg.InterItemDef def = Global.mInterClient.mItemDesp2[key];
				string url = ToolsID2String.tran(def.mIconID);
				string path = "data/i/" + url + ".png";
				byte[] texdata = Global.netload.LoadData(path,1042);
				if(texdata != null) 
				{ 
					Texture2D newtex = new Texture2D(4,4,Global.TextureFormatMode,false); 
					newtex = Global.byte2texture(texdata); 
					if(newtex != null) 
					{ 
						Material newmat = new Material(Item_Shader); 
						newmat.mainTexture = newtex;
						if(AllItemTex.ContainsKey(key))
						{
							AllItemTex[key] = newmat.mainTexture;
						}
						newtex = null; 
						newmat = null; 
					} 
					texdata = null;
				}
			}
			else
			{
				Global.mInterClient.GetItemDesp(key);
				temp = new Dictionary<string, int>(); 
				temp.Add("typeid",key);
				StartCoroutine("UpdataInterDef",temp); 
			}
		}
	}
	
	/// <summary>
	/// Called with an icon path that has become available. It reloads the cached texture for every
	/// type ID whose icon path, built the same way as in GetItemTex, equals that path.
	/// </summary>
	public void Update_ItemIcon(string url)
	{
		List<int> keylist = new List<int> (AllItemTex.Keys);
		for(int i=0;i<keylist.Count;i++)
		{
			if(Global.mInterClient.mItemDesp2.ContainsKey(keylist[i]))
			{
				InterMsg.InterItemDef def = Global.mInterClient.mItemDesp2[keylist[i]];
				string newurl = ToolsID2String.tran(def.mIconID);
				string path = "data/i/" + newurl + ".png";
				if(path == url)
				{
					byte[] texdata = Global.netload.LoadData(path,1042);
					if(texdata != null) 
					{ 
						Texture2D newtex = new Texture2D(4,4,Global.TextureFormatMode,false); 
						newtex = Global.byte2texture(texdata); 
						if(newtex != null) 
						{ 
							Material newmat = new Material(Item_Shader); 
							newmat.mainTexture = newtex;
							if(AllItemTex.ContainsKey(keylist[i]))
							{
								AllItemTex[keylist[i]] = newmat.mainTexture;
							}
							newtex = null; 
							newmat = null; 
						} 
						texdata = null;
					}
				}
			}
		}
	}
		
	private IEnumerator UpdataLuckDef(object param)
	{
		yield return new WaitForSeconds(0.5f);
		RefreshLuckDef(param);
	}
	
	/// <summary>
	/// Retry step for AllLuckInit. Once the charm definition arrives, it labels the tile, applies
	/// the same owned or gray rules and records it in AllShowLucks; otherwise it requests the
	/// definition again.
	/// </summary>
	private void RefreshLuckDef(object tmp)
	{
		Dictionary<string, object> temp = (Dictionary<string, object>)tmp;
		int key = (int)temp["typeid"];
		HCRaw luck = (HCRaw)temp["mItem"];
		bool IsLuckInBag = false;
		lock(Global.mInterClient.mItemDesp2) 
		{
			if(Global.mInterClient.mItemDesp2.ContainsKey(key))
			{
				IsLuckInBag = true;
				InterMsg.InterItemDef def = Global.mInterClient.mItemDesp2[key];
				luck.gameObject.name = key.ToString();
				luck.Num.color = Color.gray;
				luck.Num.text = def.mLuck.ToString()+"%\n幸运符";
				luck.AddSuccess = def.mLuck;
				if(LuckNum != null && LuckNum.ContainsKey(key))
				{
					luck.GetComponent<BoxCollider>().enabled = true;
					foreach(int tempkey in AllmLuckInBag.Keys)
					{
						if(AllmLuckInBag[tempkey].TypeID == key)
						{
							luck.Num.color = new Color(0.8039216f, 0.57254905f, 0.03137255f);
							if(AllmLuckInBag[tempkey].Bind)
							{
								luck.mLuckPos = AllmLuckInBag[tempkey].Pos;
								break;
							}
							else
							{
								luck.mLuckPos = AllmLuckInBag[tempkey].Pos;
							}
						}
					}
					if(AllItemTex.ContainsKey(key) && AllItemTex[key] != null)
					{
						luck.SetItemTexture(AllItemTex[key]);
					}
					else
					{
						Dictionary<string,object> tempTex = new Dictionary<string, object>(); 
						tempTex.Add("Key",key); 
						tempTex.Add("mLuck",luck.ItemTex);
						StartCoroutine("RefreshLuck",tempTex);
					}
				}
				else
				{
					luck.GetComponent<BoxCollider>().enabled = false;
					luck.ClearItemTexture();
					luck.Clear();
				}
				if(!AllShowLucks.ContainsKey(key))
				{
					AllShowLucks.Add(key,luck);
				}
				else
				{
					AllShowLucks[key] = luck;
				}
			}
			if(!IsLuckInBag)
			{
				Global.mInterClient.GetItemDesp(key);
				temp = new Dictionary<string, object>();
				temp.Add("typeid",key);
				temp.Add("mItem",luck);
				StartCoroutine("UpdataLuckDef",temp);
			}
		}
	}
	
	/// <summary>
	/// Closes the charm panel only when it is fully shown (state 1), and always hides the help
	/// panel.
	/// </summary>
	private void OtherClick()
	{
		if(AllLuckShowState == 1)
		{
			ShowLuckClick();
		}
		HelpPanel.SetActive(false);
	}
}
