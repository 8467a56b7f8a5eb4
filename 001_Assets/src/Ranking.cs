/*
 * Drives a paged leaderboard panel. Tab handlers pick a board, clear the rows and request page 0
 * through Global.mInterClient.GetChartInfo. setData receives a reply and defers to setrealData,
 * which builds up to ten prefab rows per page under rankItem. Update asks for the next page when
 * the scrollbar reaches the bottom, gated by CouldSentMsg, which only a full page of ten rows
 * reopens. Clicking a row's name reaches RankingName_Click through rankData and opens an operate
 * panel whose buttons send UI messages carrying rankingName. ShowStat holds the board on screen,
 * while type and page hold the board and page of the last reply and feed the next request.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

public class Ranking : MonoBehaviour {
	
	/// <summary>
	/// Board identifiers are sent to GetChartInfo and compared with each reply's DDType. They run
	/// consecutively from 100 except ZLRANK, which is FHRANK+2 and so equals 106.
	/// </summary>
	public const int QYRANK = 100;
	public const int ZSRANK = QYRANK+1;
	public const int FSRANK = ZSRANK+1;
	public const int DZRANK = FSRANK+1;
	public const int FHRANK = DZRANK+1;
	public const int ZLRANK = FHRANK+2;
	
	/// <summary>
	/// The board currently shown. The tab handlers set it before any reply arrives, so setrealData
	/// can tell when a reply belongs to another board.
	/// </summary>
	private int ShowStat = QYRANK;
	/// <summary>
	/// The last page that was fully applied; -1 means nothing is loaded. It advances only when a
	/// reply carries exactly ten rows, and clearData resets it.
	/// </summary>
	private int curpage =-1;
	
	/// <summary>
	/// Each reply first resets page to -1 and type to 0, then fills them from its first row. Update
	/// therefore requests page+1 of the board the last reply belonged to.
	/// </summary>
	private int page = -1;// 当前加载的数据的页
	private int type = QYRANK;// 当前要加载的榜单
	public GameObject rankPref;// 榜单加载预制
	public GameObject rankItem;// 榜单加载父内容
	public GameObject DUQUZHONG;
	public GameObject OperatePanel;
	/// <summary>
	/// 0 while the operate panel is closed, 1 while it is open for rankingName.
	/// </summary>
	private int OperateStat=0;
	public GameObject TargetBG;
	public RankingScroll _RankingScroll;
	/// <summary>
	/// Gates Update's next-page request. It is cleared when a request goes out and set again only
	/// after a full page of ten rows.
	/// </summary>
	private bool CouldSentMsg = true;
	
	public UISprite QYButtonBG;// 排行榜切换按钮的背景
	public UISprite ZSButtonBG;// 排行榜切换按钮的背景
	public UISprite FSButtonBG;// 排行榜切换按钮的背景
	public UISprite DZButtonBG;// 排行榜切换按钮的背景
	public UISprite FHButtonBG;// 排行榜切换按钮的背景
	public UISprite ZLButtonBG;// 排行榜切换按钮的背景
	
	public UISprite TSTBG;// 排行榜切换按钮的背景
	
	/// <summary>
	/// Holds the last reply between setData and the delayed setrealData. setrealData casts it to a
	/// List of dictionaries keyed by the DD field names.
	/// </summary>
	private object mDate;
	
	/// <summary>
	/// The rankingname：为了观察别人装备做的临时存储
	/// </summary>
	private string rankingName;
	
	// Use this for initialization
	void Start () {
		DUQUZHONG.SetActive(false);
		OperatePanel.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// Fires near the bottom of the scroll range (scrollValue 0.99 or more) when no request is
		// pending, and asks for the page after the last one received. ChangeTopBg resets the bar
		// to 0, so switching boards does not trigger this at once.
		if(_RankingScroll.GetComponent<UIScrollBar>().scrollValue >= 0.99f && CouldSentMsg)
		{
			CouldSentMsg = false;
			OperatePanel.SetActive(false);
			Global.mInterClient.GetChartInfo(type,page+1);
		}
	}
	
	private float LoadingTime;
	void FixedUpdate()
	{
		// At time scale 1 with a 0.02 s step, 0.02 ≥ 0.01, so the loading indicator turns 8
		// degrees on each call.
		LoadingTime += Time.deltaTime/Time.timeScale;
		if(LoadingTime >= 0.01f)
		{
			LoadingTime = 0;
			DUQUZHONG.transform.Rotate(new Vector3(0,0,-8));
		}
	}
	
	public void setData(object data)
	{
		mDate = data;
		// Processing is deferred by 0.01 s through Invoke. If setData is called again before then,
		// mDate is replaced, and every pending Invoke reads the latest value.
		Invoke("setrealData",0.01f);
	}
	
	/// ///排行榜：玩家点击其他玩家名字触发的事件，设置操作面板的位置
	void RankingName_Click(Getnameandpos dorank)
	{
		// With the panel closed, a click opens it for any name except the player's own.
		if(OperateStat==0)//对话，查看装备，添加好友
		{
			if(dorank.name!=Global.mInterClient.mMainCharacter.mName)
			{
				OperateStat=1;
				// The click's world position is applied first. The local position is then shifted
				// right and down by half of TargetBG's scale and set to z -10. For example, a
				// TargetBG scale of (200,60) moves the panel 100 right and 30 down.
				OperatePanel.transform.position = new Vector3(dorank.xpos,dorank.ypos,0);
				OperatePanel.transform.localPosition = new Vector3(OperatePanel.transform.localPosition.x+TargetBG.transform.localScale.x/2,OperatePanel.transform.localPosition.y-TargetBG.transform.localScale.y/2,-10);
				OperatePanel.SetActive(true);
				rankingName=dorank.name;
			}
			else
			{
				Global.Alert("无法对自己进行操作");
			}
		}
		else
		{
			// With the panel open, it is always closed first. Clicking the same name again
			// therefore acts as a toggle, while a different name reopens the panel at the new
			// spot.
			OtherClick();
			if(dorank.name==Global.mInterClient.mMainCharacter.mName)
			{
				Global.Alert("无法对自己进行操作");
			}
			else if(rankingName!=dorank.name)
			{
				OperatePanel.transform.position = new Vector3(dorank.xpos,dorank.ypos,0);
				OperatePanel.transform.localPosition = new Vector3(OperatePanel.transform.localPosition.x+TargetBG.transform.localScale.x/2,OperatePanel.transform.localPosition.y-TargetBG.transform.localScale.y/2,-10);
				OperatePanel.SetActive(true);
				OperateStat = 1;
				rankingName=dorank.name;
			}
		}
	}
	
	//排行榜操作面板
	//密聊
	void PrivateChat()
	{	
		// Each operate button closes the panel before forwarding rankingName. The name is still
		// available because OtherClick does not clear it.
		OtherClick();
		GarteRel.Msgparam msg = new GarteRel.Msgparam();
		msg.msgType = UIMsgType.SHOWPERSONALCHATPANEL;
		msg.param = rankingName;
		Global.mUIReceive.SendMessage("uiToui",msg);
	}
	
	//查看装备
	void CheckEquip()
	{
		OtherClick();
		GarteRel.Msgparam msg = new GarteRel.Msgparam();
		msg.msgType = UIMsgType.OPEN_OTHER_EQUIP;
		// Unlike the other panel actions, this message also sets msgDirection, here to 1.
		msg.msgDirection = 1;
		msg.param = rankingName;
		Global.mUIReceive.SendMessage("uiToui",msg);
	}
	
	//添加好友
	void AddFriend()
	{
		OtherClick();
		GarteRel.Msgparam msg = new GarteRel.Msgparam();
		msg.msgType = UIMsgType.ADDFRIEND;
		msg.param = rankingName;
		Global.mUIReceive.SendMessage("uiToui",msg);
	}
	
	///按钮音效
	void PlaySound()
	{
		Global.OpenCloseSound();
	}
	
	//CloseRank
	void CloseRank()
	{
		GarteRel.Msgparam Cleardate = new GarteRel.Msgparam();
		Cleardate.msgType = UIMsgType.QUITRANKINGPANEL;
		Global.mUIReceive.SendMessage("uiToui",Cleardate);
	}
	
	///关闭操作
	void OtherClick()
	{
		// Called before each panel action and each board switch, so the panel does not stay open
		// over a changed list or after an action.
		OperatePanel.SetActive(false);
		OperateStat=0;
		GarteRel.Msgparam msg = new GarteRel.Msgparam();
		msg.msgType = 12288;
		msg.param = gameObject;
		Global.mUIReceive.SendMessage("uiToui",msg);
	}

	public UILabel MyPoint;
	
	/// <summary>
	/// Setreal the data.
	/// </summary>
	void setrealData()
	{
		if(mDate != null)
		{
			// The cast throws if mDate is not this list type. Each row must hold DDType, DDPage,
			// DDJob and DDParam as boxed ints and DDName as a string; outside FHRANK and ZLRANK,
			// DDRebornLevel is also read.
			List<Dictionary<object, object>> dic = (List<Dictionary<object, object>>)mDate;
			page = -1;type = 0;
			if(dic.Count > 0)
			{
				type =(int)dic[0]["DDType"];
				// A reply for a board other than the one on screen clears the rows and builds
				// nothing.
				if(type != ShowStat)
				{
					clearData();
					return;
				}
				page = (int)dic[0]["DDPage"];
				// A page equal to the last full page is treated as a duplicate and ignored. The
				// loading indicator is left as it is.
				if(page == curpage)
				{
					return ;
				}
				// Page 0, or a page earlier than the last one, rebuilds the list from scratch. A
				// later page is appended below the existing rows.
				if(page == 0 || page < curpage)
				{
					clearData();
				}
			}
			MyPoint.transform.localPosition = new Vector3(70,-296,0);// UI调整的结果
			// An mChartMyRank of 0 means the player is unranked on this board, and the unranked
			// text is shown in a smaller, tinted style.
			if(Global.mInterClient.mChartMyRank != 0)
			{
				MyPoint.font = Global.RankFont;
				MyPoint.color = Color.white;
				MyPoint.fontSize = 32;
				MyPoint.text = Global.mInterClient.mChartMyRank.ToString();
			}
			else
			{
				MyPoint.font = Global.mFont14;
				MyPoint.color = new Color(181.0f/255,154.0f/255,82.0f/255);
				MyPoint.fontSize = 24;
				MyPoint.text = "未上榜";
			}
			// An empty reply falls through with no rows, so the list is left unchanged.
			for(int i=0; i<dic.Count; i++)
			{
				GameObject rankinstantiate = (GameObject)GameObject.Instantiate(rankPref);
				rankData _data = rankinstantiate.GetComponent<rankData>();
				// Rank is page*10+i+1. For example, row i=4 of page 2 is rank 25, and the object
				// is named 25_ followed by the player name.
				rankinstantiate.name =((page*10+i+1)+"_"+(string)dic[i]["DDName"]);
				_data.init(gameObject);// 将当前脚本传入对象
				_data.setTargetBG(TargetBG);
				
				
				// Ranks 1 to 3 use their own number and background sprites. From rank 4 on, the
				// generic background and the numeric label are used instead.
				if(page * 10+i+1 ==1)//等第一名的时候贴图变化 
				{
					 _data.Num.spriteName =("no1");
					 _data.BG1.spriteName=("no1di");
					 _data.BG2.spriteName=("no1di");
				}
				else if(page * 10+i+1 ==2)
				{
					 _data.Num.spriteName =("no2");
					 _data.BG1.spriteName=("no2di");
					 _data.BG2.spriteName=("no2di");
				}
				else if(page * 10+i+1 ==3)
				{
					 _data.Num.spriteName =("no3");
					 _data.BG1.spriteName=("no3di");
					 _data.BG2.spriteName=("no3di");
				}
				if(page * 10+i+1 <4)
				{
					 _data.label1.gameObject.SetActive(false);
					 _data.Num.gameObject.SetActive(true);
					 _data.Tip.gameObject.SetActive(true);
				}
				else
				{
					 _data.BG1.spriteName =("ptk_zhong");
					 _data.BG2.spriteName =("ptk_zhong");
					 _data.label1.gameObject.SetActive(true);
					 _data.Num.gameObject.SetActive(false);
					 _data.Tip.gameObject.SetActive(false);
				}
					// The numeric label is filled for every rank, even when it is hidden.
					_data.label1.text =(page * 10+i+1).ToString();
					
					
				
				
				_data.label2.text =(string)dic[i]["DDName"];
				int job = (int)dic[i]["DDJob"];// 职业
				// Job codes 100, 101 and 102 set a class name and colour. Any other code leaves
				// label3 as the prefab had it.
				switch(job)
				{
				case 100:
					_data.label3.color = new Color(1f,0,0);
					_data.label3.text = "战士";
					break;
				case 101:
					_data.label3.color = new Color(0.3882353f,0.7921569f,0.96862745f);
					_data.label3.text =  "法师";
					break;
				case 102:
					_data.label3.color = new Color(0.96862745f,0.74509805f,0);
					_data.label3.text =  "道士";
					break;
				}
				string rebornLevel = "";
				// The FHRANK and ZLRANK boards get no reborn suffix. On other boards a nonzero
				// DDRebornLevel, such as 2, appends a space and that number inside NGUI colour
				// markup.
				if(ShowStat!=FHRANK && ShowStat!=ZLRANK)
				{
					if((int)dic[i]["DDRebornLevel"]!=0)
					{//1转
						string s = " [f1cc00][";
						job=(int)dic[i]["DDRebornLevel"];
						rebornLevel = s+job.ToString()+"转][-]";
					}
				}
				_data.label4.text =  ((int)dic[i]["DDParam"]).ToString()+rebornLevel;
				rankinstantiate.transform.parent = rankItem.transform;
				rankinstantiate.transform.localScale = Vector3.one;
				// Rows are spaced 60 units apart, starting from y=218 under rankItem. Rank 25
				// (page 2, i=4) sits at 218-24*60=-1222.
				rankinstantiate.transform.localPosition = new Vector3(0,(218-(page*10+i)*60),-1);// UI调整的结果
			}
			// Only a full ten-row page advances curpage and reopens the next-page request, so a
			// shorter reply marks the end of the board.
			if(dic.Count == 10)//重置页数
			{
				curpage = page;
				CouldSentMsg = true;
			}
		}
		// Also reached when mDate is null, so the loading indicator is hidden even without data.
		if(DUQUZHONG.activeSelf)
		{
			DUQUZHONG.SetActive(false);
		}
	}
	
	/// <summary>
	/// Clears the data.
	/// </summary>
	public void clearData()
	{
		// Destroy takes effect at the end of the frame, so the rows remain children until then.
		// Setting curpage to -1 lets page 0 of the next reply pass the duplicate check.
		foreach(Transform _tf in rankItem.transform)// 把所有东西清空
		{
			GameObject.Destroy(_tf.gameObject);
		}
		mDate = null;
		curpage =-1;
	}
	
	//切换排行榜
	void QY_Click()
	{
		// Each tab handler ignores a click on the board already shown. Otherwise it records the
		// board, updates the tabs, closes the panel, clears the rows, shows the loading indicator
		// and asks for page 0. The type field is left for the reply to set.
		if(ShowStat==QYRANK)
			return;
		ShowStat=QYRANK;
		ChangeTopBg();
		OtherClick();
		clearData();
		DUQUZHONG.SetActive(true);
		Global.mInterClient.GetChartInfo(QYRANK,0);
	}
	
	void ZS_Click()
	{
		if(ShowStat==ZSRANK)
			return;
		ShowStat=ZSRANK;
		ChangeTopBg();
		OtherClick();
		clearData();
		DUQUZHONG.SetActive(true);
		Global.mInterClient.GetChartInfo(ZSRANK,0);
	}
	
	void FS_Click()
	{
		if(ShowStat==FSRANK)
			return;
		ShowStat=FSRANK;
		ChangeTopBg();
		OtherClick();
		clearData();
		DUQUZHONG.SetActive(true);
		Global.mInterClient.GetChartInfo(FSRANK,0);
	}
	
	void DZ_Click()
	{
		if(ShowStat==DZRANK)
			return;
		ShowStat=DZRANK;
		ChangeTopBg();
		OtherClick();
		clearData();
		DUQUZHONG.SetActive(true);
		Global.mInterClient.GetChartInfo(DZRANK,0);
	}
	
	void FH_Click()
	{
		if(ShowStat==FHRANK)
			return;
		ShowStat=FHRANK;
		ChangeTopBg();
		OtherClick();
		clearData();
		DUQUZHONG.SetActive(true);
		Global.mInterClient.GetChartInfo(FHRANK,0);
	}
	
	void ZL_Click()
	{
		if(ShowStat==ZLRANK)
			return;
		ShowStat=ZLRANK;
		ChangeTopBg();
		OtherClick();
		clearData();
		DUQUZHONG.SetActive(true);
		Global.mInterClient.GetChartInfo(ZLRANK,0);
	}
	
	private void ChangeTopBg()
	{
		// Resetting the bar to 0 keeps Update from requesting a next page of the new board before
		// page 0 arrives.
		_RankingScroll.ReSetBarValue();
		// The active tab gets the _a sprite and every other tab gets _b. TSTBG shows the value
		// column's header, which the first four boards share.
		switch(ShowStat)
			{   // 当前页面的背景，标题文字
			case QYRANK:
				QYButtonBG.spriteName=("anniu1_a");
				ZSButtonBG.spriteName=("anniu1_b");
				FSButtonBG.spriteName=("anniu1_b");
				DZButtonBG.spriteName=("anniu1_b");
				FHButtonBG.spriteName=("anniu1_b");
				ZLButtonBG.spriteName=("anniu1_b");
				TSTBG.spriteName = "dengji";
				
				break;
			case ZSRANK:
				QYButtonBG.spriteName=("anniu1_b");
				ZSButtonBG.spriteName=("anniu1_a");
				FSButtonBG.spriteName=("anniu1_b");
				DZButtonBG.spriteName=("anniu1_b");
				FHButtonBG.spriteName=("anniu1_b");
				ZLButtonBG.spriteName=("anniu1_b");
				TSTBG.spriteName = "dengji";
				break;
			case FSRANK:
				QYButtonBG.spriteName=("anniu1_b");
				ZSButtonBG.spriteName=("anniu1_b");
				FSButtonBG.spriteName=("anniu1_a");
				DZButtonBG.spriteName=("anniu1_b");
				FHButtonBG.spriteName=("anniu1_b");
				ZLButtonBG.spriteName=("anniu1_b");
				TSTBG.spriteName = "dengji";
				break;
			case DZRANK:
				QYButtonBG.spriteName=("anniu1_b");
				ZSButtonBG.spriteName=("anniu1_b");
				FSButtonBG.spriteName=("anniu1_b");
				DZButtonBG.spriteName=("anniu1_a");
				FHButtonBG.spriteName=("anniu1_b");
				ZLButtonBG.spriteName=("anniu1_b");
				TSTBG.spriteName = "dengji";
				break;
			case FHRANK:
				QYButtonBG.spriteName=("anniu1_b");
				ZSButtonBG.spriteName=("anniu1_b");
				FSButtonBG.spriteName=("anniu1_b");
				DZButtonBG.spriteName=("anniu1_b");
				FHButtonBG.spriteName=("anniu1_a");
				ZLButtonBG.spriteName=("anniu1_b");
				TSTBG.spriteName = "jinbi";
				break;
			case ZLRANK:
				QYButtonBG.spriteName=("anniu1_b");
				ZSButtonBG.spriteName=("anniu1_b");
				FSButtonBG.spriteName=("anniu1_b");
				DZButtonBG.spriteName=("anniu1_b");
				FHButtonBG.spriteName=("anniu1_b");
				ZLButtonBG.spriteName=("anniu1_a");
				TSTBG.spriteName = "zhandouli";
				break;
			}
		// Resizes the header to the native pixel size of whichever sprite was just chosen.
		TSTBG.MakePixelPerfect();
	}
}
	
/// <summary>
/// Sets up the leaderboard scrollbar and lets Ranking reset it to the top.
/// </summary>
public class RankingScroll : MonoBehaviour {

	private UIScrollBar Scroll;
	void Start () {
		Scroll = GetComponent<UIScrollBar>();
		// The thumb size and unit foreground scale are applied once here. ReSetBarValue depends on
		// Start having run, since Scroll is null before that.
		Scroll.barSize = 0.13133f;
		Scroll.Velvovan_IsChange = true;
		Scroll.foregroundWidget.transform.localScale = Vector3.one;
	}
	public void ReSetBarValue()
	{
		Scroll.scrollValue = 0;
	}
}
