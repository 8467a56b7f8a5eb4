/*
 * Runs an in-game chat window that mirrors a shared log held by a parent ChatMessage component
 * into ChatText rows and sends typed text on the chosen channel. The log is two parallel lists of
 * text and channel type. Update polls every frame: it builds the first 32 rows, appends new
 * entries, pages in 16 older rows near the scroll top, and cuts everything to 199 once the log
 * reaches 200. Rows are laid out one frame later by placeChatTextList, which filters them by tab
 * and stacks them from the newest up. Link clicks go to XmlDataParse, and Update reads its flags
 * to open the item tip or the player button panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using System.Text.RegularExpressions;
using InterMsg;
using GarteRel;


public class Chat : MonoBehaviour , ChatEventHandler {
	
	public UIMsgReceive mUIMsgReceive;			//UI消息接收中心
	public UILabel SelectButtonFont;			//当前选择的聊天频道的Label
	public UILabel Warning;                     //警告Label
	public UISprite SelectButtonSp;				//当前选择的聊天频道的Sprite
	public UIInput input;						//输入框
	public UIScrollBar scrollBar;			    //滚动棒
	public UIScrollBar FaceScroll;				//表情滑动框
	public UIPanel uiMessagePanel;              //消息面板
	public Transform _RightAnchor;				//右下角UI锚点
	public GameObject mFacePanel;				//表情面板
	public Shader Item_Shader;					//物品Shader
	public GameObject HighSpeedPref;			//高速对话面板预制
	public UISprite[] mFaceSprites;				//显示的表情数组
	public UISprite[] TopButtonSp;				//顶部按钮图片
	public UISprite[] TopDownBG;				//面板背景Sprite
	public GameObject[] LowButton;				//频道按钮组
	public GameObject Panel;					//聊天面板
	public GameObject changePref;				//消息预制

	/// <summary>
	/// Counts left mouse releases while the item panel or the player button panel is open; Update
	/// closes the panel on the second counted release and resets this to 0.
	/// </summary>
	int showItemCount 	= 	0;			//显示悬浮窗标记
	int SW 				= 	0;			//屏幕宽度
	int SH 				= 	0;			//屏幕高度
	int currentID		= 	0;			//当前聊天的数据库ID
	/// <summary>
	/// Index one past the last log entry already turned into a row. Update appends log entries from
	/// here, and AddChatMessage advances it to count + 1.
	/// </summary>
	int messageCount	=   0;			//当前消息总数
	/// <summary>
	/// Row cap for the All tab. It starts at 32, grows by 16 per scroll to the top up to 200, and
	/// drops back to 32 when the All tab trims. The other tabs set it to the full log size.
	/// </summary>
	int maxMessageCount = 	32;			//最大聊天记录(显示滚动条)
	/// <summary>
	/// Tab shown: 0 All, 1 system, 2 world, 3 guild, 4 team, 5 normal, 6 private. Tabs 1 to 6 map
	/// to message types 6, 4, 3, 2, 1 and 0.
	/// </summary>
	int currentShowPage	=   0;			//当前显示页面
	int lastShowPage 	=   0;			//上一个页面
	/// <summary>
	/// Send channel, equal to the message type it sends: 0 private, 1 normal, 2 team, 3 guild, 4
	/// world, 5 trumpet. It also indexes selectButtonStr.
	/// </summary>
	int currentSelectPage = 0;			//当前发送消息页面
    /// <summary>
    /// Static, so every Chat instance shares this count of consecutive world sends of the same
    /// text, and it outlives closing the chat.
    /// </summary>
    static  int LastWorldChatIndex  =   0 ;//最后世界发言累计
  //私有变量
	private List<MessObj>  messObj			= new List<MessObj>(); 			//保存聊天记录的对象
	private string NameStr					= string.Empty;					//名字文本
	private float CamIndex					=	0.0f;						//摄象机
	private float CenterX					=	0.0f;						//裁剪面板的X轴中点
	private float realHeight				=   0f;							//屏幕实际高度
	private float realWidth					=   0f;							//屏幕实际宽度
	private int fontSize					=	26;							//字体大小
	/// <summary>
	/// While true, Update will not page in older rows. bbbb clears it 0.5 s after Start and 1 s
	/// after each page-in, so a fast drag cannot insert the same range twice.
	/// </summary>
	private bool isAdd						=   true;						//初始状态
	/// <summary>
	/// True until Update builds the first batch of rows. While it is set, AddChatMessage skips its
	/// own relayout because Update relayouts once after the batch.
	/// </summary>
	private bool isFirst					=   true;						//是否是初始聊天记录
	private bool isLoading					=   false;						//是否在加载聊天中
    /// <summary>
    /// int.MaxValue means the outgoing message carries no item link. Otherwise it holds the number
    /// parsed from a ##n,name## tag and goes with every send.
    /// </summary>
    private volatile int NewShowItemPos = int.MaxValue;       //是否显示了物品
	/// <summary>
	/// With LastWorldChatMessage, this throttles world chat to one send per 20 scaled seconds. The
	/// start value of -30 lets the first send pass.
	/// </summary>
	private volatile
    static float LastWorldChatTime = -30;
    private  static string LastWorldChatMessage = string.Empty;
	/// <summary>
	/// Set by ShowCurrentPage on the non-All tabs, so the next Update inserts older log entries
	/// that are not yet rows.
	/// </summary>
	private bool sysMsgFlag					=   false;
	/// <summary>
	/// True while the player button panel or the item panel is open; Update then watches mouse
	/// releases to close it.
	/// </summary>
	private bool isShowItemPanel			=   false;
	private bool isShowChatChanel			=   false;						//是否显示聊天频道面板
	private GameObject ButtonPanelPref		= 	null;						//角色按钮组面板
	private GameObject SHowItemPanel		= 	null;						//显示物品面板
	private GameObject HighSpeedPanel		= 	null;						//高速说话面板
	private GameObject ButtonPanel			= 	null;						//角色按钮组 面板
	private ShowPanel sp					= 	null;
	private Vector3 messagePos				= 	new Vector3 (); 			//消息面板中心点坐标
	/// <summary>
	/// World position of the last clicked link or row, used by ClickName to place the player button
	/// panel.
	/// </summary>
	private Vector3 ShowItemPos				= 	new Vector3 (); 			//显示浮动框位置
	private ChatMessage chatMessage			= 	null;						//整合消息脚本
	private UITexture showTex				= 	null;						//显示浮动框的纹理
	private Camera mCamera					= 	null;						//摄像机
	private Transform TopAnchor				= 	null;
	private XmlDataParse _xmlDataParse		= 	null;						//Xml解析
	private UIAtlas faceAtlas				= 	null;						//表情图集
	private string TargetName				= 	string.Empty;				//当前接收对方
	private string warn						= 	"请输入任意文字！！";		    //警告文本
	/// <summary>
	/// Base sprite names; ShowCurrentPage appends 1 for the active tab and 2 for the tab it left.
	/// </summary>
	private string[] topButtonStr			= { "a", "a", "a", "a", "a", "a", "a" };//顶部按钮sprite名
	private string[] selectButtonStr		= { "b", "b", "b", "b", "b", "b" };		//底部按钮sprite名
	/// <summary>
	/// Indexed by message type 0 to 6: private, normal, team, guild, world, trumpet, system.
	/// colorStr holds the matching NGUI colour tag for each.
	/// </summary>
	private string[] ChanelStr				= { "[私聊]", "[普通]", "[队伍]", "[公会]", "[世界]", "[传音]", "[系统]" };//频道字符串
	private string[] colorStr				= { "[3E75A6]", "[ffc000]", "[00b0f0]", "[00b050]", "[7030a0]", "[FF8040]" ,"[FFFF00]"}; //频道颜色字符串
	private ChatText last 					= 	null;						//ChatText脚本
	//外部显示
    public Transform leftDown;			//左下角锚点Transform
    public Transform rightDown;			//右下角锚点Transform
	
	void Start () {
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();

		UIAtlas a = Resources.Load("GameController/Prefab/Face/FaceAltas", typeof(UIAtlas)) as UIAtlas;
		this.faceAtlas = a;
		if (a != null)
		{
			for (int i = 0; i < mFaceSprites.Length; i++)
			{
				mFaceSprites[i].atlas = a;
			}
		}
		mUIMsgReceive	    =  Global.mUIReceive.GetComponent<UIMsgReceive>();
		isLoading			= false;											//聊天界面打开时不处于加载状态
		chatMessage			= transform.parent.GetComponent<ChatMessage>();     //获取聊天消息总成脚本
		chatMessage.isShowChatPanel = true;										//是否显示聊天面板
		scrollBar.scrollValue	= 0.0f;											//滚动条先置0再置1
		scrollBar.scrollValue	= 1.0f;
		// Bar size is one 72-unit row over the clip height, so a clip height of 360 gives 0.2.
		scrollBar.barSize	= (72 / uiMessagePanel.baseClipRegion.w);			//滚动条大小适应页面
		FaceScroll.barSize	= 0.192f;
		scrollBar.Velvovan_IsChange		= FaceScroll.Velvovan_IsChange		= true;
		SW	= Screen.width;														//屏幕宽度
		SH	= Screen.height;													//屏幕高度
		currentID			= 0;												//聊天的数据库ID
		mCamera				= GameObject.Find("Camera").GetComponent<Camera>(); //获取摄像机
		CamIndex			= mCamera.orthographicSize;							//获取摄像机大小
		UIRoot uiRoot = GameObject.Find("UI").GetComponent<UIRoot>();			//获取UIRoot脚本
		TopAnchor			= mUIMsgReceive.TopAnchor.transform;
		realHeight			= uiRoot.manualHeight;								//返回UIRoot的实际高度
		// Width in UIRoot units for the current aspect ratio; 1920×1080 with manualHeight 720
		// gives 1280.
		realWidth			= (float)(Screen.width * uiRoot.manualHeight) / Screen.height;//返回真实宽度
		Warning.gameObject.SetActive (false);// 不显示警告Label
		Panel.transform.localScale = new Vector3 (Panel.transform.localScale.x * CamIndex, Panel.transform.localScale.y * CamIndex, Panel.transform.localScale.z * CamIndex);//根据摄像机大小比例设置聊天板的总体大小
		// The clip width is the UI width scaled by the camera size, less 30. The clip height is
		// scaled the same way.
		uiMessagePanel.clipRange = new Vector4 (0, 0, realWidth * CamIndex - 30, uiMessagePanel.clipRange.w * CamIndex);//整合消息板大小适应现有屏幕
        
		ButtonPanelPref		= Resources.Load("GameController/Prefab/Chat/buttonPanel", typeof(GameObject)) as GameObject;//获取角色点击面板
		isFirst				= true;												//是否为首次初始化聊天界面
		sysMsgFlag			= false;											//系统信息显示为否
		isShowItemPanel		= false;											//显示物品面板为否
		currentShowPage		= 0;												//当前显示为全部频道
		maxMessageCount		= 32;												//最大聊天记录
		TopButtonSp[currentShowPage].spriteName = topButtonStr[currentShowPage] + "1";//顶部按钮闭合状态下第一个图片
		SelectButtonSp.spriteName = selectButtonStr [currentSelectPage];		//聊天频道状态图片
		SetSelectButtonFont ();												//聊天频道状态名称
		isShowChatChanel	= false;											//聊天频率面板初始状态为关闭
		isAdd				= true;												//首次点击滚动按钮为否
		messagePos			= uiMessagePanel.transform.localPosition;			//整体聊天面板的位置坐标
		// Kept so UnLoading can restore the clip centre after a tab switch.
		CenterX				= uiMessagePanel.clipRange.y;						//裁剪区纵坐标的一半
		messageCount		= 0;												//聊天记录为0
		input.label.keepCrispWhenShrunk = UILabel.Crispness.Never;
        StartCoroutine(UpdateInputCollider());									//启动输入框更新
		// Clears isAdd after 0.5 s, so the top-scroll page-in in Update cannot fire in the first
		// half second.
		Invoke("bbbb", 0.5f);													//调用成员函数 bbbb
	}
	
    /// <summary>
    /// Tells ChatMessage the panel is no longer shown, undoing the true set in Start.
    /// </summary>
    void OnDisable() 
	{
        if(chatMessage != null)
		{
            chatMessage.isShowChatPanel = false;
        }
    }
	
	/// <summary>
	/// Values outside 0 to 5 leave the label unchanged.
	/// </summary>
	private void SetSelectButtonFont()		//根据点击的页面设置聊天频率栏字符
	{
		switch (currentSelectPage) {
		case 0:
			SelectButtonFont.text = "私  聊";
			break;
		case 1:
			SelectButtonFont.text = "普  通";
			break;
		case 2:
			SelectButtonFont.text = "队  伍";
			break;
		case 3:
			SelectButtonFont.text = "公  会";
			break;
		case 4:
			SelectButtonFont.text = "世  界";
			break;
		case 5:
			SelectButtonFont.text = "传  音";
			break;
		}
	}
	
	/// <summary>
	/// After one frame, fits the input label between the left and right anchors, minus 594 units
	/// for the fixed widgets, capped at 780. It then sizes the box collider to match. A span of
	/// 1400 gives 806, which is clamped to 780. The collider centre is at half the width, so its
	/// left edge meets the label origin.
	/// </summary>
	IEnumerator UpdateInputCollider()
	{
		yield return null;
		int width 	= 	(int)(rightDown.localPosition.x - leftDown.localPosition.x );
		width	    =   width - 147 - 114 - 66 - 113 - 54 - 100;
		input.label.width = width;
		if (input.label.width >= 780) 
		{
			input.label.width	= 780;
		}
		BoxCollider bc = (input.GetComponent<Collider>() as BoxCollider);
		bc.center = new Vector3 (input.label.width * 0.5f, 0, 0);
		bc.size = new Vector3 (input.label.width, input.label.height, 0);
	}
	
	/// <summary>
	/// When isNormal is true, restores the channel that CloseButton_Click saved in
	/// Global.lastChatType. Otherwise it switches to private chat with Name and puts /Name in front
	/// of the input, the form SendMesButton_Click strips the target from.
	/// </summary>
	public void SelectTalkChanel(bool isNormal,string Name)				//选择聊天频道
	{
		if (isNormal) 
		{
			currentSelectPage	= Global.lastChatType;					//发送消息频道
		} 
		else																//点击其他玩家进入的
		{
			if (TargetName == Global.mInterClient.mMainCharacter.mName) 
			{
				return;
			}
			else
			{
				TargetName	    = Name;
			}
			currentSelectPage	= 0;
			if (input.value == string.Empty || input.value == null)			//在输入框里面添加接收对象
				input.value	    = "/" + TargetName + " ";
			else
				input.value     = "/" + TargetName + " " + input.value;
		}
		SelectButtonSp.spriteName	= selectButtonStr [currentSelectPage];	//根据当前选择的页面调整底部Label
		SetSelectButtonFont ();												//调整底部Sprite												
	}
    /// <summary>
    /// Switches the send channel to world and replaces the input with the given text.
    /// </summary>
    public void ShowItem(string name)
    {
		currentSelectPage       = 4;
        input.value             = name;
        SelectButtonSp.spriteName = selectButtonStr[currentSelectPage];     //选择了世界屏幕
        SetSelectButtonFont();
    }
	
	/// <summary>
	/// Each frame this rescales on a screen or camera change, builds and trims rows, pages in older
	/// rows, acts on the link flags from XmlDataParse, and closes floating panels on clicks.
	/// </summary>
	void Update () 
	{
		if (SW != Screen.width || SH != Screen.height || CamIndex != mCamera.orthographicSize) {
			SW 	= 	Screen.width;		
			SH 	= 	Screen.height;
			CamIndex = mCamera.orthographicSize;
			Panel.transform.localScale = new Vector3 (CamIndex, CamIndex, CamIndex);
		}
		// First batch: with 50 log entries and a cap of 32, indices 18 to 49 become rows; with 20
		// entries, all of them do.
		if (chatMessage.AllRecieveMessage.Count > 0 && isFirst) {
			//第一次进入时判定是否少于最大消息数，少于则全部显示
			if (chatMessage.AllRecieveMessage.Count > maxMessageCount) {
				for (int idx = chatMessage.AllRecieveMessage.Count - maxMessageCount; 
				    idx < chatMessage.AllRecieveMessage.Count; idx++)
                    AddChatMessage(chatMessage.AllRecieveMessage[idx], idx, false);
				ReedFromList (currentShowPage);
			} else {
				for (int idx = 0; idx < chatMessage.AllRecieveMessage.Count; idx++)
                    AddChatMessage(chatMessage.AllRecieveMessage[idx], idx, false);
				ReedFromList (currentShowPage);
			}
			messageCount = chatMessage.AllRecieveMessage.Count;
			isFirst = false;
		}//更新系统信息
		// After a switch to a non-All tab the cap equals the log size. Every older entry not yet a
		// row is then inserted at the front, newest first, walking down from Count - messObj.Count
		// - 1 to 0.
		if (currentShowPage != 0 && sysMsgFlag) {
			sysMsgFlag = false;
			if (messObj.Count < maxMessageCount) 
			{
				//从倒数大于最大消息数的开始加载
				for (int i = chatMessage.AllRecieveMessage.Count - messObj.Count - 1; i >= 0; i--) 
				{
					AddChatMessage(chatMessage.AllRecieveMessage[i], i, true);
				}
				ReedFromList(currentShowPage);
			}
		}
		//全部频道滑动到顶部附近时
		if (scrollBar.scrollValue <= 0.1f && chatMessage.AllRecieveMessage.Count > maxMessageCount 
			&& !isAdd && currentShowPage == 0) {
			// Page-in on the All tab. With a log of 100 and 32 rows, the cap becomes 48 and j runs
			// from 67 down to 52, inserting 16 older rows at the front. When the log lies between
			// cap - 16 and the cap, the loop runs to index 0 instead.
			isAdd = true;
			maxMessageCount = maxMessageCount + 16;									//增加最大消息数
			if (maxMessageCount >= 200) 
			{
				maxMessageCount = 200;
			}
			if (messObj.Count < maxMessageCount) 
			{
				if (chatMessage.AllRecieveMessage.Count >= maxMessageCount) 
				{
					for (int j = chatMessage.AllRecieveMessage.Count - messObj.Count - 1;
					     j >= chatMessage.AllRecieveMessage.Count - maxMessageCount; j--) {
                        AddChatMessage(chatMessage.AllRecieveMessage[j], j, true);
					}
				} else if (chatMessage.AllRecieveMessage.Count < maxMessageCount && 
				           	chatMessage.AllRecieveMessage.Count > maxMessageCount - 16) {
					for (int k = chatMessage.AllRecieveMessage.Count - messObj.Count - 1; k >= 0; k--) {
                        AddChatMessage(chatMessage.AllRecieveMessage[k], k, true);
					}
				}
			}
			//防止快速的拖动导致聊天记录重复
			Invoke("bbbb", 1f);
		}
		//当全部聊天面板里已经有超出32的记录，恢复32条消息
		if (scrollBar.scrollValue == 1.0f && currentShowPage == 0	//当面板滑动到最上方时
			&& messObj.Count > 32) {
			// Rows are kept oldest first, so removing from index 0 keeps the 32 newest. Each row's
			// coroutines are stopped before it is destroyed.
			for (int k = 0; k < messObj.Count - 32; k++) {
				messObj[k].chatText.StopAllCoroutines();
				DestroyObject(messObj[k].oj);
			}
			messObj.RemoveRange(0, messObj.Count - 32);
			maxMessageCount = 32;
		}
		//添加聊天消息
		if (chatMessage.AllRecieveMessage.Count > 0 && chatMessage.AllRecieveMessage.Count > messageCount 
			&& !isFirst) {
			// Every new entry from messageCount on becomes a row appended at the end.
			int i = messageCount;
			for (; i < chatMessage.AllRecieveMessage.Count; i++) {
                AddChatMessage(chatMessage.AllRecieveMessage[i], i, false);
			}
			//刷新当前记录显示
			ReedFromList (currentShowPage);
			//大于200条消息，删去200条信息之前的所有消息
			if (chatMessage.AllRecieveMessage.Count >= 200) 
			{
				// Once the log reaches 200, the rows and both log lists are cut to their newest
				// 199, and messageCount is reset so later indices match the shorter log. Both
				// lists must lose the same count, because AddChatMessage reads the type at the
				// same index as the text.
				if (messObj.Count >= 200) {
					for (int j = 0; j < messObj.Count - 199; j++) {
						messObj[j].chatText.StopAllCoroutines();
						DestroyObject(messObj[j].oj);
					}
					messObj.RemoveRange(0, messObj.Count - 199);
				}
				chatMessage.AllMessageType.RemoveRange(0, chatMessage.AllMessageType.Count - 199);
				chatMessage.AllRecieveMessage.RemoveRange(0, chatMessage.AllRecieveMessage.Count - 199);
				messageCount = chatMessage.AllRecieveMessage.Count;
			}
		}
		//加载完毕重置清除加载模式
		if(!isLoading)
        {
			// UnLoading acts only when isLoading is true, so the flag is set first. A z above -9
			// means the panel is not at the -10 depth that UnLoading sets.
			Vector3 v3 =  this.uiMessagePanel.transform.localPosition;
            if (v3.z > -9f)
            {
                isLoading = true;
                UnLoading();
            }
        }
        // XmlDataParse raises these flags when a parsed link asks for an item tip or a player
        // name. Each flag is cleared here so every request is handled once.
        if(_xmlDataParse != null && _xmlDataParse.isShowItem)
        {
			//显示物品浮动框
            StartCoroutine(TransformItemTip(_xmlDataParse.ItemAttr));
            _xmlDataParse.isShowItem = false;
        }
        if(_xmlDataParse != null && _xmlDataParse.isShowName)
        {
            _xmlDataParse.isShowName = false;
            NameStr		        = _xmlDataParse.NameStr;
            ClickName();
        }
		//当物品按钮面板打开时
        if (isShowItemPanel) {  
			//如果面板已经存在则显示物品面板
			if (SHowItemPanel != null && sp != null) {
				// Releases on the item panel itself are not counted, because ShowPanel reports
				// them through isClickPanel, which is cleared below. The second counted release
				// closes the panel.
				if (Input.GetMouseButtonUp (0) && !sp.isClickPanel) {
					showItemCount++;
					if (showItemCount > 1) {
						showItemCount = 0;
						if (SHowItemPanel != null) {				//关闭显示面板
							Destroy (SHowItemPanel);						//销毁显示面板
							SHowItemPanel = null;
							showTex = null;
							sp = null;
						}
						isShowItemPanel = false;
						return;
					}
				}
			//当鼠标离开浮动框或滑动框时
				if (sp.isClosePanel) {
					// isClosePanel closes the item panel at once and resets the click count.
					if (SHowItemPanel != null) {
						if (showItemCount > 0) {
							showItemCount = 0;
						}
						Destroy (SHowItemPanel);
						SHowItemPanel = null;
						showTex = null;
						sp = null;
					}
					isShowItemPanel = false;
					return;
				} else if (sp.isClickPanel) {
					sp.isClickPanel = false;
				}
            //否则新建一个显示物品面板
			} else if (Input.GetMouseButtonUp (0)) {
				// With only the player button panel open, the second mouse release destroys it.
				showItemCount++;
				if (showItemCount > 1) {
					showItemCount = 0;
					if (ButtonPanel != null) {
						Destroy (ButtonPanel);			//销毁ButtonPanel
						ButtonPanel = null;
					}
					isShowItemPanel = false;
				}
			}
		}
		//设置整体背景墙大小
		if (TopDownBG [0].width < _RightAnchor.localPosition.x * 2 || TopDownBG [0].height < _RightAnchor.localPosition.y *2) {
			int width = (int)(_RightAnchor.localPosition.x * 2 + 10);
			TopDownBG [0].width = TopDownBG [4].width = TopDownBG [3].width = TopDownBG [2].width = TopDownBG [1].width = width;
			TopDownBG [0].height = (int)(_RightAnchor.localPosition.y * 2 + 10);
		}

	}
	
	/// <summary>
	/// Sums the label heights of the rows visible on the current tab, using the same tab-to-type
	/// map as placeChatTextList. On the All tab every row counts.
	/// </summary>
	int CalculateChatTextWholeHeight()					//计算ChatText的总和高度
	{
		int wholeHeight = 0;
		for (int k = messObj.Count - 1; k >= 0; k--) {
			switch (currentShowPage) {
			case 6:
				if (messObj [k].type != 0) {
					continue;
				}
				break;
			case 5:
				if (messObj [k].type != 1) {
					continue;
				}
				break;
			case 4:
				if (messObj [k].type != 2) {
					continue;
				}
				break;
			case 3:
				if (messObj [k].type != 3) {
					continue;
				}
				break;
			case 2:
				if (messObj [k].type != 4) {
					continue;
				}
				break;
			case 1:
				if (messObj [k].type != 6) {
					continue;
				}
				break;
			}
			wholeHeight += messObj [k].chatText.label.height;	
		}
		return wholeHeight;

	}
	
	/// <summary>
	/// Re-arms the page-in in Update; it runs through Invoke.
	/// </summary>
	private void bbbb()					//是否点击前进按钮
	{
		isAdd = false;
	}
	
	/// <summary>
	/// Opens the player button panel for NameStr near the last clicked link: 200 units right and up
	/// at z -20, and no higher than 40 below the top anchor. Any open button panel or item panel is
	/// destroyed first, so only one exists. Each UIButtonMessage targets this object, so the
	/// panel's buttons call handlers such as siliao_Click here.
	/// </summary>
	private void ClickName()			//点击玩家名称的事件，打开角色按钮组面板
	{
		if (NameStr == Global.mInterClient.mMainCharacter.mName) 
		{
            Global.Alert("无法对自己进行操作！");
			return;
		}
		//如果本对象中已经存在角色名，销毁、创建预制物体
		if (ButtonPanel != null) 
		{
			Destroy (ButtonPanel);
			ButtonPanel			= null;
		}
		if (SHowItemPanel != null) 
		{
			Destroy (SHowItemPanel);
			SHowItemPanel		= null;
			showTex				= null;
			sp					= null;
			showItemCount		= 0;
		}
		ButtonPanel				= GameObject.Instantiate (ButtonPanelPref) as GameObject;
		ButtonPanel.transform.parent = transform;
		ButtonPanel.transform.position = ShowItemPos;
		ButtonPanel.transform.localPosition = new Vector3 (ButtonPanel.transform.localPosition.x + 200, ButtonPanel.transform.localPosition.y + 200, -20);

		if (ButtonPanel.transform.localPosition.y > this.mUIMsgReceive.TopAnchor.transform.localPosition.y - 40) {
			ButtonPanel.transform.localPosition = new Vector3(ButtonPanel.transform.localPosition.x, this.mUIMsgReceive.TopAnchor.transform.localPosition.y -40, ButtonPanel.transform.localPosition.z);	
		}

		

		ButtonPanel.transform.localScale = Vector3.one;		//设置UI大小不变，即1
		UIButtonMessage[] buttons = ButtonPanel.GetComponentsInChildren<UIButtonMessage> ();
		for (int i = 0; i < buttons.Length; i++) 
		{
			buttons [i].target = gameObject;
		}
		isShowItemPanel			= true;
	}
	
	/// <summary>
	/// Also clears NameStr, so later handlers see no selected player.
	/// </summary>
	void CloseButtonPanel()				//关闭角色按钮组面板
	{
		Destroy (ButtonPanel);
		ButtonPanel				= null;
		NameStr					= string.Empty;
	}
	
	
	
	/// <summary>
	/// Shows the item tip for a comma list whose first field is the item name and whose second is
	/// its type id. A missing or zero id is looked up by name. If the definition is not cached, the
	/// first call requests it and retries every second up to waitCount 3, so three retries in all;
	/// after that the tip is dropped.
	/// </summary>
	public IEnumerator TransformItemTip(string item_param,int waitCount = 0)				
	{
        if (waitCount > 0)
        {
            yield return new WaitForSeconds(1.0f);
        }

        
        string[] param = item_param.Split(',');
        if (param.Length > 0)
        {
            string name = param[0];
            int type_id = 0;
            if (param.Length > 1)
            {
                int.TryParse(param[1],out type_id);
            }

            if (type_id == 0)
            {
                type_id = FindItemID(name);
            }

            if (!Global.mInterClient.mItemDesp2.ContainsKey(type_id))
            {
                if (waitCount == 0)
                {
                    Global.mInterClient.GetItemDesp(type_id, name);
                    StartCoroutine(TransformItemTip(item_param, 1));
                }
                else if (waitCount < 3)
                {
                    StartCoroutine(TransformItemTip(item_param, waitCount+1));
                }
                yield break;
            }

            InterMsg.InterItem item = new InterMsg.InterItem();
            item.mTypeID = type_id;
            InterMsg.InterItemDef itemdesp = Global.mInterClient.mItemDesp2[type_id];
            item.mCritRate = itemdesp.mCritRate;
           



            // Lists of 31 fields or fewer are expanded to 32 fields of "0". Luck, max durability,
            // durability and combat value come from the definition, so indices 2 to 31 exist for
            // the parse below.
            if (param.Length <= 31)
            {
                string[] p = new string[32];
                for(int i=0;i<32;i++){
                    p[i] = "0";
                }
                for(int i=0;i<param.Length -1;i++){
                    p[i] = param[i];
                }
                p[2] = itemdesp.mLuck.ToString();
                p[3] = itemdesp.mDurationMax.ToString();
                p[4] = p[3];
                p[31] = itemdesp.mComatEffectiveness.ToString();
                param = p;
            }
            
            // Fields 2 to 31 are read in fixed order. A non-numeric field makes int.Parse throw,
            // and the coroutine ends without a tip.
            if (param.Length > 28)
            {
                item.mLuck          = int.Parse(param[2]);
                item.mDuraMax       = int.Parse(param[3]);
                item.mDuration      = int.Parse(param[4]);
                item.mItemFlags     = int.Parse(param[5]);
                item.mAddAC         = int.Parse(param[6]);
                item.mAddMAC        = int.Parse(param[7]);
                item.mAddDC         = int.Parse(param[8]);
                item.mAddMC         = int.Parse(param[9]);
                item.mAddSC         = int.Parse(param[10]);
                item.mProtect       = int.Parse(param[11]);
                item.mAddHp         = int.Parse(param[12]);
                item.mAddMp         = int.Parse(param[13]);
                item.mUpgradeCount  = int.Parse(param[14]);
                item.mStone1        = int.Parse(param[15]);
                item.mStone2        = int.Parse(param[16]);
                item.mStone3        = int.Parse(param[17]);
                item.mStone4        = int.Parse(param[18]);
                item.mStrongHp      = int.Parse(param[19]);
                item.mStrongMp      = int.Parse(param[20]);
                item.mStrongAc      = int.Parse(param[21]);
                item.mStrongAcMax   = int.Parse(param[22]);
                item.mStrongMac     = int.Parse(param[23]);
                item.mStrongMacMax  = int.Parse(param[24]);
                item.mStrongDc      = int.Parse(param[25]);
                item.mStrongDcMax   = int.Parse(param[26]);
                item.mStrongMc      = int.Parse(param[27]);
                item.mStrongMcMax   = int.Parse(param[28]);
                item.mStrongSc      = int.Parse(param[29]);
                item.mStrongScMax   = int.Parse(param[30]);
                item.mComat_effectiveness = int.Parse(param[31]);
                mUIMsgReceive.itemTipPanel.Init(item, 0, string.Empty, true, true);// 显示物品浮动面板
            }

        }
	
	}
    /// <summary>
    /// Scans the cached definitions in order and returns the type id of the first one whose name
    /// matches exactly. It returns 0, which TransformItemTip treats as unknown, when none matches.
    /// </summary>
    private int FindItemID(string name)
    {
        Dictionary<int, InterItemDef> dic = Global.mInterClient.mItemDesp2;
        foreach (KeyValuePair<int, InterItemDef> kvp in dic)
        {
            if (kvp.Value.mName == name)
            {
                return kvp.Value.mTypeID;
            }

        }
        return 0;
    }
	/// <summary>
	/// Builds the icon path data/i/&lt;converted icon id&gt;.png from currentID, looking it up
	/// under a lock on the shared definition table; a failed lookup returns without changes. The
	/// texture is loaded and applied only when url equals that path and a tip texture exists.
	/// </summary>
	public void Update_RoleIcon(string url)
	{
		Texture2D temp 	= 	new Texture2D (1, 1);
		byte[] bs 			= 	null;
		string itemstr;
		string shortPath;
		lock (Global.mInterClient.mItemDesp2)
        {
			try
            {
				itemstr = ToolsID2String.tran(Global.mInterClient.mItemDesp2[currentID].mIconID);
				shortPath = "data/i/" + itemstr + ".png";
			} 		catch
            {
				return;
			}
		}
		if (shortPath == url && showTex != null) 
		{
			bs = Global.netload.LoadData(shortPath,1031);
			if (bs != null) 
			{
				temp = Global.byte2texture (bs);
				if (temp != null) 
				{
					Material _itemMater = new Material(Item_Shader);
					_itemMater.mainTexture = temp;
					showTex.material = _itemMater;
					temp = null;
					_itemMater = null;
				}
			}
		}	
	}
	
	/// <summary>
	/// Converts simple HTML to NGUI markup: &lt;font color='#ff0000'&gt;x&lt;/font&gt; becomes
	/// [ff0000]x, and &lt;br&gt; or &lt;br/&gt; become newlines.
	/// </summary>
	private string TipStringHander(string desp)
	{
		if (!string.IsNullOrEmpty (desp))
        {
			desp	            =   desp.Replace("<br>",			"\n");
			desp	            =   desp.Replace("<br/>",			"\n");
			desp	            =   desp.Replace("</br>",			string.Empty		);
			desp	            =   desp.Replace("<font color='#",	"[");
			desp	            =   desp.Replace("'>",				"]");
			desp	            =   desp.Replace("</font>",			string.Empty		);
		}
		return desp;
	}
	
	/// <summary>
	/// Turns log entry count into a row. A live append (isInserst false) sets messageCount to count
	/// + 1 and resets the scroll: past 13 entries it keeps the current clip offset, otherwise it
	/// snaps to 0. The text is the type's colour, its tag, a colour reset, then the message, so
	/// type 4 gives [7030a0][世界][-] hello.
	/// </summary>
	private void AddChatMessage (string text,int count,bool isInserst)	//添加ChatText
	{
		if (!isInserst) //是否刷新对话列表
        {
			messageCount	    =   count + 1;								//最新消息位置
			if (messageCount > 13) 
			{
				ResetScrollView(uiMessagePanel.clipOffset.y);				//当聊天记录超出聊天面板一定值时保持聊天面板的裁剪位置
			} 
			else 
			{
				ResetScrollView();
			}
		}
		var tempStr							=	new StringBuilder();		//拼接聊天框字符串
		tempStr.Append (colorStr			[	chatMessage.AllMessageType	[count]		] )//频道颜色字符
			.Append(ChanelStr				[	chatMessage.AllMessageType	[count]		] )//频道名称
			.Append("[-] ")														//拼接颜色取消符
			.Append(text);														//添加消息
		GameObject chatDemo					=	NGUITools.AddChild				(	uiMessagePanel.gameObject	,changePref );			//添加整合预制脚本
		ChatText chatText					=	chatDemo.GetComponent<ChatText>	(	);																					//获取预制整合脚本
		// The row width is the clip width less 35.
		chatText.init(this, fontSize, (int)uiMessagePanel.baseClipRegion.z - 35, chatMessage.AllMessageType[count], tempStr.ToString(), true);	//初始化Chatext脚本，传入当前聊天频率
		MessObj mes										=	new	MessObj();
		mes.chatText									=	chatText;
		mes.oj											=	chatDemo;
		mes.type										=	chatMessage.AllMessageType[count];
		// Older rows go to the front while the row count is within the cap. The new row is parked
		// at z -10000, then a coroutine stacks it above the current first row. An older row beyond
		// the cap is destroyed at once.
		if(isInserst && messObj.Count <= maxMessageCount)														//当当前聊天条数小于最大聊天条数开始
		{
			//将聊天记录挂在实际显示的最上方的记录的下方并从messableObject的最上方添加新的记录
			if(messObj.Count > 0)
			{
				chatText.transform.localPosition    =   new Vector3 (0, 0, -10000);
				chatText.StartCoroutine(chatText.AppendAttachChatTextTop(messObj[0].chatText));
			}
			messObj.Insert(0,mes);
		} 
		else if (!isInserst) 
		{
			messObj.Add(mes);													//从最后添加一个聊天记录
		}
		else 																	//超出最大条数则销毁
		{
			mes.chatText.StopAllCoroutines();
			Destroy(mes.oj);
		}
		//根据当前的显示页面隐藏不包含对应消息频率的chaext
		switch (currentShowPage) 
		{
		// Hides the row when it does not belong to the tab shown, using the same tab-to-type map
		// as placeChatTextList.
		case 6:
			if (mes.type != 0) {
				mes.oj.SetActive(false);
			}
			break;
		case 5:
			if (mes.type != 1) {
				mes.oj.SetActive(false);
			}
			break;
		case 4:
			if (mes.type != 2) {
				mes.oj.SetActive(false);
			}
			break;
		case 3:
			if (mes.type != 3) {
				mes.oj.SetActive(false);
			}
			break;
		case 2:
			if (mes.type != 4) {
				mes.oj.SetActive(false);
			}
			break;
		case 1:
			if (mes.type != 6) {
				mes.oj.SetActive(false);
			}
			break;
		}
		// During the first batch, Update relayouts once after all the rows, so the per-row
		// relayout is skipped.
		if (!isInserst && !isFirst) 												//当不是初始化聊天记录时调用刷新聊天界面函数
		{
			ReedFromList (currentShowPage);
		}
	}
	
	/// <summary>
	/// Moves the panel down by y and shifts its clip offset by y, so the clip window moves while
	/// the content stays on screen. A y of 0 returns to the start position.
	/// </summary>
	private void ResetScrollView (float y = 0) 									
	{
		//y=0即使将聊天板子重置到最低部，y不为0是将聊天板子的上方的聊天记录剪切只显示一个框大小所有聊天记录看作整体上/下移
		uiMessagePanel.transform.localPosition = new Vector3 (uiMessagePanel.transform.localPosition.x,
		                                                      -y, 
		                                                      uiMessagePanel.transform.localPosition.z);
		uiMessagePanel.clipOffset 			= new Vector2 (0, y );  
	}
	
	/// <summary>
	/// Starts a relayout: sets isLoading, shows the loading indicator and puts the panel at z 0.
	/// </summary>
	private void Loading ()														//加载时重置聊天面板位置
	{
		isLoading = true;
        mUIMsgReceive.JiaZai.SetActive(true);
		uiMessagePanel.transform.localPosition  = new Vector3 (uiMessagePanel.transform.localPosition.x,
		                                                       uiMessagePanel.transform.localPosition.y, 
		                                                       0); 												
	}
	
	/// <summary>
	/// Acts only while isLoading is true. It restores the clip centre saved in Start, hides the
	/// indicator, and puts the panel back at its start y and z -10.
	/// </summary>
	private void UnLoading () 													//关闭加载
	{
		if (isLoading) 
		{
			isLoading = false;
			uiMessagePanel.clipRange = new Vector4(uiMessagePanel.clipRange.x, CenterX, uiMessagePanel.clipRange.z, uiMessagePanel.clipRange.w );
			mUIMsgReceive.JiaZai.SetActive(false);
			//将聊天面板的位置重置到Y轴为中线
			uiMessagePanel.transform.localPosition = new Vector3 (uiMessagePanel.transform.localPosition.x,
			                                                      messagePos.y, -10); 								
		}
	}
	
	/// <summary>
	/// Does anything only when the tab changed. The non-All tabs raise the cap to the whole log and
	/// set sysMsgFlag, so Update inserts every older entry. The relayout is delayed 0.1 s through
	/// SetReed, cancelling any pending one, so quick tab clicks cause a single relayout. Any
	/// SpringPanel on the message panel is disabled.
	/// </summary>
	void ShowCurrentPage()														//显示对话列表的类型选择为1-7 类型
	{
		if (currentShowPage != lastShowPage) {
			Loading();
			TopButtonSp[currentShowPage].spriteName = topButtonStr[currentShowPage] + "1";//设置顶部按钮sprite的1
			TopButtonSp[lastShowPage].spriteName	= topButtonStr[lastShowPage]	+ "2";//设置顶部按钮sprite的2
			TopButtonSp[currentShowPage].MakePixelPerfect();							//设置顶部按钮sprite完全像素
			TopButtonSp[lastShowPage].MakePixelPerfect();
			if (currentShowPage != 0)  
			{
				maxMessageCount			= 	chatMessage.AllRecieveMessage.Count;//非全部页面时最大消息数设为全部消息数
				sysMsgFlag				= 	true;								//系统消息显示
			}
			scrollBar.scrollValue		=	0;									//重置滑动条
			scrollBar.scrollValue		=	1;
			SpringPanel sp = uiMessagePanel.GetComponent<SpringPanel>();		//获取接到滑动窗口上的游戏脚本
			if (sp != null) 
			{
				sp.enabled = false;												//然后关闭
			}
			CancelInvoke("SetReed");											//取消之前的刷新调用
			Invoke("SetReed",0.1f);
		}
	}
	
	/// <summary>
	/// Opening slides button i to y 60*(i+1), each move 0.05 s longer than the one before; buttons
	/// already above 37*(i+1) are left alone. Closing slides every button at or above y 0 back to
	/// the origin.
	/// </summary>
	private void ShowChatChanel()												//显示聊天频道面板
	{
		if (isShowChatChanel) 
		{
			for(int i = 0; i < LowButton.Length; i++)
            {
				if(LowButton[i].transform.localPosition.y <= 37*(i+1))			//如果按钮中点小于区域
                {
					iTween.MoveTo(LowButton[i],iTween.Hash("position",new Vector3(LowButton[i].transform.localPosition.x,60*(i+1),LowButton[i].transform.localPosition.z),"islocal",true,"time",0.05f *(i+1),"EaseType",iTween.EaseType.linear));
                        // 按钮组滑动出来
				}
			}
		} 
		else 
		{
			for(int i = 0; i < LowButton.Length; i++)
            {
				if(LowButton[i].transform.localPosition.y >= 0)						//如果按钮中点大于区域
                {
					iTween.MoveTo(LowButton[i],iTween.Hash("position",new Vector3(0,0,0),"islocal",true,"time",0.05f *(i+1),"EaseType",iTween.EaseType.linear));
			        // 按钮组滑入收起
				}
			}
		}
	}
	
	/// <summary>
	/// Masks URL, url, vrl and VRL in the typed text as ***, appends the GPS link, then renames
	/// [url= and [/url] to [vrl= and [/vrl]. Masking runs before the append, so a GPS link is only
	/// renamed. Private sends drop the first character, which is the space left after the target
	/// name.
	/// </summary>
	private void SendMessageToServer(int type,string text,string target,string GPS)			//发送消息函数
	{
		var temp	= new	StringBuilder();
		temp.Append(text).Replace("URL","***").Replace("url","***").Replace("vrl","***").Replace("VRL","***").Append(GPS).Replace("[url=","[vrl=").Replace("[/url]","[/vrl]");//经行编码
		text		= 	temp.ToString();

		// Types outside 0 to 5 send nothing.
		switch (type) 																			//根据选择的消息频道进行发送
		{
		//私聊发送
		case 0:
			Global.mInterClient.PrivateChat(target,text.Substring(1),NewShowItemPos);
			break;
		//普通发送
		case 1:
			Global.mInterClient.NormalChat(text,NewShowItemPos);
			break;
        //队伍发送
		case 2:
			Global.mInterClient.GroupChat(text, NewShowItemPos);
			break;
		//公会发送
		case 3:
			Global.mInterClient.GuildChat(text,NewShowItemPos);
			break;
		case 4:
			Global.mInterClient.WorldChat(text,NewShowItemPos);
			break;
		case 5:
			Global.mInterClient.HornChat(text,NewShowItemPos);
			break;
		}
	}
	
	private void ReedFromList(int currentType)
	{
		StartCoroutine(placeChatTextList(currentType));
	}
	
	/// <summary>
	/// Lays out rows one frame after the request. Walking from the newest row back, it shows rows
	/// whose type matches the tab; the All tab shows every row and the world tab also shows type 5.
	/// The first shown row attaches to the panel and each later one on top of the previous, then
	/// the loading state ends.
	/// </summary>
	IEnumerator placeChatTextList(int currentType)									//显示说话时所在的类型页面，即信息类型
	{
		yield return null;
		//选择显示的类型
		int currentMessageType = 0;
		switch (currentType) 		//根据传过来的值selectField
		{
		case 1:															//系统
			currentMessageType = 6;
			break;
		case 2:															//世界
			currentMessageType = 4;
			break;
		case 3:															//公会
			currentMessageType = 3;
			break;
		case 4:															//队伍
			currentMessageType = 2;
			break;
		case 5:															//普通
			currentMessageType = 1;
			break;
		case 6:															//私聊
			currentMessageType = 0;
			break;
		}
		
		last = null;
		for (int i = messObj.Count - 1; i >= 0; i--) {
			if (messObj [i].oj != null) {
				//将不是当前页面的本身类型的对象隐藏，世界页面同时显示传音消息
				if (currentType != 0 && currentMessageType != messObj[i].type
				    && (currentType != 2 || messObj[i].type != 5))
				{
                    messObj [i].oj.SetActive (false);
				}
				else
				{																		//显示页面消息
					messObj [i].oj.SetActive (true);
					ChatText ct = 	messObj [i].chatText;
					if (last == null) 
					{
						ct.AttachPanel (uiMessagePanel);
					} else {
						ct.AttachChatTextTop (last);
					}
					last = ct;
				}
			}
		}
		UnLoading ();
	}
	
	void SetReed ()
	{
		ReedFromList (currentShowPage);
	}
	
	void SetScrollBar ()
	{
		scrollBar.scrollValue = 1;
	}
	
	/// <summary>
	/// Appends a quick phrase to the input and hides any warning.
	/// </summary>
	public void HighSpeedTalk (string text)
	{
		input.value += text;
		SetWarningActive ();
	}
	
	public void CloseHighSpeed ()
	{
		Destroy (HighSpeedPanel);
		HighSpeedPanel = null;
	}
	
	void SetWarningActive ()
	{
		Warning.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Closes the whole chat first through CloseButton_Click, then sends a message carrying the
	/// selected name through Global.mUIReceive and closes the button panel.
	/// </summary>
	void ckzb_Click ()
	{
		CloseButton_Click();
		Msgparam temp 		= new Msgparam ();
		temp.msgType 		= 0x00000F03;
		temp.msgDirection 	= 1;
		temp.param 			= NameStr;
		Global.mUIReceive.SendMessage("uiToui", temp);
		CloseButtonPanel ();
	}
	
    void jwhy_Click()
    {
        Msgparam temp = new Msgparam();
        temp.msgType = 0x00000202;
        temp.param     = NameStr;
        Global.mUIReceive.SendMessage("uiToui", temp);
        CloseButtonPanel();
    }

	void siliao_Click ()
	{
		SelectTalkChanel (false,NameStr);
		CloseButtonPanel ();
	}
	
	/// <summary>
	/// Calls FriendChange for the selected name with the value 20, then closes the panel.
	/// </summary>
	void lahei_Click () 
	{
        Global.mInterClient.FriendChange(NameStr, 20);
		CloseButtonPanel ();
	}
	
	/// <summary>
	/// Refuses the player's own name; otherwise sends a message carrying the name and closes the
	/// panel.
	/// </summary>
	void yqzd_Click ()
	{
		if (NameStr == Global.mInterClient.mMainCharacter.mName) 
		{
            Global.Alert("不能邀请自己组队！");
			return;
		}
		Msgparam temp = new Msgparam ();
		temp.msgType = 0x00000102;
		temp.param = NameStr;
		Global.mUIReceive.SendMessage ("uiToui", temp);
		CloseButtonPanel ();
	}
	
	/// <summary>
	/// The face button's GameObject name is its face number. Faces 1 to 20 append [%n%] to the
	/// input for everyone; higher numbers need VIP time, or else the VIP purchase panel opens. A
	/// name that is not a number parses as 0 and does nothing.
	/// </summary>
	private void SelectFace (GameObject sender)		//放置表情
	{
		if (sender != null) 
		{
			int state = 0;
			int.TryParse (sender.name, out state);
			if(state > 0 && state <= 20)
			{
				input.value = input.value + "[%" + sender.name + "%]";
			}
			else if (state > 20 )
			{
				if (UIMsgReceive.VIPTIME > 0) 
				{
					input.value = input.value + "[%" + sender.name + "%]";
				}
				else
				{
                    _xmlDataParse.ShowBuyVIPPanel(1);
				}
			}
		}
	}
	
	/// <summary>
	/// Toggles the quick-phrase panel and closes the face panel. The panel opens half a screen
	/// width minus 60 to the right, at z -20.
	/// </summary>
	private void HighSpeedButton_click ()		//点击高速社聊按钮后
	{
		mFacePanel.SetActive(false);																//表情面板关闭
		if (this.HighSpeedPanel == null) {
			this.HighSpeedPanel = NGUITools.AddChild(this.Panel, this.HighSpeedPref);				//在父级目录添加高速社聊面板//添加子节点
			this.HighSpeedPanel.transform.localPosition = new Vector3(Screen.width / 2f - 60, 0, -20);	//预制本地位置
			this.HighSpeedPanel.transform.localScale = Vector3.one;
		}
		else{
			Destroy(this.HighSpeedPanel);
			HighSpeedPanel = null;
		}
	}
	
	private void OtherClick ()							//点击Chat的Panel时发送事件
	{
		Msgparam temp = new Msgparam ();
		temp.msgType = 0x00003000;						//单击
		temp.param = gameObject;						//将Chat的Panel脚本做参数
		Global.mUIReceive.SendMessage ("uiToui", temp);
	}
	
	/// <summary>
	/// Destroys every row after stopping its coroutines, saves the send channel to
	/// Global.lastChatType for SelectTalkChanel(true), and sends a message through
	/// Global.mUIReceive.
	/// </summary>
	private void CloseButton_Click ()					//隐藏聊天对话框
	{
		for (int i = 0; i < messObj.Count; i++) 
		{
			messObj [i].chatText.StopAllCoroutines();
			DestroyObject (messObj [i].oj);
		}
		messObj.RemoveRange (0, messObj.Count);
		Global.lastChatType = currentSelectPage;
		Msgparam temp = new Msgparam ();
		temp.msgType = 0x00000c01;						//关闭聊天界面的信息
		Global.mUIReceive.SendMessage ("uiToui", temp);
		temp = null;
	}
	
	private void CurrentChatButton_Click ()				//聊天频率按钮点击
	{
		isShowChatChanel = !isShowChatChanel;			//切换聊天频道面板的开关
		ShowChatChanel ();								//面板滑动
	}
	
	private void SendMesButton_Click ()					
	{
		SendMesButton_Click (string.Empty);				//发送消息按钮点击
	}
	
	/// <summary>
	/// Sends the input, or only the GPS link when the text is empty, on currentSelectPage. The
	/// checks run in order: item tag, VIP faces, a 496-byte UTF-8 limit, then the channel rules.
	/// Empty text with no GPS shows the warning for 1.5 s.
	/// </summary>
	private void SendMesButton_Click (string GPS)		//发送消息按钮函数 
	{
		mFacePanel.SetActive(false);
		string text = input.value;	
		NewShowItemPos = int.MaxValue;
        // For ##12,Sword## the digits before the comma, 12, become NewShowItemPos. Only the first
        // match counts.
        Regex reg                   = new Regex("##\\d+,\\S+?##");                              //判定是否包含物品信息 数字+逗号+中英文字母组合成包含##符号的中间层信息
		Match m						= reg.Match (text);
		if (m.Success)                                                                          //若成功，则将物品信息进行转化为字符串
        {
			string value			=	m.Value;
			int tempint;
			if (value.Contains(",") && int.TryParse(value.Substring(2,value.IndexOf(",") - 2), out tempint)) {
				NewShowItemPos		= 	tempint;
			} else {
				NewShowItemPos		=  int.MaxValue;
			}
		}
		//没有VIP则不能使用VIP表情
		if (UIMsgReceive.VIPTIME <= 0) {
			// Without VIP time, any [%n%] with n above 20 clears the input and aborts. For [%21%],
			// trimming two characters from the front and the back leaves 21.
			reg			= new Regex (@"\[%\d+?%]");				//判定是否使用VIP表情
			MatchCollection mc = reg.Matches (text);				//获取所有字符
			if (mc.Count > 0) 
			{
				string filter	=	string.Empty;
				int bb =0;
				foreach (Match temp in mc) 
				{
					filter		=	temp.Value.Substring (2,temp.Value.Length - 4);
					if (int.TryParse (filter, out bb)) 
					{
						if (bb > 20) 
						{
							Global.Alert("不能发送VIP表情，请重新输入！");
							input.value = string.Empty;
							return;
						}
					}

				}
			}
		}
		//检测消息输入是否超出限制
		Encoding coding		= 	Encoding.GetEncoding ("UTF-8");
		int i				= 	0;
		if (null != coding)
			i				=	coding.GetByteCount (text);
		// The limit counts UTF-8 bytes, so each Chinese character costs 3: 165 of them (495 bytes)
		// pass, and 166 (498 bytes) are refused.
		if (i > 496)
        {
            Global.Alert("发送字数超过限制，请重新输入！");
			return;
		}
		// Private sends save their own trimmed text further down instead.
		if (currentSelectPage != 0) 
		{
			Global.saveLastWords = input.value;
		}
		if (text.Length >= 1 || GPS != string.Empty)
		{
			// Private input has the form /Name text. With target Bob, /Bob hi gives Substring(4) =
			// " hi", and SendMessageToServer drops the space. A missing target, or text shorter
			// than the name, adds a type-6 notice to the log and alerts. After a send, the input
			// is reset to /Name for the next line.
			if (currentSelectPage == 0) 	//私聊
			{
				//如果私聊名字为空,终止函数并给予警告
				if (TargetName == string.Empty || TargetName == null)
				{
					chatMessage.AllMessageType.Add(6);
					chatMessage.AllRecieveMessage.Add("缺少私聊对象!!");
                    Global.Alert("缺少私聊对象!!");
					return;
				}
				string temp;
				try
				{
					temp					=	text.Substring (TargetName.Length+1);
				}
				catch
				{
					chatMessage.AllMessageType.Add(6);
					chatMessage.AllRecieveMessage.Add("缺少私聊对象!!");
                    Global.Alert("缺少私聊对象!!");
					return ;
				}
				SendMessageToServer		(0,temp,TargetName,GPS);
				Global.saveLastWords	=	temp;
				Global.saveLastName		=	TargetName;
				input.value				= "/" + TargetName + " ";
			} 
            //世界
            else if (currentSelectPage == 4)
            {
                // World needs level 30 or higher and at least 20 scaled seconds since the last
                // world send. The same text can go at most 4 times in a row: the first send sets
                // the count to 1, each repeat adds 1, and the repeat that reaches 5 is refused
                // without updating the time.
                if (Global.mInterClient.mMainCharacter.mLevel < 30)
                {
                    Global.Alert("30级后才能发送世界消息");
                }
                else if (Time.time - LastWorldChatTime > 20 * Time.timeScale)
                {
                    if (input.value == LastWorldChatMessage)
                    {
                        LastWorldChatIndex++;
                        if (LastWorldChatIndex >= 5)
                        {
                            Global.Alert("您已经重复说过同一句话了，换一句吧？");
                            return;
                        }
                        else
                        {
                            LastWorldChatTime = Time.time;
                            LastWorldChatMessage = text;
                            input.value = string.Empty;
                            SendMessageToServer(currentSelectPage, text, string.Empty, GPS);
                        }
                    }
                    else
                    {
                        LastWorldChatIndex = 1;
                        LastWorldChatTime = Time.time;
                        LastWorldChatMessage = text;
                        input.value = string.Empty;
                        SendMessageToServer(currentSelectPage, text, string.Empty, GPS);
                    }
                }
                else
                {
                    // Seconds left, truncated: with timeScale 1 and 7.5 s elapsed this shows 12.
                    int idx = (int)(20 - (Time.time - LastWorldChatTime) / Time.timeScale);
                    Global.Alert("世界频道发言还需间隔" + idx + "秒！");
                }
            }
			else if (currentSelectPage == 2) 
			{
				//判定是否已经在队伍内再进行相关消息的处理否则终止函数
				if (Global.mInterClient.mMainCharacter.mGroupMembers.Count < 1) 
				{
					// Team chat needs at least one group member; otherwise the input is kept.
					Global.Alert("您未加入任何队伍，不能发言");
				}
				else 
				{
					input.value		= string.Empty;
					SendMessageToServer (currentSelectPage,text,string.Empty,GPS);
				}
			} 
			else if (currentSelectPage == 3) 
			{
				//判定是否已经在公会内再进行相关消息的处理否则终止函数
				if (Global.mInterClient.mMainCharacter.mGuildTitle == 0 
				    || Global.mInterClient.mMainCharacter.mGuildTitle == 101) 
				{
					// Guild titles 0 and 101 are refused, and the input is kept.
					Global.Alert("您未加入任何公会,不能发言");
				}
				else 
				{
					input.value = string.Empty;
					SendMessageToServer (currentSelectPage,text,string.Empty,GPS);
				}
			} 
			else 
			{
				input.value		= string.Empty;
				SendMessageToServer (currentSelectPage,text,string.Empty,GPS);
			}
		} 
		else 
		{
			Warning.gameObject.SetActive(true);
			Warning.text	=	warn;
			CancelInvoke("SetWarningActive");
			Invoke("SetWarningActive",1.5f);
		}
	}
	
	/// <summary>
	/// Echoes the player's own sent message into the log, adding text and type together so both
	/// lists keep the same indices. Type 0 reads "你对 target 说" with a link to the target. Other
	/// types start with a link to the player's own name and a VIP tag when VIP time remains. Type 5
	/// also plays on the trumpet banner, with a wider gap after the name for VIP.
	/// </summary>
	public void GetResMsg (int state,string msg,string target_name = "") 
	{
		if (!string.IsNullOrEmpty (msg)) 
		{
			msg							= ChatMessage.ItmeFilter 	(	msg	);
			msg							= 	chatMessage.ReplaceTag 		(	msg,		false	);
			string VIP_tag				= 	UIMsgReceive.VIPTIME >	0 	? 	
				" [ff9900] [VIP][-]" 	:	string.Empty;
			if (state == 0) 
			{
				string responsemes = "你对[url=event:local_name_" + target_name + "][00FF00][ " + target_name + " ][-][/url] 说: " + msg;
				chatMessage.AllRecieveMessage.Add(responsemes);
				chatMessage.AllMessageType.Add(state);
			} else 
			{
				string content = "[url=event:local_name_" + Global.mInterClient.mMainCharacter.mName + "][00FF00][ " + Global.mInterClient.mMainCharacter.mName + " ][-][/url]" + VIP_tag + "  : " + msg;
				chatMessage.AllRecieveMessage.Add(content);
				chatMessage.AllMessageType.Add(state);
			}
			if (state == 5) {
				if(UIMsgReceive.VIPTIME > 0)
				{
					chatMessage.trumpet.Init("[00FF00][ " + Global.mInterClient.mMainCharacter.mName + " ][-]\u3000\u3000: ",msg,true);
				}
				else
				{
					chatMessage.trumpet.Init("[00FF00][ " + Global.mInterClient.mMainCharacter.mName + " ][-]: ",msg,false);
				}

			}
		}
	}
	
	private void Input_Click () 			//在输入框点击
	{
		Warning.gameObject.SetActive(false);	//警告不显示
	}
	
	private void FaceButtonClick () 		//点击表情Button时
	{
		if (this.HighSpeedPanel != null) 
		{
			CloseHighSpeed();					//关闭高速社聊
		}
		if (mFacePanel.activeSelf) 
		{
			mFacePanel.SetActive(false);		//关闭表情面板
		}
		else 
		{
			mFacePanel.SetActive(true);			//打开表情面板
		}
	}
	
	/// <summary>
	/// Builds a GPS link from the map id and the target's logical X and Y, shown as the map name
	/// and X.Y. It sends the link through SendMesButton_Click, which appends it to the typed text.
	/// </summary>
	private void SendGPSPos()				//共享位置
	{
		string gps = "[url=event:local_GPS_" + Global.mInterClient.mMap.mMap_ID
			+ "_" + DisplayMap.mTarget.mLogicPositionX
			+ "_" + DisplayMap.mTarget.mLogicPositionY
			+ "][00f2e7] 坐标 | " + Global.mInterClient.mMap.mName
			+ "【" + DisplayMap.mTarget.mLogicPositionX
			+ "." + DisplayMap.mTarget.mLogicPositionY
			+ "】[-][/url]";																			//获得坐标
		SendMesButton_Click(gps);
	}
	
	private void SelectPerChatButton_Click () //单选点击私聊按钮选中私聊频道
	{
		isShowChatChanel			= false;		//关闭聊天频道面板
		ShowChatChanel ();
		currentSelectPage			= 0;
		SelectButtonSp.spriteName	= selectButtonStr [currentSelectPage];	//私聊按钮
		SetSelectButtonFont ();
	}
	
	private void SelectCommonButton_Click () 		//点击 普通 按钮选中普通频道
	{
		isShowChatChanel			= false;		//关闭聊天频道面板
		ShowChatChanel ();
		currentSelectPage			= 1;
		SelectButtonSp.spriteName	= selectButtonStr [currentSelectPage];	//普通聊天按钮
		SetSelectButtonFont ();//调整底部Label
	}
	
	private void SelectTeamButton_Click () 			//单选点击 队伍 按钮时
	{
		isShowChatChanel			= false;
		ShowChatChanel ();
		currentSelectPage			= 2;
		SelectButtonSp.spriteName	= selectButtonStr [currentSelectPage];	//队伍背景
		SetSelectButtonFont ();
	}
	
	private void SelectGuildButton_Click () 		//点击公会按钮
	{
		isShowChatChanel			= false;
		ShowChatChanel ();
		currentSelectPage			= 3;
		SelectButtonSp.spriteName	= selectButtonStr [currentSelectPage];	//公会
		SetSelectButtonFont ();
	}
	
	private void SelectWorldButton_Click () 		//点击世界按钮
	{
		isShowChatChanel			= false;
		ShowChatChanel ();
		currentSelectPage			= 4;
		SelectButtonSp.spriteName	= selectButtonStr [currentSelectPage];	//世界
		SetSelectButtonFont ();
	}
	
	private void SelectTrumpetButton_Click () 		//点击传音按钮
	{
		isShowChatChanel			= false;
		ShowChatChanel ();
		currentSelectPage			= 5;
		SelectButtonSp.spriteName	= selectButtonStr [currentSelectPage];	//传音
		SetSelectButtonFont ();
	}
	
	/// <summary>
	/// Has the same effect as SelectTrumpetButton_Click.
	/// </summary>
	private void SelectBugleButton_Click () 		//点击小喇叭 选定传音频道
	{
		isShowChatChanel				=	false;
		ShowChatChanel ();
		currentSelectPage				=	5;
		SelectButtonSp.spriteName		=	selectButtonStr [currentSelectPage];
		SetSelectButtonFont ();								//确认传音频道为当前页面
	}
	
	/// <summary>
	/// Each tab button saves the old tab, sets the new one, relayouts and resets the scroll. The
	/// tabs other than All and system also switch the send channel to match.
	/// </summary>
	private void ShowAllButton_Click () 		//点击 全部
	{
		lastShowPage		= currentShowPage;
		currentShowPage		= 0;
		ShowCurrentPage ();						//显示对话列表为全屏
		ResetScrollView (0);					//重置滚动板
	}
	
	private void ShowSystemButton_Click () 		//点击 系统
	{
		lastShowPage		= currentShowPage;
		currentShowPage		= 1;
		ShowCurrentPage ();
		ResetScrollView (0);
	}
	
	/// <summary>
	/// World tab 2 pairs with send channel 4.
	/// </summary>
	private void ShowWorldButton_Click () 		//点击 世界
	{
		lastShowPage = currentShowPage;
		currentShowPage = 2;
		currentSelectPage = 4;									//选择的频道更换为世界 
		SelectButtonSp.spriteName = selectButtonStr [currentSelectPage];
		SetSelectButtonFont ();
		ShowCurrentPage ();			//计算聊天记录
		ResetScrollView (0);		//调整聊天面板位置
	}
	
	private void ShowGuildButton_Click () 		//点击 公会
	{
		lastShowPage = currentShowPage;
		currentShowPage = 3;
		currentSelectPage = 3;
		SelectButtonSp.spriteName = selectButtonStr [currentSelectPage];
		SetSelectButtonFont ();
		ShowCurrentPage ();
		ResetScrollView (0);
	}
	
	private void ShowTeamButton_Click () 		//点击 队伍
	{
		lastShowPage = currentShowPage;
		currentShowPage = 4;
		currentSelectPage = 2;
		SelectButtonSp.spriteName = selectButtonStr [currentSelectPage];
		SetSelectButtonFont ();
		ShowCurrentPage ();
		ResetScrollView (0);
	}
	
	private void ShowCommonButton_Click () 		//点击 普通
	{
		lastShowPage = currentShowPage;
		currentShowPage = 5;
		currentSelectPage = 1;
		SelectButtonSp.spriteName = selectButtonStr [currentSelectPage];
		SetSelectButtonFont ();
		ShowCurrentPage ();
		ResetScrollView (0);
	}

	private void ShowPerChatButton_Click () 	//点击 私聊
	{
		lastShowPage = currentShowPage;
		currentShowPage = 6;
		currentSelectPage = 0;
		SelectButtonSp.spriteName = selectButtonStr [currentSelectPage];
		SetSelectButtonFont ();
		ShowCurrentPage ();
		ResetScrollView ();
	}
	
	public void onBtnDemoClicked(GameObject sender)
	{
	}

    /// <summary>
    /// Records the link position for placing the panel, then lets XmlDataParse handle the link;
    /// Update acts on the flags it raises.
    /// </summary>
    public void onLinkClicked(GameObject sender)						//点击链接文本
    {
        NGUILinkText text = sender.GetComponent<NGUILinkText>();
        if (text != null)
        {
            ShowItemPos = text.transform.position;
            if (_xmlDataParse != null)
            {
                _xmlDataParse.ParseLinkText(text.linkText, string.Empty, false, 0);
            }
        }
    }
	
	private void BugleSound ()
	{
		Global.OpenCloseSound ();
	}
	
	/// <summary>
	/// Records the row's position, then passes the link to GotoTheTarget.
	/// </summary>
	public void HadleLink (string link ,ChatText sender)				//点击玩家姓名将打开角色按钮组
	{
		ShowItemPos = sender.transform.position;
        if (link != null && _xmlDataParse != null)
        {
			_xmlDataParse.GotoTheTarget(link);
        }
	}
	
	/// <summary>
	/// Returns the face atlas loaded in Start; it is null when that load failed.
	/// </summary>
	public UIAtlas GetFaceAtlas ()
	{
		return faceAtlas;
	}
}
