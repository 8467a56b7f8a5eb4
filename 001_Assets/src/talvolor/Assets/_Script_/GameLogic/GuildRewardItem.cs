/*
 * Fills one row of a ranking-reward list and handles its claim button. SetData picks one of three
 * layouts from the state code (guild rank, level record or power record) and sets the button
 * sprite. It also turns a reward string of ##...## tokens into up to twelve RewardItem copies
 * under mRewardTran. When an item's description is not yet in Global.mInterClient.mItemDesp2, the
 * description is requested from the client, and UpdateReward runs on a 0.5 s Invoke to fill the
 * item in, retrying a limited number of times. The claim code checks the button sprite name to
 * decide whether a claim may be sent.
 */
using System;
using UnityEngine;
using TableTool;
using System.Text.RegularExpressions;

public class GuildRewardItem:MonoBehaviour
{
    public UISprite mNOSp;
    public UILabel mGuildNameLab;
    public UISprite mButtonSP;
    public GameObject mButtonTexture;
    /// <summary>
    /// 0 shows lingqu_a, 1 shows lingqu_b and 2 shows yilingqu; only the lingqu_a sprite lets
    /// Lingqu send a claim.
    /// </summary>
    public int mBtnState = 0;//领取状态按钮
    /// <summary>
    /// Row kind set by SetData: 0 is guild rank, 1, 3 and 4 are level records, and 2 is a power
    /// record. Lingqu also uses this value to pick the talk key.
    /// </summary>
    public int mState = 0;
    public RewardItem mRewardItem;
    /// <summary>
    /// Counts UpdateReward runs. It is only ever increased, so it bounds the retries.
    /// </summary>
    private int mIndex = 0;
    public Transform mRewardTran;
    /// <summary>
    /// Kept so UpdateReward can parse the same reward tokens again later.
    /// </summary>
    private string mRewardStr = string.Empty;
    public string mLingquMsg = string.Empty;
    public UIMsgReceive _uiMsgRec;


    public GameObject mGuildGo;
    public GameObject mLevelGo;
    public GameObject mPowerGo;
    public UILabel mLevelLab;
    public UILabel mPowerLab;
    public UILabel mGuildPower;//榜功战力  

    private void Start()
    {
        // Rows start with the claim sprite visible and the claimed texture hidden; LingquSuccess
        // swaps them.
        mButtonTexture.gameObject.SetActive(false);
        mButtonSP.gameObject.SetActive(true);
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>(); 
    }

    private void Update()
    {
    }

