/*
 * Fills a recharge reward panel in two modes. SetData reads daily rows plus a displayed amount and
 * a countdown in seconds, builds one SevenDayCzObj per row and starts a once-per-second countdown;
 * SuccessLq later marks one row claimed by its day. Gift rebuilds the list as CZLB rows for
 * cumulative (type 37) or single (type 61) recharge, skipping the rebuild when the page index
 * hasn't changed, and SetBT then updates one row's button. Both modes set the clip panel, title
 * sprites and portrait for their layout, then hide the loading object held by _UIMsgReceive.
 */
using UnityEngine;
using System.Collections.Generic;

public class SevenDayCz : MonoBehaviour {
    public UITexture Nv;
    public UISprite Title;
    public UISprite LeftFont;
    public UISprite RightFont;
    public UILabel mValueLab;
    public UILabel LeiJi;
    public UILabel Yuan;
    public UILabel CountLabel;
    public UnityEngine.Transform mClipPanelTran;
    public UnityEngine.GameObject mItem;
    public UnityEngine.GameObject CZLB;
    public UIMsgReceive _UIMsgReceive;
    /// <summary>
    /// Rows built by Gift and searched by SetBT; SetData's rows are not added here.
    /// </summary>
    public List<CZLB> mObjList;
    /// <summary>
    /// Page index of the rows Gift last built; it starts at 0, so the first Gift call always
    /// builds.
    /// </summary>
    private int curindex;
    int CountTime = 0;
    public int mFromID = -1;
    /// <summary>
    /// Divisor that turns the received total into the displayed amount in Gift; it is also passed
    /// to each CZLB.
    /// </summary>
    int DuiHuanLv = 10;
    public void SetData(string msg, int type)
    {
        // Expected shape: row strings joined by '#', then "#?", then the amount and countdown
        // seconds joined by '_', with any "||qtcz" removed.
        string[] title = msg.Split(new string[] { "#?" }, System.StringSplitOptions.None);
        if (title.Length < 2)
        {
            return;
        }
        string[] tmp = title[1].Replace("||qtcz", string.Empty).Split('_');
        if (tmp.Length == 0)
        {
            return;
        }
        mValueLab.text = tmp[0];
        if (tmp.Length > 1 && !string.IsNullOrEmpty(tmp[1]))
        {
            int.TryParse(tmp[1], out CountTime);
            // Cancelling first keeps a single repeating timer if SetData runs again; the first
            // tick happens at once.
            CancelInvoke("StartCountTime");
            InvokeRepeating("StartCountTime", 0, 1.0f);
        }
        else
        {
            Debug.Log(msg);
        }
        string[] split = title[0].Split('#');
        // Row i is placed at y = -180 * i and labelled day i + 1 whatever the loop direction, so
        // the first row sits at the top.
        for (int i = split.Length - 1; i >= 0; i--)
        {
            GameObject tmpObj = Instantiate(mItem) as GameObject;
            tmpObj.transform.parent = mClipPanelTran;
            tmpObj.transform.localPosition = new Vector3(0, -180 * (i + 0), 0.0f);
            tmpObj.transform.localScale = Vector3.one;
            SevenDayCzObj tMission = tmpObj.GetComponent<SevenDayCzObj>();
            if (tMission != null)
            {
                tMission.SetData(split[i], i + 1, (i + 1).ToString(),type);
            }
        }
        mClipPanelTran.localPosition = new Vector3(77, 90, 0);
        UIPanel panel = mClipPanelTran.GetComponent<UIPanel>();
        panel.clipOffset = Vector2.zero;
        panel.baseClipRegion = new Vector4(-35 * 2, -145, 535 * 2, 480);
        // Types 60 and 47 differ only in portrait depth and title sprite; any other type leaves
        // these as they were.
        if (type == 60)
        {
            Nv.depth = 1;
            Title.spriteName = "srcz";
            LeftFont.spriteName = "meiricz";
            LeftFont.transform.localPosition = new Vector3(-206, 0, 0);
            RightFont.spriteName = "yuandali";
            RightFont.transform.localPosition = new Vector3(303, 0, 0);
            mValueLab.transform.localPosition = new Vector3(285, 10, 0);
        }
        else if (type == 47)
        {
            Nv.depth = 0;
            Title.spriteName = "qiri";
            LeftFont.spriteName = "meiricz";
            LeftFont.transform.localPosition = new Vector3(-206, 0, 0);
            RightFont.spriteName = "yuandali";
            RightFont.transform.localPosition = new Vector3(303, 0, 0);
            mValueLab.transform.localPosition = new Vector3(285, 10, 0);
        }
        Nv.mainTexture = Global.TextAssetToTexture("Women/nv_1");
        mValueLab.bitmapFont = Global.ShouChongFont;
        mValueLab.overflowMethod = UILabel.Overflow.ShrinkContent;
        mValueLab.width = 168;
        mValueLab.height = 32;
        LeiJi.gameObject.SetActive(false);
        Yuan.gameObject.SetActive(false);
        Title.MakePixelPerfect();
        Nv.MakePixelPerfect();
        LeftFont.MakePixelPerfect();
        RightFont.MakePixelPerfect();
        // config.SongShen selects a slightly different portrait position.
        if (config.SongShen)
        { Nv.transform.localPosition = new Vector3(-550, -342, 0); }
        else { Nv.transform.localPosition = new Vector3(-540, -340, 0); }
        _UIMsgReceive.JiaZai.SetActive(false);
    }
    public void SuccessLq(string msg) {
		string[] title = msg.Split('?');

		if(title.Length == 0) {
			return;	
		}
		
		// Only the first child whose mDay equals the text before '?' is updated.
		foreach(Transform child in mClipPanelTran) {					
			SevenDayCzObj node = child.GetComponent<SevenDayCzObj>();
			if(node != null && node.mDay == title[0]) {
				node.SuccessLq();	
				break;
			}
		}	
	}
    /// <summary>
    /// Called once per second by InvokeRepeating. With CountTime 90061: day 1, hour 25 % 24 = 1,
    /// minute 61 / 60 = 1, second 1, shown as 1天01:01:01, then the count drops by one.
    /// </summary>
    void StartCountTime()
    {
        if (CountTime > 0)
        {

            int day = CountTime / 3600 / 24;
            int houre = CountTime / 3600 % 24;
            int minute = CountTime % 3600 / 60;
            int seconde = CountTime % 3600 % 60;
            string strHoure = houre.ToString();
            if (houre < 10)
            {
                strHoure = "0" + strHoure;
            }
            string strMinute = minute.ToString();
            if (minute < 10)
            {
                strMinute = "0" + strMinute;
            }
            string strSeconde = seconde.ToString();
            if (seconde < 10)
            {
                strSeconde = "0" + strSeconde;
            }
            CountLabel.fontSize = 28;
            CountLabel.pivot = UIWidget.Pivot.TopLeft;
            CountLabel.transform.localPosition = new Vector3(-538, -218, 0);            
            CountLabel.text = "活动倒计时 :\n[00ff00]" + day.ToString() + "天" + strHoure + ":" + strMinute + ":" + strSeconde + "[-]";
            CountTime--;
        }
        else
        {
            CountTime = 0;
            CountLabel.text = "活动已结束";
            CancelInvoke("StartCountTime");
        }
    }
    public void Gift(string msg, int type)
    {
        // For type 37 the part before '?' reads "total_index:row@row@..."; the index after '_'
        // picks the page.
        msg = msg.Split('?')[0];
        int IndexNumber = 1;
        if (type == 37)
        {
            int.TryParse(msg.Split(':')[0].Split('_')[1], out IndexNumber);
        }
        // On the same page as last time the rows are kept, and only the layout below is applied
        // again.
        if (curindex != IndexNumber)
        {
            curindex = IndexNumber;
            foreach (Transform child in mClipPanelTran)
            {
                // The child named Selected survives the rebuild.
                if (child.name != "Selected")
                {
                    Destroy(child.gameObject);
                }
            }
            mObjList.Clear();
            int total = -1;
            int.TryParse(msg.Split(':')[0].Split('_')[0], out total);
            // Integer division by DuiHuanLv: a total of 2500 shows as 250.
            mValueLab.text = (total / DuiHuanLv).ToString();
            if (type == 37)
            {
                for (int i = 0; i < msg.Split(':')[1].Split('@').Length; i++)
                {
                    // The loop stops at the first empty row, such as one after a trailing '@'.
                    if (string.IsNullOrEmpty(msg.Split(':')[1].Split('@')[i])) { break; }
                    GameObject go = Instantiate(CZLB) as GameObject;
                    go.transform.parent = mClipPanelTran;
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = new Vector3(0, -180 * i, 0);
                    CZLB obj = go.GetComponent<CZLB>();
                    // Name and BTMsg are "l" plus the page-offset row number, so page index 3
                    // gives l3, l4 and so on; SetBT looks rows up by this value.
                    go.name = obj.BTMsg = "l" + (i + IndexNumber);
                    obj.DuiHuanLv = DuiHuanLv;
                    obj._UIMsgReceive = _UIMsgReceive;
                    obj.SetDate(msg.Split(':')[1].Split('@')[i], type);
                    mObjList.Add(obj);
                }
            }
            else if (type == 61)
            {
                // For type 61 the rows are ';'-separated; in each row, the part after the first
                // '#' splits on '_' into the event key at [1] and the name and BTMsg at [2].
                for (int i = 0; i < msg.Split(';').Length; i++)
                {
                    if (string.IsNullOrEmpty(msg.Split(';')[i])) { break; }
                    GameObject go = Instantiate(CZLB) as GameObject;
                    go.transform.parent = mClipPanelTran;
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = new Vector3(0, -180 * i, 0);
                    CZLB obj = go.GetComponent<CZLB>();
                    obj.BTEvent = msg.Split(';')[i].Split('#')[1].Split('_')[1];
                    go.name = obj.BTMsg = msg.Split(';')[i].Split('#')[1].Split('_')[2];
                    obj.DuiHuanLv = DuiHuanLv;
                    obj._UIMsgReceive = _UIMsgReceive;
                    obj.SetDate(msg.Split(';')[i], type);
                    mObjList.Add(obj);
                }
            }
        }
        UIPanel panel = mClipPanelTran.GetComponent<UIPanel>();
        panel.clipOffset = Vector2.zero;
        if (type == 37)
        {
            mClipPanelTran.localPosition = new Vector3(106, 92, 0);
            panel.baseClipRegion = new Vector4(-110, -175, 535 * 2, 450);
            Title.spriteName = "leijichongzhi";
            LeftFont.spriteName = "leiji";
            LeftFont.transform.localPosition = new Vector3(-155, 0, 0);
            RightFont.spriteName = "jike";
            RightFont.transform.localPosition = new Vector3(195, 0, 0);
            mValueLab.gameObject.SetActive(true);
            mValueLab.bitmapFont = Global.RankFont;
            mValueLab.overflowMethod = UILabel.Overflow.ResizeFreely;
            mValueLab.transform.localPosition = new Vector3(650, -70, 0);
            // LeiJi's x is 650 minus the value label's width minus 4, placing it just left of the
            // label.
            LeiJi.transform.localPosition = new Vector3(mValueLab.transform.localPosition.x - mValueLab.localSize.x - 4, -70, 0);
            LeiJi.gameObject.SetActive(true);
            Yuan.gameObject.SetActive(true);
        }
        else if (type == 61)
        {
            mClipPanelTran.localPosition = new Vector3(77, 9, 0);
            panel.clipOffset = new Vector2(0, 81);
            panel.baseClipRegion = new Vector4(-35 * 2, -145, 535 * 2, 480);
            Title.spriteName = "danbichongzhi";
            LeftFont.spriteName = "danbi";
            LeftFont.transform.localPosition = new Vector3(-130, 0, 0);
            RightFont.spriteName = "jike";
            RightFont.transform.localPosition = new Vector3(160, 0, 0);
            mValueLab.gameObject.SetActive(false);
            LeiJi.gameObject.SetActive(false);
            Yuan.gameObject.SetActive(false);
        }
        Title.MakePixelPerfect();
        Nv.MakePixelPerfect();
        LeftFont.MakePixelPerfect();
        RightFont.MakePixelPerfect();
        Nv.mainTexture = Global.TextAssetToTexture("Women/nv_1");
        if (config.SongShen)
        { Nv.transform.localPosition = new Vector3(-550, -342, 0); }
        else { Nv.transform.localPosition = new Vector3(-550, -365, 0); }
        Nv.depth = 1;
        _UIMsgReceive.JiaZai.SetActive(false);
    }
    public void SetBT(string msg)
    {
        msg = msg.Split('?')[0];
        if (mObjList != null)
        {
            // Text with three or more '_' parts, like "5_l3_2", updates the row whose BTEvent is 5
            // and BTMsg is l3: a count above 0 shows the active button with that count, otherwise
            // the inactive button. Any other text is treated as a BTMsg and marks that row
            // claimed.
            if (msg.Contains("_") && msg.Split('_').Length > 2)
            {
                for (int k = 0; k < mObjList.Count; k++)
                {
                    if (mObjList[k] != null && mObjList[k].BTEvent == msg.Split('_')[0] && mObjList[k].BTMsg == msg.Split('_')[1])
                    {
                        int num = 0;
                        int.TryParse(msg.Split('_')[2], out num);
                        if (num > 0)
                        {
                            mObjList[k].LQButton.spriteName = "lingqu_a";
                            mObjList[k].LQButton.gameObject.SetActive(true);
                            mObjList[k].YLQ.SetActive(false);
                            mObjList[k].ButtonNum.text = num.ToString();
                            mObjList[k].ButtonNumObj.SetActive(true);
                        }
                        else
                        {
                            mObjList[k].LQButton.spriteName = "lingqu_b";
                            mObjList[k].LQButton.gameObject.SetActive(true);
                            mObjList[k].YLQ.SetActive(false);
                            mObjList[k].ButtonNumObj.SetActive(false);

                        }
                        // Only the first matching row is changed.
                        break;
                    }
                }
            }
            else
            {
                for (int k = 0; k < mObjList.Count; k++)
                {
                    if (mObjList[k] != null && mObjList[k].BTMsg == msg)
                    {
                        mObjList[k].LQButton.gameObject.SetActive(false);
                        mObjList[k].YLQ.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        mObjList[k].YLQ.SetActive(true);
                        break;
                    }
                }
            }
        }
    }
    void ChongzhiNow()
    {
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        // Type code handed to Global.mUIReceive through the same uiToui route that
        // SevenDay.ClosePanel uses.
        msg.msgType = 5890;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }	
}
