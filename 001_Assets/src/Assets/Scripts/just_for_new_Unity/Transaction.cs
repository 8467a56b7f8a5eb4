/*
 * Drives the two-party trade window: it lays out the player's inventory as a grid, shows the items
 * and money each side has offered, and sends trade actions to Global.mInterClient.
 * OpenTransactionPanel rebuilds the view from the main character's trade fields. It loads the
 * inventory grid only once, then recreates the other party's offered icons. Items reach the
 * player's own offer row either by dropping them on a slot (CheckPos) or through the tip panel
 * button (PutToTransaction). Both paths go through CreateItem and then ItemPos. The add-money
 * panel keeps its input label and slider in step through AddPanelLabelHander and AddPanelSlider,
 * and AddPanelEnter sends the difference from the current offer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Transaction : MonoBehaviour {
	/// <summary>
	/// Inventory grid cells keyed by inventory position. CreateItem hides the cell of an item the
	/// player offers.
	/// </summary>
	private Dictionary<int, EquipSpr> EquipItemArr = new Dictionary<int, EquipSpr>();
	/// <summary>
	/// Icons the player has offered, keyed by inventory position. CheckPos and PutToTransaction
	/// refuse a sixth entry.
	/// </summary>
	private Dictionary<int, GameObject> ItemArr = new Dictionary<int, GameObject>();
	
	/// <summary>
	/// Icons the other party has offered, keyed by their item position. ClearArr(false) empties
	/// this on every panel refresh.
	/// </summary>
	private Dictionary<int, GameObject> DesItemArr = new Dictionary<int, GameObject>();
	
	/// <summary>
	/// Item type id per offered position, used by Update_TransactionIcon to rebuild each icon's
	/// URL.
	/// </summary>
	private Dictionary<int, int> ItemArrType = new Dictionary<int, int>();
	
	private Dictionary<int, int> DesItemArrType = new Dictionary<int, int>();
	
	/// <summary>
	/// Shared materials keyed by icon name, so that icons with the same image reuse one material in
	/// LoadEquipItem and CreateItem.
	/// </summary>
	private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
	public List<UISprite> mTransactionItemBG = new List<UISprite>();
	private string ImageFormat = ".png";
	public UIMsgReceive _UIMsgReceive;
    public ItemTipPanel mItemTipPanel;
	public GameObject Res_ItemBg;
	public GameObject Res_Item;
	public UISprite mTitle;
	public GameObject AddPanel;
	/// <summary>
	/// 0 means the add panel edits game money (mGameMoney); any other value means it edits mVCoin.
	/// </summary>
	private int AddPanelType;
	public UISlider AddSlider;
	public UILabel AddPanelInputLabel;
	public UILabel TransactionStatus;
	public UILabel playerName;
	public UILabel playerCoin;
	public UILabel playerIngot;
	public UILabel InputMainCoin;
	public UILabel InputMainIngot;
	public Transform ItemPanel;
	public Transform EquipItemPanel;
    public Transform mEquipItemDragPanel;
    public GameObject PutToTransactionButton;
	/// <summary>
	/// Set by LoadEquipItem so that the inventory grid is built only on the first
	/// OpenTransactionPanel.
	/// </summary>
	private bool loadEquip = false;
	public Shader Item_Shader;
	/// <summary>
	/// Snapshot of mTradeGameMoney taken in OpenTransactionPanel. AddPanelEnter subtracts it to
	/// send only the increase.
	/// </summary>
	private int MainCoinNum = 0;
	/// <summary>
	/// Snapshot of mTradeVcoin, used the same way for the type-1 add panel.
	/// </summary>
	private int MainIngotNum = 0;
    /// <summary>
    /// Item whose tip was last opened by showPanel; PutToTransaction reads its position and type.
    /// </summary>
    private InterMsg.InterItem TargetObj;
	public GameObject enterButton;
	public GameObject InputCoin;
	public GameObject InputMoney;
	private Transform myTransform;
	
	//for new gui
	public Transform mItemTip;
    /// <summary>
    /// While true, Update stops AddPanelLabelHander so that it does not overwrite the label during
    /// a slider press.
    /// </summary>
    public bool mDragAddPanelSlider = false;
    /// <summary>
    /// Id of the trade partner's ghost, resolved by name in OpenTransactionPanel; -1 until found.
    /// </summary>
    int mTradeTargetID = -1;
    void Start () {
		myTransform = this.gameObject.transform;
		
		InitEquipItemBg();
		for(int i = 0;i < mTransactionItemBG.Count;i++){
			mTransactionItemBG[i].atlas = Global.ItemAtlas;	
		}
	}
	

    void Update() {
        // Runs the label check every fifth frame instead of every frame.
        if (Time.frameCount % 5 == 0)
        {
            if (mDragAddPanelSlider == false)
            {
            AddPanelLabelHander();
        }
    }
   }
	/// <summary>
	/// Creates 50 empty background cells in a 4-column grid, 105 units apart, starting at (-157,
	/// 141). Example: index 5 is column 1, row 1, so it sits at (-52, 36). LoadEquipItem uses the
	/// same formula, so the item icons land on these cells.
	/// </summary>
	private void InitEquipItemBg(){
		int index = 0;
		float OriginX = -157;
		float OriginY = 141;
		float density = 105;
		
		for(int j = 0; j < 50; j++){
			GameObject item = (GameObject)Instantiate(Res_ItemBg);
			item.GetComponent<UISprite>().atlas = Global.ItemAtlas;
			item.transform.parent = EquipItemPanel;
			
			item.transform.localScale = Vector3.one;
			float xParam ;
			float yParam ;
			
			xParam = ((index) - (index/4)*4)*density + OriginX;
			yParam = OriginY - (index/4)*density;
			item.transform.localPosition = new Vector3(xParam,yParam,0);
			
			index++;
		}
	}
	public void OpenTransactionPanel(){
        // With no trade target yet, the panel only asks the UI receiver to start a trade, as
        // OtherClick does for TransactionEnd.
        if (Global.mInterClient.mMainCharacter.mTradeTarget == string.Empty)
        {
            GarteRel.Msgparam msgParam = new GarteRel.Msgparam();
            msgParam.param = gameObject;
            msgParam.msgType = iPhonePlugins.NotificationType.TransactionStart;
            Global.mUIReceive.SendMessage("uiToui", msgParam);
        }
        else {
            // The partner's id is looked up by name only once; showPanel later passes it to the
            // tip panel for items in the upper row.
            if (mTradeTargetID == -1)
            {
                lock (Global.mInterClient.mMap.mGhosts){
                    foreach (InterMsg.InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
                    {
                        if (g.mName == Global.mInterClient.mMainCharacter.mTradeTarget)
                        {
                            mTradeTargetID = (int)g.mID;
                            break;
                        }
                    }
                }
            }
            // A value of 1 means the other side has already submitted, so the status label turns
            // green.
            if (Global.mInterClient.mMainCharacter.mTradeDesSubmit == 1)
            {
                playerEnter(true);
            }
            // Only the other party's icons are destroyed here; the player's own offered icons
            // stay.
            ClearArr(false);
            if (!loadEquip)
            {
                LoadEquipItem();
            }
            // Recreates every offered item of the other party from mDesTradeItems, skipping null
            // entries.
            lock (Global.mInterClient.mMainCharacter.mDesTradeItems)
            {
                foreach (object o in Global.mInterClient.mMainCharacter.mDesTradeItems.Values)
                {
                    if (o != null)
                    {
                        InterMsg.InterItem i = (InterMsg.InterItem)o;
                        CreateItem(i, false, 0);
                    }
                }
            }
            // The UI labels and the snapshots follow the assignments below. InputMainCoin and
            // MainIngotNum take mTradeVcoin, and InputMainIngot and MainCoinNum take
            // mTradeGameMoney, which matches how AddPanelLabelHander and AddPanelEnter pair them.
            playerIngot.text = Global.mInterClient.mMainCharacter.mTradeDesGameMoney.ToString();
            playerCoin.text = Global.mInterClient.mMainCharacter.mTradeDesVcoin.ToString();
            InputMainCoin.text = Global.mInterClient.mMainCharacter.mTradeVcoin.ToString();
            MainIngotNum = Global.mInterClient.mMainCharacter.mTradeVcoin;
            InputMainIngot.text = Global.mInterClient.mMainCharacter.mTradeGameMoney.ToString();
            MainCoinNum = Global.mInterClient.mMainCharacter.mTradeGameMoney;
            playerName.text = Global.mInterClient.mMainCharacter.mTradeTarget + "(Lv" + Global.mInterClient.mMainCharacter.mTradeDesLevel + ")";
        }
	}
	
	/// <summary>
	/// Builds one draggable icon per inventory item, placed on the grid cell given by its position.
	/// It sets the quality glow, the stack count, the bound marker and the icon material, and
	/// records each EquipSpr in EquipItemArr.
	/// </summary>
	private void LoadEquipItem(){

		loadEquip = true;
		float OriginX = -157;
		float OriginY = 141;
		float density = 105;
		float xParam ;
		float yParam ;
		// This placeholder is replaced by the decoded texture whenever icon data is loaded.
		Texture2D texture = new Texture2D(4, 4, Global.TextureFormatMode, false);
		
		lock(Global.mInterClient.mMainCharacter.mItems){
			foreach(object o in Global.mInterClient.mMainCharacter.mItems.Values){
				InterMsg.InterItem i = (InterMsg.InterItem)o;
                // Only positions 0 to 99 are shown in the grid; items outside that range are
                // skipped.
                if(null != i && i.mPosition >=0 && i.mPosition < 100){ // 不允许交易武器 衣服 头盔
                    GameObject item = (GameObject)Instantiate(Res_Item);
                    item.transform.parent = EquipItemPanel;
                    
                    item.transform.localScale = Vector3.one;
                    BoxCollider _Collider = item.GetComponent<Collider>() as BoxCollider;
                    _Collider.size = new Vector3(102, 102, 0);
                    xParam = ((i.mPosition) - (i.mPosition/4)*4)*density + OriginX;
                    yParam = OriginY - (i.mPosition/4)*density;
                    item.transform.localPosition = new Vector3(xParam,yParam,-1);
                    
                    EquipSpr mEquip = item.GetComponent<EquipSpr>();
                    EquipButton mEquipBt = mEquip.EquipBt;
                    mEquipBt.ItemPanel = EquipItemPanel.gameObject;
                    mEquip._UiMsgReceive = _UIMsgReceive;
                    mEquip.it = i;
                    mEquip.SetUpgradeCount(i.mUpgradeCount);
                    mEquip.ItemEffect.gameObject.transform.localPosition = new Vector3(mEquip.ItemEffect.transform.localPosition.x, mEquip.ItemEffect.transform.localPosition.y, 1);
                    string VName;
                    string VUrl;
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        VName = ToolsID2String.tran(Global.mInterClient.mItemDesp2[i.mTypeID].mIconID);
                        VUrl = "data/i/" + VName + ImageFormat;
                        mEquip.OpenEffect = true;
                        // Qualities 1 to 5 map to a glow color; any other quality turns the glow
                        // off.
                        switch (Global.mInterClient.mItemDesp2[i.mTypeID].mQuality)
                        {
                            case 1:
                                mEquip.EffectColor = "Blue";
                                break;
                            case 2:
                                mEquip.EffectColor = "Purple";
                                break;
                            case 3:
                                mEquip.EffectColor = "Yellow";
                                break;
                            case 4:
                                mEquip.EffectColor = "Orange";
                                break;
                            case 5:
                                mEquip.EffectColor = "Red";
                                break;
                            default:
                                mEquip.OpenEffect = false;
                                break;
                        }
                    }


                    // The result may be null, for example while the icon is still downloading. In
                    // that case the material is left unset until Update_TransactionIcon receives
                    // the matching URL.
                    byte[] temp = Global.netload.LoadData(VUrl, iPhonePlugins.NotificationType.ChangeView);
                    if (i.mZipNum > 1)
                    {
                        mEquip.TheLabel.gameObject.SetActive(true);
                        mEquip.TheLabel.text = i.mZipNum.ToString();
                        mEquip.TheLabel.transform.localPosition = new Vector3(41, -30, -2);
                    }
                    else {
                        mEquip.TheLabel.gameObject.SetActive(false);
                    }
                    if (null != temp)
                    {
                        texture = Global.byte2texture(temp);
                        if (texture != null)
                        {
                            if (ItemMat.ContainsKey(VName))
                            {
                                mEquip.TheTexture.material = ItemMat[VName];
                            }
                            else {
                                Material mm = new Material(Item_Shader);
                                mm.mainTexture = texture;
                                mEquip.TheTexture.material = mm;
                                ItemMat[VName] = mm;
                            }
                            texture = null;
                        }
                        temp = null;
                    }
                    item.name = "Item" + i.mPosition;
                    mEquipBt.TransactionTarget = this;
                    mEquipBt.buttonNum = i.mTypeID;
                    mEquipBt.ItemPos = i.mPosition;
                    mEquipBt.isEquip = false;
                    // 如果物品绑定物品则显示锁标志
                    if ((i.mItemFlags & 1) != 0 && i.mTypeID != 19003)
                    {
                        mEquip.Binding = true;
                    } else { mEquip.Binding = false; }
                    if (i.mTypeID == 19003) {
                        mEquip.EquipBt.TransactionClick = true;
                    }
                    mEquip.mLockTitle.atlas = mTitle.atlas;
                    mEquip.SetEquipItemLockStatus(mEquip.Binding);
                    if (EquipItemArr.ContainsKey(i.mPosition))
                    {
                        EquipItemArr[i.mPosition] = mEquip;
                    }
                    else
                    {
                        EquipItemArr.Add(i.mPosition, mEquip);
                    }
                }
			}
		}
	}
	
	/// <summary>
	/// Handles dropping inventory item pos at panel coordinates (x, y). It first snaps the dragged
	/// object back onto its grid cell. It refuses bound items and a full offer row. It then tests
	/// the drop against five 100-unit-wide slots centred at x = -467 + i*116.75, y = -146.2.
	/// Example: a drop at (-200, -140) lies within slot 2 (centre -233.5), so the item is offered.
	/// Returns true only when a slot was hit.
	/// </summary>
	public bool CheckPos(float x,float y,int id,int pos,GameObject Item){
		// Converts the drop point into the panel's parent space by adding the panel's own offset,
		// which is the space the slot centres use.
		x = x + EquipItemPanel.localPosition.x;
		y = y + EquipItemPanel.localPosition.y;
		
		float OriginX = -157;
		float OriginY = 141;
		float density = 105;
        Item.transform.parent = EquipItemPanel;
		float xParam = ((pos) - (pos/4)*4)*density + OriginX;

        Item.transform.parent = EquipItemPanel;
		float yParam = OriginY - (pos/4)*density;
		Item.transform.localPosition = new Vector3(xParam,yParam,-1);

		lock(Global.mInterClient.mMainCharacter.mItems){
			if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos)){
				InterMsg.InterItem mItem = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[pos];
				if(mItem != null && (mItem.mItemFlags  & 1) != 0){
                    Global.Alert("亲，绑定物品不能交易哦！");
					return false;
				}
			}
		}
        if (ItemArr.Count >= 5)//交易栏最大
        {
            return false;
        }

		float itemwidth = 116.75f;
		Vector2 itembar = new Vector2(-467,-146.2f);
		for(int i = 0;i < 5;i++){
			Vector2 itemPos = new Vector2(itembar.x + i*itemwidth,itembar.y);
			if(x < itemPos.x +50 && x > itemPos.x -50 && y > itemPos.y -50 && y < itemPos.y+50){
				// The server request is sent before the local icon is built. The icon is created
				// only if the item is still in mItems.
				Global.mInterClient.TradeAddItem(pos,id);
                lock (Global.mInterClient.mMainCharacter.mItems)
                {
                    if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos))
                    {
                        CreateItem((InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[pos], true, 0);
                    }
                }
                return true;
            }
		}
		return false;
	}
	/// <summary>
	/// Builds one trade-row icon for item, on the player's own row when isMain is true, otherwise
	/// on the partner's row. It records the icon and its type in the matching dictionaries, hides
	/// the player's inventory cell when isMain, and then re-lays out both rows with ItemPos.
	/// </summary>
	private void CreateItem(InterMsg.InterItem item,bool isMain,int num){

        lock (Global.mInterClient.mItemDesp2)
        {
            GameObject ItemResource = (GameObject)Instantiate(Res_Item);
            ItemResource.transform.parent = ItemPanel;
            ItemResource.transform.localScale = Vector3.one;

            BoxCollider _Collider = ItemResource.GetComponent<Collider>() as BoxCollider;
            _Collider.size = new Vector3(102, 102, 0);

            EquipSpr mEquip = ItemResource.GetComponent<EquipSpr>();
            EquipButton mEquipBt = mEquip.EquipBt;
            mEquipBt.ItemPanel = ItemPanel.gameObject;
            mEquip._UiMsgReceive = _UIMsgReceive;

            // The copy takes the type, position, durability, stat, stone and upgrade fields. It
            // leaves out mItemFlags and mZipNum, so the stack count label below reads them from
            // the source item.
            mEquip.it = new InterMsg.InterItem(); //会相关联 导致总bug
            mEquip.it.mTypeID = item.mTypeID;
            mEquip.it.mPosition = item.mPosition;
            mEquip.it.mDuration = item.mDuration;
            mEquip.it.mDuraMax = item.mDuraMax;
            mEquip.it.mAddAC = item.mAddAC;
            mEquip.it.mAddDC = item.mAddDC;
            mEquip.it.mAddSC = item.mAddSC;
            mEquip.it.mAddMC = item.mAddMC;
            mEquip.it.mAddMAC = item.mAddMAC;
            mEquip.it.mAddHp = item.mAddHp;
            mEquip.it.mAddMp = item.mAddMp;
            mEquip.it.mComat_effectiveness = item.mComat_effectiveness;
            mEquip.it.mStone1 = item.mStone1;
            mEquip.it.mStone2 = item.mStone2;
            mEquip.it.mStone3 = item.mStone3;
            mEquip.it.mStone4 = item.mStone4;
            mEquip.it.mUpgradeCount = item.mUpgradeCount;
            mEquip.SetUpgradeCount(item.mUpgradeCount);
            mEquip.mTradeItem = true;
            mEquip.ItemEffect.gameObject.transform.localPosition = new Vector3(mEquip.ItemEffect.transform.localPosition.x, mEquip.ItemEffect.transform.localPosition.y, 1);
            string VName;
            string VUrl;
            lock (Global.mInterClient.mItemDesp2)
            {
                VName = ToolsID2String.tran(Global.mInterClient.mItemDesp2[item.mTypeID].mIconID);
                VUrl = "data/i/" + VName + ImageFormat;
                mEquip.OpenEffect = true;

                int qulity = Global.mInterClient.mItemDesp2[item.mTypeID].mQuality;
                // A null or empty color string means the quality has no glow.
                mEquip.EffectColor = EquipUtil.GetEffectColor(qulity);

                if (string.IsNullOrEmpty(mEquip.EffectColor)) { mEquip.OpenEffect = false; }

            }


            byte[] temp = Global.netload.LoadData(VUrl, iPhonePlugins.NotificationType.ChangeView);
            if (item.mZipNum > 1)
            {
                mEquip.TheLabel.gameObject.SetActive(true);
                mEquip.TheLabel.text = item.mZipNum.ToString();
                mEquip.TheLabel.transform.localPosition = new Vector3(41, -30, -2);
            }
            else
            {
                mEquip.TheLabel.gameObject.SetActive(false);
            }
            if (null != temp)

            {
                Texture2D texture = Global.byte2texture(temp);
                if (texture != null)
                {
                    if (ItemMat.ContainsKey(VName))
                    {
                        mEquip.TheTexture.material = ItemMat[VName];
                    }
                    else
                    {
                        Material mm = new Material(Item_Shader);
                        mm.mainTexture = texture;
                        mEquip.TheTexture.material = mm;
                        ItemMat[VName] = mm;
                    }
                    texture = null;
                }
                temp = null;
            }
            // Layer order from back to front: glow (4), icon (5), stack count (6), upgrade count
            // (7).
            mEquip.TheTexture.depth = 5;
            mEquip.ItemEffect.depth = 4;
            mEquip.TheLabel.depth = 6;
            mEquip.mUpgradeCount.depth = 7;
            ItemResource.name = "Item" + item.mPosition;
            mEquipBt.TransactionTarget = this;
            mEquipBt.buttonNum = item.mTypeID;
            mEquipBt.ItemPos = item.mPosition;
            mEquipBt.isEquip = false;
            if (isMain)
            {
                mEquipBt.TransactionClick = true;
                ItemArr[item.mPosition] = ItemResource;
                ItemArrType[item.mPosition] = item.mTypeID;
            }
            else
            {
                mEquipBt.TransactionClick = true;
                DesItemArr[item.mPosition] = ItemResource;
                DesItemArrType[item.mPosition] = item.mTypeID;
            }
        }

		if(isMain == true){
			// The offered item's inventory cell is hidden, not destroyed, so the grid keeps its
			// slot.
			if(EquipItemArr.ContainsKey(item.mPosition)){
					EquipItemArr[item.mPosition].gameObject.SetActive(false);
			}
		}
			
		ItemPos();
	}

	/// <summary>
	/// Places icons left to right, 116.75 units apart, in the order each dictionary enumerates
	/// them, not by position key. The player's row is at y = -146.2 and the partner's at y =
	/// 130.32. Example: the third entry goes to x = -467 + 2*116.75 = -233.5.
	/// </summary>
	private void ItemPos(){
		float itemwidth = 116.75f;
		Vector2 itembar = new Vector2(-467,-146.2f);
		int i = 0;
		foreach(GameObject itemResource in ItemArr.Values){
			itemResource.transform.localPosition = new Vector3(itembar.x + i*itemwidth,itembar.y,-1);
			i++;
		}

		itembar = new Vector2(-467,130.32f);
		i = 0;
		foreach(GameObject itemResource in DesItemArr.Values){
			itemResource.transform.localPosition = new Vector3(itembar.x + i*itemwidth,itembar.y,-1);
			i++;
		}
	}
	/// <summary>
	/// Called with the URL of an icon image. It reloads that image for every player offer, partner
	/// offer and inventory icon whose type maps to the URL, and gives each one a new material that
	/// is not put into ItemMat.
	/// </summary>
	public void Update_TransactionIcon(string url){
		lock(Global.mInterClient.mItemDesp2){
            foreach (int i in ItemArr.Keys)
            {
                string VbartUrl = "data/i/" + ToolsID2String.tran(Global.mInterClient.mItemDesp2[ItemArrType[i]].mIconID) + ImageFormat;
                if (VbartUrl == url)
                {
                    byte[] temp;
                    Texture2D texture = null;

                    temp = Global.netload.LoadData(VbartUrl, iPhonePlugins.NotificationType.ChangeView);
                    if (null != temp)
                    {
                        texture = Global.byte2texture(temp);
                        if (texture != null)
                        {
                            Material mm = new Material(Item_Shader);
                            mm.mainTexture = texture;
                            ItemArr[i].GetComponent<EquipSpr>().TheTexture.material = mm;
                        }
                    }
                }

            }
		}

		lock(Global.mInterClient.mItemDesp2){
			foreach(int i in DesItemArr.Keys){
                string VbartUrl = "data/i/" + ToolsID2String.tran(Global.mInterClient.mItemDesp2[DesItemArrType[i]].mIconID) + ImageFormat;
                if (VbartUrl == url)
                {
                    byte[] temp;
                    Texture2D texture = null;

                    temp = Global.netload.LoadData(VbartUrl, iPhonePlugins.NotificationType.ChangeView);
                    if (null != temp)
                    {
                        texture = Global.byte2texture(temp);
                        if (texture != null)
                        {
                            Material mm = new Material(Item_Shader);
                            mm.mainTexture = texture;
                            DesItemArr[i].GetComponent<EquipSpr>().TheTexture.material = mm;
                        }
                    }
                }

			}
		}

        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (int i in EquipItemArr.Keys)
            {
                // Only this loop skips types missing from mItemDesp2; the two loops above index it
                // directly.
                if (!Global.mInterClient.mItemDesp2.ContainsKey(EquipItemArr[i].it.mTypeID)) continue;

                string VbartUrl = "data/i/" + ToolsID2String.tran(Global.mInterClient.mItemDesp2[EquipItemArr[i].it.mTypeID].mIconID) + ImageFormat;
                if (VbartUrl == url)
                {
                    byte[] temp;
                    Texture2D texture = new Texture2D(4, 4, Global.TextureFormatMode, false);

                    temp = Global.netload.LoadData(VbartUrl, iPhonePlugins.NotificationType.ChangeView);
                    if (null != temp)
                    {
                        texture = Global.byte2texture(temp);
                        if (texture != null)
                        {
                            Material mm = new Material(Item_Shader);
                            mm.mainTexture = texture;
                            EquipItemArr[i].TheTexture.material = mm;
                        }
                    }
                }

            }
        }
	}
	
	/// <summary>
	/// Opens the item tip next to the pressed icon and remembers its item in TargetObj. Type 19003
	/// shows no tip.
	/// </summary>
	public void showPanel(GameObject Gobj){
		EquipSpr espr = Gobj.GetComponent<EquipSpr>();
		int type = -1;
		if(espr.it.mTypeID == 19003){
            return;
        }
        // An icon above the panel's centre line uses the partner's id for the tip; all others use
        // DisplayMap.mTarget.mParam.
        if (Gobj.transform.localPosition.y > 0)
        {
            type = mTradeTargetID;
        }
        else
        {
            type = (int)DisplayMap.mTarget.mParam;
        }
		mItemTipPanel.Init(espr.it,0,string.Empty,true,true,type);
		// Only items not yet offered get the button that sends PutToTransaction to this object.
		if(espr.mTradeItem == false)
		{
			Dictionary<string,string> btDict = new Dictionary<string, string>();
			btDict.Add("PutTransactionButton","PutToTransaction");
			mItemTipPanel.InitButton(btDict,this.gameObject);
		}
		mItemTipPanel.transform.position = new Vector3(Gobj.transform.position.x,Gobj.transform.position.y,-0.6f);
		mItemTip.transform.parent = Gobj.transform.parent;
		mItemTip.localPosition = Gobj.transform.localPosition;
		mItemTipPanel.mTargetTip = mItemTip.gameObject;
		mItemTip.gameObject.SetActive(true);
		TargetObj = espr.it;
	}
	
	/// <summary>
	/// Keeps the typed amount within range. It may not be below the current offer (num1) or above
	/// the offer plus the money held. The slider shows the added share of that money. Example:
	/// offer 100, money 400, typed 300 gives a slider of (300-100)/400 = 0.5. Typed 600 is clamped
	/// to 500 with the slider at 1. Typed 80 resets the label to 100 and the slider to 0.
	/// </summary>
	public void AddPanelLabelHander(){
		if(AddPanel.activeSelf == true){
			if(AddPanelType == 0){
				int num1 = 0;
				int num2 = 0;
				int.TryParse(InputMainIngot.text, out num1);
				int.TryParse(AddPanelInputLabel.text, out num2);
				if(num1 < num2){
					if(num2 >= Global.mInterClient.mMainCharacter.mGameMoney+num1){
						AddPanelInputLabel.text = (Global.mInterClient.mMainCharacter.mGameMoney+num1).ToString();
						AddSlider.sliderValue = 1;
					}else{
						AddSlider.sliderValue = (float)(num2-num1)/(float)Global.mInterClient.mMainCharacter.mGameMoney;
					}
				}else{
					AddPanelInputLabel.text = InputMainIngot.text;
					AddSlider.sliderValue = 0;
				}
			}else{
				int num1 = 0;
				int num2 = 0;
				int.TryParse(InputMainCoin.text, out num1);
				int.TryParse(AddPanelInputLabel.text, out num2);
				if(num1 < num2){
					if(num2 >= Global.mInterClient.mMainCharacter.mVCoin+num1){
						AddPanelInputLabel.text = (Global.mInterClient.mMainCharacter.mVCoin+num1).ToString();
						AddSlider.sliderValue = 1;
					}else{
						AddSlider.sliderValue = (float)(num2-num1)/(float)Global.mInterClient.mMainCharacter.mVCoin;
					}
				}else{
					AddPanelInputLabel.text = InputMainCoin.text;
					AddSlider.sliderValue = 0;
				}
			}
		}
	}
	/// <summary>
	/// Does the reverse of AddPanelLabelHander: label = (int)(money * slider) + current offer.
	/// Example: money 400, slider 0.25, offer 100 gives 200.
	/// </summary>
	public void AddPanelSlider(){
		if(AddPanel.activeSelf == true){
			if(AddPanelType == 0){
				int num1 = 0;
				
				int.TryParse(InputMainIngot.text, out num1);
				
				AddPanelInputLabel.text = (((int)(Global.mInterClient.mMainCharacter.mGameMoney*AddSlider.sliderValue))+num1).ToString();
			}else{
				int num2 = 0;
				
				int.TryParse(InputMainCoin.text, out num2);
				
				AddPanelInputLabel.text = (((int)(Global.mInterClient.mMainCharacter.mVCoin*AddSlider.sliderValue))+num2).ToString();
			}
		}
	}
	
	/// <summary>
	/// isFull also destroys and clears the player's own offered icons; otherwise only the partner's
	/// are cleared.
	/// </summary>
	private void ClearArr(bool isFull){
		foreach(GameObject o in DesItemArr.Values){
			Destroy(o);
		}
		DesItemArr.Clear();
		if(!isFull)
			return;
		foreach(GameObject o in ItemArr.Values){
			Destroy(o);
		}
		ItemArr.Clear();
	}
	#region Slider Event
	/// <summary>
	/// Each button press moves the slider by one hundredth and refreshes the label.
	/// </summary>
	public void AddNum(){
		AddSlider.sliderValue += 0.01f;
		AddPanelSlider();
	}
	public void CutNum(){
		AddSlider.sliderValue -= 0.01f;
		AddPanelSlider();
	}
	/// <summary>
	/// Called by the tip panel's PutTransactionButton. It rechecks the bound flag on the live
	/// inventory item at TargetObj's position. Here the icon is built before the server request,
	/// the reverse of CheckPos.
	/// </summary>
	public void PutToTransaction()
	{
		if(ItemArr.Count < 5)
		{
			lock(Global.mInterClient.mMainCharacter.mItems){
				if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(TargetObj.mPosition)){
					InterMsg.InterItem mItem = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[TargetObj.mPosition];
					if(mItem != null){
						if((mItem.mItemFlags  & 1) != 0){
							Global.Alert("亲，绑定物品不能交易哦！");
							return;
						}
						CreateItem(mItem,true,0);
						Global.mInterClient.TradeAddItem(TargetObj.mPosition,TargetObj.mTypeID);
					}
				}
			}
		}else
		{
            // Shown when the offer row already holds 5 items.
            Global.Alert("交易栏已满！！！");
        }
	}
	
	public void CloseTransa(){
        // The two money inputs and the confirm button lose their colliders, so no further edits
        // can be made after closing.
        ChatMessage.isCancelTrans = true;
		Global.mInterClient.CloseTrade();
		InputCoin.GetComponent<Collider>().enabled = false;
		InputMoney.GetComponent<Collider>().enabled = false;
		enterButton.GetComponent<Collider>().enabled = false;
	}
	
	public void EnterTransa(){
		// After submitting, the same inputs are disabled as in CloseTransa.
		Global.mInterClient.TradeSubmit();
		InputCoin.GetComponent<Collider>().enabled = false;
		InputMoney.GetComponent<Collider>().enabled = false;
		enterButton.GetComponent<Collider>().enabled = false;
	}
	
	/// <summary>
	/// Opens the add panel for game money with the slider at 0.01 and fills the label from it.
	/// </summary>
	public void AddCoinPanel(){
        mDragAddPanelSlider = true;
		AddPanelType = 0;
		AddSlider.sliderValue = 0.01f;
		AddPanel.SetActive(true);
		AddPanelSlider();
        mDragAddPanelSlider = false;
    }
	/// <summary>
	/// Same as AddCoinPanel but for mVCoin (AddPanelType 1).
	/// </summary>
	public void AddIngotPanel(){
        mDragAddPanelSlider = true;
		AddPanelType = 1;
		AddSlider.sliderValue = 0.01f;
		AddPanel.SetActive(true);
		AddPanelSlider();
        mDragAddPanelSlider = false;
	}
	#endregion 
	
	/// <summary>
	/// Shows whether the other side has confirmed: green when true, red when false.
	/// </summary>
	public void playerEnter(bool isEnter)
	{
		if(isEnter)
		{
			TransactionStatus.text = "对方已确定";
			TransactionStatus.color = new Color(0,1,0);
		}else
		{
			TransactionStatus.text = "对方未确定";
			TransactionStatus.color = new Color(1,0,0);
		}
	}
	
	/// <summary>
	/// Sends only the increase over the current offer. Example: offer 100, typed 250 and money 400
	/// sends 150. If the increase exceeds the money held, all of the held money is sent instead.
	/// </summary>
	public void AddPanelEnter(){
		if(AddPanelType == 0){
			int num = 0;
			int.TryParse(AddPanelInputLabel.text,out num);
			if(num-MainCoinNum <= Global.mInterClient.mMainCharacter.mGameMoney)
				Global.mInterClient.TradeAddGameMoney(num-MainCoinNum);
			else
				Global.mInterClient.TradeAddGameMoney(Global.mInterClient.mMainCharacter.mGameMoney);
		}else{
			int num = 0;
			int.TryParse(AddPanelInputLabel.text,out num);
			if(num-MainIngotNum <= Global.mInterClient.mMainCharacter.mVCoin)
				Global.mInterClient.TradeAddVcoin(num-MainIngotNum);
			else
				Global.mInterClient.TradeAddVcoin(Global.mInterClient.mMainCharacter.mVCoin);
		}
		
		// Closing the panel clears the label so the next open starts empty.
		AddPanel.SetActive(false);
		AddPanelInputLabel.text = string.Empty ;
	}
	
	public void AddPanelCancel(){
		AddPanel.SetActive(false);
		AddPanelInputLabel.text = string.Empty ;
	}
	
	public void ClickSound(){
		Global.OpenCloseSound();
	}
	
	/// <summary>
	/// Asks the UI receiver to end the trade, passing this panel as the parameter.
	/// </summary>
	public void OtherClick(){
		GarteRel.Msgparam msgParam = new GarteRel.Msgparam();
		msgParam.msgType = iPhonePlugins.NotificationType.TransactionEnd;
		msgParam.param=this.gameObject;
		Global.mUIReceive.SendMessage("uiToui", msgParam);
	}
}
