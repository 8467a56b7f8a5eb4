/*
 * Keeps a friend-list window in step with the main character's relationship table. setInitData
 * copies the shared mFriends values, under their lock, into three lists keyed by each entry's
 * "title" code. It then schedules setData, which builds one row per entry of the current tab
 * through newData and refreshes the online count. Tab buttons change ShowStat, restyle the tab
 * backgrounds, close the interaction panel, destroy the rows and rebuild them after a short Invoke
 * delay. A row click reaches FriendsName_Click with the name and click point, which places and
 * opens the interaction panel; its buttons act on the remembered NAME.
 */
using System.Collections.Generic;
using UnityEngine;
using InterMsg;
using GarteRel;

//好友列表类，主要功能为点击显示玩家交互界面和发送、接收消息
public class Friends : MonoBehaviour 
{
    /// <summary>
    /// Title codes found in each entry's "title"; FRIENDS, ENEMY and BLACKLIST also serve as
    /// ShowStat tab values, and the DRAGTO constants reuse the same numbers as change codes passed
    /// to FriendChange.
    /// </summary>
    public const int FRIENDS = 100;
    public const int ENEMY = 50;
    public const int BLACKLIST = 20;
    public const int CHECK = 10;
    public const int DELETE = -1;
    public const int DRAGTOBLACKLIST = 20;
    public const int DRAGTOENEMY = 50;
    public const int DRAGTOFRIENDS = 100;
    public const int PRIVATECHAT = 30;
    public UILabel Percent;
    public UISprite FriendsButtonBg;
    public UISprite EnemyButtonBg;
    public UISprite BlackListButtonBg;
    /// <summary>
    /// Tab on screen; setData and ChangeTopBg act only on FRIENDS, ENEMY or BLACKLIST and do
    /// nothing for any other value.
    /// </summary>
    private int ShowStat = FRIENDS;
    /// <summary>
    /// 0 while the interaction panel is closed and 1 while it is open; FriendsName_Click uses it to
    /// choose between opening the panel and retargeting it.
    /// </summary>
    private int InteractiveStatus;
    public GameObject InteractivePanel;
    public GameObject friendsPref;
    public GameObject friendsItem;
    public GameObject TargetBG;

    //好友，仇人，黑名单数组
    public List<Dictionary<object, object>> listFriend = new List<Dictionary<object, object>>();
    public List<Dictionary<object, object>> listEnemy = new List<Dictionary<object, object>>();
    public List<Dictionary<object, object>> listBlack = new List<Dictionary<object, object>>();

    /// <summary>
    /// newData increments these once per online row it builds, and clearData resets them to zero,
    /// so they describe only the tab that was last built.
    /// </summary>
    private int FriendOnline;
    private int EnemyOnline;
    private int BlackOnline;
    /// <summary>
    /// Name of the player whose row last opened the interaction panel; every action button sends
    /// its request for this name.
    /// </summary>
    public string NAME;


    //初始进入游戏时，隐藏好友列表中的玩家交互页面
    void Start()
    {
        // InteractiveStatus starts at 0, which matches this hidden state.
        this.InteractivePanel.SetActive(false);
    }