    public void SetData(int state,string level_power,int rank,string guild_name, string reward_str, int btn_state,string lingqu_msg)
    {
        this.mState = state;    
        this.mRewardStr = reward_str;
        bool isUpdateCheck = false;

        // Each call first hides the guild power label and puts the guild block at y = 0. The guild
        // case then raises the block to y = 10 and shows the label again.
        mGuildPower.gameObject.SetActive(false);
        mGuildGo.transform.localPosition = new Vector3(mGuildGo.transform.localPosition.x,0,mGuildGo.transform.localPosition.z);

        if (state == 0)//行会
        {
            mLevelGo.SetActive(false);
            mPowerGo.SetActive(false);
            mGuildGo.SetActive(true);
            mGuildGo.transform.localPosition = new Vector3(mGuildGo.transform.localPosition.x, 10, mGuildGo.transform.localPosition.z);

            // Only ranks 1 to 5 have sprites; any other rank keeps the sprite name the row already
            // had.
            switch (rank)
            {
                case 1:
                    mNOSp.spriteName = "no1";
                    break;
                case 2:
                    mNOSp.spriteName = "no2";
                    break;
                case 3:
                    mNOSp.spriteName = "no3";
                    break;
                case 4:
                    mNOSp.spriteName = "no4";
                    break;
                case 5:
                    mNOSp.spriteName = "no5";
                    break;
            }
            mNOSp.MakePixelPerfect();

            // "#" marks an empty rank slot, which is shown as placeholder text using NGUI colour
            // markup.
            if (guild_name == "#")
            {
                mGuildNameLab.text = "[ff0000]虚位以待[-]";
            }
            else
            {
                string tmp = guild_name;
                // Removes a 【...区】 tag from the name. For "【12区】Alpha" the match is "【12区】" and
                // the label shows "Alpha"; Replace removes every copy of that exact text.
                Regex reg = new Regex(@"【(.*?)区】");
                Match match = reg.Match(tmp);
                if (match != null && !string.IsNullOrEmpty(match.Value))
                {
                    tmp = tmp.Replace(match.Value, string.Empty);
                }
                mGuildNameLab.text = tmp;
            }

            mGuildPower.text = "战力:" + level_power;
            mGuildPower.gameObject.SetActive(true);
        }
        else if (state == 1  || state == 3  || state == 4)//等级记录
        {
            mGuildGo.SetActive(false);
            mPowerGo.SetActive(false);
            mLevelGo.SetActive(true);
            mLevelLab.text = level_power;
        }
        else if (state == 2)//战力记录
        {
            mGuildGo.SetActive(false);
            mLevelGo.SetActive(false);
            mPowerGo.SetActive(true);
            mPowerLab.text = level_power;
        }

        this.mBtnState = btn_state;
        this.mLingquMsg = lingqu_msg;
        switch (btn_state)
        {
            case 0: 
                mButtonSP.spriteName = "lingqu_a";
                break;
            case 1: 
                mButtonSP.spriteName = "lingqu_b";
                break;
            case 2: 
                mButtonSP.spriteName = "yilingqu";
                break;
        }
        mButtonSP.MakePixelPerfect();

        // Each ##...## token is one reward, and its body is split on '_'. Field 1 is parsed as the
        // item id used as the key into mItemDesp2; fields 0 and 2 are passed on to
        // RewardItem.SetData.
        Regex reg1 = new Regex(@"##(.*?)##");
        MatchCollection match1 = reg1.Matches(reward_str);
        if (match1.Count > 0)
        {
            for (int i = 0; i < match1.Count; i++)
            {
                // At most twelve items are created, but the layout below is chosen from the full
                // token count.
                if (i > 11) break;
                string[] tmpstr = match1[i].Value.Replace("##", string.Empty).Split('_');
                if (tmpstr.Length > 0)
                {
                    RewardItem item = (RewardItem)Instantiate(mRewardItem);
                    item.transform.parent = mRewardTran;
                    // Layout by token count: up to 3 tokens sit at full scale, 110 apart from x =
                    // 0. Exactly 4 are shifted left by 80, giving x = -80, 30, 140 and 250. With 5
                    // or 6, items are at half scale, 55 apart on y = -25. With 7 or more, items
                    // are at half scale in rows of six, so i = 7 goes to column 1, row 1 at (55,
                    // -55).
                    if (match1.Count <= 3)
                    {
                        item.transform.localPosition = new Vector3(110 * i, 0, -2);
                        item.transform.localScale = Vector3.one;
                    }
                    else if (match1.Count == 4)
                    {
                        item.transform.localPosition = new Vector3((110 * i) - 80, 0, -2);
                        item.transform.localScale = Vector3.one;
                    }
                    else if (match1.Count <= 6)
                    {
                        item.transform.localPosition = new Vector3(55 * i, -25, -2);
                        item.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    }
                    else
                    {
                        int row = i / 6;
                        int col = i % 6;
                        item.transform.localPosition = new Vector3(55 * col, -55 * row, -2);
                        item.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    }
                    UIButtonMessage message = item.GetComponent<UIButtonMessage>();
                    if (message != null)
                    {
                        // Points the item's UIButtonMessage at this row, so its message is handled
                        // by a method on this GameObject.
                        message.target = gameObject;
                    }
                    int tempInt = 0;
                    // A non-numeric id parses to 0 and is then looked up as key 0.
                    int.TryParse(tmpstr[1].ToString(), out tempInt);
                    if (Global.mInterClient.mItemDesp2.ContainsKey(tempInt))
                    {
                        int t = Global.mInterClient.mItemDesp2[tempInt].mIconID;
                        string tmpstr1 = "data/i/" + ToolsID2String.tran(t) + ".png";
                        item.SetData(tmpstr1, string.Empty, tmpstr[0], tmpstr[2], 0);
                    }
                    else
                    {
                        // Missing descriptions are requested from the client, and only one
                        // UpdateReward is scheduled per SetData call, however many items are
                        // missing. Those items stay unfilled until then.
                        Global.mInterClient.GetItemDesp(tempInt, tmpstr[0]);
                        if (!isUpdateCheck)
                        {
                            Invoke("UpdateReward", 0.5f);
                            isUpdateCheck = true;
                        }
                    }
                }
            }
        }
    }

