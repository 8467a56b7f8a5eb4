/*
 * Shows a grid of treasure items for the main character's job and gender, split into an equipment
 * tab (1) and a gem tab (2). The data is a "version#type:ids;type:ids;" string from one of three
 * sources: the bundled file read by GetLocalVersion, the cached server copy read by
 * GetCacheVersion, or a server reply handled by GetNetData, which also writes the cache.
 * GetVersion picks the source by comparing versions, and CreatItem rebuilds the grid for the
 * current tab from the chosen string. Items whose description is not yet in mItemDesp2 are
 * requested and polled every 0.5 s, and Update_Icon applies icons that arrive later.
 */
using UnityEngine;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;
using InterMsg;

public class TreasureItem : MonoBehaviour
{
	public Transform ItemTran;				//物品cube父集
	public GameObject ItemPrefab;			//物品模型预设
	public UIScrollBar mScroll;				//进度条
	public UISprite SelectedEffect;			//选中效果
	public UISprite EquipButtonBG;			//装备按钮背景
	public UISprite GemButtonBG;			//宝石按钮背景
	public Shader Item_Shader;
	public UIMsgReceive _UIMsgReceive;

	/// <summary>
	/// Writable cache file that holds the last server reply as "version#data".
	/// </summary>
	private string LocalSavePath;			//保存到本地的路径
	/// <summary>
	/// Bundled file, read through WWW in GetLocalVersion.
	/// </summary>
	private string LocalFilePath;			//本地文件路径
	private string CacheData;				//服务端的缓存版本及数据
	private string LocalData;				//本地的版本及数据
	private string SerData;					//服务器的版本和数据
	/// <summary>
	/// Data string of the source currently shown; tab switches rebuild the grid from it.
	/// </summary>
	private string UsedString = string.Empty;//使用的数据数据
	private float mTime = 0f;				//特效时间
	private int SelectedState = 1;			//进度条状态
	/// <summary>
	/// Stays 0 until data is first shown; CreatItem shows only the section whose leading number
	/// equals this value.
	/// </summary>
	private int TreasureType = 0;			//按钮状状态 1:装备 2：宝石
	private int mCacheVersion = 0;			//缓存版本
	/// <summary>
	/// Stays 0 until GetLocalVersion has finished reading the bundled file.
	/// </summary>
	private int mLocalVersion = 0;			//本地文件的版本
	/// <summary>
	/// Cleared together with the grid in ClearItem, so materials are only reused within one tab
	/// build.
	/// </summary>
	private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();	//物品图片
	private List<SevenDayItem> Items = new List<SevenDayItem>();//已显示的物品
	
	private void Start()
	{
		mScroll.barSize = 0.1331f;					//调整滑动条大小
		mScroll.Velvovan_IsChange = true;				//是否自适应
		mScroll.foregroundWidget.transform.localScale = Vector3.one;	//调整滚动条大小
		// The paths must be set before GetVersion checks the cache file.
		GetFilePath();								//获取本地文件路径
	}
	