    //接收到好友列表数据，解析数据，创建列表
    public void setInitData()
    {
		//清空好友表数据
		this.listFriend.Clear();
		// The switch below has no default, so an entry whose title matches none of the three codes
		// goes into no list.
		this.listEnemy.Clear();
		this.listBlack.Clear();

		//按关系类型将玩家分到好友、仇人、黑名单中
		lock (Global.mInterClient.mMainCharacter.mFriends)
		{
			// Locking mFriends itself keeps writers that lock the same object from changing it
			// during the enumeration.
			foreach(Dictionary<object, object> friend in Global.mInterClient.mMainCharacter.mFriends.Values)
			{
				switch((int)friend["title"])
				{
					case Friends.FRIENDS: this.listFriend.Add(friend); break;
					case Friends.ENEMY: this.listEnemy.Add(friend); break;
					case Friends.BLACKLIST: this.listBlack.Add(friend); break;
				}
			}
		}
		// Cancelling first means repeated calls within the delay leave only one pending setData.
		CancelInvoke("setData");
		Invoke("setData",0.01f);

	}

//根据当前正在显示的好友状态，显示对应数据
	private void setData()
	{
		Dictionary<object, object> p;
		
		//初始化第一个区域（好友、仇人、黑名单公用一个物体）的数据内容，添加物体，调整显示位置
        switch (ShowStat)
        {
            //显示好友信息
            case Friends.FRIENDS:
                {
                    // The *_Click call after each loop only rewrites Percent with the counts
                    // newData just gathered, because ShowStat already equals that tab and the
                    // method returns early.
                    for (int i = 0; i < listFriend.Count; i++)
                    {
                        p = listFriend[i];
                        newData(p);
                    }
                    //刷新在线人数显示
                    Friends_Click();
                }
                break;
            //显示仇人信息
            case Friends.ENEMY:
                {
                    for (int i = 0; i < listEnemy.Count; i++)
                    {
                        p = listEnemy[i];
                        newData(p);
                    }
                    //刷新在线人数显示
                    Enemy_Click();
                }
                break;
            //显示黑名单信息
            case Friends.BLACKLIST:
                {
                    for (int i = 0; i < listBlack.Count; i++)
                    {
                        p = listBlack[i];
                        newData(p);
                    }
                    //刷新在线人数显示
                    BlackList_Click();
                }
                break;
        }
	}

