/*
 * Runs the medal panel. Start sends an IconTalk request, and MedalDataHander parses a "xzitem"
 * reply into mMedalDataList. InitMedal then builds one MedalItem per row, counts owned copies and
 * selects a starting level. MedalItem_Click fills the stat, best-roll and icon widgets for one
 * type ID, scrolls the list and sends a further request. MedalLevelUpdataData fills the three
 * material slots from a separate string. Icons are read from a local cache through Global.netload;
 * misses are remembered so Update_MedalIcon can fill them later when the matching path arrives.
 * Medal type IDs are treated as 80000 plus a level.
 */
using InterMsg;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Medal : MonoBehaviour
{
    //  勋章条目预制
    public GameObject Res_MedalItem;

    //  面板生成父类
    public UIMsgReceive mUiMsgReceive;

    //  勋章列表
    private Dictionary<int, MedalItem> mMedalItemList = new Dictionary<int, MedalItem>();
    /// <summary>
    /// Parsed rows keyed by typeid. A second row with the same typeid makes Add throw inside
    /// MedalDataHander.
    /// </summary>
    private Dictionary<int, MedalData> mMedalDataList = new Dictionary<int, MedalData>();

    //  UITexture更新队列
    private Dictionary<UITexture, int> mMedalUpdateIconList = new Dictionary<UITexture, int>();

    //  勋章列表Slider
    public UISlider mMedalListSlider;

    //  勋章属性显示
    public UILabel mHPTitle;
    public UILabel mDCTitle;
    public UILabel mMCTitle;
    public UILabel mSCTitle;

    public UILabel mHPNum;
    public UILabel mDCNum;
    public UILabel mMCNum;
    public UILabel mSCNum;

    public UILabel mMedalPower;

    public UILabel mCurMedalName;
    public UILabel mMedalTips;
    public UILabel mMedalTips2;

    //  需要材料
    public UILabel mNeedMedalName;
    public UILabel mNeedMedalNum;
    public UILabel mNeedZhengQiName;
    public UILabel mNeedZhengQiNum;
    public UILabel mNeedWuHunName;
    public UILabel mNeedWuHunNum;

    public GameObject mMedalTipsObj;

    public GameObject mNeedMedalEnterTip;
    public GameObject mNeedZhengQiEnterTip;
    public GameObject mNeedWuHunEnterTip;

    public MedalNeedItem mNeedMedal;
    public MedalNeedItem mNeedZhengQi;
    public MedalNeedItem mNeedWuHun;

    public UITexture mCurMedalIcon;
    public UITexture mCurMedalIcon1;
    public UITexture mCurMedalIcon2;
    public UITexture mNextMedalIcon;

    public GameObject mCurMedalMode1;
    public GameObject mCurMedalMode2;

    public GameObject mMedalExpPanel;
    public GameObject mUpLevelTipsPanel;

    //  装备选择框
    public Transform mMedalItemTarget;
    public Transform mMedalItemEquip;

    public UISprite mMedalButtonTitle;

    /// <summary>
    /// Type ID last passed to MedalItem_Click. SetSlider, the level-up request and both tips
    /// handlers read it.
    /// </summary>
    private int mTargetMedalID;

    //  发送更新物品图标消息ID
    private int mIconUpdateIconID = 0;
    private int mIconUpdateBestIconID = 0;

    //  用于判断图片格式，以及读取方式
    private string ImageFormat = ".png";

    //  滚动条置底
    public UIGrid mMedalItemPanel;

    //  升级动画
    public MedalEffect mMedalEffect;

    //  物品UISprite变色
    public List<UISprite> mItemSprite = new List<UISprite>();
    public Shader Item_Shader;

    public int mMedalEnableLevel = 80012;
    //  刷新数据时使用，用于检查本次刷新请求是否合理
    public string MedalNeedParam = string.Empty;

    //  资源加载
    private void Start()
    {
        //  物品图集赋值
        foreach (UISprite sprite in mItemSprite)
        {
            if (sprite != null)
            {
                sprite.atlas = Global.ItemAtlas;
            }
        }
        // Code "100" is sent on every Start. The loading indicator stays on until MedalDataHander
        // handles a reply that contains an xzitem key.
        Global.mInterClient.IconTalk("xunzhang", string.Empty, "100");
        mUiMsgReceive.JiaZai.SetActive(true);
    }
    //  初始化数据
    public void MedalDataHander(string param)
    {
        // Removes the "?_||xunzhang" tag before parsing. A reply that is empty after this is
        // ignored.
        param = param.Replace("?_||xunzhang", string.Empty);
        if (!string.IsNullOrEmpty(param))
        {
            // Any failure inside is swallowed, such as bad JSON, a non-string field hitting the
            // string cast, or a duplicate typeid hitting Add. The loading indicator then stays on
            // and InitMedal is skipped.
            try
            {
                JsonData tempJsonData = JsonMapper.ToObject(param);
                if (tempJsonData != null && LoginController.JsonDataContainsKey(tempJsonData, "xzitem"))
                {
                    JsonData jd = tempJsonData["xzitem"];
                    //  物品数量
                    if (jd != null && LoginController.JsonDataContainsKey(jd, "item"))
                    {
                        JsonData jditem = jd["item"];
                        if (jditem != null)
                        {
                            //  读取物品信息
                            MedalData mData;
                            for (int i = 0; i < jditem.Count; i++)
                            {
                                JsonData jdDATA = jditem[i];
                                // A field missing from a row keeps its default of 0, so a row
                                // without typeid is stored under key 0. A TryParse failure also
                                // leaves 0.
                                mData = new MedalData();
                                if (LoginController.JsonDataContainsKey(jdDATA, "typeid"))
                                {
                                    int.TryParse((string)jdDATA["typeid"], out mData.mTypeID);
                                }
                                if (LoginController.JsonDataContainsKey(jdDATA, "jpgl"))
                                {
                                    float.TryParse((string)jdDATA["jpgl"], out mData.mBest);
                                }
                                if (LoginController.JsonDataContainsKey(jdDATA, "jpid"))
                                {
                                    int.TryParse((string)jdDATA["jpid"], out mData.mBestTypeID);
                                }
                                mMedalDataList.Add(mData.mTypeID, mData);
                            }
                        }
                    }

                    // Reached whenever xzitem exists, even if it has no item array; InitMedal then
                    // builds an empty list.
                    mUiMsgReceive.JiaZai.SetActive(false);
                    InitMedal();
                }
            }
            catch
            {

            }
        }
    }
    //  初始化列表
    public void InitMedal()
    {
        // Tracks the lowest level (type ID minus 80000) among the rows. For example, IDs 80001 to
        // 80020 give 1; with no rows it stays 100.
        int mMedalMin = 100;

        GameObject temp;
        MedalItem mItem;
        byte[] mTextures;
        string mImageName;
        Texture2D texture;

        foreach (MedalData tData in mMedalDataList.Values)
        {
            //  创建勋章条目
            temp = Object.Instantiate(Res_MedalItem) as GameObject;
            temp.name = "MedalItem_" + tData.mTypeID;
            temp.transform.parent = mMedalItemPanel.transform;

            temp.transform.localPosition = Vector3.zero;
            temp.transform.localScale = Vector3.one;

            mItem = temp.GetComponent<MedalItem>();
            // Target lets the entry call MedalItem_Click back when it is clicked.
            mItem.Target = this;
            mItem.mTypeId = tData.mTypeID;

            if (tData.mTypeID - 80000 < mMedalMin)
            {
                mMedalMin = tData.mTypeID - 80000;
            }
            // mItemDesp2 is indexed without a check, so a type with no item definition throws
            // here. When InitMedal runs from MedalDataHander, that exception is swallowed there
            // and the remaining entries are not built.
            mItem.SetQuality(mUiMsgReceive.Res_ItemEffect, Global.mInterClient.mItemDesp2[tData.mTypeID].mQuality);

            mMedalItemList.Add(mItem.mTypeId, mItem);
            //  获取图片
            mImageName = "data/i/" + ToolsID2String.tran(Global.mInterClient.mItemDesp2[tData.mTypeID].mIconID) + ImageFormat;
            // Reads the icon from the local cache. On a miss the entry keeps no texture until
            // Update_MedalIcon receives its path.
            mTextures = Global.netload.LoadData(mImageName, 6914);
            if (mTextures != null)
            {
                texture = Global.byte2texture(mTextures);
                if (texture != null)
                {
                    // Each icon gets its own Material built from Item_Shader.
                    Material newShader = new Material(Item_Shader);
                    newShader.mainTexture = texture;
                    mItem.BTexture.material = newShader;
                }
            }
        }
        SetMedalNum();
        //  玩家已穿戴勋章
        if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-16) && mMedalItemList.ContainsKey(GetCurMedalType() + 1))
        {
            SetNextMedalData(GetCurMedalType() - 80000 + 1);
        }
        else
        {
            SetNextMedalData(mMedalMin);
        }
    }
    //  合成材料
    public void MedalLevelUpdataData(string param)
    {
        // All three slots are reset first, so slots that are absent from this reply stay hidden
        // and empty.
        MedalNeedParam = param;
        mNeedMedal.mTexture.material = null;
        mNeedZhengQi.mTexture.material = null;
        mNeedWuHun.mTexture.material = null;
        mNeedMedal.gameObject.SetActive(false);
        mNeedZhengQi.gameObject.SetActive(false);
        mNeedWuHun.gameObject.SetActive(false);

        mNeedMedalEnterTip.SetActive(false);
        mNeedZhengQiEnterTip.SetActive(false);
        mNeedWuHunEnterTip.SetActive(false);

        mNeedMedalName.text = string.Empty;
        mNeedMedalNum.text = string.Empty;
        mNeedZhengQiName.text = string.Empty;
        mNeedZhengQiNum.text = string.Empty;
        mNeedWuHunName.text = string.Empty;
        mNeedWuHunNum.text = string.Empty;

        mMedalUpdateIconList.Clear();

        int temp = 0;
        int tempNum = 0;

        param = param.Replace("?_||xunzhang", string.Empty);
        if (!string.IsNullOrEmpty(param))
        {
            try
            {
                JsonData tempJsonData = JsonMapper.ToObject(param);
                if (tempJsonData != null && LoginController.JsonDataContainsKey(tempJsonData, "item"))
                {
                    JsonData jd = tempJsonData["item"];
                    //  物品数量
                    if (jd != null)
                    {
                        // temp carries over between keys: each cl_N_num check uses the ID parsed
                        // from the cl_N key before it. A count that arrives without its ID is
                        // checked against the previous slot's ID, or 0.
                        if (LoginController.JsonDataContainsKey(jd, "cl_1"))
                        {
                            int.TryParse((string)jd["cl_1"], out temp);
                            mNeedMedal.gameObject.SetActive(true);
                            mNeedMedal.mTypeID = temp;
                            MedalLevelUpdataDataItemHander(temp, mNeedMedalName, mNeedMedal);
                            // An unknown type ID throws on the mItemDesp2 lookup in
                            // MedalLevelUpdataDataItemHander. The catch below then leaves the
                            // later slots cleared.
                            mNeedMedal.SetQuality(mUiMsgReceive.Res_ItemEffect, Global.mInterClient.mItemDesp2[temp].mQuality);
                        }
                        if (LoginController.JsonDataContainsKey(jd, "cl_1_num"))
                        {
                            int.TryParse((string)jd["cl_1_num"], out tempNum);
                            MedalLevelUpdataDataCheckItem(temp, tempNum, mNeedMedalNum, mNeedMedalEnterTip);
                        }
                        // cl_2 fills the WuHun slot and cl_3 the ZhengQi slot, which is not the
                        // order the fields are declared in.
                        if (LoginController.JsonDataContainsKey(jd, "cl_2"))
                        {
                            int.TryParse((string)jd["cl_2"], out temp);
                            mNeedWuHun.gameObject.SetActive(true);
                            mNeedWuHun.mTypeID = temp;
                            MedalLevelUpdataDataItemHander(temp, mNeedWuHunName, mNeedWuHun);
                            mNeedWuHun.SetQuality(mUiMsgReceive.Res_ItemEffect, Global.mInterClient.mItemDesp2[temp].mQuality);
                        }
                        if (LoginController.JsonDataContainsKey(jd, "cl_2_num"))
                        {
                            int.TryParse((string)jd["cl_2_num"], out tempNum);
                            MedalLevelUpdataDataCheckItem(temp, tempNum, mNeedWuHunNum, mNeedWuHunEnterTip);
                        }
                        if (LoginController.JsonDataContainsKey(jd, "cl_3"))
                        {
                            int.TryParse((string)jd["cl_3"], out temp);
                            mNeedZhengQi.gameObject.SetActive(true);
                            mNeedZhengQi.mTypeID = temp;
                            MedalLevelUpdataDataItemHander(temp, mNeedZhengQiName, mNeedZhengQi);
                            mNeedZhengQi.SetQuality(mUiMsgReceive.Res_ItemEffect, Global.mInterClient.mItemDesp2[temp].mQuality);
                        }
                        if (LoginController.JsonDataContainsKey(jd, "cl_3_num"))
                        {
                            int.TryParse((string)jd["cl_3_num"], out tempNum);
                            MedalLevelUpdataDataCheckItem(temp, tempNum, mNeedZhengQiNum, mNeedZhengQiEnterTip);
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
    //  勋章数量更新
    public void SetMedalNum()
    {
        InterItem mInterItem;
        int all = 0;
        // For each list entry, counts bag slots 0 to 49 holding that type or that type plus 1000,
        // then adds the worn medal at key -16 if it matches either form. Each slot counts as one
        // whatever its mZipNum, and a total of 0 shows an empty label.
        foreach (MedalItem tItem in mMedalItemList.Values)
        {
            // Takes the same lock on mItems that MedalLevelUpdataDataCheckItem takes for its scan.
            lock (Global.mInterClient.mMainCharacter.mItems)
            {
                all = 0;
                for (int i = 0; i < 50; i++)
                {
                    if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
                    {
                        mInterItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[i];
                        if (mInterItem.mTypeID == tItem.mTypeId || mInterItem.mTypeID == tItem.mTypeId + 1000)
                        {
                            all++;
                        }
                    }
                }
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-16))
                {
                    mInterItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[-16];
                    if (mInterItem.mTypeID == tItem.mTypeId || mInterItem.mTypeID - 1000 == tItem.mTypeId)
                    {
                        all++;
                    }
                }
                
            }
            
            
            if (all == 0)
            {
                tItem.mMedalNum.text = string.Empty;
            }
            else
            {
                tItem.mMedalNum.text = all.ToString();
            }
        }
    }
    //  下级合成材料
    private void MedalLevelUpdataDataItemHander(int typeID, UILabel nameLabel, MedalNeedItem medalItem)
    {
        // Sets the slot's name and icon. On a cache miss it queues the slot texture with its icon
        // ID instead of setting a material.
        InterItemDef mIItemDef;
        mIItemDef = Global.mInterClient.mItemDesp2[typeID];
        nameLabel.text = mIItemDef.mName;

        byte[] mTextures;
        Texture texture;
        string mImageName;
        
        mImageName = "data/i/" + ToolsID2String.tran(mIItemDef.mIconID) + ImageFormat;
        mTextures = Global.netload.LoadData(mImageName, 6914);
        if (mTextures != null)
        {
            texture = Global.byte2texture(mTextures);
            if (texture != null)
            {
                Material newShader = new Material(Item_Shader);
                newShader.mainTexture = texture;
                medalItem.mTexture.material = newShader;
                texture = null;
            }
        }
        else
        {
            // Add throws if this texture is already queued. MedalLevelUpdataData clears the queue
            // first and handles each slot texture once per call.
            mMedalUpdateIconList.Add(medalItem.mTexture, mIItemDef.mIconID);
        }
    }
    //  合成材料检查
    private void MedalLevelUpdataDataCheckItem(int typeID, int needNum, UILabel numLabel, GameObject numEnterTip)
    {
        InterItem mInterItem;
        int tempNum = 0;

        // Adds up stack sizes (mZipNum) in bag slots 0 to 49 whose type matches exactly, then adds
        // one for the worn medal if it equals the type or the type plus 1000.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            for (int i = 0; i < 50; i++)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
                {
                    mInterItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[i];
                    if (mInterItem.mTypeID == typeID)
                    {
                        tempNum += mInterItem.mZipNum;
                    }
                }
            }
            if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-16))
            {
                mInterItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[-16];
                if (mInterItem.mTypeID == typeID || mInterItem.mTypeID - 1000 == typeID)
                {
                    tempNum++;
                }
            }
        }
        
        // With enough material the label is capped at the need and the enter tip shows: having 3
        // of 2 needed gives "2/2". Having 1 of 2 gives "1/2", and the tip stays hidden from the
        // reset.
        if (tempNum >= needNum)
        {
            numLabel.text = needNum + "/" + needNum;
            numEnterTip.SetActive(true);
        }
        else
        {
            numLabel.text = tempNum + "/" + needNum;
        }
    }
    //  合成成功
    public void LevelUpSucess(string medalLevel)
    {
        int tempID = 0;
        // The reply is read as a level without the 80000 base; a non-numeric reply gives 0.
        int.TryParse(medalLevel.Replace("?_||xunzhang", string.Empty), out tempID);
        SetNextMedalData(tempID);
        //  播放特效
        mMedalEffect.PlayEffect();

        //  数量刷新
        SetMedalNum();
    }

    //  切换玩家当前拥有的等级图标
    private void SetNextMedalData(int level)
    {
        // Turns the level into a type ID, so 6 becomes 80006.
        level = 80000 + level;
        //  检查是否是已穿戴勋章
        if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-16) && mMedalItemList.ContainsKey(GetCurMedalType()))
        {
            mMedalItemEquip.gameObject.SetActive(true);
            mMedalItemEquip.transform.parent = mMedalItemList[GetCurMedalType()].gameObject.transform;
            mMedalItemEquip.transform.localPosition = new Vector3(-40f, 22f, 0f);
        }
        else
        {
            mMedalItemEquip.gameObject.SetActive(false);
        }

        // A type ID missing from the data is replaced by the one below it, so 80021 past a top of
        // 80020 selects 80020. This falls back one step only, and 80001 skips the check.
        if (level != 80001)
        {
            if (mMedalDataList.ContainsKey(level))
            {
                MedalItem_Click(level);
            }
            else
            {
                MedalItem_Click(level - 1);
            }
        }
        else
        {
            MedalItem_Click(80001);
        }
        // Lays the grid's children out again after the markers were reparented.
        mMedalItemPanel.Reposition();
    }
    private int GetCurMedalType()
    {
        // Valid only when key -16 exists, so callers check that first. IDs above 81000 drop by
        // 1000, so 81005 gives 80005; 81000 itself is returned unchanged.
        int tempBCID = ((InterItem)Global.mInterClient.mMainCharacter.mItems[-16]).mTypeID;
        if (tempBCID > 81000)
        {
            tempBCID -= 1000;
        }
        return tempBCID;
    }
    public void MedalItem_Click(int typeid)
    {
        // Type 80001 gets the "duihuan" button sprite, and every other type gets "shengji".
        if (typeid != 80001)
        {
            mMedalButtonTitle.spriteName = "shengji";
        }
        else
        {
            mMedalButtonTitle.spriteName = "duihuan";
        }

        mTargetMedalID = typeid;

        InterItemDef tItemDef;
        // If the type has no list entry, the target marker keeps its old parent and is only
        // recentred there.
        if (mMedalItemList.ContainsKey(typeid) && mMedalItemList[typeid] != null)
        {
            MedalItem tMedalItem = mMedalItemList[typeid];
            mMedalItemTarget.parent = tMedalItem.gameObject.transform;
        }
        mMedalItemTarget.localPosition = Vector3.zero;
        mMedalItemTarget.gameObject.SetActive(true);

        byte[] mTextures;
        string mImageName;
        Texture2D texture;

        //  勋章属性设置
        if (Global.mInterClient.mItemDesp2.ContainsKey(typeid))
        {
            tItemDef = Global.mInterClient.mItemDesp2[typeid];
            mHPTitle.text = "生命";
            mDCTitle.text = "攻击";
            mMCTitle.text = "物防";
            mSCTitle.text = "魔防";

            mHPNum.text = tItemDef.mMaxHp.ToString();
            // The 攻击 row shows the DC, MC or SC range for job 100, 101 or 102. Any other job
            // leaves the previous text.
            switch (Global.mInterClient.mMainCharacter.mJob)
            {
                case 100:
                    mDCNum.text = tItemDef.mDC + " - " + tItemDef.mDCMax;
                    break;
                case 101:
                    mDCNum.text = tItemDef.mMC + " - " + tItemDef.mMCMax;
                    break;
                case 102:
                    mDCNum.text = tItemDef.mSC + " - " + tItemDef.mSCMax;
                    break;
            }
            mMCNum.text = tItemDef.mAC + " - " + tItemDef.mACMax;
            mSCNum.text = tItemDef.mMAC + " - " + tItemDef.mMACMax;

            mMedalPower.text = tItemDef.mComatEffectiveness.ToString();

            mCurMedalName.text = tItemDef.mName;
            mIconUpdateIconID = tItemDef.mIconID;

            mImageName = "data/i/" + ToolsID2String.tran(mIconUpdateIconID) + ImageFormat;
            mTextures = Global.netload.LoadData(mImageName, 6914);
            // On a cache hit, one material goes to three icons and the pending ID is cleared. On a
            // miss, mIconUpdateIconID stays set for Update_MedalIcon, which also fills
            // mCurMedalIcon2.
            if (mTextures != null)
            {
                texture = Global.byte2texture(mTextures);
                if (texture != null)
                {
                    Material newShader = new Material(Item_Shader);
                    newShader.mainTexture = texture;
                    mCurMedalIcon.material = newShader;
                    mCurMedalIcon1.material = newShader;
                    mNextMedalIcon.material = newShader;

                    mIconUpdateIconID = 0;
                }
            }
        }

        mMedalTips.gameObject.SetActive(true);
        mMedalTips2.gameObject.SetActive(true);
        mMedalTipsObj.SetActive(false);
        //  极品率
        if (mMedalDataList.ContainsKey(typeid) && mMedalDataList[typeid].mBest > 0)
        {
            // mBest is a fraction, so 0.05 prints as 5%.
            mMedalTips.text = "合成此勋章时" + (mMedalDataList[typeid].mBest * 100) + "%几率可获得极品属性:";
            mCurMedalMode1.SetActive(false);
            mCurMedalMode2.SetActive(true);
        }
        else
        {
            mMedalTips.text = string.Empty;
            mCurMedalMode1.SetActive(true);
            mCurMedalMode2.SetActive(false);
        }
        //  极品属性
        if (mMedalDataList.ContainsKey(typeid) && mMedalDataList[typeid].mBestTypeID > 0
            && Global.mInterClient.mItemDesp2.ContainsKey(mMedalDataList[typeid].mBestTypeID))
        {
            tItemDef = Global.mInterClient.mItemDesp2[mMedalDataList[typeid].mBestTypeID];
            // An mDoAction above 7000 is shown as the excess in percent, so 7015 gives "15%".
            if (tItemDef.mDoAction - 7000 > 0)
            {
                mMedalTips2.text = (tItemDef.mDoAction - 7000) + "%";
                mMedalTipsObj.SetActive(true);
            }
            else
            {
                mMedalTips2.text = string.Empty;
                mMedalTipsObj.SetActive(false);
            }
            // The power label switches to the best variant's value, overwriting the base value set
            // above; CloseMedalTips puts the base value back.
            mMedalPower.text = tItemDef.mComatEffectiveness.ToString();

            mIconUpdateBestIconID = tItemDef.mIconID;
            mImageName = "data/i/" + ToolsID2String.tran(mIconUpdateBestIconID) + ImageFormat;
            mTextures = Global.netload.LoadData(mImageName, 6914);
            if (mTextures != null)
            {
                texture = Global.byte2texture(mTextures);
                if (texture != null)
                {
                    Material newShader = new Material(Item_Shader);
                    newShader.mainTexture = texture;
                    mCurMedalIcon2.material = newShader;
                    mIconUpdateBestIconID = 0;
                }
            }
        }

        SetSlider();
        // The code is 300 plus the level offset, so type 80005 sends "304".
        Global.mInterClient.IconTalk("xunzhang", string.Empty, ((typeid - 80001) + 300).ToString());
    }

    //  往左移大于100的远离滑动条中心
    private void SetSlider()
    {
        // Only IDs from 80004 to three below the highest listed level move the slider. For
        // example, with 20 entries and 80008: (5 × 105) / (62 × 20) ≈ 0.42.
        if (mTargetMedalID > 80003 && mTargetMedalID < mMedalItemList.Count + 80000 - 2)
        {
            float tNum = (mTargetMedalID - 80003) * 105f / (62 * mMedalItemList.Count);

            // Stopping by name cancels a move still in progress, so one coroutine drives the
            // slider at a time.
            StopCoroutine("SliderMove");
            StartCoroutine("SliderMove", tNum);
        }
    }

    IEnumerator SliderMove(float param)
    {
        float dic = 0;
        //  移动方向
        if (param - mMedalListSlider.value > 0)
        {
            dic = 0.02f;
        }
        else
        {
            dic = -0.02f;
        }

        bool moveing = true;
        while (moveing)
        {
            if (Mathf.Abs(param - mMedalListSlider.value) < Mathf.Abs(dic))
            {
                mMedalListSlider.value = param;
                moveing = false;
            }
            else
            {
                mMedalListSlider.value += dic;
            }

            yield return 0;
        }
    }

    //  更新客户端缓存的图片
    public void Update_MedalIcon(string url)
    {
        byte[] mTextures;
        string mImageName;
        Texture2D texture;

        // Every list entry whose icon path equals url is reloaded, which fills the icons that
        // InitMedal missed.
        foreach (int key in mMedalItemList.Keys)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(key))
            {
                mImageName = "data/i/" + ToolsID2String.tran(Global.mInterClient.mItemDesp2[key].mIconID) + ImageFormat;
                if (mImageName == url)
                {
                    mTextures = Global.netload.LoadData(mImageName, 6914);
                    if (mTextures != null)
                    {
                        texture = Global.byte2texture(mTextures);
                        if (texture != null)
                        {
                            Material newShader = new Material(Item_Shader);
                            newShader.mainTexture = texture;
                            mMedalItemList[key].BTexture.material = newShader;
                        }
                    }
                }
            }
        }
        // A pending selected-medal icon also goes to mCurMedalIcon2, and the best-variant block
        // below can then replace it.
        if (mIconUpdateIconID != 0)
        {
            mImageName = "data/i/" + ToolsID2String.tran(mIconUpdateIconID) + ImageFormat;
            if (mImageName == url)
            {
                mTextures = Global.netload.LoadData(mImageName, 6914);
                if (mTextures != null)
                {
                    texture = Global.byte2texture(mTextures);
                    if (texture != null)
                    {
                        Material newShader = new Material(Item_Shader);
                        newShader.mainTexture = texture;
                        mCurMedalIcon.material = newShader;
                        mCurMedalIcon1.material = newShader;
                        mCurMedalIcon2.material = newShader;
                        mNextMedalIcon.material = newShader;
                        mIconUpdateIconID = 0;
                    }
                }
            }
        }
        if (mIconUpdateBestIconID != 0)
        {
            mImageName = "data/i/" + ToolsID2String.tran(mIconUpdateBestIconID) + ImageFormat;
            if (mImageName == url)
            {
                mTextures = Global.netload.LoadData(mImageName, 6914);
                if (mTextures != null)
                {
                    texture = Global.byte2texture(mTextures);
                    if (texture != null)
                    {
                        Material newShader = new Material(Item_Shader);
                        newShader.mainTexture = texture;
                        mCurMedalIcon2.material = newShader;
                        mIconUpdateBestIconID = 0;
                    }
                }
            }
        }

        int tID = 0;
        // The keys are copied first because matched entries are removed from the dictionary inside
        // the loop, and removing entries while enumerating the dictionary directly would throw.
        List<UITexture> tUITexture = new List<UITexture>(mMedalUpdateIconList.Keys);
        for (int i = 0; i < tUITexture.Count; i++)
        {
            tID = mMedalUpdateIconList[tUITexture[i]];
            mImageName = "data/i/" + ToolsID2String.tran(tID) + ImageFormat;
            if (mImageName == url)
            {
                mTextures = Global.netload.LoadData(mImageName, 6914);
                if (mTextures != null)
                {
                    texture = Global.byte2texture(mTextures);
                    if (texture != null)
                    {
                        Material newShader = new Material(Item_Shader);
                        newShader.mainTexture = texture;
                        tUITexture[i].material = newShader;
                        mMedalUpdateIconList.Remove(tUITexture[i]);
                        texture = null;
                    }
                }
            }
        }
    }

    public void MedalItemTip(int typeID)
    {
        mUiMsgReceive.itemTipPanel.Init(null, typeID, string.Empty, true, true, -1);
    }

    public void MedalLevelUp()
    {
        // If the first material's name contains 极品, the confirmation panel opens; otherwise the
        // request is sent directly.
        if (mNeedMedalName.text.IndexOf("极品") != -1)
        {
            mUpLevelTipsPanel.SetActive(true);
        }
        else
        {
            EnterMedalLevelUp();
        }
    }

    public void EnterMedalLevelUp()
    {
        // The code is 400 plus the level offset, so 80005 sends "404".
        Global.mInterClient.IconTalk("xunzhang", string.Empty, ((mTargetMedalID - 80001) + 400).ToString());
        CloseMedalLevelUp();
    }
    public void CloseMedalLevelUp()
    {
        mUpLevelTipsPanel.SetActive(false);
    }

    public void ShowExp()
    {
        mMedalExpPanel.SetActive(true);
    }
    public void CloseExp()
    {
        mMedalExpPanel.SetActive(false);
    }

    public void ShowMedalTips()
    {
        // Indexes mMedalDataList without a check, so this throws if the selected type has no data
        // row.
        InterItemDef tItemDef = Global.mInterClient.mItemDesp2[mMedalDataList[mTargetMedalID].mBestTypeID];
        mMedalPower.text = tItemDef.mComatEffectiveness.ToString();
        mMedalTips.gameObject.SetActive(true);
        mMedalTipsObj.gameObject.SetActive(true);
    }
    public void CloseMedalTips()
    {
        // Puts back the base medal's power after ShowMedalTips showed the best variant's value.
        InterItemDef tItemDef = Global.mInterClient.mItemDesp2[mTargetMedalID];
        mMedalPower.text = tItemDef.mComatEffectiveness.ToString();
        mMedalTips.gameObject.SetActive(false);
        mMedalTipsObj.gameObject.SetActive(false);
    }

    //  按钮按压声音的实现
    public void ClickSound()
    {
        Global.OpenCloseSound();
    }
}

//  勋章数据
public class MedalData
{
    /// <summary>
    /// Filled by MedalDataHander from the row fields typeid, jpgl and jpid.
    /// </summary>
    public int mTypeID;
    public float mBest;
    public int mBestTypeID;
    public float mAddNum;
}
