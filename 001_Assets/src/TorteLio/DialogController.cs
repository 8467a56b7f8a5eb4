/*
 * Runs the NPC task dialog. StartInsertData parses a JSON string into fields on the shared
 * XmlDataParse, resets the scroll content, then shows the text, the action button and the reward
 * icons from that parsed state. Clicks go back to XmlDataParse, either as link text to parse or as
 * a target to go to; CloseDialog and OtherClick only post numbered messages to Global.mUIReceive.
 * HideNotAllowTouch runs 0.8 s after each fill to unblock touches, and CleanData clears labels and
 * reward icons between uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class DialogController : MonoBehaviour
{
	/// <summary>
	/// Base offset of the content. Start and StartInsertData place mContent at x = -240 + 8 = -232,
	/// and ResetOffSetAndDestroySpring uses both constants directly.
	/// </summary>
	private	const	int		SPRINGOFFSETX	=	-240;
	private const int SPRINGOFFSETY	=	-80;
	
	public	GameObject	mWindow;
	public	XmlDataParse	_xmlDataParse;
	public	GameObject	mContent;
	public	GameObject	mHtmlList;
		
	//点击按钮闪烁
	public	GameObject	mAnniutexiao;
	/// <summary>
	/// Cached in Start so that Update can cycle its spriteName through 1 to 5.
	/// </summary>
	private	UISprite	mAnniutexiaoSprite;
	
	/// <summary>
	/// Shown at the start of each fill and hidden again by HideNotAllowTouch after the delay.
	/// </summary>
	public	GameObject	mNotAllowTouch;
	
	public	UILabel		mNpcNameLabel;
	
    public ChatMessage _chatMessage;

	public	int		mOneItemPrice;
	public	UILabel		mItemNumLab;
	public	UILabel		mItemNameLab;
	public	UILabel		mItemPriceLab;
	
	public	GameObject	mButtonBg;
	public	GameObject		mButtonContent;
	public	UISprite	mButtonStateImg;
	public	UILabel		mTaskNameLab;

	public	RewardItem	mRewardImgPref;
	public	Transform	mRewardImgListTran;
	public	GameObject	mScrollBackground;
	public	UIDragScrollView uiContentDragContents;
	public	UIAnchor	uiAnchor;
	
	public	GameObject	mTaskPanel;
	
	public	int		mDialogState;
	
	
	/// <summary>
	/// Copied from XmlDataParse.mDialogButtonText on each fill. "acpt" and "done" pick the button
	/// sprite in ShowButton and the accept flags in GetTaskButton, and any non-empty value makes
	/// onLinkClicked close the dialog.
	/// </summary>
	private	string	mButtonText	=	string.Empty;
	/// <summary>
	/// Link taken over from XmlDataParse by ShowButton. When it is non-empty, the action button
	/// goes to this target instead of calling XmlDataParse.GetTaskButton.
	/// </summary>
	public	string	mTaskLinktext = string.Empty;
	/// <summary>
	/// Last clicked link, reused by BuyItem with the quantity appended.
	/// </summary>
	public	string	mLinkText	=	string.Empty;
	private	UIMsgReceive	uiMsgRec;
	public	Transform	mContentBgL;
	public	Transform	mContentBgR;

	private UIPanel	mRewardTranUIPanel;

	public UILabel ListLabel;

	public UIGrid mRewardGrid;

	// Use this for initialization
	void Start () 
	{
		// Uses the same content position and clip rectangle that StartInsertData applies again for
		// each new dialog.
		mContent.transform.localPosition = new Vector3(SPRINGOFFSETX + 8, 240, -2);
		
		UIPanel panel = mContent.GetComponent<UIPanel>();
		if(panel != null)
		{
			panel.clipRange = new Vector4(230,-110,460,220);
		}
		
		// Update skips anchor tracking while uiMsgRec is null.
		uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>(); 
		mRewardTranUIPanel = mRewardImgListTran.GetComponent<UIPanel>();
		mAnniutexiaoSprite = mAnniutexiao.GetComponent<UISprite>();
	}

	void OnClick()
	{
		OtherClick();
	}
	
	void OnDescLabelClick()
	{	
		// Finds the URL under the last touch point on the description label and passes it to
		// XmlDataParse with no extra text.
		string uriString = ListLabel.GetUrlAtPosition(UICamera.lastWorldPosition);
		_xmlDataParse.ParseLinkText(uriString, string.Empty);
	}

	public void StopItween()
	{
	}
	
	public void CleanData()
	{
		mNpcNameLabel.text	=	string.Empty;
		mTaskNameLab.text	=	string.Empty;
        ListLabel.text = string.Empty;
        
		mTaskPanel.SetActive(false);
		// Also moves the reward panel back to its base offset and drops any running SpringPanel.
		ResetOffSetAndDestroySpring(mRewardTranUIPanel);
        
	    foreach (Transform child in mRewardGrid.gameObject.transform)
	    {
	        GameObject.Destroy(child.gameObject);
	    }
	    // Detaching empties the grid at once, because Destroy only removes the children at the end
	    // of the frame.
	    mRewardGrid.gameObject.transform.DetachChildren();
	    
		mAnniutexiao.SetActive(false);
	}
	
	private	void HideNotAllowTouch()
	{  
		// The collider is sized to the label and centred at (w/2, -h/2); for example, a 400x200
		// label gets its centre at (200, -100).
		BoxCollider boxcol = ListLabel.GetComponent<BoxCollider>();
		boxcol.size = new Vector3(ListLabel.width, ListLabel.height, 0);
		boxcol.center = new Vector3(ListLabel.width / 2, -ListLabel.height / 2, 0);
        ListLabel.autoResizeBoxCollider = true;
        
		mNotAllowTouch.SetActive(false);

		mContent.GetComponent<UIScrollView>().restrictWithinPanel = true;

		// Dragging the content is allowed only while the scroll background is visible.
		if (mScrollBackground.activeSelf)
		{
			uiContentDragContents.enabled = true;
		}
		else
		{
			uiContentDragContents.enabled = false;
		}
	}

	/// <summary>
	/// Time.time of the last flash step. A value of 0 means not started, so the first Update only
	/// records the time.
	/// </summary>
	float lasttime;
	void Update()
	{
		float realTime = Time.time;
		
		if (lasttime == 0)
		{
			lasttime = realTime;
		}
		else if (mAnniutexiao.activeSelf)
		{
			float chajutime = 0.1f;
			if (realTime - lasttime > chajutime)
			{
				lasttime = realTime;
				string sprinternam = mAnniutexiaoSprite.spriteName;
				int viewIntex;
				int.TryParse(sprinternam, out viewIntex);

				// More than 0.1 s after the last step, the sprite name is read as a number n and
				// replaced by n % 5 + 1, cycling 1, 2, 3, 4, 5, 1. A name that does not parse
				// gives 0 and restarts at 1.
				mAnniutexiaoSprite.spriteName = (viewIntex % 5 + 1).ToString();
			}
		}
		if (uiMsgRec != null)
		{
			// While the object is active and its x has drifted, it is moved back to 304 units
			// right of the left anchor, with y set to 0.
			if (transform.localPosition.x != uiMsgRec.leftAnchor.transform.localPosition.x + 304 && gameObject.activeSelf)
			{
				transform.localPosition = new Vector3(uiMsgRec.leftAnchor.transform.localPosition.x + 304, 0, 0);
			}
		}
	}
	
	//开始插入数据
	public void	StartInsertData(string xml)
	{
		// When none is assigned, it falls back to the XmlDataParse on the object named Game.
		if(_xmlDataParse == null)
		{
			_xmlDataParse	=	GameObject.Find("Game").GetComponent<XmlDataParse>();
		}
		
		if(!string.IsNullOrEmpty(xml))
		{
	        try
	        {
	            // Expects a taskroot holding optional content, task {id, stat} and a reward array
	            // of {img, name, num}. Each key is checked before use, and a missing key leaves
	            // the earlier XmlDataParse value unchanged.
	            JsonData data = JsonMapper.ToObject(xml);
	
	            if (data != null && LoginController.JsonDataContainsKey(data,"taskroot"))
	            {
	                JsonData root = data["taskroot"];
	                if (root != null)
	                {
	                    if(LoginController.JsonDataContainsKey(root,"content"))
	                    {
	                        string content  = (string)root["content"];

	                        if (content.Contains("[attach]"))
	                        {
	                            // Rewrites the attach marker. For content "ab[attach]3[-]",
	                            // indexof is 2 and atachstr is "3", giving "ab[attach]\n (3环)[-]";
	                            // then every "attach" becomes "ffffff", an NGUI white colour tag.
	                            int indexof = content.IndexOf("[attach]");
	                            string tempstr = content.Substring(indexof);
	                            int index = tempstr.IndexOf("[-]");
	                            string atachstr = tempstr.Substring(8, index - 8);
	                            if (!string.IsNullOrEmpty(atachstr))
	                            {
	                                content = content.Substring(0, indexof + 8) + "\n (" + atachstr + "环)" + content.Substring(indexof + 8 + atachstr.Length);
	                                content = content.Replace("attach", "ffffff");
	                            }
	                        }
	                        _xmlDataParse.mDialogHtml   =   content;
	                    }
	
	                    if(LoginController.JsonDataContainsKey(root,"task"))
	                    {
	                        JsonData taskData = root["task"];
	                        if(taskData != null)
	                        {
	                            if(LoginController.JsonDataContainsKey(taskData,"id"))
	                                _xmlDataParse.mTaskID               =   (string)taskData["id"];
	                            if(LoginController.JsonDataContainsKey(taskData, "stat"))
	                                _xmlDataParse.mState = _xmlDataParse.mDialogButtonText = (string)taskData["stat"];
	                        }
	                    }
	
	                    if(LoginController.JsonDataContainsKey(root,"reward"))
	                    {
	                        JsonData rewardlist =   root["reward"];
	                        List<string> itemstr    =   new List<string>();

	                        if(rewardlist != null)
	                        {
	                            for (int i = 0;i < rewardlist.Count;i ++)
	                            {
	                                string   img =   string.Empty;
	                                string   name    =   string.Empty;
	                                string   num =   string.Empty;
	
	                                JsonData reward = rewardlist[i];
	                                    
	                                if(LoginController.JsonDataContainsKey(reward, "img"))
	                                    img =  (string)reward["img"];
	                                if(LoginController.JsonDataContainsKey(reward, "name"))
	                                    name  =    (string)reward["name"];
	                                if (LoginController.JsonDataContainsKey(reward, "num"))
	                                    num =   (string)reward["num"];
	
	                                // A reward is kept only when img, name and num are all
	                                // non-empty. It is stored as "img_num_name", the order
	                                // ShowRewardImg splits apart again.
	                                if(!string.IsNullOrEmpty(img) && !string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(num))
	                                {
	                                    itemstr.Add(img + "_" + num + "_" + name);
	                                }

	                            }

	                            _xmlDataParse.mRewardImgUrlList =   itemstr;
	                        }
	                    }
	                }
	            }
	        }
	        catch (Exception e)
	        {
	            // If any exception is thrown while reading, including for a non-JSON string, the
	            // raw input is shown as the dialog text.
	            _xmlDataParse.mDialogHtml = xml;
	        }
		}
		
		//清除点击按钮闪烁特效
		mAnniutexiao.SetActive(false);
		DisplayMap.mDialogImgIndex = 0;

		mTaskLinktext = string.Empty;

		// Blocks touches until HideNotAllowTouch runs. Scroll restriction is off in the meantime
		// and is turned back on there.
		mNotAllowTouch.SetActive(true);
		
		mContent.transform.localPosition = new Vector3(SPRINGOFFSETX + 8, 240, -2);
		UIPanel panel = mContent.GetComponent<UIPanel>();
		if(panel != null)
		{
			panel.clipRange = new Vector4(230,-110,460,220);
			panel.clipOffset = Vector2.zero;
			
		}

		UIScrollView scrollView = mContent.GetComponent<UIScrollView>();
		scrollView.restrictWithinPanel = false;
		scrollView.movement = UIScrollView.Movement.Vertical;

		
		// Removes a SpringPanel left from earlier scrolling so it does not animate the content
		// away from the reset position.
		StopMoveDown();

		//将NPC说话的文本放置到Y轴起始点,便于测量高度
		mHtmlList.transform.localPosition = new Vector3(2, -15, -2);

		//NPC姓名
		mTaskNameLab.text	=	_xmlDataParse.mTalkNPCName;
		
		mNpcNameLabel.text	=	_xmlDataParse.mTalkNPCName;
		//赋值操作按钮的类型
		mButtonText			=	_xmlDataParse.mDialogButtonText;

		ListLabel.text = _xmlDataParse.mDialogHtml;
        
		// Cancelling first means a dialog refilled within 0.8 s gets the full delay instead of the
		// earlier pending call.
		CancelInvoke("HideNotAllowTouch");
		Invoke("HideNotAllowTouch", .8f);
		ShowButton();
		ShowRewardImg();
	}
	
	//关闭按钮
	public	void	CloseButtonClicked()
	{
		DisplayMap.mIsDoingTask = false;
		
		CloseDialog();
	}
	
	public	void CloseDialog()
	{
		// Closing is requested by sending message type 6405 to the UI receiver, not by
		// deactivating this object here.
		GarteRel.Msgparam	msg	=	new	GarteRel.Msgparam();
		msg.msgType					=	6405;
		Global.mUIReceive.SendMessage("uiToui",msg);
	}
	
	//操作按钮函数
	public	void	GetTaskButton()
	{
		// The dialog closes before the distance check, so a press while too far away still closes
		// it.
		CloseDialog();
        
		DisplayObjectPlayer npc = DisplayMap.mLayerMid.find_object((uint)_xmlDataParse.mCurNpcID) as DisplayObjectPlayer;
		
		if(npc != null)
		{
			// Too far means more than 5 logic units on either axis. For example, player (10,10)
			// and NPC (16,10) differ by 6 on x. A missing NPC gets the same alert.
			if(Mathf.Abs(DisplayMap.mTarget.mLogicPositionX - npc.mLogicPositionX) > 5 || Mathf.Abs(DisplayMap.mTarget.mLogicPositionY - npc.mLogicPositionY) > 5)
			{
				Global.Alert("距离太远了！");
				return;
			}
		}
		else
		{
			Global.Alert("距离太远了！");
			return;
		}

		DisplayMap.mIsDoingTask = true;
		// "acpt" sets the accept flags, and XmlDataParse.mIsGetTask is raised only when the text
		// contains 五行轮回. "done" adds nothing here.
		if (mButtonText == "acpt")
		{   
			if (ListLabel.text.Contains("五行轮回"))
			{
				XmlDataParse.mIsGetTask = true;
			}
			DisplayMap.mIsDoTask = true;
			TaskController.IsWaitForNewTask = true;
		}else if(mButtonText == "done")
		{
			
		}
		
		// A link taken over by ShowButton is used before the default task action.
		if(mTaskLinktext != string.Empty)
		{
			_xmlDataParse.GotoTheTarget(mTaskLinktext);
		}
		else
		{
			_xmlDataParse.GetTaskButton();
		}		
	}
	
	
	
	
	//显示按钮
	public	void	ShowButton()
	{
		UIPanel panel = mContent.GetComponent<UIPanel>();
		
		// "acpt" and "done" show the panel with their sprite. Otherwise a pending
		// XmlDataParse.mTaskLinktext, or failing that mFinishText, is moved into mTaskLinktext and
		// cleared at its source, so only one dialog uses it. With neither, the panel is hidden.
		if(mButtonText == "acpt")
		{
			mTaskPanel.SetActive(true);
			mButtonStateImg.spriteName 	= 	"lingqurw";
			
			mAnniutexiao.SetActive(true);
		}
		else if(mButtonText == "done")
		{		
			mTaskPanel.SetActive(true);
			mButtonStateImg.spriteName 	= 	"wanchengrw";
			
			mAnniutexiao.SetActive(true);
		}
		else
		{
			if(_xmlDataParse.mTaskLinktext != string.Empty)
			{
				mTaskPanel.SetActive(true);
				mButtonStateImg.spriteName	= 	"lingqurw";
				
				mTaskLinktext	=	_xmlDataParse.mTaskLinktext;
				_xmlDataParse.mTaskLinktext	= string.Empty;
				
				mAnniutexiao.SetActive(true);
			}
			else if(!string.IsNullOrEmpty(_xmlDataParse.mFinishText))
			{
				mTaskPanel.SetActive(true);
				mButtonStateImg.spriteName	= 	"wanchengrw";
			
				mTaskLinktext	=	_xmlDataParse.mFinishText;
				_xmlDataParse.mFinishText= string.Empty;
				
				mAnniutexiao.SetActive(true);
			}
			else
			{
				mTaskPanel.SetActive(false);
			}
		}
	}
	//显示界面
	public	void UpdateDialogUI()
	{
		//重新赋值相当于强制刷新ui
		if(ListLabel != null)
		{
            ListLabel.text = _xmlDataParse.mDialogHtml;
        }
		// ShowRewardImg only adds icons; removing old ones is done by CleanData.
		ShowRewardImg();
	}
	
	public	void	OtherClick()
	{
		GarteRel.Msgparam	msg	=	new GarteRel.Msgparam();
		// Posts type 12288 to the UI receiver with this object as param.
		msg.msgType					=	12288;
		msg.param					=	gameObject;
		Global.mUIReceive.SendMessage("uiToui", msg);
	}
	
	public	void	onLinkClicked(GameObject sender)
	{
        if(sender != null)
        {
            _chatMessage.ShowItemPos = sender.transform.position;
        }
		// Dialogs with an action button close on any link click, and plain dialogs stay open.
		if(mButtonText != string.Empty)
		{
			CloseDialog();
		}
		
		NGUILinkText	linkText	=	sender.GetComponent<NGUILinkText>();

		UILabel label = sender.GetComponent<UILabel>();
		string str = string.Empty;
		if(label != null)
		{
			str = label.text;
		}
		if (linkText != null)
		{
			mLinkText	=	linkText.linkText;

			// A link on a label that has text is parsed along with that text. A link without label
			// text is passed to GotoTheTarget as a destination.
			if (str != string.Empty)
			{
				_xmlDataParse.ParseLinkText(linkText.linkText, str);
			}
			else
			{
				_xmlDataParse.GotoTheTarget(linkText.linkText);
			}
		}
	}
	
	/// <summary>
	/// 购买物品
	/// </summary>
	private	void	BuyItem()
	{
		CloseBuyPanel();
		// Appends the quantity after "||"; for example, link "x" and quantity "3" give "x||3".
		string str = mLinkText + "||" + mItemNumLab.text;
		_xmlDataParse.ParseLinkText(str, string.Empty);
	}
	
	public	void	CloseBuyPanel()
	{
	}
	
	private	void	PlaySound()
	{
		Global.OpenCloseSound();
	}
	
	public	void	ButtonSound()
	{
		Global.OpenCloseSound();
	}

	public	void	StopMoveDown()
	{
		SpringPanel springpanel = mContent.GetComponent<SpringPanel>();
		if(springpanel != null)
		{
			Destroy(springpanel);
		}
	}
	
	//显示奖励图标
	public		void	ShowRewardImg()
	{
		// DisplayMap.mDialogImgIndex ends up as the number of icons actually created.
		DisplayMap.mDialogImgIndex = 0;
        
		if(_xmlDataParse.mRewardImgUrlList.Count > 0 && mRewardImgPref != null)
		{
			foreach(string mRewardImgUrl in _xmlDataParse.mRewardImgUrlList)
			{
				// Entries with fewer than three parts are skipped. For example, "a_2_b" passes
				// "data/a", then "b" and "2", to SetData.
				string[] rewardImgUrl	=	mRewardImgUrl.Split('_');
				if(rewardImgUrl.Length > 2)
				{
					RewardItem rewardImg	=	(RewardItem)Instantiate(mRewardImgPref);
					if(rewardImg != null)
					{
						// The icon takes the list panel's layer, and its scale is reset to one
						// after reparenting.
						rewardImg.gameObject.layer = mRewardImgListTran.gameObject.layer;
                        rewardImg.transform.parent = mRewardGrid.gameObject.transform;
                        rewardImg.transform.localScale = Vector3.one;
                        
	                    rewardImg.SetData("data/" + rewardImgUrl[0], string.Empty, rewardImgUrl[2], rewardImgUrl[1], 0);
						
						UIDragScrollView dragScrollView = rewardImg.GetComponent<UIDragScrollView>();
						if (dragScrollView != null)
						{
							// Makes drags on an icon scroll the reward list.
							dragScrollView.scrollView = mRewardImgListTran.GetComponent<UIScrollView>();
						}
						DisplayMap.mDialogImgIndex ++;
					}
				}
			}
            mRewardGrid.Reposition();
		}	
	}

	//重置面板位置并且清除缓动效果
	void	ResetOffSetAndDestroySpring(UIPanel panel)
	{
		if (panel != null)
		{
			panel.transform.localPosition = new Vector3(SPRINGOFFSETX,SPRINGOFFSETY,0);

			panel.clipOffset = Vector2.zero;

			// The x works out to -240 + 8 + 230 = -2.
			panel.baseClipRegion = new Vector4(SPRINGOFFSETX + 8 + 230, -62.5f, 463, 126);
			
			SpringPanel springpanel = panel.gameObject.GetComponent<SpringPanel>();
			if(springpanel != null)
			{
				Destroy(springpanel);
			}
		}
	}

	void TalkToTmzc()
	{
		// Moves the talk chain one step. jinru through jinru8 go to the next number, jinru9 goes
		// to huicheng10, and any other state does nothing.
		switch (DisplayMap.mTmzcState)
		{
			case "event:talk_jinru":
				_xmlDataParse.ParseLinkText("event:talk_jinru1", string.Empty);
				break;
			case "event:talk_jinru1":
				_xmlDataParse.ParseLinkText("event:talk_jinru2", string.Empty);
				break;
			case "event:talk_jinru2":
				_xmlDataParse.ParseLinkText("event:talk_jinru3", string.Empty);
				break;
			case "event:talk_jinru3":
				_xmlDataParse.ParseLinkText("event:talk_jinru4", string.Empty);
				break;
			case "event:talk_jinru4":
				_xmlDataParse.ParseLinkText("event:talk_jinru5", string.Empty);
				break;
			case "event:talk_jinru5":
				_xmlDataParse.ParseLinkText("event:talk_jinru6", string.Empty);
				break;
			case "event:talk_jinru6":
				_xmlDataParse.ParseLinkText("event:talk_jinru7", string.Empty);
				break;
			case "event:talk_jinru7":
				_xmlDataParse.ParseLinkText("event:talk_jinru8", string.Empty);
				break;
			case "event:talk_jinru8":
				_xmlDataParse.ParseLinkText("event:talk_jinru9", string.Empty);
				break;
			case "event:talk_jinru9":
				_xmlDataParse.ParseLinkText("event:talk_huicheng10", string.Empty);
				break;			
		}
	}

	public	void	ShowItemTips(GameObject sender)
	{
		if(sender != null)
		{
			RewardItem item	=	sender.GetComponent<RewardItem>();
			// Tips are requested only for items with a non-empty mName.
			if(item != null && !string.IsNullOrEmpty(item.mName))
			{
				_xmlDataParse.ShowItemTips(item.mName);
			}
		}
	}	
}
