/*
 * Runs the equipment wash panel. When RecData receives the colon-separated maximum points per
 * random attribute, it spawns eleven slot widgets and binds each to the character's item at the
 * matching position, with an icon material and a quality glow. Equip_Click moves the highlight,
 * stores the selection and calls PolishAttribute, which fills the name, texture, upgrade text and
 * the first attribute row, scaling bars against MaxPoint. The buttons re-run the selection with
 * RefreshEquip set and send EquipPrayerUpgrade with mode 0 or 1. WashResule fills the second row
 * and sends mode 2.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

public class XiLian : MonoBehaviour 
{
	public Transform ZhuangBei; 
	
	public GameObject HelpPanel;
	public GameObject ZhuangBeiPrefab; 
	public UISprite Fire; 
	public UISprite BlackEquipTex; 
	public UISprite XuanZhong; 
	public UISprite SelectedEquipEffect; 
	public UITexture SelectedEquipTex;
	public EquipStar SelectedEquipStar; 
	public UILabel SelectedEquipName; 
	public UILabel SelectedEquipUpgrade; 
	/// <summary>
	/// Index 0 is the row for the item's current attribute, and index 1 is the row filled by a wash
	/// result; Point and Percent use the same indexing.
	/// </summary>
	public List<UILabel> PARAMType; 
	public Shader Item_Shader; 
	public QHZhuangBei SelectedEquip;
		
	/// <summary>
	/// Bar widths range from 1 (empty) to 125 (full), so an attribute value is drawn as a share of
	/// its MaxPoint entry.
	/// </summary>
	public List<UISprite> Percent = new List<UISprite>();
	public List<UILabel> Point = new List<UILabel>();
	
	public List<UISprite> mItemSprite = new List<UISprite>();
	
	private float mTime;
	private float sTime;
	/// <summary>
	/// True only while the button handlers call Equip_Click, so PolishAttribute leaves row 1 as it
	/// is instead of blanking it.
	/// </summary>
	private bool RefreshEquip; 
	private int ShinePicState = 1;
	private UIMsgReceive _UIMsgReceive;
	private int AnimPicState;
	
	/// <summary>
	/// The first equipped slot found by LoadEquipTex is remembered in FirstEquipPos and is
	/// auto-selected once its icon material is set.
	/// </summary>
	private bool FirstEquip = true; 
	private int FirstEquipPos; 
	
	/// <summary>
	/// int.MaxValue marks no selection; otherwise this holds the selected item's position, which is
	/// passed to every EquipPrayerUpgrade call.
	/// </summary>
	private int SelectEquipPos = int.MaxValue; 
	/// <summary>
	/// Keyed by item position, and only slots that actually hold an item are added, so a lookup on
	/// an empty slot's position is not valid.
	/// </summary>
	private Dictionary<int, QHZhuangBei> mEquip = new Dictionary<int, QHZhuangBei>(); // 玩家装备
	/// <summary>
	/// Indexed by attribute flag 0 to 10 in the order RecData receives them; WashResule and
	/// PolishAttribute both read it by that index.
	/// </summary>
	private List<int> MaxPoint = new List<int>(); // 随机属性最大点数
	InterItem selectItem = null;
	float equipStarRefreshTime = 0;
	
	void Start() 
	{
		foreach(UISprite sprite in mItemSprite)
		{
			if (sprite != null)
			{
				sprite.atlas = Global.ItemAtlas;
			}			
		}
		_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
	}
	
	void FixedUpdate() 
	{ 
		sTime += Time.deltaTime/Time.timeScale; 
		// The highlight frame interval comes from the shared UIMsgReceive, so the shine pace is
		// set there rather than here.
		if(sTime>= _UIMsgReceive.SelectedEffectTime)
		{ 
			sTime = 0f; 
			ShinePicState ++; 
			if(ShinePicState >4)
			{
				ShinePicState = 1;
			} 
			if(XuanZhong != null)
			{
				// ShinePicState cycles 1 to 4, giving sprite names "0001" through "0004".
				XuanZhong.spriteName = "000"+ShinePicState; 
			} 
		} 
	}
	void Update() 
	{ 
		mTime += Time.deltaTime/Time.timeScale; 
		// Every 0.08 s of unscaled time the fire steps through frames 1 to 5 ("huo1" to "huo5"),
		// and MakePixelPerfect then resizes the sprite to that frame.
		if(mTime >= 0.08f)
		{ 
			mTime = 0f; 
			AnimPicState ++; 
			if(AnimPicState >5)
			{
				AnimPicState = 1;
			}   
			
			Fire.spriteName = "huo" +AnimPicState.ToString(); 
			
			Fire.MakePixelPerfect();
			
		} 
		
		RefreshEquipStar();
	}
	
	void RefreshEquipStar()
	{
		// Unlike the other timers this uses scaled deltaTime, and every 0.2 s it re-inits the star
		// widget with selectItem, which is null while nothing is selected.
		equipStarRefreshTime += Time.deltaTime;
		if(equipStarRefreshTime > 0.2f)
		{
			equipStarRefreshTime = 0;
			SelectedEquipStar.Init(selectItem);
		}
	}
	
	void EquipInstantiate()
	{
		// Each case gives one slot its name, local position, empty-slot sprite and Pos. Pos must
		// be set before LoadEquipTex, which matches items by it. Left and right wrist and ring
		// slots share sprites but have distinct Pos values.
		for (int i = 0 ; i < 11 ; i ++)
		{
			GameObject zhuangbeiprefab = Instantiate(ZhuangBeiPrefab) as GameObject;
			zhuangbeiprefab.transform.parent = ZhuangBei;
			zhuangbeiprefab.transform.localScale = Vector3.one;
			
			QHZhuangBei zb = zhuangbeiprefab.GetComponent<QHZhuangBei>();
			// Setting mTarget lets the slot's clicks reach Equip_Click on this panel.
			zb.mTarget = gameObject;
			switch (i)
			{
			case 0:
				zhuangbeiprefab.name = i.ToString()+"_武器";
				zhuangbeiprefab.transform.localPosition = new Vector3(-355f, 210f, 0);
				zb.NoEquipTex.spriteName = "wuqi"; 
				zb.Pos = -4;
				break;
			case 1:
				zhuangbeiprefab.name = i.ToString()+"_头盔";
				zhuangbeiprefab.transform.localPosition = new Vector3(-460f, 210f, 0);
				zb.NoEquipTex.spriteName = "toukui"; 
				zb.Pos = -8;
				break;
			case 2:
				zhuangbeiprefab.name = i.ToString()+"_衣服";
				zhuangbeiprefab.transform.localPosition = new Vector3(-460f, 105f, 0);
				zb.NoEquipTex.spriteName = "yifu"; 
				zb.Pos = -6;
				break;
			case 3:
				zhuangbeiprefab.name = i.ToString()+"_左护腕";
				zhuangbeiprefab.transform.localPosition = new Vector3(-460f, 0, 0);
				zb.NoEquipTex.spriteName = "huwan"; 
				zb.Pos = -12;
				break;
			case 4:
				zhuangbeiprefab.name = i.ToString()+"_左戒指";
				zhuangbeiprefab.transform.localPosition = new Vector3(-460f, -105f, 0);
				zb.NoEquipTex.spriteName = "jiezhi"; 
				zb.Pos = -10;
				break;
			case 5:
				zhuangbeiprefab.name = i.ToString()+"_宝石";
				zhuangbeiprefab.transform.localPosition = new Vector3(-460f, -210f, 0);
				zb.NoEquipTex.spriteName = "baoshi"; 
				zb.Pos = -22;
				break;
			case 6:
				zhuangbeiprefab.name = i.ToString()+"_项链";
				zhuangbeiprefab.transform.localPosition = new Vector3(460f, 210f ,0);
				zb.NoEquipTex.spriteName = "xianglian"; 
				zb.Pos = -14;
				break;
			case 7:
				zhuangbeiprefab.name = i.ToString()+"_腰带";
				zhuangbeiprefab.transform.localPosition = new Vector3(460f, 105f, 0);
				zb.NoEquipTex.spriteName = "yaodai"; 
				zb.Pos = -18;
				break;
			case 8:
				zhuangbeiprefab.name = i.ToString()+"_右护腕";
				zhuangbeiprefab.transform.localPosition = new Vector3(460f, 0, 0);
				zb.NoEquipTex.spriteName = "huwan"; 
				zb.Pos = -13;
				break;
			case 9:
				zhuangbeiprefab.name = i.ToString()+"_右戒指";
				zhuangbeiprefab.transform.localPosition = new Vector3(460f, -105f, 0);
				zb.NoEquipTex.spriteName = "jiezhi"; 
				zb.Pos = -11;
				break;
			case 10:
				zhuangbeiprefab.name = i.ToString()+"_鞋子";
				zhuangbeiprefab.transform.localPosition = new Vector3(460f, -210f, 0);
				zb.NoEquipTex.spriteName = "xiezi"; 
				zb.Pos = -20;
				break;
			}
			
			LoadEquipTex(zb);
		}
	}
	
	void LoadEquipTex(QHZhuangBei zb)
	{
		// Both the item table and the item definitions are locked, always items first, while they
		// are scanned and read.
		lock ( Global.mInterClient.mMainCharacter.mItems)
		{
			lock ( Global.mInterClient.mItemDesp2)
			{
				foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
				{
					if (item.mPosition == zb.Pos)
					{
						mEquip[item.mPosition] = zb;
						zb.Item = item;
						
						// The first match in creation order wins. For example, if the weapon slot
						// (case 0, Pos -4) holds an item, its position becomes FirstEquipPos.
						if(FirstEquip)
						{
							FirstEquip = false;
							FirstEquipPos = item.mPosition;   //得到第一件装备的位置
						}
						
						// For a count of 0 the upgrade label is left with whatever text the prefab
						// has.
						if (item.mUpgradeCount > 0)
						{
							zb.UpgradeCount.fontSize = 26;
							zb.UpgradeCount.text = "+" + item.mUpgradeCount.ToString();
						}
						
						zb.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
						zb.ItemEffect.spriteName = "";
						zb.OpenEffect = true;
						zb.StartLoading = true;
						
						// Qualities 1 to 5 map to glow names when the matching DisplayMap flag is
						// on and to an empty name when it is off. Any other quality sets
						// OpenEffect to false.
						switch (Global.mInterClient.mItemDesp2[item.mTypeID].mQuality)
						{
						case 1: 
							if (DisplayMap.mBlueEffectFlag)
							{
								zb.EffectColor = "Blue";			
							}
							else 
							{
								zb.EffectColor = string.Empty;
							}
							break;
						case 2: 
							if (DisplayMap.mPurpleEffectFlag)
							{
								zb.EffectColor = "Purple";			
							}
							else 
							{
								zb.EffectColor = string.Empty;
							}
							break; 
						case 3: 
							if (DisplayMap.mGoldenEffectFlag)
							{
								zb.EffectColor = "Yellow";			
							}
							else 
							{
								zb.EffectColor = string.Empty;
							}
							break; 
						case 4: 
							if (DisplayMap.mOrangeEffectFlag)
							{
								zb.EffectColor = "Orange";			
							}
							else 
							{
								zb.EffectColor = string.Empty;
							}
							break; 
						case 5: 
							if (DisplayMap.mRedEffectFlag)
							{
								zb.EffectColor = "Red";			
							}
							else 
							{
								zb.EffectColor = string.Empty;
							}
							break; 
						default:
							zb.OpenEffect = false; 
							break;
						}
						
						
						string ImgID = ToolsID2String.tran((uint)Global.mInterClient.mItemDesp2[item.mTypeID].mIconID);
						string Url = "data/i/" + ImgID + ".png";
						// When LoadData returns null no material is set here; Update_EquipIcon can
						// apply it later when it is called with this same URL.
						byte[] data2 = Global.netload.LoadData(Url, 288);
						if (data2 != null)
						{
							// This 4x4 texture is replaced at once by the result of byte2texture
							// on the next line.
							Texture2D updateTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
							updateTex = Global.byte2texture(data2);
							if (updateTex != null)
							{							
								// Each slot gets its own material built from Item_Shader, holding
								// the decoded icon.
								Material mat = new Material(Item_Shader);
								mat.mainTexture = updateTex;
								zb.EquipTex.material = mat;
								updateTex = null;
								mat = null;
								
								// Auto-selecting here fills the detail area only after the first
								// equipped slot's icon has been applied.
								if(zb.Pos == FirstEquipPos)
								{
									Equip_Click(zb);
								}
								
							}
							data2 = null;
						}
					}
				}
			}
		}
	}
	
	//洗炼回调
	public void WashResule(object msg)
	{
		// Expects an "attr" string and an "add" int; a missing key or another type throws. Each
		// known attr maps to a short label and a MaxPoint index. The bar gets 125 * add / max,
		// clamped to 125. For example, add 30 against max 120 gives 31.25, which truncates to 31.
		// An unknown attr leaves the bar unchanged and shows the raw name.
		Dictionary<object, object> msgDic = (Dictionary<object, object>)msg;
		
		string attr = (string)msgDic["attr"];
		int add = (int)msgDic["add"];
		
		switch (attr)
		{
		case "最小物理攻击":
			attr = "最小物攻";
			if (add <= MaxPoint[0])
			{
				Percent[1].width = (int)(125 * ((float)add/(float)MaxPoint[0]));
			}
			else 
			{
				Percent[1].width = 125;
			}
			break;
		case "最大物理攻击":
			attr = "最大物攻";
			if (add <= MaxPoint[1])
			{
				Percent[1].width = (int)(125 * ((float)add/(float)MaxPoint[1]));
			}
			else 
			{
				Percent[1].width = 125;
			}
			break;
		case "最小魔法攻击":
			attr = "最小魔攻";
			if (add <= MaxPoint[2])
			{
				Percent[1].width = (int)(125 * ((float)add/(float)MaxPoint[2]));
			}
			else 
			{
				Percent[1].width = 125;
			}
			break;
		case "最大魔法攻击":
			attr = "最大魔攻";
			if (add <= MaxPoint[3])
			{
				Percent[1].width = (int)(125 * ((float)add/(float)MaxPoint[3]));
			}
			else 
			{
				Percent[1].width = 125;
			}
			break;
		case "最小道术攻击":
			attr = "最小道攻";
			if (add <= MaxPoint[4])
			{
				Percent[1].width = (int)(125 * ((float)add/(float)MaxPoint[4]));
			}
			else 
			{
				Percent[1].width = 125;
			}
			break;
		case "最大道术攻击":
			attr = "最大道攻";
			if (add <= MaxPoint[5])
			{
				Percent[1].width = (int)(125 * ((float)add/(float)MaxPoint[5]));
			}
			else 
			{
				Percent[1].width = 125;
			}
			break;
		case "最小物理防御":
			attr = "最小物防";
			if (add <= MaxPoint[6])
			{
				Percent[1].width = (int)(125 * ((float)add/(float)MaxPoint[6]));
			}
			else 
			{
				Percent[1].width = 125;
			}
			break;
		case "最大物理防御":
			attr = "最大物防";
			if (add <= MaxPoint[7])
			{
				Percent[1].width = (int)(125 * ((float)add/(float)MaxPoint[7]));
			}
			else 
			{
				Percent[1].width = 125;
			}
			break;
		case "最小魔法防御":
			attr = "最小魔防";
			if (add <= MaxPoint[8])
			{
				Percent[1].width = (int)(125 * ((float)add/(float)MaxPoint[8]));
			}
			else 
			{
				Percent[1].width = 125;
			}
			break;
		case "最大魔法防御":
			attr = "最大魔防";
			if (add <= MaxPoint[9])
			{
				Percent[1].width = (int)(125 * ((float)add/(float)MaxPoint[9]));
			}
			else 
			{
				Percent[1].width = 125;
			}
			break;
		case "血量":
			attr = "最大血量";
			if (add <= MaxPoint[10])
			{
				Percent[1].width = (int)(125 * ((float)add/(float)MaxPoint[10]));
			}
			else 
			{
				Percent[1].width = 125;
			}
			break;
		} 
		
		// Row 1 switches from the gray "no attribute" look to the highlight color used for a real
		// value.
		PARAMType[1].color = Point[1].color = new Color(205f/255, 146f/255, 8f/255, 255f/255);
		
		PARAMType[1].text = attr;
		Point[1].text = add.ToString();
		
		// Mode 2 is sent for the currently selected position after the result has been displayed.
		Global.mInterClient.EquipPrayerUpgrade(SelectEquipPos, 2);
		
	}
	
	//接收最大随机属性点数
	public void RecData(string msg)
	{
		// Only the text before the first '?' is used. It is split on ':', and each part that fails
		// to parse becomes 0. For example, "10:20:30" gives MaxPoint [10, 20, 30]. The count and
		// order must match the flag indices 0 to 10 used when bars are scaled.
		string message = msg.Split('?')[0];
		
		MaxPoint.Clear();
		
		
		for (int i = 0 ; i < message.Split(':').Length ; i++) 
		{
			int tt = 0;
			
			int.TryParse (message.Split(':')[i], out tt);
			
			MaxPoint.Add(tt);
		}

		// Slots are spawned only after MaxPoint is filled, because auto-selecting the first slot
		// reads MaxPoint for its bar.
		EquipInstantiate();
		
		//加载动画
		_UIMsgReceive.JiaZai.SetActive(false);
	}
	
	public void Equip_Click(QHZhuangBei zb)
	{
		// The highlight is placed on the clicked slot's local position and shown.
		XuanZhong.gameObject.transform.localPosition = new Vector3(zb.transform.localPosition.x, zb.transform.localPosition.y, 0);
		XuanZhong.gameObject.SetActive(true);
		
		SelectedEquip = zb; 
		
		// The dark background sprite per Pos repeats the names EquipInstantiate gives each slot;
		// paired left and right positions share a case.
		switch (zb.Pos)
		{
		case -8:
			BlackEquipTex.spriteName = "toukui"; 
			break;
		case -4:
			BlackEquipTex.spriteName = "wuqi"; 
			break;
		case -14:
			BlackEquipTex.spriteName = "xianglian"; 
			break; 
		case -6:
			BlackEquipTex.spriteName = "yifu"; 
			break; 
		case -18:
			BlackEquipTex.spriteName = "yaodai"; 
			break; 
		case -13:
		case -12:
			BlackEquipTex.spriteName = "huwan"; 
			break; 
		case -11:
		case -10: 
			BlackEquipTex.spriteName = "jiezhi"; 
			break; 
		case -22: 
			BlackEquipTex.spriteName = "baoshi"; 
			break; 
		case -20: 
			BlackEquipTex.spriteName = "xiezi"; 
			break; 
		} 
		
		
		PolishAttribute(zb);
	}
	//洗炼属性
	void PolishAttribute(QHZhuangBei zb)
	{
		// An empty slot takes the else branch below and clears the whole selection.
		if(zb.Item != null)
		{
			// The quality picks the glow atlas, the sprite and the name color. Any value outside 1
			// to 5 clears the glow and uses white.
			int qua = Global.mInterClient.mItemDesp2[zb.Item.mTypeID].mQuality; 
			//装备品质
			switch (qua)
			{
			case 1:
				SelectedEquipEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				if (DisplayMap.mBlueEffectFlag)
				{
					SelectedEquipEffect.spriteName = "Blue";			
				}
				else
				{
					SelectedEquipEffect.spriteName = string.Empty;
				}
				SelectedEquipName.color = new Color(0f, 177f/255, 1f, 1f);
				break;
			case 2:
				SelectedEquipEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				if (DisplayMap.mPurpleEffectFlag)
				{
					SelectedEquipEffect.spriteName = "Purple";			
				}
				else
				{
					SelectedEquipEffect.spriteName = string.Empty;
				}
				SelectedEquipName.color = new Color(241f/255, 0f, 1f, 1f);
				break;
			case 3:
				SelectedEquipEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				if (DisplayMap.mGoldenEffectFlag)
				{
					SelectedEquipEffect.spriteName = "Yellow";			
				}
				else
				{
					SelectedEquipEffect.spriteName = string.Empty;
				}
				SelectedEquipName.color = new Color(1f, 250f/255, 0f, 1f);
				break;
			case 4:
				SelectedEquipEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				if (DisplayMap.mOrangeEffectFlag)
				{
					SelectedEquipEffect.spriteName = "Orange";			
				}
				else
				{
					SelectedEquipEffect.spriteName = string.Empty;
				}
				SelectedEquipName.color = new Color(1f, 132f/255, 0f, 1f);
				break;
			case 5:
				SelectedEquipEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				if (DisplayMap.mRedEffectFlag)
				{
					SelectedEquipEffect.spriteName = "Red";			
				}
				else
				{
					SelectedEquipEffect.spriteName = string.Empty;
				}
				SelectedEquipName.color = new Color(1f, 0f, 0f, 1f);
				break; 
			default:
				SelectedEquipEffect.spriteName = string.Empty;
				SelectedEquipEffect.atlas = null;
				SelectedEquipName.color = Color.white;
				break;
			} 
			
			InterItem i = null; 
			
			lock ( Global.mInterClient.mMainCharacter.mItems)
			{
				// The item is looked up by the slot's Pos, and its own position then becomes the
				// selection key for later server requests.
				i = (InterItem)Global.mInterClient.mMainCharacter.mItems[zb.Pos];
				
				SelectEquipPos = i.mPosition;
				
				// The texture is taken from the slot's already loaded material, so it is null if
				// the icon has not loaded yet.
				SelectedEquipTex.mainTexture = mEquip[i.mPosition].EquipTex.mainTexture;
				selectItem = i;
				
				SelectedEquipUpgrade.transform.localPosition = new Vector3(42, 41, 0f);
				
				SelectedEquipUpgrade.fontSize = zb.UpgradeCount.fontSize;
				SelectedEquipUpgrade.text = zb.UpgradeCount.text;
				SelectedEquipName.text = Global.mInterClient.mItemDesp2[i.mTypeID].mName;
				
				
				
				// A positive wash value means the item already has an attribute. The flag chooses
				// the label and the MaxPoint index, and the bar is scaled the same way as in
				// WashResule.
				if(i.mWashPrayAdd > 0)
				{
					PARAMType[0].color = Point[0].color = new Color(205f/255, 146f/255, 8f/255, 255f/255);
					Point[0].text = i.mWashPrayAdd.ToString();
					
					//填充属性类型
					switch (i.mWashPrayflags)
					{
					case 0:
						PARAMType[0].text = "最小物攻";
						if (i.mWashPrayAdd <= MaxPoint[0])
						{
							Percent[0].width = (int)(125 * ((float)i.mWashPrayAdd/(float)MaxPoint[0]));
						}
						else 
						{
							Percent[0].width = 125;
						}
						break;
					case 1:
						PARAMType[0].text = "最大物攻";
						if (i.mWashPrayAdd <= MaxPoint[1])
						{
							Percent[0].width = (int)(125 * ((float)i.mWashPrayAdd/(float)MaxPoint[1]));
						}
						else 
						{
							Percent[0].width = 125;
						}
						break;
					case 2:
						PARAMType[0].text = "最小魔攻";
						if (i.mWashPrayAdd <= MaxPoint[2])
						{
							Percent[0].width = (int)(125 * ((float)i.mWashPrayAdd/(float)MaxPoint[2]));
						}
						else 
						{
							Percent[0].width = 125;
						}
						break;
					case 3:
						PARAMType[0].text = "最大魔攻";
						if (i.mWashPrayAdd <= MaxPoint[3])
						{
							Percent[0].width = (int)(125 * ((float)i.mWashPrayAdd/(float)MaxPoint[3]));
						}
						else 
						{
							Percent[0].width = 125;
						}
						break;
					case 4:
						PARAMType[0].text = "最小道攻";
						if (i.mWashPrayAdd <= MaxPoint[4])
						{
							Percent[0].width = (int)(125 * ((float)i.mWashPrayAdd/(float)MaxPoint[4]));
						}
						else 
						{
							Percent[0].width = 125;
						}
						break;
					case 5:
						PARAMType[0].text = "最大道攻";
						if (i.mWashPrayAdd <= MaxPoint[5])
						{
							Percent[0].width = (int)(125 * ((float)i.mWashPrayAdd/(float)MaxPoint[5]));
						}
						else 
						{
							Percent[0].width = 125;
						}
						break;
					case 6:
						PARAMType[0].text = "最小物防";
						if (i.mWashPrayAdd <= MaxPoint[6])
						{
							Percent[0].width = (int)(125 * ((float)i.mWashPrayAdd/(float)MaxPoint[6]));
						}
						else 
						{
							Percent[0].width = 125;
						}
						break;
					case 7:
						PARAMType[0].text = "最大物防";
						if (i.mWashPrayAdd <= MaxPoint[7])
						{
							Percent[0].width = (int)(125 * ((float)i.mWashPrayAdd/(float)MaxPoint[7]));
						}
						else 
						{
							Percent[0].width = 125;
						}
						break;
					case 8:
						PARAMType[0].text = "最小魔防";
						if (i.mWashPrayAdd <= MaxPoint[8])
						{
							Percent[0].width = (int)(125 * ((float)i.mWashPrayAdd/(float)MaxPoint[8]));
						}
						else 
						{
							Percent[0].width = 125;
						}
						break;
					case 9:
						PARAMType[0].text = "最大魔防";
						if (i.mWashPrayAdd <= MaxPoint[9])
						{
							Percent[0].width = (int)(125 * ((float)i.mWashPrayAdd/(float)MaxPoint[9]));
						}
						else 
						{
							Percent[0].width = 125;
						}
						break;
					case 10:
						PARAMType[0].text = "最大血量";
						if (i.mWashPrayAdd <= MaxPoint[10])
						{
							Percent[0].width = (int)(125 * ((float)i.mWashPrayAdd/(float)MaxPoint[10]));
						}
						else 
						{
							Percent[0].width = 125;
						}
						break;
					}
					
					//刷新二级属性之前需显示为空
					if (!RefreshEquip)
					{
						PARAMType[1].color = Point[1].color = Color.gray;
						PARAMType[1].text = "暂无属性";
						
						
						Point[1].text = "/";
						
						Percent[1].width = 1;
					}
					
				}
				else
				{
					// With no wash value, both rows show gray "/" with minimum-width bars.
					PARAMType[0].color = Point[1].color = Color.gray;
					Point[0].color = Color.gray;
					PARAMType[1].color = Color.gray;
					PARAMType[0].text = PARAMType[1].text = "暂无属性";
					Point[0].text = Point[1].text = "/";
					
					Percent[0].width = Percent[1].width = 1;
				}
				
			}
		}
		else
		{
			// Clearing SelectedEquip and resetting SelectEquipPos to int.MaxValue makes the wash
			// and pray buttons do nothing until another equipped slot is chosen.
			SelectedEquipEffect.spriteName = string.Empty;
			SelectedEquipEffect.atlas = null;
			SelectedEquipTex.mainTexture = null;
			SelectedEquip = null;
			selectItem = null; 
			
			SelectEquipPos = int.MaxValue;
			
			SelectedEquipName.color = Point[1].color = Color.gray;
			Point[0].color = Color.gray;
			PARAMType[1].color = Color.gray;
			PARAMType[0].color = Color.gray;
			PARAMType[1].text = PARAMType[0].text = SelectedEquipName.text = "无装备";
			SelectedEquipUpgrade.text = string.Empty;
			
			Point[0].text = Point[1].text = "/";
			
			Percent[0].width = Percent[1].width = 1;
		}
	}
	
	public void Update_EquipIcon(string url)
	{
		// Called with an icon URL. For each bound slot it rebuilds that slot's URL from its item
		// definition, and only matching slots get a new material.
		foreach (int pos in mEquip.Keys)
		{
			lock ( Global.mInterClient.mItemDesp2)
			{
				string ImgID = ToolsID2String.tran((uint)Global.mInterClient.mItemDesp2[mEquip[pos].Item.mTypeID].mIconID);
				string Url = "data/i/" + ImgID + ".png";
				
				if (Url == url)
				{
					byte[] data2 = Global.netload.LoadData(Url, 288);
					if (data2 != null)
					{
						Texture2D updateTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
						updateTex = Global.byte2texture(data2);
						if (updateTex != null)
						{							
							Material mat = new Material(Item_Shader);
							mat.mainTexture = updateTex;
							
							if (mEquip.ContainsKey(pos))
							{
								mEquip[pos].EquipTex.material = mat;
							}
							updateTex = null;
							mat = null;
							
							// Re-selects the first equipped slot once its icon arrives, so the
							// detail texture is copied from the material just applied.
							if(pos == FirstEquipPos)
							{
								Equip_Click(mEquip[pos]);
							}
							
						}
						data2 = null;
					}
				}
			} 
		}
	}
	
	
	public void SelectedEquipClick()
	{
		if (SelectedEquip != null && SelectedEquip.Item != null)
		{ 
			// Opens the shared item tip for the selected item; nothing happens when no equipped
			// slot is selected.
			_UIMsgReceive.itemTipPanel.Init(SelectedEquip.Item, SelectedEquip.Item.mTypeID, string.Empty, false, true, -1); 
		}
	} 
	
	//洗炼
	public void PolishedButton()
	{
		if(SelectedEquip != null)
		{
			// Re-running the selection with RefreshEquip set refreshes row 0 while keeping row 1;
			// mode 0 is then sent for the selected position.
			RefreshEquip = true;
			Equip_Click(SelectedEquip);
			RefreshEquip = false;
			
			Global.mInterClient.EquipPrayerUpgrade (SelectEquipPos, 0);
		}
	}
	//祈灵
	public void QilingButton()
	{
		if(SelectedEquip != null)
		{
			// Same refresh as the wash button, but request mode 1 is sent.
			RefreshEquip = true;
			Equip_Click(SelectedEquip);
			RefreshEquip = false;
			
			Global.mInterClient.EquipPrayerUpgrade(SelectEquipPos, 1);
		}
	}
	
	// 音效
	public void PlaySound()
	{
		Global.OpenCloseSound();
	}

	// 帮助
	public void HelpClick()
	{
		// Each call flips the help panel between shown and hidden.
		if (HelpPanel.activeSelf)
		{
			HelpPanel.SetActive(false);
		}
		else 
		{
			HelpPanel.SetActive(true);
		}
	}
	
	// 当前面板上界面点击时, 若帮助打开则关闭之
	public void OtherClick()
	{
		if (HelpPanel.activeSelf)
		{
			HelpPanel.SetActive(false);
		}
	}
}
