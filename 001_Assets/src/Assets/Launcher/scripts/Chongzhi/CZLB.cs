/*
 * Fills one recharge-reward row from a server string and responds to its buttons. SetDate reads
 * the claim state, the required amount and a list of "idxcount" reward entries, then instantiates
 * one SevenDayItem per entry under Item; types 37 and 61 keep these fields in different '#'
 * sections. Item descriptions come from the shared Global.mInterClient.mItemDesp2 dictionary under
 * a lock. Missing descriptions are requested and then polled every 0.5 s through UpdataInterDef
 * and RefreshItemDef. Items whose description is found go into Items so Update_Icon can apply
 * icons that arrive later, and ItemMat lets items with the same icon share one material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using System;

public class CZLB : MonoBehaviour
{
	public UILabel TopTip1;
	public UILabel Need;
	public UILabel TopTip2;
	public UILabel ButtonNum;
	public Transform Item;
	/// <summary>
	/// Event name that LingQing sends for type 61; type 37 sends the fixed name "jfdh" instead.
	/// </summary>
	public string BTEvent = string.Empty;
	/// <summary>
	/// Payload passed with both kinds of claim request.
	/// </summary>
	public string BTMsg;
	public GameObject ItemPrefab;
	public GameObject YLQ;
	public GameObject ButtonNumObj;
	public Shader Item_Shader;
	public UISprite LQButton;
	public UISprite SelectedEffect;
	public UIMsgReceive _UIMsgReceive;
	/// <summary>
	/// Only type 37 uses this rate: the raw requirement is divided by it before display, e.g. 6000
	/// with a rate of 10 shows 600 (integer division).
	/// </summary>
	public int DuiHuanLv = 0;	//兑换比率

	/// <summary>
	/// Frame index 1 to 4 of the selection animation; Update turns it into the sprite names "0001"
	/// to "0004".
	/// </summary>
	private int SelectedState = 1;
	/// <summary>
	/// Row type stored by SetDate; LingQing uses it to choose which request to send.
	/// </summary>
	private int mType;
	private float mTime = 0;

	/// <summary>
	/// Only items whose description was found, each with Pos set to its item id; Update_Icon visits
	/// only these.
	/// </summary>
	private List<SevenDayItem> Items = new List<SevenDayItem>();
	/// <summary>
	/// Materials keyed by icon name. Entries are added but never removed here, so each icon gets at
	/// most one material per row.
	/// </summary>
	private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
	
	private void Awake()
	{
		// The selection frame stays hidden until Item_Click places it over an item.
		SelectedEffect.gameObject.SetActive(false);
	}
		
	private void Update()
	{
		// The animation only runs after SetDate has assigned an atlas.
		if (SelectedEffect.atlas != null)
		{
			// Dividing by timeScale converts the scaled frame time back to real time, so slow
			// motion does not stretch the SelectedEffectTime period.
			mTime += Time.deltaTime / Time.timeScale;
			if (mTime >= _UIMsgReceive.SelectedEffectTime)
			{
				mTime = 0;
				SelectedState++;
				if (SelectedState > 4)
				{
					SelectedState = 1;
				}
				
				SelectedEffect.spriteName = "000" + SelectedState.ToString();
			}
		}
	}

	/// <summary>
	/// 设置显示数据
	/// </summary>
	/// <param name="msg">数据</param>
	/// <param name="type">类型</param>
	public void SetDate(string msg, int type)
	{
		mType = type;
		SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;	//领取扮演进度
		// For type 37 the status is the first '_' field of the first '#' section: "O" shows the
		// claimed mark, "E" selects the lingqu_a sprite and any other value selects lingqu_b.
		if (type == 37)		//累计
		{
			if (msg.Split('#')[0].Split('_')[0] == "O")
			{
				YLQ.SetActive(true);			//设置已领取标志
			}
			else
			{
				if (msg.Split('#')[0].Split('_')[0] == "E")
				{
					LQButton.spriteName = "lingqu_a";
				}
				else
				{
					LQButton.spriteName = "lingqu_b";
				}
				
				LQButton.gameObject.SetActive(true);//设置领取按钮状态
			}
		}
		else if (type == 61)//单笔
		{
			// For type 61 the status is the fourth field of the second section. An optional fifth
			// field is a count: a positive count is shown on the button, and zero or an unparsable
			// value hides it. Without a fifth field ButtonNumObj is left as it was.
			if (msg.Split('#')[1].Split('_')[3] == "O")
			{
				YLQ.SetActive(true);
			}
			else
			{
				if (msg.Split('#')[1].Split('_')[3] == "E")
				{
					LQButton.spriteName = "lingqu_a";
					if (msg.Split('#')[1].Split('_').Length > 4)
					{
						int num = 0;
						int.TryParse(msg.Split('#')[1].Split('_')[4], out num);
						if (num > 0)				//设置领取上限
						{
							ButtonNum.text = num.ToString();
							ButtonNumObj.SetActive(true);
						}
						else
						{
							ButtonNumObj.SetActive(false);
						}
					}
				}
				else
				{
					LQButton.spriteName = "lingqu_b";
				}
				
				LQButton.gameObject.SetActive(true);
			}
		}
	
		string[] Targetdata = null;						//展示的物品数据	
		Need.bitmapFont = Global.RankFont;				//设置分数字体
		int NeedCoin = -1;
		// Layouts as read here: type 37 is "status_need#idxcount_idxcount_...", type 61 is
		// "idxcount_...#need_…_…_status[_count]".
		if (type == 37)									//累计充值
		{
			TopTip1.text = "[b59a52]累计充值满[-]";
			int.TryParse(msg.Split('#')[0].Split('_')[1],out NeedCoin);
			Need.text = (NeedCoin / DuiHuanLv).ToString();
			Targetdata = msg.Split('#')[1].Split('_');	//读取数据
		}
		else if (type == 61)//单笔充值
		{
			TopTip1.text = "[b59a52]单笔充值[-]";
			int.TryParse(msg.Split('#')[1].Split('_')[0], out NeedCoin);
			Need.text = NeedCoin.ToString();
			if (!msg.Split('#')[0].Contains("_"))//新加部分元宝，兼容起见
			{
				msg.Split('#')[0] += "_";
			}
			Targetdata = msg.Split('#')[0].Split('_');//读取数据
		}
		TopTip2.text = "[b59a52]元即可领取:[-]";		
		// TopTip2 sits 4 units past the right edge of Need, so it must be positioned after
		// Need.text has set the label's size.
		TopTip2.transform.localPosition = new Vector3(Need.transform.localPosition.x + Need.localSize.x + 4, 165, 0);
		
		float scale;
		float ItemScale = 125f;
		int RangeC = 5;
		// Rows longer than five items are shrunk to the width of five. For example, 7 entries give
		// (4*125+96)/(6*125+96) = 596/846 ≈ 0.70.
		if (Targetdata.Length > RangeC)
		{
			scale = ((RangeC - 1) * ItemScale + 96) / ((Targetdata.Length - 1) * ItemScale + 96);
		}
		else
		{
			scale = 1.0f;
		}
		

		for (int i = 0; i < Targetdata.Length; i++)	//展示
		{
			// A trailing '_' leaves an empty last entry, and the loop stops at the first empty
			// one.
			if (string.IsNullOrEmpty(Targetdata[i]))
			{
				break;
			}

			var Itemarticle = (GameObject)Instantiate(ItemPrefab);
			Itemarticle.transform.parent = Item.transform;
			Itemarticle.transform.localScale = new Vector3(scale * 1f, scale * 1f, 1f);
			// Spacing is multiplied by the same scale as the items, so the row keeps its overall
			// width.
			Itemarticle.transform.localPosition = new Vector3(ItemScale * i * scale, 0, 0);
			SevenDayItem mitem = Itemarticle.GetComponent<SevenDayItem>();
			mitem.init(gameObject);

			int Ingot = 0;
			int Bind = 0;
			int Num = 0;
			// Each entry is "idxcount"; a missing or bad count shows as 0.
			int.TryParse(Targetdata[i].Split('x')[1], out Num);
			// Counts above 99999999 show as "E" plus "W", and counts above 9999 show as "W". Any
			// remainder below 10000 is dropped: 250030000 gives "2E5003W" and 45000 gives "4W".
			if (Num > 99999999)
			{
				Ingot = Num / 100000000;
				Num -= Ingot * 100000000;
				Bind = Num / 10000;
				mitem.Num.text = Ingot + "E" + Bind + "W";
			}
			else if (Num > 9999)
			{
				Bind = Num/10000;
				mitem.Num.text = Bind + "W";
			}
			else
			{
				mitem.Num.text = Num.ToString();
			}
					
			bool isFind = false;						//计算是否需要更新物品图标
			// The description dictionary is shared with the network client, so every lookup here
			// runs under its lock.
			lock (Global.mInterClient.mItemDesp2)
			{
				int mId = -1;
				int.TryParse(Targetdata[i].Split('x')[0], out mId);
				// The GameObject is named after the parsed id, or -1 if the id is not a number.
				Itemarticle.name = mId.ToString();
				if (Global.mInterClient.mItemDesp2.ContainsKey(mId))
				{
					isFind = true;
					mitem.Pos = mId;
					Items.Add(mitem);
								
					Texture2D ItemTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
					byte[] picdata;
					string SetImage = ToolsID2String.tran(Global.mInterClient.mItemDesp2[mId].mIconID);
					mitem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
					mitem.OpenEffect = true;
					mitem.StartLoading = true;

					// Qualities 1 to 5 choose an effect colour only when the matching DisplayMap
					// flag is on (empty string otherwise). Any other quality turns the effect off.
					switch (Global.mInterClient.mItemDesp2[mId].mQuality)	//设置品阶
					{
						case 1://蓝色
						{
							if (DisplayMap.mBlueEffectFlag == true)
							{
								mitem.EffectColor = "Blue";
							}
							else
							{
								mitem.EffectColor = string.Empty;
							}
						}
						break;
						case 2://紫色
						{
							if (DisplayMap.mPurpleEffectFlag == true)
							{
								mitem.EffectColor = "Purple";
							}
							else
							{
								mitem.EffectColor = string.Empty;
							}
						}
						break;	
						case 3://金色
						{
							if (DisplayMap.mGoldenEffectFlag == true)
							{
								mitem.EffectColor = "Yellow";
							}
							else
							{
								mitem.EffectColor = string.Empty;
							}
						}
						break;
						case 4://橙色
						{
							if (DisplayMap.mOrangeEffectFlag == true)
							{
								mitem.EffectColor = "Orange";
							}
							else
							{
								mitem.EffectColor = string.Empty;
							}
						}
						break;
						case 5://红色
						{
							if (DisplayMap.mRedEffectFlag == true)
							{
								mitem.EffectColor = "Red";
							}
							else
							{
								mitem.EffectColor = string.Empty;
							}
						}
						break;
						default:
						{
							mitem.OpenEffect = false;
						}
						break;
					}
							
					string url = "data/i/" + SetImage + ".png";
					// If no bytes come back, nothing is applied here; Update_Icon can apply the
					// icon later when it is called with this same path.
					picdata = Global.netload.LoadData(url, 1056);
							
					if (picdata != null)//加载图片
					{
						ItemTex = Global.byte2texture(picdata);
						if (ItemTex != null)
						{
							// Items that share an icon name reuse the first material built for it.
							if (ItemMat.ContainsKey(SetImage))
							{
								mitem.ItemTex.material = ItemMat[SetImage] as Material;
							}
							else
							{
								Material itemMat = new Material(Item_Shader);
								itemMat.mainTexture = ItemTex;
								mitem.ItemTex.material = itemMat;
								ItemMat[SetImage] = itemMat;
							}
							ItemTex = null;
						}
						picdata = null;
					}
				}
						
				// For an unknown id, the description is requested and polled for. The item joins
				// Items only once RefreshItemDef finds it.
				if (!isFind)	//发送数据索求要显示的内容
				{
					Global.mInterClient.GetItemDesp(mId, string.Empty);
					var param = new Dictionary<string, object>();
					param.Add("typeid", mId);
					param.Add("mItem", mitem);
					StartCoroutine("UpdataInterDef", param);
				}
			}
		}
	}

	/// <summary>
	/// 领取按钮点击
	/// </summary>
	private void LingQing()
	{
		Global.OpenCloseSound();
		if (mType == 37)								//累计充值领取
		{
			// Type 37 always sends "jfdh"; type 61 sends BTEvent. Any other type sends nothing
			// after the sound.
			Global.mInterClient.IconTalk("jfdh", string.Empty, BTMsg);
		}
		else if (mType == 61)							//单笔充值领取
		{
			Global.mInterClient.IconTalk(BTEvent, string.Empty, BTMsg);
		}
	}

	/// <summary>
	/// 物品点击
	/// </summary>
	/// <param name="obj"></param>
	private void Item_Click(GameObject obj)
	{
		SevenDayItem LigIcon = obj.GetComponent<SevenDayItem>();
		// Opens the tip for the clicked item's id and hands it the selection frame.
		_UIMsgReceive.itemTipPanel.Init(null, LigIcon.Pos, string.Empty, true, true, -1);
		_UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
		SelectedEffect.gameObject.transform.parent = obj.transform.parent;
		SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
		// The frame is moved under the item's parent at the item's scale, 48 units times that
		// scale to its right; for example, at scale 0.7 it sits 33.6 units right of the item.
		SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x + 48 * obj.transform.localScale.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
		SelectedEffect.gameObject.SetActive(true);
	}

	/// <summary>
	/// 更新图标
	/// </summary>
	/// <param name="url"></param>
	public void Update_Icon(string url)
	{
		// For every listed item whose icon maps to url, the image is reloaded and applied, reusing
		// the cached material for that icon name.
		byte[] picdata;
		Texture2D ItemTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
		for (int i = 0; i < Items.Count; i++)
		{
			if (Items[i] == null) continue;
			lock (Global.mInterClient.mItemDesp2)
			{
				InterItemDef Itemdef = Global.mInterClient.mItemDesp2[Items[i].Pos];
				string itemname = ToolsID2String.tran(Itemdef.mIconID);
				
				string reurl = "data/i/" + itemname + ".png";
				if (url == reurl)
				{
					picdata = Global.netload.LoadData(reurl, 1056);
					if (picdata != null)
					{
						ItemTex = Global.byte2texture(picdata);
						if (ItemTex != null)
						{
							if (ItemMat.ContainsKey(itemname))
							{
								Items[i].ItemTex.material = ItemMat[itemname] as Material;
							}
							else
							{
								Material itemMat = new Material(Item_Shader);
								itemMat.mainTexture = ItemTex;
								Items[i].ItemTex.material = itemMat;
								ItemMat[itemname] = itemMat;
							}
							ItemTex = null;
						}
						picdata = null;
					}
				}
			}
		}
	}

	private IEnumerator UpdataInterDef(object param)
	{
		// Waits half a second so the description request can be answered, then checks once.
		yield return new WaitForSeconds(0.5f);
		RefreshItemDef(param);
	}
	
	/// <summary>
	/// Repeats the found branch of SetDate for one item. If the id is still missing it schedules
	/// itself again, so polling continues every 0.5 s until the id appears.
	/// </summary>
	private void RefreshItemDef(object tmp)
	{
		var param = (Dictionary<string, object>)tmp;
		int _mId = (int)param["typeid"];
		var _mItem = (SevenDayItem)param["mItem"];
		
		bool isFind = false;
		lock (Global.mInterClient.mItemDesp2)
		{
			if (Global.mInterClient.mItemDesp2.ContainsKey(_mId))
			{
				isFind = true;
				_mItem.Pos = _mId;
				Items.Add(_mItem);
				
				Texture2D ItemTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
				byte[] picdata;
				string SetImage = ToolsID2String.tran(Global.mInterClient.mItemDesp2[_mId].mIconID);
				_mItem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				_mItem.OpenEffect = true;
				_mItem.StartLoading = true;
				
				switch (Global.mInterClient.mItemDesp2[_mId].mQuality)
				{
					case 1://蓝色
					{
						if (DisplayMap.mBlueEffectFlag == true)
						{
							_mItem.EffectColor = "Blue";
						}
						else
						{
							_mItem.EffectColor = string.Empty;
						}
					}
						break;
					case 2://紫色
					{
						if (DisplayMap.mPurpleEffectFlag == true)
						{
							_mItem.EffectColor = "Purple";
						}
						else
						{
							_mItem.EffectColor = string.Empty;
						}
					}
						break;	
					case 3://金色
					{
						if (DisplayMap.mGoldenEffectFlag == true)
						{
							_mItem.EffectColor = "Yellow";
						}
						else
						{
							_mItem.EffectColor = string.Empty;
						}
					}
						break;
					case 4://橙色
					{
						if (DisplayMap.mOrangeEffectFlag == true)
						{
							_mItem.EffectColor = "Orange";
						}
						else
						{
							_mItem.EffectColor = string.Empty;
						}
					}
						break;
					case 5://红色
					{
						if (DisplayMap.mRedEffectFlag == true)
						{
							_mItem.EffectColor = "Red";
						}
						else
						{
							_mItem.EffectColor = string.Empty;
						}
					}
						break;
					default:
					{
						_mItem.OpenEffect = false;
					}
						break;
				}
				
				string url = "data/i/" + SetImage + ".png";
				picdata = Global.netload.LoadData(url, 1056);
				
				if (picdata != null)
				{
					ItemTex = Global.byte2texture(picdata);
					if (ItemTex != null)
					{
						if (ItemMat.ContainsKey(SetImage))
						{
							_mItem.ItemTex.material = ItemMat[SetImage] as Material;
						}
						else
						{
							Material itemMat = new Material(Item_Shader);
							itemMat.mainTexture = ItemTex;
							_mItem.ItemTex.material = itemMat;
							ItemMat[SetImage] = itemMat;
						}
						ItemTex = null;
					}
					picdata = null;
				}
			}
			
			if (!isFind)
			{
				param = new Dictionary<string, object>();
				param.Add("typeid", _mId);
				param.Add("mItem", _mItem);
				StartCoroutine("UpdataInterDef", param);
			}
		}
	}
}
