/*
 * Builds and drives a skill window. StartSkill walks the static SkillParam.data table and keeps
 * the rows the main character's job allows. It merges them with the learned skills and skill
 * definitions held by Global.mInterClient into SkillDetail records, each shown as a pooled
 * skillItem under a UIGrid. Items call back into ClickSkill, which fills the detail labels, stars
 * and action buttons and moves the highlight frame. Icons load through Global.netload, at build
 * time or later via Update_SkillIcon, and SkillParam.Init must have filled SkillName first because
 * names are read with the Dictionary indexer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using InterMsg;

/// <summary>
/// Every Inspector-wired label and sprite below is written only by ClickSkill; ItemArr and ItemPool
/// together hold every skillItem GameObject this window has created.
/// </summary>
public class Skill : MonoBehaviour
{

    public UIMsgReceive _UIMsgReceive;
    public UIGrid mItemList;
    /// <summary>
    /// Star sprites lit in list order by ClickSkill; their count caps how many stars can show.
    /// </summary>
    public List<GameObject> mCurSkillStar = new List<GameObject>();
    /// <summary>
    /// Items currently listed, in SkillParam.data row order; defaultClick depends on index 0
    /// existing.
    /// </summary>
    public List<skillItem> ItemArr = new List<skillItem>();
    /// <summary>
    /// Hidden items kept for reuse: StartSkill fills it and ItemHander takes from the front before
    /// instantiating new ones.
    /// </summary>
    private List<GameObject> ItemPool = new List<GameObject>();
    public GameObject skillItem;
    /// <summary>
    /// Shader for the material that carries each loaded icon texture; every icon gets its own new
    /// Material instance.
    /// </summary>
    public Shader Item_Shader;
    public SkillDataPanel DatePanel;//鼠标放置显示技能信息

    public Transform mTargetTip;//技能信息提示


    /// <summary>
    /// ID of the skill last passed to ClickSkill; FitOutSkill and removeRotaryButton act on it.
    /// </summary>
    public int mCurSkillID;
    SkillDetail mCurSkillDetail;
    public UILabel mCurSkillName;
    public UILabel mCurSkillNeedLevel;
    public UILabel mCurSkillNeedLevelTip;
    public UILabel mCurSkillNeedMagic;
    public UILabel mCurSkillCDTime;
    public UILabel mCurSkillTips;
    public UILabel mCurSkillState;
    public UILabel mCurSkillStateTip;
    public UISprite mSpecilButton;
    public GameObject mCurSkillOtherButton;
    /// <summary>
    /// Its spriteName doubles as state: "zhuangbei_a" makes FitOutSkill open the rotary selection,
    /// any other name makes it remove the skill from the rotary.
    /// </summary>
    public UISprite mCurSkillOtherButtonSprite;
    public UISprite mCurSkillType;

    public GameObject mNextSkillParamPanel;
    public UILabel mNextSkillNeedLevel;
    public UILabel mNextSkillNeedLevelTip;
    public UILabel mNextSkillNeedMagic;
    public UILabel mNextSkillNeedCDTime;
    public UILabel mNextSkillState;
    public UILabel mNextSkillTips;


    private float Start_PosX = -250;
    private float Gap_PosY = 150;

    /// <summary>
    /// Extension appended to every icon URL, e.g. skill 401 loads data/s/skill401.jpg.
    /// </summary>
    private string ImageFormat = ".jpg";
    public UISlider mScroll;
    /// <summary>
    /// Set to true 0.1 s after defaultClick has selected the first item, about 0.4 s after
    /// StartSkill ran.
    /// </summary>
    public bool GetData;

    // Use this for initialization
    void Start()
    {
        // The list is built before the gray cover is sized.
        StartSkill();
		
		// The cover sprite gets Screen.width + 1 by 769 pixels; on a 768-pixel-high screen
		// height_scale is 768/768 + 0.2 = 1.2, so x scale is 1.2 × the UI camera's orthographic
		// size and y scale is that size + 0.2.
		UISprite mGrayBGController = GrayBg.GetComponent<UISprite>();
		mGrayBGController.width = Screen.width + 1;
        mGrayBGController.height = 769;
        float height_scale = 768f / Screen.height;
		height_scale += 0.2f;
		GrayBg.transform.localScale = new Vector3(height_scale*UICamera.mainCamera.orthographicSize, UICamera.mainCamera.orthographicSize+0.2f, 1);
        BoxCollider mBC = GrayBg.GetComponent<Collider>() as BoxCollider;
        // Collider size is the sprite size multiplied by the scales just set, with zero depth.
        mBC.size = new Vector3(mGrayBGController.width * GrayBg.transform.localScale.x, mGrayBGController.height * GrayBg.transform.localScale.y, 0);
        // Offsets the cover by the negated local position of _UIMsgReceive.Windows.
        GrayBg.transform.localPosition = new Vector3(-_UIMsgReceive.Windows.transform.localPosition.x, -_UIMsgReceive.Windows.transform.localPosition.y, 0);
    }

    /// <summary>
    /// 更新技能图片
    /// </summary>
    public void Update_SkillIcon(string url)
    {
        // Applies an icon that finished loading: only data rows allowed for the job whose URL
        // equals url are used. The bytes are fetched again with LoadData, converted to a texture
        // and put on a new material for each item whose name matches that row's SkillName entry;
        // null bytes or texture change nothing.
        bool Is_OK = false;
        for (int i = 0; i < SkillParam.data.GetLength(0); i++)
        {
            int skill_id = SkillParam.data[i, 0];

            // Job filter shared with StartSkill: job 100 accepts IDs 101–199, job 101 accepts
            // 401–499, job 102 accepts 501–599, and each also accepts 100, 202 and 800. For
            // example skill 405 passes only for job 101.
            switch (Global.mInterClient.mMainCharacter.mJob)
            {
				//战士
				case 100:
                    if ((skill_id > 100 && skill_id < 200) || (skill_id == 100 || skill_id == 202 || skill_id == 800))
                    {
                        Is_OK = true;
                    }
                    else
                    {
                        Is_OK = false;
                    }
                    break;
				//法师
				case 101:
                    if ((skill_id > 400 && skill_id < 500) || (skill_id == 100 || skill_id == 202 || skill_id == 800))
                    {
                        Is_OK = true;
                    }
                    else
                    {
                        Is_OK = false;
                    }
                    break;
				//道士
				case 102:
                    if ((skill_id > 500 && skill_id < 600) || (skill_id == 100 || skill_id == 202 || skill_id == 800))
                    {
                        Is_OK = true;
                    }
                    else
                    {
                        Is_OK = false;
                    }
                    break;
            }
            if (Is_OK)
            {
                string this_url = "data/s/skill" + skill_id + ImageFormat;
                if (url == this_url)
                {
                    byte[] bt;
                    // This 4×4 texture is replaced by byte2texture's result whenever bytes arrive.
                    Texture2D mTextur = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    bt = Global.netload.LoadData(url, 1282);
                    if (bt != null)
                    {
                        mTextur = Global.byte2texture(bt);
                        if (mTextur != null)
                        {
                            for (int a = 0; a < ItemArr.Count; a++)
                            {
                                // Items are matched by display name rather than ID, so two skills
                                // sharing a name in SkillName would both receive this icon.
                                if (ItemArr[a].mSkillDetail.mSkillName == SkillParam.SkillName[skill_id.ToString()])
                                {
                                    Material mM = new Material(Item_Shader);
                                    mM.mainTexture = mTextur;
                                    ItemArr[a].spr.material = mM;
                                    ItemArr[a].spr.transform.localScale = Vector3.one;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 技能列表
    /// </summary>
    private void StartSkill()
    {
        // Rebuilds the list from scratch: current items are hidden and moved to ItemPool first, so
        // a repeated call reuses their GameObjects instead of adding to old entries.
        bool Is_OK = false;

        SkillDetail skillDetail;
        for (int i_a = 0; i_a < ItemArr.Count; i_a++)
        {
            ItemArr[i_a].gameObject.SetActive(false);
            ItemPool.Add(ItemArr[i_a].gameObject);
        }
        ItemArr.Clear();

        // Rows are visited in table order, which becomes the list order; row 100 passes every job
        // filter and comes first, so it is the item defaultClick selects.
        for (int i = 0; i < SkillParam.data.GetLength(0); i++)
        {
            int skill_id = SkillParam.data[i, 0];

            switch (Global.mInterClient.mMainCharacter.mJob)
            {
			case 100:
                    if ((skill_id > 100 && skill_id < 200) || (skill_id == 100 || skill_id == 202 || skill_id == 800))
                    {
                        Is_OK = true;
                    }
                    else
                    {
                        Is_OK = false;
                    }
                    break;
			case 101:
                    if ((skill_id > 400 && skill_id < 500) || (skill_id == 100 || skill_id == 202 || skill_id == 800))
                    {
                        Is_OK = true;
                    }
                    else
                    {
                        Is_OK = false;
                    }
                    break;
			case 102:
                    if ((skill_id > 500 && skill_id < 600) || (skill_id == 100 || skill_id == 202 || skill_id == 800))
                    {
                        Is_OK = true;
                    }
                    else
                    {
                        Is_OK = false;
                    }
                    break;
            }
            if (Is_OK)
            {
                // Column 1 is the type (0 passive, 1 active, as in SkillDetail.mSkillType), column
                // 3 the default required level and column 4 the star count.
                int mSkillType = SkillParam.data[i, 1];
                skillDetail = new SkillDetail();
                skillDetail.mCurMagic = 0;
                skillDetail.mCurLevel = SkillParam.data[i, 3];
                skillDetail.mSkillStar = SkillParam.data[i, 4];
                // Three cases: a learned skill takes level, experience and cost from the client's
                // records; skill 800 is always listed active with no cost; any other skill is
                // listed inactive with table values.
                if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(skill_id))
                {
                    InterSkill mInterSkill = Global.mInterClient.mMainCharacter.mSkills[skill_id] as InterSkill;

                    /// 技能说明
                    lock (Global.mInterClient.mSkillDesp)
                    {
                        if (Global.mInterClient.mSkillDesp.ContainsKey(skill_id))
                        {
                            InterSkillDef mInterSkillDef = Global.mInterClient.mSkillDesp[skill_id] as InterSkillDef;
                            // Integer arithmetic, multiplication before the division by 4: with
                            // spell_def 4, spell 10 and level 1, the current cost is 4 + 10×2/4 =
                            // 9 and the next cost 4 + 10×3/4 = 4 + 7 = 11. mNextMagic is set only
                            // below level 3 and otherwise stays -1.
                            skillDetail.mCurMagic = mInterSkillDef.spell_def + mInterSkillDef.spell * (mInterSkill.mLevel + 1) / 4;
                            if (mInterSkill.mLevel < 3)
                            {
                                skillDetail.mNextMagic = mInterSkillDef.spell_def + mInterSkillDef.spell * (mInterSkill.mLevel + 2) / 4;
                            }
                        }
                    }
                    skillDetail.mSkillID = mInterSkill.mTypeID;
                    skillDetail.mSkillLevel = mInterSkill.mLevel;
                    skillDetail.mCurExp = mInterSkill.mExp;
                    skillDetail.mSkillType = mSkillType;
                    skillDetail.mIsActive = true;
                    skillDetail.mCurCD = SkillParam.data[i, 2];
                    // mMaxExp comes back -1 at level 3 or when no definition exists.
                    skillDetail.mMaxExp = get_skill_max_Exp(skillDetail.mSkillID, skillDetail.mSkillLevel);
                    // At level 1 the table's column 3 level stays; from level 2 on, the
                    // requirement comes from the definition's L2_need or L3_need.
                    if (mInterSkill.mLevel > 1)
                    {
                        skillDetail.mCurLevel = get_skill_need_level(skillDetail.mSkillID, skillDetail.mSkillLevel);
                    }
                    ItemHander(skillDetail);
                }
                else if (skill_id == 800)//默认有的技能  置灰的属性与其他技能不一样
                {
                    skillDetail.mSkillID = skill_id;
                    skillDetail.mSkillLevel = 1;
                    // mCurExp of -1 marks a skill without server data.
                    skillDetail.mCurExp = -1;
                    skillDetail.mSkillType = mSkillType;
                    skillDetail.mIsActive = true;
                    skillDetail.mCurCD = 0;
                    skillDetail.mCurMagic = 0;
                    ItemHander(skillDetail);
                }
                else
                {
                    skillDetail.mSkillID = skill_id;
                    skillDetail.mSkillLevel = 1;
                    skillDetail.mCurExp = -1;
                    skillDetail.mSkillType = mSkillType;
                    skillDetail.mIsActive = false;
                    skillDetail.mCurCD = SkillParam.data[i, 2];
                    // Unlearned cost is column 6 plus column 5 × 2/4 in integer math; for row 104
                    // (5 and 3) that gives 3 + 10/4 = 3 + 2 = 5.
                    skillDetail.mCurMagic = SkillParam.data[i, 6] + SkillParam.data[i, 5] * 2 / 4;
                    ItemHander(skillDetail);
                }
            }
        }
		

		// Lays out every item SetItem parented to the grid.
		mItemList.Reposition();
        // defaultClick is started by name through Invoke, so renaming that method stops the
        // default selection without any compile error.
        Invoke("defaultClick", 0.3f);
    }
    /// <summary>
    /// Places the highlight frame at x 19 on the first item's row and clicks that item, which leads
    /// to ClickSkill; ItemArr must hold at least one entry by now. GetGuildTipData is then
    /// scheduled by name 0.1 s later.
    /// </summary>
    private void defaultClick()
    {
        mTargetTip.gameObject.SetActive(true);
        mTargetTip.localPosition = new Vector3(19, ItemArr[0].transform.localPosition.y, mTargetTip.localPosition.z);
        ItemArr[0].OnClick();
        Invoke("GetGuildTipData", 0.1f);
    }
    /// <summary>
    /// Only raises GetData; code reading that flag sees true once the default selection has run.
    /// </summary>
    private void GetGuildTipData()
    {
        GetData = true;
    }

	

	/// <summary>
	/// Produces one list item: requests bytes for data/s/skill&lt;ID&gt;.jpg, takes the oldest
	/// pooled item or instantiates the skillItem prefab, sets the name and hands over to SetItem.
	/// The icon material is assigned only when bytes arrived now and converted to a texture;
	/// otherwise none is assigned here and Update_SkillIcon can apply it later.
	/// </summary>
	private void ItemHander(SkillDetail skillDetail){

        Texture2D mTextur;
        byte[] bt = null;
        string url = "data/s/skill" + skillDetail.mSkillID + ImageFormat;
        bt = Global.netload.LoadData(url, 1282);
        GameObject item;
        if (ItemPool.Count > 0)
        {
            item = ItemPool[0];
            ItemPool.RemoveAt(0);

        }
        else
        {
            item = (GameObject)Instantiate(skillItem);
        }
        item.transform.localScale = Vector3.one;
        skillItem mskillItem = item.GetComponent<skillItem>();

        // The indexer throws KeyNotFoundException for an ID Init never added; the name must be set
        // before SetItem because SetItem builds the GameObject name from it.
        skillDetail.mSkillName = SkillParam.SkillName[skillDetail.mSkillID.ToString()];
        SetItem(item, skillDetail);
        if (bt != null)
        {
            mTextur = Global.byte2texture(bt);
            if (mTextur != null)
            {
                Material mM = new Material(Item_Shader);
                mM.mainTexture = mTextur;
                mskillItem.spr.material = mM;
                mskillItem.spr.transform.localScale = Vector3.one;
                mTextur = null;
            }
        }
	}

    /// <summary>
    /// Parents the item under the grid, resets its transform, links it to this window and to the
    /// rotary controller, initialises it with the detail and appends it to ItemArr. The name uses
    /// the count after Add, so the first item is "1_Item" followed by the skill name.
    /// </summary>
    private void SetItem(GameObject item, SkillDetail skillDetail)
    {
        skillItem mskillItem = item.GetComponent<skillItem>();
        item.transform.parent = mItemList.transform;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        mskillItem._Skill = this;
        mskillItem.init(skillDetail, this.transform);
        mskillItem._RotaryContrillers = _UIMsgReceive.Rotary;
        ItemArr.Add(mskillItem);
        item.name = (ItemArr.Count).ToString() + "_Item" + skillDetail.mSkillName;
    }


    //技能需要的经验技能技能
    int get_skill_max_Exp(int skill_id, int level)
    {
        // Experience needed to finish the given level: level 0 reads L1_train, 1 reads L2_train, 2
        // reads L3_train; level 3, any other level, or an ID absent from mSkillDesp returns -1.
        // The key scan stops at the first match.
        int skill_max_exp = -1;
        lock (Global.mInterClient.mMainCharacter.mSkills)
        {
            foreach (int id in Global.mInterClient.mSkillDesp.Keys)
            {
                if (id == skill_id)
                {
                    InterSkillDef mInterSkillDef = (InterSkillDef)Global.mInterClient.mSkillDesp[id];

                    if (level == 0)
                    {
                        skill_max_exp = mInterSkillDef.L1_train;
                    }
                    if (level == 1)
                    {
                        skill_max_exp = mInterSkillDef.L2_train;
                    }
                    if (level == 2)
                    {
                        skill_max_exp = mInterSkillDef.L3_train;
                    }
                    if (level == 3)
                    {
                        skill_max_exp = -1;
                    }

                    break;
                }
            }
        }
        return skill_max_exp;
    }

    //技能需要的等级
    int get_skill_need_level(int skill_id, int level)
    {
        // Player level required for a skill level: 1, 2 and 3 map to L1_need, L2_need and L3_need,
        // any other level (0, or 4 and above) to 0, and an unknown ID to -1. ClickSkill asks for
        // level + 1, so a level-3 skill gets 0.
        int skill_need_level = -1;
        lock (Global.mInterClient.mMainCharacter.mSkills)
        {
            foreach (int id in Global.mInterClient.mSkillDesp.Keys)
            {
                if (id == skill_id)
                {
                    InterSkillDef mInterSkillDef = (InterSkillDef)Global.mInterClient.mSkillDesp[id];
                    switch (level)
                    {
                        case 1:
                            skill_need_level = mInterSkillDef.L1_need;
                            break;
                        case 2:
                            skill_need_level = mInterSkillDef.L2_need;
                            break;
                        case 3:
                            skill_need_level = mInterSkillDef.L3_need;
                            break;
                        default:
                            skill_need_level = 0;
                            break;
                    }
                    break;
                }
            }
        }
        return skill_need_level;
    }

    //技能卡的百分比
    public float get_skill_Exp(int skill_id, int level, int exp)
    {
        // Progress fraction for an item's experience display: level 1 with 50 experience and
        // L2_train 200 gives 50/200 = 0.25; level 3 returns 1, and an unknown ID or level returns
        // -1. The value is returned from inside the lock and loop as soon as a level matches.
        float skill_Exp = -1;
        lock (Global.mInterClient.mMainCharacter.mSkills)
        {
            foreach (int id in Global.mInterClient.mSkillDesp.Keys)
            {
                if (id == skill_id)
                {
                    InterSkillDef mInterSkillDef = (InterSkillDef)Global.mInterClient.mSkillDesp[id];

                    if (level == 0)
                    {
                        return skill_Exp = ((float)exp) / (float)mInterSkillDef.L1_train;
                    }
                    if (level == 1)
                    {
                        return skill_Exp = ((float)exp) / (float)mInterSkillDef.L2_train;
                    }
                    if (level == 2)
                    {
                        return skill_Exp = ((float)exp) / (float)mInterSkillDef.L3_train;
                    }
                    if (level == 3)
                    {
                        return skill_Exp = 1;
                    }
                    
                }
            }
        }
        return skill_Exp;
    }

    string stringHander(string desp)
    {
        // Strips every "<br>" tag; null or empty input comes back unchanged.
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", string.Empty);
        }
        return desp;
    }

    public void UpdateSkillTips(Dictionary<string, object> param)
    {
        // Reads the four entries by key with direct casts, so each key must exist with an int or
        // string value.
        int param_iVersion = (int)param["iVersion"];
        int param_iSkillId = (int)param["iSkillId"];
        string param_strSkillDesp1 = (string)param["strSkillDesp1"];
        string param_strSkillDesp2 = (string)param["strSkillDesp2"];
        // A version of -1 leaves everything unchanged.
        if (param_iVersion == -1)
        {
            return;
        }
        for (int i = 0; i < ItemArr.Count; i++)
        {
            // The first item with this ID stores both tips for later ClickSkill calls, and the
            // detail labels are written at once without comparing against mCurSkillID.
            if (ItemArr[i].mSkillDetail.mSkillID == param_iSkillId)
            {
                ItemArr[i].mSkillDetail.mTip = param_strSkillDesp1;
                ItemArr[i].mSkillDetail.mNextTip = param_strSkillDesp2;
                mCurSkillTips.text = param_strSkillDesp1;
                mNextSkillTips.text = param_strSkillDesp2;
                break;
            }
        }
    }

    public void ClickSkill(Transform skillItem, SkillDetail skillDetail)
    {
        // Tips are cleared first so a skill without tips shows nothing; the method ends by sliding
        // the highlight frame with iTween to the clicked item's y over 0.3 s, keeping x 19 as in
        // defaultClick.
        mCurSkillTips.text = string.Empty;
        mNextSkillTips.text = string.Empty;
        mCurSkillDetail = skillDetail;
        mCurSkillID = skillDetail.mSkillID;
        mCurSkillName.text = skillDetail.mSkillName;
        // A required level or cost of 0 or below is displayed as 1 or 0.
        mCurSkillNeedLevel.text = skillDetail.mCurLevel > 0 ? skillDetail.mCurLevel.ToString() : "1";
        mCurSkillNeedMagic.text = skillDetail.mCurMagic > 0 ? skillDetail.mCurMagic.ToString() : "0";
        mCurSkillCDTime.text = skillDetail.mCurCD.ToString();
        mCurSkillTips.text = skillDetail.mTip;

        mNextSkillNeedCDTime.text = skillDetail.mCurCD.ToString();
        // Next-level fields use level + 1; the CD is shown unchanged for both levels.
        mNextSkillNeedLevel.text = get_skill_need_level(skillDetail.mSkillID, skillDetail.mSkillLevel + 1).ToString();
        mNextSkillNeedMagic.text = skillDetail.mNextMagic.ToString();
        mNextSkillState.text = (skillDetail.mSkillLevel + 1).ToString();
        mNextSkillTips.text = skillDetail.mNextTip;


        /// 透出技能等级
        int Star = skillDetail.mSkillStar;
        // Lights one sprite per step while Star stays positive: with 3 stars and 5 sprites the
        // first three show and the last two hide; stars beyond the sprite count are dropped.
        for (int i = 0; i < mCurSkillStar.Count; i++)
        {
            mCurSkillStar[i].SetActive(false);
            if (Star > 0)
            {
                mCurSkillStar[i].SetActive(true);
                Star--;
            }
        }


        /// 激活技能操作
        if (skillDetail.mIsActive)
        {
            // Learned skills and 800 show their level and the equip button, and the next-level
            // requirement gets NGUI colour markup, [ff0000] when the main character's level is
            // below it and [f7be00] otherwise. Unlearned skills hide the equip button and mark
            // state, tip and required level with [ff0000].
            mCurSkillOtherButton.SetActive(true);
            mCurSkillState.text = skillDetail.mSkillLevel.ToString();
            mCurSkillStateTip.text = "【当前效果】";

			mCurSkillNeedLevel.text = mCurSkillNeedLevel.text;
            mCurSkillNeedLevelTip.text = "需要等级：";
            if (Global.mInterClient.mMainCharacter.mLevel < get_skill_need_level(skillDetail.mSkillID, skillDetail.mSkillLevel + 1))
            {
                mNextSkillNeedLevel.text = "[ff0000]"+mNextSkillNeedLevel.text+"[-]";
                mNextSkillNeedLevelTip.text = "[ff0000]需要等级：[-]";
            }
            else
            {
                mNextSkillNeedLevel.text = "[f7be00]" + mNextSkillNeedLevel.text + "[-]";
                mNextSkillNeedLevelTip.text = "[f7be00]需要等级：[-]";
            }
            // Each active selection resets the toggle FitOutSkill reads to its equip state.
            mCurSkillOtherButtonSprite.spriteName = "zhuangbei_a";
            
        }
        else
        {
            mCurSkillOtherButton.SetActive(false);
            mCurSkillState.text = "[ff0000]未激活[-]";
            mCurSkillStateTip.text = "[ff0000]【当前效果】[-]";
            mCurSkillNeedLevel.text = "[ff0000]" + mCurSkillNeedLevel.text + "[-]";
            mCurSkillNeedLevelTip.text = "[ff0000]需要等级：[-]";
        }

        // Handler and visibility of the special button are cleared before the type branches, so a
        // buy or travel button from the previous selection never carries over.
        UIButtonMessage mUIButtonMessage = mSpecilButton.GetComponent<UIButtonMessage>();
        mUIButtonMessage.functionName = string.Empty;
        mSpecilButton.gameObject.SetActive(false);
        // Skills 514, 414 and 106 get "zhong" and, while unlearned, a button calling BuySkill; 202
        // gets "pei", no equip button, and while unlearned a button calling GoGetSkill; others get
        // "zhu" for type 0, else "pei" without equip button. Handlers are called by name string,
        // so BuySkill and GoGetSkill must keep their names.
        if (skillDetail.mSkillID == 514 || skillDetail.mSkillID == 414 || skillDetail.mSkillID == 106) //特殊技能处理
        {
            mCurSkillType.spriteName = "zhong";
            mCurSkillType.MakePixelPerfect();
            if (!skillDetail.mIsActive)
            {
                mUIButtonMessage.functionName = "BuySkill";
                mSpecilButton.spriteName = "goumai_ji";
                mSpecilButton.gameObject.SetActive(true);
                mSpecilButton.MakePixelPerfect();
            }
        }
        else if (skillDetail.mSkillID == 202)
        {
            mCurSkillType.spriteName = "pei";
            mCurSkillType.MakePixelPerfect();
            mCurSkillOtherButton.SetActive(false);
            if (!skillDetail.mIsActive)
            {
                mUIButtonMessage.functionName = "GoGetSkill";
                mSpecilButton.spriteName = "qianwang";
                mSpecilButton.gameObject.SetActive(true);
                mSpecilButton.MakePixelPerfect();
            }
        }
        else if (skillDetail.mSkillType == 0) //被动技能处理
        {
            mCurSkillType.spriteName = "zhu";
        }
        else
        {
            mCurSkillType.spriteName = "pei";
            mCurSkillOtherButton.SetActive(false);
        }



        // The next-level panel is hidden for skills 100 and 800, at level 3, for unlearned skills,
        // and when the definition's need for the next level is 0. The lookups cast mSkillDesp
        // entries directly, so every learned skill needs a definition there.
        bool IsHaveNextSkill = true;
        if (skillDetail.mSkillID == 100 || skillDetail.mSkillID == 800 || skillDetail.mSkillLevel == 3 || !skillDetail.mIsActive)
        {
            IsHaveNextSkill = false;
        }
        else
        {
            switch (skillDetail.mSkillLevel + 1)
            {
                case 1:
                    if (((InterSkillDef)Global.mInterClient.mSkillDesp[skillDetail.mSkillID]).L1_need == 0)
                    {
                        IsHaveNextSkill = false;
                    }
                    break;
                case 2:
                    if (((InterSkillDef)Global.mInterClient.mSkillDesp[skillDetail.mSkillID]).L2_need == 0)
                    {
                        IsHaveNextSkill = false;
                    }
                    break;
                case 3:
                    if (((InterSkillDef)Global.mInterClient.mSkillDesp[skillDetail.mSkillID]).L3_need == 0)
                    {
                        IsHaveNextSkill = false;
                    }
                    break;
            }
        }
        if (!IsHaveNextSkill)
        {
            mNextSkillParamPanel.SetActive(false);
        }
        else
        {
            mNextSkillParamPanel.SetActive(true);
        }



        /// 框框滚动
        iTween.MoveTo(mTargetTip.gameObject, iTween.Hash("position", new Vector3(19, skillItem.localPosition.y, mTargetTip.localPosition.z), "time", 0.3f, "islocal", true, "EaseType", iTween.EaseType.linear));
    }

    public void BuySkill()
    {
        // Passes message type 0x1012 with direction 2 to the UI receiver's "uiToui" method through
        // Unity's SendMessage; no skill ID is attached.
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 0x1012;
        param.msgDirection = 2;
        Global.mUIReceive.SendMessage("uiToui", param);
    }

    public void GoGetSkill()
    {
        // Hands a fixed link string to the XML link parser, which carries out the action it
        // encodes.
        string strTemp = "event:local_goto_tc_79_39_五灵传送使";
        _UIMsgReceive._xmlDataParse.ParseLinkText(strTemp, string.Empty, false, 0);

    }

    public void FitOutSkill()
    {
        // The equip button's sprite name chooses between selecting and removing.
        if (mCurSkillOtherButtonSprite.spriteName == "zhuangbei_a")
        {
            TrySkillSelect(mCurSkillID);
        }
        else
        {
            removeRotaryButton(mCurSkillID);
        }
    }

    /// <summary>
    /// Full-screen cover: Start sizes it, TrySkillSelect shows it and the confirm and close
    /// handlers hide it.
    /// </summary>
    public GameObject GrayBg;
    public UIPanel mGrayPanel;
    public GameObject enterButton;
    public void TrySkillSelect(int SkillID)
    {
        // Opens the rotary's slot selection for this skill with fixed arguments 1 and -1, then
        // shows the cover at z -160 using the negated x but unchanged y of Windows_BG's local
        // position.
        _UIMsgReceive.Rotary.ShowButtonSelect(SkillID, 1, -1);
        GrayBg.SetActive(true);
		GrayBg.transform.localPosition = new Vector3(-_UIMsgReceive.Windows_BG.transform.localPosition.x, _UIMsgReceive.Windows_BG.transform.localPosition.y, -160);
    }
    public void enterSkillSelect()
    {
        // Confirms the rotary selection, hides enterButton, re-parents it under this window and
        // hides the cover; CloseSkillSelect runs exactly the same steps.
        _UIMsgReceive.Rotary.EnterButtonSelect();
        enterButton.SetActive(false);
        enterButton.transform.parent = this.transform;
        GrayBg.SetActive(false);
    }
    public void CloseSkillSelect()
    {
        _UIMsgReceive.Rotary.EnterButtonSelect();
        enterButton.SetActive(false);
        enterButton.transform.parent = this.transform;
        GrayBg.SetActive(false);
    }
    public void removeRotaryButton(int id)
    {
		// Counts rotary buttons bound to this ID and records their smallest ButtonFlag, starting
		// from 10000; helper_removeButton runs only when more than two such buttons exist. Three
		// buttons with flags 5, 2 and 7 are removed with flag 2.
		int num = 0;
		int minFlag = 10000;
		for (int a = 0; a < _UIMsgReceive.Rotary.ButtonTrans.Count; a++)
		{
			if (_UIMsgReceive.Rotary.ButtonTrans[a].ButtonID == id)
			{
				if (_UIMsgReceive.Rotary.ButtonTrans[a].ButtonFlag < minFlag)
					minFlag = _UIMsgReceive.Rotary.ButtonTrans[a].ButtonFlag;
				num++;
			}
		}
		if (num > 2)
			_UIMsgReceive.Rotary.helper_removeButton(id, -1, minFlag);
        for (int i = 0; i < ItemArr.Count; i++)
        {
            if (ItemArr[i].mSkillDetail.mSkillID == id)
            {
                // For skills 103 and 104 whose learned record has mParam1 of 0, UseSkill is sent
                // with the main character's own ID as target.
                if (id == 103 || id == 104)
                {
                    lock (Global.mInterClient.mMainCharacter.mSkills)
                    {
                        if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(id))
                        {
                            InterSkill mInterSkill = Global.mInterClient.mMainCharacter.mSkills[id] as InterSkill;
                            if (mInterSkill != null && mInterSkill.mParam1 == 0)
                            {
                                Global.mInterClient.UseSkill(id, 0, 0, Global.mInterClient.mMainCharacter.mID, 0);
                            }
                        }
                    }
                }
				// Removing the selected skill switches its button back to the equip sprite, so the
				// next FitOutSkill call selects instead of removing.
				if(id == mCurSkillID)
				{	
					mCurSkillOtherButtonSprite.spriteName = "zhuangbei_a";	
				}
            }

        }
    } //移出游戏轮盘的技能按钮
    /// <summary>
    /// Sets every item's other-button state to 0, then to 1 for each item whose skill ID is bound
    /// to any rotary button; an item matched by several buttons is just set to 1 again.
    /// </summary>
    private void SetItemOtherButtonStat()
    {
        int a = 0;
        a = 0;
        while (a < ItemArr.Count)
        {
            ItemArr[a].SetOtherButton(0);
            a++;
        }

        for (int i = 0; i < _UIMsgReceive.Rotary.ButtonTrans.Count; i++)
        {
            a = 0;
            while (a < ItemArr.Count)
            {
                if (_UIMsgReceive.Rotary.ButtonTrans[i].ButtonID == ItemArr[a].mSkillDetail.mSkillID)
                    ItemArr[a].SetOtherButton(1);
                a++;
            }
        }
    }
    public void ClickSound()
    {
        Global.OpenCloseSound();
    }
}
/// <summary>
/// Per-item record built by StartSkill and read by ClickSkill; -1 in the numeric fields marks a
/// value never filled, such as mNextMagic at level 3 or mCurExp for skills without server data.
/// </summary>
public class SkillDetail
{
    public int mSkillID;
    public string mSkillName;
    /// <summary>
    /// Required player level: table column 3, or taken from the definitions once the skill is above
    /// level 1.
    /// </summary>
    public int mCurLevel = -1;
    public int mSkillLevel;
    public int mCurMagic = -1;
    public int mNextMagic = -1;
    public int mCurCD = -1;
    public int mCurExp = -1;
    public int mMaxExp = -1;
    public int mSkillType; //技能类型  0 被动 1主动
    /// <summary>
    /// Number of star sprites ClickSkill lights.
    /// </summary>
    public int mSkillStar;
    /// <summary>
    /// True for learned skills and for 800; drives the equip button, the colouring and the
    /// next-level panel.
    /// </summary>
    public bool mIsActive;
    public string mTip = string.Empty;
    public string mNextTip = string.Empty;
}
public class SkillDataPanel : MonoBehaviour //鼠标放置显示技能信息
{

    public UILabel Label_Explain;
    public UILabel Label_Level;
    public UILabel Label_Name;
    public UILabel Label_Type;
    public UILabel Label_Exp;

}
/// <summary>
/// Static lookup data: data holds one row per listable skill and SkillName maps ID strings to
/// display names. Every ID in data has a name, while named IDs such as 403 or 900 have no row and
/// are never listed.
/// </summary>
public class SkillParam
{
    /// <summary>
    /// Guards Init so a second call does not re-add keys, which Dictionary.Add would reject with
    /// ArgumentException.
    /// </summary>
    static bool Initflag = false;
    public static Dictionary<string, string> SkillName = new Dictionary<string, string>();
    public SkillParam() { }

    // skill_id,type,cd,level(x_def),star,magic(x_def),need_magic(更高级)
    public static int[,] data = new int[,]{
        {100,0,0,0,0,0,0},//普通攻击
		{800,0,0,0,0,0,0},//自动拾取
        {101,1,0,7,0,0,0},//初级剑法
		{102,1,0,9,0,0,0},//斩月攻杀
		{103,0,0,8,3,0,0},//斩月刺杀
		{104,0,0,28,4,5,3},//弧月剑法
		{105,0,10,41,4,15,0},//野蛮突袭
		{107,0,10,45,4,0,0},//逐日
        
        
        
		{401,0,0,7,2,4,4},//小炎球术
        {402,0,8,39,0,80,0},//天元拒
        {405,0,0,17,4,4,5},//怒雷天噬
        {406,0,3,25,0,69,30},//魔力穿梭
        {408,0,0,29,3,100,20},//炎球爆裂
        {409,0,0,11,3,60,25},//烈焰火网
        {410,0,0,44,3,300,80},//黑狱激光
        {411,0,0,54,4,16,0},//镇狱狂雷
        {412,0,0,49,0,180,30},//灵力护盾
        
        
		{501,0,0,29,0,15,0},//小圣疗术
        {502,1,0,8,0,0,0},//念力无限
        {503,0,0,25,3,15,0},//蛊毒术
        {504,0,0,7,3,4,5},//乾坤火符
        {505,0,0,11,4,20,20},//多元召唤
        {506,0,0,18,0,50,0},//隐形遁
        {507,0,0,59,0,60,0},//群体隐形遁
        {508,0,0,39,0,40,0},//乾坤魔御术
        {509,0,0,44,0,40,0},//乾坤防御术
        {512,0,0,54,0,60,10},//群体圣疗术
		{202,1,0,55,3,0,0},//五灵之力
        {106,0,10,-1,5,20,5},//烈火斩
        {414,0,0,-1,5,100,40},//大冰咆哮
        {514,0,0,-1,5,20,10},//群体施蛊术
    };

    public static void Init()
    {
        if (Initflag)
        {
            return;
        }
        Initflag = true;
        SkillName.Add("800", "自动拾取");
        SkillName.Add("202", "五灵之力");
        SkillName.Add("100", "普通攻击");
        // config.SongShen picks the alternative names for 102, 103 and 107; as Init runs once, the
        // names chosen on the first call stay.
        if (config.SongShen)
        {
            SkillName.Add("102", "斩月攻击");
            SkillName.Add("103", "斩月刺击");
            SkillName.Add("107", "逐日");
        }
        else
        {
            SkillName.Add("102", "斩月攻杀");
            SkillName.Add("103", "斩月刺杀");
            SkillName.Add("107", "逐日杀戮");
        }
        SkillName.Add("101", "初级剑法");
        
        SkillName.Add("104", "弧月剑法");
        SkillName.Add("105", "野蛮突袭");
        SkillName.Add("106", "烈火斩");


        /// 法师
        SkillName.Add("401", "小炎球术");
        SkillName.Add("402", "天元拒");
        SkillName.Add("403", "诱惑之光");
        SkillName.Add("404", "地狱火");
        SkillName.Add("405", "怒雷天噬");
        SkillName.Add("406", "魔力穿梭");
        SkillName.Add("407", "大火球");
        SkillName.Add("408", "炎球爆裂");
        SkillName.Add("409", "烈焰火网");
        SkillName.Add("410", "黑狱激光");
        SkillName.Add("411", "镇狱狂雷");
        SkillName.Add("412", "灵力护盾");
        SkillName.Add("413", "圣言术");
        SkillName.Add("414", "大冰咆哮");



        /// 道士
        SkillName.Add("501", "小圣疗术");
        SkillName.Add("502", "念力无限");
        SkillName.Add("503", "蛊毒术");
        SkillName.Add("504", "乾坤火符");
        SkillName.Add("505", "多元召唤");
        SkillName.Add("506", "隐形遁");
        SkillName.Add("507", "群体隐形遁");
        SkillName.Add("508", "乾坤魔御术");
        SkillName.Add("509", "乾坤防御术");
        SkillName.Add("510", "心灵启示");
        SkillName.Add("511", "困魔咒");
        SkillName.Add("512", "群体圣疗术");
        SkillName.Add("513", "无极召唤");
        SkillName.Add("514", "群体施蛊术");


        SkillName.Add("900", "雷光火雨");
        SkillName.Add("901", "开天辟地");
        SkillName.Add("902", "玄冰穿刺");
    }
}
public class skillDrag : MonoBehaviour
{
}
