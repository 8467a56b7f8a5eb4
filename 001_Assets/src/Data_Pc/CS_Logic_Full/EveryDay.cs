/*
 * Shows a grid of reward cells, one per day, built from a text message. SetData splits the message
 * into events, creates a cell for each, and sets its count text, overlay and state mark. It
 * highlights the cell whose state key is "k" and stores that event's text for LingQu_Click to
 * send. A cell's icon is loaded through a per-icon material cache once its item description is in
 * Global.mInterClient.mItemDesp2. If the description is missing, the cell asks for it and polls
 * every 0.5 s through UpdataInterDef and RefreshItemDef. ButtonState later marks one cell by its
 * 1-based position, and Update_Icon re-applies icons when called with an icon path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EveryDay : MonoBehaviour
{
    public GameObject ItemPanel;
    public GameObject ItemPrefab;
    public GameObject HelpDesp;
    public GameObject LinePrefab;
	
	/// <summary>
	/// Cells whose item description was found, so each Pos is a valid key for Update_Icon's direct
	/// lookup.
	/// </summary>
	public List<EVERYDayObj> Items = new List<EVERYDayObj>();
    /// <summary>
    /// Overlays in creation order, parallel to AllState; ButtonState indexes both with position -
    /// 1.
    /// </summary>
    public List<GameObject> AllZheZhao = new List<GameObject>();
    public List<UISprite> AllState = new List<UISprite>();

    public UISprite SelectedEffect;
    public UISprite LingQuButtonBG;

    public Shader Item_Shader;

    public UILabel Day;
	
	public UIScrollBar Scroll;
	
    public int mFromID = 0;
    public bool GetData = false;

    public UIMsgReceive _UIMsgReceive;

    private float mTime = 0;
    /// <summary>
    /// Current frame of the selection animation, cycling 1 to 4.
    /// </summary>
    private int ShinePicState = 1;   //物品选中动画

    /// <summary>
    /// 0 while the help text is hidden, 1 while shown; Help_Click toggles it and CloseDesp resets
    /// it.
    /// </summary>
    private int HelpStatus = 0;
    /// <summary>
    /// Last cell whose state key was "k"; if it is null after SetData, the claim button gets the
    /// "lingqu_b" sprite.
    /// </summary>
    public EVERYDayObj HasCouldLQ;
    /// <summary>
    /// Event field 4 of the "k" cell; LingQu_Click sends it only when non-empty.
    /// </summary>
    private string ButtonMSG = string.Empty;

    /// <summary>
    /// One material per icon ID, shared by every cell with that icon, so a repeated icon reuses the
    /// first material.
    /// </summary>
    private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();

    public List<UISprite> mItemSprite = new List<UISprite>();
    
    private void Awake()
    {
        // Hidden until SetData or Item_Click places it on a cell.
        SelectedEffect.gameObject.SetActive(false);

    }
    void Start()
    {
        foreach (UISprite tmp in mItemSprite)
        {
            if (tmp != null)
            {
                tmp.atlas = Global.ItemAtlas;
            }
        }
        
        HelpDesp.SetActive(false);
        ItemPanel.SetActive(false);
		
		// Fixed bar size, with Velvovan_IsChange on and the foreground reset to unit scale.
		Scroll.barSize = 0.1420f;
		Scroll.Velvovan_IsChange = true;
		Scroll.foregroundWidget.transform.localScale = Vector3.one;
    }

    void Update()
    {
        if(SelectedEffect.atlas != null)
        {
            // Dividing by timeScale makes the frame rate follow real time rather than scaled game
            // time.
            mTime += Time.deltaTime / Time.timeScale;
            if (mTime >= _UIMsgReceive.SelectedEffectTime)
            {
                mTime = 0;
                ShinePicState++;
                // Wraps 4 back to 1, giving sprite names "0001" to "0004".
                if (ShinePicState > 4)
                {
                    ShinePicState = 1;
                }
                SelectedEffect.spriteName = "000" + ShinePicState.ToString();
            }
        }
    }

    /// <summary>
    /// Message layout: the part before '?' is "dayText_day#events"; events are ':'-separated, each
    /// "startDay_name_typeId_count_buttonMsg_stateKey[_flag]". For example "5_3#1_a_100_20000_m_y:"
    /// shows "5", uses day 3, and makes one cell.
    /// </summary>
    public void SetData(string msg)
    {
        Day.text = msg.Split('?')[0].Split('#')[0].Split('_')[0].ToString();

        int day = 0;
        int.TryParse(msg.Split('?')[0].Split('#')[0].Split('_')[1], out day);
        string[] Events = msg.Split('?')[0].Split('#')[1].Split(':');

        AllState.Clear();
        AllZheZhao.Clear();

        for (int i = 0; i < Events.Length; i++)
        {
            // Empty events (such as after a trailing ':') are skipped, but i still advances, so
            // their grid slot and day number stay empty.
            if (Events[i] == string.Empty) continue;

            GameObject tmp = (GameObject)Instantiate(ItemPrefab);
            tmp.name = Events[i].Split('_')[1];
            tmp.transform.parent = ItemPanel.transform;
            tmp.transform.localScale = Vector3.one;
            // Seven cells per row, 140 apart horizontally and 120 apart vertically: i = 0 gives
            // (-420, 120), and i = 8 gives (-280, 0).
            float X = -420 + (i % 7) * 140;
            float Y = 120 - (i / 7) * 120;
            tmp.transform.localPosition = new Vector3(X,Y, 0);

            EVERYDayObj obj = tmp.GetComponent<EVERYDayObj>();
            obj.mTarget = gameObject;
            AllState.Add(obj.State);
            AllZheZhao.Add(obj.ZheZhao);
            int itemid = 0;
            int.TryParse(Events[i].Split('_')[2], out itemid);
            obj.Pos = itemid;
            int yi = 0;
            int wan = 0;
            int num = 0;
            int.TryParse(Events[i].Split('_')[3], out num);
            // Large counts are shortened: 123456789 becomes yi 1, remainder 23456789, wan 2345, so
            // the text is "1E2345W"; 56789 becomes "5W"; 9999 stays "9999".
            if (num > 99999999)
            {
                yi = num / 100000000;
                num -= yi * 100000000;
                wan = num / 10000;
                obj.Num.text = yi + "E" + wan + "W";
            }
            else if (num > 9999)
            {
                wan = num / 10000;
                obj.Num.text = wan + "W";
            }
            else
            {
                obj.Num.text = num.ToString();
            }
            obj.Day.text = (i + 1).ToString();

            // A separator goes 60 below each of the first four full rows (i = 6, 13, 20, 27), so i
            // = 6 at Y 120 puts a line at Y 60.
            if (i % 7 == 6 && i < 28)
            {
                GameObject line = (GameObject)Instantiate(LinePrefab);
                line.transform.parent = ItemPanel.transform;
                line.transform.localScale = Vector3.one;
                line.transform.localPosition = new Vector3(0, Y - 60, 0);
            }
            int sdayIndex = 0;
            int.TryParse(Events[i].Split('_')[0], out sdayIndex);
            // An event whose start day is after the parsed day gets no overlay and no state mark;
            // the state key below can still override this.
            if (sdayIndex > day)
            {
                obj.ZheZhao.SetActive(false);
                obj.State.gameObject.SetActive(false);
            }
            else
            {
                obj.ZheZhao.SetActive(true);
                obj.State.gameObject.SetActive(true);
            }

            // The state key picks one of three looks. "k" makes the cell claimable and
            // highlighted. "w" sets the "weilingqu" mark but hides it. "y" shows the "gouxuan"
            // mark. Other keys keep the look from the day check.
            string _event = Events[i].Split('_')[5];
            if(_event != null)
            {
                Dictionary<string, int> qu = new Dictionary<string, int>(3);
                qu.Add("k",0);
                qu.Add("w",1);
                qu.Add("y",2);
                int n = 0;
                if(qu.TryGetValue(_event,out n))
                {
                    switch(n)
                    {
                        case 0:
                            ButtonMSG = Events[i].Split('_')[4];
                            obj.ZheZhao.SetActive(false);
                            obj.State.gameObject.SetActive(false);
                            HasCouldLQ = obj;
                        	
                            // The effect is reparented to the cell's panel and copies its scale
                            // and position, so it sits exactly on the cell.
                            SelectedEffect.gameObject.transform.parent = obj.transform.parent;
                        	SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
                            SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
                            SelectedEffect.gameObject.SetActive(true);
                        	// Scrolls so the highlighted row is visible: rows 0–1 go to the top,
                        	// row 2 to the middle, rows 3–4 to the bottom, and later rows leave
                        	// the value unchanged.
                        	switch(i/7)
                        	{
                        		case 0:case 1:
                        			Scroll.value = 0;
                        			break;
                        		case 2:
                        			Scroll.value = 0.5f;
                        			break;
                        		case 3:case 4:
                        			Scroll.value = 1;
                        			break;
                        	}
                            break;
                        case 1:
                            obj.State.spriteName = "weilingqu";
                            obj.State.MakePixelPerfect();
                            obj.State.gameObject.SetActive(false);
                            break;
                        case 2:
                            obj.State.spriteName = "gouxuan";
                            obj.State.MakePixelPerfect();
                            obj.State.gameObject.SetActive(true);
                            break;
                    }
                }
            }
			
			// Field 6 is optional; when present, IsVip shows only for "1", and when absent IsVip
			// is not touched.
			if(Events[i].Split('_').Length > 6)
			{
                if (Events[i].Split('_')[6] == "1")
                {
                    obj.IsVip.SetActive(true);
                }
                else
                {
                    obj.IsVip.SetActive(false);
                }
            }
            bool bHandle = false;

            // The description dictionary is locked for the whole read, so other code that locks
            // the same object cannot change it in between.
            lock (Global.mInterClient.mItemDesp2)
            {
                int typeid = -1;
                int.TryParse(Events[i].Split('_')[2], out typeid);
                if(Global.mInterClient.mItemDesp2.ContainsKey(typeid))
                {
                    bHandle = true;
                    obj.Pos = typeid;
                    Items.Add(obj);
                    // A placeholder texture that is replaced only if the downloaded bytes decode.
                    Texture2D t = new Texture2D(4, 4, Global.TextureFormatMode, false);

                    string iconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);

                    obj.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    obj.OpenEffect = true;
                    obj.StartLoading = true;
                    // Integer Random.Range excludes the maximum, so the effect ID is 0 to 3.
                    obj.mEffectID = Random.Range(0, 4);
                    // Qualities 1 to 5 map to a color, but only if that color's DisplayMap flag is
                    // on; otherwise the color is empty. Any other quality turns the effect off.
                    switch (Global.mInterClient.mItemDesp2[typeid].mQuality)
                    {
                        case 1:
                            if (DisplayMap.mBlueEffectFlag)
                            {
                                obj.EffectColor = "Blue";
                            }
                            else
                            {
                                obj.EffectColor = string.Empty;
                            }
                            break;

                        case 2:
                            if (DisplayMap.mPurpleEffectFlag)
                            {
                                obj.EffectColor = "Purple";
                            }
                            else
                            {
                                obj.EffectColor = string.Empty;
                            }
                            break;

                        case 3:
                            if (DisplayMap.mGoldenEffectFlag)
                            {
                                obj.EffectColor = "Yellow";
                            }
                            else
                            {
                                obj.EffectColor = string.Empty;
                            }
                            break;

                        case 4:
                            if (DisplayMap.mOrangeEffectFlag)
                            {
                                obj.EffectColor = "Orange";
                            }
                            else
                            {
                                obj.EffectColor = string.Empty;
                            }
                            break;

                        case 5:
                            if (DisplayMap.mRedEffectFlag)
                            {
                                obj.EffectColor = "Red";
                            }
                            else
                            {
                                obj.EffectColor = string.Empty;
                            }
                            break;
                        default:
                            obj.OpenEffect = false;
                            break;
                    }

                    string path1 = "data/i/" + iconID + ".png";
                    // If no bytes come back, the cell keeps its current material; a later
                    // Update_Icon call with this same path can fill it in.
                    byte[] ibyte = Global.netload.LoadData(path1, 1057);
                    if (ibyte != null)
                    {
                        t = Global.byte2texture(ibyte);
                        if (t != null)
                        {

                            // When a cached material exists, the newly decoded texture is not used
                            // and the cached one is shared.
                            if (ItemMat.ContainsKey(iconID))
                            {
                                obj.ItemTex.material = ItemMat[iconID];
                            }
                            else
                            {
                                Material mat = new Material(Item_Shader);
                                mat.mainTexture = t;
                                obj.ItemTex.material = mat;
                                ItemMat[iconID] = mat;
                            }
                            t = null;
                        }
                        ibyte = null;
                    }
                }
                // The description is requested, and the cell is rechecked after 0.5 s. The
                // dictionary is needed because the string form of StartCoroutine passes only one
                // argument.
                if(!bHandle)
                {
                    Global.mInterClient.GetItemDesp(typeid, string.Empty);
                    Dictionary<string, object> tmpParam = new Dictionary<string, object>();
                    tmpParam.Add("typeid", typeid);
                    tmpParam.Add("mItem", obj);
                    StartCoroutine("UpdataInterDef", tmpParam);
                }
            }
        }
        // The button sprite reflects whether any cell in this message had state key "k".
        if (HasCouldLQ == null)
        {
            LingQuButtonBG.spriteName = "lingqu_b";
        }
        else
        {
            LingQuButtonBG.spriteName = "lingqu_a";
        }
        LingQuButtonBG.MakePixelPerfect();

        // Fixed panel position and clip area for the grid, applied before the panel is shown.
        ItemPanel.transform.localPosition = new Vector3(0, 65, 0);
        UIPanel _panel = ItemPanel.GetComponent<UIPanel>();
        _panel.clipOffset = new Vector2(0, -5);
        _panel.clipRange = new Vector4(0, -53.5f, 1000, 510);
        ItemPanel.SetActive(true);
        // Set only after all cells are built.
        GetData = true;
    }

    /// <summary>
    /// Message layout: the part before '?' is "position_dayText". A position of 0 or less (or one
    /// that fails to parse) only updates the day text.
    /// </summary>
    public void ButtonState(string msg)
    {
        int itemPos = 0;
        int.TryParse(msg.Split('?')[0].Split('_')[0], out itemPos);
        Day.text = msg.Split('?')[0].Split('_')[1];
        if(itemPos > 0)
        {
            SelectedEffect.gameObject.SetActive(false);
            // Position is 1-based, so 1 maps to index 0 of the parallel AllState and AllZheZhao
            // lists.
            AllState[itemPos - 1].spriteName = "gouxuan";
            // The mark starts at zero scale so the tween below grows it to full size over 0.3 s.
            AllState[itemPos - 1].gameObject.transform.localScale = new Vector3(0, 0, 1);
            AllZheZhao[itemPos - 1].SetActive(true);
            LingQuButtonBG.spriteName = "lingqu_b";
            LingQuButtonBG.MakePixelPerfect();
            AllState[itemPos - 1].gameObject.SetActive(true);
            iTween.ScaleTo(AllState[itemPos - 1].gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
        }
    }

    /// <summary>
    /// Checks every handled cell and reloads the icon for those whose "data/i/&lt;icon&gt;.png"
    /// path equals url, using the same material cache as SetData.
    /// </summary>
    public void Update_Icon(string url)
    {
        Texture2D t = new Texture2D(4, 4, Global.TextureFormatMode, false);
        lock (Global.mInterClient.mItemDesp2)
        {

            for (int i = 0; i < Items.Count; i++)
            {
                // A direct lookup is used here because Items only holds cells whose type ID was
                // found in this dictionary.
                InterMsg.InterItemDef itemdef = Global.mInterClient.mItemDesp2[Items[i].Pos];

                string iconID = ToolsID2String.tran(itemdef.mIconID);

                string path1 = "data/i/" + iconID + ".png";
                if (url == path1)
                {

                    byte[] ibyte = Global.netload.LoadData(path1, 1057);

                    if (ibyte != null)
                    {

                        t = Global.byte2texture(ibyte);
                        if (t != null)
                        {

                            if (ItemMat.ContainsKey(iconID))
                            {
                                Items[i].ItemTex.material = ItemMat[iconID];
                            }
                            else
                            {
                                Material mat = new Material(Item_Shader);
                                mat.mainTexture = t;
                                Items[i].ItemTex.material = mat;
                                ItemMat[iconID] = mat;
                            }

                            t = null;
                        }
                        ibyte = null;
                    }
                }

            }
        }

    }

    /// <summary>
    /// 协程
    /// </summary>
    private IEnumerator UpdataInterDef(object param)
    {
        // Gives the description request time before RefreshItemDef checks again.
        yield return new WaitForSeconds(0.5f);
        RefreshItemDef(param);
    }

    /// <summary>
    /// 刷新物品
    /// </summary>
    private void RefreshItemDef(object tmp)
    {
        // Expects the "typeid" and "mItem" entries built by SetData or by this method's own retry.
        Dictionary<string, object> param = (Dictionary<string, object>)tmp;
        int typeid = (int)param["typeid"];
        EVERYDayObj obj = (EVERYDayObj)param["mItem"];

        bool bHandle = false;

        lock (Global.mInterClient.mItemDesp2)
        {
            // Repeats SetData's handling for one cell: it adds the cell to Items, sets its effect
            // color and loads its icon.
            if (Global.mInterClient.mItemDesp2.ContainsKey(typeid))
            {
                bHandle = true;
                obj.Pos = typeid;
                Items.Add(obj);
                Texture2D t = new Texture2D(4, 4, Global.TextureFormatMode, false);
                byte[] ibyte;

                string iconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);

                obj.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                obj.OpenEffect = true;
                obj.StartLoading = true;
                obj.mEffectID = Random.Range(0, 4);
                switch (Global.mInterClient.mItemDesp2[typeid].mQuality)
                {
                    case 1:
                        if (DisplayMap.mBlueEffectFlag)
                        {
                            obj.EffectColor = "Blue";
                        }
                        else
                        {
                            obj.EffectColor = string.Empty;
                        }
                        break;

                    case 2:
                        if (DisplayMap.mPurpleEffectFlag)
                        {
                            obj.EffectColor = "Purple";
                        }
                        else
                        {
                            obj.EffectColor = string.Empty;
                        }
                        break;

                    case 3:
                        if (DisplayMap.mGoldenEffectFlag)
                        {
                            obj.EffectColor = "Yellow";
                        }
                        else
                        {
                            obj.EffectColor = string.Empty;
                        }

                        break;

                    case 4:
                        if (DisplayMap.mOrangeEffectFlag)
                        {
                            obj.EffectColor = "Orange";
                        }
                        else
                        {
                            obj.EffectColor = string.Empty;
                        }
                        break;

                    case 5:
                        if (DisplayMap.mRedEffectFlag)
                        {
                            obj.EffectColor = "Red";
                        }
                        else
                        {
                            obj.EffectColor = string.Empty;
                        }
                        break;
                    default:
                        obj.OpenEffect = false;
                        break;
                }

                string path1 = "data/i/" + iconID + ".png";
                ibyte = Global.netload.LoadData(path1, 1057);
                if (ibyte != null)
                {
                    t = Global.byte2texture(ibyte);
                    if (t != null)
                    {

                        if (ItemMat.ContainsKey(iconID))
                        {
                            obj.ItemTex.material = ItemMat[iconID];
                        }
                        else
                        {
                            Material mat = new Material(Item_Shader);
                            mat.mainTexture = t;
                            obj.ItemTex.material = mat;
                            ItemMat[iconID] = mat;
                        }

                        t = null;
                    }
                    ibyte = null;
                }
            }
            // While the description is still absent, a new 0.5 s check is scheduled, with no limit
            // on retries. Unlike SetData, no new request is sent.
            if (!bHandle)
            {
                param = new Dictionary<string, object>();
                param.Add("typeid", typeid);
                param.Add("mItem", obj);
                StartCoroutine("UpdataInterDef", param);
            }
        }

    }

    /// <summary>
    /// 物品点击事件
    /// </summary>
    public void Item_Click(GameObject obj)
    {
        EVERYDayObj item = obj.GetComponent<EVERYDayObj>();
        // Opens the item tip for the clicked cell's Pos and links the tip to the selection effect.
        _UIMsgReceive.itemTipPanel.Init(null,item.Pos,string.Empty,true,true,-1);
        _UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
        // Moves the selection effect onto the clicked cell, the same way SetData places it on the
        // claimable cell.
        SelectedEffect.gameObject.transform.parent = obj.transform.parent;
        SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
        SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
        SelectedEffect.gameObject.SetActive(true);
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void LingQu_Click()
    {
        // Nothing is sent unless SetData found a "k" event; ButtonMSG keeps the last value SetData
        // set.
        if (!string.IsNullOrEmpty(ButtonMSG))
        {
            Global.mInterClient.IconTalk("meiriqiandao", string.Empty, ButtonMSG);
        }
    }

    /// <summary>
    /// 帮助按钮
    /// </summary>
    public void Help_Click()
    {
        // Each click flips the help text between shown and hidden.
        if (HelpStatus == 0)
        {
            HelpDesp.SetActive(true);
            HelpStatus = 1;
        }
        else
        {
            HelpDesp.SetActive(false);
            HelpStatus = 0;
        }
    }

    /// <summary>
    /// 关闭说明按钮
    /// </summary>
    public void CloseDesp()
    {
        // Resetting HelpStatus makes the next Help_Click show the help again.
        HelpDesp.SetActive(false);
        HelpStatus = 0;
    }

    /// <summary>
    /// 播放开关声音
    /// </summary>
    public void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
