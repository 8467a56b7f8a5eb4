/*
 * Shows a timed offer panel for one discounted item, with a character image, a countdown and a
 * cycling selection glow. SetDate reads the first '?' segment of a message, split on '_', to get
 * the type ID, count and prices, and builds the item from a prefab. The item's description is
 * looked up in the shared mItemDesp2 dictionary under a lock. If it is present, the glow colour
 * and icon material are applied at once; if not, a description request is sent and a coroutine
 * checks again every half second. Update reads the remaining seconds each second and closes the
 * panel through _UIMsgReceive at zero. Update_Icon applies icons whose image data arrives later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;

/// <summary>
/// 私火界面
/// </summary>
public class SiHuo : MonoBehaviour 
{
	public UITexture Nv;
	public UIMsgReceive _UIMsgReceive;
	public GameObject ItemPrefab;
	public int mTime;
	public UILabel Min;
	public UILabel Sec;
	public UILabel OldMoney;
	public UILabel NewMoney;
	public Shader Item_Shader;
	
	/// <summary>
	/// Materials are cached by icon string, so every item with the same icon shares one Material.
	/// SetDate, RefreshItemDef and Update_Icon all fill this cache.
	/// </summary>
	Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
	/// <summary>
	/// Holds only items whose description was found. Each item's Pos is its type ID, which
	/// Update_Icon uses as the key into mItemDesp2.
	/// </summary>
	List<SevenDayItem> Items = new List<SevenDayItem>();
	float LocalTime;
	/// <summary>
	/// Frame index of the selection glow, kept in 1 to 4, which gives sprite names "0001" to
	/// "0004".
	/// </summary>
	int SelectedState = 1;
	public UISprite SelectedEffect;
	/// <summary>
	/// Seconds since the glow last changed frame.
	/// </summary>
	float sTime = 0;
	
	void Awake()
	{
		// The glow stays hidden until Item_Click places it on an item.
		SelectedEffect.gameObject.SetActive(false);
	}

	void Start() 
	{
		//女
		Nv.mainTexture = Global.TextAssetToTexture("Women/nv_1");
		Nv.MakePixelPerfect();
		Nv.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
		// When config.SongShen is set, the image sits 16 units higher.
		if(config.SongShen)
			Nv.transform.localPosition = new Vector3(-373f,-174f,0f);
		else
			Nv.transform.localPosition = new Vector3(-373f,-190f,0f);
	}

	void Update() 
	{		
		// Dividing by Time.timeScale cancels the game's time scaling, so the countdown refreshes
		// about once per real second.
		LocalTime += Time.deltaTime / Time.timeScale;
		if (LocalTime >= 1) 
		{
			// The counter is reset to 0 rather than reduced by 1, so any leftover fraction of a
			// second is dropped.
			LocalTime = 0;
			ShowTime();
		}

		//动态显示发光效果
		if(SelectedEffect.atlas != null)
		{
			// This only runs once SetDate has assigned an atlas. For example, state 4 goes to 5,
			// wraps to 1, and the sprite becomes "0001".
			sTime += Time.deltaTime / Time.timeScale;
			if (sTime >= _UIMsgReceive.SelectedEffectTime) 
			{
				sTime = 0;
				SelectedState++;
				if(SelectedState > 4)
					SelectedState = 1;
				
				SelectedEffect.spriteName = "000" + SelectedState.ToString();
			}
		}
	}
	
	//倒计时
	void ShowTime()
	{
		// The remaining time comes from littleMap each tick and is not counted down here, so mTime
		// is overwritten every second.
		mTime = _UIMsgReceive.littleMap.mSiHuoTime;
		if(mTime > 0)
		{
			SetSiHuoTime();
		}
		else
		{
			// If the panel is still active a second later, the close message is sent again.
			CloseSiHuo();
		}
	}
	
	//设置私火
	public void SetDate(string msg)
	{
		//更新发光效果对应的atlas
		SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;
		
		// Only the first '?' segment is used. An empty segment returns after the glow atlas is
		// set, so no item is created.
		if(msg.Split('?')[0] == string.Empty)
			return;
		
		// Shows the countdown at once instead of waiting up to a second for Update.
		ShowTime();
		
		//原价和打折价
		OldMoney.text = msg.Split('?')[0].Split('_')[4];
		NewMoney.text = msg.Split('?')[0].Split('_')[3];
		
		GameObject EquimentItem = (GameObject)Instantiate(ItemPrefab);
		EquimentItem.transform.parent = transform;
		EquimentItem.transform.localScale = Vector3.one;
		EquimentItem.transform.localPosition = new Vector3(-150, -40f, -1f);
		
		SevenDayItem _SevenDayItem = EquimentItem.GetComponent<SevenDayItem>();
		_SevenDayItem.init(gameObject);
		EquimentItem.name = msg.Split('?')[0].Split('_')[0];	
		
		_SevenDayItem.Num.text = msg.Split('?')[0].Split('_')[1];
		
		bool found = false;
		// Locks the same dictionary object that Update_Icon and RefreshItemDef lock.
		lock(Global.mInterClient.mItemDesp2)
		{
			int TypeID = -1;
			// TryParse sets TypeID to 0 when parsing fails, so the initial -1 is replaced whatever
			// the input.
			int.TryParse(msg.Split('?')[0].Split('_')[0], out TypeID);
			
			if (Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
			{
				found = true;
				
				_SevenDayItem.Pos = TypeID;
				// Adding the item here lets Update_Icon match it to a later icon download.
				Items.Add(_SevenDayItem);
				
				#region 贴图
				
				Texture2D ltex = new Texture2D (4, 4, Global.TextureFormatMode, false);
				byte[] texdata;
				
				string itemIconStr = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TypeID].mIconID);
				
				//发光效果资源
				_SevenDayItem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				_SevenDayItem.OpenEffect = true;
				_SevenDayItem.StartLoading = true;
				
				// Each listed quality gives a glow colour only when its DisplayMap flag is on, and
				// an empty colour when it is off. Any other quality turns the glow off.
				switch(Global.mInterClient.mItemDesp2[TypeID].mQuality)
				{
					case InterMsg.Quality.BLUE:
						if(DisplayMap.mBlueEffectFlag)
							_SevenDayItem.EffectColor = "Blue";
						else
							_SevenDayItem.EffectColor = string.Empty;
						break;
					case InterMsg.Quality.PUTPPLE:
						if(DisplayMap.mPurpleEffectFlag)
							_SevenDayItem.EffectColor = "Purple";
						else
							_SevenDayItem.EffectColor = string.Empty;
						break;
					case InterMsg.Quality.GOLDEN:
						if(DisplayMap.mGoldenEffectFlag)
							_SevenDayItem.EffectColor = "Yellow";
						else
							_SevenDayItem.EffectColor = string.Empty;
						break;
					case InterMsg.Quality.ORANGE:
						if(DisplayMap.mOrangeEffectFlag)
							_SevenDayItem.EffectColor = "Orange";
						else
							_SevenDayItem.EffectColor = string.Empty;
						break;
					case InterMsg.Quality.RED:
						if(DisplayMap.mRedEffectFlag)
							_SevenDayItem.EffectColor = "Red";
						else
							_SevenDayItem.EffectColor = string.Empty;
						break;
					default:
						_SevenDayItem.OpenEffect = false;
						break;
				}
				
				
				string data_path1 = "data/i/" + itemIconStr + ".png";
				
				// If LoadData returns null, the icon stays blank; Update_Icon can apply it when
				// called with this path.
				texdata = Global.netload.LoadData(data_path1,1059);
				
				if(texdata != null)
				{
					ltex = Global.byte2texture(texdata);
					if (ltex != null)
					{
						// A cached material is reused, so the texture decoded above is not used
						// for icons already seen.
						if(ItemMat.ContainsKey(itemIconStr))
						{
							_SevenDayItem.ItemTex.material = ItemMat[itemIconStr];
						}else
						{
							
							/***********************改，使用shader*************************/
							Material mat = new Material(Item_Shader);
							mat.mainTexture = ltex;
							_SevenDayItem.ItemTex.material = mat;
						
							ItemMat[itemIconStr]=mat;
						}
						ltex = null;
					}
					texdata = null;
				}
				
				#endregion
			}
			
			if(found == false)
			{
				// Requests the description, then polls for it. Both values are packed into one
				// dictionary because StartCoroutine by name passes a single argument.
				Global.mInterClient.GetItemDesp(TypeID, string.Empty);
				
				Dictionary<string, object> tmp = new Dictionary<string, object>();
				
			 	tmp.Add("typeid", TypeID);
				tmp.Add("mItem", _SevenDayItem);
				
				StartCoroutine("UpdataInterDef", tmp);
			}
		}		
	}
	
	//设置私火倒计时
	void SetSiHuoTime()
	{
		int minute = 0;
		int second = 0;
		string strMinute = string.Empty;
		string strSecond = string.Empty;
		// For example, mTime 125 gives minute 2, shown as "02", and second 5, shown as "05". Times
		// of 6000 seconds or more show three minute digits.
		if(mTime < 60)
		{
			//秒
			minute = 0;
			strMinute = "00";
		} 
		else 
		{
			//分
			minute = mTime / 60;
			
			if(minute < 10)
				strMinute = "0" + minute.ToString();
			else
				strMinute = minute.ToString();
		}
		
		Min.text = strMinute;
		
		second = mTime - minute * 60;
		
		if(second < 10)
			strSecond = "0" + second.ToString();
		else
			strSecond = second.ToString();
		
		Sec.text = strSecond;
	}

	void CloseSiHuo()
	{
		// Closing is requested as a message through _UIMsgReceive.uiToui, not done by this panel.
		GarteRel.Msgparam par = new GarteRel.Msgparam();
		par.msgType = InterMsg.InterMessageType.INTER_msgType_CloseSiHuoMessage;
		_UIMsgReceive.uiToui(par);
	}
	
	//立刻购买
	void BuyNow()
	{
		Global.OpenCloseSound();
		Global.mInterClient.IconTalk("marketer", string.Empty, "buy");
	}
	
	/// <summary>
	/// 更新贴图
	/// 传进来的是商品图标url
	/// </summary>
	/// <param name="url"></param>
	public void Update_Icon(string url)
	{
		byte[] texdata;
		string iconStr;

		Texture2D ltex = new Texture2D(4, 4, Global.TextureFormatMode, false);
		
		lock(Global.mInterClient.mItemDesp2)
		{
			// Every item whose icon path equals url is updated. The first match creates and caches
			// a material, and later matches in the same call reuse it.
			for (int i = Items.Count - 1; i >= 0; i--)
			{
				InterItemDef definfo = Global.mInterClient.mItemDesp2[Items[i].Pos];
				
				iconStr = ToolsID2String.tran(definfo.mIconID);
					
				string data_path2 = "data/i/" + iconStr + ".png";
					
				if(url == data_path2)
				{
					texdata = Global.netload.LoadData(data_path2,1059);
					
					if(texdata != null)
					{
						ltex = Global.byte2texture(texdata);
						if (ltex != null)
						{
							if(ItemMat.ContainsKey(iconStr))
							{
								Items[i].ItemTex.material = ItemMat[iconStr];
							}else
							{
								
								/***********************改，使用shader*************************/
								Material mat = new Material(Item_Shader);
								mat.mainTexture = ltex;
								Items[i].ItemTex.material = mat;
							
								ItemMat[iconStr]=mat;
							}
							ltex = null;
						}
						texdata = null;
					}
				}
				
			}
		}
	}
	
	
	IEnumerator UpdataInterDef(object param)
	{
		//等待接收
		yield return new WaitForSeconds(0.5f);
		
		RefreshItemDef(param);
	}
	
	void RefreshItemDef(object tmp)
	{
		Dictionary<string, object> tmp2 = (Dictionary<string, object>)tmp;		
		
		// Unboxes the values packed by SetDate or by an earlier pass of this method.
		int TypeID = (int)tmp2["typeid"];
		SevenDayItem _SevenDayItem = (SevenDayItem)tmp2["mItem"];
		
		bool found = false;
		lock(Global.mInterClient.mItemDesp2)
		{
			if (Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
			{
				found = true;
				
				_SevenDayItem.Pos = TypeID;
				Items.Add(_SevenDayItem);
				
				#region 贴图
				
				Texture2D ltex = new Texture2D (4, 4, Global.TextureFormatMode, false);
				byte[] texdata;
				
				string itemIconStr = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TypeID].mIconID);
				
				//发光效果资源
				_SevenDayItem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				_SevenDayItem.OpenEffect = true;
				_SevenDayItem.StartLoading = true;
				
				switch(Global.mInterClient.mItemDesp2[TypeID].mQuality)
				{
					case InterMsg.Quality.BLUE:
						if(DisplayMap.mBlueEffectFlag)
							_SevenDayItem.EffectColor = "Blue";
						else
							_SevenDayItem.EffectColor = string.Empty;
						break;
					case InterMsg.Quality.PUTPPLE:
						if(DisplayMap.mPurpleEffectFlag)
							_SevenDayItem.EffectColor = "Purple";
						else
							_SevenDayItem.EffectColor = string.Empty;
						break;
					case InterMsg.Quality.GOLDEN:
						if(DisplayMap.mGoldenEffectFlag)
							_SevenDayItem.EffectColor = "Yellow";
						else
							_SevenDayItem.EffectColor = string.Empty;
						break;
					case InterMsg.Quality.ORANGE:
						if(DisplayMap.mOrangeEffectFlag)
							_SevenDayItem.EffectColor = "Orange";
						else
							_SevenDayItem.EffectColor = string.Empty;
						break;
					case InterMsg.Quality.RED:
						if(DisplayMap.mRedEffectFlag)
							_SevenDayItem.EffectColor = "Red";
						else
							_SevenDayItem.EffectColor = string.Empty;
						break;
					default:
						_SevenDayItem.OpenEffect = false;
						break;
				}
				
				
				string data_path1 = "data/i/" + itemIconStr + ".png";
				
				texdata = Global.netload.LoadData(data_path1,1059);
				
				if(texdata != null)
				{
					ltex = Global.byte2texture(texdata);
					if (ltex != null)
					{
						if(ItemMat.ContainsKey(itemIconStr))
						{
							_SevenDayItem.ItemTex.material = ItemMat[itemIconStr];
						}else
						{
							
							/***********************改，使用shader*************************/
							Material mat = new Material(Item_Shader);
							mat.mainTexture = ltex;
							_SevenDayItem.ItemTex.material = mat;
						
							ItemMat[itemIconStr]=mat;
						}
						ltex = null;
					}
					texdata = null;
				}
				
				#endregion
			}
			
			// If the description is still missing, this reschedules itself with the same values,
			// polling every 0.5 s without sending another GetItemDesp request.
			if(found == false)
			{
				Dictionary<string, object> tmp3 = new Dictionary<string, object>();
				
			 	tmp3.Add("typeid", TypeID);
				tmp3.Add("mItem", _SevenDayItem);
				
				StartCoroutine("UpdataInterDef", tmp3);
			}	
		}
	}
	
	void Item_Click(GameObject obj)
	{
		SevenDayItem _SevenDayItem = obj.GetComponent<SevenDayItem>();
		
		// Opens the tip for type Pos and links it to the glow object.
		_UIMsgReceive.itemTipPanel.Init(null, _SevenDayItem.Pos,string.Empty,true,true,-1);
		
		_UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
		
		// Puts the glow in the item's parent at the item's scale, 48 scaled units to the right.
		// For example, an item at x -150 with scale 1 gives a glow at x -102.
		SelectedEffect.gameObject.transform.parent = obj.transform.parent;
		SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x,obj.transform.localScale.y,obj.transform.localScale.z);
		SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x + 48 * obj.transform.localScale.x,obj.transform.localPosition.y,obj.transform.localPosition.z);
		SelectedEffect.gameObject.SetActive(true);
	}
}

/// <summary>
/// Holds an InterItem together with whether it is worn and its image path. The constructor leaves
/// isImageLoaded, equipItem and name at their defaults.
/// </summary>
public class SpiritEquip
{
    public bool inBody;
    public InterMsg.InterItem interItem;
    public string imagePath;
    public bool isImageLoaded;
    public GameObject equipItem;
    public string name;


    public SpiritEquip(InterMsg.InterItem item, bool inBody, string imagePath)
    {
        interItem = item;
        this.inBody = inBody;
        this.imagePath = imagePath;
    }
}
