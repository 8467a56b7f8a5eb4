/*
 * Drives a tabbed activity panel in which each tab click clears the shared content area,
 * highlights its button, shows the JiaZai object and sends a request through
 * Global.mInterClient.IconTalk. The matching Set method then parses the reply string, which is
 * split on ':', '_' and '?'. It builds reward, rank or guild rows, restarts the countdown and
 * turns clicks back on. While mStartTime is set, Update counts mSecondTime down once per real
 * second, and UpdateTime writes it into the label set chosen by mState. Item icons whose
 * descriptions are not cached yet are requested and then filled in by delayed UpdateReward
 * retries, and a separate path requests and applies the red badge counts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class KaifuActivityPanel : MonoBehaviour
{
    /// <summary>
    /// Tab button backgrounds, indexed by the same numbers that mState takes; ChangeButtonState
    /// swaps their sprites.
    /// </summary>
    public List<UISprite> mButtonBgList;
    /// <summary>
    /// Content groups toggled by ShowUI: 0 for up-level rows, 1 for rank rows, 2 for guild rows.
    /// </summary>
    public List<GameObject> mShowUIList;
    /// <summary>
    /// Badge objects, parallel to redLabelList: SetRed uses one index for both lists.
    /// </summary>
    public List<GameObject> redList;
    public List<UILabel> redLabelList;
    /// <summary>
    /// mState also takes 6, 7, 8, 9 and 10 from Click_GuildRank, Click_AllReward, Click_HCZB,
    /// Click_NSBOSS and Click_MountRank, and -1 means no tab yet; UpdateTime, UpdateReward and
    /// LingquSuccess branch on it.
    /// </summary>
    public int mState = -1;  //0:默认升级力，1为战力，2为战力排行，3为等级排行，4为翅膀激活，5为神翼激活
    public Transform mContentTran;
    public Transform mTitleRewardTran;
    public GameObject mTitle;
    public GameObject mQuanfuyouli;
    public List<UISprite> mRankTitleSpList;
    public List<UILabel> mLevelRankTimeLabList;
    public List<UILabel> mLevelRankTitleLabList; 
    public RankRewardItem mRankRewardItem;
    public RewardItem mRewardItemPref;
    /// <summary>
    /// Remaining countdown in whole seconds, read from each reply's first field and lowered once
    /// per second by Update.
    /// </summary>
    private int mSecondTime = 0;
    /// <summary>
    /// Unscaled time gathered toward the next one-second tick.
    /// </summary>
    private float mOneSecond = 0;
    /// <summary>
    /// Gates the countdown in Update; data handlers set it after reading mSecondTime, and tab
    /// clicks clear it.
    /// </summary>
    private bool mStartTime = false;
    /// <summary>
    /// First '_' field of the button part of a rank title reply, sent back by Lingqu.
    /// </summary>
    public string mLingquMsg = string.Empty;
    public UIMsgReceive _uiMsgRec;   
    public List<UILabel> mGuildRankTimeLabList;
    public List<UISprite> mGuildSpList;
    public GuildRewardItem mGuildRewardPref;
    public UIScrollView mContentDragPanel;
    public UIPanel mContentPanel;
    public List<UILabel> mUpLevelTimeLabList;
    public List<UILabel> mUpLevelTipsLabList;
    public List<UISprite> mUpSpList;
    public GameObject mJiGo;
    public UISprite mMyUpSp;
    public List<UILabel> mMyUpLevelLabList;
    public UISprite mUpRewardTitleSp;
    /// <summary>
    /// Retry counter for UpdateReward: reset to 0 whenever one icon resolves, and requests stop
    /// once it reaches 5.
    /// </summary>
    private int mIndex = 0;
    /// <summary>
    /// False while a tab request is outstanding, so tab clicks are ignored until a data handler (or
    /// ChangeButtonState for tab 7) sets it again.
    /// </summary>
    private bool mCanclick = false;
    public UIScrollBar mContentScroll;
    /// <summary>
    /// Scroll target computed by the list parsers and applied later by SetScrollValue.
    /// </summary>
    private float mScrollValue = 0;
    public UISprite mRankNameTitle;
    public UISprite mRankRewardTitle;
    public GameObject mountRankTitle;
    public List<UILabel> mMountTimeLabList;
    public UILabel mountMyLevel;
    public UILabel mountMyLevel2;
    public Transform mountTitleReward;
    public UISprite mountTitleBtn;
    public UILabel mQfylLab;
    public GameObject hczb;
    public GameObject nsboss;

    /// <summary>
    /// Last rank title reward text with "_[" and "]" turned into "##" markers, re-parsed by
    /// UpdateReward to match rows with icons.
    /// </summary>
    private string mRewardStr = string.Empty;

	// Use this for initialization
	void Start () {
        // The panel needs this receiver before any handler runs, because SameClear and the data
        // handlers toggle its JiaZai object.
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        // mCanclick must be true and mState must differ from 0 here, or the guard in Click_UpLevel
        // would return and no first tab would load.
        mCanclick = true;
        mState = -1;
        Click_UpLevel();

        // Badges start hidden until the reply to TalkRedServer reaches SetRedParam.
        InitAllRed();
        TalkRedServer();
	}
	
	// Update is called once per frame
	void Update () {
        // The countdown only runs after a data handler has loaded mSecondTime.
        if (mStartTime)
        {
            if (mOneSecond < 1)
            {
                // Dividing by timeScale turns scaled frame time back into real time, so the
                // countdown keeps pace with the clock when the game is slowed or sped up.
                mOneSecond += Time.deltaTime / Time.timeScale;
            }
            else
            {
                // mOneSecond is now just over 1, so a count of 1 fails this test and drops
                // straight to 0; larger counts drop by one each tick.
                if (mSecondTime > mOneSecond)
                    mSecondTime--;
                else
                    mSecondTime = 0;

                mOneSecond = 0;

                // Refreshes the labels once per tick, not every frame.
                UpdateTime();
            }
                
        }
	}

    /// <summary>
    /// 清空content
    /// </summary>
    private void CleanContent()
    {
        // Object.Destroy takes effect at the end of the frame, so the child list does not change
        // while the loop walks it.
        foreach (Transform transf in mContentTran)
        {
            Object.Destroy(transf.gameObject);
        }

        foreach (Transform transf in mTitleRewardTran)
        {
            Object.Destroy(transf.gameObject);
        }

        foreach (Transform transf in mountTitleReward)
        {
            Object.Destroy(transf.gameObject);
        }

        // Frees the assets that the destroyed reward and row objects held.
        Resources.UnloadUnusedAssets();
        mContentDragPanel.restrictWithinPanel = false;
        // Removing a SpringPanel stops any running spring animation, which would otherwise keep
        // moving mContentTran after the position reset below.
        SpringPanel s_sp = mContentTran.GetComponent<SpringPanel>();
        if (s_sp != null)
        {
            Destroy(s_sp);
        }
        mContentDragPanel.restrictWithinPanel = true;
        // Puts the content and its clip region back at the same start for every tab, so a new list
        // is not shown at the old scroll offset.
        mContentTran.transform.localPosition = new Vector3(-246f, -54f, 0f);
        mContentPanel.clipOffset = Vector2.zero;
        mContentPanel.clipRange = new Vector4(373f, -101f, 800f, 319f);
        // These optional groups start hidden for every tab; ChangeButtonState and
        // SetMountRankTitle show the one a tab needs.
        nsboss.SetActive(false);
        hczb.SetActive(false);
        mountRankTitle.SetActive(false);
    }

    //重复的
    private void SameClear()
    {
        // Blocks further tab clicks until the reply handler sets mCanclick back to true.
        mCanclick = false;
        CleanContent();
        mTitle.SetActive(false);
        mQuanfuyouli.SetActive(false);
        // JiaZai stays visible until a list handler (SetLevelRankPlayer, SetMountRankPlayer,
        // SetGuildRankData or SetUpLevelData) hides it.
        _uiMsgRec.JiaZai.SetActive(true);
        mStartTime = false;
    }

    /// <summary>
    /// 点击升级力奖励
    /// </summary>
    public void Click_UpLevel()
    {
        // Ignores a click on the tab already open or while an earlier request is still waiting;
        // the other data tabs follow the same pattern.
        if (mState == 0 || !mCanclick)
            return;
        SameClear();
        mState = 0;

        ChangeButtonState(0);
        //拿升级力数据                
        Global.mInterClient.IconTalk("levelgift", string.Empty, "Open");
    }

    /// <summary>
    /// 点击升级力活动
    /// </summary>
    public void Click_UpPower()
    {
        if (mState == 1 || !mCanclick)
            return;
        SameClear();
        mState = 1;

        ChangeButtonState(1);
        //拿战力数据
        Global.mInterClient.IconTalk("levelgift", string.Empty, "OpenCE");
    }

    /// <summary>
    /// 点击战力排行
    /// </summary>
    public void Click_PowerRank()
    {
        if (mState == 2 || !mCanclick)
            return;
        SameClear();
        mState = 2;

        ChangeButtonState(2);
        //拿战力排行
        Global.mInterClient.IconTalk("levelchart", string.Empty, "OpenCE");
    }

    /// <summary>
    /// 点击等级排行
    /// </summary>
    public void Click_LevelRank()
    {
        if (mState == 3 || !mCanclick)
            return;
        SameClear();
        mState = 3;

        ChangeButtonState(3);
        //拿等级排行
        Global.mInterClient.IconTalk("levelchart", string.Empty, "Open");
    }

    /// <summary>
    /// 点击翅膀激活
    /// </summary>
    public void Click_WingRank()
    {
        if (mState == 4 || !mCanclick)
            return;
        SameClear();
        mState = 4;

        ChangeButtonState(4);
        Global.mInterClient.IconTalk("levelgift", string.Empty, "OpenWings");
    }

    /// <summary>
    /// 点击神翼激活
    /// </summary>
    public void Click_SpriteRank()
    {
        if (mState == 5 || !mCanclick)
            return;
        SameClear();
        mState = 5;

        ChangeButtonState(5);
        Global.mInterClient.IconTalk("levelgift", string.Empty, "OpenYs");
    }

    /// <summary>
    /// 点击仙盟冲榜
    /// </summary>
    public void Click_GuildRank()
    {
        if (mState == 6 || !mCanclick)
            return;
        SameClear();
        mState = 6;

        ChangeButtonState(6);
        //拿仙盟排行
        Global.mInterClient.IconTalk("guildchart", string.Empty, "Open");
    }

    /// <summary>
    /// 全民有礼
    /// </summary>
    public void Click_AllReward()
    {
        // Unlike the data tabs, this one does not check mCanclick, does not show JiaZai and leaves
        // mQuanfuyouli for ChangeButtonState to show.
        if (mState == 7)
            return;

        mCanclick = false;

        CleanContent();
        mTitle.SetActive(false);
        mState = 7;
        mStartTime = false;

        ChangeButtonState(7);

		//拿全民有理数据
		Global.mInterClient.IconTalk("levelgift", string.Empty, "OpenHours");
    }

    /// <summary>
    /// 幻界战令
    /// </summary>
    public void Click_HCZB()
    {
        // Shows the hczb group through ChangeButtonState and sends no request; mCanclick is
        // neither checked nor changed here.
        if (mState == 8)
            return;
        CleanContent();
        mTitle.SetActive(false);
        mState = 8;
        mStartTime = false;
        ChangeButtonState(8);
    }

    /// <summary>
    /// 女神BOSS
    /// </summary>
    public void Click_NSBOSS()
    {
        // Shows the nsboss group through ChangeButtonState and sends no request, so mCanclick
        // keeps its current value.
        if (mState == 9)
            return;
        CleanContent();
        mTitle.SetActive(false);
        mState = 9;
        mStartTime = false;
        ChangeButtonState(9);
    }

    /// <summary>
    /// Opens the mount ranking tab, whose replies go to SetMountRankTitle and SetMountRankPlayer;
    /// UpdateTime sends its countdown to mMountTimeLabList.
    /// </summary>
    public void Click_MountRank()
    {
        if (mState == 10 || !mCanclick)
            return;
        SameClear();
        mState = 10;

        ChangeButtonState(10);
        Global.mInterClient.IconTalk("levelchart", string.Empty, "OpenMount");
    }

    /// <summary>
    /// 切换二级按钮状态
    /// </summary>
    /// <param name="index"></param>
    private void ChangeButtonState(int index)
    {
        // Tabs 8 and 9 show their own groups, which CleanContent hid just before.
        if (index == 8)
        {
            hczb.SetActive(true);
        }
        else if (index == 9)
        {
            nsboss.SetActive(true);
        }
        // Tab 7 needs no reply to finish, so clicks are turned back on at once.
        if (index == 7)
        {
            mTitle.SetActive(false);
            mQuanfuyouli.SetActive(true);
            mCanclick = true;
        }
        for (int i = 0; i < mButtonBgList.Count; i++)
        {
            // Null entries are skipped, so a tab index can have no background sprite.
            if (mButtonBgList[i] != null)
            {
                if (i == index)
                {
                    mButtonBgList[i].spriteName = "kaianniu_b";
                }
                else
                {
                    mButtonBgList[i].spriteName = "kaianniu_a";
                }
            }
        }
    }

    /// <summary>
    /// UI切换
    /// </summary>
    /// <param name="index"></param>
    private void ShowUI(int index)
    {
        // Exactly one group is left active; an index outside the list hides all of them.
        for (int i = 0; i < mShowUIList.Count; i++)
        {
            if (i == index)
            {
                mShowUIList[i].SetActive(true);
            }
            else
            {
                mShowUIList[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 设置等级排行的头部信息
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="state">0为等级，1位战力</param>
    public void SetLevelRankTitle(string msg, int state)
    {
        // state 0 sets the level ranking header and any other value sets the power ranking header.
        mQuanfuyouli.SetActive(false);
        if (state == 0)
        {
            mRankTitleSpList[0].spriteName = "kaifuqitiandj";
            mRankTitleSpList[1].spriteName = "wodedengjipm";

			mRankNameTitle.transform.localPosition = new Vector3(215f,mRankNameTitle.transform.localPosition.y,mRankNameTitle.transform.localPosition.z);
            mRankNameTitle.spriteName = "huojiangzhi";
            mRankNameTitle.MakePixelPerfect();
            // The reward header takes mRankNameTitle's y and z, so both headers sit on one row and
            // differ only in x.
            mRankRewardTitle.transform.localPosition = new Vector3(555f,mRankNameTitle.transform.localPosition.y,mRankNameTitle.transform.localPosition.z);
            mRankRewardTitle.spriteName = "jiangli";
            mRankRewardTitle.MakePixelPerfect();
        }
        else
        {
            mRankTitleSpList[0].spriteName = "zhanlipaihang";
            mRankTitleSpList[1].spriteName = "wodezhanlipm";

			mRankNameTitle.transform.localPosition = new Vector3(284f,mRankNameTitle.transform.localPosition.y,mRankNameTitle.transform.localPosition.z);
            mRankNameTitle.spriteName = "jiangli";
            mRankNameTitle.MakePixelPerfect();
            mRankRewardTitle.transform.localPosition = new Vector3(608f, mRankNameTitle.transform.localPosition.y, mRankNameTitle.transform.localPosition.z);
            mRankRewardTitle.spriteName = "zongjiazhi";
            mRankRewardTitle.MakePixelPerfect();
        }
        bool IsFind = false;
        // Expected form is "seconds_rank_low_high_..._[reward]...:buttonCode_flag?...", and a
        // reply without a ':' only updates the time and rank labels in the else branch.
        string[] T_s = msg.Split(':');
        if (T_s.Length > 1)
        {
            // Turning "_[" and "]" into "##" lets the lazy regex pull out each reward:
            // "_[a_1_2]_[b_3_4]" becomes "##a_1_2####b_3_4##", which matches "##a_1_2##" and then
            // "##b_3_4##".
            string s = T_s[0].Replace("_[", "##");
            s = s.Replace("]", "##");
            mRewardStr = s;
            Regex regex = new Regex("##(.*?)##");
            MatchCollection matches = regex.Matches(s);
            if (matches.Count > 0)
            {
                for (int i = 0; i < matches.Count; i++)
                {
                    // At most 16 reward icons are built (i from 0 to 15).
                    if (i > 15)
                        break;
                    string tmp = matches[i].Value.Replace("##", string.Empty);
                    string[] temp = tmp.Split('_');
                    // A reward token needs three '_' fields: [0] is passed to SetData and
                    // GetItemDesp, [1] is the item id and [2] is the third SetData string.
                    if (temp.Length > 2)
                    {
                        RewardItem reward = Instantiate(mRewardItemPref) as RewardItem;
                        reward.transform.parent = mTitleRewardTran;
                        UIButtonMessage ub = reward.GetComponent<UIButtonMessage>();
                        if (ub != null)
                        {
                            ub.target = this.gameObject;
                        }
                        // Up to 4 rewards sit at full size 110 apart; 5 to 8 sit in a half-size
                        // row 55 apart; more fill half-size rows of 8, so the 10th (i = 9) lands
                        // at (55, -55).
                        if (matches.Count <= 4)
                        {
                            reward.transform.localPosition = new Vector3(110 * i, 0, -2);
                            reward.transform.localScale = Vector3.one;
                        }
                        else if (matches.Count <= 8)
                        {
                            reward.transform.localPosition = new Vector3(55 * i, -25, -2);
                            reward.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        }
                        else
                        {
                            int m = i / 8;
                            int n = i % 8;
                            reward.transform.localPosition = new Vector3(55 * n, -55 * m, -2);
                            reward.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        }
                        int itemId = 0;
                        int.TryParse(temp[1], out itemId);
                        // The icon path needs a cached item description; otherwise the description
                        // is requested and UpdateReward fills the icon in later.
                        if (Global.mInterClient.mItemDesp2.ContainsKey(itemId))
                        {
                            int iconId = Global.mInterClient.mItemDesp2[itemId].mIconID;
                            string path = "data/i/" + ToolsID2String.tran(iconId) + ".png";
                            reward.SetData(path, string.Empty, temp[0], temp[2], 0);
                        }
                        else
                        {
                            Global.mInterClient.GetItemDesp(itemId, temp[0]);
                            // IsFind allows only one delayed UpdateReward per parse, and
                            // CancelInvoke drops any retry still pending from an earlier reply.
                            if (!IsFind)
                            {
                                CancelInvoke("UpdateReward");
                                Invoke("UpdateReward", 0.5f);
                                IsFind = true;
                            }
                        }
                        s = s.Replace(matches[i].Value, string.Empty);
                    }
                }
            }
            //时间
            string[] mytime_s = T_s[0].Split('_');
            if (mytime_s.Length > 4)
            {
                int.TryParse(mytime_s[0], out mSecondTime);
                UpdateTime();
                mStartTime = true;
                int nextLevel = 0;
                int.TryParse(mytime_s[1], out nextLevel);
                // Rank 0 or a value that fails to parse shows "500+" in both labels.
                if (nextLevel == 0)
                {
                    mLevelRankTitleLabList[0].text = "500+";
                    mLevelRankTitleLabList[1].text = "500+";
                }
                else
                {
                    mLevelRankTitleLabList[0].text = mytime_s[1];
                    // Equal low and high values show one number, so "5_8" gives "5-8" and "6_6"
                    // gives "6".
                    if (mytime_s[2] == mytime_s[3])
                    {
                        mLevelRankTitleLabList[1].text = mytime_s[2];
                    }
                    else
                    {
                        mLevelRankTitleLabList[1].text = mytime_s[2] + "-" + mytime_s[3];
                    }
                }
            }
            else if (mytime_s.Length > 0)
            {
                //没有等级
                int.TryParse(mytime_s[0], out mSecondTime);
                UpdateTime();
                mStartTime = true;
                mLevelRankTitleLabList[0].text = "?";
                mLevelRankTitleLabList[1].text = "?";
                mRankTitleSpList[2].spriteName = "lingqu_b";
                mRankTitleSpList[2].MakePixelPerfect();
            }
            //按钮状态
            mytime_s = T_s[1].Split('?');
            if (mytime_s.Length > 0)
            {
                string[] bt_s = mytime_s[0].Split('_');
                if (bt_s.Length > 1)
                {
                    mLingquMsg = bt_s[0];
                    // "E" shows lingqu_a; "O" shows yijieshu once the countdown has reached 0 and
                    // yilingqu before that. Other flags keep the earlier sprite but still save
                    // mLingquMsg.
                    if (bt_s[1] == "E")
                    {
                        mRankTitleSpList[2].spriteName = "lingqu_a";
                    }
                    else if (bt_s[1] == "O")
                    {
                        if (mSecondTime <= 0)
                        {
                            mRankTitleSpList[2].spriteName = "yijieshu";
                        }
                        else
                        {
                            mRankTitleSpList[2].spriteName = "yilingqu";
                        }
                    }
                    mRankTitleSpList[2].MakePixelPerfect();
                }
            }
        }
        else
        {
            // Without a ':' there are no rewards or button state, only time and rank.
            string[] mytime_s = T_s[0].Split('_');
            if (mytime_s.Length > 4)
            {
                int.TryParse(mytime_s[0], out mSecondTime);
                UpdateTime();
                mStartTime = true;
                int nextLevel = 0;
                int.TryParse(mytime_s[1], out nextLevel);
                if (nextLevel == 0)
                {
                    mLevelRankTitleLabList[0].text = "500+";
                    mLevelRankTitleLabList[1].text = "500+";
                }
                else
                {
                    mLevelRankTitleLabList[0].text = mytime_s[1];
                    if (mytime_s[2] == mytime_s[3])
                    {
                        mLevelRankTitleLabList[1].text = mytime_s[2];
                    }
                    else
                    {
                        mLevelRankTitleLabList[1].text = mytime_s[2] + "-" + mytime_s[3];
                    }
                }
            }
            else if (mytime_s.Length > 0)
            {
                //没有等级
                int.TryParse(mytime_s[0], out mSecondTime);
                UpdateTime();
                mStartTime = true;
                mLevelRankTitleLabList[0].text = "?";
                mLevelRankTitleLabList[1].text = "?";
                mRankTitleSpList[2].spriteName = "lingqu_b";
                mRankTitleSpList[2].MakePixelPerfect();
            }
        }

        // mTitle, hidden by the tab click, is shown again once the header is filled.
        mTitle.SetActive(true);
    }

    /// <summary>
    /// 更新奖励信息
    /// </summary>
    private void UpdateReward()
    {
        // Each call counts as one retry until some icon resolves and resets the counter.
        mIndex++;
        if (!string.IsNullOrEmpty(mRewardStr))
        {
            Regex regex = new Regex("##(.*?)##");
            MatchCollection matches = regex.Matches(mRewardStr);
            if (matches.Count > 0)
            {
                int index = 0;
                // The mount tab keeps its reward icons under mountTitleReward, so the container
                // follows mState; the nth child is matched with the nth token in mRewardStr.
                foreach (Transform transf in (mState == 10 ? mountTitleReward : mTitleRewardTran))
                {
                    RewardItem ri = transf.GetComponent<RewardItem>();
                    if (ri != null)
                    {
                        // Tokens were built in the same order as the children by the title
                        // parsers, so index pairs each child with its reward data.
                        string tmp = matches[index].Value.Replace("##", string.Empty);
                        string[] temp = tmp.Split('_');
                        if (temp.Length > 2)
                        {
                            int itemId = 0;
                            int.TryParse(temp[1], out itemId);
                            if (Global.mInterClient.mItemDesp2.ContainsKey(itemId))
                            {
                                int iconId = Global.mInterClient.mItemDesp2[itemId].mIconID;
                                string path = "data/i/" + ToolsID2String.tran(iconId) + ".png";
                                ri.SetData(path, string.Empty, temp[0], temp[2], 0);
                                mIndex = 0;
                            }
                            else if (mIndex < 5)//如果出现死循环就不再发请求
                            {
                                Global.mInterClient.GetItemDesp(itemId, temp[0]);
                                Invoke("UpdateReward", 0.5f);
                            }
                        }
                    }
                    index++;
                }
            }
        }
    }

    /// <summary>
    /// 显示获得的提示
    /// </summary>
    /// <param name="sender"></param>
    public void ShowItemTips(GameObject sender)
    {
        // Reads mName from the clicked object's RewardItem and passes it to the receiver's
        // _xmlDataParse to show the item tips.
        if (sender == null)
            return;
        RewardItem rewardItem = sender.GetComponent<RewardItem>();

        _uiMsgRec._xmlDataParse.ShowItemTips(rewardItem.mName);
    }

    /// <summary>
    /// 更新时间
    /// </summary>
    private void UpdateTime()
    {
        // Negative counts show as zero; for example 90061 seconds gives 1 day, 1 hour, 1 minute
        // and 1 second.
        int tmpSecond = mSecondTime;
        if (tmpSecond < 0)
            tmpSecond = 0;
        int day = tmpSecond / (24 * 60 * 60);
        tmpSecond -= day * (24 * 60 * 60);
        int hour = tmpSecond / (60 * 60);
        tmpSecond -= hour * (60 * 60);
        int minute = tmpSecond / 60;
        tmpSecond -= minute * 60;
        int second = tmpSecond;

        // Each tab has its own set of four labels (day, hour, minute, second); tabs 7, 8 and 9 and
        // the initial -1 show no countdown.
        switch (mState)
        {
            case 0:
            case 1:
            case 4:
            case 5:
                mUpLevelTimeLabList[0].text = day.ToString();
                mUpLevelTimeLabList[1].text = hour.ToString();
                mUpLevelTimeLabList[2].text = minute.ToString();
                mUpLevelTimeLabList[3].text = second.ToString();
                break;
            case 2:
            case 3:
                mLevelRankTimeLabList[0].text = day.ToString();
                mLevelRankTimeLabList[1].text = hour.ToString();
                mLevelRankTimeLabList[2].text = minute.ToString();
                mLevelRankTimeLabList[3].text = second.ToString();
                break;
            case 6:
                mGuildRankTimeLabList[0].text = day.ToString();
                mGuildRankTimeLabList[1].text = hour.ToString();
                mGuildRankTimeLabList[2].text = minute.ToString();
                mGuildRankTimeLabList[3].text = second.ToString();
                break;
            case 7:
                break;
            case 10:
                mMountTimeLabList[0].text = day.ToString();
                mMountTimeLabList[1].text = hour.ToString();
                mMountTimeLabList[2].text = minute.ToString();
                mMountTimeLabList[3].text = second.ToString();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    private void Lingqu()
    {
        // Sends the code saved in mLingquMsg by the latest title parse back over the levelchart
        // channel.
        Global.mInterClient.IconTalk("levelchart", string.Empty, mLingquMsg);
    }

    /// <summary>
    /// Marks the claim button as claimed: the mount tab has its own button, and every other tab
    /// uses the third rank title sprite.
    /// </summary>
    public void LingquSuccess()
    {
        if (mState != 10)
        {
            mRankTitleSpList[2].spriteName = "yilingqu";
            mRankTitleSpList[2].MakePixelPerfect();
        }
        else
        {
            mountTitleBtn.spriteName = "yilingqu";
            mountTitleBtn.MakePixelPerfect();
        }    
    }

    /// <summary>
    /// 设置等级排行的玩家信息
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="state">0为等级，1为战力</param>
    public void SetLevelRankPlayer(string msg, int state)
    {
        // Text after the last ':' is dropped, so msg must contain at least one ':'; each remaining
        // segment is one ranking row.
        string tmpStr = msg.Substring(0, msg.LastIndexOf(":"));
        string[] cs = tmpStr.Split(':');
        if (cs.Length > 0)
        {
            for (int i = 0; i < cs.Length; i++)
            {
                string tmpS = cs[i];
                RankRewardItem rri = Instantiate(mRankRewardItem) as RankRewardItem;
                if (rri != null)
                {
                    rri.transform.parent = mContentTran;
                    // Rows are stacked 130 units apart from the top of mContentTran.
                    rri.transform.localPosition = new Vector3(0, -130 * i, -3);
                    rri.transform.localScale = Vector3.one;

                    string suid = string.Empty;
                    string reward = string.Empty;

                    // An optional "_<...>" segment is taken out first as suid, so its text does
                    // not break the '_' split below.
                    Regex regex = new Regex("_<(.*?)>");
                    Match match = regex.Match(tmpS);
                    if ((match != null) && !string.IsNullOrEmpty(match.Value))
                    {
                        suid = match.Value.Replace("_<", string.Empty);
                        suid = suid.Replace(">", string.Empty);
                        tmpS = tmpS.Replace(match.Value, string.Empty);
                    }

                    // Rewards are turned into the same "##...##" form as the title, joined into
                    // one string and removed from the row text.
                    tmpS = tmpS.Replace("_[", "##");
                    tmpS = tmpS.Replace("]", "##");

                    regex = null;
                    regex = new Regex("##(.*?)##");
                    MatchCollection matches = regex.Matches(tmpS);
                    if (matches.Count > 0)
                    {
                        foreach (Match match1 in matches)
                        {
                            reward += match1.Value;
                            tmpS = tmpS.Replace(match1.Value, string.Empty);
                        }
                    }
                    // For "n_12_<77>_[a_1_2]", suid is "77", reward is "##a_1_2##" and the fields
                    // left are "n" and "12".
                    string[] tmpTmpS = tmpS.Split('_');
                    // Level rows need two fields and pass "0" as the last value; power rows need
                    // three and pass the third; other rows stay empty.
                    if(state == 0 && tmpTmpS.Length > 1)
                        rri.SetData(tmpTmpS[0], tmpTmpS[1], suid, reward, "0");
                    else if (state == 1 && tmpTmpS.Length > 2)
                    {
                        rri.SetData(tmpTmpS[0], tmpTmpS[1], suid, reward, tmpTmpS[2]);
                    }                    
                }
            }
        }
        // Shows the rank group, hides the loading object and turns tab clicks back on, which ends
        // the wait begun in SameClear.
        ShowUI(1);
        _uiMsgRec.JiaZai.SetActive(false);
        mCanclick = true;
    }

    /// <summary>
    /// 坐骑排行的title
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="state"></param>
    public void SetMountRankTitle(string msg, int state)
    {
        // Same reply layout as SetLevelRankTitle, but written to the mount labels, mountTitleBtn
        // and mountTitleReward, and mTitle is left hidden.
        mountRankTitle.SetActive(true);
        mQuanfuyouli.SetActive(false);
        bool IsFind = false;
        string[] T_s = msg.Split(':');
        if (T_s.Length > 1)
        {
            string s = T_s[0].Replace("_[", "##");
            s = s.Replace("]", "##");
            // Shared with UpdateReward, which reads the mountTitleReward children because mState
            // is 10.
            mRewardStr = s;
            Regex regex = new Regex("##(.*?)##");
            MatchCollection matches = regex.Matches(s);
            if (matches.Count > 0)
            {
                for (int i = 0; i < matches.Count; i++)
                {
                    // At most 16 reward icons are built, laid out the same way as in
                    // SetLevelRankTitle.
                    if (i > 15)
                        break;
                    string tmp = matches[i].Value.Replace("##", string.Empty);
                    string[] temp = tmp.Split('_');
                    if (temp.Length > 2)
                    {
                        RewardItem reward = Instantiate(mRewardItemPref) as RewardItem;
                        reward.transform.parent = mountTitleReward;
                        UIButtonMessage ub = reward.GetComponent<UIButtonMessage>();
                        if (ub != null)
                        {
                            ub.target = this.gameObject;
                        }
                        if (matches.Count <= 4)
                        {
                            reward.transform.localPosition = new Vector3(110 * i, 0, -2);
                            reward.transform.localScale = Vector3.one;
                        }
                        else if (matches.Count <= 8)
                        {
                            reward.transform.localPosition = new Vector3(55 * i, -25, -2);
                            reward.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        }
                        else
                        {
                            int m = i / 8;
                            int n = i % 8;
                            reward.transform.localPosition = new Vector3(55 * n, -55 * m, -2);
                            reward.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        }
                        int itemId = 0;
                        int.TryParse(temp[1], out itemId);
                        if (Global.mInterClient.mItemDesp2.ContainsKey(itemId))
                        {
                            int iconId = Global.mInterClient.mItemDesp2[itemId].mIconID;
                            string path = "data/i/" + ToolsID2String.tran(iconId) + ".png";
                            reward.SetData(path, string.Empty, temp[0], temp[2], 0);
                        }
                        else
                        {
                            Global.mInterClient.GetItemDesp(itemId, temp[0]);
                            // Queues only one delayed UpdateReward per parse and replaces any
                            // retry already pending.
                            if (!IsFind)
                            {
                                CancelInvoke("UpdateReward");
                                Invoke("UpdateReward", 0.5f);
                                IsFind = true;
                            }
                        }
                        s = s.Replace(matches[i].Value, string.Empty);
                    }
                }
            }
            //时间
            string[] mytime_s = T_s[0].Split('_');
            // Index 0 is the seconds left, 1 the player's rank, and 2 and 3 a low and high value
            // shown as one number or as "low-high".
            if (mytime_s.Length > 4)
            {
                int.TryParse(mytime_s[0], out mSecondTime);
                UpdateTime();
                mStartTime = true;
                int nextLevel = 0;
                int.TryParse(mytime_s[1], out nextLevel);
                if (nextLevel == 0)
                {
                    mountMyLevel.text = "500+";
                    mountMyLevel2.text = "500+";
                }
                else
                {
                    mountMyLevel.text = mytime_s[1];
                    if (mytime_s[2] == mytime_s[3])
                    {
                        mountMyLevel2.text = mytime_s[2];
                    }
                    else
                    {
                        mountMyLevel2.text = mytime_s[2] + "-" + mytime_s[3];
                    }
                }
            }
            else if (mytime_s.Length > 0)
            {
                //没有等级
                int.TryParse(mytime_s[0], out mSecondTime);
                UpdateTime();
                mStartTime = true;
                mountMyLevel.text = "?";
                mountMyLevel2.text = "?";
                mountTitleBtn.spriteName = "lingqu_b";
                mountTitleBtn.MakePixelPerfect();
            }
            //按钮状态
            mytime_s = T_s[1].Split('?');
            if (mytime_s.Length > 0)
            {
                string[] bt_s = mytime_s[0].Split('_');
                if (bt_s.Length > 1)
                {
                    mLingquMsg = bt_s[0];
                    // Flag "E" shows lingqu_a; "O" shows yijieshu once the countdown is over and
                    // yilingqu while it runs.
                    if (bt_s[1] == "E")
                    {
                        mountTitleBtn.spriteName = "lingqu_a";
                    }
                    else if (bt_s[1] == "O")
                    {
                        if (mSecondTime <= 0)
                        {
                            mountTitleBtn.spriteName = "yijieshu";
                        }
                        else
                        {
                            mountTitleBtn.spriteName = "yilingqu";
                        }
                    }
                    mountTitleBtn.MakePixelPerfect();
                }
            }
        }
        else
        {
            string[] mytime_s = T_s[0].Split('_');
            if (mytime_s.Length > 4)
            {
                int.TryParse(mytime_s[0], out mSecondTime);
                UpdateTime();
                mStartTime = true;
                int nextLevel = 0;
                int.TryParse(mytime_s[1], out nextLevel);
                if (nextLevel == 0)
                {
                    mountMyLevel.text = "500+";
                    mountMyLevel2.text = "500+";
                }
                else
                {
                    mountMyLevel.text = mytime_s[1];
                    if (mytime_s[2] == mytime_s[3])
                    {
                        mountMyLevel2.text = mytime_s[2];
                    }
                    else
                    {
                        mountMyLevel2.text = mytime_s[2] + "-" + mytime_s[3];
                    }
                }
            }
            else if (mytime_s.Length > 0)
            {
                //没有等级
                int.TryParse(mytime_s[0], out mSecondTime);
                UpdateTime();
                mStartTime = true;
                mountMyLevel.text = "?";
                mountMyLevel2.text = "?";
                mountTitleBtn.spriteName = "lingqu_b";
                mountTitleBtn.MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// 设置坐骑排行的玩家信息
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="state"></param>
    public void SetMountRankPlayer(string msg, int state)
    {
        // Parses mount ranking rows exactly as SetLevelRankPlayer does; msg must contain a ':' and
        // text after the last one is ignored.
        string tmpStr = msg.Substring(0, msg.LastIndexOf(":"));
        string[] cs = tmpStr.Split(':');
        if (cs.Length > 0)
        {
            for (int i = 0; i < cs.Length; i++)
            {
                string tmpS = cs[i];
                RankRewardItem rri = Instantiate(mRankRewardItem) as RankRewardItem;
                if (rri != null)
                {
                    rri.transform.parent = mContentTran;
                    rri.transform.localPosition = new Vector3(0, -130 * i, -3);
                    rri.transform.localScale = Vector3.one;

                    string suid = string.Empty;
                    string reward = string.Empty;

                    Regex regex = new Regex("_<(.*?)>");
                    Match match = regex.Match(tmpS);
                    if ((match != null) && !string.IsNullOrEmpty(match.Value))
                    {
                        suid = match.Value.Replace("_<", string.Empty);
                        suid = suid.Replace(">", string.Empty);
                        tmpS = tmpS.Replace(match.Value, string.Empty);
                    }

                    tmpS = tmpS.Replace("_[", "##");
                    tmpS = tmpS.Replace("]", "##");

                    regex = null;
                    regex = new Regex("##(.*?)##");
                    MatchCollection matches = regex.Matches(tmpS);
                    if (matches.Count > 0)
                    {
                        foreach (Match match1 in matches)
                        {
                            reward += match1.Value;
                            tmpS = tmpS.Replace(match1.Value, string.Empty);
                        }
                    }
                    string[] tmpTmpS = tmpS.Split('_');
                    // state 0 rows need two fields, and state 1 rows need three and pass the third
                    // to SetData.
                    if (state == 0 && tmpTmpS.Length > 1)
                        rri.SetData(tmpTmpS[0], tmpTmpS[1], suid, reward, "0");
                    else if (state == 1 && tmpTmpS.Length > 2)
                    {
                        rri.SetData(tmpTmpS[0], tmpTmpS[1], suid, reward, tmpTmpS[2]);
                    }
                }
            }
        }
        // Ends the loading wait: rank group shown, JiaZai hidden and clicks turned back on.
        ShowUI(1);
        _uiMsgRec.JiaZai.SetActive(false);
        mCanclick = true;
    }

	/// <summary>
    /// 设置公会冲榜时间
    /// </summary>
    /// <param name="msg"></param>
    public void SetGuildTimeData(string msg)
    {
        mQuanfuyouli.SetActive(false);
        // Only the seconds before the first '?' are read, and a value that fails to parse leaves
        // mSecondTime at 0.
        string[] arr = msg.Split('?');
        if (arr.Length > 0)
        {
            int.TryParse(arr[0], out mSecondTime);
            UpdateTime();
            mStartTime = true;
        }
        mTitle.SetActive(true);
    }

    /// <summary>
    /// 设置公会冲榜奖励
    /// </summary>
    /// <param name="msg"></param>
    public void SetGuildRankData(string msg)
    {
        // Brackets are turned into "##" markers across the whole reply before splitting, then only
        // the part before the first '?' is used.
        string s = msg.Replace("_[", "##");
        s = s.Replace("]", "##");

        string[] T_s = s.Split('?')[0].Split(':');

        if (T_s.Length > 1)
        {
            int index = 0;//前端修改
            int maxCount = T_s.Length;//当前设置
            // The first and last ':' segments are skipped, so rows come from segments 1 to
            // Length-2 and row i sits at -130 * (i - 1).
            for (int i = 1; i < T_s.Length - 1; i++)
            {
                string tmpS = T_s[i];
                string reward = string.Empty;
                Regex regex = new Regex("##(.*?)##");
                MatchCollection matches = regex.Matches(tmpS);
                if (matches.Count > 0)
                {
                    foreach (Match match in matches)
                    {
                        reward += match.Value;
                        tmpS = tmpS.Replace(match.Value, string.Empty);
                    }
                }
                string[] tmp_temp = tmpS.Split('_');
                // After rewards are removed, a row needs four '_' fields, and [3] is the status
                // letter.
                if (tmp_temp.Length > 3)
                {
                    int state = 0;
                    GuildRewardItem item = Instantiate(mGuildRewardPref) as GuildRewardItem;
                    item.transform.parent = mContentTran;
                    item.transform.localPosition = new Vector3(0, -130 * (i - 1), -2);
                    item.transform.localScale = Vector3.one;
                    //0:已领取，1：未达成，2：可领取
                    if (tmp_temp[3] == "E")
                    {
                        // index keeps the position of the first "E" row, which sets the starting
                        // scroll position.
                        if (index == 0)
                        {
                            index = i;
                        }
                        state = 0;
                    }
                    else if (tmp_temp[3] == "D")
                    {
                        state = 1;
                    }
                    else if (tmp_temp[3] == "O")
                    {
                        state = 2;
                    }
                    item.SetData(0, tmp_temp[1], i, tmp_temp[0], reward, state, tmp_temp[2]);
                }
            }
            // For example, with six segments and the first "E" at i = 3, the value is (3 - 1) / (6
            // - 1) = 0.4.
            mScrollValue = (float)(index - 1) / (float)(maxCount - 1);
            // Scrolling is applied 0.1 s later, after the rows created here are in place.
            Invoke("SetScrollValue", 0.1f);

        }
        ShowUI(2);
        _uiMsgRec.JiaZai.SetActive(false);
        mCanclick = true;
        
    }

    private void SetScrollValue()
    {
        // Values above 1 are clamped to the bottom of the list, and the pending value is cleared
        // once used.
        if (mScrollValue > 1)
        {
            mContentScroll.scrollValue = 1;
        }
        else
        {
            mContentScroll.scrollValue = mScrollValue;
        }
        mScrollValue = 0;
    }

	/// <summary>
    /// 公会冲榜领取成功
    /// </summary>
    /// <param name="msg"></param>
    public void GuildLingqu(string msg)
    {
        // The code before the first '?' names the claimed row.
        string tmpMsg = string.Empty;
        string[] tmp_s = msg.Split('?');
        if (tmp_s.Length > 0)
        {
            tmpMsg = tmp_s[0];
        }
        foreach (Transform trans in mContentTran)
        {
            GuildRewardItem Item = trans.GetComponent<GuildRewardItem>();
            if (Item != null)
            {
                // Only the first row whose mLingquMsg contains the code is marked, because the
                // loop stops there.
                if (Item.mLingquMsg.Contains(tmpMsg))
                {
                    Item.LingquSuccess();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 设置升级信息
    /// </summary>
    /// <param name="msg"></param>
    public void SetUpLevelTime(string msg)
    {
        mQuanfuyouli.SetActive(false);
        // An empty reply leaves the countdown stopped but still shows the title.
        if (!string.IsNullOrEmpty(msg))
        {
            string[] arr = msg.Split('?');
            if (arr.Length > 0)
            {
                int.TryParse(arr[0], out mSecondTime);
                UpdateTime();
                mStartTime = true;
            }
        }
        
        mTitle.SetActive(true);
    }

    /// <summary>
    /// 设置升级数据
    /// </summary>
    /// <param name="msg"></param>
    public void SetUpLevelData(string msg, int state)
    {
        // state 1 uses the level layout; 2, 3 and 4 share the other layout, and the switch picks
        // each one's sprites and which value label shows.
        if (state == 1)
        {
            mUpLevelTipsLabList[0].gameObject.SetActive(true);
            mUpLevelTipsLabList[1].gameObject.SetActive(true);
            mUpLevelTipsLabList[2].gameObject.SetActive(false);
            mUpSpList[0].spriteName = "shengjiju";
            mUpSpList[0].MakePixelPerfect();
            mMyUpSp.spriteName = "wodedengji";
            mMyUpSp.MakePixelPerfect();
            mUpRewardTitleSp.spriteName = "lingqudengji";
            mUpRewardTitleSp.MakePixelPerfect();

            mUpSpList[1].gameObject.SetActive(false);
            mUpSpList[2].gameObject.SetActive(false);
            mUpSpList[3].spriteName = "shengjijl";
            mUpSpList[3].MakePixelPerfect();

            mMyUpLevelLabList[0].gameObject.SetActive(true);
            mMyUpLevelLabList[1].gameObject.SetActive(false);

            mJiGo.SetActive(true);
        }
        else
        {
            mUpLevelTipsLabList[0].gameObject.SetActive(false);
            mUpLevelTipsLabList[1].gameObject.SetActive(false);
            mUpLevelTipsLabList[2].gameObject.SetActive(true);

            mUpSpList[0].spriteName = "kaifuqitian";
            mUpSpList[0].MakePixelPerfect();
            mUpSpList[1].gameObject.SetActive(true);
            mUpSpList[2].gameObject.SetActive(true);
            mUpSpList[3].spriteName = "jikelingqu";
            mUpSpList[3].MakePixelPerfect();
            switch (state)
            {
                case 2:
                    mUpSpList[1].spriteName = "juese";
                    mUpSpList[1].MakePixelPerfect();
                    mUpSpList[2].spriteName = "zhanli";
                    mUpSpList[2].MakePixelPerfect();
                    mMyUpSp.spriteName = "wodezhanli";
                    mMyUpSp.MakePixelPerfect();

                    mUpRewardTitleSp.spriteName = "zhanliyaoqiu";
                    mUpRewardTitleSp.MakePixelPerfect();

                    mMyUpLevelLabList[0].gameObject.SetActive(false);
                    mMyUpLevelLabList[1].gameObject.SetActive(true);

                    mJiGo.SetActive(false);
                    break;
                case 3:
                    mUpSpList[1].spriteName = "yuanshen";
                    mUpSpList[1].MakePixelPerfect();
                    mUpSpList[2].spriteName = "dengji";
                    mUpSpList[2].MakePixelPerfect();
                    mMyUpSp.spriteName = "wodeyuanshendj";
                    mMyUpSp.MakePixelPerfect();

                    mUpRewardTitleSp.spriteName = "yuanshendengji";
                    mUpRewardTitleSp.MakePixelPerfect();

                    mMyUpLevelLabList[0].gameObject.SetActive(true);
                    mMyUpLevelLabList[1].gameObject.SetActive(false);

                    mJiGo.SetActive(true);
                    break;
                case 4:
                    mUpSpList[1].spriteName = "xunzhang";
                    mUpSpList[1].MakePixelPerfect();
                    mUpSpList[2].spriteName = "dengji";
                    mUpSpList[2].MakePixelPerfect();
                    mMyUpSp.spriteName = "wodexunzhangdj";
                    mMyUpSp.MakePixelPerfect();

                    mUpRewardTitleSp.spriteName = "xunzhangdengji";
                    mUpRewardTitleSp.MakePixelPerfect();

                    mMyUpLevelLabList[0].gameObject.SetActive(true);
                    mMyUpLevelLabList[1].gameObject.SetActive(false);

                    mJiGo.SetActive(true);
                    break;
            }
           
        }

        string s = msg.Replace("_[", "##");
        s = s.Replace("]", "##");

        // Segment 0 is the player's own value, segments 1 to Length-2 are rows, and the last
        // segment is ignored.
        string[] T_s = s.Split('?')[0].Split(':');
                
         // The value goes into whichever label the layout above left active: label 0 for levels
         // and label 1 for power.
         if (mMyUpLevelLabList[0].gameObject.activeSelf)
         {
             mMyUpLevelLabList[0].text = T_s[0];
         }
         else 
         {
             mMyUpLevelLabList[1].text = T_s[0];
         }

        if (T_s.Length > 1)
        {
            int index = 0;//前端修改
            int maxCount = 0;//当前设置
            for (int i = 1; i < T_s.Length - 1; i++)
            {
                string tmpS = T_s[i];
                string reward = string.Empty;
                Regex regex = new Regex("##(.*?)##");
                MatchCollection matches = regex.Matches(tmpS);
                if (matches.Count > 0)
                {
                    foreach (Match match in matches)
                    {
                        reward += match.Value;
                        tmpS = tmpS.Replace(match.Value, string.Empty);
                    }
                }
                string[] tmp_temp = tmpS.Split('_');
                // Rows need three fields after rewards are removed: [0] and [1] go to SetData and
                // [2] is the status letter.
                if (tmp_temp.Length > 2)
                {
                    // maxCount counts only the rows actually built, so it can be lower than the
                    // number of segments.
                    maxCount++;
                    int itemState = 0;
                    GuildRewardItem item = Instantiate(mGuildRewardPref) as GuildRewardItem;
                    item.transform.parent = mContentTran;
                    item.transform.localPosition = new Vector3(0, -130 * (i - 1), -2);
                    item.transform.localScale = Vector3.one;
                    //0:已领取，1：未达成，2：可领取
                    if (tmp_temp[2] == "E")
                    {
                        if (index == 0)
                        {
                            index = i;
                        }
                        itemState = 0;
                    }
                    else if (tmp_temp[2] == "D")
                    {
                        itemState = 1;
                    }
                    else if (tmp_temp[2] == "O")
                    {
                        itemState = 2;
                    }
                    item.SetData(state, tmp_temp[0], 0, string.Empty,  reward, itemState, tmp_temp[1]);
                }
            }

            // A first "E" at row 1 or 2 keeps the list at the top, one at maxCount - 1 scrolls to
            // the bottom, and otherwise for example row 5 of 10 gives 0.5.
            if (index == 1 || index == 2)
            {
                mScrollValue = 0;
            }
            else if (index == (maxCount - 1))
            {
                mScrollValue = 1;
            }
            else
            {
                mScrollValue = (float)index / (float)maxCount;
            }
            Invoke("SetScrollValue", 0.1f);
        }

        // Shows the up-level group, hides the loading object and turns tab clicks back on.
        ShowUI(0);
        _uiMsgRec.JiaZai.SetActive(false);
        mCanclick = true;
    }

    public void SetQfylData(string msg)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }
        // Keeps the text before the first '?', so a non-empty msg must contain one.
        msg = msg.Substring(0, msg.IndexOf("?"));
        // Text holding "未" is shown red and anything else green, using the "[rrggbb]...[-]" color
        // markup.
        string color = msg.Contains("未") ? "ff0000" : "00ff00";
        mQfylLab.text = "[" + color + "]" + msg + "[-]";
    }

	/// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void CloseButton()
    {
        // Unity's SendMessage calls a method named uiToui on the components of Global.mUIReceive
        // and passes the close message.
        GarteRel.Msgparam m = new GarteRel.Msgparam((int)GameMessage.GuanBiKaiFuPanel);
        Global.mUIReceive.SendMessage("uiToui", m);
    }

    #region 红点相关

    /// <summary>
    /// 向Talk请求红点数据
    /// </summary>
    private void TalkRedServer()
    {
        // The reply is expected at SetRedParam.
        Global.mInterClient.IconTalk("levelgift", string.Empty, "100");
    }

    public void SetRedParam(string param)
    {
        // 初始化所有红点数据
        InitAllRed();

        // Only the part before the first '?' is used, and the param must hold some text before it,
        // or indexing [0] fails.
        param = param.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries)[0];
        // Entries are "cell:number" joined by '#', for example "0:3#2:0" shows "3" on badge 0 and
        // leaves badge 2 hidden; int.Parse throws on any non-numeric field.
        string[] temp1 = param.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);

        foreach (string t in temp1)
        {
            string[] temp2 = t.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            int cellIndex = int.Parse(temp2[0]);
            int number = int.Parse(temp2[1]);
            SetRed(cellIndex, number);
        }
    }

    /// <summary>
    /// 初始化所有红点数据
    /// </summary>
    private void InitAllRed()
    {
        foreach (GameObject t in redList)
        {
            t.SetActive(false);
        }

        foreach (UILabel t in redLabelList)
        {
            t.text = string.Empty;
        }
    }

    /// <summary>
    /// 设置单个红点
    /// </summary>
    /// <param name="index"></param>
    /// <param name="number"></param>
    private void SetRed(int index, int number)
    {
        // A zero count leaves the badge hidden, as InitAllRed left it; index must be valid in both
        // redList and redLabelList.
        if (number == 0)
        {
            return;
        }
        redList[index].SetActive(true);
        redLabelList[index].text = number.ToString();
    }

    #endregion

}
