/*
 * Drives the stripping panel: it lists upgraded equipment, lets the player pick one item and
 * optionally a luck charm, shows the success rate, cost and resulting stone, and sends the request
 * after a short effect. Start resets the labels, reads the cost type and charm IDs out of
 * BoLiData, scans the bag for charms and builds the equipment rows, auto-selecting the first row
 * once its icon is present. Clicks reach Equip_Click and Luck_Click by SendMessage from the row
 * and charm components. The choices collect in SendPostion, which SendMsgToServer passes to
 * ExtractUpgradeStone, and BoLiResult then rescans the bag and rebuilds the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Engine.Utility;

/// <summary>
/// Needs a ParticleRenderQ and a UIPanel on the same GameObject, since Awake reads both, and a
/// SendPostion list assigned with at least three entries, since it is never created here.
/// </summary>
public class BoLi : MonoBehaviour
{
	/// <summary>
	/// Shader for the throwaway Material each icon load builds; only its mainTexture is kept in
	/// AllItemTex.
	/// </summary>
	public Shader Item_Shader;
	
	/// <summary>
	/// Frame pieces of the charm panel; LuckKuangBgInit indexes entries 0 to 9, so the list needs
	/// ten.
	/// </summary>
	public List<UISprite> LuckKuang = new List<UISprite>();
	/// <summary>
	/// Clip panel whose region LuckKuangBgInit sizes to 540 by 220 for one row of charms or 540 by
	/// 320 for two.
	/// </summary>
	public UIPanel mClipping;
	
	public UISprite NeedType;//消耗类型：元宝，绑定元宝，铜钱
	public UISprite BeforeEquipEffect;//待剥离装备光效
	public UISprite AfterEquipEffect;//剥离后装备光效
	public UISprite GetStoneEffect;//获得强化石光效
	public EquipStar BeforeStar;
	public EquipStar AfterStar;
	/// <summary>
	/// Item last chosen in Equip_Click; RefreshEquipStar reinitialises both star rows from it every
	/// 0.2 seconds, and LabelAndSendPosInit clears it.
	/// </summary>
	private InterMsg.InterItem selectItem;

	//----------------------左侧----------------------
	public Transform ZhuangBei;//装备滚动面板的父节点
	public List<AudioSource> Sound = new List<AudioSource>();//播放声音
	//----------------------右侧----------------------
	public Transform Lucks;//幸运符父物体
	public BoxCollider ShowLuckBox;//幸运符选择打开碰撞体
	public UITexture BeforeEquipTex;//被剥离装备贴图
	public UITexture AfterEquipTex;//被剥离装备贴图
	public UITexture GetStoneTex;//获得强化石贴图
	public UITexture SelectedLuckTex;//选择的幸运符贴图
	public UISprite SelectedLuckItemEffect;//选择的幸运符光效
	public UILabel BeforeEquipName;//装备名称
	public UILabel BeforeEquipUpgrade;//装备强化等级
	public UILabel AfterEquipName;//装备剥离后的名称
	public UILabel LuckItemName;//选择的幸运符的名称
	public UILabel GetStoneName;//获得强化石的品质
	public UILabel SuccessPercent;//剥离产出率
	public UILabel NeedGold;//需求铜钱
	public GameObject LeftXuanZhong;//左侧装备选中框
	public GameObject ZhuangBeiPrefab;//装备预制体
	public GameObject HelpPanel;//帮助面板
	public GameObject AllLucks;//幸运符播放的父节点，对应不同幸运符时会改位置。
	public GameObject LuckPrefab;//幸运符预制体父节点
	public GameObject UnloadLuck;//卸下幸运符按钮
	public GameObject AutoBuyTip;//自动购买幸运符提示
	public GameObject TeXiao;
	//粒子数组list，第0个播放烧EQUIP特效，第1个播放装备箱子,第2个播放烧幸运符,第3个播放幸运符转动特效，第4个第5个播放出装备 
	public List <GameObject> LuckTeXiao = new List<GameObject>();
	//0:强化石最高等级 1:铜钱与元宝的使用先后顺序(0:先后 1:后先)
	public List<int> FusionData = new List<int>();
	/// <summary>
	/// Only the part before the first '?' is read, split on ':'. Segment 0 holds '_'-separated
	/// success rates indexed by upgrade count minus one, segment 1 is 'type#costs' with
	/// '_'-separated costs on the same index, and segment 2 holds '_'-separated charm type IDs.
	/// When empty, cost, rates and charms are all left unset.
	/// </summary>
	public string BoLiData = string.Empty;
	//----------------------服务器数据--------------------------

	public UIScrollBar mScrollBar;
	
	/// <summary>
	/// [0] equipment position, [1] bag slot of the applied charm or int.MaxValue for none, [2]
	/// charm type ID to buy automatically or 0 for none.
	/// </summary>
	public List<int> SendPostion;//发给服务端数据
	
	/// <summary>
	/// Position of the first row built after a reset; that row is auto-clicked once its icon is in
	/// place.
	/// </summary>
	private int FirstEquipPos;//第一个显示的装备位置
	private bool FirstEquip = true;//界面打开和装备消失时会重置为第一个显示的装备
	private bool IsOpenOrEquipDisappear = true;//判断界面是打开状态或装备消失时不要执行装备选择方法
	private bool isSmallLuck = true;//展开幸运符显示行数
	static Dictionary<string, int> re;
	/// <summary>
	/// 0 while the charm panel is tucked away, 1 once MoveOut has finished sliding it in; only the
	/// iTween callbacks change it.
	/// </summary>
	private int AllLuckShowState = 0;//幸运符展开状态
	private int AddPercent = 0 ;//当前使用的可加成功率的幸运符
	/// <summary>
	/// Climbs one per frame in Update toward AddPercent, so a +20 charm takes 20 frames to show its
	/// full bonus.
	/// </summary>
	private int AddIndex = 0;//按键后进度条累加速度
	private int CurPercent = 0;//当前装备成功率
	/// <summary>
	/// LastEquipPos is also what NoneEquipInstantiate stacks the blank rows under.
	/// </summary>
	private int LastEquipPos;//装备列表中最后一个物品已经被卸下后位置为无限大
	/// <summary>
	/// 0 hides the cost, 1 checks game money plus its bound part, 2 checks VCoin plus its bound
	/// part.
	/// </summary>
	private int CostType;//费用类型
	/// <summary>
	/// 13000 plus the chosen item's upgrade count, 0 when nothing is chosen; GetStoneClick shows a
	/// tip only when it is non-zero.
	/// </summary>
	private int GetStoneID  = 0;
	/// <summary>
	/// Applied charm cell or null; when non-null with SendPostion[1] set, RefreshShowLuck
	/// re-resolves its bag slot after each result.
	/// </summary>
	public HCRaw SelectedLuckItem = new HCRaw();//选中的幸运符HC
	private bool IsManualUnLoadLuck = false;//手动卸下幸运符后防止多次打开面板点击幸运符时又选中幸运符
	/// <summary>
	/// True after the player confirms auto-buy; MoveBack and AutoBuyLuck turn it off again.
	/// </summary>
	private bool IsAutoBuyLuck = false;
	private bool StarAddSucc = false;//幸运符成功率增加进度
	/// <summary>
	/// Set by BoLiClick and cleared when the request is sent 1.8 seconds later, blocking new
	/// selections and repeat clicks during the effect.
	/// </summary>
	private bool WaitForServerResponse = false;//等待服务端处理
	private UIMsgReceive _UIMsgReceive;
	public int AutoBuyLuckID = 0;//当锻造时没有幸运符,使用的购买幸运符ID
	/// <summary>
	/// Accumulates frame time for RefreshEquipStar.
	/// </summary>
	private float equipStarRefreshTime = 0.0f;

	
	/// <summary>
	/// Null means no item is chosen, which BoLiClick, AutoBuyLuck and the charm picker check.
	/// </summary>
	public XQZhuangBei SelectedEquip = new XQZhuangBei();//选中的装备
	private List<InterMsg.InterItem> AllmEquip = new List<InterMsg.InterItem>();//装备列表
	/// <summary>
	/// Type ID to total stack count over all bag slots, rebuilt by CountLuckNum.
	/// </summary>
	private Dictionary<int, int> LuckNum = new Dictionary<int, int>();//拥有的幸运符数量
	/// <summary>
	/// Keyed by item type ID; a key with a null value marks an icon that was looked up but not yet
	/// loaded.
	/// </summary>
	private Dictionary<int, Texture>  AllItemTex = new Dictionary<int, Texture>();//不能获取ItemDef时展示的物品图标用的贴图
	/// <summary>
	/// Keyed by item position, not by list order.
	/// </summary>
	private Dictionary<int, XQZhuangBei> mEquip= new Dictionary<int, XQZhuangBei>();//所有显示的装备
	/// <summary>
	/// Keyed by charm type ID, so a repeated ID in BoLiData keeps only its last cell here.
	/// </summary>
	private Dictionary<int, HCRaw> AllShowLucks = new Dictionary<int, HCRaw>();//所有显示的幸运符
	/// <summary>
	/// Keyed by bag slot, so several entries can share one charm type.
	/// </summary>
	private Dictionary<int, LuckyItems> AllmLuckInBag = new Dictionary<int, LuckyItems>();//背包中所有幸运符
	

	void Awake ()
	{
		// Puts the particle effects 5 render-queue steps above the panel's starting queue so they
		// render after its widgets.
		this.gameObject.GetComponent<ParticleRenderQ>().SetRenderQ(this.gameObject.GetComponent<UIPanel>().startingRenderQueue + 5);
		_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
		// Start reads FusionData[0], so these values must be added here first.
		FusionData.Add(Global.mInterClient.mUpStoneMaxLevel);
		FusionData.Add(Global.mInterClient.mFusionPriorityBindFlag);
	}

	void Start()
	{
		SelectedLuckItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;			
		mScrollBar.barSize = 0.13109f;
		mScrollBar.Velvovan_IsChange = true;
		mScrollBar.foregroundWidget.transform.localScale = Vector3.one;
		
		// Warms the icon cache for type IDs 18000 to 18019 so later AllItemTex lookups can hit.
		for ( int i = 0 ; i < 20 ; i++) {
			GetItemTex(18000 + i);
		}
		// Caches stone icons 13001 up to 13000 plus the maximum stone level, the same IDs
		// Equip_Click derives as 13000 plus upgrade count.
		for ( int i = 0 ; i < FusionData[0] ; i++) {
			GetItemTex(13001 + i);
		}

		// Order matters: the reset clears SendPostion and selections first, CheckmLuckNum must
		// fill the bag maps that AllLuckInit uses to enable owned charms, and the two flags make
		// EquipInstantiate scroll to the top and auto-select the first row.
		LabelAndSendPosInit();
		
		CostTypeInit();
		
		CheckmLuckNum();
		
		AllLuckInit();
		FirstEquip = true;
		IsOpenOrEquipDisappear = true;
		EquipInstantiate();
	}
	
	void Update()
	{
		// Count-up of the charm bonus: with CurPercent 60 and a +20 charm the label shows 60 with
		// +1, +2, and so on up to +20, then stops.
		if (StarAddSucc)
		{
			if (AddIndex < AddPercent)
			{
				AddIndex++;
				SuccessPercent.text = CurPercent.ToString()+"\n+"+AddIndex.ToString();
			}
			else
			{
				StarAddSucc = false;
			}
		}

		RefreshEquipStar();
	}

	void RefreshEquipStar() {
		// Rebuilds the star rows only after 0.2 seconds of accumulated frame time, not every
		// frame.
		equipStarRefreshTime += Time.deltaTime;
		if (equipStarRefreshTime > 0.2f) {
			equipStarRefreshTime = 0.0f;
			BeforeStar.Init(selectItem);
			AfterStar.Init(selectItem);
		}
	}

	
	//判断装备每次剥离时需要的货币类型和数量
	private void CostTypeInit()
	{
		if (string.IsNullOrEmpty(BoLiData))
			return;
		// Takes the cost segment and the part before '#', e.g. 'r1_r2:1#500_20000:...' yields '1'.
		string type = BoLiData.Split(new char[] { '?' })[0].Split(new char[] { ':' })[1].Split(new char[] { '#' })[0];

		// A type other than 0, 1 or 2 leaves CostType as it was (0 by default) and the widgets
		// untouched.
		switch (type)
		{
		case "0":
			CostType = 0;
			NeedType.gameObject.SetActive(false);
			NeedGold.transform.parent.gameObject.SetActive(false);
			break;
		case "1":
			CostType = 1;
			NeedType.spriteName = "jinbi";
			NeedType.MakePixelPerfect();
			NeedType.gameObject.SetActive(true);
			NeedGold.transform.parent.gameObject.SetActive(true);
			break;
		case "2":
			CostType = 2;
			NeedType.spriteName = "yuanbao";
			NeedType.MakePixelPerfect();
			NeedType.gameObject.SetActive(true);
			NeedGold.transform.parent.gameObject.SetActive(true);
			break;
		}
	}
	
	private void LabelAndSendPosInit()
	{
		// Returns the right side to its empty state and clears every selection; SendPostion[2] is
		// not touched here.
		BeforeEquipName.color = NeedGold.color = GetStoneName.color = AfterEquipName.color = LuckItemName.color = Color.gray;
		BeforeEquipName.text = "要剥离的装备";
		BeforeEquipUpgrade.text = string.Empty;
		LuckItemName.text = "请选择幸运符";
		AfterEquipName.text = GetStoneName.text = "剥离成功可获得";
		NeedGold.text = "/";
		
		GetStoneID = AddIndex = AddPercent = CurPercent = 0;
		SuccessPercent.text = "0";
		
		SelectedEquip = null;
		SelectedLuckItem = null;
		SelectedLuckTex.mainTexture = GetStoneTex.mainTexture = AfterEquipTex.mainTexture = BeforeEquipTex.mainTexture = null;
		selectItem = null;
		BeforeStar.Clear();
		AfterStar.Clear();
		SelectedLuckItemEffect.spriteName = string.Empty;

		// int.MaxValue marks nothing chosen for both the equipment and the charm slot.
		SendPostion[0] = SendPostion[1] = LastEquipPos = int.MaxValue;
		
		// Turning auto-buy off through AutoBuyLuck also unloads the charm.
		if (IsAutoBuyLuck)
			AutoBuyLuck();
	}
	
	//选中装备的点击方法
	//强化等级3级以上的装备才能作为剥离用的装备
	//有强化等级的显示"+"在 ZhuangBeiPrefab  名字的左侧!!!!
	public void Equip_Click(XQZhuangBei zb)
	{
		// Ignores the row already chosen and blank rows, whose Pos is int.MaxValue.
		if ((SelectedEquip != null && SelectedEquip.Pos == zb.Pos) || zb.Pos == int.MaxValue)
			return;
		
		// Blocked during the 1.8-second effect so SendPostion[0] cannot change before the request
		// goes out.
		if (WaitForServerResponse)
		{
			Global.Alert("剥离中,请稍候!");
			return;
		}
		
		// Closes the charm panel and help, then clears the previous choice, so picking another
		// item always drops the applied charm.
		OtherClick();
		
		LabelAndSendPosInit();
		
		LeftXuanZhong.transform.localPosition = new Vector3(LeftXuanZhong.transform.localPosition.x, zb.gameObject.transform.localPosition.y, LeftXuanZhong.transform.localPosition.z);
		LeftXuanZhong.SetActive(true);
		
		BeforeEquipTex.mainTexture = AfterEquipTex.mainTexture = zb.EquipTex.mainTexture;
		selectItem = zb.Item;
		BeforeEquipTex.gameObject.SetActive(true);
		AfterEquipTex.gameObject.SetActive(true);
		
		BeforeEquipName.text = zb.mName.text;
		BeforeEquipUpgrade.transform.localPosition = new Vector3(42, 41, 0);
		BeforeEquipUpgrade.fontSize = zb.UpgradeCount.fontSize;
		BeforeEquipUpgrade.text = zb.UpgradeCount.text;
		// Uses the definition name without the upgrade prefix; the type ID must be in mItemDesp2
		// or the lookup throws.
		AfterEquipName.text = Global.mInterClient.mItemDesp2[zb.Item.mTypeID].mName;
		// Quality 1 to 5 picks a name colour and, if the matching DisplayMap flag is on, a glow
		// sprite; any other quality clears the glow and uses white.
		switch (Global.mInterClient.mItemDesp2[zb.Item.mTypeID].mQuality)//装备名称和是否有光效
		{
		case 1:
			BeforeEquipEffect.atlas = AfterEquipEffect.atlas = _UIMsgReceive.Res_ItemEffect;
			if (DisplayMap.mBlueEffectFlag) {
				AfterEquipEffect.spriteName = BeforeEquipEffect.spriteName = "Blue";
			} else {
				AfterEquipEffect.spriteName = BeforeEquipEffect.spriteName = string.Empty;
			}
			BeforeEquipName.color = AfterEquipName.color = new Color(0, (float)177 / 255, 1);
			break;
		case 2:
			BeforeEquipEffect.atlas = AfterEquipEffect.atlas = _UIMsgReceive.Res_ItemEffect;
			if (DisplayMap.mPurpleEffectFlag) {
				AfterEquipEffect.spriteName = BeforeEquipEffect.spriteName = "Purple";
			} else {
				AfterEquipEffect.spriteName = BeforeEquipEffect.spriteName = string.Empty;
			}
			BeforeEquipName.color = AfterEquipName.color = new Color((float)241 / 255, 0, 1);
			break;
		case 3:
			BeforeEquipEffect.atlas = AfterEquipEffect.atlas = _UIMsgReceive.Res_ItemEffect;
			if (DisplayMap.mGoldenEffectFlag) {
				AfterEquipEffect.spriteName = BeforeEquipEffect.spriteName = "Yellow";
			} else {
				AfterEquipEffect.spriteName = BeforeEquipEffect.spriteName = string.Empty;
			}
			BeforeEquipName.color = AfterEquipName.color = new Color((float)255 / 255, (float)250 / 255, 0);
			break;
		case 4:
			BeforeEquipEffect.atlas = AfterEquipEffect.atlas = _UIMsgReceive.Res_ItemEffect;
			if (DisplayMap.mOrangeEffectFlag) {
				AfterEquipEffect.spriteName = BeforeEquipEffect.spriteName = "Orange";
			} else {
				AfterEquipEffect.spriteName = BeforeEquipEffect.spriteName = string.Empty;
			}
			BeforeEquipName.color = AfterEquipName.color = new Color(1, (float)132 / 255, 0);
			break;
		case 5:
			BeforeEquipEffect.atlas = AfterEquipEffect.atlas = _UIMsgReceive.Res_ItemEffect;
			if (DisplayMap.mRedEffectFlag) {
				AfterEquipEffect.spriteName = BeforeEquipEffect.spriteName = "Red";
			} else {
				AfterEquipEffect.spriteName = BeforeEquipEffect.spriteName = string.Empty;
			}
			BeforeEquipName.color = AfterEquipName.color = Color.red;
			break;
		default:
			BeforeEquipEffect.spriteName = AfterEquipEffect.spriteName = string.Empty;
			BeforeEquipEffect.atlas = AfterEquipEffect.atlas = null;
			BeforeEquipName.color = AfterEquipName.color = Color.white;
			break;
		}
		
		// E.g. an item at +7 yields stone ID 13007; its icon comes from the cache filled in Start
		// and stays null if it was not loaded.
		GetStoneID = 13000 + zb.Item.mUpgradeCount;//剥离获得的强化石ID
		Texture stoneTex = null;
		AllItemTex.TryGetValue(GetStoneID, out stoneTex);
		GetStoneTex.mainTexture = stoneTex;
		GetStoneTex.gameObject.SetActive(true);
		GetStoneName.text = "+"+zb.Item.mUpgradeCount.ToString()+"高级强化石";
		// A missing stone definition counts as quality 0 and falls into the default case.
		switch (Global.mInterClient.mItemDesp2.ContainsKey(GetStoneID) ? Global.mInterClient.mItemDesp2[GetStoneID].mQuality : 0)
		{
		case 1:
			GetStoneEffect.atlas = _UIMsgReceive.Res_ItemEffect;
			if (DisplayMap.mBlueEffectFlag) {
				GetStoneEffect.spriteName = "Blue";
			} else {
				GetStoneEffect.spriteName = "";
			}
			GetStoneName.color = new Color(0, (float)177 / 255, 1);
			break;
		case 2:
			GetStoneEffect.atlas = _UIMsgReceive.Res_ItemEffect;
			if (DisplayMap.mPurpleEffectFlag) {
				GetStoneEffect.spriteName = "Purple";
			} else {
				GetStoneEffect.spriteName = "";
			}
			GetStoneName.color = new Color((float)241 / 255, 0, 1);
			break;
		case 3:
			GetStoneEffect.atlas = _UIMsgReceive.Res_ItemEffect;
			if (DisplayMap.mGoldenEffectFlag) {
				GetStoneEffect.spriteName = "Yellow";
			} else {
				GetStoneEffect.spriteName = "";
			}
			GetStoneName.color = new Color((float)255 / 255, (float)250 / 255, 0);
			break;
		case 4:
			GetStoneEffect.atlas = _UIMsgReceive.Res_ItemEffect;
			if (DisplayMap.mOrangeEffectFlag) {
				GetStoneEffect.spriteName = "Orange";
			} else {
				GetStoneEffect.spriteName = "";
			}
			GetStoneName.color = new Color(1, (float)132 / 255, 0);
			break;
		case 5:
			GetStoneEffect.atlas = _UIMsgReceive.Res_ItemEffect;
			if (DisplayMap.mRedEffectFlag) {
				GetStoneEffect.spriteName = "Red";
			} else {
				GetStoneEffect.spriteName = "";
			}
			GetStoneName.color = Color.red;
			break;
		default:
			GetStoneEffect.spriteName = string.Empty;
			GetStoneEffect.atlas = null;
			GetStoneName.color = Color.white;
			break;
		}
		

		if (!string.IsNullOrEmpty(BoLiData))
		{
			// With rates '10_20_30_40_50' a +5 item reads index 4, '50'. The list needs at least
			// upgrade-count entries; a non-numeric entry leaves CurPercent 0 while the label shows
			// the raw text.
			string[] SuccessRate = BoLiData.Split(new char[] { '?' })[0].Split(new char[] { ':' })[0].Split(new char[] { '_' });
			int rate = 0;
			int.TryParse(SuccessRate[zb.Item.mUpgradeCount - 1], out rate);
			CurPercent = rate;
			SuccessPercent.text = SuccessRate[zb.Item.mUpgradeCount - 1];

			// Costs follow '#' in the cost segment and use the same index as the rates.
			string[] Consume = BoLiData.Split(new char[] { '?' })[0].Split(new char[] { ':' })[1].Split(new char[] { '#' })[1].Split(new char[] { '_' });
			int cost = 0;
			int.TryParse(Consume[zb.Item.mUpgradeCount - 1], out cost);
			//判断铜钱金额
			int hundreds = 0, thousands = 0;
			// E.g. 123456789 splits into 1 and 23456789, then 2345, shown as '1E2345W'; both parts
			// are truncated, not rounded.
			if (cost > 99999999)//金额大于一亿时显示"XE_XW"的样式
			{
				hundreds = cost / 100000000;
				cost = cost - hundreds * 100000000;
				thousands = cost / 10000;
				NeedGold.text = hundreds.ToString() + "E" + thousands.ToString() + "W";
			}
			else if (cost > 9999)//金额大于万时显示"XW"的样式
			{
				// E.g. 56789 shows '5W'.
				thousands = cost / 10000;
				NeedGold.text = thousands.ToString() + "W";
			}
			else
			{
				NeedGold.text = cost.ToString();
			}

			// Gold when the bound and unbound balance together cover the cost, red otherwise; type
			// 0 hides the amount.
			switch (CostType)
			{
			case 0:
				NeedGold.color = Color.gray;
				NeedGold.text = "/";
				NeedGold.gameObject.SetActive(false);
				break;
			case 1:
				if ((Global.mInterClient.mMainCharacter.mGameMoney + Global.mInterClient.mMainCharacter.mGameMoneyBind) >= cost)
				{
					NeedGold.color = new Color((float)251 / 255, (float)197 / 255, (float)1 / 255);
				}
				else
				{
					NeedGold.color = Color.red;
				}
				NeedGold.gameObject.SetActive(true);
				break;
			case 2:
				if ((Global.mInterClient.mMainCharacter.mVCoin + Global.mInterClient.mMainCharacter.mVCoinBind) >= cost)
				{
					NeedGold.color = new Color((float)251 / 255, (float)197 / 255, (float)1 / 255);
				}
				else
				{
					NeedGold.color = Color.red;
				}
				NeedGold.gameObject.SetActive(true);
				break;
			}
		}
		
		// Set last, after LabelAndSendPosInit has cleared both slots.
		SendPostion[0] = zb.Pos;
		SelectedEquip = zb;
	}

	/// <summary>
	/// Rebuilds the left list from the character's items: destroys old rows except the selection
	/// frame, filters and orders the items, instantiates one row each and pads with blanks. When
	/// IsOpenOrEquipDisappear is set it also scrolls back to the top and resets the right side.
	/// </summary>
	private void EquipInstantiate()
	{
		foreach (Transform child in ZhuangBei)
		{
			if (child.name != "0_SELECTED")
				GameObject.Destroy(child.gameObject);
		}
		mEquip.Clear();
		AllmEquip.Clear();
		
		// Removing any SpringPanel stops a scroll animation still running from moving the panel
		// after its position is reset below.
		SpringPanel SP = ZhuangBei.gameObject.GetComponent<SpringPanel>();
		
		if (SP != null)
			GameObject.Destroy(SP);
		
		//初始化ZhuangBei成默认预制体处于顶部的位置
		if (IsOpenOrEquipDisappear)
		{
			ZhuangBei.gameObject.transform.localPosition = new Vector3(-526, 1, 0);
			UIPanel mScroll = ZhuangBei.gameObject.GetComponent<UIPanel>();
			mScroll.clipOffset = new Vector2(0, -1);
			mScroll.baseClipRegion = new Vector4(173.5f, 0, 347, 532);
			LabelAndSendPosInit();
		}
		
		// The item and definition tables are locked wherever this panel reads them.
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			lock (Global.mInterClient.mItemDesp2)
			{
				//将比装备箱装备和背包里的符合条件的装备读出，并添至List<Item>allEquip
				foreach (InterMsg.InterItem it in Global.mInterClient.mMainCharacter.mItems.Values)
				{
					// Accepts any position below 50; then only hero equipment above +3 passes.
					if (it.mPosition < 0 || (it.mPosition >= 0 && it.mPosition < 50))
					{
						if (EquipUtil.IsHeroEquip(it.mTypeID) && it.mUpgradeCount > 3 && !mEquip.ContainsKey(it.mPosition))
						{
							AllmEquip.Add(it);//添入所有装备集合
						}
					}
				}
			}
		}
		
		//进行排序,先用穿戴中的装备，再装备箱装备；先用对战力贡献值高的装备，再用贡献值低的装备；
		List<InterMsg.InterItem> WearingEquip = new List<InterMsg.InterItem>();//穿戴中的装备
		List<InterMsg.InterItem> BoxEquip = new List<InterMsg.InterItem>();//装备箱装备
		
		// Splits by position: 0 to 49 in one list, negatives in the other.
		for (int i=0; i<AllmEquip.Count; i++)
		{
			if (AllmEquip[i].mPosition >= 0 && AllmEquip[i].mPosition < 50)
				WearingEquip.Add(AllmEquip[i]);
			else
				BoxEquip.Add(AllmEquip[i]);
		}
		
		// Orders each list by mComat_effectiveness, highest first, by swapping any larger later
		// item into slot i.
		for (int i=0; i<WearingEquip.Count; i++)
		{
			for (int j=i; j<WearingEquip.Count; j++)
			{
				if (WearingEquip[i].mComat_effectiveness < WearingEquip[j].mComat_effectiveness)
				{
					InterMsg.InterItem tmp = WearingEquip[i];
					WearingEquip[i] = WearingEquip[j];
					WearingEquip[j] = tmp;
				}
			}
		}
		
		for (int i=0; i<BoxEquip.Count; i++)
		{
			for (int j=i; j<BoxEquip.Count; j++)
			{
				if (BoxEquip[i].mComat_effectiveness < BoxEquip[j].mComat_effectiveness)
				{
					InterMsg.InterItem tmp = BoxEquip[i];
					BoxEquip[i] = BoxEquip[j];
					BoxEquip[j] = tmp;
				}
			}
		}
		
		// Rebuilds AllmEquip with the negative-position items first, then the 0 to 49 ones.
		AllmEquip.Clear();
		for (int i=0; i<BoxEquip.Count; i++)
		{
			AllmEquip.Add(BoxEquip[i]);
		}
		
		for (int i=0; i<WearingEquip.Count; i++)
		{
			AllmEquip.Add(WearingEquip[i]);
		}
		
		for (int i=0; i<AllmEquip.Count; i++)
		{
			GameObject tmpObj = GameObject.Instantiate(ZhuangBeiPrefab) as GameObject;
			tmpObj.transform.parent = ZhuangBei;
			tmpObj.transform.localScale = Vector3.one;
			// Rows step 112 down from 205: row 0 at 205, row 1 at 93, row 2 at -19.
			tmpObj.transform.localPosition = new Vector3(159, 205 - 112 * mEquip.Count, 0);
			tmpObj.name = mEquip.Count.ToString()+"_"+Global.mInterClient.mItemDesp2[AllmEquip[i].mTypeID].mName;
			XQZhuangBei mzb = tmpObj.GetComponent<XQZhuangBei>();
			// Positions 0 to 49 get the 'beibao' badge, negatives 'shenshang'.
			if (AllmEquip[i].mPosition >= 0 && AllmEquip[i].mPosition < 50) 
				mzb.mState.spriteName = "beibao";
			else 
				mzb.mState.spriteName = "shenshang";
			if (AllmEquip[i].mUpgradeCount > 0)
			{
				mzb.UpgradeCount.fontSize = 26;
				mzb.UpgradeCount.text = "+" + AllmEquip[i].mUpgradeCount.ToString();
			}
			mzb.mName.text = Global.mInterClient.mItemDesp2[AllmEquip[i].mTypeID].mName;
			//装备信息
			mzb.mTarget = this.gameObject;
			mzb.Item = AllmEquip[i];
			mzb.Pos = AllmEquip[i].mPosition;
			// Remembers only the first row built after a reset, so Start and BoLiResult both land
			// on the top row.
			if (FirstEquip && IsOpenOrEquipDisappear)
			{
				FirstEquip = false;
				FirstEquipPos = AllmEquip[i].mPosition;
			}
			
			mzb.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
			mzb.ItemEffect.spriteName = string.Empty;
			mzb.OpenEffect = true;//展示的装备添加特效
			
			// Starts the row's loading bar; XQZhuangBei tries the icon again when the bar runs
			// out.
			mzb.StartLoading = true;
			switch (Global.mInterClient.mItemDesp2[AllmEquip[i].mTypeID].mQuality)//判断装备品质
			{
			case 1:
				if (DisplayMap.mBlueEffectFlag) {
					mzb.EffectColor = "Blue";
				} else {
					mzb.EffectColor = "";
				}
				mzb.mName.color = new Color(0, (float)177 / 255, 1);
				break;
			case 2:
				if (DisplayMap.mPurpleEffectFlag) {
					mzb.EffectColor = "Purple";
				} else {
					mzb.EffectColor = "";
				}
				mzb.mName.color = new Color((float)241 / 255, 0, 1);
				break;
			case 3:
				if (DisplayMap.mGoldenEffectFlag) {
					mzb.EffectColor = "Yellow";
				} else {
					mzb.EffectColor = "";
				}
				mzb.mName.color = new Color((float)255 / 255, (float)250 / 255, 0);
				break;
			case 4:
				if (DisplayMap.mOrangeEffectFlag) {
					mzb.EffectColor = "Orange";
				} else {
					mzb.EffectColor = "";
				}
				mzb.mName.color = new Color(1, (float)132 / 255, 0);
				break;
			case 5:
				if (DisplayMap.mRedEffectFlag) {
					mzb.EffectColor = "Red";
				} else {
					mzb.EffectColor = "";
				}
				mzb.mName.color = Color.red;
				break;
			default:
				// Qualities outside 1 to 5 turn the glow off for this row.
				mzb.OpenEffect = false;
				mzb.mName.color = Color.white;
				break;
			}

			//装备icon刷新
			string iconId = ToolsID2String.tran(Global.mInterClient.mItemDesp2[AllmEquip[i].mTypeID].mIconID);
			string iconUrl = "data/i/" + iconId + ".png";
			// If the bytes are not there yet, the row keeps its loading bar and Update_EquipIcon
			// fills it when that URL arrives.
			byte[] trans_byte = Global.netload.LoadData(iconUrl, 288);
			if( trans_byte != null )	{
				Texture2D Item_Tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
				Item_Tex = Global.byte2texture(trans_byte);
				if(Item_Tex !=  null) {
					mzb.EquipTex.mainTexture = Item_Tex;
					Item_Tex = null;
					// Auto-selects the first row only once its icon is present, since Equip_Click
					// copies the row texture to the right side.
					if (mzb.Pos == FirstEquipPos && IsOpenOrEquipDisappear)
						Equip_Click(mzb);
				}
				trans_byte = null;
			}

			LastEquipPos = AllmEquip[i].mPosition;
			// Add throws if two listed items share a position.
			mEquip.Add(AllmEquip[i].mPosition, mzb);
		}


		//展示的装备不足6个填充空白ZhuangBeiPrefab
		NoneEquipInstantiate();
	}

	private void NoneEquipInstantiate()
	{
		// Pads the list with blank rows up to five; with five or more real rows cnt is zero or
		// negative and nothing is added.
		int cnt = 0;
		if (mEquip != null)
		{
			cnt = 5 - mEquip.Keys.Count;
		}
		else
		{
			cnt = 5;
		}
		
		for (int i = 0; i < cnt; i++ )
		{
			GameObject tmpObj = GameObject.Instantiate(ZhuangBeiPrefab) as GameObject;
			tmpObj.transform.parent = ZhuangBei;
			tmpObj.transform.localScale = Vector3.one;
			// Blanks continue 112 below the last real row, e.g. after a row at -19 the first blank
			// sits at -131; with no rows they start at 205.
			if (LastEquipPos != int.MaxValue && mEquip.ContainsKey(LastEquipPos))
			{
				tmpObj.transform.localPosition = new Vector3(159, mEquip[LastEquipPos].transform.localPosition.y - (i +1) * 112, 0);
			}
			else
			{
				tmpObj.transform.localPosition = new Vector3(159, 205 - i * 112, 0);
			}
			
			tmpObj.GetComponent<BoxCollider>().isTrigger = false;
			XQZhuangBei mzb = tmpObj.GetComponent<XQZhuangBei>();
			
			mzb.mTarget = this.gameObject;
			// int.MaxValue sends its click to EquipLogoClick, and Equip_Click ignores it.
			mzb.Pos = int.MaxValue;
			mzb.mState.gameObject.SetActive(false);
			mzb.Loading.SetActive(false);
		}
		
		// With no eligible items nothing was auto-selected, so the right side is reset and the
		// frame hidden.
		if (mEquip.Count == 0)
		{
			LabelAndSendPosInit();
			LeftXuanZhong.SetActive(false);
			BeforeEquipEffect.spriteName = AfterEquipEffect.spriteName = string.Empty;
			BeforeEquipEffect.atlas = AfterEquipEffect.atlas = null;
		}
	}
	
	//展开幸运符所有面来选择一个幸运符
	public void ShowLuckClick(HCRaw Luck = null)
	{
		// Toggles the charm panel. The click box stays off until the 0.2-second tween calls
		// MoveOut or MoveBack, which turn it back on and flip AllLuckShowState.
		ShowLuckBox.enabled = false;
		if (AllLuckShowState == 0)//展开
		{
			AllLucks.SetActive(true);
			iTween.MoveTo(AllLucks, iTween.Hash("position", new Vector3(0, 0, 0), "islocal", true, "time", 0.2f, "EaseType", iTween.EaseType.linear, "oncomplete", "MoveOut", "oncompletetarget", gameObject));
		}
		else//合并
		{
			// A charm passed while the panel is open is applied before the panel slides away; null
			// just closes it.
			if (Luck != null)
			{
				// A charm can be applied only once an item is chosen.
				if (SelectedEquip == null)
				{
					Global.Alert("请先选择需要剥离的装备!");
					return;
				}
				
				// Re-picking the charm already applied does nothing unless it was unloaded by hand
				// in between.
				if (IsManualUnLoadLuck || Luck != SelectedLuckItem)
				{
					IsManualUnLoadLuck = false;
					SelectedLuckTex.mainTexture = Luck.ItemTex.mainTexture;
					SelectedLuckItemEffect.spriteName = Luck.ItemEffect.spriteName;
					SelectedLuckItemEffect.gameObject.SetActive(true);
					LuckItemName.color = new Color((float)205 / 255, (float)146 / 255, (float)8 / 255);
					LuckItemName.text = Luck.Num.text.Replace("\n", string.Empty);
					// Uses the slot found when the cell was built, which prefers a bound copy.
					SendPostion[1] = Luck.mLuckPos;
					AddPercent = Luck.AddSuccess;
					AddIndex = 0;
					// Starts the count-up in Update from zero toward this charm's bonus.
					StarAddSucc = true;
					SelectedLuckItem = Luck;
					AutoBuyLuckID = Luck.mTypeID;
				}
			}
			
			// The slide-out target matches the resting position LuckKuangBgInit sets for one or
			// two rows.
			Vector3 v = Vector3.zero;
			if (isSmallLuck)
				v = new Vector3(540, 220, 0);
			else
				v = new Vector3(540, 320, 0);
			
			iTween.MoveTo(AllLucks, iTween.Hash("position", v, "islocal", true, "time", 0.2f, "EaseType", iTween.EaseType.linear, "oncomplete", "MoveBack", "oncompletetarget", gameObject));
		}
	}
	
	private void AllLuckInit()
	{
		// Builds one charm cell per type ID in BoLiData's third segment, in one or two rows of
		// five, and fills each from its definition; cells whose definition is not yet known are
		// retried every 0.5 seconds through UpdataLuckDef.
		if (string.IsNullOrEmpty(BoLiData))
			return;
		
		string[] AllLucks = BoLiData.Split(new char[] { '?' })[0].Split(new char[] { ':' })[2].Split(new char[] { '_' });
		AllShowLucks.Clear();
		
		// Fewer than five IDs fit one row; five or more use two.
		if (AllLucks.Length < 5 )
			isSmallLuck = true;
		else
			isSmallLuck = false;
		
		LuckKuangBgInit();
		
		for (int i = 0; i < AllLucks.Length; i++)
		{
			int typeID = 0;
			int.TryParse(AllLucks[i], out typeID);
			
			GameObject tmpObj = GameObject.Instantiate(LuckPrefab) as GameObject;
			tmpObj.name = typeID.ToString();
			tmpObj.transform.parent = Lucks;
			tmpObj.transform.localScale = Vector3.one;
			
			// x runs -210, -105, 0, 105, 210; with two rows, IDs from the sixth on wrap to y 0.
			if (isSmallLuck)
				tmpObj.transform.localPosition = new Vector3(-210 + 105 * i, 50, 0);
			else
			{				
				if (i < 5)
					tmpObj.transform.localPosition = new Vector3(-210 + 105 * i, 100, 0);
				else
					tmpObj.transform.localPosition = new Vector3(-210 + 105 * (i - 5), 0, 0);
			}
			
			// Puts the unload button in the slot after this cell, so it ends after the last one,
			// e.g. at (105, 50) with three IDs; in two-row mode the slot after the fifth cell is
			// the start of row two.
			Vector3 v = Vector3.zero;
			if (!isSmallLuck && i == 4) {
				v = new Vector3(-210, 0, 0);
			} else {
				v = new Vector3(tmpObj.transform.localPosition.x + 105, tmpObj.transform.localPosition.y, tmpObj.transform.localPosition.z);
			}

			UnloadLuck.transform.localPosition = v;
			
			HCRaw mhc = tmpObj.GetComponent<HCRaw>();
			mhc.SetTarget(this.gameObject);
			mhc.Type = 5;
			mhc.Index = i + 1;
			mhc.mTypeID = typeID;
			mhc.SetEffect(typeID);
			
			bool Had = false;
			lock( Global.mInterClient.mItemDesp2 ) {
				if (Global.mInterClient.mItemDesp2.ContainsKey(typeID))
				{
					Had = true;
					InterMsg.InterItemDef def = Global.mInterClient.mItemDesp2[typeID];
					mhc.Num.color = Color.gray;
					mhc.Num.text = def.mLuck.ToString() + "%\n幸运符";
					mhc.AddSuccess = def.mLuck;
					
					//colider置灰,拥有数目字体置灰,(item静态包资源代替)
					if (LuckNum != null && LuckNum.ContainsKey(typeID))//背包中的幸运符
					{
						tmpObj.GetComponent<BoxCollider>().enabled = true;
						foreach (int Key in AllmLuckInBag.Keys)
						{
							if (AllmLuckInBag[Key].TypeID == typeID)
							{
								mhc.Num.color = new Color((float)205 / 255, (float)146 / 255, (float)8 / 255);
								if (AllmLuckInBag[Key].Bind)//优先使用绑定的
								{
									mhc.mLuckPos = AllmLuckInBag[Key].Pos;
									break;
								}
								else
								{
									mhc.mLuckPos = AllmLuckInBag[Key].Pos;
								}
							}
						}
						
						// If the icon is not cached yet, RefreshLuck retries every 0.5 seconds
						// until it is.
						if (AllItemTex.ContainsKey(typeID) && AllItemTex[typeID] != null)
						{
							mhc.SetItemTexture(AllItemTex[typeID]);
						}
						else
						{
							Dictionary<string, object> re = new Dictionary<string, object>();
							re.Add("Key", typeID);
							re.Add("mLuck", mhc.ItemTex);
							StartCoroutine ("RefreshLuck",re);
						}
					}
					else//幸运符为全部服务端下发
					{
						// Unowned charms are not clickable; Clear also zeroes the mTypeID and
						// AddSuccess set above, while the percent text stays.
						tmpObj.GetComponent<BoxCollider>().enabled = false;
						mhc.ClearItemTexture();
						mhc.Clear();
					}
					
					// A repeated type ID replaces the earlier cell in the map, but both objects
					// stay in the panel.
					if (!AllShowLucks.ContainsKey(typeID))
						AllShowLucks.Add(typeID, mhc);
					else
						AllShowLucks[typeID] = mhc;
					
				}
				
				if (!Had)
				{
					// Requests the definition and fills the cell later.
					Global.mInterClient.GetItemDesp(typeID, string.Empty);
					
					Dictionary<string, object> re = new Dictionary<string, object>();
					re.Add("typeid", typeID);
					re.Add("mItem", mhc);
					StartCoroutine ("UpdataLuckDef", re);
				}
			}
		}
	}
	
	//所有幸运符界面布局初始化
	private void LuckKuangBgInit()
	{
		// The two-row layout makes the frame 100 taller and moves the corner pieces 50 further
		// out; only the one-row branch sets LuckKuang[9]'s rotation.
		if (isSmallLuck)//一行
		{
			AutoBuyTip.transform.parent.localPosition = new Vector3(-20, -50, 0);
			LuckKuang[0].height = 220;
			LuckKuang[7].width = LuckKuang[8].width = 150;
			LuckKuang[1].transform.localPosition = new Vector3(-245, 85, 0);
			LuckKuang[2].transform.localPosition = new Vector3(245, 85, 0);
			LuckKuang[3].transform.localPosition = new Vector3(-245, -85, 0);
			LuckKuang[4].transform.localPosition = new Vector3(245, -85, 0);
			LuckKuang[5].transform.localPosition = new Vector3(0, 85, 0);
			LuckKuang[6].transform.localPosition = new Vector3(0, -85, 0);
			LuckKuang[9].transform.localPosition = new Vector3(251, 91, 0);
			LuckKuang[9].transform.localRotation = new Quaternion(0, -180, 0, 0);
			
			AllLucks.transform.localPosition = new Vector3(540, 220, 0);
			mClipping.transform.localPosition = new Vector3(-60, -50, 0);
			mClipping.baseClipRegion = new Vector4(0, 0, 540, 220);
		}
		else//两行
		{
			AutoBuyTip.transform.parent.localPosition = new Vector3(-20, -100, 0);
			LuckKuang[0].height = 320;
			LuckKuang[7].width = LuckKuang[8].width = 250;
			LuckKuang[1].transform.localPosition = new Vector3(-245, 135, 0);
			LuckKuang[2].transform.localPosition = new Vector3(245, 135, 0);
			LuckKuang[3].transform.localPosition = new Vector3(-245, -135, 0);
			LuckKuang[4].transform.localPosition = new Vector3(245, -135, 0);
			LuckKuang[5].transform.localPosition = new Vector3(0, 135, 0);
			LuckKuang[6].transform.localPosition = new Vector3(0, -135, 0);
			LuckKuang[9].transform.localPosition = new Vector3(251, 141, 0);
			
			AllLucks.transform.localPosition = new Vector3(540, 320, 0);
			mClipping.transform.localPosition = new Vector3(-60, -100, 0);
			mClipping.baseClipRegion = new Vector4(0, 0, 540, 320);			
		}
	}
	
	private void RefreshShowLuck()
	{
		// Re-syncs every shown cell with the rescanned bag: it uses the first bag slot of that
		// type, with no bound preference here, and greys out and clears the types that are gone.
		foreach (int Key in AllShowLucks.Keys)
		{
			if (LuckNum.ContainsKey(Key))//背包中的幸运符
			{
				bool Have = false;
				foreach (int Index in AllmLuckInBag.Keys)
				{
					if (AllmLuckInBag[Index].TypeID == Key)
					{
						Have = true;
						AllShowLucks[Key].Num.color = new Color((float)205 / 255, (float)146 / 255, (float)8 / 255);
						AllShowLucks[Key].SetItemTexture(AllmLuckInBag[Index].mTex);
						AllShowLucks[Key].mLuckPos = AllmLuckInBag[Index].Pos;
						AllShowLucks[Key].GetComponent<BoxCollider>().enabled = true;
						break;
					}
				}
				
				if (!Have)
				{
					AllShowLucks[Key].Num.color = Color.gray;
					AllShowLucks[Key].ClearItemTexture();
					AllShowLucks[Key].mLuckPos = int.MaxValue;
					AllShowLucks[Key].GetComponent<BoxCollider>().enabled = false;
					AllShowLucks[Key].Clear();//数据清0
				}
			}
			else//幸运符为全部服务端下发
			{
				AllShowLucks[Key].Num.color = Color.gray;
				AllShowLucks[Key].ClearItemTexture();
				AllShowLucks[Key].mLuckPos = int.MaxValue;
				AllShowLucks[Key].GetComponent<BoxCollider>().enabled = false;
				AllShowLucks[Key].Clear();//数据清0
			}
		}
		
		// Keeps the applied charm only if it was applied from the bag; otherwise the right side
		// shows no charm and any pending auto-buy ID is dropped.
		if (SendPostion[1] != int.MaxValue && SelectedLuckItem != null)
		{
			RefreshSelectedLuck(SelectedLuckItem);
		}
		else
		{
			SendPostion[2] = AutoBuyLuckID = AddPercent = 0;
			SelectedLuckTex.mainTexture = null;
			SelectedLuckItemEffect.spriteName = string.Empty;
			SuccessPercent.text = CurPercent.ToString();
			LuckItemName.color = Color.gray;
			LuckItemName.text = "无幸运符";
		}
		
	}
	
	private void RefreshSelectedLuck(HCRaw Luck)
	{
		// Finds the charm's type in the bag again, preferring a bound copy.
		bool Have = false;
		foreach (int Index in AllmLuckInBag.Keys)
		{
			if (AllmLuckInBag[Index].TypeID == Luck.mTypeID)
			{
				Have = true;
				if (AllmLuckInBag[Index].Bind)//优先使用绑定的
				{
					SendPostion[1] = AllmLuckInBag[Index].Pos;
					break;
				}
				else
				{
					SendPostion[1] = AllmLuckInBag[Index].Pos;
				}
			}
		}
		
		if (!Have)
		{
			// With auto-buy on, the type ID stays in SendPostion[2] so the next strip buys one;
			// otherwise the charm is removed from the display.
			if (IsAutoBuyLuck)
				SendPostion[2] = AutoBuyLuckID = SelectedLuckItem.mTypeID;
			else
			{
				SendPostion[2] = AutoBuyLuckID = AddPercent = 0;
				SelectedLuckTex.mainTexture = null;
				SelectedLuckItemEffect.spriteName = string.Empty;
				SuccessPercent.text = CurPercent.ToString();
				LuckItemName.color = Color.gray;
				LuckItemName.text = "无幸运符";
			}
			
			// Either way the bag slot and the applied cell are cleared once the type is used up.
			SendPostion[1] = int.MaxValue;
			SelectedLuckItem = null;
		}
		
	}
	
	//幸运符点击方法(客户端合并幸运符列表内map显示)
	public void Luck_Click(HCRaw luck)
	{
		// Reached by SendMessage from HCRaw.OnClick; a charm is applied only while the panel is
		// open.
		ShowLuckClick(luck);
	}
	
	//卸下已经选择的幸运符
	public void UnloadSelectedLuck()
	{
		// Turning auto-buy off calls back into this method once with the flag already cleared, so
		// the reset below runs twice.
		if (IsAutoBuyLuck)
			AutoBuyLuck();
		
		// Lets the next pick apply even if it is the same charm as before.
		IsManualUnLoadLuck = true;
		SelectedLuckTex.mainTexture = null;
		SelectedLuckItem = null;
		SelectedLuckItemEffect.gameObject.SetActive(false);
		SendPostion[1] = int.MaxValue;
		SendPostion[2] = AutoBuyLuckID = 0;
		LuckItemName.color = Color.gray;
		LuckItemName.text = "不使用幸运符";
		
		AddIndex = AddPercent = 0;
		SuccessPercent.text = CurPercent.ToString();
		
		// Toggles the panel, closing it if it is open and opening it if it is closed.
		ShowLuckClick();
	}
	
	//剥离
	public void BoLiClick()
	{
		// Needs a chosen item; having no charm is allowed.
		if (SelectedEquip == null)
			return;

		if (WaitForServerResponse)
		{
			Global.Alert("剥离中,请稍候!");
			return;
		}
		
		OtherClick();
		
		// Ends an unfinished count-up and shows the final bonus at once.
		if (StarAddSucc)//为了防止快速点击幸运符数值查找不同步修正
		{
			StarAddSucc = false;
			if (AddPercent != 0)
			{
				SuccessPercent.text = CurPercent.ToString() + "\n+" + AddPercent.ToString();
			}
			else
			{
				SuccessPercent.text = CurPercent.ToString();
			}
		}
		//发送服务端前粒子特效
		if (SelectedLuckItem == null)
		{
			// Charm effects 0 and 1 play only when a bag charm is applied; an auto-buy choice
			// leaves SelectedLuckItem null.
			LuckTeXiao[0].SetActive(false);
			LuckTeXiao[1].SetActive(false);
		}
		else
		{
			LuckTeXiao[0].SetActive(true);
			LuckTeXiao[1].SetActive(true);
		}
		
		TeXiao.SetActive(true);
		Sound[0].Play();
		// Blocks new clicks until SendMsgToServer runs; Invoke delays the request 1.8 seconds so
		// the effect and sound play first.
		WaitForServerResponse = true;
		Invoke("SendMsgToServer", 1.8f);
	}

	private void SendMsgToServer()
	{
		// The wait flag is cleared here, when the request is sent, not when the reply arrives.
		TeXiao.SetActive(false);
		if (Sound[0].isPlaying)
			Sound[0].Stop();
		
		WaitForServerResponse = false;
		Global.mInterClient.ExtractUpgradeStone(SendPostion[0], SendPostion[1], SendPostion[2]);
	}
	
	//剥离结果
	public void BoLiResult(object Msg)
	{
		// Rescans bag charms before RefreshShowLuck so used or bought charms show, then rebuilds
		// the list with the first row auto-selected.
		CheckmLuckNum();
		RefreshShowLuck();
		
		FirstEquip = true;
		IsOpenOrEquipDisappear = true;
		
		GetStoneEffect.spriteName = AfterEquipEffect.spriteName = BeforeEquipEffect.spriteName = string.Empty;
		GetStoneEffect.atlas = AfterEquipEffect.atlas = BeforeEquipEffect.atlas = null;
		EquipInstantiate();
		
		// Msg must be a string; a first '?' segment of '10' plays sound 1, anything else plays
		// sound 2, each stopping the other.
		string str = (string)Msg;
		string str_first = str.Split(new char[] { '?' })[0];
		if (str_first == "10")//"剥离成功！"
		{
			if (Sound[2].isPlaying)
				Sound[2].Stop();
			
			if (!Sound[1].isPlaying) {
                Sound[1].Play();
			    }
		}
		else
		{
			if (Sound[1].isPlaying)
				Sound[1].Stop();
			
			if (!Sound[2].isPlaying)
				Sound[2].Play();
		}
	}
	
	private void CheckmLuckNum()
	{
		// Rebuilds both charm maps from bag slots 0 to 49, keeping items of sub-type 201, then
		// totals the counts per type.
		LuckNum.Clear();
		AllmLuckInBag.Clear();
		
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			for (int i = 0; i < 50; i++)
			{
				if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
				{
					InterMsg.InterItem it = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[i];
					if (it.mSubType == 201)//幸运符
					{
						AddLuck(it);
					}
				}
			}
			
			CountLuckNum();
		}
	}
	
	private void AddLuck(InterMsg.InterItem it)
	{
		LuckyItems mLuck = new LuckyItems();
		
		mLuck.TypeID = it.mTypeID;
		mLuck.Pos = it.mPosition;
		mLuck.Num = it.mZipNum;
		
		// Bit 0 of the item flags marks a bound copy, which the charm pickers prefer.
		if ((1 & it.mItemFlags) != 0)//是否绑定
			mLuck.Bind = true;
		else
			mLuck.Bind = false;
		
		// Without a definition the bonus stays 0 and mTex stays null.
		if (Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
		{
			InterMsg.InterItemDef def = Global.mInterClient.mItemDesp2[it.mTypeID];
			mLuck.AddLuckPoint = def.mLuck;
			
			string iconID = ToolsID2String.tran(def.mIconID);
			string url = "data/i/" + iconID + ".png";
			
			byte[] trans_byte = Global.netload.LoadData(url, 1042);
			if (trans_byte != null)
			{
				Texture2D Item_Tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
				Item_Tex = Global.byte2texture(trans_byte);
				if (Item_Tex != null)
				{
					mLuck.mTex = Item_Tex;
					Item_Tex = null;
				}
				
				trans_byte = null;
			}
		}
		
		if (!AllmLuckInBag.ContainsKey(it.mPosition))
		{
			AllmLuckInBag.Add(it.mPosition, mLuck);
		}
		else
		{
			AllmLuckInBag[it.mPosition] = mLuck;
		}
	}
	
	private void CountLuckNum()
	{
		// E.g. slots holding 3 and 2 of the same type give that type a count of 5.
		foreach (int Key in AllmLuckInBag.Keys)
		{
			if (!LuckNum.ContainsKey(AllmLuckInBag[Key].TypeID))
			{
				LuckNum.Add(AllmLuckInBag[Key].TypeID, AllmLuckInBag[Key].Num);
			}
			else
			{
				LuckNum[AllmLuckInBag[Key].TypeID] += AllmLuckInBag[Key].Num;
			}
		}
	}
	
	private void MoveOut()
	{
		// iTween completion callback named in ShowLuckClick; marks the panel open and turns the
		// toggle back on.
		AllLuckShowState = 1;
		ShowLuckBox.enabled = true;
	}
	
	private void MoveBack()
	{
		AllLuckShowState = 0;
		ShowLuckBox.enabled = true;
		AllLucks.SetActive(false);
		// Closing the panel also ends auto-buy mode and hides its tip.
		if (IsAutoBuyLuck)
		{
			IsAutoBuyLuck = false;
			AutoBuyTip.SetActive(false);
		}
	}
	
	public void BeforeEquipClick()
	{
		if (SelectedEquip != null && SelectedEquip.Item != null)
		{
			_UIMsgReceive.itemTipPanel.Init(SelectedEquip.Item, SelectedEquip.Item.mTypeID, string.Empty, false, true);
		}
	}
	
	public void AfterEquipClick()
	{
		if (SelectedEquip != null && SelectedEquip.Item != null)
		{
			_UIMsgReceive.itemTipPanel.Init(SelectedEquip.Item, SelectedEquip.Item.mTypeID, string.Empty, false, false);
		}
	}
	
	public void GetStoneClick()
	{
		if (GetStoneID != 0)
		{
			// Passes no item instance, only the stone's type ID.
			_UIMsgReceive.itemTipPanel.Init(null, GetStoneID, string.Empty, false, true);
		}
	}
	
	//自动购买幸运符按钮
	public void AutoBuyLuck()
	{
		// Toggle: turning off clears the buy slot and unloads the charm; turning on needs a chosen
		// item below 100% and asks for confirmation, which DigoutResult handles.
		if (IsAutoBuyLuck)//关闭自动购买幸运符
		{
			SendPostion[2] = 0;
			IsAutoBuyLuck = false;
			AutoBuyTip.SetActive(false);
			UnloadSelectedLuck();
			LuckItemName.text = "请选择幸运符";
		}
		else//开启自动购买幸运符
		{
            if (SelectedEquip != null)
            {
                if (CurPercent >= 100)
                {
                    Global.Alert("成功率已满,无需购买幸运符!");
                    return;
                }
            }
            else
            {
                Global.Alert("请先选择需要剥离的装备!");
                return;
            }
            _UIMsgReceive.confirmWindow.Init("[FFFF00]选中后系统将自动花费元宝购买相应幸运符[-]", DigoutResult, null, true);
		}
	}

	//通过自动购买目前成功率最高的幸运符
	public void DigoutResult(bool result)
	{
		// Plays the click sound whether or not the player confirms.
		PlaySound();
		if (result)
		{
			AutoLuckCount();
			
			IsAutoBuyLuck = true;
			AutoBuyTip.SetActive(true);
			// Toggles the panel, so the chosen charm is shown.
			ShowLuckClick();
		}
	}
	
	private void AutoLuckCount()
	{
		// Chooses from the shown cells' bonuses, sorted ascending: if even the largest cannot push
		// CurPercent past 100 it takes the largest, otherwise the smallest one that reaches 100.
		// E.g. at 80% with bonuses 10, 20 and 30 it picks 20; at 60% it picks 30. It needs at
		// least one shown cell, or mRate[mRate.Count-1] throws.
		List<int> mRate = new List<int>();
		foreach (int Key in AllShowLucks.Keys)
		{
			mRate.Add(AllShowLucks[Key].AddSuccess);
		}
		mRate.Sort();
		if (mRate[mRate.Count-1] + CurPercent <= 100)//背包所有幸运符相加成功率小于等于100
		{
			foreach (int Key in AllShowLucks.Keys)
			{
				// Ties go to the first key the dictionary enumerates.
				if (AllShowLucks[Key].AddSuccess == mRate[mRate.Count-1])
				{
					AutoBuyLuckID = Key;
					// An owned charm is taken from the first bag slot found; otherwise its type ID
					// goes in slot 2 for the server to buy.
					if (CheckNeedBuyLuck())//背包里没有幸运符，需要购买
					{
						SendPostion[1] = int.MaxValue;
						SendPostion[2] = AutoBuyLuckID;
						SelectedLuckItem = null;
					}
					else
					{
						SendPostion[1] = CheckLuckPos();
						SendPostion[2] = 0;
						SelectedLuckItem = AllShowLucks[Key];
					}
					
					LuckItemName.color = new Color((float)205 / 255, (float)146 / 255, (float)8 / 255);
					LuckItemName.text = AllShowLucks[Key].Num.text.Replace("\n", string.Empty);
					
					if (AllItemTex.ContainsKey(Key) && AllItemTex[Key] != null)
					{
						SelectedLuckTex.mainTexture = AllItemTex[Key];
					}
					
					// Restarts the count-up only when the bonus changes.
					if (AddPercent != AllShowLucks[Key].AddSuccess)
					{
						AddPercent = AllShowLucks[Key].AddSuccess;
						AddIndex = 0;
						StarAddSucc = true;
					}

					break;
				}
			}
		}
		else
		{
			for (int i = 0; i < mRate.Count; i++)
			{
				// The first, and so smallest, bonus that reaches 100.
				if (mRate[i] + CurPercent >= 100)
				{
					foreach (int Key in AllShowLucks.Keys)
					{
						if (AllShowLucks[Key].AddSuccess == mRate[i])
						{
							AutoBuyLuckID = Key;
							if (CheckNeedBuyLuck())//背包里没有幸运符，需要购买
							{
								SendPostion[1] = int.MaxValue;
								SendPostion[2] = AutoBuyLuckID;
								SelectedLuckItem = null;
							}
							else
							{
								SendPostion[1] = CheckLuckPos();
								SendPostion[2] = 0;
								SelectedLuckItem = AllShowLucks[Key];
							}
							
							LuckItemName.color = new Color((float)205 / 255, (float)146 / 255, (float)8 / 255);
							LuckItemName.text = AllShowLucks[Key].Num.text.Replace("\n", string.Empty);
							
							if (AllItemTex.ContainsKey(Key) && AllItemTex[Key] != null)
							{
								SelectedLuckTex.mainTexture = AllItemTex[Key];
							}
							
							if (AddPercent != AllShowLucks[Key].AddSuccess)
							{
								AddPercent = AllShowLucks[Key].AddSuccess;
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
	
	private bool CheckNeedBuyLuck()
	{
		// True when no bag slot holds AutoBuyLuckID.
		foreach (int Key in AllmLuckInBag.Keys)
		{
			if (AllmLuckInBag[Key].TypeID == AutoBuyLuckID)
			{
				return false;
			}
		}
		return true;
	}

	private int CheckLuckPos()
	{
		// First bag slot of that type, without the bound preference used elsewhere; int.MaxValue
		// if there is none.
		foreach (int Key in AllmLuckInBag.Keys)
		{
			if (AllmLuckInBag[Key].TypeID == AutoBuyLuckID)
			{
				return Key;
			}
		}
		return int.MaxValue;
	}
	
	public void HelpButton()
	{
		if (HelpPanel.activeSelf)
			HelpPanel.SetActive(false);
		else
			HelpPanel.SetActive(true);
	}
	
	public void OtherClick()
	{
		// Called before a selection or a strip so open overlays close first.
		if (AllLuckShowState == 1)
		{
			ShowLuckClick();
		}
		
		if (HelpPanel.activeSelf)
		{
			HelpPanel.SetActive(false);
		}
	}


	public void PlaySound()
	{
		Global.OpenCloseSound();
	}

	private void GetItemTex(int TypeID)
	{
		// A null placeholder is added before loading so Update_ItemIcon can fill the entry when
		// the icon arrives later; a missing definition is requested and polled every 0.5 seconds.
		lock( Global.mInterClient.mItemDesp2 ) {
			if (Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
			{
				if (!AllItemTex.ContainsKey(TypeID))
					AllItemTex.Add(TypeID, null);
				
				string iconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TypeID].mIconID);
				string url = "data/i/" + iconID + ".png";
				
				byte[] trans_byte = Global.netload.LoadData(url, 1042);
				if (trans_byte != null)
				{
					Texture2D Item_Tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
					Item_Tex = Global.byte2texture(trans_byte);
					if (Item_Tex != null)
					{
						// The Material only carries the texture; the same texture object is what
						// AllItemTex stores.
						Material Item_Material = new Material(Item_Shader);
						Item_Material.mainTexture = Item_Tex;
						if (AllItemTex.ContainsKey(TypeID))
							AllItemTex[TypeID] = Item_Material.mainTexture;
						Item_Tex = null;
						Item_Material = null;
					}
					
					trans_byte = null;
				}
			}
			else
			{
				Global.mInterClient.GetItemDesp(TypeID, string.Empty);
				
				Dictionary<string, int> re = new Dictionary<string, int>();
				re.Add("typeid", TypeID);
				StartCoroutine ("UpdataInterDef", re);
			}
		}
	}
	
	private IEnumerator UpdataInterDef(object obj)
	{
		// Started by name so StartCoroutine can pass the parameter object; RefreshItemDef
		// reschedules it with no retry limit while the definition is missing.
		yield return new WaitForSeconds(0.5f);
		RefreshItemDef(obj);
	}
	
	private void RefreshItemDef(object obj)
	{
		// Same work as GetItemTex for a deferred type ID.
		Dictionary<string,int> re = (Dictionary<string, int>)obj;
		int typeID = re["typeid"];
		lock( Global.mInterClient.mItemDesp2 ) {
			if (Global.mInterClient.mItemDesp2.ContainsKey(typeID))
			{
				if (!AllItemTex.ContainsKey(typeID))
					AllItemTex.Add(typeID, null);
				
				string iconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeID].mIconID);
				string url = "data/i/" + iconID + ".png";
				
				byte[] trans_byte = Global.netload.LoadData(url, 1042);
				if (trans_byte != null)
				{
					Texture2D Item_Tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
					Item_Tex = Global.byte2texture(trans_byte);
					if (Item_Tex != null)
					{
						Material Item_Material = new Material(Item_Shader);
						Item_Material.mainTexture = Item_Tex;
						if (AllItemTex.ContainsKey(typeID))
							AllItemTex[typeID] = Item_Material.mainTexture;
						Item_Tex = null;
						Item_Material = null;
					}
					
					trans_byte = null;
				}
			}
			else
			{
				Global.mInterClient.GetItemDesp(typeID, string.Empty);
				re = new Dictionary<string, int>();
				re.Add("typeid", typeID);
				StartCoroutine ("UpdataInterDef", re);
			}
		}
	}
	
	private IEnumerator UpdataLuckDef(object param)
	{
		yield return new WaitForSeconds(0.5f);
		RefreshLuckDef(param);
	}
	
	private void RefreshLuckDef(object tmp)
	{
		// Repeats AllLuckInit's fill for one cell once its definition has arrived; while it is
		// still missing, this requests it again and reschedules.
		Dictionary<string, object> re = (Dictionary<string, object>)tmp;
		
		int typeID = (int)re["typeid"];
		HCRaw mhc = (HCRaw)re["mItem"];
		
		bool Had = false;
		lock( Global.mInterClient.mItemDesp2 ) {
			if (Global.mInterClient.mItemDesp2.ContainsKey(typeID))
			{
				Had = true;
				InterMsg.InterItemDef def = Global.mInterClient.mItemDesp2[typeID];
				mhc.gameObject.name = typeID.ToString();
				mhc.Num.color = Color.gray;
				mhc.Num.text = def.mLuck.ToString() + "%\n幸运符";
				mhc.AddSuccess = def.mLuck;
				
				if (LuckNum != null && LuckNum.ContainsKey(typeID))//背包中的幸运符
				{
					mhc.GetComponent<BoxCollider>().enabled = true;
					foreach (int Key in AllmLuckInBag.Keys)
					{
						if (AllmLuckInBag[Key].TypeID == typeID)
						{
							mhc.Num.color = new Color((float)205 / 255, (float)146 / 255, (float)8 / 255);
							if (AllmLuckInBag[Key].Bind)//优先使用绑定的
							{
								mhc.mLuckPos = AllmLuckInBag[Key].Pos;
								break;
							}
							else
							{
								mhc.mLuckPos = AllmLuckInBag[Key].Pos;
							}
						}
					}
					
					if (AllItemTex.ContainsKey(typeID) && AllItemTex[typeID] != null)
					{
						mhc.SetItemTexture(AllItemTex[typeID]);
					}
					else
					{
						Dictionary<string, object> re_ = new Dictionary<string, object>();
						re_.Add("Key", typeID);
						re_.Add("mLuck", mhc.ItemTex);
						StartCoroutine ("RefreshLuck",re_);
					}
				}
				else//幸运符为全部服务端下发
				{
					mhc.GetComponent<BoxCollider>().enabled = false;
					mhc.ClearItemTexture();
					mhc.Clear();
				}
				
				if (!AllShowLucks.ContainsKey(typeID))
					AllShowLucks.Add(typeID, mhc);
				else
					AllShowLucks[typeID] = mhc;
				
			}
			
			if (!Had)
			{
				Global.mInterClient.GetItemDesp(typeID, string.Empty);
				
				re = new Dictionary<string, object>();
				re.Add("typeid", typeID);
				re.Add("mItem", mhc);
				StartCoroutine ("UpdataLuckDef", re);
			}
		}
	}
	
	private IEnumerator RefreshLuck(object obj)
	{
		yield return new WaitForSeconds(0.5f);
		ReSetLuck(obj);
	}
	
	private void ReSetLuck(object obj)
	{
		// Sets the cell icon once AllItemTex has a texture for the type, otherwise reschedules
		// RefreshLuck, polling until the icon is cached.
		Dictionary<string, object> re = (Dictionary<string, object>)obj;
		
		int typeID = (int)re["Key"];
		UITexture mLuck = (UITexture)re["mLuck"];
		
		if (AllItemTex.ContainsKey(typeID) && AllItemTex[typeID] != null)
		{
			mLuck.mainTexture = AllItemTex[typeID];
			mLuck.gameObject.SetActive(true);
		}
		else
		{
			Dictionary<string, object> re_ = new Dictionary<string, object>();
			re_.Add("Key", typeID);
			re_.Add("mLuck", mLuck);
			StartCoroutine ("RefreshLuck",re_);
		}
		
	}
	
	
	
	public void Update_EquipIcon(string url)
	{
		// Called with the URL of an icon that finished loading; each row whose definition maps to
		// that URL gets the texture, and the first row is auto-selected if still pending. Every
		// listed type ID needs a definition, or the lookup throws.
		foreach (int Key in mEquip.Keys)
		{
			lock( Global.mInterClient.mItemDesp2 ) {
                string iconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[mEquip[Key].Item.mTypeID].mIconID);
                string iconUrl = "data/i/" + iconID + ".png";
                if(iconUrl == url)
				{
					byte[] trans_byte = Global.netload.LoadData(iconUrl, 288);
					if (trans_byte != null)
					{
						Texture2D Item_Tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
						Item_Tex = Global.byte2texture(trans_byte);
						if (Item_Tex != null)
						{
							if (mEquip.ContainsKey(Key))
								mEquip[Key].EquipTex.mainTexture = Item_Tex;
							Item_Tex = null;
							// Equip_Click returns at once if this row is already chosen.
							if (Key == FirstEquipPos && IsOpenOrEquipDisappear)
								Equip_Click(mEquip[Key]);
						}
						
						trans_byte = null;
					}
				}
			}
		}
	}
	
	public void Update_ItemIcon(string url)
	{
		// Copies the keys first, because assigning AllItemTex values while enumerating its Keys
		// would invalidate the enumerator.
		List<int> AllItemTexKeys = new List<int>(AllItemTex.Keys);
		for (int i = 0; i < AllItemTexKeys.Count; i++)
		{
			if (Global.mInterClient.mItemDesp2.ContainsKey(AllItemTexKeys[i]))
			{
				InterMsg.InterItemDef def = Global.mInterClient.mItemDesp2[AllItemTexKeys[i]];
				
				string iconID = ToolsID2String.tran(def.mIconID);
                string iconUrl = "data/i/" + iconID + ".png";
                if(iconUrl == url)
				{
					byte[] trans_byte = Global.netload.LoadData(iconUrl, 1042);
					if (trans_byte != null)
					{
						Texture2D Item_Tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
						Item_Tex = Global.byte2texture(trans_byte);
						if (Item_Tex != null)
						{
							Material Item_Material = new Material(Item_Shader);
							Item_Material.mainTexture = Item_Tex;
							if (AllItemTex.ContainsKey(AllItemTexKeys[i]))
								AllItemTex[AllItemTexKeys[i]] = Item_Material.mainTexture;
							Item_Tex = null;
							Item_Material = null;
						}
						
						trans_byte = null;
					}
				}
			}
		}
	}
}
