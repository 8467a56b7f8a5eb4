using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class TesewanfaPanel : MonoBehaviour
{
	public UISprite Title;
	public List<UISprite> mBgList;
	public UITexture mHdImg;
	public UILabel mTimeLab;
	public UILabel mTimeStateLab;
	public UILabel mHdDescribeLab;
	public GameObject mSelectBg;
	public TesewanfaItem mTesewanfaItemPref;		//特色玩法单元格预制件
	public UIPanel mTesewanfaItemListPanel;
	public GameObject mGotoActivityButton;

	public RewardItem mRewardPref;
	public Transform mRewardListPanel;
	private UIMsgReceive _uiMsgRec;
	
	public UIScrollView mUIDragPanel;
	public GameObject mScrollPanel;

	private XmlDataParse _Xml;

	public UISprite TitleText;			// 今日活动、BOSS说明
	public UILabel RewardLab;			// 额外奖励、BOSS掉落

	public int mFromID;
	
	public int mState = -1;            //-1:未知 0:日常活动 1:副本系统 2:精英BOSS 3:世界BOSS 4:每日任务
	
	private string mLinkText = string.Empty;
	private string mRewardIconStr = string.Empty;
	private GameObject mSelectedSender;		//初始选中
	
	private List<TesewanfaItem> mTesewanfaItemList = new List<TesewanfaItem>();//选项卡列表
	/// <summary>
	/// 掉落奖励
	/// </summary>
	public List<GameObject> BossDrop;

	public GameObject BossDropParent;

	public UIGrid BossDropGrid;

	private int Itemindedx = 0;

	public void OpenPanel(int teseorboss,int tesetype=-1)//-1为默认值，非法值。0代表日常活动，1代表副本系统，2代表每日任务
	{
		switch(teseorboss)
		{
		case 0:
			switch(tesetype)
			{
			case 0://日常活动
				Title.gameObject.SetActive(false);
				mBgList[0].transform.parent.gameObject.SetActive(false);
				mBgList[1].transform.parent.gameObject.SetActive(false);
				mBgList[2].transform.parent.gameObject.SetActive(false);
				mBgList[3].transform.parent.gameObject.SetActive(false);
				mBgList[4].transform.parent.gameObject.SetActive(false);
				Click_RCHD();
				break;
			case 1://副本系统
				Title.spriteName = "woyaobianqiangtittle";
				mBgList[0].transform.parent.gameObject.SetActive(false);
				mBgList[1].transform.parent.gameObject.SetActive(true);
				mBgList[2].transform.parent.gameObject.SetActive(false);
				mBgList[3].transform.parent.gameObject.SetActive(false);
				mBgList[4].transform.parent.gameObject.SetActive(false);
				Click_FBSystem();
				break;
			case 2://每日任务
				Title.gameObject.SetActive(false);
				mBgList[0].transform.parent.gameObject.SetActive(false);
				mBgList[1].transform.parent.gameObject.SetActive(false);
				mBgList[2].transform.parent.gameObject.SetActive(false);
				mBgList[3].transform.parent.gameObject.SetActive(false);
				mBgList[4].transform.parent.gameObject.SetActive(false);
				Click_NewFBSystem();
				break;
			}
			Title.transform.localPosition = new Vector3(0,317,0);
			BossDrop[0].SetActive(true);
			BossDrop[1].SetActive(true);
			BossDrop[2].SetActive(true);
			BossDrop[3].SetActive(true);
			BossDrop[4].SetActive(true);
			BossDrop[5].SetActive(true);
			BossDrop[6].SetActive(true);
			break;
		case 1:
			Title.spriteName = "bossdiaoluo";
			Title.transform.localPosition = new Vector3(0,321,0);
			mBgList[0].transform.parent.gameObject.SetActive(false);
			mBgList[1].transform.parent.gameObject.SetActive(false);
			mBgList[2].transform.parent.gameObject.SetActive(true);
			mBgList[3].transform.parent.gameObject.SetActive(true);
			BossDrop[0].SetActive(false);
			BossDrop[1].SetActive(true);
			BossDrop[2].SetActive(true);
			BossDrop[3].SetActive(false);
			BossDrop[4].SetActive(false);
			BossDrop[5].SetActive(false);
			BossDrop[6].SetActive(true);
			Click_EliteBoss();			//默认选择精英Boss
			break;
		}
		Title.MakePixelPerfect();
	}

	// Use this for initialization
	void Start() 
	{
		_uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
		_Xml = GameObject.Find("Game").GetComponent<XmlDataParse>();
		BossDropList.AllClear();
		Itemindedx = 0;
	}

	//日常活动按钮点击回调
	public void Click_RCHD()
	{
		if(mState == 0)
		{
			return;
		}
		mBgList[0].spriteName = "biapqian_a";
		mBgList[1].spriteName = "biapqian_b";
		mBgList[2].spriteName = "biapqian_b";
		mBgList[3].spriteName = "biapqian_b";
		mBgList[4].spriteName = "biapqian_b";

		TitleText.spriteName = "huodongshuoming";
		TitleText.MakePixelPerfect();
		RewardLab.text = "活动奖励";

		foreach(UISprite item in mBgList)
		{
			item.MakePixelPerfect();
		}
		
		GetData(0);
	}
	
	//副本系统按钮点击回调
	public void Click_FBSystem()
	{
		if(mState == 1)
		{
			return;
		}
		mBgList[0].spriteName = "biapqian_b";
		mBgList[1].spriteName = "biapqian_a";
		mBgList[2].spriteName = "biapqian_b";
		mBgList[3].spriteName = "biapqian_b";
		mBgList[4].spriteName = "biapqian_b";
		
		TitleText.spriteName = "huodongshuoming";
		TitleText.MakePixelPerfect();
		RewardLab.text = "活动奖励";
		
		foreach(UISprite item in mBgList)
		{
			item.MakePixelPerfect();
		}
		
		GetData(1);
	}

	/// <summary>
	/// 每日任务
	/// </summary>
	public void Click_NewFBSystem()
	{
		if(mState == 4)
		{
			return;
		}
		mBgList[0].spriteName = "biapqian_b";
		mBgList[1].spriteName = "biapqian_b";
		mBgList[2].spriteName = "biapqian_b";
		mBgList[3].spriteName = "biapqian_b";
		mBgList[4].spriteName = "biapqian_a";
		
		TitleText.spriteName = "huodongshuoming";
		TitleText.MakePixelPerfect();
		RewardLab.text = "活动奖励";
		
		foreach(UISprite item in mBgList)
		{
			item.MakePixelPerfect();
		}
		
		GetData(4);
	}

	//精英BOSS按钮点击回调
	public void Click_EliteBoss()
	{
		if(mState == 2)
		{
			return;
		}
		BossDropList.itemList.Clear();
		Itemindedx = 0;
		mBgList[0].spriteName = "biapqian_b";
		mBgList[1].spriteName = "biapqian_b";
		mBgList[2].spriteName = "biapqian_a";
		mBgList[3].spriteName = "biapqian_b";
		mBgList[4].spriteName = "biapqian_b";
		
		TitleText.spriteName = "BOSSshuoming";
		TitleText.MakePixelPerfect();
		RewardLab.text = "BOSS掉落";

		foreach(UISprite item in mBgList)
		{
			item.MakePixelPerfect();
		}

		Global.mInterClient.IconTalk("BossReliveTime",string.Empty,"100");//传XML下的 boss列表  老XML的版本号为12
		
		GetData(2);
		if(BossDropList.BoosdropReward.Count > 0)//必须判断否则始终为0
		{
			BossDropList.ClearBossDropReward();
			StartCoroutine(doParseBossDropRewardUrl(0,2));
		}
	}
	
	//世界BOSS按钮点击回调
	public void Click_WorldBoss()
	{
		if(mState == 3)
		{
			return;
		}
		mBgList[0].spriteName = "biapqian_b";
		mBgList[1].spriteName = "biapqian_b";
		mBgList[2].spriteName = "biapqian_b";
		mBgList[3].spriteName = "biapqian_a";
		mBgList[4].spriteName = "biapqian_b";

		TitleText.spriteName = "BOSSshuoming";
		TitleText.MakePixelPerfect();
		RewardLab.text = "BOSS掉落";

		foreach(UISprite item in mBgList)
		{
			item.MakePixelPerfect();
		}

		GetData(3);//传XML下的 boss列表  老XML的版本号为13
		if(BossDropList.BoosdropReward.Count > 0)//必须判断否则始终为0
		{
			BossDropList.ClearBossDropReward();
			StartCoroutine(doParseBossDropRewardUrl(0,3));
		}
	}
	
	//获取xml数据(日常活动)
	IEnumerator GetXmlData(string url,int state)
	{
		WWW getData = new WWW(url);
		yield return getData;
		
		if(getData.error != null)
		{
			Debug.Log("error = " + getData.error);
		}
		else
		{			
			if(!string.IsNullOrEmpty(getData.text))
			{
				try
				{
					JsonData jsons = JsonMapper.ToObject(getData.text);
					if (jsons != null && LoginController.JsonDataContainsKey(jsons,"root"))
					{
						mState = state;

							mTesewanfaItemList.Clear();
							//重置scrollview
							if(mUIDragPanel != null)
							{
								mUIDragPanel.restrictWithinPanel = false;
							}
							SpringPanel springPanel = mUIDragPanel.GetComponent<SpringPanel>();
							if(springPanel != null)
							{
								Destroy(springPanel);
							}
							mTesewanfaItemListPanel.transform.localPosition = new Vector3(-371,158,-1);
							mTesewanfaItemListPanel.clipOffset = new Vector2(0,0);
							mTesewanfaItemListPanel.clipRange = new Vector4(172,-216,678,520);
							
							foreach(Transform child in mTesewanfaItemListPanel.transform)
							{
								if(child == mSelectBg.transform.parent)
								{
									continue;
								}
								Destroy(child.gameObject);
							}
							
							Resources.UnloadUnusedAssets();

						//根据数据实例化新的item
						int index = 0;
						JsonData rootJs = jsons["root"];
						if(rootJs != null && LoginController.JsonDataContainsKey(rootJs,"item"))
						{
							JsonData mItem = rootJs["item"];
							if(mItem != null)
							{
								for (int i = 0 ;i<mItem.Count;i++)
								{
									JsonData json = mItem[i];
									string nameid = string.Empty;
									string timestate= string.Empty;
									string timezone= string.Empty; //新版本 2017/6/9追加
									string time = string.Empty;
									string level = string.Empty;
									string desp = string.Empty;
									string linktext = string.Empty;
									string reward = string.Empty;
									string bossicon = string.Empty;
									if (LoginController.JsonDataContainsKey(json,"name_id"))
									{
										nameid = (string)json["name_id"];
									}
									if (LoginController.JsonDataContainsKey(json,"time_state"))
									{
										timestate = (string)json["time_state"];
									}
									if (LoginController.JsonDataContainsKey(json,"time_zone"))
									{
										timezone = (string)json["time_zone"]; //新版本2017/6/9
									}
									if (LoginController.JsonDataContainsKey(json,"time"))
									{
										time = (string)json["time"];
									}
									if (LoginController.JsonDataContainsKey(json,"level"))
									{
										level = (string)json["level"];
									}
									if (LoginController.JsonDataContainsKey(json,"desp"))
									{
										desp = (string)json["desp"];
									}
									if (LoginController.JsonDataContainsKey(json,"position"))
									{
										linktext = (string)json["position"];
									}
									if (LoginController.JsonDataContainsKey(json,"reward"))
                                    {
                                        reward = ((string)json["reward"]).Replace("\n",string.Empty).Replace("\r",string.Empty).Replace("\t",string.Empty).Replace(" ",string.Empty);
									}
									if(LoginController.JsonDataContainsKey(json,"bossicon"))
									{
										bossicon = (string)json["bossicon"];
									}

									TesewanfaItem item = Instantiate(mTesewanfaItemPref) as TesewanfaItem;
									if(item != null)
									{
										item.transform.parent = mTesewanfaItemListPanel.transform;
										item.transform.localPosition =new Vector3(0,-87*index,0);
										item.transform.localScale = Vector3.one;
										item._UIMsgReceive = _uiMsgRec;
										Itemindedx += 1;
										item.SetItemData(nameid,timestate,time,level,desp,linktext,
										                 reward,state,bossicon,Itemindedx,timezone);

										BossDropList.itemList.Add(item);

										item.gameObject.SetActive(true);
										UIButtonMessage uiButtonMsg = item.GetComponent<UIButtonMessage>();
										if(uiButtonMsg != null)
										{
											uiButtonMsg.target = gameObject;
										}
										mTesewanfaItemList.Add(item);
										
										//默认选中第一个
										if(index == 0)
										{
											ClickActivityItem(item.gameObject);
										}
										
										index ++;
									}
									if(state == 2)
									{
										BossDropList.JYBossdropRewardList.Add(reward);
									}
									if(state == 3)
									{
										BossDropList.SJBossdropRewardList.Add(reward);
									}
								}
							}
						}
						//scrollview可拖动的时候才需要显示滚动条 ScrollViewBar.cs
						if(mUIDragPanel != null)
						{
							if(index <= 6)
							{
								mUIDragPanel.enabled = false;
								mScrollPanel.SetActive(false);
							}
							else
							{
								mUIDragPanel.restrictWithinPanel = true;
								mUIDragPanel.enabled = true;
								mScrollPanel.SetActive(true);
							}
						}
						if(state == 2 || state == 3)
						{
							StartCoroutine(doParseBossDropRewardUrl(0,state));
						}
					}
				}
				catch
				{
					//数据解析异常
				}
				if(getData != null && getData.assetBundle != null)
				{
					getData.assetBundle.Unload(false);
				}
			}
		}
	}
	IEnumerator doParseBossDropRewardUrl(int index,int state)
	{
		yield return new WaitForSeconds(0.2f);
		if(BossDropList.BoosdropReward.Count.Equals(0))
		{
			ParseBossDropRewardUrl(index,state);
		}
	}

	private void ParseBossDropRewardUrl(int index ,int state)
	{
		string[] reward_str;
		if(state.Equals(2))
		{
			reward_str = BossDropList.JYBossdropRewardList[index].Split('_');
		}
		else if(state.Equals(3))
		{
			reward_str = BossDropList.SJBossdropRewardList[index].Split('_');
		}
		else
		{
			reward_str = new string[0];
		}
		for(int i = 0;i<reward_str.Length;i++)
		{
			string[] name_reward = reward_str[i].Split(':');
			SetBossDropReward(name_reward[1],name_reward[0]);
		}
		BossDropGrid.Reposition();
	}
	/// <summary>
	/// 设置 奖励Asset Bundle
	/// </summary>
	/// <param name="reward_url">Reward_url.</param>
	void SetBossDropReward(string reward_url,string name)
	{
		RewardItem rewardItem = Instantiate(mRewardPref) as RewardItem;
		BossDropList.BoosdropReward.Add(rewardItem.gameObject);
		rewardItem.transform.parent = BossDropParent.transform;
		rewardItem.transform.localPosition = new Vector3(164,120,0);
		rewardItem.transform.localScale = Vector3.one;
		BossDropParent.transform.localPosition = new Vector3(-50,50,0);
		rewardItem.gameObject.SetActive(true);

		if(rewardItem != null)
		{
			int itemID; 
			int.TryParse(reward_url,out itemID);
            string url = "data/i/" + ToolsID2String.tran(itemID) + ".png";
            rewardItem.SetData(url, string.Empty, name, "1",0);
		}

	}

	/// <summary>
	/// 局部更新 服务器数据
	/// </summary>
	public void LoadBossUpdateTime(string param)
	{
		//state_time:1_1:1_1:1_1:1_1
		string[] boss_State = param.Split(':');
		int[] state = new int[Itemindedx];
		int[] time = new int[Itemindedx];
		for(int i = 0; i < Itemindedx;i++)
		{
			string[] stateAndTime = boss_State[i].Split('_');
			int temp_state;
			int.TryParse(stateAndTime[0],out temp_state);
			int temp_time;
			int.TryParse(stateAndTime[1],out temp_time);
			state[i] = temp_state;
			time[i] = temp_time;

		}
		SetBossUpdateTime(state,time);
	}
	
	/// <summary>
	/// 局部刷新 客户端请求
	/// </summary>
	public void SetBossUpdateTime(string param,int index)
	{
		string[] stateAndTime = param.Split('_');
		int temp_state;
		int.TryParse(stateAndTime[0],out temp_state);
		int temp_time;
		int.TryParse(stateAndTime[1],out temp_time);
		BossDropList.itemList[index-1].SetBossTime(temp_state,temp_time);
	}

	private void SetBossUpdateTime(int[] state ,int[] time)
	{
		for( int i = 0; i < BossDropList.itemList.Count ; i++)
		{
			BossDropList.itemList[i].SetBossTime(state[i],time[i]);
		}
	}

	//获取XML数据
	public void GetData(int state)
	{
		string url = GarteRel.StaticData.SavePath + "/cache/data/xml/";
		switch(state)
		{
		case 0:
            {
				url += "TesewanfaXmlkkk/rchd.xml";
				if(System.IO.File.Exists(url))
				{
					url = "file://"+url;
				}
				else
				{
					url = Global.ASSERT_PATH + url.Substring(url.LastIndexOf("TesewanfaXmlkkk/"));
				}
				break;
			}
		case 1:
			{
				url += "TesewanfaXmlkkk/fbxt.xml";
				if(System.IO.File.Exists(url))
				{
					url = "file://"+url;
				}
				else
				{
					url = Global.ASSERT_PATH + url.Substring(url.LastIndexOf("TesewanfaXmlkkk/"));
				}
				break;
			}
		case 2:
			{
				url += "BossXmlkkk/jyboss.xml";
				if(System.IO.File.Exists(url))
				{
					url = "file://"+url;
				}
				else
				{
					url = Global.ASSERT_PATH + url.Substring(url.LastIndexOf("BossXmlkkk/"));
				}
				break;
			}
		case 3:
			{
				url += "BossXmlkkk/sjboss.xml";
				if(System.IO.File.Exists(url))
				{
					url = "file://"+url;
				}
				else
				{
					url = Global.ASSERT_PATH + url.Substring(url.LastIndexOf("BossXmlkkk/"));
				}
				break;
			}
		case 4:
			{
				url += "TesewanfaXmlkkk/mrrw.xml";
				if(System.IO.File.Exists(url))
				{
					url = "file://"+url;
				}
				else
				{
					url = Global.ASSERT_PATH + url.Substring(url.LastIndexOf("TesewanfaXmlkkk/"));
				}
				break;
			}
		default:
			break;
		}

		StartCoroutine(GetXmlData(url,state));
	}

	#region 特色玩法
	
	//点击活动item
	private void ClickActivityItem(GameObject sender)
	{
		if(sender != null)
		{
			if(mSelectedSender == sender)
			{
				return;
			}
			mSelectedSender = sender;
			
			TesewanfaItem tesewanfaItem = sender.GetComponent<TesewanfaItem>();
			if(tesewanfaItem != null)
			{
				int selectIndex = mTesewanfaItemList.IndexOf(tesewanfaItem);
				
				Vector3 newPos = new Vector3(mSelectBg.transform.localPosition.x,-87*selectIndex,mSelectBg.transform.localPosition.z);
				iTween.MoveTo(mSelectBg,iTween.Hash("position",newPos,"time",0.5f,"EaseType","easeOutCubic","islocal",true));


				if(BossDropList.BoosdropReward.Count > 0)//必须判断否则始终为0
				{
					BossDropList.ClearBossDropReward();
					StartCoroutine(doParseBossDropRewardUrl(selectIndex,mState));
				}

				#region (显示时状态更换)
				if(tesewanfaItem.mHdNameSP.spriteName == "shuangbeijingyan" || tesewanfaItem.mHdNameSP.spriteName == "shuangbeikaohuo"|| tesewanfaItem.mHdNameSP.spriteName == "hundunzhanchang")//三行文本
				{
					string[] strs = tesewanfaItem.mTime.Split(',');
					string time = tesewanfaItem.mTime;
					if(strs.Length == 3)
					{
						time = strs[0]+"、"+strs[1]+","+strs[2];
					}
					mTimeLab.text = time.Replace(",","\n");
					
				}
				else
				{
					mTimeLab.text = tesewanfaItem.mTime;
				}
				#endregion
				
				mTimeStateLab.text = tesewanfaItem.mTimeState + "：";
				mLinkText = tesewanfaItem.mLinkText;
				mRewardIconStr = tesewanfaItem.mRewardIcon;
				//实例化奖励物品
				CreateRewardItem(tesewanfaItem.mRewardIcon);
				
				if(string.IsNullOrEmpty(tesewanfaItem.mLinkText))
				{
					mGotoActivityButton.SetActive(false);
				}
				else
				{
					mGotoActivityButton.SetActive(true);
				}
				
				//销毁原先的图片
				if(mHdImg.mainTexture != null)
				{
					Material mat = mHdImg.material;
					mHdImg.material = null;
					Destroy(mat);
					Resources.UnloadUnusedAssets();
				}
				mHdImg.gameObject.SetActive(false);
				
				if(mState == 0)
				{
					//显示位置调整
					mRewardListPanel.parent.localPosition = new Vector3(-56.5f,-295,0);
					mGotoActivityButton.transform.localPosition = new Vector3(321f,-285,0);
					
					mHdDescribeLab.text = tesewanfaItem.mDesp;
					mHdDescribeLab.gameObject.SetActive(true);
				}
				else
				{
					//显示位置调整
					mRewardListPanel.parent.localPosition = new Vector3(-56.5f,-240,0);
					mGotoActivityButton.transform.localPosition = new Vector3(321f,-260f,0);
					mHdDescribeLab.gameObject.SetActive(false);
				}
				
				string url = Global.ASSERT_PATH + "Activity/";
				switch(mState)
				{
				case 0://日常活动
					url += "DaylyAct/";
					break;
				case 1://副本系统
					url += "FBSystem/";
					break;
				case 2://精英BOSS，暂时没有预览图
					return;
				case 3://世界BOSS，暂时没有预览图
					return;
				case 4://每日任务
					url += "NewFB/";
					break;
				default:
					break;
				}
				url = url + tesewanfaItem.mNameId + "_tu.jpg";
				
				StartCoroutine(GetImgData(url));
			}
		}
	}
	
	//获取预览图
	IEnumerator GetImgData(string url)
	{
		WWW getData = new WWW(url);
		yield return getData;
		
		if(getData.error != null)
		{
			Debug.Log("getData.error = " + getData.error);
		}
		else
		{
			if(RewardLab.text.Equals("BOSS掉落"))
			{
				yield break;
			}
			mHdImg.mainTexture = Global.byte2texture(getData.bytes);
			mHdImg.gameObject.SetActive(true);
		}
	}
	
	//动态创建RewardItem
	private void CreateRewardItem(string reward_str)
	{
		//销毁原先的RewardItem
		foreach(Transform child in mRewardListPanel)
		{
			Destroy(child.gameObject);
		}
		Resources.UnloadUnusedAssets();
		
		//清除空格
		reward_str = reward_str.Replace("\n",string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty).Replace(" ", string.Empty);
		string[] reward_strs = reward_str.Split('_');
		if(reward_strs.Length > 0)
		{
            for (int i = 0; i < reward_strs.Length; i++)
            {
                RewardItem rewardItem = Instantiate(mRewardPref) as RewardItem;
                rewardItem.transform.parent = mRewardListPanel;
                //排列
                if (reward_strs.Length <= 3)
                {
                    rewardItem.transform.localPosition = new Vector3(130 * i, 0, -1);
                    rewardItem.transform.localScale = Vector3.one;
                }
                else if (reward_strs.Length <= 6)
                {
                    rewardItem.transform.localPosition = new Vector3(60 * i, -25, -1);
                    rewardItem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                }
                else if (reward_strs.Length <= 12)
                {
                    int row = i / 6;
                    int rownum = i % 6;
                    rewardItem.transform.localPosition = new Vector3(60 * rownum, row * -50, -1);
                    rewardItem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                }

                UIButtonMessage uiButtonMsg = rewardItem.GetComponent<UIButtonMessage>();
                if (uiButtonMsg != null)
                {
                    uiButtonMsg.target = gameObject;
                }

                //物品icon加载路径
                string[] reward_str_name = reward_strs[i].Split(':');
                int itemID = 0;
                if (reward_str_name.Length > 1)
                {
                    int.TryParse(reward_str_name[1], out itemID);
                    string url = "data/i/" + ToolsID2String.tran(itemID) + ".png";
                    rewardItem.SetData(url, string.Empty, reward_str_name[0], "1",0);
                }
                else
                {
                    int.TryParse(reward_strs[i], out itemID);
                    string url = "data/i/" + ToolsID2String.tran(itemID) + ".png";
                    rewardItem.SetData(url, string.Empty, string.Empty, "1",0);
                }
            }
		}
	}
	
	//更新奖励物品
	public void UpdateRewardImg()
	{
		CreateRewardItem(mRewardIconStr);
	}
	
	//前往
	public void GotoActivity()
	{
		if(!string.IsNullOrEmpty(mLinkText))
		{
			string[] link_str = mLinkText.Split('_');
			int mapx = 0;
			int mapy = 0;
			
			int.TryParse(link_str[1],out mapx);
			int.TryParse(link_str[2],out mapy);
			
			if(DisplayMap.mTarget != null)
			{
				DisplayMap.mTarget.StopMove();
			}
			DisplayMap.mIsDoTask = false;
			DisplayMap.mIsDoingTask = false;
			DisplayMap.mIsCrossAuto = false;
			DisplayMap.mAutoFightState = 0;
			
			DisplayMap.mLastFindMap = link_str[0];
			DisplayMap.mLastFindMapX = mapx;
			DisplayMap.mLastFindMapY = mapy;
			_Xml.mFlyButtonState = 1;
			if(link_str.Length > 4)
			{
				DisplayMap.mLastFindTargetName = link_str[4];
				DisplayMap.CrossAutoFindRoad(link_str[0], mapx, mapy, link_str[4],0,true);
			}
			else
			{
				DisplayMap.mLastFindTargetName = string.Empty;
				DisplayMap.CrossAutoFindRoad(link_str[0], mapx, mapy, string.Empty,0,false);
			}
		}
		_uiMsgRec.PanelOut(true);
	}
	#endregion

}
