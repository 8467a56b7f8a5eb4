/*
 * Drives the gem-inlay screen: it lists the character's equipable items, lets one be selected,
 * collects the gem type chosen for each of four holes and sends an inlay request. Start builds the
 * list through EquipInstantiate, and building the first entry selects it. That selection runs the
 * XQTarget setter, which shows the item's icon, name and upgrade text, moves the selection box,
 * resets every hole through RefreshHoles and updates the gem level icon. SelectGemToHole fills
 * InlayTask, and InlayButtonClick turns those type IDs into bag positions through FindPos. Icons
 * missing from the local cache are queued in textureTasks and applied by Update_Texture once a
 * download for that url is reported.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

public class XiangQian : MonoBehaviour {
	
	/************************
	左上角显示的装备
	************************/
	public UISprite LevelState;
	
	/**********************
	获取装备数据相关
	**********************/
	private UIMsgReceive _UIMsgReceive; //存储UIMsgReceive模块逻辑脚本
	/**********
	右下方显示的装备，用于选择
	************/
	public UITexture EquipTex;
	/**********
	右下方显示的装备特效边框
	************/
	public UISprite EquipEffect;
	/**********
	装备加载中
	************/
	public UISprite EquipLoading;
	/**********
	左上方显示的装备说明文本
	************/
	public UILabel SelectedEquipName; //被选中物品的名称
	public UILabel SelectedEquipUpgrade;//被选中物品的升级信息
	
	/**********
	所有装备名称父节点
	************/
	public Transform ZhuangBei;
	/// <summary>
	/// Backing field of XQTarget; it is only written through the setter, which ignores null.
	/// </summary>
	private XQZhuangBei mXQTarget;	
	public Transform AllGem; //宝石列表父节点
	public Shader Item_Shader;
	
	/**********
	当前选中的装备的包围盒
	************/
	public GameObject LeftXuanZhong;
	
	/***********
	装备列表中物品预制体
	**************/
	public GameObject ZhuangBeiPrefab;
	/// <summary>
	/// List entries keyed by item position, with padding rows keyed by int.MaxValue minus the
	/// count; its count also drives each row's vertical position and the padding to five rows.
	/// </summary>
	private Dictionary<int, XQZhuangBei> mEquip = new Dictionary<int, XQZhuangBei>();
	/// <summary>
	/// Set to false once the first real entry is built and auto-selected.
	/// </summary>
	private bool FirstEquip = true;
	private List<InterItem> AllmEquip = new List<InterItem>();// 所有装备
	
	//相关信息初始化
	
	void Start () {
		//获取主逻辑脚本
		_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
		//设置特效图集，并刷新
		EquipEffect.atlas = _UIMsgReceive.Res_ItemEffect;
		EquipEffect.spriteName = "";

		mScrollBar.barSize = 0.1348314f;
		mScrollBar.Velvovan_IsChange=true;
		mScrollBar.foregroundWidget.transform.localScale = Vector3.one;
		
		// Must run before EquipInstantiate: selecting the first entry reaches RefreshOneHole,
		// which writes InlayTask[i], so the four-slot array has to exist already.
		ClearInlayTask();
		EquipInstantiate();
	}
	
	/// <summary>
	/// Polled every frame; the spinner started by the XQTarget setter stays visible until the
	/// selected item's texture is present.
	/// </summary>
	void Update () {
		//装备贴图加载完毕，关闭贴图加载动画效果
		if(EquipTex.mainTexture!=null)
		{
			//有贴图，已经加载完毕，关掉正在加载动画
			EquipLoading.gameObject.SetActive(false);
		}
	}
	
	/******************
	更新左上角玩家宝石等级图标
	*******************/
	private void UpdateLevelStatus() {
		// The level picks both the sprite and the popup, e.g. level 3 gives "status3" and
		// levelStatusWindow[3], so the list needs an entry for every level value.
		int level = ((InterGhost)Global.mInterClient.mMainCharacter).mGemStone;
		string backgrouldName = "status" + level;
		LevelState.spriteName = backgrouldName;
		// The previous popup is hidden before switching, so only the new one can be shown by
		// ClickStatus.
		if (null != currentLevelStatusWindow) {
			currentLevelStatusWindow.SetActive(false);
		}
		currentLevelStatusWindow = levelStatusWindow[level];
	}
	// check icon to popup level status window
	public GameObject currentLevelStatusWindow;
	public List<GameObject> levelStatusWindow = new List<GameObject>();
	public void ClickStatus(){
		if (null != currentLevelStatusWindow) {
			currentLevelStatusWindow.SetActive(true);
		}
	}
	
	
	/*********************
	用户选中装备
	********************/
	public void Equip_Click(XQZhuangBei zb) {
		// Padding rows have no Item and are never selected, but the popups still close and pending
		// gems are cleared.
		if(zb.Item!=null)
		{
			XQTarget = zb;
		}
		OtherClick();
		ClearInlayTask();
	}
	
	/***********
	镶嵌按钮被按下
	**************/
	public void InlayButtonClick() {
		OtherClick();
		int[] holeTypeIDs = this.FindPos();
		// int.MaxValue marks a hole with no gem chosen or no matching gem found in the bag; if all
		// four are marked there is nothing to send.
		if(holeTypeIDs[0] == int.MaxValue && holeTypeIDs[1] == int.MaxValue && holeTypeIDs[2] == int.MaxValue && holeTypeIDs[3] == int.MaxValue) {
			Global.Alert("请先正确放入宝石!");
			return;
		}
		Global.mInterClient.DoGemStoneInlay(holeTypeIDs[0], holeTypeIDs[1], holeTypeIDs[2], holeTypeIDs[3], XQTarget.Pos);
	}
	
	/*
	 * 转换成 类型id,类型id,类型id,类型id (targetId)
	 * 增加第三层和第四层
	 */
	public int[] FindPos() {
		// Works on copies so that counting used-up units never changes the character's real item
		// stacks.
		List<SimpleInterItem> itemStack = new List<SimpleInterItem>(Global.mInterClient.mMainCharacter.mItems.Count);
		int[] targetId = new int[4]{
			int.MaxValue,int.MaxValue,int.MaxValue,int.MaxValue
		};
		
		foreach(KeyValuePair<object, object> obj in Global.mInterClient.mMainCharacter.mItems)
		{
			// Only InterItem values at positions 0 to 100 take part; other values are skipped.
			InterItem iobj = obj.Value as InterItem;
			if(iobj == null)
				continue;
			//将InterItem转换成SimpleInterItem
			if(iobj.mPosition >= 0 && iobj.mPosition <= 100)
				itemStack.Add(new SimpleInterItem(obj.Value as InterItem));
		}
		
		
		// Each hole with a gem type takes the last matching stack and uses one unit of it.
		// Example: one stack of type T at position 7 with zipNum 2, and holes 0, 1 and 2 all
		// asking for T: holes 0 and 1 get 7, the stack is then removed, and hole 2 stays
		// int.MaxValue.
		for(int i = 0; i < 4; ++i) {
			if(InlayTask[i] == 0)
				continue;
			for(int ix = itemStack.Count - 1; ix >= 0; --ix) {
			
				SimpleInterItem rev = itemStack[ix];
				if(rev.itemTypeID == InlayTask[i]) {
					targetId[i] = System.Convert.ToInt32(rev.pos);//发送到服务端的只是一个索引
					//for stack shadow content changes.
					if(rev.zipNum > 1) {
						rev.zipNum--;
					} else {
						itemStack.RemoveAt(ix);
					}
					break;
				}
			}
		}
		
		return targetId;
	}
	
	
	/*-----------------------------------
	|
	| 	装备部分
	| 
	--------------------------------------*/
	private void EquipInstantiate() {
		//先清空所有装备
		ClearEquip();
		// Both collections stay locked while they are enumerated; other code locking the same
		// objects waits until the list is read.
		lock (Global.mInterClient.mMainCharacter.mItems) {
			lock (Global.mInterClient.mItemDesp2) {
				foreach (object obj in Global.mInterClient.mMainCharacter.mItems.Values) {
					// Keeps only items below position 50 whose type is known in mItemDesp2 with a
					// non-zero mHoldType.
					InterItem it = (InterItem)obj;
					//只添加服务器中存在且可装备的物品
					if (it.mPosition < 50 && Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID) && Global.mInterClient.mItemDesp2[it.mTypeID].mHoldType != 0) {
						AllmEquip.Add(it);
					}
				}
			}
		}
		
		List<InterItem> lstPackageItem = new List<InterItem>() ;
		List<InterItem> lstWearingItem = new List<InterItem>()	 ;
		for(int i = 0 ; i < AllmEquip.Count ; i++)
		{
			// After the filter above, the else branch only receives negative positions, which
			// BuildeOneEquip shows as worn.
			if(AllmEquip[i].mPosition >= 0 && AllmEquip[i].mPosition < 50)
			{
				lstPackageItem.Add(AllmEquip[i]) ;
			}
			else
			{
				lstWearingItem.Add(AllmEquip[i]) ;
			}
		}
		// For each i, any later item with a higher mComat_effectiveness is swapped into i, giving
		// descending order. Example [3,9,5]: i=0 swaps in 9 to give [9,3,5], then i=1 swaps in 5
		// to give [9,5,3].
		for(int i = 0 ; i < lstPackageItem.Count ; i++)
		{
			for(int j = i ; j < lstPackageItem.Count ; j++)
			{
				if(lstPackageItem[i].mComat_effectiveness < lstPackageItem[j].mComat_effectiveness)
				{
					var temp = lstPackageItem[i] ;
					lstPackageItem[i] = lstPackageItem[j] ;
					lstPackageItem[j] = temp ;	
				}
			}
		}
		for(int i = 0 ; i < lstWearingItem.Count ; i++)
		{
			for(int j = i ; j < lstWearingItem.Count ; j++)
			{
				if(lstWearingItem[i].mComat_effectiveness < lstWearingItem[j].mComat_effectiveness)
				{
					var temp = lstWearingItem[i] ;
					lstWearingItem[i] = lstWearingItem[j] ;
					lstWearingItem[j] = temp ;	
				}
			}	
		}
		// Rebuilt with worn items first, then bag items, each group sorted strongest first.
		AllmEquip.Clear() ;
		for(int i = 0 ; i < lstWearingItem.Count ; i++)
		{
			AllmEquip.Add(lstWearingItem[i]) ;
		}	
		for(int i = 0 ; i < lstPackageItem.Count ; i++)
		{
			AllmEquip.Add(lstPackageItem[i]) ;
		}
		
		for (int i = 0; i < AllmEquip.Count; i++) {
			BuildeOneEquip(AllmEquip[i]);
		}
		// Pads the list with disabled blank rows until there are at least five.
		while (mEquip.Count < 5) {
			BuildeEmptyEquip();
		}	
		ZhuangBei.gameObject.SetActive(true);
	}
	
	private void BuildeEmptyEquip() {
		GameObject go = GameObject.Instantiate(ZhuangBeiPrefab) as GameObject;
		go.transform.parent = ZhuangBei;
		go.transform.localScale = Vector3.one;
		// Rows stack downward 112 units apart, e.g. count 0 at y 205, 1 at 93, 2 at -19.
		go.transform.localPosition = new Vector3(159, 205 - 112 * mEquip.Count, 0);
		go.name = "empty";
		//停用按钮按下感应
		go.GetComponent<UIButton>().enabled = false;
		XQZhuangBei xq = go.GetComponent<XQZhuangBei>();
		//---
		mEquip.Add(int.MaxValue - mEquip.Count, xq);
		//隐藏装备的状态信息，位置信息等
		xq.mState.gameObject.SetActive(false);
		xq.mName.text = "";
		xq.mTarget = gameObject;
		//---add shadow model infomation.
		xq.Item = null;
		xq.ItemDef = null;
		xq.Pos = (int.MaxValue - mEquip.Count);
		xq.EquipTex.gameObject.SetActive(false);
	}
	
	/*********************
	实例化一件装备显示预制体
	预制体中，获取到的信息就是item本身的参数，比如：id，名称，升级次数，等
	
	并没有为预制体赋予新属性
	*********************/
	private void BuildeOneEquip(InterItem it) {
		//按照此预制体，创建一个装备
		GameObject go = GameObject.Instantiate(ZhuangBeiPrefab) as GameObject;
		go.transform.parent = ZhuangBei;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(159, 205 - 112 * mEquip.Count, 0);
		// The count prefix keeps row names apart even when two items have the same name.
		go.name = mEquip.Count + "_" + (Global.mInterClient.mItemDesp2[it.mTypeID]).mName;;
		//获取预制体的装备脚本
		XQZhuangBei xq = go.GetComponent<XQZhuangBei>();
		//给预制体的内部属性赋值
		if (!mEquip.ContainsKey(it.mPosition)) {
			// When two items share a position, only the first is recorded, but both rows are still
			// created.
			mEquip.Add(it.mPosition, xq);
		}
		// Positions 0 to 49 get the bag marker, all others the worn marker.
		if (it.mPosition >= 0 && it.mPosition < 50) {
			xq.mState.spriteName = "beibao";
		} else {
			xq.mState.spriteName = "shenshang";
		}
		//设置装备的升级信息（+1之类）的字体大小
		if (it.mUpgradeCount > 0) {
			// Only a positive upgrade count sets text; otherwise the prefab's label is kept, and
			// the XQTarget setter copies whatever is there.
			xq.UpgradeCount.fontSize = 26;
			xq.UpgradeCount.text ="+" +  it.mUpgradeCount.ToString();
		}
		xq.mName.text = (Global.mInterClient.mItemDesp2[it.mTypeID]).mName;
		xq.mTarget = gameObject;
		
		//---add shadow model infomation.
		xq.Item = it;
		xq.ItemDef = Global.mInterClient.mItemDesp2[it.mTypeID];
		xq.Pos = it.mPosition;
		
		xq.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
		xq.ItemEffect.spriteName = "";
		
		//每种颜色获取到对应的信息
		xq.OpenEffect = true;
		//赋值加载
		xq.StartLoading=true;
		// Qualities 1 to 5 choose an effect colour, shown only when the matching DisplayMap flag
		// is on, and a name colour; any other quality turns the effect off and uses white.
		switch (Global.mInterClient.mItemDesp2[it.mTypeID].mQuality) {
		case 1:
			if(DisplayMap.mBlueEffectFlag){
				xq.EffectColor = "Blue";
			}else{
				xq.EffectColor = "";
			}
			
			xq.mName.color = new Color(0f, 177f / 255, 1);
			break;
		case 2:
			if(DisplayMap.mPurpleEffectFlag){
				xq.EffectColor = "Purple";
			}else{
				xq.EffectColor = "";
			}
			
			xq.mName.color = new Color(241f / 255, 0f, 1f);
			break;
		case 3:
			if(DisplayMap.mGoldenEffectFlag){
				xq.EffectColor = "Yellow";
			}else{
				xq.EffectColor = "";
			}
			
			xq.mName.color = new Color(1,250f/255,0);
			break;
		case 4:
			if(DisplayMap.mOrangeEffectFlag){
				xq.EffectColor = "Orange";
			}else{
				xq.EffectColor = "";
			}
			
			xq.mName.color = new Color(1f, 132f/255, 0);
			break;
		case 5:
			if(DisplayMap.mRedEffectFlag){
				xq.EffectColor = "Red";
			}else{
				xq.EffectColor = "";
			}
			
			xq.mName.color = new Color(1, 0, 0);
			break;
		default:
			xq.OpenEffect = false;
			xq.mName.color = Color.white;
			break;
		}
		//第一次装备时的焦点
		if (FirstEquip) {
			// Runs while the list is still being built, so the selected row's hole setup sees only
			// the rows created so far.
			FirstEquip = false;
			Equip_Click(xq);
		}
		
		string Icon_name=ToolsID2String.tran(Global.mInterClient.mItemDesp2[it.mTypeID].mIconID);
		//纹理图片的url地址
		string url="data/i/" + Icon_name + ".png";
		
		//查看缓存中是否有动态图片，没有就去获取
		byte[] b = Global.netload.LoadData (url,288);
		// LoadData returns bytes only for an icon already cached; otherwise the texture is queued
		// until Update_Texture is called for this url.
		if(b!=null){
			//缓存中有图片	
			Texture2D tex = new Texture2D (4,4,Global.TextureFormatMode,false);
			// The 4x4 texture is replaced by the decoded one; a null result leaves the row without
			// a material.
			tex = Global.byte2texture(b);
			//判断，如果含有数据，则创建新材质，并将纹理赋予新材质	
			if(tex!=null){
				Material myMaterial = new Material(Item_Shader);
				myMaterial.mainTexture = tex;
				//赋予预制体内部控件，贴图材质
				xq.EquipTex.material = myMaterial;
				tex = null;
				myMaterial = null;
			}
			b = null;
		}else{
			//缓存中没有图片，将装备图片加在贴图栈里，获取，从服务器
			AddTextureTask(xq.EquipTex, url);
		}
	}		
	
	//清空显示装备列表
	void ClearEquip() {
		// The child named "0_SELECTED" survives every rebuild; all other rows are destroyed.
		foreach(Transform element in ZhuangBei) {
			if(element.name != "0_SELECTED")
				Destroy(element.gameObject);
		}
		mEquip.Clear ();
		AllmEquip.Clear ();
		//---
		ZhuangBei.gameObject.SetActive (false);
		SpringPanel sp = ZhuangBei.gameObject.GetComponent<SpringPanel> ();
		if (sp != null) {
			Destroy (sp);
		}
		// Resets panel position and clip region so a rebuilt list starts unscrolled.
		ZhuangBei.gameObject.transform.localPosition = new Vector3 (-526, 0, 0);
		UIPanel pal = ZhuangBei.gameObject.GetComponent<UIPanel> ();
		pal.clipOffset = Vector2.zero;
		pal.baseClipRegion = new Vector4 (173.5f, 0, 347, 532);
		//--
	}
	#region Item Simple DataModel
	/// <summary>
	/// A small copy of an item's position, type and stack count, so FindPos can use up stack units
	/// without touching InterItem.
	/// </summary>
	private class SimpleInterItem {
		public int pos;
		public int itemTypeID;
		public int zipNum;
		
		public SimpleInterItem(int pos, int itemTypeID, int zipNum) {
			this.pos = pos;
			this.itemTypeID = itemTypeID;
			this.zipNum = zipNum;
		}
		
		public SimpleInterItem(InterItem item)
			: this(item.mPosition, item.mTypeID, item.mZipNum) {
			
		}
		
	}
	#endregion
	/// <summary>
	/// 左侧中间的宝石镶嵌操作，这个类里面的属性应该是镶嵌时发送给服务器
	/// </summary>
	public int[] InlayTask;
	
	/// <summary>
	/// Hole views indexed like InlayTask; RefreshOneHole writes InlayTask[index], so there can be
	/// at most four.
	/// </summary>
	public List<BSXQHole> Gems = new List<BSXQHole>();
	
	/*--------------
	通过操作List操作显示宝石
	-----------------*/
	public void SelectGemToHole(int HoleIndex ,int GemTypeID)
	{		
		//存储镶嵌任务
		InlayTask[HoleIndex] = GemTypeID;
		//设置镶嵌任务,并显示新图
		Gems[HoleIndex].SelectGem(GemTypeID);
	}
	
	
	/*-----------------
	显示指定下标下，可显示的宝石
	-----------------*/
	void RefreshHoles()
	{
		for(int i=0;i<Gems.Count;i++)
		{
			RefreshOneHole(i);
		}
		//清除操作
		ClearInlayTask();	
	}
	
	/*-----------------
	显示指定下标下，可显示的宝石
	-----------------*/
	public void RefreshOneHole(int HoleIndex)
	{
		//每次刷新都尝试按下标显示
		Gems[HoleIndex].Init(XQTarget,HoleIndex);
		// Re-initialising a hole drops any gem chosen for it.
		InlayTask[HoleIndex] = 0;
	}
	
	private void ClearInlayTask() {
		// A fresh array of four zeros; zero means no gem chosen for that hole.
		InlayTask = new int[4];
	}
	
	/*-------------------------
	宝石鉴定面板的打开和关闭
	--------------------------*/
	public GemsPopup gemsPopup;
	public GameObject HelpPanel;
	
	
	
	//播放声音
	public void PlaySound()
	{
		Global.OpenCloseSound();
	}
	
	
	//滚动条
	public UIScrollBar mScrollBar;
	
	public GameObject ConfirmWindowCollider;
	
	
	/**
	 * 点击获取装备媒体区域
	 */
	public void ItemClick()
	{
		if(XQTarget!=null && XQTarget.Item!=null)
		{
			// Shows the tip panel only for a selected real item, not for a padding row.
			Global.mUIReceive.GetComponent<UIMsgReceive>().itemTipPanel.Init(XQTarget.Item, 0, "", true, true, -1);
		}
	}
	
	/// <summary>
	/// Called when an icon download for url has finished; it applies the queued textures.
	/// </summary>
	public void Update_EquipIcon(string url)
	{
		Update_Texture(url);
	}
	
	//镶嵌是的成功菜单，
	//根据消息队列的分类 和 消息队列的 封装类
	internal void InlaySuccess(string text)
	{
		
		// The text must contain "?", otherwise Substring(0, -1) throws; only the part before it is
		// compared.
		text= text.Substring(0,text.IndexOf("?"));
		
		Equip_Click(XQTarget);
		
		// Any code other than "10" still re-selects the item, refreshing its holes, but plays no
		// effect.
		if(text=="10")
			{
				playAmin();
				playSuccessSound();
				Global.Alert("镶嵌宝石成功!");
			}
	}
	
	public GameObject SuccessEffect;
	
	void playSuccessSound() {
		AudioSource audioSource = GetComponent<AudioSource>();
		if(audioSource.enabled && Global.YinXiaoIsOn)
		{
			audioSource.Play();
		}
	}
	
	//播放动画
	void playAmin()
	{
		GameObject effect = GameObject.Instantiate(SuccessEffect) as GameObject;
		
		effect.transform.parent = this.transform;
		effect.transform.localPosition = new Vector3(141.0f, 0, -1.0f);
		
		int queue = this.gameObject.GetComponent<UIPanel>().startingRenderQueue;
		
		
		// Renders the particles 10 queue steps after the panel's starting queue, so they draw
		// later than the panel's widgets.
		effect.GetComponent<ParticleRenderQ>().SetRenderQ(queue + 10,false);
	} 
	
	internal void DigoutSuccess(string text)
	{
		// Same rule as InlaySuccess: text must contain "?", and "10" is the only code that shows
		// the alert.
		text= text.Substring(0,text.IndexOf("?"));
		
		Equip_Click(XQTarget);
		
			if(text=="10")
			{
				Global.Alert("摘取宝石成功!");
			}
	}
	
	public void HelpButton(){
		HelpPanel.SetActive(!HelpPanel.activeSelf);
	}
	
	/// <summary>
	/// Closes the help panel, gem popup, confirm collider and level popup; every click handler here
	/// calls it first.
	/// </summary>
	public void OtherClick(){
		HelpPanel.SetActive(false);
		gemsPopup.ClosePopup();
		ConfirmWindowCollider.SetActive(false);
		if (null != currentLevelStatusWindow) {
			currentLevelStatusWindow.SetActive(false);
		}
	}
	
	public XQZhuangBei XQTarget {
		get {
			return mXQTarget;
		}
		set {
			// Null is ignored, and value.Item must be set because its mTypeID is read next.
			if (value != null) {
				mXQTarget = value;
				//获取装备贴图，和特效纹理坐标
				EquipEffect.spriteName=buildEffectSpriteName(value.Item.mTypeID);
				
				// Unlike BuildeOneEquip, this url is built from mIconID directly, without
				// ToolsID2String.tran.
				string url="data/i/" + value.ItemDef.mIconID + ".png";
				byte[] b = Global.netload.LoadData (url,288);
				if(b!=null){
				
					Texture2D tex = new Texture2D (4,4,Global.TextureFormatMode,false);
					tex = Global.byte2texture(b);
					if(tex!=null){
						//创建新材质，并将获取的纹理赋予新材质
						Material myMaterial = new Material(Item_Shader);
						myMaterial.mainTexture = tex;
						EquipTex.material = myMaterial;
						tex = null;
						myMaterial = null;
					}
					b = null;
					
				}else{
					AddTextureTask(EquipTex, url);
					EquipLoading.gameObject.SetActive(true);
					//初始化动画参数
					float stage = 360;
					// A 100000-second tween to -100000*360 degrees turns the spinner one full turn
					// per second.
					TweenRotation tweenRotation = UITweener.Begin<TweenRotation> (EquipLoading.gameObject ,100000); 
					tweenRotation.from = new Vector3 (0,0,0);
					tweenRotation.to = new Vector3 (0,0,-100000 * stage);
				}

				//选择栏显示物品名称和强化等级
				SelectedEquipName.color= value.mName.color;
				SelectedEquipName.text = value.mName.text;
				
				SelectedEquipUpgrade.pivot = UIWidget.Pivot.Top;
				SelectedEquipUpgrade.transform.localPosition = new Vector3(0,43,0);
				
				
				
				SelectedEquipUpgrade.fontSize = value.UpgradeCount.fontSize;
				SelectedEquipUpgrade.text =value.UpgradeCount.text;
				
				//选择栏目的包围盒
				iTween.Stop(LeftXuanZhong);
				// Any running tween is stopped first, so rapid clicks don't fight; only y moves,
				// to the selected row.
				iTween.MoveTo(LeftXuanZhong,
					iTween.Hash("y", value.transform.localPosition.y, 
					"time", 0.3f,
					"islocal", true,
					"easetype", "easeOutCubic"));
				LeftXuanZhong.SetActive(true);
				
				
				// Must follow the assignment of mXQTarget, since each hole is initialised from
				// XQTarget.
				RefreshHoles();
				
				UpdateLevelStatus();
			}
		}
	}
	
	public void AddTextureTask(UITexture texture, string url) {
		// Tasks are grouped by url, and each texture's instance ID records only its latest url, so
		// a texture queued again for another icon ignores the older download.
		TextureTask ttask = new TextureTask(texture, texture.GetInstanceID(), url);
		if(textureTasks.ContainsKey(url)) {
			textureTasks[url].Add(ttask);
		} else {
			textureTasks[url] = new List<TextureTask>() {ttask};
		}
		//防止发送消息前界面已经销毁了
		textureTasksConfirm[texture.GetInstanceID()] = url;
	}
	
	/// <summary>
	/// The url entry is removed even when the bytes are still missing or fail to decode, so those
	/// tasks are dropped.
	/// </summary>
	public void Update_Texture(string url) {
		List<TextureTask> tlist = null;
		if (textureTasks.TryGetValue(url, out tlist)) {
			string localUrl = null;
			
			byte[] b = Global.netload.LoadData (url,288);
			if(b!=null)
			{
			
				Texture2D tex = new Texture2D (4,4,Global.TextureFormatMode,false);
				tex = Global.byte2texture(b);
				if(tex!=null)
				{
					Material myMaterial = new Material(Item_Shader);
					myMaterial.mainTexture = tex;
					for(int i = tlist.Count -1; i >=0; i--)
					{
						// Applies the material only where the texture's latest request is still
						// this url, then clears that record.
						if(textureTasksConfirm.TryGetValue(tlist[i].id, out localUrl) && localUrl == url) {
							if(tlist[i].texture != null) {
								tlist[i].texture.material = myMaterial;
							}
							textureTasksConfirm.Remove(tlist[i].id);
						}
					}
					tex = null;
					myMaterial = null;
				}
				b = null;
			}
			
			textureTasks.Remove(url);
		}
	}
	
	
	/// <summary>
	/// One pending texture assignment: the widget, its instance ID and the icon url it waits for.
	/// </summary>
	public class TextureTask {
		public string url;
		public int id;
		public UITexture texture;
		
		public TextureTask(UITexture texture, int id, string url) {
			this.url = url;
			this.texture = texture;
			this.id = id;
		}
	}
	//等待贴图加载
	public Dictionary<string, List<TextureTask>> textureTasks = new Dictionary<string, List<TextureTask>> ();
	/// <summary>
	/// Maps a texture's instance ID to the url it most recently asked for.
	/// </summary>
	public Dictionary<int, string> textureTasksConfirm = new Dictionary<int, string> ();
	
	
	/******************
	根据装备的信息，获得装备的特效
	*******************/
	internal string buildEffectSpriteName(int typeID)
	{
		// Qualities 1 to 5 map to "Blue_1" through "Red_1"; unknown types or other qualities give
		// an empty name.
		string effectName="";
		InterItemDef htmp ;
		if (Global.mInterClient.mItemDesp2.TryGetValue (typeID, out htmp)) 
		{
			switch(htmp.mQuality)
			{
				case 1: 
						effectName="Blue_1";
						break;
				case 2: 
						effectName="Purple_1";
						break;
				case 3: 
						effectName="Yellow_1";
						break;
				case 4:
						effectName="Orange_1";
						break;
				case 5: 
						effectName="Red_1";
						break;	
			}	
		}
		return effectName;
	}

}

/// <summary>
/// Plain holder of a number, a date value and a name, which starts as an empty string rather than
/// null.
/// </summary>
public class RankDate{
	public int num;
	public int date;
	public string  name = "";
}
