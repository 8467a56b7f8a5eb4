/*
 * Builds a three-part tab panel (a row under Top, a scrolling list under Left and one widget under
 * Right) from '?'-, '*'-, ';'-, '#'- and '_'-delimited server strings, spawning WidgetPrefab
 * copies and filling their SQSJWidget fields before calling LoadTex. Each part keeps an integer
 * stamp in a per-character file under LocalSavePath + "data/sqsjkkk/{tab,left,right}/". A newer
 * server stamp or a missing file sets that part's LoadFromNet flag and rewrites the file; in
 * LoadAllTex it also starts image downloads into the same cache. LoadAllTex and the init methods
 * share these stamp files, so whichever runs first with a newer stamp makes the file current for
 * the other. Separately, Loading spins every fixed step and Scroll runs an endless iTween marquee:
 * AnimOn, then ReStartAnim, then the StartScroll flag, then Update. The paths and CharacterName
 * are only set in Start, so the other methods rely on it having run.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class ShenQiShenJia : MonoBehaviour
{
	/// <summary>
	/// Instantiated once per button in all three parts; the code reads SQSJWidget and BoxCollider
	/// from every copy, and FontTest and Collider from the Right copy, so the prefab must carry
	/// them.
	/// </summary>
	public GameObject WidgetPrefab;
	/// <summary>
	/// Top, Left and Right are the parents whose children are all destroyed and rebuilt on each
	/// init call.
	/// </summary>
	public Transform Top;
	public Transform Left;
	public Transform Right;
	/// <summary>
	/// 本地缓存的路径
	/// </summary>
	public string LocalSavePath = "";
	/// <summary>
	/// 资源图片的路径
	/// </summary>
	public string LocalFilePath = "";
	/// <summary>
	/// Rotated in FixedUpdate; while NodateRes is false, its active state decides whether the
	/// marquee loops again.
	/// </summary>
	public GameObject Loading;
    /// <summary>
    /// Accumulates time between Loading rotation steps.
    /// </summary>
    private float mTime;
	public GameObject Scroll;			//字体滚动的对象
	public bool StartScroll = false;	//字体滚动的标记
	
	public int mFromID;
	/// <summary>
	/// Each LoadFromNet flag is set by its init method: true when no stamp file exists or the
	/// cached stamp is lower than the server's, otherwise false.
	/// </summary>
	public bool TopLoadFromNet = true;
	public bool LeftLoadFromNet = true;
	public bool RightLoadFromNet = true;
	/// <summary>
	/// Index of the button whose state field was "1" in the last Topinit or LeftInit;
	/// TargetButtonBgChange finds that button by rebuilding its name from this index. -1 matches no
	/// button.
	/// </summary>
	public int TopCurState = -1;
	public int LeftCurState = -1;
	
	/// <summary>
	/// Used as the stamp file name, so each character keeps its own stamps.
	/// </summary>
	public string CharacterName = string.Empty;
	void Start ()
	{
		LocalFilePath = Global.ASSERT_PATH + "sqsjkkk/";
		LocalSavePath = Global.APP_Path + "/cache/";
		CharacterName = Global.mInterClient.mMainCharacter.mName;
	}
	/// <summary>
	/// Dividing by timeScale counts time not slowed by timeScale: a 0.02 step at timeScale 0.5 adds
	/// 0.04. Since 0.01 is below a typical fixed step, the 8-degree turn usually happens on every
	/// call.
	/// </summary>
	void FixedUpdate()
    {
        mTime += Time.deltaTime / Time.timeScale;
        if (mTime >= 0.01f)//换帧时间 
        {
            mTime = 0;
            Loading.transform.Rotate(new Vector3(0, 0, -8));
        }
		
    }	
	/// <summary>
	/// When true, ReStartAnim re-arms the marquee unconditionally; when false, only while Loading
	/// is active.
	/// </summary>
	public bool NodateRes = true;
	void Update ()
	{//字体滚动的逻辑
		// The flag is cleared before the restart so each request starts AnimOn exactly once;
		// StopCoroutine by name ends any pending AnimOn so two tweens never start together.
		if(StartScroll)
		{
			StartScroll = false;			//字体开始滚动之后，立刻将标志置否
			StopCoroutine("AnimOn");		
			StartCoroutine("AnimOn");
		}
	}
	/// <summary>
	/// Resets Scroll to x -652.5 and moves it to +652.5 in 1.5 s at constant speed. iTween then
	/// calls ReStartAnim on this object, which may set StartScroll and loop through Update.
	/// </summary>
	IEnumerator AnimOn()//字体滚动的逻辑
    {
		yield return new WaitForSeconds(0.01f);
		Scroll.transform.localPosition = new Vector3(-652.5f,0,0);
        iTween.MoveTo(Scroll, iTween.Hash("position", new Vector3(652.5f, 0, 0), "islocal", true,
                                                           "time", 1.5f,
                                                           "EaseType", iTween.EaseType.linear,
                                                           "oncomplete", "ReStartAnim",
                                                           "oncompletetarget", this.gameObject));
    }
	void ReStartAnim()//滚动之后重开滚动动画  跑马灯
	{
		if (!NodateRes)
		{
            if (Loading.activeSelf)
            {
                StartScroll = true;
            }
            else
            {
                StartScroll = false;
            }
		}
		else
		{
             StartScroll = true;
		}
		
	}
    /// <summary>
    /// Expects "A*B*C?...", where A, B and C feed the tab, left and right stamp files. Each section
    /// is "stamp_url_url_...". Fewer than three '*' sections throws IndexOutOfRangeException, and a
    /// section shorter than two characters makes Substring throw.
    /// </summary>
    public void LoadAllTex(string msg)
    {
        string msg1 = msg.Split('?')[0];
        string _20101_0 = msg1.Split('*')[0];
        string _20102_0 = msg1.Split('*')[1];
        string _20103_0 = msg1.Split('*')[2];

        string _20101_1 = _20101_0.Split('_')[0];
        string _20102_1 = _20102_0.Split('_')[0];
        string _20103_1 = _20103_0.Split('_')[0];
		
		string _20101_2 = string.Empty;
		string _20102_2 = string.Empty;
		string _20103_2 = string.Empty;
		// The loop runs its three branches in order; each differs only in the section and stamp
		// file it uses.
		for(int i = 0;i < 3;++i)
		{
			if (i==0)
			{
				int RetTime = 0;
				// A stamp that fails to parse stays 0, so no download starts when a cached stamp
				// is present.
				int.TryParse(_20101_1, out RetTime);
				_20101_2 = _20101_0.Substring(2,_20101_0.Length -2);
				string[] BoxArray = _20101_2.Split('_');
				// With a cache file, images download only if the cached stamp is lower; without
				// one, they always download.
				if(System.IO.File.Exists(LocalSavePath + "data/sqsjkkk/tab/"+CharacterName + ".txt"))
				{
					byte[] bytes = Global.ReadBytes(LocalSavePath + "data/sqsjkkk/tab/" + CharacterName + ".txt");
        			int TempTime = 0;
					string MD5Total = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
					// Unreadable file content parses as 0, so any positive server stamp counts as
					// newer.
					int.TryParse(MD5Total, out TempTime);
					if( TempTime < RetTime)
					{
						for (int j = 0; j < BoxArray.Length; ++j)
	        			{
	                    	// Empty entries (from doubled or trailing '_') and entries containing
	                    	// "local" are skipped.
	                    	if (BoxArray[j] != string.Empty && !BoxArray[j].Contains("local"))
	                    	{
	                        	StartCoroutine(DownloadImg( BoxArray[j]));
	                    	}
	                	}
						// The new stamp is written right after the downloads are started, before
						// any of them finishes.
						byte[] bytess = Encoding.UTF8.GetBytes(_20101_1);
                    	Global.WriteBytes(LocalSavePath + "data/sqsjkkk/tab/"+CharacterName + ".txt", bytess);
					}
				}
				else
				{
					for (int j = 0; j < BoxArray.Length; ++j)
	        		{
	                    if (BoxArray[j] != string.Empty && !BoxArray[j].Contains("local"))
	                    {
	                        StartCoroutine(DownloadImg( BoxArray[j]));
	                    }
	                }
					byte[] bytess = Encoding.UTF8.GetBytes(_20101_1);
                    Global.WriteBytes(LocalSavePath + "data/sqsjkkk/tab/"+CharacterName + ".txt", bytess);
				}
	            
			}
			else if(i==1)
			{
				// Same steps as the first section, against the left stamp file.
				int RetTime = 0;
				int.TryParse(_20102_1, out RetTime);
				_20102_2 = _20102_0.Substring(2,_20102_0.Length -2);
				string[] BoxArray = _20102_2.Split('_');
				if(System.IO.File.Exists(LocalSavePath + "data/sqsjkkk/left/"+CharacterName + ".txt"))
				{
					byte[] bytes = Global.ReadBytes(LocalSavePath + "data/sqsjkkk/left/" + CharacterName + ".txt");
					int TempTime = 0;
					string MD5Total = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
					int.TryParse(MD5Total, out TempTime);
					if( TempTime < RetTime)
					{
						for (int j = 0; j < BoxArray.Length; ++j)
	        			{
	                    	if (BoxArray[j] != string.Empty && !BoxArray[j].Contains("local"))
	                    	{
	                        	StartCoroutine(DownloadImg(BoxArray[j]));
	                    	}
	                	}
						byte[] bytess = Encoding.UTF8.GetBytes(_20102_1);
                    	Global.WriteBytes(LocalSavePath + "data/sqsjkkk/left/"+CharacterName + ".txt", bytess);
					}
				}
				else
				{
					for (int j = 0; j < BoxArray.Length; ++j)
	            	{
	                	if (BoxArray[j] != string.Empty && !BoxArray[j].Contains("local"))
	                	{
	                    	StartCoroutine(DownloadImg(BoxArray[j]));
	                	}
	            	}
					byte[] bytess = Encoding.UTF8.GetBytes(_20102_1);
		            Global.WriteBytes(LocalSavePath + "data/sqsjkkk/left/"+CharacterName + ".txt", bytess);
				}
	            
			}
			else if(i==2)
			{
				// Same steps again, for the third section and the right stamp file.
				int RetTime = 0;
				int.TryParse(_20103_1, out RetTime);
				_20103_2 = _20103_0.Substring(2,_20103_0.Length -2);
				string[] BoxArray = _20103_2.Split('_');
				if(System.IO.File.Exists(LocalSavePath + "data/sqsjkkk/right/"+CharacterName + ".txt"))
				{
					byte[] bytes = Global.ReadBytes(LocalSavePath + "data/sqsjkkk/right/" + CharacterName + ".txt");
					int TempTime = 0;
					string MD5Total = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
					int.TryParse(MD5Total, out TempTime);
					if( TempTime < RetTime)
					{
						for (int j = 0; j < BoxArray.Length; ++j)
	        			{
	                    	if (BoxArray[j] != string.Empty && !BoxArray[j].Contains("local"))
	                    	{
	                        	StartCoroutine(DownloadImg(BoxArray[j]));
	                    	}
	                	}
						byte[] bytess = Encoding.UTF8.GetBytes(_20103_1);
                    	Global.WriteBytes(LocalSavePath + "data/sqsjkkk/right/"+CharacterName + ".txt", bytess);
					}
				}
				else
				{
					for (int j = 0; j < BoxArray.Length; ++j)
	            	{
	                	if (BoxArray[j] != string.Empty && !BoxArray[j].Contains("local"))
	                	{
	                    	StartCoroutine(DownloadImg(BoxArray[j]));
	                	}
	            	}
					byte[] bytess = Encoding.UTF8.GetBytes(_20103_1);
		            Global.WriteBytes(LocalSavePath + "data/sqsjkkk/right/"+CharacterName + ".txt", bytess);
				}
	            
			}
		}
    }
    IEnumerator DownloadImg(string url)
    {
        WWW ImgData = new WWW(url);
        yield return ImgData;
        if (ImgData.error != null)
        {
            Debug.Log("DownloadImgError:" + ImgData.error);
        }
        else
        {
            Global.WriteBytes(LocalSavePath + GetLastPath( url),ImgData.bytes);
        }
    }
	
	//接收到的顶部数据信息（按钮个数，按钮资源地址等）
	public void Topinit(string msg)
	{
		// Re-arms the marquee on the next Update.
		StartScroll = true;
		// Expects "items;stamp?...": items are '*'-separated. Without a ';', index 1 throws.
		string  msg1 = msg.Split('?')[0];
        string  _20104 = msg1.Split(';')[0];
		int RetTime = 0;
		string  _20104RetTime = msg1.Split(';')[1];
		int.TryParse(_20104RetTime, out RetTime);
		
		// Stamp check as in LoadAllTex, but it sets TopLoadFromNet instead of downloading.
		if(System.IO.File.Exists(LocalSavePath + "data/sqsjkkk/tab/"+CharacterName + ".txt"))
		{
			byte[] bytes = Global.ReadBytes(LocalSavePath + "data/sqsjkkk/tab/" + CharacterName + ".txt");
        	int TempTime = 0;
			string MD5Total = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			int.TryParse(MD5Total, out TempTime);
			if( TempTime < RetTime)
			{
				TopLoadFromNet = true;
				byte[] bytess = Encoding.UTF8.GetBytes(_20104RetTime);
				Global.WriteBytes(LocalSavePath + "data/sqsjkkk/tab/"+CharacterName + ".txt", bytess);
			}
			else
			{
				TopLoadFromNet = false;
			}
		}
		else
		{
			TopLoadFromNet = true;
			byte[] bytess = Encoding.UTF8.GetBytes(_20104RetTime);
			Global.WriteBytes(LocalSavePath + "data/sqsjkkk/tab/"+CharacterName + ".txt", bytess);
		}

        string[] _20104Array  = _20104.Split('*');

        foreach (Transform child in Top)
        {
            if (child != null)
                Object.Destroy(child.gameObject);
        }
        float Interval = 0;
        float f;
        Vector3 LocalScale;
        // Spacing, scale and y offset depend on the raw entry count, empties included. With 8
        // entries, x runs -450, -330, ... up to 390 at scale 0.6. With 7 it runs up to 450 at
        // spacing 150. With up to 6 the spacing is 180.
        switch (_20104Array.Length)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
                f = 180;
                LocalScale = Vector3.one;
                Interval = 0;
                break;
            case 7:
                f = 150;
                LocalScale = new Vector3(0.8f, 0.8f, 1f);
                Interval = -2;
                break;
            default:
                f = 120;
                LocalScale = new Vector3(0.6f, 0.6f, 1f);
                Interval = -8;
                break;
        }
		//-450开始
        float startX = -450;
        for (int i = 0; i < _20104Array.Length; ++i)
        {
            // Skipped empty entries still use up an index, which leaves a gap in position and in
            // the TopButton name numbering.
            if (_20104Array[i] != string.Empty)
            {
                GameObject goButton = (GameObject)Object.Instantiate(WidgetPrefab);
                goButton.name = "TopButton" + i;
                goButton.transform.parent = Top;
                goButton.transform.localScale = LocalScale;
                goButton.transform.localPosition = new Vector3(startX + f * i, Interval, 0);
                BoxCollider bc = goButton.GetComponent<BoxCollider>();
                bc.center = new Vector3(0, 15, -0.25f);
                bc.size = new Vector3(200, 80, 0);
                SQSJWidget goj = goButton.GetComponent<SQSJWidget>();
                goj.sqsj = this;
                goj.Part = "Top";
                goj.mIndex = i;
                // Each entry is "unselectedUrl_selectedUrl_state_message"; fewer than four parts
                // throws.
                goj.unselecturl = _20104Array[i].Split('_')[0];
                goj.selectedurl = _20104Array[i].Split('_')[1];
                goj.TabState = _20104Array[i].Split('_')[2];
                goj.BTMSG = _20104Array[i].Split('_')[3];
                goj.LoadTex();
                // State "1" marks the current tab and sends its message through IconTalk. If
                // several entries are "1", the last one becomes TopCurState.
                if (_20104Array[i].Split('_')[2] == "1")
                {
                    TopCurState = i;
                    Global.mInterClient.IconTalk("hjwq", string.Empty, _20104Array[i].Split('_')[3]);
                }
            }
        }
	}
	//接收到的左侧数据信息（按钮个数，按钮资源地址等）
	public void LeftInit(string msg)
	{
		string  msg1 = msg.Split('?')[0];
        string  _20106 = msg1.Split(';')[0];
		int RetTime = 0;				//返回的左侧数据rettime
		string  _20106RetTime = msg1.Split(';')[1];
		int.TryParse(_20106RetTime, out RetTime);
		
		// Same stamp check, driving LeftLoadFromNet.
		if(System.IO.File.Exists(LocalSavePath + "data/sqsjkkk/left/"+CharacterName + ".txt"))
		{
			byte[] bytes = Global.ReadBytes(LocalSavePath + "data/sqsjkkk/left/" + CharacterName + ".txt");
        	int TempTime = 0;
			string MD5Total = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			int.TryParse(MD5Total, out TempTime);
			if( TempTime < RetTime)
			{
				LeftLoadFromNet = true;
				byte[] bytess = Encoding.UTF8.GetBytes( _20106RetTime);
				Global.WriteBytes(LocalSavePath + "data/sqsjkkk/left/"+CharacterName + ".txt", bytess);
			}
			else
			{
				LeftLoadFromNet = false;
			}
		}
		else
		{
			LeftLoadFromNet = true;
			byte[] bytess = Encoding.UTF8.GetBytes( _20106RetTime);
			Global.WriteBytes(LocalSavePath + "data/sqsjkkk/left/"+CharacterName + ".txt", bytess);
		}

        string[] _20106Array = _20106.Split('*');

        foreach (Transform child in Left)
        {
            if (child != null)
                Object.Destroy(child.gameObject);
        }
        // The scroll view is disabled while children are replaced and re-enabled only at the end.
        UIScrollView leftScrollView = Left.GetComponent<UIScrollView>();
        leftScrollView.enabled = false;
        // Any SpringPanel is aimed at x -370, the position Left is reset to below, and then
        // disabled so it does not move the list during the rebuild.
        SpringPanel sprns = Left.GetComponent<SpringPanel>();
        if (sprns != null)
        {
            if (sprns.enabled = true)
            {
                sprns.target = new Vector3(-370, 0, 0);
                sprns.enabled = false;
            }
        }
		//163 由上往下开始
        for (int i = 0; i < _20106Array.Length; ++i)
        {
            // Entries are "url_state_message" with three parts. Rows step down 146 from y 163
            // (163, 17, -129, ...), matching the 146-high collider.
            if (_20106Array[i] != string.Empty)
            {
                GameObject goButton = (GameObject)Object.Instantiate(WidgetPrefab);
                goButton.name = "LeftButton" + i;
                goButton.transform.parent = Left;
                goButton.transform.localScale = Vector3.one;
                goButton.transform.localPosition = new Vector3(0, 163 - i * 146, 0);
                BoxCollider bc = goButton.GetComponent<BoxCollider>();
                bc.center = new Vector3(0, 0, -0.25f);
                bc.size = new Vector3(349, 146, 0);
                SQSJWidget goj = goButton.GetComponent<SQSJWidget>();
                goj.sqsj = this;
                goj.Part = "Left";
                goj.mIndex = i;
                goj.unselecturl = _20106Array[i].Split('_')[0];
                goj.TabState = _20106Array[i].Split('_')[1];
                goj.BTMSG = _20106Array[i].Split('_')[2];
                goj.LoadTex();
                // As in Topinit, state "1" sets the current index and sends IconTalk.
                if (_20106Array[i].Split('_')[1] == "1")
                {
                    LeftCurState = i;
                    Global.mInterClient.IconTalk("hjwq", string.Empty, _20106Array[i].Split('_')[2]);
                }
            }
        }
        // Resets the list to its rest position. The clip is centred at y -27 and 530 high, showing
        // y -292 to 238 across a width of 349.
        Left.localPosition = new Vector3(-370, 0, 0);
        Left.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
        Left.GetComponent<UIPanel>().clipRange = new Vector4(0, -27, 349, 530);
        leftScrollView.enabled = true;
	}
	//接收到的右侧界面数据信息
    public void RightInit(string msg)
    {
        // Returns without touching anything if there is no '?'. This also ensures
        // msg.Split('?')[1] exists further down.
        if (string.IsNullOrEmpty(msg) || !msg.Contains("?") || msg.Split('?').Length <= 0)
        {
            return;
        }
        string msg1 = msg.Split('?')[0];
        if (string.IsNullOrEmpty(msg1) || !msg1.Contains("#") || msg1.Split('#').Length <= 0)
        {
            return;
        }
        int RetTime = 0;
        // The first part is '#'-separated: stamp, unselected URL, state, message, selected URL,
        // buy x, buy y, mode, notice URL, tip text, cost. Missing trailing fields keep their
        // defaults.
        string _20108 = msg1.Split('#')[0];
		int.TryParse(_20108, out RetTime);
		
		// Same stamp check, driving RightLoadFromNet.
		if(System.IO.File.Exists(LocalSavePath + "data/sqsjkkk/right/"+CharacterName + ".txt"))
		{
			byte[] bytes = Global.ReadBytes(LocalSavePath + "data/sqsjkkk/right/" + CharacterName + ".txt");
        	int TempTime = 0;
			string MD5Total = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			int.TryParse(MD5Total, out TempTime);
			if( TempTime < RetTime)
			{
				RightLoadFromNet = true;
				byte[] bytess = Encoding.UTF8.GetBytes(_20108);
				Global.WriteBytes(LocalSavePath + "data/sqsjkkk/right/"+CharacterName + ".txt", bytess);
			}
			else
			{
				RightLoadFromNet = false;
			}
		}
		else
		{
			RightLoadFromNet = true;
			byte[] bytess = Encoding.UTF8.GetBytes(_20108);
			Global.WriteBytes(LocalSavePath + "data/sqsjkkk/right/"+CharacterName + ".txt", bytess);
		}
        
        foreach (Transform child in Right)
        {
            if (child != null)
                Object.Destroy(child.gameObject);
        }
        
        // Right always gets exactly one widget, with no name set.
        GameObject Right1Btn = (GameObject)Object.Instantiate(WidgetPrefab);
        Right1Btn.transform.parent = Right;
        Right1Btn.transform.localScale = Vector3.one;
        Right1Btn.transform.localPosition = Vector3.zero;

        SQSJWidget Right1BtnJJ = Right1Btn.GetComponent<SQSJWidget>();
        Right1BtnJJ.sqsj = this;
        Right1BtnJJ.Part = "Right";
        if (msg1.Split('#').Length > 1)
            Right1BtnJJ.unselecturl = msg1.Split('#')[1];

        // Only state "1" configures the button. Any other state marks it "0" and disables its
        // collider.
        if (msg1.Split('#').Length > 2 && msg1.Split('#')[2] == "1")
        {
            Right1BtnJJ.TabState = "1";
            if (msg1.Split('#').Length > 3)
            {
                Right1BtnJJ.BTMSG = msg1.Split('#')[3];
            }
            if (msg1.Split('#').Length > 4)
            {
                Right1BtnJJ.selectedurl = msg1.Split('#')[4];
            }
            // Buy position fields that are missing or unparsable leave 0. The collider is
            // re-centred there with its prefab size.
            int BuyButtonPosX = 0;
            if (msg1.Split('#').Length > 5)
            {
                 int.TryParse(msg1.Split('#')[5], out BuyButtonPosX);
            }
            Right1BtnJJ.BuyButtonPosX = BuyButtonPosX;
            int BuyButtonPosY = 0;
            if (msg1.Split('#').Length > 6)
            {
                int.TryParse(msg1.Split('#')[6], out BuyButtonPosY);
            }
            Right1BtnJJ.BuyButtonPosY = BuyButtonPosY;
            BoxCollider bc = Right1Btn.GetComponent<BoxCollider>();
            bc.center = new Vector3(BuyButtonPosX, BuyButtonPosY, -0.25f);
            if (msg1.Split('#').Length > 7)
            {
                // Mode "1" moves the original message into SureBuy and sets BTMSG to open a
                // notice. The cost label is shown and positioned only when its text is not "0".
                if (msg1.Split('#')[7] == "1")
                {
                    Right1BtnJJ.BTMSG = "OpenBuyNotice";
                    Right1BtnJJ.SureBuy =  msg1.Split('#')[3];
                    if (msg1.Split('#').Length > 8)
                    {
                        Right1BtnJJ.NoticeUrl = msg1.Split('#')[8];
                    }
                    if (msg1.Split('#').Length > 9)
                    {
                        Right1BtnJJ.BuyTip.text = msg1.Split('#')[9];
                    }
                    if (msg1.Split('#').Length > 10)
                    {
                        Right1BtnJJ.Coast.text = msg1.Split('#')[10];
                        if (Right1BtnJJ.Coast.text != "0")
                        {
                            Right1BtnJJ.Coast.transform.parent.gameObject.SetActive(true);
                            Right1BtnJJ.SetCoastPos();
                        }

                    }
                } 
                else if (msg1.Split('#')[7] == "2")
                {
                    Right1BtnJJ.BTMSG = "WeiJiHuo";
                    Right1BtnJJ.Coast.text = string.Empty;
                    Right1BtnJJ.Coast.transform.parent.gameObject.SetActive(false);
                }
                else if (msg1.Split('#')[7] == "3")
                {
                    Right1BtnJJ.BTMSG = "OpenBaoZang";
                    Right1BtnJJ.Coast.text = string.Empty;
                    Right1BtnJJ.Coast.transform.parent.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            Right1BtnJJ.TabState = "0";
            Right1Btn.GetComponent<Collider>().enabled = false;
        }

        // The second part's first '_'-section is '#'-separated: kind, two numbers, label text,
        // label x, label y. If it is empty, the widget loads its textures with no label.
        if (msg.Split('?')[1].Split('_')[0] == string.Empty)
        {
            Right1BtnJJ.LoadTex();
            return;
        }
        int _20109posx = 0;
        int _20109intx = 0;
        if (msg.Split('?')[1].Split('_')[0].Split('#').Length > 1)
        {
            int.TryParse(msg.Split('?')[1].Split('_')[0].Split('#')[1], out _20109posx);
        }
        if (msg.Split('?')[1].Split('_')[0].Split('#').Length > 2)
        {
            int.TryParse(msg.Split('?')[1].Split('_')[0].Split('#')[2], out _20109intx);
        }
        // The label is cloned from BuyTip to inherit its setup, registered in FontTest.mLabelList
        // and restyled. The right pivot makes x the label's right edge.
        GameObject InttextLabel = (GameObject)Object.Instantiate(Right1BtnJJ.BuyTip.gameObject);
        InttextLabel.name = "mRingName";
        InttextLabel.transform.parent = Right1BtnJJ.transform;
        InttextLabel.transform.localScale = Vector3.one;
        UILabel ringNameLabel = InttextLabel.GetComponent<UILabel>();
        FontTest sgf = Right1BtnJJ.GetComponent<FontTest>();
        sgf.mLabelList.Add(ringNameLabel);
        ringNameLabel.bitmapFont = Global.mFont14;
        ringNameLabel.fontSize = 26;
        ringNameLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
        ringNameLabel.width = 244;
        ringNameLabel.height = 46;
        ringNameLabel.pivot = UIWidget.Pivot.Right;
        ringNameLabel.effectStyle = UILabel.Effect.Outline;
        ringNameLabel.effectColor = new Color(41f / 255, 4f / 255, 25f / 255);
        int Intx = 0;
        int Inty = 0;
        if (msg.Split('?')[1].Split('_')[0].Split('#').Length > 4)
        {
            int.TryParse(msg.Split('?')[1].Split('_')[0].Split('#')[4], out Intx);
        }
        if (msg.Split('?')[1].Split('_')[0].Split('#').Length > 5)
        {
            int.TryParse(msg.Split('?')[1].Split('_')[0].Split('#')[5], out Inty);
        }
        ringNameLabel.transform.localPosition = new Vector3(Intx, Inty, 0);
        ringNameLabel.text = msg.Split('?')[1].Split('_')[0].Split('#').Length > 3 ? msg.Split('?')[1].Split('_')[0].Split('#')[3] : string.Empty;
        // This compares the whole section, so it matches only a bare "2" with no '#' fields. Then
        // the text is always empty and the placeholder shows.
        if (msg.Split('?')[1].Split('_')[0] == "2")
        {
            if (string.IsNullOrEmpty(ringNameLabel.text))
            {
                ringNameLabel.text = "暂无归属！";
            }
        }

        // The label is visible only when the unselected URL contains "zhuihun1".
        if (Right1BtnJJ.unselecturl.Contains("zhuihun1"))
        {
            InttextLabel.SetActive(true);
        }
        else
        {
            InttextLabel.SetActive(false);
        }
        // LoadTex runs last, after all fields are set.
        Right1BtnJJ.LoadTex();
    }
	//按钮点击后背景图切换
	public void TargetButtonBgChange(string Part)
	{
		// Every click shows Loading and sets NodateRes, so the marquee keeps looping while Loading
		// is active. Parts other than "Top" and "Left" do nothing else.
		Loading.SetActive(true);
		NodateRes = true;
		switch(Part)
		{
		case "Top":
			// Stops the current tween and re-arms the marquee to start again from the left edge.
			iTween.Stop(Scroll);
			StartScroll = true;
			foreach (Transform child in Top)
			{
				// The previously current tab is found by the name Topinit gave it, set to state
				// "0" and re-textured. TopCurState itself is left unchanged here.
				if(child.name == "TopButton" + TopCurState)
				{
					SQSJWidget goj = child.GetComponent<SQSJWidget>();
					goj.TabState = "0";
					goj.LoadTex();
				}
			}
			// Frees textures that nothing references any more after the swap, then forces a
			// garbage collection.
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			break;
		case "Left":
			// Same deselection for the left list, without the marquee or asset unloading.
			foreach (Transform child in Left)
			{
				if(child.name == "LeftButton" + LeftCurState)
				{
					SQSJWidget goj = child.GetComponent<SQSJWidget>();
					goj.TabState = "0";
					goj.LoadTex();
				}
			}
			break;
		}
	}
	public string GetLastPath(string path)
    {
        string[] pathArray = path.Split('/');
        if (pathArray.Length > 4)
        {
            return pathArray[pathArray.Length - 4] + '/' + pathArray[pathArray.Length - 3] + '/' + pathArray[pathArray.Length - 2] + '/' + pathArray[pathArray.Length - 1];
        }
        return string.Empty;
    }
}