    /// <summary>
    /// Instantiates one row from friendsPref and points its friendsData back at this object so its
    /// clicks reach FriendsName_Click. Offline or blacklisted entries get gray text, "/"
    /// placeholders and a "1/" name prefix. Online entries get "0/", so a grid sorted by name lists
    /// online rows before offline ones, for example "0/Ann" before "1/Bob".
    /// </summary>
    private void newData(Dictionary<object, object> item)
    {
        GameObject p = null;
        //第一次创建，判断是否为好友或者仇人，添加相应的内容       
        p = (GameObject)GameObject.Instantiate(friendsPref);
        friendsData wdData = p.GetComponent<friendsData>();
        wdData.init(this.gameObject);
        wdData.setTargetBG(this.TargetBG);
        wdData.Name.text = (string)(item["name"]);
        
        //若为黑名单玩家，或玩家处于下线状态，则以灰色显示
        if ((int)item["online_state"] == 0 || (int)item["title"] == Friends.BLACKLIST)
        {
            // The chained assignment gives the name, job and level labels the same gray.
            wdData.Name.color = wdData.Job.color = wdData.Level.color = Color.gray;

            //做前两个字符，以便按照升序排列，上线在前，下线在后
            p.name = "1/" + wdData.Name.text;
            wdData.Job.text = "/";
            wdData.Level.text = "/";
        }
        else//否则根据职业进行不同颜色显示
        {
            // Job codes 100, 101 and 102 each set a color and a label; any other code leaves the
            // prefab's Job text and color as they were.
            switch ((int)item["job"])
            {
                case 100:
                    wdData.Job.color = new Color(1, 0, 0);
                    wdData.Job.text = "战士";
                    break;
                case 101:
                    wdData.Job.color = new Color(99/255f, 202/255f, 247/255f);
                    wdData.Job.text = "法师";
                    break;
                case 102:
                    wdData.Job.color = new Color(247/255f, 190/255f, 0);
                    wdData.Job.text = "道士";
                    break;
            }
            //若玩家为转生玩家，则在玩家等级后加转生文字
            string rebornLevelStr = string.Empty;
            // A level of 80 with rebornlevel 2 shows as "80 [f1cc00][2转][-]", the bracket pair
            // being NGUI color markup around the reborn tag.
            if ((int)item["rebornlevel"] != 0)
            {
                int rebornLevel = (int)item["rebornlevel"];
                rebornLevelStr = " [f1cc00][" + rebornLevel + "转][-]";
            }
            wdData.Level.text = ((int)item["level"]).ToString() + rebornLevelStr;
            p.name = "0/" + wdData.Name.text;
            // Counters change only in this online branch, so offline rows count toward the list
            // total but not toward the online figure.
            if ((int)item["title"] == Friends.FRIENDS)
            {
                ++FriendOnline;
            }
            if ((int)item["title"] == Friends.ENEMY)
            {
                //若为仇人，名字显示为红色
                wdData.Name.color = Color.red;
                ++EnemyOnline;
            }
            if ((int)item["title"] == Friends.BLACKLIST)
            {
                ++BlackOnline;
            }
        }        

        // Scale is reset after reparenting so the row keeps its prefab size under the grid; x and
        // y are kept and z is set to -1.
        p.transform.parent = this.friendsItem.transform;
        p.transform.localScale = Vector3.one;
        p.transform.localPosition = new Vector3(p.transform.localPosition.x, p.transform.localPosition.y, -1f);
        // The grid is laid out again after every added row, not once per batch.
        friendsItem.GetComponent<UIGrid>().repositionNow = true;
        friendsItem.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// A click on the window itself closes the interaction panel.
    /// </summary>
    void OnClick()
    {
        OtherClick();
    }

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the old rows still exist when Reposition
	/// runs here; each tab switch schedules the rebuild with Invoke after this call.
	/// </summary>
	public void clearData()
	{
        foreach (Transform trans in friendsItem.transform)
    	{
    	    GameObject.Destroy(trans.gameObject);
		}
        FriendOnline = 0;
        EnemyOnline = 0;
        BlackOnline = 0;
        friendsItem.GetComponent<UIGrid>().repositionNow = true;
        friendsItem.GetComponent<UIGrid>().Reposition();
	}

#region 按钮功能
    //点击后，收起交互面板，显示对应的数据
    public void Friends_Click()
    {

        // NGUI color tags show the online part in green, for example 2 online out of 7 gives a
        // green "2" followed by "/7".
        this.Percent.text = "[00ff00]" + FriendOnline + "[-]/" + listFriend.Count;

        if (ShowStat == FRIENDS)
        {
            return;
        }
        else
        {
            // ShowStat must change before ChangeTopBg and the delayed setData, which both read it.
            // The Percent text written above still uses the previous tab's counts; setData calls
            // this method again after rebuilding, which writes the right figure.
            ShowStat = FRIENDS;
            
            ChangeTopBg();
            //交互框收起
            this.OtherClick();
            //刷新数据
            this.clearData();
            Invoke("setData", 0.01f);
        }
    }
    /// <summary>
    /// Same sequence as Friends_Click, applied to the enemy list and EnemyOnline.
    /// </summary>
    public void Enemy_Click()
    {

        this.Percent.text = "[00ff00]" + EnemyOnline + "[-]/" + listEnemy.Count;

        if (ShowStat == ENEMY)
        {
            return;
        }
        else
        {
            ShowStat = ENEMY;
            
            ChangeTopBg();
            //交互框收起
            this.OtherClick();
            //刷新数据
            this.clearData();
            Invoke("setData", 0.01f);
        }
    }
    /// <summary>
    /// Same sequence as Friends_Click, applied to the blacklist and BlackOnline.
    /// </summary>
    public void BlackList_Click()
    {

        this.Percent.text = "[00ff00]" + BlackOnline + "[-]/" + listBlack.Count;

        if (ShowStat == BLACKLIST)
        {
            return;
        }
        else
        {
            ShowStat = BLACKLIST;
            
            ChangeTopBg();
            //交互框收起
            this.OtherClick();
            //刷新数据
            this.clearData();
            Invoke("setData", 0.01f);
        }
    }


    //交互界面和发起交互开关
    void FriendsName_Click(Getnameandpos dofriend)
    {
        // The name comes from the clicked row through SendMessage. While the panel is closed, any
        // other player's row opens it. While it is open, the panel is always closed first and
        // reopened only for a different player, so a second click on the same row toggles it shut.
        if (this.InteractiveStatus == 0)
        {
            if (dofriend.name != Global.mInterClient.mMainCharacter.mName)
            {
                //打开玩家交互界面，设置界面位置
                this.InteractivePanel.transform.position = new Vector3(dofriend.xpos, dofriend.ypos, 0);
                this.InteractivePanel.transform.localPosition = new Vector3(this.InteractivePanel.transform.localPosition.x + TargetBG.GetComponent<UISprite>().width / 2, this.InteractivePanel.transform.localPosition.y - TargetBG.GetComponent<UISprite>().height / 2, 0);
                float x = this.InteractivePanel.transform.localPosition.x;
                float y = this.InteractivePanel.transform.localPosition.y;

                if (x > 170f)
                {
                    x = 170f;
                }
                if (y < -128f)
                {
                    y = -128f;
                }
                this.InteractivePanel.transform.localPosition = new Vector3(x, y, 0);

                //激活交互界面，改变界面状态，获取当前交互角色的姓名
                this.InteractivePanel.SetActive(true);
                this.InteractiveStatus = 1;
                this.NAME = dofriend.name;
            }
            else
            {
                Global.Alert("无法对自己进行操作");
            }
        }
        else
        {
            // Closing first also resets InteractiveStatus to 0, so the branches below start from a
            // closed panel.
            this.OtherClick();
            if (dofriend.name == Global.mInterClient.mMainCharacter.mName)
            {
                Global.Alert("无法对自己进行操作");
            }
            else if (this.NAME != dofriend.name)
            {
                //打开玩家交互界面，设置界面位置
                this.InteractivePanel.transform.position = new Vector3(dofriend.xpos, dofriend.ypos, 0);
                this.InteractivePanel.transform.localPosition = new Vector3(this.InteractivePanel.transform.localPosition.x + TargetBG.GetComponent<UISprite>().width / 2, this.InteractivePanel.transform.localPosition.y - TargetBG.GetComponent<UISprite>().height / 2, 0);
				float x = this.InteractivePanel.transform.localPosition.x;
                float y = this.InteractivePanel.transform.localPosition.y; 
                
                if(x > 170f)
                {
					x = 170f;
				}
				if(y < -128f)
				{
					y = -128f;
				}
				this.InteractivePanel.transform.localPosition = new Vector3(x, y, 0);
                
                //激活交互界面，改变界面状态，获取当前交互角色的姓名
                this.InteractivePanel.SetActive(true);
                this.InteractiveStatus = 1;
                this.NAME = dofriend.name;
            }
        }
    }

    //查看按钮
	public void CheckButton_Click()
	{
		// Closes the panel, then sends a type 3843 UI message with msgDirection 1 and the selected
		// name to the uiToui handler.
		this.OtherClick();
        Msgparam p = new Msgparam();
        p.msgType = 3843;
        p.msgDirection = 1;
        p.param = NAME;
        Global.mUIReceive.SendMessage("uiToui", p);
	}

    //删除按钮
	public void DeleteButton_Click()
	{
		this.OtherClick();
		// The alert appears as soon as the change is sent; the result of FriendChange is not
		// checked here.
		Global.mInterClient.FriendChange(this.NAME, Friends.DELETE);
		Global.Alert("已删除好友 " + this.NAME);
	}

    //拉黑按钮
	public void DragToBlackListButton_Click()
	{
		this.OtherClick();
		// None of these handlers edits the local lists; they change only when setInitData runs
		// again.
		Global.mInterClient.FriendChange(this.NAME, Friends.DRAGTOBLACKLIST);
        Global.Alert("已将 " + this.NAME + " 拉至黑名单");
	}

    //加入仇人
	public void DragToEnemyButton_Click()
	{
		this.OtherClick();
		Global.mInterClient.FriendChange(this.NAME, Friends.DRAGTOENEMY);
		Global.Alert(this.NAME + " 现在是您的仇人");
	}

    //加入好友
	public void DragToFriendsButton_Click()
	{
		this.OtherClick();
		Global.mInterClient.FriendChange(this.NAME, Friends.DRAGTOFRIENDS);
        Global.Alert("已将 " + this.NAME + " 添加为好友");
	}

    //私聊
	public void PrivateChatButton_Click()
	{
		this.OtherClick();
        //组消息，请求接收消息
        Msgparam p = new Msgparam();
        // Sends a type 3076 UI message carrying the selected name; msgDirection is left unset
        // here.
        p.msgType = 3076;
        p.param = NAME;
        Global.mUIReceive.SendMessage("uiToui", p);
	}

    //任意点其他地方，其他功能，收起交互面板
	public void OtherClick()
	{
        //关闭交互面板，改变面板状态
		this.InteractivePanel.SetActive(false);
		// Each action button and tab switch goes through here, so every one of them also
		// broadcasts the type 12288 message carrying this window's object.
		this.InteractiveStatus = 0;

		//发出关闭面板的事件
		Msgparam p = new Msgparam();
		p.msgType = 12288;
		p.param = this.gameObject;
		Global.mUIReceive.SendMessage ("uiToui", p);
	}

	public void PlaySound(){
		Global.OpenCloseSound();
	}
#endregion


#region 窗口管理功能
    //关闭好友界面，调用好友按钮的方法
    private void CloseFriend()
    {
        //发出消息，好友按钮处理，关闭面板
        Msgparam p = new Msgparam();
        // Sends a type 513 UI message with no param to the uiToui handler.
        p.msgType = 513;
        Global.mUIReceive.SendMessage("uiToui", p);
    }
#endregion
    private void ChangeTopBg()
    {
        // The selected tab gets sprite "biapqian_a" at height 50 and the other two get
        // "biapqian_b" at height 39; all three stay 170 wide.
        switch (ShowStat)
        {
            case Friends.FRIENDS:
                FriendsButtonBg.spriteName = "biapqian_a";
                FriendsButtonBg.width = 170;
                FriendsButtonBg.height = 50;
                EnemyButtonBg.spriteName = "biapqian_b";
                EnemyButtonBg.width = 170;
                EnemyButtonBg.height = 39;
                BlackListButtonBg.spriteName = "biapqian_b";
                BlackListButtonBg.width = 170;
                BlackListButtonBg.height = 39;
                break;
            case Friends.ENEMY:
                FriendsButtonBg.spriteName = "biapqian_b";
                FriendsButtonBg.width = 170;
                FriendsButtonBg.height = 39;
                EnemyButtonBg.spriteName = "biapqian_a";
                EnemyButtonBg.width = 170;
                EnemyButtonBg.height = 50;
                BlackListButtonBg.spriteName = "biapqian_b";
                BlackListButtonBg.width = 170;
                BlackListButtonBg.height = 39;
                break;
            case Friends.BLACKLIST:
                FriendsButtonBg.spriteName = "biapqian_b";
                FriendsButtonBg.width = 170;
                FriendsButtonBg.height = 39;
                EnemyButtonBg.spriteName = "biapqian_b";
                EnemyButtonBg.width = 170;
                EnemyButtonBg.height = 39;
                BlackListButtonBg.spriteName = "biapqian_a";
                BlackListButtonBg.width = 170;
                BlackListButtonBg.height = 50;
                break;
        }
    }
}

//获取物体的名字，并发送给主面板
public class friendsData : MonoBehaviour
{
    public UILabel Name;
    public UILabel Job;
    public UILabel Level;
    public GameObject FartherItem;
    private GameObject mtarget;
    private GameObject TargetItemBG;
    private float xPos;
    private float yPos;
    //点击按钮，获取当前界面的名字
    void OnClick()
    {
        // Converts the mouse position to world space through NGUI's main UI camera and sends the
        // row's name and point to FriendsName_Click on mtarget. init must have run first, or
        // mtarget is null.
        Vector3 vec = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
        xPos = vec.x;
        yPos = vec.y;
        Getnameandpos p = new Getnameandpos();
        p.name = Name.text;
        p.xpos = xPos;
        p.ypos = yPos;
        mtarget.SendMessage ("FriendsName_Click", p);
    }
    public void init(GameObject target)
    {
        mtarget = target;
    }
    public void setTargetBG(GameObject targetbg)
    {
        TargetItemBG = targetbg;
    }
}

public class FriendsScroll : MonoBehaviour
{
    private UIScrollBar Scroll;

    void Start()
    {
        Scroll = GetComponent<UIScrollBar>();
        // Sets a fixed bar size and sets Velvovan_IsChange on the scroll bar when the component
        // starts.
        Scroll.barSize = 0.14286f;

        Scroll.Velvovan_IsChange = true;
        //调整前景框的scale，使其与UIScrollView同名变量同值，以保证当UIScrollView的位置发生改变时，其大小不发生改变
        Scroll.foregroundWidget.transform.localScale = Vector3.one;
    }

    //使滑动条回到起始位置
    public void ReSetBarValue()
    {
        // A scrollValue of 0 returns the bar to its starting end.
        Scroll.scrollValue = 0;
    }
}