	private void Update()
	{
		if (SelectedEffect.atlas != null)			//换装备扮演的进度条
		{
			// Same real-time cycling as the selection frame elsewhere: sprites "0001" to "0004".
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
	/// 获取奇宝的版本
	/// </summary>
	/// <param name="msg">当前版本号</param>
	public void GetVersion(string msg)
	{
		// Only the part before '?' is parsed as the server version, so "12?abc" gives 12.
		msg = msg.Split('?')[0];				//兼容旧版本
		int NowVersion = 0;
		int.TryParse(msg,out NowVersion);

		// The bundled data is used when its version is at least the server's. Otherwise the cache
		// is used if it exists and is new enough; failing that, data 102 is requested from the
		// server. Because mLocalVersion is 0 until GetLocalVersion completes, an early call skips
		// the bundled file.
		if (mLocalVersion >= NowVersion)		//判断装载本地资源还是缓存资源
		{
			UsedString = LocalData;
			TreasureType = 1;
			CreatItem(LocalData);
		}
		else
		{
			if (File.Exists(LocalSavePath))
			{
				GetCacheVersion();

				if (mCacheVersion >= NowVersion)
				{
					UsedString = CacheData;
					TreasureType = 1;
					CreatItem(CacheData);
				}
				else
				{
					Global.mInterClient.IconTalk("TreasureDig", string.Empty, "102");	//获取新数据
				}
			}
			else
			{
				Global.mInterClient.IconTalk("TreasureDig", string.Empty, "102");		//获取新数据
			}
		}
	}

	/// <summary>
	/// 对接收到的网络数据进行处理
	/// </summary>
	/// <param name="msg"></param>
	public void GetNetData(string msg)
	{
		msg = msg.Split('?')[0];				//兼容旧版本
		// The part after '#' is the item data. The full "version#data" string is saved so
		// GetCacheVersion can read the version back.
		SerData = msg.Split('#')[1];			//获取网络数据
		UsedString = SerData;
		TreasureType = 1;
		CreatItem(SerData);
		Global.WriteBytes(LocalSavePath,UTF8Encoding.UTF8.GetBytes(msg));	//保存数据
	}

	/// <summary>
	/// 生成物品
	/// </summary>
	/// <param name="msg">生成物品依据的数据源</param>
	private void CreatItem(string msg)
	{
		SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;	//换装备扮演进度条图集
		string NowData = string.Empty;							//需要取得的物品数据
		// The data needs at least three ';' parts: for example, "1:11_12;2:21;" splits into
		// "1:11_12", "2:21" and "", while a string with fewer parts shows nothing.
		string[] m_ItemData = msg.Split(';');					//分能装备和偏召

		if (m_ItemData.Length > 2)
		{									
			foreach (string item in m_ItemData)					//将需要过去的装备保存下来
			{
				if (!string.IsNullOrEmpty(item))
				{
					int m_itme = 0;
					int.TryParse(item.Split(':')[0],out m_itme);
					if (m_itme == TreasureType)
					{
						NowData = item.Split(':')[1];
						break;
					}
				}
			}
		}

		if (string.IsNullOrEmpty(NowData))
		{
			return;
		}

		// The grid is cleared only after valid data for the tab is found, so a missing section
		// leaves the previous grid in place.
		ChangeTopButton();				//换选项卡
		ClearItem();				
		string[] m_itemId = NowData.Split('_');
		for (int i = 0; i < m_itemId.Length; i++)
		{
			if (string.IsNullOrEmpty(m_itemId[i]))
			{
				break;
			}
					
			var Itemarticle = (GameObject)Instantiate(ItemPrefab);
			Itemarticle.transform.parent = ItemTran;			//计算Cube排列数据
			Itemarticle.transform.localScale = Vector3.one;
			// Eight per row, 120 apart and 150 between rows. For example, index 9 lands at x =
			// 1*120-420 = -300 and y = 178-150 = 28.
			Itemarticle.transform.localPosition = new Vector3(((float)i % 8) * 120 - 420, 178 - ((i / 8) * 150), 0);
			Itemarticle.GetComponent<AudioSource>().enabled = false;
			SevenDayItem mitem = Itemarticle.GetComponent<SevenDayItem>();
			mitem.init(gameObject);
			// Names are "index_id", so repeated ids still get distinct names.
			Itemarticle.name = i.ToString() + "_" + m_itemId[i];		//取得物品DefID
			mitem.Num.text = string.Empty;

			bool isFind = false;
			lock (Global.mInterClient.mItemDesp2)
			{
				int mId = -1;
				int.TryParse(m_itemId[i],out mId);
				if (Global.mInterClient.mItemDesp2.ContainsKey(mId))
				{
					isFind = true;
					mitem.Pos = mId;			//装载所有需要刷新的图标
					Items.Add(mitem);
								
					Texture2D ItemTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
					byte[] picdata;
					string SetImage = ToolsID2String.tran(Global.mInterClient.mItemDesp2[mId].mIconID);//取得图片
					mitem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
					mitem.OpenEffect = true;
					mitem.StartLoading = true;

					switch (Global.mInterClient.mItemDesp2[mId].mQuality)			//取得品阶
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
					picdata = Global.netload.LoadData(url, 1060);

					if (picdata != null)		//加载图片
					{
						ItemTex = Global.byte2texture(picdata);
						if (ItemTex != null)
						{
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
				
				// For an unknown id, the description is requested and then polled for; the item is
				// added to Items only once it is found.
				if (!isFind)				//发送数据索求要显示的内容
				{
					Global.mInterClient.GetItemDesp(mId, string.Empty);
					var param = new Dictionary<string, object>();
					param.Add("typeid", mId);
					param.Add("mItem", mitem);
					StartCoroutine("UpdataInterDef", param);
				}
			}
		}

		// Scrolls back to the top after each rebuild.
		ResetDrag();
	}

	private void ClearItem()		//清空物品
	{
		// Stopping by name works because the pending retries were started with the string
		// overload.
		StopCoroutine("UpdataInterDef");
		ItemMat.Clear();
		Items.Clear();
		foreach (Transform child in ItemTran)
		{
			// Every child except the one named "0_Selected" is destroyed.
			if (child.name != "0_Selected")
			{
				Destroy(child.gameObject);
			}
		}
	}

	/// <summary>
	/// 获取服务器的缓存版本
	/// </summary>
	private void GetCacheVersion()
	{
		// Reads "version#data" from the cache file: the version goes to mCacheVersion and the rest
		// to CacheData.
		var content = Global.ReadBytes(LocalSavePath);
		string msg = System.Text.Encoding.UTF8.GetString(content, 0, content.Length);
		int.TryParse(msg.Split('#')[0], out mCacheVersion);
		CacheData = msg.Split('#')[1];
	}

	private const string LocalPath = "data/bonus/";

	/// <summary>
	/// 根据职业性别获取本地文件的路径
	/// </summary>
	private void GetFilePath()
	{
		// Jobs 100, 101 and 102 with gender 200 or 201 select the file "job_gender.txt" in both
		// locations. Any other combination leaves both paths unset.
		switch (Global.mInterClient.mMainCharacter.mJob)
		{
			case 100:
			{
				switch (Global.mInterClient.mMainCharacter.mGender)
				{
					case 200:	//武男				
					{
						LocalSavePath = Global.APP_Path + "/cache/" + LocalPath + "100_200.txt";
						LocalFilePath = Global.ASSERT_PATH + "bonus/100_200.txt";								
					}
					break;
					case 201:	//武女		
					{
						LocalSavePath = Global.APP_Path + "/cache/" + LocalPath + "100_201.txt";
						LocalFilePath = Global.ASSERT_PATH + "bonus/100_201.txt";
					}
					break;
				}
			}
			break;
			case 101:
			{
				switch (Global.mInterClient.mMainCharacter.mGender)
				{
					case 200:	//刺男				
					{
						LocalSavePath = Global.APP_Path + "/cache/" + LocalPath + "101_200.txt";
						LocalFilePath = Global.ASSERT_PATH + "bonus/101_200.txt";
					}
					break;
					case 201:	//刺女		
					{
						LocalSavePath = Global.APP_Path + "/cache/" + LocalPath + "101_201.txt";
						LocalFilePath = Global.ASSERT_PATH + "bonus/101_201.txt";
					}
					break;
				}
			}	
			break;
			case 102:
			{
				switch (Global.mInterClient.mMainCharacter.mGender)
				{
					case 200:	//枪男				
					{
						LocalSavePath = Global.APP_Path + "/cache/" + LocalPath + "102_200.txt";
						LocalFilePath = Global.ASSERT_PATH + "bonus/102_200.txt";
					}
					break;
					case 201:	//枪女		
					{
						LocalSavePath = Global.APP_Path + "/cache/" + LocalPath + "102_201.txt";
						LocalFilePath = Global.ASSERT_PATH + "bonus/102_201.txt";
					}
					break;
				}
			}
			break;
		}

		StopCoroutine("GetLocalVersion");
		StartCoroutine(GetLocalVersion());
	}
	/// <summary>
	/// 获取本地资源的版本号
	/// </summary>
	private IEnumerator GetLocalVersion()
	{
		// On a load error the message is only logged, and mLocalVersion and LocalData keep their
		// earlier values.
		var getData = new WWW(LocalFilePath);
		yield return getData;
		if (getData.error != null)
		{
			Debug.Log(getData.error);
		}
		else
		{
			string msg = System.Text.Encoding.UTF8.GetString(getData.bytes, 0, getData.bytes.Length);
			int.TryParse(msg.Split('#')[0], out mLocalVersion);
			LocalData = System.Text.Encoding.UTF8.GetString(getData.bytes, 0, getData.bytes.Length).Split('#')[1];
		}
	}

	/// <summary>
	/// 装备
	/// </summary>
	public void Equip_Click()
	{
		// Clicking the tab that is already shown does nothing; otherwise the grid is rebuilt from
		// the same source string.
		if (TreasureType == 1) return;
		TreasureType = 1;
		CreatItem(UsedString);
	}

	/// <summary>
	/// 宝石
	/// </summary>
	public void Gem_Click()
	{
		if (TreasureType == 2) return;
		TreasureType = 2;
		CreatItem(UsedString);
	}

	/// <summary>
	/// 物品点击事件
	/// </summary>
	/// <param name="obj">点击Cube</param>
	private void Item_Click(GameObject obj)
	{
		SevenDayItem LigIcon = obj.GetComponent<SevenDayItem>();
		_UIMsgReceive.itemTipPanel.Init(null, LigIcon.Pos, string.Empty, true, true, -1);
		_UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;	//换装备扮演使用的进度条作为替换进度条
		SelectedEffect.gameObject.transform.parent = obj.transform.parent;
		SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);//计算进度条大小
		SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);//计算进度条位置
		SelectedEffect.gameObject.SetActive(true);
	}

	/// <summary>
	/// 换标签
	/// </summary>
	private void ChangeTopButton()
	{
		// Values other than 1 or 2 leave both tab sprites unchanged.
		switch (TreasureType)
		{
			case 1: EquipButtonBG.spriteName = "biapqian_a"; GemButtonBG.spriteName = "biapqian_b";	break;
			case 2: EquipButtonBG.spriteName = "biapqian_b"; GemButtonBG.spriteName = "biapqian_a";	break;
		}
		
		EquipButtonBG.MakePixelPerfect();
		GemButtonBG.MakePixelPerfect();
	}

	/// <summary>
	/// 切换标签后重置界面大小
	/// </summary>
	private void ResetDrag()
	{
		var ScrollView = ItemTran.GetComponent<UIPanel>();
		// The -24 panel position and +24 clip offset are paired so the visible region returns to
		// the start, and mScroll.value 0 moves the bar to match.
		ItemTran.localPosition = new Vector3(0, -24,0);
		ScrollView.clipOffset = new Vector2(0, 24);
		ScrollView.baseClipRegion = new Vector4(0,-60,1020,526);
		mScroll.value = 0;
	}

	/// <summary>
	/// 按钮音效
	/// </summary>
	public void ButtonSound()
	{
		Global.OpenCloseSound();
	}
 	
	/// <summary>
	/// 更新面板上物品图标
	/// </summary>
	public void Update_Icon(string url)
	{
		// Walks Items backwards under a single lock. Items only contains ids that were found in
		// the dictionary, and each one whose icon path equals url gets the image.
		byte[] picdata;
		Texture2D ItemTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
		lock (Global.mInterClient.mItemDesp2)
		{
			for (int i = Items.Count - 1; i >= 0; i--)
			{
				InterItemDef Itemdef = Global.mInterClient.mItemDesp2[Items[i].Pos];
				string itemname = ToolsID2String.tran(Itemdef.mIconID);

				string reurl = "data/i/" + itemname + ".png";
				if (url == reurl)
				{
					picdata = Global.netload.LoadData(reurl, 1060);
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
		// Gives the description request half a second, then checks once.
		yield return new WaitForSeconds(0.5f);
		RefreshItemDef(param);
	}

	/// <summary>
	/// Repeats the found branch of CreatItem for one item. If the id is still missing it schedules
	/// itself again every 0.5 s until ClearItem stops it or the id appears.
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
				picdata = Global.netload.LoadData(url, 1060);
					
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
