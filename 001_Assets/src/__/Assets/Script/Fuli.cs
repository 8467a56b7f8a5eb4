/*
 * Drives a rewards window with three tabs chosen by State: level gifts, code redemption and
 * online-time gifts. LevelData and OnLineData parse delimited server strings into rows under
 * objitem, each with an enabled or disabled claim button or a claimed marker. They also compute a
 * scroll target that SetScrollBar applies 0.1 s later, while the rows stay hidden at alpha 0.
 * SetLevelButton and SetOnLineButton mark one row as claimed. Code redemption posts the name, code
 * and session ID to a PHP endpoint next to Global.server and, on success, refreshes gifts through
 * FreshGift.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using GarteRel;
using LitJson;

public class Fuli : MonoBehaviour {
	
	public UnityEngine.GameObject LevelGiftPanel;
	public UnityEngine.GameObject JiHuoMaPanel;
	public UIScrollBar ScrollBar;
	public UISprite LevelGiftButtonBG;
	public UISprite CDKEYButtonBG;
	public UISprite OnLineButtonBG;
	public UISprite Title;
	public UILabel CD_KEY;
	public UILabel DespLabel;
	public UITexture Nv;
	public Transform objitem;
	public GameObject FuLiPrefab;
	public GameObject OnLinePrefab;
	/// <summary>
	/// Tab index compared with DENGJILIBAO, JIHUOMADUIHUAN and ONLINE in ChangeTopBg and the tab
	/// handlers.
	/// </summary>
	public int State;
	
	/// <summary>
	/// Assigned only in Start, so LevelData compares rows with the level held when the window
	/// started.
	/// </summary>
	private int mLevel = 0;
	private int mRebornLevel = 0;
	public int mFromID = -1;
	
	public List<Fuliobj> mObjList = new List<Fuliobj>();
	
	public bool GetData;
	/// <summary>
	/// Set only while still null, so the first claimable row found keeps its place across later
	/// loads.
	/// </summary>
	public Fuliobj HasCouldLQ;
	
	/// <summary>
	/// Scroll target between 0 and 1, computed by the data loaders.
	/// </summary>
	private float BarSize;
	
	private UIPanel objpanel;

    public const int DENGJILIBAO = 0;
    public const int JIHUOMADUIHUAN = 1;
    public const int ONLINE = 2;

    // 引导打开的奖励页 (即 State)
    public enum Reward_Type
    {
        /// <summary>
        /// The values equal the State constants, so a Reward_Type cast to int can be stored in
        /// State.
        /// </summary>
        LevelGift = DENGJILIBAO,
        OnLineGift = ONLINE
    }
	
	public UIMsgReceive _UIMsgReceive;

    // Use this for initialization
    void Start () 
	{
		mLevel = Global.mInterClient.mMainCharacter.mLevel;
		mRebornLevel = Global.mInterClient.mMainCharacter.mRebornLevel;
		ChangeTopBg ();
		objpanel = objitem.GetComponent<UIPanel> ();
	}

	public void LevelData(string msg)
	{
		// Text before the first '?' is a '#'-separated list of "level_reborn;description;rewardId"
		// entries. After it, the part before '_' lists claimed 1-based indexes separated by ';',
		// with empty items and "0" dropped: "2;0;5_..." yields {"2","5"}. msg needs at least one
		// '?'.
		string Levelmsg = msg.Split ('?') [0];
		string[] Levels = Levelmsg.Split ('#');
		string GetLevell = msg.Split ('?') [1].Split ('_') [0];
		List<string> GetLevel = new List<string>();
		for(int i = 0; i < GetLevell.Split(';').Length; i++)
		{
			if(GetLevell.Split(';')[i] != string.Empty && GetLevell.Split(';')[i] != "0")
			{
				GetLevel.Add(GetLevell.Split(';')[i]);
			}
		}
		mObjList.Clear ();
		int YLQPOS = 0;
		int YLQNUM = 0;
		bool FirstYLQ = false;
		objpanel.alpha = 0;
		// i counts every entry, including empty ones, so row position and the claimed index i + 1
		// follow raw position, while YLQPOS counts only non-empty entries. Row y is 120 - i * 170,
		// so i = 2 sits at -220.
		for(int i = 0; i < Levels.Length; i++)
		{
			if(string.IsNullOrEmpty(Levels[i]))
				continue;

			YLQPOS++;

			GameObject Obj = (GameObject)GameObject.Instantiate(FuLiPrefab);
			Obj.name = "Obj" + i;
			Obj.transform.parent = objitem;
			Obj.transform.localScale = Vector3.one;
			Obj.transform.localPosition = new Vector3(0, 120 - i * 170, -1);
			Fuliobj temp = Obj.GetComponent<Fuliobj>();
			mObjList.Add(temp);

			string NeedParamIII = Levels[i].Split(';')[0];
			string NeedDes = Levels[i].Split(';')[1];
			string Reward = Levels[i].Split(';')[2];
			
			int NeedV;
			int.TryParse(NeedParamIII.Split('_')[0], out NeedV);
			int NeedRev;
			int.TryParse(NeedParamIII.Split('_')[1], out NeedRev);

			// The requirement shows as reborn * 100 + level, so "60_2" shows 260; a part that
			// fails TryParse counts as 0.
			temp.NeedParam.text = (NeedRev * 100 + NeedV).ToString();

			if(GetLevel.Contains((i + 1).ToString()))
			{
				temp.LQButton.SetActive(false);
				temp.YLQ.SetActive(true);
			}else{

				temp.YLQ.SetActive(false);

				// A reborn level above the requirement is always claimable and one below never is.
				// When they are equal the level decides, so mRebornLevel 1 against "80_1" with
				// mLevel 75 gives a disabled button.
				if(mRebornLevel > NeedRev)
				{
					temp.LQButtonBG.spriteName = "lingqu_a";
					temp.LQButton.GetComponent<Collider>().enabled = true;
					// YLQNUM keeps the index of the first claimable row; if that row is index 0 it
					// stays 0, the same as no claimable row.
					if(FirstYLQ == false)
					{
						YLQNUM = i;
						FirstYLQ = true;
					}
					if(HasCouldLQ == null)
					{
						HasCouldLQ = temp;
					}
				}else if(mRebornLevel < NeedRev)
				{
					temp.LQButtonBG.spriteName = "lingqu_b";
					temp.LQButton.GetComponent<Collider>().enabled = false;
				}else{

					if(mLevel >= NeedV)
					{
						temp.LQButtonBG.spriteName = "lingqu_a";
						temp.LQButton.GetComponent<Collider>().enabled = true;
						if(FirstYLQ == false)
						{
							YLQNUM = i;
							FirstYLQ = true;
						}
						if(HasCouldLQ == null)
						{
							HasCouldLQ = temp;
						}
					}else
					{
						temp.LQButtonBG.spriteName = "lingqu_b";
						temp.LQButton.GetComponent<Collider>().enabled = false;
					}

				}
				temp.LQButton.SetActive(true);
			}

			int Mid;
			int.TryParse(Reward, out Mid);
			// The button message is 1000 plus the reward id, so "7" gives "1007" and an unparsable
			// id gives "1000".
			temp.BTMSG = (1000 + Mid).ToString();

			temp._UIMsgReceive = _UIMsgReceive;
			temp.SetData(NeedDes);
		}

		// The bar is 0 if YLQNUM is 0 or there are fewer than 3 rows, and 1 if YLQNUM exceeds rows
		// - 2. Otherwise it is YLQNUM / (rows - 2); with 10 rows and the first claimable at 4 that
		// is 4 / 8 = 0.5.
		if(YLQNUM == 0 || YLQPOS < 3)
		{
			BarSize = 0;
		}else if(YLQNUM > YLQPOS - 2)
		{
			BarSize = 1;
		}else{
			BarSize = 1.0f / (YLQPOS - 2) * YLQNUM;
		}
		Invoke ("SetScrollBar", 0.1f);
		_UIMsgReceive.JiaZai.SetActive (false);
		GetData = true;
	}

	public void SetLevelButton(string msg)
	{
		for(int i = 0; i < mObjList.Count; i++)
		{
			int index = 0;
			// The text before '?' is a 1-based row index; 0 or an index past the list matches no
			// row.
			int.TryParse(msg.Split('?')[0], out index);
			if(i == index - 1)
			{
				mObjList[i].LQButton.SetActive(false);
				// The claimed marker's scale is reset to 1 before it is shown.
				mObjList[i].YLQ.transform.localScale = new Vector3(1, 1, 1);
				mObjList[i].YLQ.SetActive(true);
				break;
			}
		}
	}

	public void OnLineData(string msg)
	{
		string Levelmsg = msg.Split ('?') [0];
		string[] Levels = Levelmsg.Split ('#');
		mObjList.Clear ();
		int YLQPOS = 0;
		int YLQNUM = 0;
		bool FirstYLQ = false;
		objpanel.alpha = 0;
		for(int i = 0; i < Levels.Length; i++)
		{
			if(string.IsNullOrEmpty(Levels[i]))
				continue;


			YLQPOS++;
			
			GameObject Obj = (GameObject)GameObject.Instantiate(OnLinePrefab);
			Obj.name = "Obj" + i;
			Obj.transform.parent = objitem;
			Obj.transform.localScale = Vector3.one;
			Obj.transform.localPosition = new Vector3(0, 120 - i * 170, -1);
			Fuliobj temp = Obj.GetComponent<Fuliobj>();
			mObjList.Add(temp);

			//切记，_的个数必须为2个
			int NeedNums = 0;
			// Each entry is "amount_type_id:itemMsg" and needs a ':'. Type "E" enables the claim
			// button, "D" shows it disabled, "O" shows the claimed marker, and any other type
			// hides both.
			int.TryParse(Levels[i].Split(':')[0].Split('_')[0], out NeedNums);
			string GetType = Levels[i].Split(':')[0].Split('_')[1];
			string OutPutID = Levels[i].Split(':')[0].Split('_')[2];
			string ItemMsg = Levels[i].Split(':')[1];
			
			// Integer division, so an amount of 3630 shows as 60.
			temp.NeedParam.text = (NeedNums / 60).ToString();
            switch (GetType)
            {
                case "E":
                    temp.YLQ.SetActive(false);
                    temp.LQButtonBG.spriteName = "lingqu_a";
                    temp.LQButton.GetComponent<Collider>().enabled = true;
                    temp.LQButton.SetActive(true);
                    if (FirstYLQ == false)
                    {
                        YLQNUM = i;
                        FirstYLQ = true;
                    }
                    if (HasCouldLQ == null)
                    {
                        HasCouldLQ = temp;
                    }
                    break;
                case "D":
                    temp.YLQ.SetActive(false);
                    temp.LQButtonBG.spriteName = "lingqu_b";
                    temp.LQButton.GetComponent<Collider>().enabled = false;
                    temp.LQButton.SetActive(true);
                    break;
                case "O":
                    temp.LQButton.SetActive(false);
                    temp.YLQ.SetActive(true);
                    break;
                default:
                    temp.LQButton.SetActive(false);
                    temp.YLQ.SetActive(false);
                    break;
            }
			
			// The raw id is kept as the row's message so SetOnLineButton can match it.
			temp.BTMSG = OutPutID;
			
			temp._UIMsgReceive = _UIMsgReceive;
			temp.SetData(ItemMsg);
		}
		if(YLQNUM == 0 || YLQPOS < 3)
		{
			BarSize = 0;
		}else if(YLQNUM > YLQPOS - 2)
		{
			BarSize = 1;
		}else{
			BarSize = 1.0f / (YLQPOS - 2) * YLQNUM;
		}
		Invoke ("SetScrollBar", 0.1f);
		_UIMsgReceive.JiaZai.SetActive (false);
		GetData = true;
	}
	
	public void SetOnLineButton(string msg)
	{
		for(int i = 0; i < mObjList.Count; i++)
		{
			// Only the first row whose BTMSG equals the text before '?' is marked claimed.
			if(mObjList[i].BTMSG == msg.Split('?')[0])
			{
				mObjList[i].LQButton.SetActive(false);
				mObjList[i].YLQ.transform.localScale = new Vector3(1, 1, 1);
				mObjList[i].YLQ.SetActive(true);
				break;
			}
		}
	}
	
	void SetScrollBar()
	{
		ScrollBar.value = BarSize;
		// Shows the rows that the loaders hid at alpha 0, after the bar has moved.
		objpanel.alpha = 1;
	}

#region 按钮功能
	void DJLB()
	{
		Global.OpenCloseSound ();
		// Plays the sound, then switches to the level tab unless it is already showing; JHMDH and
		// ONLINECLICK follow the same pattern.
		if (State == 0)
		{
			return;
		}
		else
		{
			State = 0;
			ChangeTopBg ();
		}
	}

	void JHMDH()
	{
		Global.OpenCloseSound ();
		if (State == 1)
		{
			return;
		}
		else
		{
			State = 1;
			ChangeTopBg ();
		}
	}

    void ONLINECLICK()
    {
		Global.OpenCloseSound ();
        if (State == 2)
        {
            return;
        }
        else
        {
            State = 2;
            ChangeTopBg();
        }
    }

	void CD_KEY_Click()
	{
		Global.OpenCloseSound ();
		StartCoroutine(this.GET());
	}
	IEnumerator GET()
	{
		WWWForm form = new WWWForm ();               
		form.AddField("name", Global.mInterClient.mMainCharacter.mName);
		form.AddField("code",CD_KEY.text.Trim());
		form.AddField("sid", Global.mInterClient.SessionID());

		// The server address is cut at its last '/' and the script name is appended, so "x/y/z"
		// becomes "x/y/newgetgift.php".
		WWW getData = new WWW (Global.server.Substring (0, Global.server.LastIndexOf ("/")) + "/newgetgift.php", form);

		yield return getData; 
		
		if (getData.error != null)
		{
			Global.Alert("礼包领取失败!");
		}
		else
		{
			// Only the text from the first '{' to the last '}' is parsed, so text around the JSON
			// is dropped; a code of 1 triggers RefreshGift after 0.1 s, and any other code shows
			// the server's msg.
			string rettext = GetBetween(getData.text, "{", "}");
			JsonData login_getuid = JsonMapper.ToObject(rettext); 
			int code =(int)login_getuid["code"];
			string msg = (string)login_getuid["msg"];
			if( code ==1 )
			{
				Invoke("RefreshGift", 0.1f);
			}
			else
			{
				Global.Alert(msg);
			}
			
			if (getData != null && getData.assetBundle != null)
			{
				getData.assetBundle.Unload(false);
			}
		}
		
		getData = null;
	}

	/// <summary>
	/// "ab{k:1}cd" with "{" and "}" yields "{k:1}"; if either marker is missing or end comes before
	/// start, null is returned.
	/// </summary>
	string GetBetween(string src, string start, string end)
	{
		string dest = null;
		// 开始位置
		int start_pos = src.IndexOf(start);
		if (start_pos > -1)
		{
			// 结束位置
			int end_pos = src.LastIndexOf(end);
			if (end_pos > -1)
			{
				// 长度
				int size = end_pos - start_pos + 1;
				if (size > 0)
				{
					// 截取
					dest = src.Substring(start_pos, size);
				}
			}
		}
		
		return dest;
	}

	public void GetGift()
	{
		// Shows the loading indicator now; RefreshGift hides it 2 s later and asks the client for
		// fresh gift data.
		Invoke("RefreshGift", 2f);
		if (_UIMsgReceive != null)
		_UIMsgReceive.JiaZai.SetActive (true);
	}

	public void RefreshGift()
	{
		if (_UIMsgReceive != null)
		_UIMsgReceive.JiaZai.SetActive (false);
		Global.mInterClient.FreshGift();
	}

#endregion

#region 窗口管理功能
	void CloseFuli()
	{
		Global.OpenCloseSound ();
		Msgparam p = new Msgparam();
		// Sends the QUITFULIPANEL UI message so another handler closes this window.
		p.msgType = UIMsgType.QUITFULIPANEL;
		Global.mUIReceive.SendMessage ("uiToui", p);
	}
#endregion

	void ChangeTopBg()
	{
		switch (State)
		{
		case DENGJILIBAO:
			LevelGiftButtonBG.transform.parent.gameObject.SetActive(true);
			CDKEYButtonBG.transform.parent.gameObject.SetActive(false);
			OnLineButtonBG.transform.parent.gameObject.SetActive(false);
			LevelGiftPanel.SetActive(true);
			JiHuoMaPanel.SetActive(false);
			Title.spriteName = "dengji";
			DespLabel.text = "当你达到指定等级时,可以领取对应的奖励哦,奖励可是非常丰厚的,加快你的升级的步伐吧!";
			ScrollBar.barSize = 0.1643f;
			ScrollBar.Velvovan_IsChange = true;
			break;
		case JIHUOMADUIHUAN:
			// The image texture is loaded only the first time this tab opens; config.SongShen
			// chooses between two placements.
			if (Nv.mainTexture == null) Nv.mainTexture = Global.TextAssetToTexture ("Women/nv_1");
			Nv.MakePixelPerfect ();
			if (config.SongShen) {
				Nv.transform.eulerAngles = Vector3.zero;
				Nv.transform.localScale = Vector3.one;
				Nv.transform.localPosition = new Vector3 (140f, -292f, 0);
			} else {
				Nv.transform.localScale = new Vector3 (0.8f, 0.8f, 1);
				Nv.transform.localPosition = new Vector3 (540f, -320f, 0);				
			}
			LevelGiftButtonBG.transform.parent.gameObject.SetActive(false);
			CDKEYButtonBG.transform.parent.gameObject.SetActive(true);
			OnLineButtonBG.transform.parent.gameObject.SetActive(false);
			LevelGiftPanel.SetActive(false);
			JiHuoMaPanel.SetActive(true);
			Title.spriteName = "jihuoma";

			_UIMsgReceive.JiaZai.SetActive(false);

			break;
        case ONLINE:
            LevelGiftButtonBG.transform.parent.gameObject.SetActive(false);
            CDKEYButtonBG.transform.parent.gameObject.SetActive(false);
            OnLineButtonBG.transform.parent.gameObject.SetActive(true);
            // The online tab reuses LevelGiftPanel and the same bar size as the level tab.
            LevelGiftPanel.SetActive(true);
            JiHuoMaPanel.SetActive(false);
            Title.spriteName = "zaixian";
            DespLabel.text = "当您的在线时长达到要求时,可以领取对应的奖励,在线时长是可以累积的哦!";
            ScrollBar.barSize = 0.1643f;
            ScrollBar.Velvovan_IsChange = true;
		break;
		}
		// Resizes the title to the pixel size of whichever sprite was just chosen.
		Title.MakePixelPerfect ();
	}
}
