/*
 * Runs a shop window in three modes chosen by DisplayMap.mMallState: mode 0 has category tabs that
 * request goods through VcoinShopList, mode 1 takes its title from the talking NPC's name, and
 * mode 2 is a guild shop with per-item purchase limits. OpenMall calls SetMallUI to pick the item
 * container and sizes, then lays out the frame. RecieveCommmessage clears the previous goods and
 * starts the LoadItem coroutine, which fills the parallel lists GoodArr, ItemArr, mallArr and
 * ItemID in the same order. Clicking an item copies its goods data into the purchase fields and
 * opens the buy panel. Update clamps the quantity every frame, and SureButton_Click checks the
 * balance and sends the buy request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarteRel;
using InterMsg;

public class Mall : MonoBehaviour
{
	/// <summary>
	/// Goods from the latest list message. LoadItem appends to ItemArr, mallArr, ItemID and ExpText
	/// in this same order, so an index means the same item in every list.
	/// </summary>
	List<InterGoods> GoodArr = new List<InterGoods>();
	/// <summary>
	/// Instantiated item objects. DestroyObject destroys them before each new list is loaded.
	/// </summary>
	List<GameObject> ItemArr = new List<GameObject>();
	/// <summary>
	/// MallItem components of ItemArr, at the same indexes.
	/// </summary>
	List<MallItem> mallArr = new List<MallItem>();
	public int MallPanelStatus;
	/// <summary>
	/// Tab sprites. The tab at currentPage gets "annius_a" and the rest get "annius_b". Checks for
	/// "annius_a" on entry 0 tell RecieveCommmessage and LoadItem that the first tab is selected.
	/// </summary>
	public UISprite[] buttonSp;
	string[] buttonSpName = new string[]{"rexiao","jinyan","yaopin","zahuo","bangdings"};
	List<string> ItemExplain = new List<string>();
	/// <summary>
	/// Entry 0 is the description panel that holds ShowItemPanel; entry 1 is the buy panel.
	/// </summary>
	public GameObject[] showPanel;	
	List<string> ExpText =new List<string>();
	public Transform CommodityTran;
	public Transform mMallItemList;
	public Transform mNpcShopItemList;
	public Transform mGuildShopItemList;

	public UIScrollView CommDragg;
	/// <summary>
	/// Entry 0 is the item name, 1 the quantity text (Update parses it back into count each frame),
	/// 2 the total price and 3 the unit price.
	/// </summary>
	public UILabel[] buyLabel;
	public UISprite buyEffectSP;
	public UIInput countInput;
	public UIScrollBar scrollBar;
	public Shader Item_Shader;
	private GameObject ShowItemPref;
	private GameObject ShowItemPanel;
	/// <summary>
	/// Item type ids parallel to ItemArr. Update_ShopIcon uses them to rebuild each item's icon
	/// url.
	/// </summary>
	List<int> ItemID = new List<int>();
	public GameObject  MallItem;
	public UILabel[] coinLabel; //0 is vCoin;1 is vCoinBind,2 is Coin,3 is CoinBind
	public string Name = string.Empty;
	/// <summary>
	/// Tab indexes compared by the tab handlers and by ShowCurrentPage.
	/// </summary>
	int currentPage;
	int lastPage;
	/// <summary>
	/// The "srcid" of the last non-guild list message, sent with every NpcBuy.
	/// </summary>
	uint shopID;
	/// <summary>
	/// The purchase fields from here to BuyLimitCount are copied from the goods entry whose item
	/// name matches the clicked item.
	/// </summary>
	int Good_ID;
	int Type_ID;
	string Weight;
	int Price;
	string buyEffectName;
	int Price_Type;
	/// <summary>
	/// Quantity clamped by Update and sent by SureButton_Click. Price times count is checked
	/// against the balance.
	/// </summary>
	int count;
	int number;
	int Pos;
	/// <summary>
	/// Guild-mode cap on quantity. When it is zero or less, the lowest allowed quantity becomes 0
	/// instead of 1.
	/// </summary>
	int BuyLimitCount;
	bool isShowBuying = false;
	bool isShowIntro = false;
	public	Material currentMat;	
	Transform	TopAnchor			= null;
	/// <summary>
	/// ShowPanel of the current ShowItemPanel. Update polls its isClickPanel and isClosePanel
	/// flags.
	/// </summary>
	ShowPanel sp;

	public UISprite mVIPButton;
	public UISlider mSlider;
	public UITexture mBuyIcon;

	/// <summary>
	/// Frame sizes written by SetMallUI and read by OpenMall.
	/// </summary>
	public int width = 0;
	public int height = 0;
	
	public int innerToTop = 0;
	public int innerBGWidth = 0;
	public int innerBGHeight = 0;
	public int innerHuawenLTToLeft;
	public int innerHuawenLRToLeft;

	public Transform mInnerBgTran;
	/// <summary>
	/// OpenMall indexes mInnerBg up to 8, mOutBg up to 11 and mHuawenList up to 3, so the lists
	/// need at least 9, 12 and 4 entries.
	/// </summary>
	public List<Transform> mInnerBg = new List<Transform>();
	public List<Transform> mOutBg = new List<Transform>();
	public List<Transform> mHuawenList = new List<Transform>();
	/// <summary>
	/// Names loaded while the first tab is selected. Items on other tabs whose name is in this list
	/// are shown with the hot-sell mark.
	/// </summary>
	List<string> mHotSellNameList = new List<string>();
	public GameObject mMallUI;
	public GameObject mNpcShopUI;
	public GameObject mGuildShopUI;
	public UILabel mGongxianzhiLab;
	
	private XmlDataParse	_xmlDataParse;
	public UISprite mTitleSp;
	public UISprite mPriceTypeSp;
	public GameObject mBuySuo;
	private UIMsgReceive  _uiMsgRec;

	public GameObject mRepairPanel;
	public UILabel mRepairGoldLab;
	public float mItemListX = 0f;

	public GameObject mKaohuoYuanbao;
	public GameObject mKaohuoBdYuanbao;
	public UILabel mKaohuoYbLab;
	public UILabel mKaohuoBdYbLab;
	
	int mShowBgState = 0;  //0--普通 1--小
	public UIPanel mJiantouShang;
	public UIPanel mJiantouXia;
	
	public UIInput mInputNum;

	private Recieve mRecieve;
	/// <summary>
	/// Counts mouse releases outside the description panel. The second release closes it.
	/// </summary>
	private int countt;
	private string recieveText;
	/// <summary>
	/// Repair cost computed by ShowRepairPanel and checked against game money by Repair.
	/// </summary>
	private int RepairNum;
	
	/// <summary>
	/// Quantity cap. Outside guild mode BuyButtonClick overwrites it with the clicked goods'
	/// number, and the value stays until the next click.
	/// </summary>
	int MaxBuyNum = 99;
	
	#region 生命周期
	/// <summary>
	/// Looks up scene objects named "Game" and "AF_Recieve"; both must exist when this component
	/// wakes.
	/// </summary>
	void Awake()
	{
		_xmlDataParse	= GameObject.Find("Game").GetComponent<XmlDataParse>();
		mRecieve =GameObject.Find("AF_Recieve").GetComponent<Recieve>();
	}
	
	/// <summary>
	/// Mode 0 plays the opening sound, loading the clip only once. Mode 1 picks the title sprite
	/// from the NPC name. A "kaohuosd" title then shows the two extra currency displays. Both
	/// panels start hidden.
	/// </summary>
	void Start () {
		mRepairPanel.SetActive(false);
		// Keeps a receiver already set through SetUIMsgRec and otherwise takes it from
		// Global.mUIReceive. TopAnchor below needs it.
		if(_uiMsgRec == null)
		{
			_uiMsgRec	=Global.mUIReceive.GetComponent<UIMsgReceive>();
		}
		if(DisplayMap.mMallState == 0)
		{
			if (_xmlDataParse != null && _xmlDataParse.mNpcTalkSound != null) {
				NpcTalkSound temNPCTalkSoud = _xmlDataParse.mNpcTalkSound.GetComponent<NpcTalkSound>();
				if (temNPCTalkSoud != null) {
					AudioSource temAudioSource = temNPCTalkSoud.GetComponent<AudioSource> ();
					if (temAudioSource != null) {
						temAudioSource.volume = 1;
						if (temNPCTalkSoud.openmall == null) {
							temNPCTalkSoud.openmall = Resources.Load ("Audio/tulongaudio/openmall", typeof(AudioClip)) as AudioClip;
						}
						temNPCTalkSoud.PlaySound ("openmall");
					}
				}
			}
		}else if(DisplayMap.mMallState == 1)
		{
			// The first matching substring wins. If none matches, the title keeps its current
			// sprite.
			if(_xmlDataParse.mTalkNPCName.Contains("药店"))   
			{
				mTitleSp.spriteName = "yaodian";
			}
			else if(_xmlDataParse.mTalkNPCName.Contains("武器店"))
			{
				mTitleSp.spriteName = "wuqidian";
			}
			else if(_xmlDataParse.mTalkNPCName.Contains("杂货"))
			{
				mTitleSp.spriteName = "zahuodian";
			}
			else if(_xmlDataParse.mTalkNPCName.Contains("火堆"))
			{
				mTitleSp.spriteName = "kaohuosd";
			}
			mTitleSp.MakePixelPerfect();
		}
		
		// Decided from the sprite name, so in mode 0 it depends on the title that SetMallUI set.
		if(mTitleSp.spriteName == "kaohuosd")
		{
			mKaohuoYuanbao.SetActive(true);
			mKaohuoBdYuanbao.SetActive(true);
		}
		else
		{
			mKaohuoYuanbao.SetActive(false);
			mKaohuoBdYuanbao.SetActive(false);
		}

		currentPage = 0;
		buttonSp[0].spriteName = "annius_a";
		ShowItemPref = Resources.Load("GameController/Prefab/Chat/mPanel", typeof(GameObject)) as GameObject;
		TopAnchor = _uiMsgRec.TopAnchor.transform;
		for(int i = 0;i<2;i++)   //购物面板设置的时候  1 对应购物页面      0 是物品描述 
		{
			showPanel[i].SetActive(false);
		}
		
		isShowBuying = false;
		isShowIntro = false;
		Invoke("SetScrollBar",0.8f);
	}
	
	/// <summary>
	/// Mirrors the character's currencies into the labels every frame, then animates the scroll
	/// arrows, handles closing the description panel, and clamps the buy quantity while the buy
	/// panel is open.
	/// </summary>
	void Update () {  
		//元宝，绑定元宝
		mKaohuoYbLab.text = coinLabel[0].text = Global.mInterClient.mMainCharacter.mVCoin.ToString();
		mKaohuoBdYbLab.text = coinLabel[1].text = Global.mInterClient.mMainCharacter.mVCoinBind.ToString();
		coinLabel[2].text = Global.mInterClient.mMainCharacter.mGameMoney.ToString();
		coinLabel[3].text = Global.mInterClient.mMainCharacter.mGameMoneyBind.ToString();
		mGongxianzhiLab.text = Global.mInterClient.mMainCharacter.MemberDonation.ToString();
		
		// Scrolling is enabled by LoadItem only when there are more than six goods, so the arrows
		// appear only then. Near scroll value 1 only mJiantouShang shows, near 0 only mJiantouXia,
		// and both show in between.
		if(CommDragg.enabled)
		{
			mJiantouXia.gameObject.SetActive(true);
			if(scrollBar.scrollValue > 0.99f)
			{
				mJiantouShang.gameObject.SetActive(true);
				mJiantouXia.gameObject.SetActive(false);
			}
			else if(scrollBar.scrollValue < 0.01f)
			{
				mJiantouShang.gameObject.SetActive(false);
				mJiantouXia.gameObject.SetActive(true);
			}
			else
			{
				mJiantouShang.gameObject.SetActive(true);
				mJiantouXia.gameObject.SetActive(true);
			}
			// Each arrow moves one unit per frame and fades by the frame time until it passes 30
			// units from its start, then snaps back to full alpha. At 60 fps the loop lasts 30
			// frames and alpha drops by about 0.5.
			if(mJiantouShang.transform.localPosition.y < 30f)
			{
				mJiantouShang.transform.localPosition += new Vector3(0f,1f,0f);
				mJiantouShang.alpha -= Time.deltaTime;
			}
			else
			{
				mJiantouShang.transform.localPosition = new Vector3(mJiantouShang.transform.localPosition.x,0f,mJiantouShang.transform.localPosition.z);
				mJiantouShang.alpha = 1f;
			}
			if(mJiantouXia.transform.localPosition.y > -30f)
			{
				mJiantouXia.transform.localPosition += new Vector3(0f,-1f,0f);
				mJiantouXia.alpha -= Time.deltaTime;
			}
			else
			{
				mJiantouXia.transform.localPosition = new Vector3(mJiantouXia.transform.localPosition.x,0f,mJiantouXia.transform.localPosition.z);
				mJiantouXia.alpha = 1f;
			}
		}
		else
		{
			mJiantouShang.gameObject.SetActive(false);
			mJiantouXia.gameObject.SetActive(false);
		}
		
		// The description panel closes on the second mouse release outside it, or when its own
		// close flag is set. Both paths destroy the instance and clear sp and the material.
		if(isShowIntro && !isShowBuying && sp != null)
		{
			if(Input.GetMouseButtonUp(0) && !sp.isClickPanel )
			{
				countt++;
				if(countt>1)
				{
					showPanel[0].SetActive(false);
					isShowIntro = false;
					currentMat = null;
					countt = 0;
					if(ShowItemPanel!=null)
					{
						Destroy(ShowItemPanel);
						ShowItemPanel = null;
						sp = null;
					}
					return;
				}
			}
			if(ShowItemPanel!=null)
			{
				if(sp.isClosePanel)
				{
					showPanel[0].SetActive(false);
					isShowIntro = false;
					currentMat = null;
					countt = 0; 
					Destroy(ShowItemPanel);
					ShowItemPanel = null;
					sp = null;
					return;
				}
				
				else
				{
					// Clears the inside-click flag each frame, so a click on the panel is not
					// counted by a later frame's check.
					if(sp.isClickPanel)
					{
						sp.isClickPanel = false;
					}
				}
			}
		}
		// Example in guild mode with BuyLimitCount 5 and label "8": tMaxNum is 5, count becomes 5,
		// the slider is 1.0 and the total is Price*5. With BuyLimitCount 0 both bounds are 0, so
		// the count shows 0. Text that fails to parse gives 0 and is raised to the minimum.
		if (isShowBuying) 
		{
			buyLabel[3].text = Price.ToString();
			int.TryParse(buyLabel[1].text,out count);
			int tMaxNum = MaxBuyNum;
			int tMinNum = 1;
			if(DisplayMap.mMallState == 2)
			{
				if (BuyLimitCount < tMaxNum) 
				{
					tMaxNum = BuyLimitCount;
				}
				if(BuyLimitCount <= 0)
				{
					tMinNum = 0;
				}
			}
			if (count > tMaxNum) 
			{
				count = tMaxNum;
			}else if(count < tMinNum)
			{
				count = tMinNum;
			}
			buyLabel[1].text = count.ToString();
			if(tMaxNum == 0)
			{
				mSlider.sliderValue = 0f;
			}else{
				mSlider.sliderValue = (float)count/(float)tMaxNum;
			}
			int tDo = Price * count;
			buyLabel[2].text = tDo.ToString();
		}
		// An empty field, or one showing only "|", is reset to "1".
		if (countInput.label.text==string.Empty || countInput.label.text =="|") 
		{
			countInput.label.text = "1";
		}
	}

	#endregion
	
	
	/// <summary>
	/// Only the first receiver is kept; later calls are ignored.
	/// </summary>
	public void SetUIMsgRec(UIMsgReceive ui_msg_rec)
	{
		if(_uiMsgRec == null)
		{
			_uiMsgRec =ui_msg_rec;
		}
	}
		
	void SetScrollBar()
	{
	}
	
	/// <summary>
	/// Turns HTML-style markup into label markup. "&lt;br&gt;" and "&lt;br/&gt;" become newlines,
	/// and a font colour tag becomes a bracketed hex code, so "&lt;font
	/// color='#ff0000'&gt;Hot&lt;/font&gt;" gives "[ff0000]Hot". Any "'&gt;" anywhere becomes "]".
	/// Null or empty input comes back unchanged.
	/// </summary>
	string TipStringHander(string desp)
	{
		if(!string.IsNullOrEmpty(desp))
		{
			desp	= desp.Replace("<br>","\n");	
			desp	= desp.Replace("<br/>","\n");
			desp	= desp.Replace("</br>",string.Empty);
			desp	= desp.Replace("<font color='#","[");
			desp	= desp.Replace("'>","]");
			desp	= desp.Replace("</font>",string.Empty);
		}
		return desp;
	}
	
	
	/// <summary>
	/// 更新商店图标
	/// </summary>
	/// <param name="url">图片地址</param>
	public void Update_ShopIcon(string url)
	{
		Texture2D icon = new Texture2D (4, 4, Global.TextureFormatMode, false);
		bool isGuildShop = false;
		if(DisplayMap.mMallState == 2)
		{
			isGuildShop = true;
		}
		// Rebuilds each item's icon url from ItemID, the same way LoadItem does. Items whose url
		// equals the given one are re-initialised with their name, price, type and hot flag, limit
		// 0 and no goods entry.
		for (int i = 0; i < ItemArr.Count; i++) 
		{
			MallItem itembg = ItemArr[i].GetComponent<MallItem>();
			string IID;
			string _url;
			lock(Global.mInterClient.mItemDesp2)
			{
				IID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ItemID[i]].mIconID);
				_url = "data/i/"+IID+".png";
			}

			if(_url == url)
			{
				itembg.Init(itembg.Name,itembg.mSprice,itembg.mType,url,itembg.mIsHotSell,isGuildShop,0,null);
			}
		}
	}
	/// <summary>
	/// Assumes mallArr and ItemArr have the same length. It clears every parallel list so the next
	/// load starts at index 0 everywhere.
	/// </summary>
	void DestroyObject()
	{
		for (int i = 0; i < ItemArr.Count; i++) 
		{
				mallArr[i].deleteTexture();
				Destroy(ItemArr[i]);
		}
		if(ShowItemPanel != null)
		{
			Destroy(ShowItemPanel);
			ShowItemPanel = null;
		}
		mallArr.Clear();
		ItemArr.Clear();
		GoodArr.Clear();
		ItemID.Clear();
		ExpText.Clear();
		ItemExplain.Clear();
		currentMat = null;
	}
	
	/// <summary>
	/// Shows the loading indicator and hides the list while it is rebuilt. The scroll view is reset
	/// to its default clip and position: restriction is turned off while the leftover SpringPanel
	/// is removed, so no earlier spring motion carries over.
	/// </summary>
	public void RecieveCommmessage(object msg)
	{	
		_uiMsgRec.JiaZai.SetActive(true);
		if(CommodityTran==null)    
		{
			return;
		}
		DestroyObject();
		CommodityTran.gameObject.SetActive(false);
		{
			CommDragg=CommodityTran.GetComponent<UIScrollView>();
			if(CommDragg != null)
			{
				CommDragg.restrictWithinPanel = false;
				SpringPanel sp = CommDragg.GetComponent<SpringPanel>();
				if(sp != null)
				{
					Destroy(sp);
				}
				
				CommDragg.movement = UIScrollView.Movement.Vertical;
				UIPanel panel = CommodityTran.GetComponent<UIPanel>();
				if(panel != null)
				{
					panel.clipRange = new Vector4(226f,-137f,844f,446f);
					panel.clipOffset = Vector2.zero;
				}
				// mItemListX comes from SetMallUI, so SetMallUI must run before the first list
				// arrives.
				CommodityTran.localPosition = new Vector3(mItemListX,175f,-1);
				CommDragg.restrictWithinPanel = true;
			}
		}
		// Guild data is a dictionary of goods whose values are appended to the cleared list. Other
		// modes expect a dictionary with a "data" goods list, which replaces GoodArr, and a uint
		// "srcid". Any other message shape fails the cast.
		if(DisplayMap.mMallState == 2)
		{
			Dictionary<object, InterGoods> tList = msg as Dictionary<object, InterGoods>;
			if(tList != null)
			{
				foreach(InterGoods iG in tList.Values)
				{
					GoodArr.Add(iG);
				}
			}
		}
		else
		{
			Dictionary<object, object> tList = (Dictionary<object, object>)msg;
			GoodArr = (List<InterGoods>)tList["data"];
			uint tshopid = (uint)tList["srcid"];
			shopID = tshopid;
		}
		// Entering the first tab clears the hot names so LoadItem can collect them again.
		if(DisplayMap.mMallState == 0 && buttonSp[0].spriteName == "annius_a") 
		{
			mHotSellNameList.Clear();
		}
		// Stopping by name first ends a load still running from an earlier message.
		StopCoroutine("LoadItem");
		StartCoroutine("LoadItem");
		
	}
	
	/// <summary>
	/// Builds one item per goods entry, yielding at indexes 0, 6, 12 and so on, so 14 goods are
	/// spread over three frames. Items are laid out in two columns 170 units apart vertically. On
	/// the mall UI index 5 sits at column 1, row 2, that is (425, -340).
	/// </summary>
	IEnumerator LoadItem() 
	{
		InterGoods infoIG = null;
		for(int i = 0; i < GoodArr.Count; i++ )
		{
			if (i % 6 == 0)
			{
				yield return null;
			}
			lock(Global.mInterClient.mItemDesp2)
			{
				infoIG = GoodArr [i];
				ExpText.Add(Global.mInterClient.mItemDesp2[infoIG.type_id].mDesp);
				
				GameObject g = (GameObject)Instantiate (this.MallItem);	
				g.transform.parent = CommodityTran;
				if(mMallUI.active)
				{
					g.transform.localPosition = new Vector3( 400f * (i % 2) +25f, (int)(i/2) * -170, -1);
				}
				else
				{
					g.transform.localPosition = new Vector3( 420f * (i % 2), (int)(i/2) * -170, -1);
				}
				g.transform.localScale = Vector3.one;
				g.name="Item"+infoIG.pos;
				MallItem _mallItem = g.GetComponent<MallItem>();
				mallArr.Add(_mallItem);
				
				UIButtonMessage uiButtonMsg = g.GetComponent<UIButtonMessage>();
				if(uiButtonMsg != null)
				{
					uiButtonMsg.target = gameObject;
				}
				string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[infoIG.type_id].mIconID);
				string url = "data/i/"+IconID+".png";
				string name = Global.mInterClient.mItemDesp2[infoIG.type_id].mName;
				// The first tab marks every item hot and records its name. Other tabs mark only
				// recorded names and pass the index. Guild items also get their limit and goods
				// entry, which UpdateGuildData later matches by pos.
				if(DisplayMap.mMallState == 0)
				{
					if(buttonSp[0].spriteName == "annius_a")
					{
						_mallItem.Init(name,infoIG.price,infoIG.price_type,url,true,false,0,null);
						mHotSellNameList.Add(name);
					}
					else
					{
						bool showHotSell = false;
						if(mHotSellNameList.Contains(name))
						{
							showHotSell = true;
						}
						_mallItem.Init(name,infoIG.price,infoIG.price_type,url,showHotSell,false,i,null);
					}
				}
				else if(DisplayMap.mMallState == 1)
				{
					_mallItem.Init(name,infoIG.price,infoIG.price_type,url,false,false,0,null);
				}
				else if(DisplayMap.mMallState == 2)
				{
					_mallItem.Init(name,infoIG.price,infoIG.price_type,url,false,true,infoIG.limit_param,infoIG);
				}
				
				ItemID.Add(infoIG.type_id);
				ItemArr.Add(g);
			}
		}
		// The list scrolls only when there are more than six goods.
		if(GoodArr.Count > 6)
		{
			CommDragg.enabled = true;
		}
		else
		{
			CommDragg.enabled = false;
		}
		// ShowCommodityPanel hides the loading indicator and shows the list a quarter second after
		// the last item is built.
		Invoke("ShowCommodityPanel",0.25f);
		yield return null;
	}

	/// <summary>
	/// Expects a dictionary with both "index" and "num" keys in guild mode. Every item whose goods
	/// pos equals "index" takes "num" as its remaining limit, which BuyButtonClick reads.
	/// </summary>
	public void UpdateGuildData(object param)
	{
		Dictionary<string, int> tDic = param as Dictionary<string, int>;
		if(DisplayMap.mMallState == 2 && tDic != null)
		{
			for(int i = 0;i< ItemArr.Count;i++)
			{
				MallItem mI =ItemArr[i].GetComponent<MallItem>();
				if(mI.Ig!= null && mI.Ig.pos == tDic["index"])
				{
					mI.mLimitNum = tDic["num"];
				}
			}
		}
	}
	void ShowCommodityPanel()
	{
		_uiMsgRec.JiaZai.SetActive(false);
		CommodityTran.gameObject.SetActive(true);
	}
	
	void ShowCurrentPage()
	{
		// Highlights the selected tab; the new goods arrive separately through RecieveCommmessage.
		if(currentPage != lastPage) 
		{
			for(int i = 0; i < buttonSp.Length; i++)
			{
				
				if(i == currentPage)
				{
					buttonSp[i].spriteName = "annius_a";
				}
				else
				{
					buttonSp[i].spriteName = "annius_b";
				}
			}
			Invoke("SetScrollBar",0.8f);
		}
	}
	
	/// <summary>
	/// Fills the buy panel. The icon comes from the item whose name matches the Name field. The
	/// quantity starts at 1, or 0 in guild mode with no limit left, so with the default cap of 99
	/// the slider starts near 0.0101. Price types 1 and 2 share one currency sprite and 0 and 3
	/// another, and types 2 and 3 show mBuySuo. In the guild UI the price sprite is replaced and
	/// mBuySuo is hidden.
	/// </summary>
	void SetBuyPanelMess(string name, int price, string effectName)
	{
		foreach(MallItem tm in mallArr)
		{
			if(tm.Name == Name)
			{
				mBuyIcon.mainTexture = tm.tex.mainTexture ;
				break;
			}
		}
		
		int tCount = 1;
		int tMax = MaxBuyNum;
		if(DisplayMap.mMallState == 2)
		{
			if(BuyLimitCount <= 0)
			{
				tCount = 0;
			}
			if(BuyLimitCount < tMax)
			{
				tMax = BuyLimitCount;
			}
		}
		else
		{
			if(Price_Type==1 || Price_Type==2)
			{
				mPriceTypeSp.spriteName = "yuanbao";
				mPriceTypeSp.MakePixelPerfect();
			}
			else if(Price_Type==0 || Price_Type==3)
			{
				mPriceTypeSp.spriteName = "jinbi";
				mPriceTypeSp.MakePixelPerfect();
			}
			if(Price_Type==2 || Price_Type==3)
			{
				mBuySuo.SetActive(true);
			}
			else
			{
				mBuySuo.SetActive(false);
			}
		}
		if(tMax == 0)
		{
			mSlider.sliderValue = 0f;
		}else{
			mSlider.sliderValue = (float)tCount/(float)tMax;
		}
		buyLabel[0].text = name;
		buyLabel[1].text = tCount.ToString();
		buyLabel[3].text = buyLabel[2].text = price.ToString();
		buyEffectSP.gameObject.SetActive(true);
		buyEffectSP.atlas = _uiMsgRec.Res_ItemEffect;
		buyEffectSP.spriteName = effectName;
		if(mGuildShopUI.activeSelf)
		{
			mPriceTypeSp.spriteName = "gongxiandu";
			mBuySuo.SetActive(false);
		}
	}

	
	/// <summary>
	/// Copies the matching goods into the purchase fields and creates a new description panel. Each
	/// match replaces the previous panel, so the last match wins. After the loop ShowItemPanel and
	/// sp are used, so at least one goods entry must match Name.
	/// </summary>
	void SetShowPanelPos(GameObject go)
	{
		MallItem tm = go.GetComponent<MallItem>();
		Name = tm.Name;
		currentMat = tm.tex.material;
		
		InterMsg.InterItem tItem = new InterMsg.InterItem();
		//通过ID 和 pos 获得常用数据
		for (int i = 0; i < GoodArr.Count; i++) 
		{ 
			InterGoods IG = GoodArr[i];
			lock(Global.mInterClient.mItemDesp2)
			{
				if (Global.mInterClient.mItemDesp2 [IG.type_id].mName.ToString() == Name)
				{
					Price = IG.price;
					Price_Type = IG.price_type;
					Pos = IG.pos;
					number = IG.number;
					Good_ID = IG.good_id;
					Type_ID = IG.type_id;
					BuyLimitCount = IG.limit_param;
					InterMsg.InterItemDef tIDef = Global.mInterClient.mItemDesp2 [IG.type_id];
					tItem.mTypeID = tIDef.mTypeID;
					tItem.mDuraMax = tIDef.mDurationMax;
					tItem.mDuration = tIDef.mDurationMax;
					
					string tDesp = string.Empty;

					string outText = TipStringHander(tDesp);
					
					if(ShowItemPanel!=null)
					{
						Destroy(ShowItemPanel);
						ShowItemPanel = null;
					}
					ShowItemPanel = (GameObject)Instantiate(ShowItemPref);
					sp = ShowItemPanel.GetComponent<ShowPanel>();
					ShowItemPanel.transform.parent = showPanel[0].transform;
					ShowItemPanel.transform.localPosition = new Vector3 (250, TopAnchor.transform.localPosition.y - sp.bgSprite.transform.localPosition.y, 0);
					ShowItemPanel.transform.localScale = Vector3.one;
					UILabel rName = ShowItemPanel.GetComponentInChildren<UILabel>();
					rName.text = outText;
					
					UITexture rIcon = ShowItemPanel.GetComponentInChildren<UITexture>();
					rIcon.material = currentMat;
				}
			}
		}
		showPanel[0].transform.position = new Vector3(0, 0, showPanel[0].transform.position.z);			
		
		ShowItemPanel.transform.localPosition = new Vector3 (-278.4f, TopAnchor.transform.localPosition.y - sp.bgSprite.transform.localPosition.y, 0);
		tItem = null;
	}
	
	/// <summary>
	/// Only price types 1 and 2 add a line. A price of 30 with type 1 appends
	/// "&lt;br&gt;&lt;br&gt;[fedc33]单价：30 元宝[-]"; other types return the text unchanged.
	/// </summary>
	string AddPrice(string text,int price,int priceType)
	{
		string newText = string.Empty;
		if(priceType == 1)
		{
			newText = "<br><br>[fedc33]单价："+ price.ToString() + " 元宝[-]";
		}
		else if(priceType == 2)
		{
			newText = "<br><br>[fedc33]单价："+ price.ToString() + " 绑定元宝[-]";
		}
		
		return text + newText;
	}
	
	/// <summary>
	/// Requests and navigation go to the UI receiver as Msgparam through SendMessage "uiToui".
	/// </summary>
	void OtherClick()
	{
	    Msgparam pram = new Msgparam();
		pram.msgType = (ushort)MsgType_ui.Arrive_IntroPanel;
		pram.param = gameObject;
		Global.mUIReceive.SendMessage("uiToui",pram);
	}

	void GetvCoin()
	{
		Global.mInterClient.FreshVcoin();
	}

	void RechargevCoin()
	{
		Msgparam pram = new Msgparam ();
		pram.msgType = (ushort)MsgType_ui.Goto_Backstage_Page;
		Global.mUIReceive.SendMessage("uiToui",pram);
	}

	/// <summary>
	/// Swaps the description panel for the buy panel and resets the close-click counter so a later
	/// description opens fresh.
	/// </summary>
	void BuyButton_Click()
	{
		showPanel[0].SetActive(false);
		currentMat = null;
		showPanel[1].SetActive(true);
		SetBuyPanelMess(Name, Price, buyEffectName);
		isShowIntro = false;
		isShowBuying = true;
		countt = 0;
		
	}
	/// <summary>
	/// The clicked object is a child of the item, so MallItem is read from its parent. Goods are
	/// matched by item name, and the last match wins if names repeat. The limit comes from the
	/// item's mLimitNum, which UpdateGuildData may have lowered, not from the goods entry.
	/// </summary>
	public void BuyButtonClick(GameObject go)
	{
		MallItem tm = go.transform.parent.GetComponent<MallItem>();
		Name = tm.Name;
		buyEffectName = tm.mEffectSP.spriteName;
		currentMat = tm.tex.material;
		for (int i = 0; i < GoodArr.Count; i++) 	
		{
			InterGoods IG = GoodArr[i];
			lock(Global.mInterClient.mItemDesp2)
			{
				if (Global.mInterClient.mItemDesp2 [IG.type_id].mName.ToString() == Name) 
				{
					Price = IG.price;
					Price_Type = IG.price_type;
					Pos = IG.pos;
					number = IG.number;
					Good_ID = IG.good_id;
					Type_ID = IG.type_id;
					BuyLimitCount = tm.mLimitNum;
					if(DisplayMap.mMallState != 2)
					{
						MaxBuyNum = IG.number;
					}
				}
			}
			
		}
		BuyButton_Click();
	}
	/// <summary>
	/// Guild purchases are sent with the goods pos and quantity, without a local balance check.
	/// Other modes compare the matching balance with Price*count. When it is short, message type
	/// 4872 carries the text. Any other price type sends nothing. Every path closes the buy panel
	/// and resets the input.
	/// </summary>
	void SureButton_Click()
	{
		//为行会商城时
		if(DisplayMap.mMallState == 2)
		{
			Global.mInterClient.GuildBuy(0,Pos,count);//发送行会物品购买购买请求
		}
		else
		{
			if(Price_Type==2)   //绑定元宝购买
			{
				if(Global.mInterClient.mMainCharacter.mVCoinBind >= Price*count)   //绑定元宝大于等于物品的价格
				{  
					Global.mInterClient.NpcBuy(shopID,Global.mInterClient.mVcoinShopNpc.mNpcGoodPage,Pos,Good_ID,Type_ID,count);  
				}
				else
				{
					string tmp = "您当前绑定元宝不足，请充值！";
					Msgparam pram = new Msgparam();
					pram.msgType = 4872;
					pram.param = tmp;
					Global.mUIReceive.SendMessage("uiToui",pram);
				}
			}
			else if(Price_Type==1)    //元宝购买
			{
				if( Global.mInterClient.mMainCharacter.mVCoin >= Price*count)   //元宝大于等于物品的价格
				{
					// In mode 1 the page is taken from the first type-500 ghost whose name
					// contains "火堆". If none is found, nothing is sent.
					if(DisplayMap.mMallState == 1)
					{
						lock(Global.mInterClient.mMap.mGhosts)
						{
							foreach(InterGhost tGhost in Global.mInterClient.mMap.mGhosts.Values)
							{
								if(tGhost.mType == 500 && tGhost.mName.Contains("火堆"))
								{
									Global.mInterClient.NpcBuy(shopID,tGhost.mNpcGoodPage,Pos,Good_ID,Type_ID,count);
									break;
								}
							}
						}
					}
					else
					{
						Global.mInterClient.NpcBuy(shopID,Global.mInterClient.mVcoinShopNpc.mNpcGoodPage,Pos,Good_ID,Type_ID,count);
					}
				}
				else
				{
					string tmp = "您当前元宝不足，请充值！";
					Msgparam pram = new Msgparam();
					pram.msgType = 4872;
					pram.param = tmp;
					Global.mUIReceive.SendMessage("uiToui",pram);
				}
			}
			else if(Price_Type==0)   //金币
			{
				if( Global.mInterClient.mMainCharacter.mGameMoney >= Price*count)   //金币大于等于物品的价格
				{
					// Price types 0 and 3 send page 0, while vCoin types use a shop NPC's page.
					Global.mInterClient.NpcBuy(shopID,0,Pos,Good_ID,Type_ID,count);
				}
				else
				{
					string tmp = "金币不足，购买失败！";
					Msgparam pram = new Msgparam();
					pram.msgType = 4872;
					pram.param = tmp;
					Global.mUIReceive.SendMessage("uiToui",pram);
				}
			}
			else if(Price_Type==3)   //绑定金币
			{
				if( Global.mInterClient.mMainCharacter.mGameMoneyBind >= Price*count)   //绑定金币大于等于物品的金币价格
				{
					Global.mInterClient.NpcBuy(shopID,0,Pos,Good_ID,Type_ID,count);
				}
				else
				{
					string tmp = "绑定金币不足，购买失败！";
					Msgparam pram = new Msgparam();
					pram.msgType = 4872;
					pram.param = tmp;
					Global.mUIReceive.SendMessage("uiToui",pram);
				}
			}
		}
		isShowBuying = false;
		showPanel [1].SetActive (false);
		InputNumClear ();

	}
	
	void InputNumClear()
	{
		mInputNum.value = "1";
	}
	
	void CancleButton_Click()
	{
		isShowBuying = false;
		showPanel [1].SetActive (false);
		InputNumClear ();
	}
	void Commodity(GameObject go)
	{
		if(go!=null )
		{
			MallItem tm = go.GetComponent<MallItem>();
			if(tm!=null)
			{
				_xmlDataParse.ShowItemTips(tm.Name);
			}
		}
	}
	/// <summary>
	/// Reads the name label from the child "5_Name" of the clicked object.
	/// </summary>
	void ItemInfo(GameObject go)
	{
		if(go!=null)
		{
			Transform itemPrice=go.transform.FindChild("5_Name");
			if(itemPrice!=null)
			{
				UILabel lab=itemPrice.gameObject.GetComponent<UILabel>();
				_xmlDataParse.ShowItemTips(lab.text);
			}
		}
	}
	
	void OnSubmit()
	{
		countInput.label.text = "1";
	}
	/// <summary>
	/// The tab handlers request their category with VcoinShopList and return early when the tab is
	/// already selected. The goods then arrive later through RecieveCommmessage.
	/// </summary>
	void HotButton_Click()
	{
		if(currentPage ==0)
		{
			return;
		}
		 //热销
		Global.mInterClient.VcoinShopList(0,0);
		
		lastPage = currentPage;
		currentPage = 0;
		ShowCurrentPage();
	}
	void ExperienceButton_Click()
	{
		if(currentPage == 1)
		{
		 return;
		}
		 //体验
		Global.mInterClient.VcoinShopList(3,0);
		
		lastPage = currentPage;
		currentPage = 1;
		ShowCurrentPage();
	}
	void DrugButton_Click()
	{
		if(currentPage == 2)
		{
		 return;
		}
		//药品
		Global.mInterClient.VcoinShopList(5,0);

		lastPage = currentPage;
		currentPage = 2;
		ShowCurrentPage();
	}
	void GroceriesButton_Click()
	{
		if(currentPage == 3)
		{
		 return;
		}
		//杂货
		Global.mInterClient.VcoinShopList(4,0);

		lastPage = currentPage;

		currentPage = 3;
		ShowCurrentPage();
	}
	void BoundMallButton_Click()
	{
		if(currentPage == 4)
		{
		 return;
		}
		// 绑定商城    打开NPC商店
		Global.mInterClient.VcoinShopList(1,0);
		
		lastPage = currentPage;
		currentPage = 4;
		ShowCurrentPage();
	}	
	void StrongerButton_Click()
	{
		if(currentPage == 5)
		{
		 return;
		}
		//强化
		Global.mInterClient.VcoinShopList(6,0);
		
		lastPage = currentPage;
		currentPage = 5;
		ShowCurrentPage();
	}
	
	void Vip_Click()
	{
		Msgparam pram = new Msgparam();
		pram.msgType = 5888;
		pram.msgDirection = 0;
		Global.mUIReceive.SendMessage("uiToui",pram);
	}
	
	void SQSJ_Click()
	{
		Msgparam pram = new Msgparam();
		pram.msgDirection = 2;
		pram.param = (int)MsgType.Model_MallMesageReturn;
		pram.msgType = (ushort)MsgType_Chat.GuildAsyn_SigShow;
		Global.mUIReceive.SendMessage("uiToui",pram);
	}		
	
	/// <summary>
	/// Plays the closing sound, loading the clip only once, then asks the UI receiver to remove the
	/// shop.
	/// </summary>
	void CloseButton_Click()         // 商城界面代码
	{
		if(_xmlDataParse !=null && _xmlDataParse.mNpcTalkSound!=null)
		{
			NpcTalkSound temNPCTalkSoud = _xmlDataParse.mNpcTalkSound.GetComponent<NpcTalkSound>();
			if(temNPCTalkSoud!=null)
			{
				AudioSource temAudioSource = temNPCTalkSoud.GetComponent<AudioSource>();
				if(temAudioSource!= null)
				{
					temAudioSource.volume = 1;
					if(temNPCTalkSoud.closemall==null)
					{
						temNPCTalkSoud.closemall = Resources.Load("Audio/tulongaudio/closemall",typeof(AudioClip))as AudioClip;
					}
					temNPCTalkSoud.PlaySound("closemall");
				}
			}
		}

		Msgparam pram = new Msgparam();
		pram.msgType = (ushort)MsgType_ui.Remove_NpcMall;   //去掉Ncp商店
		Global.mUIReceive.SendMessage("uiToui",pram);
	}	
	
	/// <summary>
	/// Increments up to the cap, which in guild mode is the smaller of MaxBuyNum and BuyLimitCount.
	/// With a limit of 3 and "3" shown, the value stays 3 and the slider is 1.
	/// </summary>
	private void Plus()
	{
		int nCount = 0;
		int.TryParse(buyLabel[1].text, out nCount);
		int tMax = MaxBuyNum;
		if(DisplayMap.mMallState == 2 && BuyLimitCount < tMax)
		{
			tMax = BuyLimitCount;
		}
		if(nCount < tMax)
		{
			nCount += 1;
		}
		if(tMax == 0)
		{
			mSlider.sliderValue = 0f;
		}else{
			mSlider.sliderValue = (float)nCount/(float)tMax;
		}
		buyLabel[1].text =nCount.ToString ();
	}
	
	/// <summary>
	/// Decrements down to 1, or to 0 in guild mode with no limit left. The slider divisor here is
	/// the larger of MaxBuyNum and BuyLimitCount.
	/// </summary>
	private void Minus()
	{
		int nCount = 0;
		int.TryParse(buyLabel[1].text,out nCount);
		int nMinus = 1;
		int tMax = MaxBuyNum;
		if(DisplayMap.mMallState == 2)
		{
			if(BuyLimitCount <= 0)
			{
				nMinus = 0;
			}
			if(tMax < BuyLimitCount)
			{
				tMax = BuyLimitCount;
			}
		}

		if(nCount>nMinus)
		{
			nCount-=1;
		}
		if(tMax == 0)
		{
			mSlider.sliderValue = 0f;
		}else{
			mSlider.sliderValue = (float)nCount/(float)tMax;
		}
		buyLabel[1].text = nCount.ToString();
	}
	
	/// <summary>
	/// Maps the slider to a quantity and snaps the slider to that exact ratio.
	/// </summary>
	public void OnSliderChange()
	{
		int tmaxNum = MaxBuyNum;
		int tMin = 1;
		if(DisplayMap.mMallState == 2)
		{
			if(BuyLimitCount <= 0)
			{
				tMin = 0;
			}
			if(BuyLimitCount < tmaxNum)
			{
				tmaxNum = BuyLimitCount;
			}
		}
		//<0.9 四舍五入
		float tNum = mSlider.sliderValue * tmaxNum;
		// Truncates and rounds up only when the fraction exceeds 0.9. With a cap of 99, slider 0.5
		// gives 49.5, so 49, and slider 0.2 gives 19.8, so 20.
		int tSetNum = (int)(mSlider.sliderValue*tmaxNum);
		if((tNum - tSetNum) >0.9f)
		{
			tSetNum++;
		}
		if(tSetNum < tMin)
		{
			tSetNum = tMin;
		}else if(tSetNum > tmaxNum)
		{
			tSetNum = tmaxNum;
		}
		if(tmaxNum == 0)
		{
			mSlider.sliderValue = 0f;
		}else{
			mSlider.sliderValue = (float)tSetNum/(float)tmaxNum;
		}
		buyLabel[1].text = tSetNum.ToString();
	}

	/// <summary>
	/// Sets, for each mode, the item container, the list X used by RecieveCommmessage, the frame
	/// sizes for OpenMall, the background state, which root UI is active, and the arrow and
	/// scrollbar X. Mode 1 leaves the title sprite to Start.
	/// </summary>
	public void SetMallUI()
	{
		switch(DisplayMap.mMallState)
		{
		case 0:
			mItemListX = -114f;
			mTitleSp.spriteName = "shangcheng_bt";
			mTitleSp.MakePixelPerfect();
			// The shift is relative, so each call in mode 0 moves the indicator another (110, 40).
			_uiMsgRec.JiaZai.transform.localPosition = new Vector3(_uiMsgRec.JiaZai.transform.localPosition.x + 110f,_uiMsgRec.JiaZai.transform.localPosition.y + 40f,_uiMsgRec.JiaZai.transform.localPosition.z);
			CommodityTran = mMallItemList;
			width = 1114;
			height = 690;
			innerBGHeight = 500;
			innerBGWidth = 1070;
			innerToTop = 35;
			innerHuawenLTToLeft = 230;
			innerHuawenLRToLeft = 230;
			mShowBgState = 0;
			mNpcShopUI.SetActive(false);
			mGuildShopUI.SetActive(false);
			mMallUI.SetActive(true);
			mJiantouShang.transform.localPosition = new Vector3(94,mJiantouShang.transform.localPosition.y,mJiantouShang.transform.localPosition.z);
			mJiantouXia.transform.localPosition = new Vector3(94,mJiantouXia.transform.localPosition.y,mJiantouXia.transform.localPosition.z);
			scrollBar.transform.localPosition = new Vector3(517,scrollBar.transform.localPosition.y,scrollBar.transform.localPosition.z);
			break;
		case 1:
			mItemListX = -210f;
			CommodityTran = mNpcShopItemList;
			mTitleSp.MakePixelPerfect();
			width = 914;
			height = 690;
			innerBGHeight = 500;
			innerBGWidth = 870;
			innerToTop = 35;
			innerHuawenLTToLeft = 5;
			innerHuawenLRToLeft = 5;
			mShowBgState = 1;
			mMallUI.SetActive(false);
			mGuildShopUI.SetActive(false);
			mNpcShopUI.SetActive(true);
			mJiantouShang.transform.localPosition = new Vector3(0,mJiantouShang.transform.localPosition.y,mJiantouShang.transform.localPosition.z);
			mJiantouXia.transform.localPosition = new Vector3(0,mJiantouXia.transform.localPosition.y,mJiantouXia.transform.localPosition.z);
			scrollBar.transform.localPosition = new Vector3(420,scrollBar.transform.localPosition.y,scrollBar.transform.localPosition.z);
			break;
		case 2:
			mItemListX = -210f;
			mTitleSp.spriteName = "gonghuishangdian";
			mTitleSp.MakePixelPerfect();
			CommodityTran = mGuildShopItemList;
			width = 914;
			height = 690;
			innerBGHeight = 500;
			innerBGWidth = 870;
			innerToTop = 35;
			innerHuawenLTToLeft = 5;
			innerHuawenLRToLeft = 5;
			mShowBgState = 1;
			mMallUI.SetActive(false);
			mNpcShopUI.SetActive(false);
			mGuildShopUI.SetActive(true);
			mJiantouShang.transform.localPosition = new Vector3(0,mJiantouShang.transform.localPosition.y,mJiantouShang.transform.localPosition.z);
			mJiantouXia.transform.localPosition = new Vector3(0,mJiantouXia.transform.localPosition.y,mJiantouXia.transform.localPosition.z);
			scrollBar.transform.localPosition = new Vector3(420,scrollBar.transform.localPosition.y,scrollBar.transform.localPosition.z);
			break;
		}
	}

	/// <summary>
	/// Lays out two nine-piece frames centred on the origin, with corners at plus or minus half the
	/// size and edges stretched to the size minus 20. In mode 0 the inner corners sit at (-535,
	/// 250) with a 1050-wide top edge, and the outer corners sit at (-557, 345).
	/// </summary>
	public void OpenMall()
	{			
		SetMallUI();
		int tBtnWidth = 34;
		int tBtnHeight = 62;
		
		mInnerBgTran.localPosition = new Vector3(mInnerBgTran.localPosition.x,innerToTop,mInnerBgTran.localPosition.z);
		
		mInnerBg[0].localPosition = new Vector3(-innerBGWidth/2,innerBGHeight/2,-1);
		mInnerBg[1].localPosition = new Vector3(0,innerBGHeight/2,0);
		mInnerBg[1].gameObject.GetComponent<UISprite>().MakePixelPerfect();
		mInnerBg[1].gameObject.GetComponent<UISprite>().width = innerBGWidth - 20;
		mInnerBg[2].localPosition = new Vector3(innerBGWidth/2,innerBGHeight/2,-1);
		
		mInnerBg[3].localPosition = new Vector3(-innerBGWidth/2,innerBGHeight/2 - 5,0);
		mInnerBg[3].gameObject.GetComponent<UISprite>().MakePixelPerfect();
		mInnerBg[3].gameObject.GetComponent<UISprite>().height = innerBGHeight - 20;
		mInnerBg[4].localPosition = new Vector3(innerBGWidth/2,innerBGHeight/2 - 5,0);
		mInnerBg[4].gameObject.GetComponent<UISprite>().MakePixelPerfect();
		mInnerBg[4].gameObject.GetComponent<UISprite>().height = innerBGHeight - 20;
		
		mInnerBg[5].localPosition = new Vector3(-innerBGWidth/2,-innerBGHeight/2,-1);
		mInnerBg[6].localPosition = new Vector3(0,-innerBGHeight/2,0);
		mInnerBg[6].gameObject.GetComponent<UISprite>().MakePixelPerfect();
		mInnerBg[6].gameObject.GetComponent<UISprite>().width = innerBGWidth - 20;
		mInnerBg[7].localPosition = new Vector3(innerBGWidth/2,-innerBGHeight/2,-1);
		
		mInnerBg[8].localPosition = new Vector3(-innerBGWidth/2 + 2,innerBGHeight/2 - 2,0);
		mInnerBg[8].gameObject.GetComponent<UITexture>().width = innerBGWidth - 4;
		mInnerBg[8].gameObject.GetComponent<UITexture>().height = innerBGHeight - 4;
		
		// The button half-sizes use integer division, 17 and 31. In mode 0 entry 0 lands at x =
		// -535 + 5 + 230 + 17 = -283 and y = 250 - 31 - 9 = 210.
		mHuawenList[0].localPosition = new Vector3(mInnerBg[0].localPosition.x + 5 + innerHuawenLTToLeft + tBtnWidth/2,mInnerBg[0].localPosition.y - tBtnHeight/2 - 9,-1);
		mHuawenList[1].localPosition = new Vector3(mInnerBg[2].localPosition.x - 9 - tBtnWidth/2 ,mInnerBg[2].localPosition.y - tBtnHeight/2 - 8,-1);
		mHuawenList[2].localPosition = new Vector3(mInnerBg[5].localPosition.x + 5 + innerHuawenLRToLeft + tBtnWidth/2,mInnerBg[5].localPosition.y + tBtnHeight/2 + 9,-1);
		mHuawenList[3].localPosition = new Vector3(mInnerBg[7].localPosition.x - 9 - tBtnWidth/2,mInnerBg[7].localPosition.y + tBtnHeight/2 + 9,-1);
		
		mOutBg[0].localPosition = new Vector3(-width/2,height/2,-1);
		mOutBg[1].localPosition = new Vector3(0,height/2,0);
		mOutBg[1].gameObject.GetComponent<UISprite>().MakePixelPerfect();
		mOutBg[1].gameObject.GetComponent<UISprite>().width = width - 20;
		mOutBg[2].localPosition = new Vector3(width/2,height/2,-1);
		
		mOutBg[3].localPosition = new Vector3(-width/2,height/2 - 5,0);
		mOutBg[3].gameObject.GetComponent<UISprite>().MakePixelPerfect();
		mOutBg[3].gameObject.GetComponent<UISprite>().height = height - 20;
		mOutBg[4].localPosition = new Vector3(width/2,height/2 - 5,0);
		mOutBg[4].gameObject.GetComponent<UISprite>().MakePixelPerfect();
		mOutBg[4].gameObject.GetComponent<UISprite>().height = height - 20;
		
		mOutBg[5].localPosition = new Vector3(-width/2 + 8,-height/2,-1);
		mOutBg[6].localPosition = new Vector3(0,-height/2,0);
		mOutBg[6].gameObject.GetComponent<UISprite>().MakePixelPerfect();
		mOutBg[6].gameObject.GetComponent<UISprite>().width = width - 30;
		mOutBg[7].localPosition = new Vector3(width/2 - 8,-height/2,-1);
		
		mOutBg[8].localPosition = new Vector3(-width/2 + 15,height/2 - 2,0);
		mOutBg[8].gameObject.GetComponent<UITexture>().width = width - 30;
		mOutBg[8].gameObject.GetComponent<UITexture>().height = height - 4;
		
		mOutBg[9].localPosition = new Vector3(mOutBg[1].localPosition.x,mOutBg[1].localPosition.y + 25,-1);
		mOutBg[10].localPosition = new Vector3(mOutBg[2].localPosition.x - 20,mOutBg[2].localPosition.y - 5,-1);

		// Mode 0 keeps entry 11 at full width. The other modes move it and scale it to 0.81.
		if(mShowBgState == 0)
		{
			mOutBg[11].localPosition = new Vector3(-498,mOutBg[11].localPosition.y,mOutBg[11].localPosition.z);
			mOutBg[11].localScale = new Vector3(1,mOutBg[11].localScale.y,mOutBg[11].localScale.z);
		}
		else if(mShowBgState == 1)
		{
			mOutBg[11].localPosition = new Vector3(-402,mOutBg[11].localPosition.y,mOutBg[11].localPosition.z);
			mOutBg[11].localScale = new Vector3(0.81f,mOutBg[11].localScale.y,mOutBg[11].localScale.z);
		}
	}

	/// <summary>
	/// Adds up the repair cost of worn items, those below maximum duration, at the listed position
	/// codes or at positions 0 to 99. With price 300, duration 50 and maximum 100, the share is
	/// 300/3*50/100 = 50 and the cost is round(50*50/50) = 50. At duration 0 the share is 0, so the
	/// full 100 is charged.
	/// </summary>
	public void ShowRepairPanel()
	{
		//找出需要修理的装备
		RepairNum = 0;
		lock(Global.mInterClient.mMainCharacter.mItems)
		{
			foreach(object tobj in ((Dictionary<object,object>)Global.mInterClient.mMainCharacter.mItems).Values)
			{
				InterItem tItem = (InterItem)tobj;
				if(tItem != null && tItem.mDuration < tItem.mDuraMax)
				{
					if(tItem.mPosition == -4 || tItem.mPosition == -6 || tItem.mPosition == -8 || tItem.mPosition == -10 || tItem.mPosition == -11 || tItem.mPosition == -12
					   || tItem.mPosition == -13 || tItem.mPosition == -14 || tItem.mPosition == -16 || tItem.mPosition == -18 || tItem.mPosition == -20 || tItem.mPosition == -22 
					   || tItem.mPosition == -62 || (tItem.mPosition >= 0 && tItem.mPosition < 100))
					{
						int tUsed = 0;
						InterItemDef tDef = Global.mInterClient.mItemDesp2[tItem.mTypeID];
						if(tItem.mDuraMax > 0)
							tUsed = tDef.mPrice/3*tItem.mDuration/tItem.mDuraMax;

						if(tUsed <= 0)
							RepairNum += tDef.mPrice/3;
						else if(tItem.mDuration > 0)
							RepairNum += Mathf.RoundToInt((float)tUsed*(float)(tItem.mDuraMax-tItem.mDuration)/tItem.mDuration);
					}
				}
			}
		}

		// Totals under 5 count as nothing to repair.
		if(RepairNum < 5)
			Global.Alert ("您的装备不需要修理");
		else
		{
			mRepairGoldLab.text = RepairNum.ToString();
			mRepairPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Uses the RepairNum from the last ShowRepairPanel, so that must run first. The request goes
	/// to the current NPC id.
	/// </summary>
	public void Repair()
	{
		if(Global.mInterClient.mMainCharacter.mGameMoney < RepairNum)
		{
			Global.Alert("金币不足!");
			return;
		}
		
		Global.mInterClient.NpcRepair((uint)_uiMsgRec._xmlDataParse.mCurNpcID,0,0,4);
		mRepairPanel.SetActive(false);
	}

	public void CancelRepair()
	{
		mRepairPanel.SetActive(false);
	}

	private void ButtonSound()
	{
		Global.OpenCloseSound();
	}
}