    private void UpdateReward()
    {
        // Incremented before the empty check, so every run counts toward the retry limit.
        mIndex++;
        if (string.IsNullOrEmpty(mRewardStr))
            return;
        Regex reg1 = new Regex(@"##(.*?)##");
        MatchCollection match1 = reg1.Matches(mRewardStr);
        if (match1.Count > 0)
        {
            int i = 0;
            // Children are paired with tokens by position: the i-th child of mRewardTran gets the
            // i-th token. i advances even for children that have no RewardItem.
            foreach(Transform tran in mRewardTran)
            {
                RewardItem item = tran.GetComponent<RewardItem>();
                if (item != null)
                {                    
                    string tmpstr = match1[i].Value.Replace("##", string.Empty);
                    string[] tmps = tmpstr.Split('_');
                    if (tmps.Length > 2)
                    {
                        int tempInt = 0;
                        int.TryParse(tmps[1].ToString(), out tempInt);
                        if (Global.mInterClient.mItemDesp2.ContainsKey(tempInt))
                        {
                            int t = Global.mInterClient.mItemDesp2[tempInt].mIconID;
                            string tmpstr1 = "data/i/" + ToolsID2String.tran(t) + ".png";
                            item.SetData(tmpstr1, string.Empty, tmps[0], tmps[2], 0);
                        }
                        else
                        {
                            // Retries are scheduled only while mIndex is below 5, so at most five
                            // runs happen. CancelInvoke keeps a single pending run when several
                            // items are still missing in one pass.
                            if (mIndex < 5)
                            {
                                Global.mInterClient.GetItemDesp(tempInt, tmps[0]);
                                CancelInvoke("UpdateReward");
                                Invoke("UpdateReward", 0.5f);
                            }
                        }
                    }
                }
                i++;
            }
        }
    }

    public void ShowItemTips(GameObject sender)
    {
        if (sender != null)
        {
            RewardItem rd = sender.GetComponent<RewardItem>();
            // Uses the clicked item's mName as the key for the tooltip.
            _uiMsgRec._xmlDataParse.ShowItemTips(rd.mName);
        }
    }

    private void Lingqu()
    {
        // The sprite name, not mBtnState, decides whether a claim is sent. After LingquSuccess the
        // sprite reads yilingqu, so further calls do nothing.
        if (mButtonSP.spriteName == "lingqu_a")
        {
            string tt = string.Empty;
            // State 0 claims with "guildchart" and states 1 to 4 with "levelgift"; any other state
            // sends an empty key. The row's mLingquMsg from SetData goes as the third argument.
            switch (mState)
            {
                case 0: tt = "guildchart"; break;
                case 1:
                case 2:
                case 3:
                case 4:
                    tt = "levelgift"; break;
            }
            Global.mInterClient.IconTalk(tt, string.Empty, mLingquMsg);
        }
    }

    /// <summary>
    /// Marks the row as claimed: the sprite name changes so Lingqu stops sending, and the button
    /// sprite is swapped for mButtonTexture.
    /// </summary>
    public void LingquSuccess()
    {
        mButtonSP.spriteName = "yilingqu";
        mButtonSP.MakePixelPerfect();
        mButtonSP.gameObject.SetActive(false);
        mButtonTexture.SetActive(true);
        Vector3 v = this.mButtonTexture.transform.localScale;
        mButtonTexture.transform.localScale = new Vector3(v.x, v.y, v.z);
    }
}
