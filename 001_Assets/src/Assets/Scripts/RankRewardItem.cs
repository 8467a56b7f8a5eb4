/*
 * Fills one row of a ranking-reward list from strings. SetData writes the rank label, then either
 * lists up to three name-and-level entries parsed from name_str or, when value is not "0", shows
 * value in place of the names, and finally clones one RewardItem per ##...## segment of
 * reward_str. Item descriptions come from Global.mInterClient.mItemDesp2; when one is missing,
 * SetData requests it and starts UpdateReward, which waits a second, refills icons for the cloned
 * children in order and reschedules itself while anything is still missing, up to five runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class RankRewardItem : MonoBehaviour {
    
	public UILabel mRankLab;

	public UILabel mValueLab;

	public Transform mRewardTran;
	/// <summary>
	/// Prefab cloned for each reward segment with at least three fields; clones go under
	/// mRewardTran.
	/// </summary>
	public RewardItem mRewardPref;

	/// <summary>
	/// Counts UpdateReward runs; a run stops requesting missing descriptions once the count reaches
	/// 5.
	/// </summary>
	private int mIndex = 0;

	/// <summary>
	/// Set in Start from Global.mUIReceive; ShowItemTips forwards through its _xmlDataParse.
	/// </summary>
	public UIMsgReceive _uiMsgRec;

    public GameObject mNamePanel;
    public GameObject mRewardPanel;
    public GameObject mValuePanel;

    /// <summary>
    /// SetData writes to indices 0 to 2, so the list needs at least three labels in name mode.
    /// </summary>
    public List<UILabel> mNameList = new List<UILabel>();         

	void Start () 
	{
		_uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
	}
	
	void Update () 
	{
	
	}
                                
	/// <summary>
	/// Parameters arrive as strings: ranks "1"/"1" and "0"/"0" are special, name_str holds
	/// underscore-separated name and level pairs, reward_str holds ##-delimited segments, and value
	/// "0" selects name mode.
	/// </summary>
	public void SetData(string first_rank, string last_rank, string name_str, string reward_str, string value)
	{
		// Ensures a single call starts at most one UpdateReward, however many reward descriptions
		// are missing.
		bool isLoadingImg = false;
        //排名                                
		if(first_rank == "1" && last_rank == "1")
		{
			mRankLab.text = "1";
            // The top rank is enlarged by multiplying the current scale by 1.5 on each axis.
            mRankLab.transform.localScale = new Vector3(mRankLab.transform.localScale.x * 1.5f, mRankLab.transform.localScale.y * 1.5f, mRankLab.transform.localScale.z * 1.5f);
		}
		else if(first_rank == "0" && last_rank == "0")
		{
			// Bounds of "0" and "0" show the open-ended "500+" text.
			mRankLab.text = "500+";
		}
		else
		{
			// Any other pair shows as a range, e.g. "4" and "10" give "4-10".
			mRankLab.text = first_rank + "-" + last_rank;
		}

        Regex pattern = null;        
        // Name mode: the value panel is hidden, the name panel shown, and the reward panel moved
        // to x = 448.
        if(value == "0")
        {
            mRewardPanel.transform.localPosition = new Vector3(448f, mRewardPanel.transform.localPosition.y, mRewardPanel.transform.localPosition.z);

            mValuePanel.SetActive(false);
            mNamePanel.SetActive(true);
            int count = 0;
            string[] str = name_str.Split('_');
            // Entries come in pairs, so "A_12_-1_0_C_150" splits into 6 parts and gives count 3; a
            // trailing unpaired part is dropped by the integer division.
            count = str.Length / 2;
            
            //正则表达式
            pattern = new Regex(@"【(.*?)区】");

            // The pattern matches the first tag enclosed in 【 and 区】 in a name, and that tag is
            // removed from the displayed text.
            Match m =  null;
            // One pair: only the first label is used, centred at y = 0, and the other two are
            // hidden.
            if(count == 1)
            {   
                // A name of "-1" shows the "......" placeholder and its level is ignored.
                if(str[0] == "-1")
                {
                    mNameList[0].text = "......";
                }
                else
                {
                    // Regex.Match never returns null; on no match it returns a failed Match whose
                    // Value is empty, so the IsNullOrEmpty test is what selects the stripping
                    // branch.
                    m = pattern.Match(str[0]);
                    int levelNum = 0;
                    // A level that does not parse leaves levelNum at 0, so the raw level text is
                    // still appended below.
                    int.TryParse(str[1], out levelNum);
                    if(m != null && !string.IsNullOrEmpty(m.Value))
                    {
                        // Levels above 100 show the name alone; 100 or below append the level in
                        // NGUI colour markup.
                        if(levelNum > 100)
                        {
                            mNameList[0].text = str[0].Replace(m.Value, string.Empty);
                        }
                        else
                        {
                            // Example: name "Tom" with level "45" becomes "Tom[f7be00](lv.45)[-]";
                            // with level "120" it stays "Tom".
                            mNameList[0].text = str[0].Replace(m.Value, string.Empty) + "[f7be00](lv." + str[1] + ")[-]";
                        }
                    }
                    else
                    {
                        if(levelNum > 100)
                        {
                            mNameList[0].text = str[0];
                        }
                        else
                        {
                            mNameList[0].text = str[0] + "[f7be00](lv." + str[1] + ")[-]";
                        }
                    }
                }
                
                mNameList[0].transform.localPosition = new Vector3(0f, 0f, -2f);

                mNameList[1].gameObject.SetActive(false);
                mNameList[2].gameObject.SetActive(false);
            }
            else if(count == 2)
            {
                if(str[0] == "-1")
                {
                    mNameList[0].text = "......";
                }
                else
                {
                    m = pattern.Match(str[0]);
                    int levelNum = 0;
                    int.TryParse(str[1], out levelNum);
                    if(m != null && !string.IsNullOrEmpty(m.Value))
                    {
                        if(levelNum > 100)
                        {
                            mNameList[0].text = str[0].Replace(m.Value, string.Empty);
                        }
                        else
                        {
                            mNameList[0].text = str[0].Replace(m.Value, string.Empty) + "[f7be00](lv." + str[1] + ")[-]";
                        }
                    }
                    else
                    {
                        if(levelNum > 100)
                        {
                            mNameList[0].text = str[0];
                        }
                        else
                        {
                            mNameList[0].text = str[0] + "[f7be00](lv." + str[1] + ")[-]";
                        }
                    }
                }                
                // Two pairs: the labels sit 15 units above and below centre; the second pair is
                // read from str[2] and str[3] with the same rules.
                mNameList[0].transform.localPosition = new Vector3(0f, 15f, -2f);

                if(str[2] == "-1")
                {
                    mNameList[1].text = "......";
                }
                else
                {
                    m = pattern.Match(str[2]);
                    int levelNum = 0;
                    int.TryParse(str[3], out levelNum);
                    if(m != null && !string.IsNullOrEmpty(m.Value))
                    {
                        if(levelNum > 100)
                        {
                            mNameList[1].text = str[2].Replace(m.Value, string.Empty);
                        }
                        else
                        {
                            mNameList[1].text = str[2].Replace(m.Value, string.Empty) + "[f7be00](lv." + str[3] + ")[-]";
                        }
                    }
                    else
                    {
                        if(levelNum > 100)
                        {
                            mNameList[1].text = str[2];
                        }
                        else
                        {
                            mNameList[1].text = str[2] + "[f7be00](lv." + str[3] + ")[-]";
                        }
                    }
                }                
                mNameList[1].transform.localPosition = new Vector3(0f, -15f, -2f);
            }
            else if(count == 3)
            {
                if(str[0] == "-1")
                {
                    mNameList[0].text = "......";
                }
                else
                {
                    m = pattern.Match(str[0]);
                    int levelNum = 0;
                    int.TryParse(str[1], out levelNum);
                    if(m != null && !string.IsNullOrEmpty(m.Value))
                    {
                        if(levelNum > 100)
                        {
                            mNameList[0].text = str[0].Replace(m.Value, string.Empty);
                        }
                        else
                        {
                            mNameList[0].text = str[0].Replace(m.Value, string.Empty) + "[f7be00](lv." + str[1] + ")[-]";
                        }
                    }
                    else
                    {
                        if(levelNum > 100)
                        {
                            mNameList[0].text = str[0];
                        }
                        else
                        {
                            mNameList[0].text = str[0] + "[f7be00](lv." + str[1] + ")[-]";
                        }
                    }
                }                
                // Three pairs: labels are spaced 30 units apart at y = 30, 0 and -30, with the
                // third pair read from str[4] and str[5].
                mNameList[0].transform.localPosition = new Vector3(0f, 30f, -2f);

                if(str[2] == "-1")
                {
                    mNameList[1].text = "......";
                }
                else
                {
                    m = pattern.Match(str[2]);
                    int levelNum = 0;
                    int.TryParse(str[3], out levelNum);
                    if(m != null && !string.IsNullOrEmpty(m.Value))
                    {
                        if(levelNum > 100)
                        {
                            mNameList[1].text = str[2].Replace(m.Value, string.Empty);
                        }
                        else
                        {
                            mNameList[1].text = str[2].Replace(m.Value, string.Empty) + "[f7be00](lv." + str[3] + ")[-]";
                        }
                    }
                    else
                    {
                        if(levelNum > 100)
                        {
                            mNameList[1].text = str[2];
                        }
                        else
                        {
                            mNameList[1].text = str[2] + "[f7be00](lv." + str[3] + ")[-]";
                        }
                    }
                }                
                mNameList[1].transform.localPosition = new Vector3(0f, 0f, -2f);


                if(str[4] == "-1")
                {
                    mNameList[2].text = "......";
                }
                else
                {
                    m = pattern.Match(str[4]);
                    int levelNum = 0;
                    int.TryParse(str[5], out levelNum);
                    if(m != null && !string.IsNullOrEmpty(m.Value))
                    {
                        if(levelNum > 100)
                        {
                            mNameList[2].text = str[4].Replace(m.Value, string.Empty);
                        }
                        else
                        {
                            mNameList[2].text = str[4].Replace(m.Value, string.Empty) + "[f7be00](lv." + str[5] + ")[-]";
                        }
                    }
                    else
                    {
                        if(levelNum > 100)
                        {
                            mNameList[2].text = str[4];
                        }
                        else
                        {
                            mNameList[2].text = str[4] + "[f7be00](lv." + str[5] + ")[-]";
                        }
                    }
                }                
                mNameList[2].transform.localPosition = new Vector3(0f, -30f, -2f);
            }
            else
            {
                // Four or more pairs fill the three slots with the first two entries and a
                // "......" line, using the three-pair positions.
                if(str[0] == "-1")
                {
                    mNameList[0].text = "......";
                }
                else
                {
                    m = pattern.Match(str[0]);
                    int levelNum = 0;
                    int.TryParse(str[1], out levelNum);
                    if(m != null && !string.IsNullOrEmpty(m.Value))
                    {
                        if(levelNum > 100)
                        {
                            mNameList[0].text = str[0].Replace(m.Value, string.Empty);
                        }
                        else
                        {
                            mNameList[0].text = str[0].Replace(m.Value, string.Empty) + "[f7be00](lv." + str[1] + ")[-]";
                        }
                    }
                    else
                    {
                        if(levelNum > 100)
                        {
                            mNameList[0].text = str[0];
                        }
                        else
                        {
                            mNameList[0].text = str[0] + "[f7be00](lv." + str[1] + ")[-]";
                        }
                    }
                }                
                mNameList[0].transform.localPosition = new Vector3(0f, 30f, -2f);

                if(str[2] == "-1")
                {
                    mNameList[1].text = "......";
                }
                else
                {
                    m = pattern.Match(str[2]);
                    int levelNum = 0;
                    int.TryParse(str[3], out levelNum);
                    if(m != null && !string.IsNullOrEmpty(m.Value))
                    {
                        if(levelNum > 100)
                        {
                            mNameList[1].text = str[2].Replace(m.Value, string.Empty);
                        }
                        else
                        {
                            mNameList[1].text = str[2].Replace(m.Value, string.Empty) + "[f7be00](lv." + str[3] + ")[-]";
                        }
                    }
                    else
                    {
                        if(levelNum > 100)
                        {
                            mNameList[1].text = str[2];
                        }
                        else
                        {
                            mNameList[1].text = str[2] + "[f7be00](lv." + str[3] + ")[-]";
                        }
                    }
                }                
                mNameList[1].transform.localPosition = new Vector3(0f, 0f, -2f);
                // The third line always shows "......" here, whatever the later pairs contain.
                mNameList[2].text = "......";
                mNameList[2].transform.localPosition = new Vector3(0f, -30f, -2f);         
            }
        }
        else
        {
            // Value mode: names are hidden, the reward panel moves left to x = 250 and the value
            // panel, placed at x = 600, shows value as given.
            mRewardPanel.transform.localPosition = new Vector3(250f, mRewardPanel.transform.localPosition.y, mRewardPanel.transform.localPosition.z);

            mNamePanel.SetActive(false);
            mValuePanel.transform.localPosition = new Vector3(600f, mValuePanel.transform.localPosition.y, mValuePanel.transform.localPosition.z);
            mValuePanel.SetActive(true);            
            mValueLab.text = value;            
        }

        //奖励
        if(!string.IsNullOrEmpty(reward_str))
		{
            pattern = null;            
            // The lazy ##(.*?)## pattern takes each segment separately: "##a_1_b##x##c_2_d##"
            // yields "##a_1_b##" and "##c_2_d##".
            pattern = new Regex(@"##(.*?)##");            
            MatchCollection mc = pattern.Matches(reward_str);
            if(mc.Count > 0)
            {
                for(int i=0;i<mc.Count;i++)
                {                    
                    // Only the first 12 matches are turned into items, i = 0 to 11, although the
                    // layout below still branches on the full match count.
                    if(i > 11)
                        break;
                    
                    string str = mc[i].Value.Replace("##", string.Empty);
                    string[] mtData = str.Split('_');
                    // Each segment must split on '_' into at least three parts: part 1 is parsed
                    // as the item type id and parts 0 and 2 are passed to RewardItem.SetData.
                    if(mtData.Length > 2)
                    {
                        // Clones are added under mRewardTran in match order, which UpdateReward
                        // relies on when it pairs children with matches.
                        RewardItem item = Instantiate(mRewardPref) as RewardItem;
                        item.transform.parent = mRewardTran;

                        // Routes the item's button message to this object; ShowItemTips expects
                        // such an item as its sender.
                        UIButtonMessage btnMessage = item.GetComponent<UIButtonMessage>();
                        if(btnMessage != null)
                            btnMessage.target = this.gameObject;

                        //最多12个物品
                        if(mc.Count <= 3)
                        {
                            // Up to three matches: full size in one row at x = 0, 110, 220.
                            item.transform.localPosition = new Vector3(110 * i ,0f ,-2f);
                            item.transform.localScale = Vector3.one;
                        }
                        else if(mc.Count == 4)
                        {
                            // Exactly four: the row shifts left by one slot, giving x = -110, 0,
                            // 110, 220.
                            item.transform.localPosition = new Vector3(110 * i - 110, 0f, -2f);
                            item.transform.localScale = Vector3.one;
                        }
                        else if(mc.Count <= 7)
                        {
                            // Five to seven: half size, 55 apart from x = -105 (i = 0) to x = 225
                            // (i = 6), 25 units lower.
                            item.transform.localPosition = new Vector3(55 * i - 105 ,-25f ,-2f);
                            item.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        }
                        else
                        {
                            // Eight or more: half size in rows of six, e.g. i = 7 gives row 1,
                            // column 1, at (55, -55).
                            int row = i / 6;
                            int pos = i % 6;
                            item.transform.localPosition = new Vector3(55 * pos ,-55 * row ,-2f);
                            item.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        }
                        
                        int typeId = 0;
                        // A non-numeric type id becomes 0 and is looked up like any other.
                        int.TryParse(mtData[1], out typeId);
		
                        //发送请求获取物品信息
                        if(Global.mInterClient.mItemDesp2.ContainsKey(typeId))
                        {                
                            // With the description cached, the icon path is built straight away
                            // and the item is filled now.
                            int iconId = Global.mInterClient.mItemDesp2[typeId].mIconID;
                            string url = "data/i/" + ToolsID2String.tran(iconId) + ".png";                                                      
                            item.SetData(url, string.Empty, mtData[0], mtData[2], 0);                                                       
                        }
                        else
                        {                
                            // Without it, the description is requested and the item keeps its
                            // prefab state until a later UpdateReward run finds it cached.
                            Global.mInterClient.GetItemDesp(typeId, mtData[0]);

                            if(!isLoadingImg)
                            {                        
                                // StopCoroutine by name only stops coroutines started by name, so
                                // both calls use the string form; stopping first cancels a retry
                                // left over from an earlier SetData.
                                StopCoroutine("UpdateReward");
                                StartCoroutine("UpdateReward", reward_str);
                                isLoadingImg = true;
                            }
                        }                        

                    }
                }
            }
        }
    }
	
    /// <summary>
    /// Retries icon setup: re-parses reward_str and pairs the i-th child of mRewardTran with the
    /// i-th match, so it depends on SetData having created the children in match order.
    /// </summary>
    IEnumerator UpdateReward(string reward_str)
    {
        // Each run waits one second before checking mItemDesp2 again.
        yield return new WaitForSeconds(1f);

        // Counting before the check means runs 1 to 4 can reschedule and the fifth cannot, giving
        // about five seconds of retries.
        mIndex++;          
        if(!string.IsNullOrEmpty(reward_str))
        {
            Regex pattern = new Regex(@"##(.*?)##");            
            MatchCollection mc = pattern.Matches(reward_str);
            if(mc.Count > 0)
            {
                int index = 0;
                // Iterating a Transform visits its direct children in sibling order.
                foreach(Transform tr in mRewardTran)
                {                    
                    RewardItem item = tr.GetComponent<RewardItem>();
                    if(item != null)                
                    {
                        string str = mc[index].Value.Replace("##", string.Empty);
                        string[] mtData = str.Split('_');
                        if(mtData.Length > 2)
                        {                            
                            int typeId = 0;
                            int.TryParse(mtData[1], out typeId);
                            if(Global.mInterClient.mItemDesp2.ContainsKey(typeId))
                            {                
                                int iconId = Global.mInterClient.mItemDesp2[typeId].mIconID;
                                string url = "data/i/" + ToolsID2String.tran(iconId) + ".png";                                                      
                                item.SetData(url, string.Empty, mtData[0], mtData[2], 0);                                                       
                            }
                            else
                            {
                                //超时超出5秒 
                                if(mIndex < 5)
                                {
                                    // Each still-missing description is requested again on every
                                    // run below the limit.
                                    Global.mInterClient.GetItemDesp(typeId, mtData[0]);
                                
                                    // Stopping before restarting keeps a single pending run even
                                    // when several items are still missing in one pass.
                                    StopCoroutine("UpdateReward");
                                    StartCoroutine("UpdateReward", reward_str);
                                }
                            }                        
                        }                        
                    }                                        
                    // Index advances for every child, including ones without a RewardItem, keeping
                    // it in step with the sibling position.
                    index++;
                }
            }
        }         
    }
    
    /// <summary>
    /// Shows tips for the clicked reward item by passing its mName to the XmlDataParse held by
    /// _uiMsgRec; a null sender is ignored.
    /// </summary>
    public void ShowItemTips(GameObject sender)
    {
        if(sender != null)
        {
            RewardItem item = sender.GetComponent<RewardItem>();

            _uiMsgRec._xmlDataParse.ShowItemTips(item.mName);
        }
    }
}
