/*
 * Queues chat, system, currency, item and skill notices from the server and feeds them to the NGUI
 * interface from Update, but only once DisplayMap.mGround reports initflag 2. Chat text travels
 * through the paired RecieveMessage/messageType lists, and a 200-entry history is kept alongside.
 * AddChatMessage turns the head of the queue into a ChatText preview, and HideMessage clears all
 * previews 10 seconds after the last one. Tips pass from tipMess through AddTips into AddTipMsg,
 * and InitTips and MoveTips then stack them as rising labels on a timer. Equipment the player
 * gains is recorded in ItemList, then compared with the worn slots through GetLevelInCharacter,
 * which hands its results back in shared fields. Other events go to Global.mUIReceive's uiToui
 * with numeric message types.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using System.Text;
using GarteRel;

public class ChatMessage : MonoBehaviour, ChatEventHandler
{
    /// <summary>
    /// ReedFromList destroys the entry at this index when the preview list grows past it, so the
    /// stack is trimmed back toward five entries with the newest at index 0.
    /// </summary>
    const int MAXCHATMESSAGE = 5;
    public UIMsgReceive m_uiMsg;

    /// <summary>
    /// AllRecieveMessage and AllMessageType are parallel: the same index pairs a text with its
    /// channel type. Before each add they are trimmed to the last 200, but only while the full chat
    /// panel is hidden. Example: Count 205 becomes 200 after RemoveRange(0, 5), then 201 after the
    /// add.
    /// </summary>
    public List<string> AllRecieveMessage = new List<string>();
    public List<int> AllMessageType = new List<int>();
    /// <summary>
    /// Pending queue, parallel with messageType. Update reads messageType[0] whenever
    /// RecieveMessage has entries, and every consumer removes index 0 from both lists. Adding to
    /// one list without the other would misalign texts and types.
    /// </summary>
    List<string> RecieveMessage = new List<string>();
    List<int> messageType = new List<int>();
    public GameObject ChangPanel;
    public GameObject TipPanel;

    /// <summary>
    /// Maps a bag position to the type id of newly gained equipment that is still to be compared
    /// with worn gear. Entries are added by GetEquipMessage and removed by ShowChangItemTip when no
    /// tip is raised.
    /// </summary>
    public Dictionary<int, int> ItemList = new Dictionary<int, int>();
	
    public GameObject TipsLabel;
    List<ChatText> ChatTextList = new List<ChatText>();
    public GameObject ChatText;
    public UIPanel MessPanel;
	public GameObject ChattingButton;
    public Trumpet trumpet;
    public GameObject changePref;
    public GameObject messagePref;
    /// <summary>
    /// Seconds between tips taken from AddTipMsg. CheckAddTipMsg sets it to 0.5 while more than
    /// five tips are waiting and back to 1 otherwise.
    /// </summary>
    float CheckMsgSp = 1f;
    float CheckMsgTime;
    public UILabel chatTypePref;
	public UILabel[] label;
    public UIScrollBar bar;
	public GameObject ChatButton;
	/// <summary>
	/// ChanelStr and colorStr are indexed by chat type 0 to 6, so any type used to index them must
	/// stay inside that range. Example: type 2 builds "[00b0f0][队伍][-]" once endStr is appended.
	/// </summary>
	string[] ChanelStr=new string[]{"[私聊]","[普通]","[队伍]","[公会]","[传音]","[喇叭]","[系统]"};
    string[] colorStr = new string[] { "[3E75A6]", "[ffc000]", "[00b0f0]", "[00b050]", "[7030a0]", "[FF0000]", "[FFFF00]" };
    string endStr = "[-]";
	GameObject Message;

	GameObject ButtonPanelPref;
	GameObject ButtonPanel;
	string NameStr;
	
	public List<string> activityMess = new List<string>();
    public Shader Item_Shader;
	UITexture showTex;
	int currentID;
	
	int EquipPos;
	/// <summary>
	/// GetLevelInCharacter writes EquipPower and IsShenqi for the worn item it found, and
	/// ShowChangItemTip reads them immediately after each call.
	/// </summary>
	int EquipPower;
	bool IsShenqi=false;
	
	bool isShowChatButton;
	public bool isShowChatPanel;
	/// <summary>
	/// Set to true by GetLevelInCharacter when the asked-for slot holds nothing. It is cleared
	/// whenever a comparison tip is sent, and it turns the next comparison into an automatic match.
	/// </summary>
	bool isNoneEquip;
	/// <summary>
	/// True while a ShowChangItemTip run is pending or its tip is showing. ShowItemChangePanel
	/// starts no second run until this is false again.
	/// </summary>
	public static bool isChangItem;
	GameObject ShowItemPref;
	public GameObject ShowItemPanel;

	string activityText;

	GameObject data;
    List<MessageTip> tipMess = new List<MessageTip>();
    public List<TipsLabel> TipLabelArr = new List<TipsLabel>();
	XmlDataParse xdata;

	bool isShowItemPanel=false;
	/// <summary>
	/// Counts left-button releases while a popup from ClickName or ShowItemPanel is open. The
	/// second counted release closes the popup.
	/// </summary>
	int  count;
	public Vector3 ShowItemPos;
	float OriginY;
	float SmallOriginY;
	int SW;
	int SH;
	float CamIndex;

	public GameObject Exp;
	public GameObject Panel;

    private Transform TopAnchor;
	private ShowPanel sp;
    public GameObject mChattingBg;
    // 连续获取道具标签的间隔数
    public int mGetItemTime = 0;

    UIPanel ChatButtonPanel;

    bool isAlpha = false;

	/// <summary>
	/// PlaySound and SoundInterval throttle the pickup sound in InitTips. After a sound plays,
	/// Update re-enables it once 5 seconds of unscaled time have passed.
	/// </summary>
	bool PlaySound=true;
    public MonsterSound mMonsterSound;
    float SoundInterval = 0f;
    List<MessageTip> AddTipMsg = new List<MessageTip>();

    UIAtlas faceAtlas;
    public GameObject newFunctionPanel;

    /// <summary>
    /// Set when an activity tip is sent from Update and blocks the next one from going out. Within
    /// this class only Clear resets it.
    /// </summary>
    public bool isShowingActTip = false;
    bool mIsGetItemData = true;

    public List<int> SkillTips = new List<int>();
    /// <summary>
    /// Update sets this after forwarding a skill tip, which holds back the rest of SkillTips until
    /// it is set back to false.
    /// </summary>
    public bool IsShowSkillTip=false;

    int fontSize = 22;

	// Use this for initialization
	void Start () {

        // Both panels start at alpha 0. The first preview then fades in through the isAlpha branch
        // in Update instead of appearing at once.
        faceAtlas =  Resources.Load("GameController/Prefab/Face/FaceAltas", typeof(UIAtlas)) as UIAtlas;
		isChangItem=false;
		isNoneEquip=false;
		isShowChatButton=false;
		isShowChatPanel=false;
		isShowItemPanel = false;
		isAlpha = false;
		ChatButton.SetActive (false);
        data = GameObject.Find("Game");
		xdata=data.GetComponent<XmlDataParse>();
        ButtonPanelPref = Resources.Load("GameController/Prefab/Chat/buttonPanel", typeof(GameObject)) as GameObject;
        ShowItemPref = Resources.Load("GameController/Prefab/Chat/mPanel", typeof(GameObject)) as GameObject;
        TopAnchor = m_uiMsg.TopAnchor.transform;
        // Resets the global record of the last private chat, and sets the last chat type to 1.
        Global.saveLastWords = string.Empty;
        Global.saveLastName = string.Empty;
        Global.lastChatType = 1;
		OriginY = ChatButton.transform.localPosition.y;
        SmallOriginY = mChattingBg.transform.localPosition.y;
        ChatButtonPanel = ChatButton.GetComponent<UIPanel>();
        ChatButtonPanel.alpha = 0f;
        MessPanel.alpha = 0f;
	}

	/// <summary>
	/// Runs each frame in a fixed order: sound throttle, tip animation and tip timer, panel fade,
	/// button placement, popup dismissal, and then one item from each queue. The activity, tip,
	/// chat and skill queues are drained one entry per frame, and the first three wait until the
	/// map reports initflag 2.
	/// </summary>
	void Update()
	{
        // Divides by timeScale to count unscaled seconds. Example: deltaTime 0.01 at timeScale 0.5
        // adds 0.02 per frame.
        if (!PlaySound) {
            SoundInterval += Time.deltaTime / Time.timeScale;
            if (SoundInterval >= 5) {
                PlaySound = true;
            }
        }

        // 提示信息效果
        if (TipsMoveing)
        {
            MoveTips();
        }
        CheckAddTipMsg();

       
        // Raises both alphas by the frame time, so the fade takes about one second. The fade stops
        // only when both panels have reached 1.
        if (isAlpha)
        {
            MessPanel.alpha+=Time.deltaTime;
            ChatButtonPanel.alpha += Time.deltaTime;
            if (MessPanel.alpha >= 1 && ChatButtonPanel.alpha >= 1)
            {
                isAlpha = false;
            }
        }

		// While a preview is showing, the floating ChattingButton is hidden and its tween stopped.
		// Its spot depends on the shortcut bar state. The fade-in starts if either panel is still
		// fully transparent.
		if(isShowChatButton)
		{
			ChattingButton.SetActive(false);
			iTween.Stop(ChattingButton);
			if (ShortcutBarController.PanelStatus == 0)
				ChattingButton.transform.localPosition = new Vector3 (-192f, 230f, 0f);
			else
				ChattingButton.transform.localPosition = new Vector3 (-192f, 144f, 0f);

            if (MessPanel.alpha == 0 || ChatButtonPanel.alpha == 0) 
            {
                isAlpha = true;   
            }
		}
        else
        {
            ChattingButton.SetActive(true);
        }

		// The same placement is applied to ChatButton while the full chat panel is open. This
		// undoes any tween movement.
		if(isShowChatPanel)
		{
			ChatButton.SetActive(false);
			iTween.Stop(ChatButton);
			if(ShortcutBarController.PanelStatus==0)
				ChatButton.transform.localPosition=new Vector3(0,285,0);
			else
				ChatButton.transform.localPosition=new Vector3(0,200,0);
		}
		// Item and name requests flagged by xdata are consumed only while the full chat panel is
		// closed. A name request opens the action popup through ClickName.
		if(xdata != null && xdata.isShowItem&&!isShowChatPanel)
		{
			xdata.isShowItem=false;
		}
		if(xdata != null && xdata.isShowName&&!isShowChatPanel)
		{
			xdata.isShowName=false;
			NameStr=xdata.NameStr;
			ClickName();
		}
		// Handles dismissal of the popup. Each release outside the ShowPanel area counts once, and
		// the second closes it. Example: count 0 → 1 on the first release, then 2 > 1 on the next,
		// which destroys the panel and resets count. Return skips the rest of this frame's
		// processing.
		if(isShowItemPanel)
		{
			if(ShowItemPanel != null)
			{
				if(Input.GetMouseButtonUp(0) && !sp.isClickPanel)
				{
					count++;
					if(count>1)
					{
						count=0;
						if(ShowItemPanel!=null)
						{
							Destroy(ShowItemPanel);
							ShowItemPanel=null;
							sp=null;
						}
						isShowItemPanel=false;
						return;
					}
				}
				// A close request from the item panel destroys it at once. Otherwise a click on
				// the panel itself is consumed, so it is not excluded again in a later frame.
				if(sp.isClosePanel)
				{
					if(ShowItemPanel!=null)
					{
						if(count > 0)
						{
							count=0;
						}
						Destroy(ShowItemPanel);
						ShowItemPanel=null;
						sp=null;
					}
					
					isShowItemPanel=false;
					return;
				}
				else if(sp.isClickPanel)
				{
					sp.isClickPanel=false;
				}
			}
			else
			{
				// Without an item panel, the same two-release rule closes the name action popup
				// from ClickName.
				if(Input.GetMouseButtonUp(0))
				{
					count++;
					if(count>1)
					{
						count=0;
						isShowItemPanel=false;
						if(ButtonPanel !=null)
						{
							Destroy(ButtonPanel);
							ButtonPanel=null;
						}
					}
				}
			}
		}

        // Activity tips go one at a time, as message type 4866, through a direct uiToui call on
        // UIMsgReceive rather than SendMessage. isShowingActTip blocks the next one.
        if(activityMess.Count>0 && DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2 && !isShowingActTip)
        {
            UIMsgReceive ms = Global.mUIReceive.GetComponent < UIMsgReceive>();
            Msgparam sendparams = new Msgparam();
            sendparams.msgType = 4866;
            sendparams.param = activityMess[0];
            ms.uiToui(sendparams);
			activityMess.RemoveAt(0);
            isShowingActTip = true;
        }
		
        // Hands one tip per frame to AddTips. AddTips only converts the text and queues it, and
        // the timer in CheckAddTipMsg does the display.
        if (tipMess.Count > 0 && DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
        {
            AddTips(tipMess[0]);
            tipMess.RemoveAt(0);
        }

        // A type 7 head goes to AddMessageToChatting. Other types become a preview while the chat
        // panel is closed. With the panel open, all previews are destroyed and the whole pending
        // queue is dropped.
        if (RecieveMessage.Count > 0 && DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
        {
            if (messageType[0] == 7)
            {
                AddMessageToChatting();
            }
            else if (!isShowChatPanel)
            {
                AddChatMessage(RecieveMessage[0]);
            }
            else
            {
                for (int i = 0; i < ChatTextList.Count; i++)
                {
                    ChatTextList[i].StopAllCoroutines();
                    Destroy(ChatTextList[i].gameObject);
                }
                ChatTextList.RemoveRange(0, ChatTextList.Count);
                RecieveMessage.Clear();
                messageType.Clear();
            }
        }
         
        HideMessage();

        // Skill tips are forwarded as message type 4864, one at a time, and IsShowSkillTip gates
        // them. Unlike the other queues, this one does not wait on initflag.
        if(!IsShowSkillTip && SkillTips.Count > 0)
        {
            Msgparam sendparams = new Msgparam();
            sendparams.msgType = 4864;
            sendparams.param = SkillTips[0];
            Global.mUIReceive.SendMessage("uiToui", sendparams);
            SkillTips.RemoveAt(0);
            IsShowSkillTip = true;
        }
	}

    /// <summary>
    /// Stops both button tweens and snaps the buttons to the positions used when
    /// ShortcutBarController.PanelStatus is 0.
    /// </summary>
    public void ReSetPos() {
        iTween.Stop(ChatButton);
        ChatButton.transform.localPosition = new Vector3(0, 285, 0);
        iTween.Stop(ChattingButton);
        ChattingButton.transform.localPosition = new Vector3(-192, 230, 0);
    }

	/// <summary>
	/// Started by ShowItemChangePanel with the first ItemList key. After 0.1 seconds it finds the
	/// bag item at Pos and compares it with the matching worn slot. If the new item wins, it sends
	/// message type 4868 with Pos and the type id. The lock order, items then descriptors, is the
	/// same as in GetEquipMessage and GetLevelInCharacter.
	/// </summary>
	IEnumerator ShowChangItemTip(int Pos)
	{		
		yield return new WaitForSeconds(0.1f);
		lock(Global.mInterClient.mMainCharacter.mItems)
		{
			lock(Global.mInterClient.mItemDesp2)
			{
			bool find = false;
			foreach(object dic in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				InterMsg.InterItem it = (InterMsg.InterItem)dic;
                // Only bag positions 0 to 49 with positive durability are compared, and only the
                // item at exactly Pos.
                if (it.mPosition >= 0 && it.mPosition < 50 && it.mDuration > 0 && Pos == it.mPosition)
				{
					// Wing equipment is compared with the item worn in slot -62. It wins on higher
					// power or when that slot is empty.
					if (InterMsg.InterItemDef.IsWingEquip(it.mTypeID))
					{
						GetLevelInCharacter(-62);
						if(EquipUtil.GetMaxPower(it)>EquipPower||isNoneEquip)
						{
							isNoneEquip=false;
							Msgparam Msg=new Msgparam();
							Msg.msgType=4868;
							Msg.param=Pos;
							Msg.msgDirection = it.mTypeID;
							find=true;
							Global.mUIReceive.SendMessage("uiToui", Msg);	
						}
					}
					else
					{
						// The category is the type id divided by 10000. Example: 23456 / 10000 =
						// 2, which compares with slot -4. Categories 5 and 6 check two slots each,
						// and ids outside 2 to 12 raise no tip.
						switch(it.mTypeID / 10000)
						{
						case 2:

							GetLevelInCharacter(-4);
							// A new shenqi item wins when the worn item is not shenqi or the slot
							// is empty. Otherwise it needs higher power. A non-shenqi item needs
							// higher power and a worn item that is not shenqi, unless the slot is
							// empty.
							if(InterMsg.InterItemDef.Isshenqi(it.mTypeID))
							{
								if(!IsShenqi||isNoneEquip)
								{
									find=true;
									isNoneEquip=false;
									Msgparam Msg=new Msgparam();
									Msg.msgType=4868;
									Msg.param=Pos;
									Msg.msgDirection = it.mTypeID;
									Global.mUIReceive.SendMessage("uiToui", Msg);
								}
								else if(EquipUtil.GetMaxPower(it)>EquipPower)
								{
									find=true;
									isNoneEquip=false;
									Msgparam Msg=new Msgparam();
									Msg.msgType=4868;
									Msg.param=Pos;
									Msg.msgDirection = it.mTypeID;
									Global.mUIReceive.SendMessage("uiToui", Msg);
								}
							}
							else
							{
								if((EquipUtil.GetMaxPower(it)>EquipPower  && !IsShenqi)||isNoneEquip)
								{
									find=true;
									isNoneEquip=false;
									Msgparam Msg=new Msgparam();
									Msg.msgType=4868;
									Msg.param=Pos;
									Msg.msgDirection = it.mTypeID;
									Global.mUIReceive.SendMessage("uiToui", Msg);
								}
							}
							// GetLevelInCharacter leaves IsShenqi untouched when the slot is
							// empty. Resetting it here keeps a stale value from deciding a later
							// comparison.
							IsShenqi = false;
							break;
							
						case 3:
							
							GetLevelInCharacter(-6);
							if(InterMsg.InterItemDef.Isshenqi(it.mTypeID))
							{
								if(!IsShenqi||isNoneEquip)
								{
									find=true;
									isNoneEquip=false;
									Msgparam Msg=new Msgparam();
									Msg.msgType=4868;
									Msg.param=Pos;
									Msg.msgDirection = it.mTypeID;
									Global.mUIReceive.SendMessage("uiToui", Msg);
								}
								else if(EquipUtil.GetMaxPower(it)>EquipPower)
								{
									find=true;
									isNoneEquip=false;
									Msgparam Msg=new Msgparam();
									Msg.msgType=4868;
									Msg.param=Pos;
									Msg.msgDirection = it.mTypeID;
									Global.mUIReceive.SendMessage("uiToui", Msg);
								}
							}
							else
							{
								if((EquipUtil.GetMaxPower(it)>EquipPower && !IsShenqi)||isNoneEquip)
								{
									find=true;
									isNoneEquip=false;
									Msgparam Msg=new Msgparam();
									Msg.msgType=4868;
									Msg.param=Pos;
									Msg.msgDirection = it.mTypeID;
									Global.mUIReceive.SendMessage("uiToui", Msg);
								}
							}
							IsShenqi = false;
							break;
							
						case 4:
							
							GetLevelInCharacter(-8);
							if(EquipUtil.GetMaxPower(it) > EquipPower||isNoneEquip)
							{
								find=true;
								isNoneEquip=false;
								Msgparam Msg=new Msgparam();
								Msg.msgType=4868;
								Msg.param=Pos;
								Msg.msgDirection = it.mTypeID;
								Global.mUIReceive.SendMessage("uiToui", Msg);
							}
							break;
							
						case 5:
							
							GetLevelInCharacter(-10);
							if(EquipUtil.GetMaxPower(it)>EquipPower||isNoneEquip)
							{
								find=true;
								isNoneEquip=false;
								Msgparam Msg=new Msgparam();
								Msg.msgType=4868;
								Msg.param=Pos;
								Msg.msgDirection = it.mTypeID;
								Global.mUIReceive.SendMessage("uiToui", Msg);
							}
							
							// The second slot of the pair is checked only when the first produced
							// no tip. Example: type 5xxxx compares with -10 and then with -11.
							if(!find)
							{
								GetLevelInCharacter(-11);
								if(EquipUtil.GetMaxPower(it)>EquipPower||isNoneEquip)
								{
									find=true;
									isNoneEquip=false;
									Msgparam Msg=new Msgparam();
									Msg.msgType=4868;
									Msg.param=Pos;
									Msg.msgDirection = it.mTypeID;
									Global.mUIReceive.SendMessage("uiToui", Msg);
								}
							}
							break;
							
						case 6:
							
							GetLevelInCharacter(-12);
							if(EquipUtil.GetMaxPower(it)>EquipPower||isNoneEquip)
							{
								find=true;
								isNoneEquip=false;
								Msgparam Msg=new Msgparam();
								Msg.msgType=4868;
								Msg.param=Pos;
								Msg.msgDirection = it.mTypeID;
								Global.mUIReceive.SendMessage("uiToui", Msg);
							}
							
							if(!find)
							{
								GetLevelInCharacter(-13);
								if(EquipUtil.GetMaxPower(it)>EquipPower||isNoneEquip)
								{
									find=true;
									isNoneEquip=false;
									Msgparam Msg=new Msgparam();
									Msg.msgType=4868;
									Msg.param=Pos;
									Msg.msgDirection = it.mTypeID;
									Global.mUIReceive.SendMessage("uiToui", Msg);
								}
							}
							break;
							
						case 7:
							
							GetLevelInCharacter(-14);
							if(EquipUtil.GetMaxPower(it)>EquipPower||isNoneEquip)
							{
								find=true;
								isNoneEquip=false;
								Msgparam Msg=new Msgparam();
								Msg.msgType=4868;
								Msg.param=Pos;
								Msg.msgDirection = it.mTypeID;
								Global.mUIReceive.SendMessage("uiToui", Msg);
							}
							break;
							
						case 8:
							
							GetLevelInCharacter(-16);
							if(EquipUtil.GetMaxPower(it)>EquipPower||isNoneEquip)
							{
								find=true;
								isNoneEquip=false;
								Msgparam Msg=new Msgparam();
								Msg.msgType=4868;
								Msg.param=Pos;
								Msg.msgDirection = it.mTypeID;
								Global.mUIReceive.SendMessage("uiToui", Msg);
							}
							break;
							
						case 9:
							
							GetLevelInCharacter(-18);
							if(EquipUtil.GetMaxPower(it)>EquipPower ||isNoneEquip)
							{
								find=true;
								isNoneEquip=false;
								Msgparam Msg=new Msgparam();
								Msg.msgType=4868;
								Msg.param=Pos;
								Msg.msgDirection = it.mTypeID;
								Global.mUIReceive.SendMessage("uiToui", Msg);
							}
							break;

                        case 10:
							
							GetLevelInCharacter(-20);
							if(EquipUtil.GetMaxPower(it)>EquipPower||isNoneEquip)
							{
								find=true;
								isNoneEquip=false;
								Msgparam Msg=new Msgparam();
								Msg.msgType=4868;
								Msg.param=Pos;
								Msg.msgDirection = it.mTypeID;
								Global.mUIReceive.SendMessage("uiToui", Msg);
							}
							break;
							
						case 11:
							
							GetLevelInCharacter(-22);
							if(EquipUtil.GetMaxPower(it)>EquipPower||isNoneEquip)
							{
								find=true;
								isNoneEquip=false;
								Msgparam Msg=new Msgparam();
								Msg.msgType=4868;
								Msg.param=Pos;
								Msg.msgDirection = it.mTypeID;
								Global.mUIReceive.SendMessage("uiToui", Msg);
							}
							break;

						case 12:
							
							GetLevelInCharacter(-24);
							// Category 12 raises a tip only when slot -24 is empty. Power is not
							// compared.
							if(isNoneEquip)
							{
								find=true;
								isNoneEquip=false;
								Msgparam Msg=new Msgparam();
								Msg.msgType=4868;
								Msg.param=Pos;
								Msg.msgDirection = it.mTypeID;
								Global.mUIReceive.SendMessage("uiToui", Msg);
							}
							break;
						}
					}
					// Stops after the first item at Pos, whether or not a tip was sent.
					break;
				}
			}
			
			// With no tip, the position is dropped from ItemList and the next entry is tried right
			// away through ShowItemChangePanel. When a tip was sent, Pos stays in ItemList and
			// isChangItem stays true.
			if(!find)
			{
				isChangItem=false;
				if(ItemList.ContainsKey(Pos))
				{
					ItemList.Remove(Pos);
				}
				
				ShowItemChangePanel();
			}
			else
			{
				// While mNewFunctionTipsSpecial is set, the flag is released. The
				// ShowItemChangePanel call then returns at once, so a later call can resume the
				// queue.
				if(m_uiMsg.mNewFunctionTipsSpecial != null)
				{
					isChangItem=false;
					ShowItemChangePanel();
				}
			}
		}
		}
	}
	
	/// <summary>
	/// Scans the character's items for one at the given worn slot. The first match sets EquipPower
	/// and IsShenqi and returns. Results pass only through these fields, so the caller must read
	/// them before the next call.
	/// </summary>
	public void GetLevelInCharacter(int position)
	{
		lock(Global.mInterClient.mMainCharacter.mItems)
		{
		foreach(object v in Global.mInterClient.mMainCharacter.mItems.Values)
		{
			InterMsg.InterItem tp = (InterMsg.InterItem)v;
			if(tp.mPosition == position)
			{
				lock(Global.mInterClient.mItemDesp2)
				{
					EquipPower = EquipUtil.GetMaxPower(tp);
					if(InterMsg.InterItemDef.Isshenqi(tp.mTypeID))
					{
						IsShenqi=true;
					}
					else
					{
						IsShenqi=false;
					}
				}
				return;
			}
		}
	    }
		// Reached only when no item sits at that slot. EquipPower and IsShenqi keep the values
		// from the previous call.
		isNoneEquip=true;
	}

    /// <summary>
    /// Starts at most one comparison at a time. It waits while mNewFunctionTipsSpecial is set or
    /// ItemList is empty, and takes the first key in dictionary enumeration order.
    /// </summary>
    public void ShowItemChangePanel()
    {
        if (m_uiMsg.mNewFunctionTipsSpecial == null && !isChangItem&&ItemList.Count > 0)
        {
            isChangItem = true;
			List<int> id = new List<int>(ItemList.Keys);
				// The coroutine is started by name and only on an active object, because Unity
				// cannot run coroutines on an inactive GameObject.
				if (gameObject.activeInHierarchy)
					StartCoroutine("ShowChangItemTip", id[0]);
        }
    }

    #region ClickName

    /// <summary>
    /// Opens the action popup for NameStr. Any older popup or item panel is destroyed first, so
    /// only one is open at a time.
    /// </summary>
    void ClickName()
	{
		if(ButtonPanel != null)
		{
			Destroy(ButtonPanel);
			ButtonPanel=null;
		}
		if(ShowItemPanel != null)
		{
			DisplayMap.mShowXunzhang = false;
			Destroy(ShowItemPanel);
			ShowItemPanel=null;
			sp=null;
			count=0;
		}
		
		// The popup is parented here, placed at ShowItemPos (the last link position from
		// HadleLink), then shifted 200 right and 200 up, with z -20.
		ButtonPanel=Instantiate(ButtonPanelPref)as GameObject;
		ButtonPanel.transform.parent= gameObject.transform;
		ButtonPanel.transform.position = ShowItemPos;
        ButtonPanel.transform.localPosition = new Vector3(ButtonPanel.transform.localPosition.x + 200,
            ButtonPanel.transform.localPosition.y + 200, -20f);
		ButtonPanel.transform.localScale=Vector3.one;
		// Each UIButtonMessage is pointed at this object, so the popup's buttons reach handlers
		// such as ckzb_Click, jwhy_Click, siliao_Click and yqzd_Click.
		UIButtonMessage[] tp = ButtonPanel.GetComponentsInChildren<UIButtonMessage>();
		for(int i=0;i<tp.Length;i++)
		{
			tp[i].target=gameObject;
		}
		
		isShowItemPanel=true;
	}
	
	/// <summary>
	/// Every popup action calls this after sending its message. It destroys the popup and forgets
	/// the target name.
	/// </summary>
	void CloseButtonPanel()
	{
		Destroy(ButtonPanel);
		ButtonPanel=null;
		NameStr=string.Empty;
	}
	
	/// <summary>
	/// Callback for a loaded icon. It applies the icon only when url equals "data/i/" + the
	/// converted icon id of currentID + ".png" and showTex exists. Each call then builds a new
	/// Material with Item_Shader.
	/// </summary>
	public void Update_RoleIcon (string url)
	{
		Texture2D texture2D = new Texture2D(1,1);
        lock (Global.mInterClient.mItemDesp2) {
            byte[] buffer;
            string IconURL = ToolsID2String.tran(Global.mInterClient.mItemDesp2[currentID].mIconID);
		   string path = "data/i/"+IconURL+".png";

		   if (path == url && showTex != null) {
			    buffer = Global.netload.LoadData(path, 1029);

			    if (buffer != null)
			    {
					texture2D = Global.byte2texture(buffer);
				    if (texture2D != null)
					{
						Material mt = new Material(Item_Shader);
						mt.mainTexture = texture2D;
						showTex.material = mt;

						texture2D = null;
						mt = null;
				    }
			    }
			}
        }
	}
	
	/// <summary>
	/// Converts the HTML-like markup in tips into NGUI color tags and line breaks. Example:
	/// "&lt;font color='#ff0000'&gt;Hi&lt;/font&gt;&lt;br&gt;" becomes
	/// "[ff0000'&gt;Hi&lt;/font&gt;&lt;br&gt;", then "[ff0000]Hi\n". Null or empty input comes back
	/// unchanged.
	/// </summary>
	string TipStringHander(string desp)
	{
		if (!string.IsNullOrEmpty(desp))
		{
			desp = desp.Replace ("<br>", "\n");
			desp = desp.Replace ("<br/>", "\n");
			desp = desp.Replace ("</br>", string.Empty);
			
			// The "'>" replacement applies to every occurrence in the text, not only to those that
			// close a font tag.
			desp = desp.Replace ("<font color='#", "[");
			desp = desp.Replace ("'>", "]");
			
			desp = desp.Replace ("</font>", string.Empty);
		}
		
		return desp;
	}


    #endregion

    #region clear
    /// <summary>
    /// Empties every queue and the history. Queued skill tips and the on-screen previews are left
    /// as they are.
    /// </summary>
    public void Clear()
    {
        AllRecieveMessage.Clear();
        AllMessageType.Clear();
        RecieveMessage.Clear();
        messageType.Clear();
        ItemList.Clear();
        tipMess.Clear();

        activityMess.Clear();
        isShowingActTip = false;
        activityMess.Clear();
    }
    #endregion

    /// <summary>
    /// Restores the UI camera's orthographic size when DisplayMap.ChangeCameraSize is set, and
    /// stops the preview-visible state. HideMessage then ignores the 10-second timer.
    /// </summary>
    void ChatButton_Click()
    {
        if (DisplayMap.ChangeCameraSize)
        {
            LoginController.startChange = false;
            UICamera.mainCamera.orthographicSize = DisplayMap.UICameraSize;
        }
        isShowChatButton = false;
    }

    void ChattingButton_Click()
    {
        if (DisplayMap.ChangeCameraSize)
        {
            LoginController.startChange = false;
            UICamera.mainCamera.orthographicSize = DisplayMap.UICameraSize;
        }
    }
	
	/// <summary>
	/// Drops every pending equipment comparison and frees the comparison flag.
	/// </summary>
	public void ClearItemPoition()
	{
		ItemList.Clear();
		isChangItem=false;
	}

    /// <summary>
    /// Records where the clicked ChatText sits, so a later name popup opens next to it. The link
    /// text itself goes to xdata.
    /// </summary>
    public void HadleLink(string link, ChatText sender)
    {
        ShowItemPos = sender.transform.position;
        if (link != null && xdata != null)
        {
			xdata.GotoTheTarget(link);
		}
    }

    public UIAtlas GetFaceAtlas() {
        return faceAtlas;
    }

	/// <summary>
	/// Replaces each [name]X[/name] pair with a green clickable link, working left to right by
	/// recursion. Example: "a[name]Bob[/name]b" gives index 1 and lastIndex 10, so Substring(7, 3)
	/// is "Bob", and the result is "a[url=event:local_name_Bob][00FF00][Bob][-][/url]b".
	/// </summary>
	string BuildPlayerName(string mess)
	{
		int index= mess.IndexOf("[name]");

		if(index<0)
			return mess;

		int lastIndex=mess.IndexOf("[/name]");

		// A missing closing tag, or one placed before the opening tag, returns the text as it
		// stands. This also ends the recursion.
		if(lastIndex<index)
			return mess;

		string playerName=mess.Substring(index+6, lastIndex-index-6);
		mess=mess.Substring(0, index)+"[url=event:local_name_"+playerName+"][00FF00]["+playerName+"][-][/url]"+mess.Substring(lastIndex+7);

		return BuildPlayerName(mess);
	}

    #region messge from server

    bool TipsMoveing = false;
    bool LabelMove = false;

    /// <summary>
    /// Always shows the head of the queue. It reads messageType[0], then removes index 0 from both
    /// lists, so text must be the head entry. The timer is reset, and ReedFromList relayouts the
    /// previews a frame later.
    /// </summary>
    void AddChatMessage(string text)
    {
        ChatButton.SetActive(true);

		string message = text;

        // System messages (type 6) get a yellow system tag in front.
        if (messageType[0] == 6)
            message = "[FFFF00][系统][-]" + message;
        
		GameObject item =NGUITools.AddChild(MessPanel.gameObject, ChatText);

		ChatText chat = item.GetComponent<ChatText>();

        // The wrap width is the clip width of MessPanel. The collider is disabled so previews do
        // not catch clicks.
        chat.init(this, fontSize, (int)MessPanel.baseClipRegion.z, messageType[0], message, true);
        chat.GetComponent<Collider>().enabled = false;
        ChatTextList.Insert(0,chat);

		isShowChatButton = true;
		hideMessageTime = Time.realtimeSinceStartup;

        RecieveMessage.RemoveAt(0);
        messageType.RemoveAt(0);

        StartCoroutine(ReedFromList());
    }

    /// <summary>
    /// Does nothing while the chat panel is open. Otherwise it waits one frame, trims one preview
    /// past MAXCHATMESSAGE, anchors the newest preview to MessPanel and stacks each older one above
    /// the one before it.
    /// </summary>
    IEnumerator ReedFromList()
    {
        if (isShowChatPanel)
            yield break;
        if (ChatTextList.Count == 0)
            yield break;

        yield return null;
        

        // Only one excess entry is removed per call. Since each AddChatMessage adds one and starts
        // one call, the list stays near the cap.
        if (ChatTextList.Count > MAXCHATMESSAGE)
        {
            Destroy(ChatTextList[MAXCHATMESSAGE].gameObject);  
            ChatTextList.RemoveAt(MAXCHATMESSAGE);
        }
        if (ChatTextList.Count == 0)
            yield break;
        ChatTextList[0].AttachPanel(MessPanel);
        for (int i = 1; i < ChatTextList.Count; i++)
        {
            ChatTextList[i].AttachChatTextTop(ChatTextList[i - 1]);
        }
        yield break;
    }

	/// <summary>
	/// The type 7 branch joins the queued text with the text of each label under ChangPanel and
	/// destroys those label components. While the map is ready it sends the result as message type
	/// 4872.
	/// </summary>
	void AddMessageToChatting()
    {
        if (messageType[0] == 7)
        {
            activityText = RecieveMessage[0];

            RecieveMessage.RemoveAt(0);

            label = ChangPanel.GetComponentsInChildren<UILabel>();
            for (int i = 0; i < label.Length; i++)
            {
                activityText += label[i].text;
                Destroy(label[i]);
            }
            if(DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
            {
                Msgparam sendparams = new Msgparam();
                sendparams.msgType = 4872;
                sendparams.param = activityText;
                Global.mUIReceive.SendMessage("uiToui",sendparams);
            }

            messageType.RemoveAt(0);
        }
		else if(messageType[0]!=1 && messageType[0]!=4)
		{
            if (Message != null)
            {
                Destroy(Message);
                Message = null;
            }
			// For other types the branch builds a fresh message object under ChatButton, replacing
			// the previous one. Its labels are left-aligned in rows 28 units apart, and label
			// buttons are routed to this object.
			Message=Instantiate(messagePref) as GameObject;
			Message.transform.localScale=Vector3.one;
			Message.transform.parent=ChatButton.transform;
			
			label = Message.GetComponentsInChildren<UILabel>();
            
			int line=label.Length;

			for(int i=0;i<label.Length;i++)
			{
                UIFont traceUIFont = label[i].GetComponent<UIFont>();
				label[i].transform.parent=Message.transform;
				label[i].pivot = UIWidget.Pivot.Left;
				
				label[i].transform.localPosition = new Vector3(41,-28*i,0);
				label[i].transform.localScale=new Vector3(25f, 25f, 1f);

				UIButtonMessage u=label[i].GetComponent<UIButtonMessage>();
				if(u!=null)
				{
					u.target=gameObject;
					BoxCollider tp=label[i].GetComponent<BoxCollider>();
					tp.center=new Vector3(tp.size.x/2f, tp.center.y, tp.center.z);
				}
			}
			for(int i=0;i<label.Length;i++)
			{
				if(i+1<label.Length)
				{
					if(label[i].transform.localPosition.y==label[i+1].transform.localPosition.y)
					{
						line--;
					}
				}
			}
			
            Message.transform.localPosition = new Vector3(-212f, 53f, 0f);
			
			Message.transform.localScale=Vector3.one;
            if (messageType.Count > 0)
            {
                UILabel temp = Instantiate(chatTypePref) as UILabel;
                temp.transform.parent = Message.transform;
                // The channel tag is placed at x 1.8 on the first label's row, and its color and
                // text are indexed by the head type.
                temp.text = colorStr[messageType[0]] + ChanelStr[messageType[0]] + endStr;
                
                temp.transform.localScale = label[0].transform.localScale;
                temp.transform.localPosition = new Vector3(1.8f, label[0].transform.localPosition.y, label[0].transform.localPosition.z);
				ShowMessageOutChatting(label,messageType[0]);
                messageType.RemoveAt(0);
			}
		}
	
	}

    #region show and hide Message

    /// <summary>
    /// Chat types 1 and 4 never start the preview timer. Every other type resets hideMessageTime
    /// and shows ChatButton.
    /// </summary>
    void ShowMessageOutChatting(UILabel[] label, int chatType)
    {
		if(chatType!=1 && chatType!=4)
		{
			hideMessageTime=Time.realtimeSinceStartup;
			isShowChatButton=true;
			ChatButton.SetActive(true);
		}
    }

    float hideMessageTime;

    /// <summary>
    /// Runs each frame. Once 10 seconds of real time have passed since the last preview, it hides
    /// both panels and destroys every preview and the message object. It then resets ChatButton to
    /// the position for the current bar state.
    /// </summary>
    void HideMessage()
    {
		if(isShowChatButton&&Time.realtimeSinceStartup-hideMessageTime>= 10f)
        {
            ChatButtonPanel.alpha = 0;
            MessPanel.alpha = 0;
			if(Message!=null)
			{
				Destroy(Message);
				Message=null;
			}
            isShowChatButton = false;
			for(int i=0;i<ChatTextList.Count;i++)
			{
                if (ChatTextList[i] != null)
                {
                    if (ChatTextList[i].enabled)
                        ChatTextList[i].StopAllCoroutines();
                    Destroy(ChatTextList[i].gameObject);
                }
			}
            ChatTextList.RemoveRange(0, ChatTextList.Count);

            ChatButton.SetActive(false);
            iTween.Stop(ChatButton);
            if (ShortcutBarController.PanelStatus == 0)
                ChatButton.transform.localPosition = new Vector3(0, 285, 0);
            else
                ChatButton.transform.localPosition = new Vector3(0, 200, 0);
        }
    }

	/// <summary>
	/// Reads id, delay and msg from the payload. The dictionary indexer throws for a missing key,
	/// and the casts throw when a value is not an int or string.
	/// </summary>
	public void CountDown(object msg)
	{
        Dictionary<object, object> dic = (Dictionary<object, object>)msg;
		int cityId = (int)dic["id"];
        int delayTime = (int)dic["delay"];
        string activityStr = (string)dic["msg"];
	}

	public void RecieveActivityFlag(object msg)
	{
        Dictionary<object, object> dic = (Dictionary<object, object>)msg;
		int windowId=(int)dic["windowid"];
		int flag=(int)dic["flag"];
	}

	public void RecieveActivity(object msg)
	{
        Dictionary<object, object> dic = (Dictionary<object, object>)msg;
		int num=(int)dic["num"];
		List < object > windowid = (List < object >)dic["windownid"];
		for(int i=0;i<windowid.Count;i++)
		{
			int window=(int)windowid[i];
			int flag  =(int)dic["flag"];
			int texiao=(int)dic["texiao"];
		}
	}

	/// <summary>
	/// The text is cleaned first: vrl tags, item links, then player names. lv is digit-coded and
	/// the checks do not exclude each other, so one message can take several paths. Example: lv 11
	/// has both the units digit and the tens digit equal to 1, so the text is queued twice.
	/// </summary>
	public void ShowSystemMessage(object msg)
	{
        Dictionary<object, object> dic = (Dictionary<object, object>)msg;

		string text=(string)dic["msg"];
		text=ReplaceTag(text,true);
		
		text=BuildItem(text);
        text=BuildPlayerName(text);
		
		int lv=(int)dic["lv"];
		
		int flags=(int)dic["flags"];

		// A units digit of 1 in lv queues the text as a system chat line, unless the units digit
		// of flags is also 1.
		if(lv%10==1)
		{
			if(flags%10!=1)
			{
                if (DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
                {
                    // While the map is ready, a type 7 copy goes in before the type 6 entry, so
                    // Update sends it to AddMessageToChatting first.
                    RecieveMessage.Add(text);
                    messageType.Add(7);
                }
				RecieveMessage.Add(text);
                messageType.Add(6);
				if(AllRecieveMessage.Count>200&&!isShowChatPanel)
				{
					AllRecieveMessage.RemoveRange(0,AllRecieveMessage.Count-200);
					AllMessageType.RemoveRange(0,AllMessageType.Count-200);
				}
				
				AllRecieveMessage.Add(text);
				AllMessageType.Add(6);
			}
			
		}
		// A tens digit of 1 in lv sends flags 4 straight on as message type 4872. Any other flags
		// become a system chat line.
		if((lv%100)/10==1)
		{
			if(flags==4)
			{
                if (DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
                {
                    Msgparam sendparams = new Msgparam();
                    sendparams.msgType = 4872;
                    sendparams.param = text;
                    Global.mUIReceive.SendMessage("uiToui", sendparams);
                }
			}
			else
			{
				RecieveMessage.Add(text);
                messageType.Add(6);
				if(AllRecieveMessage.Count>200&&!isShowChatPanel)
				{
					AllRecieveMessage.RemoveRange(0,AllRecieveMessage.Count-200);
					AllMessageType.RemoveRange(0,AllMessageType.Count-200);
				}
				
				AllRecieveMessage.Add(text);
				AllMessageType.Add(6);
			}
		}
        // Exactly lv 1000 with flags 0 goes to the new-function notice panel.
        if (lv == 1000 && flags==0)
        {
           
            NewFunctionPanel np = newFunctionPanel.GetComponent<NewFunctionPanel>();
            np.AddNotice(text);
        }
        // True when lv % 1000 is 100. Example: lv 1100 gives 100 * 0.01 = 1. The text becomes a
        // system tip, but only while the map is ready.
        if ((lv % 1000) * 0.01 == 1)
		{
            MessageTip message = new MessageTip();
            message.mType = MessageTip.MessageType.System;
            message.mMessage = text;
            if (DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
            {
                tipMess.Add(message);
            }
		}
		// True when lv % 100000 is 10000. Example: lv 10000 gives 10000 * 0.0001 = 1. The text is
		// queued as an activity tip unless flags is 10.
		if ((lv % 100000) * 0.0001 == 1)
		{
			if(flags!=10)
			{
				activityMess.Add(text);
			}
		}
		
		if(lv==20)
		{
			if(flags == 1 || flags == 2 || flags == 3)
			{
				// lv 20 with flags 1 to 3 is stored as a local mail. When the list is at the
				// mMaxWarMailNum limit, the oldest entry and further early entries are removed
				// before the new one is added.
				if(UIMsgReceive.mLocalEmail.Count>0 && UIMsgReceive.mLocalEmail.Count >= Global.mInterClient.mMaxWarMailNum)
				{
					UIMsgReceive.mLocalEmail.RemoveAt(0);
					for(int i=0;i<UIMsgReceive.mLocalEmail.Count;i++)
					{
						if(i<=(UIMsgReceive.mLocalEmail.Count - Global.mInterClient.mMaxWarMailNum))
						{
							UIMsgReceive.mLocalEmail.RemoveAt(i);
						}
					}
				}
				// Each entry is stored as "0#" + flags + "#" + text. The whole list is written as
				// one UTF-8 file named after the character, with '@' after every entry.
				UIMsgReceive.mLocalEmail.Add("0#"+flags+"#"+text);
				
				string context = string.Empty;
				for(int i=0;i<UIMsgReceive.mLocalEmail.Count;i++)
				{
					context += UIMsgReceive.mLocalEmail[i]+"@";
				}
				
				string fname = StaticData.SavePath+"/cache/data/email/"+Global.mInterClient.mMainCharacter.mName+".txt";
				Global.WriteBytes(fname, Encoding.UTF8.GetBytes(context.ToCharArray(), 0, context.Length));
				if(m_uiMsg.emailPanel != null)
					m_uiMsg.emailPanel.SendMessage("LoadLocalEmail");
				if(flags!=1)
				{
					m_uiMsg.mEmailNum=m_uiMsg.mEmailNum+1;
				}
			}
		}
	}

    /// <summary>
    /// Turns each ##name:q## marker into a colored item link. Example: "##Sword:3##" becomes
    /// "Sword:3", and quality 3 gives "[url=event:local_tipitm_Sword][fffa00]Sword[-][/url]".
    /// </summary>
    string BuildItem(string mess)
    {
        if (!mess.Contains("##"))
            return mess;

        // The pattern allows one quality digit only. The name may not contain '#' or whitespace
        // control characters.
        Regex itemReg = new Regex(@"##[^#\n\t\r\v]+?:\d##");
        MatchCollection matches = itemReg.Matches(mess);
        foreach (Match match in matches)
        {
            string value = match.Value;
            value = value.Substring(2, value.Length - 4);
            string[] parts = value.Split(new char[] { ':' });
            string itemName = parts[0];
            int quality = 0;
            // If parsing fails, quality stays 0, which buildItemColor turns into white. Replace
            // rewrites every copy of the same marker at once.
            int.TryParse(parts[1], out quality);
            string itemColor = buildItemColor(quality);
            string link = "[url=event:local_tipitm_" + itemName + "]" + itemColor + itemName + "[-][/url]";
            mess = mess.Replace(match.Value, link);
        }
        return mess;
    }

    #region tips

    /// <summary>
    /// Converts the markup now, then waits for CheckAddTipMsg to pass the tip to InitTips.
    /// </summary>
    void AddTips(MessageTip msgTip)
    {
        msgTip.mMessage = TipStringHander(msgTip.mMessage);
        AddTipMsg.Add(msgTip);
    }

    /// <summary>
    /// Labels removed by Unity compare equal to null and are pruned first. If the newest label has
    /// not yet risen to y -17, moving starts and this tip waits. MoveTips calls back here once the
    /// stack settles.
    /// </summary>
    void InitTips(MessageTip messageTip)
    {
        for (int i = TipLabelArr.Count - 1; i >= 0; i--)
        {
            if (TipLabelArr[i] == null)
                TipLabelArr.RemoveAt(i);
        }
        if (TipLabelArr.Count > 0)
        {
            if(TipLabelArr[TipLabelArr.Count-1].transform.localPosition.y != -17)
            {
                TipsMoveing = true;
                return;
            }
        }

        // Only Get tips play the sound, and at most once every 5 seconds because of the PlaySound
        // throttle.
        if (PlaySound && messageTip.mType == MessageTip.MessageType.Get)
        {
            mMonsterSound.PlaySound(1);
            PlaySound = false;
            SoundInterval = 0;
        }

        GameObject tl = Instantiate(TipsLabel) as GameObject;
        tl.transform.parent = TipPanel.transform;
        tl.transform.localScale = Vector3.one;
        // Each new label starts at y -57. MoveTips raises every label 5 units per frame, so eight
        // frames bring it to -17 and push the older labels up 40.
        tl.transform.localPosition = new Vector3(8, -57, 0);

        TipsLabel tipLabel = tl.GetComponent<TipsLabel>();
        tipLabel._ChatMessage = this;
        tipLabel.Label.text = messageTip.mMessage;
        tipLabel.Label.UpdateNGUIText();

        // With more than five tips waiting, labels fade in more slowly (0.006 instead of 0.01 per
        // step).
        if (AddTipMsg.Count > 5)
        {
            tipLabel.FadeInSp = 0.006f;
        }
        else
        {
            tipLabel.FadeInSp = 0.01f;
        }
       
        TipLabelArr.Add(tipLabel);
        AddTipMsg.RemoveAt(0);
        // With more than five labels on screen, the oldest is set to move out and is dropped from
        // the list. The list keeps only the five newest.
        if (TipLabelArr.Count > 5)
        {
            TipLabelArr[0].mStatus = global::TipsLabel.LabelStat.MoveOut;
            TipLabelArr[0].Init();
            TipLabelArr.RemoveAt(0);
        }
    }

    /// <summary>
    /// The timer counts unscaled time. With a backlog over five it fires every 0.5 seconds,
    /// otherwise every second. InitTips may still defer the tip while labels are moving.
    /// </summary>
    void CheckAddTipMsg()
    {
        CheckMsgTime += (Time.deltaTime / Time.timeScale);
        if (CheckMsgTime >= CheckMsgSp && AddTipMsg.Count > 0)
        {
            CheckMsgTime = 0;
            InitTips(AddTipMsg[0]);
			if (AddTipMsg.Count > 5)
			{
                CheckMsgSp = 0.5f;
			}
			else
			{
				CheckMsgSp = 1f;
			}
        }
    }

    /// <summary>
    /// Moves every surviving label up 5 units, from the newest down to the oldest. It stops when
    /// the newest reaches exactly -17, then tries the next waiting tip.
    /// </summary>
    void MoveTips()
    {
        if (TipLabelArr.Count > 0)
        {
            for (int i = TipLabelArr.Count-1; i >= 0; i--)
            {
                if (TipLabelArr[i] == null)
                {
                    TipLabelArr.RemoveAt(i);
                    continue;
                }
                TipLabelArr[i].transform.localPosition = new Vector3(TipLabelArr[i].transform.localPosition.x, TipLabelArr[i].transform.localPosition.y + 5, TipLabelArr[i].transform.localPosition.z);
            }
            if (TipLabelArr.Count > 0)
            {
                if (TipLabelArr[TipLabelArr.Count - 1].transform.localPosition.y == -17)
                {
                    TipsMoveing = false;
                    if (AddTipMsg.Count > 0)
                        InitTips(AddTipMsg[0]);
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Reads type and stat from the payload. A missing key or an unexpected value type throws.
    /// </summary>
    public void Showaa(object msg)
	{
        Dictionary<object, object> dic = (Dictionary<object, object>)msg;
		int type=(int)dic["type"];
		int stat=(int)dic["stat"];
	}
	
	/// <summary>
	/// Only the first nonzero change, in the order gold, bound gold, yuanbao and bound yuanbao,
	/// becomes a tip. A loss keeps its minus sign. Example: gm_change -50 gives "失去金币-50".
	/// </summary>
	public void GetMoneyMessage(object msg)
	{
		Dictionary<object, object> dic = (Dictionary<object, object>)msg;
		int gm_change = (int)dic["gm_change"];
		int vc_change = (int)dic["vc_change"];
		int gmb_change = (int)dic["gmb_change"];
		int vcb_change = (int)dic["vcb_change"];
		int consignGM_change = (int)dic["consign_gm_change"];
		int consignVC_change = (int)dic["consign_vc_change"];

        MessageTip message = new MessageTip();

		if(gm_change>0)
		{
			message.mMessage = "获得金币"+gm_change.ToString();
            message.mType = MessageTip.MessageType.Get;
		}
		else if(gm_change < 0)
		{
            message.mMessage = "失去金币" + gm_change.ToString();
            message.mType = MessageTip.MessageType.Lose;
		}
		else if(gmb_change>0)
		{
            message.mMessage = "获得绑定金币" + gmb_change.ToString();
            message.mType = MessageTip.MessageType.Get;
		}
		else if(gmb_change<0)
		{
            message.mMessage = "失去绑定金币" + gmb_change.ToString();
            message.mType = MessageTip.MessageType.Lose;
		}
		else if(vc_change > 0)
		{
            message.mMessage = "获得元宝" + vc_change.ToString();
            message.mType = MessageTip.MessageType.Get;
		}
		else if(vc_change<0)
		{
            message.mMessage = "失去元宝" + vc_change.ToString();
            message.mType = MessageTip.MessageType.Lose;
		}
		else if(vcb_change>0)
		{
            message.mMessage = "获得绑定元宝" + vcb_change.ToString();
            message.mType = MessageTip.MessageType.Get;
		}
		else if(vcb_change<0)
		{
            message.mMessage = "失去绑定元宝" + vcb_change.ToString();
            message.mType = MessageTip.MessageType.Lose;
		}

        // A tip is queued only when mMessage differs from string.Empty, and only while the map is
        // ready.
        if(message.mMessage != string.Empty)
        {
            if (DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
            {
                tipMess.Add(message);
            }
        }
	}

	/// <summary>
	/// A positive experience change goes to DisplayMap.mTarget.Add_Exp, but only while the map is
	/// ready.
	/// </summary>
	public void RecieveEXPMessage(object msg)
	{
		Dictionary<object, object> dic = (Dictionary<object, object>)msg;
        int expChange = (int)dic["ExperienceChangeValue"];//经验
        MessageTip message = new MessageTip();
        message.mType = MessageTip.MessageType.System;
        if(expChange > 0)
        {
            if(DisplayMap.mTarget!=null)
            {
                if (DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
                {
                    DisplayMap.mTarget.Add_Exp(expChange);
                }
            }
        }
	}

    /// <summary>
    /// Queues the skill type for a tip in Update when skill_isactive is 0, and only while the map
    /// is ready.
    /// </summary>
    public void GetSkillActive(object msg)
    {
        Dictionary<object, object> dic = (Dictionary<object, object>)msg;
        int skillType = (int)dic["skill_type"];
        int skillActive = (int)dic["skill_isactive"];
        if(skillActive == 0)
        {
            if (DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2)
            {
                SkillTips.Add(skillType);
            }
        }
    }
	
    #endregion
	
	/// <summary>
	/// While the static isCancelTrans is set, the message is dropped and the flag is cleared 0.5
	/// seconds later. Otherwise the payload must be a Dictionary&lt;string,int&gt; holding position
	/// and show_flags.
	/// </summary>
	public void GetEquipMessage(object msg)
	{
        if (isCancelTrans)
        {
            Invoke("SetCancelTrans", 0.5f);
            return;
        }
		Dictionary<string, int> dic = (Dictionary<string,int>)msg;
		int pos = dic["position"];
		int flag = dic["show_flags"];
		lock(Global.mInterClient.mMainCharacter.mItems)
		{
			lock(Global.mInterClient.mItemDesp2)
			{
				foreach (object v in Global.mInterClient.mMainCharacter.mItems.Values)
				{
					InterMsg.InterItem tp = (InterMsg.InterItem)v;
					// Only items at the reported position with show_flags of 1 or more and a known
					// descriptor are handled. A count above 1 adds "X" and the count to the tip
					// text.
					if (tp.mPosition == pos && flag >= 1 && Global.mInterClient.mItemDesp2.ContainsKey(tp.mTypeID))
					{
                        MessageTip message = new MessageTip();
                        message.mType = MessageTip.MessageType.Get;
                        if (flag > 1)
                        {
                            message.mMessage = "获得" + Global.mInterClient.mItemDesp2[tp.mTypeID].mName + "X" + flag.ToString();
                        }
                        else
                        {
                            message.mMessage = "获得" + Global.mInterClient.mItemDesp2[tp.mTypeID].mName;
                        }
                         // Type id 10040 also asks the interface to show a quick-use button for
                         // the item.
                         if (tp.mTypeID == 10040)
                        {
                            Dictionary<string, int> msgData = new Dictionary<string, int>();
                            msgData.Add ("Type_Id", tp.mTypeID);
                            msgData.Add ("Item_Pos", tp.mPosition);
                            msgData.Add ("Button_Type", (int)EnumButtonType.ItemUse);
                            msgData.Add ("IconID", Global.mInterClient.mItemDesp2[tp.mTypeID].mIconID);
                            msgData.Add ("Button_Pos", (int)EnumItemButtonPositon.BarBottomLeft );
                            msgData.Add ("Cover", 0);			
                            Msgparam msgParam = new Msgparam();
                            msgParam.msgType = (int)EnumMessageType.ShowItemUse;
                            msgParam.param = msgData;
                            Global.mUIReceive.SendMessage("uiToui", msgParam);
                        }
                        tipMess.Add(message);
						// Equipment, wings, category 12 and shenqi items are recorded for
						// comparison. They must meet the level need and a job need (0 means any
						// job), and lie in bag positions 0 to 49. A repeated position overwrites
						// the stored type id.
						if ((InterMsg.InterItemDef.IsEquipment(tp.mTypeID) || InterMsg.InterItemDef.IsWingEquip(tp.mTypeID)|| tp.mTypeID/10000 == 12
                            || InterMsg.InterItemDef.Isshenqi(tp.mTypeID)))
						{
							if (Global.mInterClient.mMainCharacter.mLevel >= Global.mInterClient.mItemDesp2[tp.mTypeID].mNeedParam)
							{
								if (Global.mInterClient.mItemDesp2[tp.mTypeID].mNeedType == Global.mInterClient.mMainCharacter.mJob || Global.mInterClient.mItemDesp2[tp.mTypeID].mNeedType == 0)
								{
									if (tp.mPosition >= 0 && tp.mPosition < 50)
									{
										if (InterMsg.InterItemDef.IsCloth(tp.mTypeID))
										{
											// For clothing, gender 200 needs a resource id from 1
											// to 999 and other genders need one above 1000. A
											// resource id of exactly 1000 is never recorded.
											if (Global.mInterClient.mMainCharacter.mGender == 200)
											{
												if (Global.mInterClient.mItemDesp2[tp.mTypeID].mResourceID != 0 && Global.mInterClient.mItemDesp2[tp.mTypeID].mResourceID < 1000)
												{
													if (ItemList.ContainsKey(tp.mPosition))
													{
														ItemList[tp.mPosition] = tp.mTypeID;
													}
													else
													{
														ItemList.Add(tp.mPosition, tp.mTypeID);
													}
												}
											}
											else if (Global.mInterClient.mItemDesp2[tp.mTypeID].mResourceID > 1000)
											{
												if (ItemList.ContainsKey(tp.mPosition))
												{
													ItemList[tp.mPosition] = tp.mTypeID;
												}
												else
												{
													ItemList.Add(tp.mPosition, tp.mTypeID);
												}
											}
										}
										else
										{
											if (ItemList.ContainsKey(tp.mPosition))
											{
												ItemList[tp.mPosition] = tp.mTypeID;
											}
											else
											{
												ItemList.Add(tp.mPosition, tp.mTypeID);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		ShowItemChangePanel();
	}

    void SetCancelTrans()
    {
        isCancelTrans = false;
    }

    /// <summary>
    /// Static flag checked by GetEquipMessage. SetCancelTrans clears it through Invoke.
    /// </summary>
    public static bool isCancelTrans = false;
    #region getMessageFromsever

    /// <summary>
    /// Builds a chat line as a green clickable name, an optional VIP tag, a separator and the
    /// cleaned text. It writes the filtered text back into the caller's dictionary.
    /// </summary>
    public void FreshRecieveMessage(int type, object msg)
    {
        if (msg != null)
        {
            Dictionary<object, object> dic = (Dictionary<object, object>)msg;

            dic["msg"] = ItmeFilter(dic["msg"] as string);
            dic["msg"] = BuildPlayerName(dic["msg"] as string);

            System.Text.StringBuilder info = new System.Text.StringBuilder();
            
            string name = (string)dic["name"];

            info.Append("[url=event:local_name_" + name + "]").Append("[00FF00]").Append(name).Append("[-]").Append("[/url]");
            {
                if (dic.ContainsKey("vipflag") && dic["vipflag"].ToString() == "1")
                    info.Append(" [ff9900] [VIP][-]  ");
                // Type 0 uses the direct-address separator. Every other type uses a plain colon.
                if (type == 0)
                    info.Append(" 对你说: ");
                else
                    info.Append(": ");
            }
            string msgStr = dic["msg"].ToString();
            bool trumpet = false;
            if (type == 6)
            {
                trumpet = true;
            }
            else
            {
                trumpet = false;
            }
            msgStr = ReplaceTag(msgStr,trumpet);
            info.Append(msgStr);

            if (AllRecieveMessage.Count > 200&&!isShowChatPanel)
            {
                AllRecieveMessage.RemoveRange(0, AllRecieveMessage.Count - 200);
                AllMessageType.RemoveRange(0, AllMessageType.Count - 200);
            }

            string ms = info.ToString();
            AllRecieveMessage.Add(ms);
            AllMessageType.Add(type);
            // Type 5 entries join the queue at the tail for Update, and the trumpet shows them too
            // when vipflag is present. Every other type is inserted at the head and shown at once
            // by AddChatMessage, which consumes that same head entry.
            RecieveMessage.Insert(type == 5 ? RecieveMessage.Count : 0, ms);
            messageType.Insert(type == 5 ? messageType.Count : 0, type);
            if (type == 5)
            {
                if (dic.ContainsKey("vipflag"))
                {
                    if (dic["vipflag"].ToString() == "1")//VIP玩家喇叭
                    {
                        this.trumpet.Init("[00FF00][ " + name + " ][-]　　: ", dic["msg"] as string, true);

                    }
                    else
                    {
                        this.trumpet.Init("[00FF00][ " + name + " ][-]: ", dic["msg"] as string, false);

                    }
                }
            }
            else
            {
                AddChatMessage(ms);
            }
        }
    }
    #endregion
	
    #region  itemProcess
	/// <summary>
	/// Rebuilds an item link when "[url=event:local_tipitm_" appears after the start of the text
	/// and a "##digits,text##" marker is present. Example: "##1,x## hi
	/// [url=event:local_tipitm_Sword,7,3]" becomes
	/// "[url=event:local_tipitm_Sword,7,3][fffa00]Sword[-][/url] hi ".
	/// </summary>
	public static string ItmeFilter(string message)
	{
		if (message != null)
		{
			try
			{
                int a = message.LastIndexOf("[url=event:local_tipitm_");
                // LastIndexOf returns -1 when the tag is missing. A tag at index 0 also returns
                // the text unchanged.
                if (a <= 0)
                {
                    return message;
                }
                Regex myReg = new Regex(@"##\d+,\S+##");
                Match match = myReg.Match(message);
                if (match.Success && a > 0)
                {
                    // The third '_' part holds the name before its first comma and the quality
                    // after its last comma. A non-numeric quality leaves the name uncolored.
                    string mlabel = message.Substring(a, message.LastIndexOf(']') - a);
                    string[] sArray = mlabel.Split(new char[] { '_' });
                    string Item = sArray[2].Substring(0, sArray[2].IndexOf(','));
                    string itemIndex = sArray[2].Substring(sArray[2].LastIndexOf(',') + 1);
                    int index;
                    if (int.TryParse(itemIndex, out index))
                    {
                        string itemColor = buildItemColor(index);
                        Item = itemColor + Item + "[-]";
                    }

					// The marker is removed, and the link moves to where the marker stood. The
					// text that lay between the marker and the link follows after it.
					string mess = 	message.Substring(0, match.Index) + 
									message.Substring(a) + 
									Item + "[/url]" + 
									message.Substring(match.Index + match.Value.Length, a - match.Index - match.Value.Length);

					return mess;
                }
            }
			catch(Exception ex)
			{
				// Any exception from the substring or split steps is logged, and the original
				// message is returned.
				UnityEngine.Debug.Log(ex.StackTrace);
			}            
        }              
        
		return message;
	}
	
	/// <summary>
	/// Quality 1 to 5 map to their colors. Any other value, including 0 and negative numbers, gives
	/// white.
	/// </summary>
	static string buildItemColor(int q)
	{
		string _color = "[ffffff]";
		switch(q)
		{
		case 1:
			_color = "[00b1ff]";
			break;
		case 2:
			_color = "[f100ff]";
			break;
		case 3:
			_color = "[fffa00]";
			break;
		case 4:
			_color = "[ff8400]";
			break;
		case 5:
			_color = "[ff0000]";
			break;
		}
		return _color;
	}
    #endregion
 
	
	/// <summary>
	/// Rewrites "[vrl" tags into "[url" tags, so NGUI treats them as links. Text without these tags
	/// comes back unchanged.
	/// </summary>
	public string ReplaceTag(string mess,bool replace = false)
	{
        
		StringBuilder sb = new StringBuilder(mess);
		sb.Replace("[/vrl]", "[/url]");
		
		sb.Replace("[vrl", "[url");
		mess = sb.ToString();
		return mess;
	}

    /// <summary>
    /// Delays a system message by 0.1 seconds and counts it in mGetItemTime before handling it.
    /// </summary>
    IEnumerator GetData(object msg)
    {
        yield return new WaitForSeconds(0.1f);
		mGetItemTime += 1;
        ShowSystemMessage(msg);
    }

    #region UIEvent

	/// <summary>
	/// Sends message type 3843 with direction 1 for the selected name, then closes the popup.
	/// </summary>
	void ckzb_Click()
	{
		Msgparam tt=new Msgparam();
		tt.msgType=3843;
		tt.msgDirection = 1;
		tt.param=NameStr;
		Global.mUIReceive.SendMessage("uiToui",tt);
		CloseButtonPanel();
	}

    /// <summary>
    /// Sends message type 514 with the selected name, then closes the popup.
    /// </summary>
    void jwhy_Click()
    {
        Msgparam tt = new Msgparam();
        tt.msgType = 514;
        tt.param = NameStr;
        Global.mUIReceive.SendMessage("uiToui",tt);
        CloseButtonPanel();
    }
	
	/// <summary>
	/// Sends message type 3076 with the selected name, then closes the popup.
	/// </summary>
	void siliao_Click()
	{
		Msgparam tt=new Msgparam();
		tt.msgType=3076;
		tt.param=NameStr;
		Global.mUIReceive.SendMessage("uiToui",tt);
		CloseButtonPanel();
	}

    /// <summary>
    /// Refuses to invite the player's own character and shows an alert, leaving the popup open. Any
    /// other name is sent as message type 258.
    /// </summary>
    void yqzd_Click()
    {
        if (NameStr == Global.mInterClient.mMainCharacter.mName)
        {
            Global.Alert("不能邀请自己组队！");
            return;
        }
        Msgparam tt = new Msgparam();
        tt.msgType = 258;
        tt.param = NameStr;
        Global.mUIReceive.SendMessage("uiToui", tt);
        CloseButtonPanel();
    }

    #endregion
    #region new message

	/// <summary>
	/// Plays the interface open/close sound through Global.
	/// </summary>
	void ButtonSound()
	{
		Global.OpenCloseSound();
	}

    	#endregion
    #endregion
}
