/*
 * Drives one skill entry in a skill list. init copies a SkillDetail into the name, level,
 * experience bar, type badge and icon tint, and must run before OnClick, which reads that stored
 * detail. OnClick may ask Global.mInterClient for a description, then passes the item's transform
 * and detail to the shared Skill object. Update runs on its own and spins mLoading while the icon
 * has no texture.
 */
using UnityEngine;
using System.Collections.Generic;

public class skillItem : MonoBehaviour
{
    public UILabel uName;
    public UILabel uLevel;
    public UILabel uExpNum;
    
    public GameObject OtherButton; //提示界面里的其它操作按钮 
    public UISprite OtherSpr;
    public GameObject BuyButton; //提示界面里的购买按钮

	public UITexture spr;
    public UISlider Exp;
    public UISprite Skill_Type;

    public List<GameObject> StarArr = new List<GameObject>(); 

    public Skill _Skill;

    public RotaryContrillers _RotaryContrillers;

    public Transform SkillPanel;

    private string STR_LEVEL = "Lv.";
    private string STR_LEVEL_MAX = "已经达到最高级";

    public float mLoadingTime;

    public GameObject mLoading;

    public SkillDetail mSkillDetail;


    void Update()
    {
        if (!this.spr.gameObject.activeSelf && this.mLoading != null)
        {
            mLoading.SetActive(false);
        }
        if (this.mLoading != null)
        {
            if (this.spr.mainTexture == null)
            {
                // Elapsed time divided by timeScale builds up, and at 0.01 s the counter resets
                // and the indicator turns -8 degrees around Z. Only one step happens per frame, so
                // at 60 fps it turns 8 degrees a frame, about 480 degrees a second.
                this.mLoadingTime = this.mLoadingTime + (Time.deltaTime / Time.timeScale);
                if (this.mLoadingTime >= 0.01f)
                {
                    if (!this.mLoading.activeSelf)
                    {
                        this.mLoading.SetActive(true);
                    }
                    this.mLoadingTime = 0f;
                    this.mLoading.transform.Rotate(new Vector3(0f, 0f, -8f));
                }
            }
            else if (this.mLoading.activeSelf)
            {
                this.mLoading.SetActive(false);
            }
        }
    }

    public void init(SkillDetail skillDetail, Transform spTransform)
    {
        this.mSkillDetail = skillDetail;
        this.SkillPanel = spTransform;

        this.uName.text = this.mSkillDetail.mSkillName;
        // The font size and bar are reset on each call because later branches change them: the
        // label shrinks to 24 for IDs 106, 414 and 514, and several cases hide the bar.
        this.uLevel.fontSize = 26;
        this.Exp.gameObject.SetActive(true);
        if (this.mSkillDetail.mIsActive)
        {
            // These two IDs and level 3 count as maxed out. OnClick uses the same test to choose
            // which tip text to check.
            if (this.mSkillDetail.mSkillID == 100 || this.mSkillDetail.mSkillID == 800)
            {
                this.uLevel.text = "[00ff00]Lv.1 " + this.STR_LEVEL_MAX + "[-]";
                this.Exp.gameObject.SetActive(false);
            }
            else if (this.mSkillDetail.mSkillLevel == 3)
            {
                this.uLevel.text = "[00ff00]Lv.3 " + this.STR_LEVEL_MAX + "[-]";
                this.Exp.gameObject.SetActive(false);
            }
            else
            {
                // A level of -1 shows as Lv.1. It matches no case in the switch below, so the bar
                // stays visible.
                if (this.mSkillDetail.mSkillLevel != -1)
                {
                    this.uLevel.text = STR_LEVEL + this.mSkillDetail.mSkillLevel;
                }
                else
                {
                    this.uLevel.text = STR_LEVEL + "1";
                }

                float exp = this._Skill.get_skill_Exp(this.mSkillDetail.mSkillID, this.mSkillDetail.mSkillLevel, this.mSkillDetail.mCurExp);

                // A zero train value in mSkillDesp for the current level, looked up by skill ID,
                // hides the bar.
                switch (this.mSkillDetail.mSkillLevel)
                {
                    case 1:
                        if (Global.mInterClient.mSkillDesp[this.mSkillDetail.mSkillID].L1_train == 0)
                        {
                            Exp.gameObject.SetActive(false);
                        }
                        break;
                    case 2:
                        if (Global.mInterClient.mSkillDesp[this.mSkillDetail.mSkillID].L2_train == 0)
                        {
                            Exp.gameObject.SetActive(false);
                        }
                        break;
                    case 3:
                        if (Global.mInterClient.mSkillDesp[this.mSkillDetail.mSkillID].L3_train == 0)
                        {
                            Exp.gameObject.SetActive(false);
                        }
                        break;
                }

                // Results at or below zero become 0.
                if (exp <= 0)
                {
                    this.Exp.sliderValue = 0;
                }
                else
                {
                    this.Exp.sliderValue = exp;
                }

                // The counter is written only if the bar survived the checks above, e.g. "40/100"
                // for mCurExp 40 and mMaxExp 100.
                if (this.Exp.gameObject.activeSelf)
                {
                    this.uExpNum.text = mSkillDetail.mCurExp + "/" + mSkillDetail.mMaxExp;
                    this.uExpNum.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // Unlearned skills show how they are obtained instead of a level, and mCurLevel goes
            // into red markup for 202 and the rest. Their bar is hidden and their icon is tinted
            // to 20% grey.
            if (this.mSkillDetail.mSkillID == 106
            || this.mSkillDetail.mSkillID == 414
            || this.mSkillDetail.mSkillID == 514)
            {
                this.uLevel.text = "BOSS掉落或商城获得";
                this.uLevel.fontSize = 24;
            }
            else if (this.mSkillDetail.mSkillID == 202)
            {
                this.uLevel.text = "[ff0000]" + this.mSkillDetail.mCurLevel + "级技能书学习[-]";
            }
            else
            {
                this.uLevel.text = "[ff0000]" + this.mSkillDetail.mCurLevel + "级自动学习[-]";
            }
            this.Exp.gameObject.SetActive(false);
            this.spr.color = new Color(0.2f, 0.2f, 0.2f);
        }
        // The badge is picked first by these three IDs, then by mSkillType 0 versus any other
        // value.
        if (skillDetail.mSkillID == 514
            || skillDetail.mSkillID == 414
            || skillDetail.mSkillID == 106)
        {
            Skill_Type.spriteName = "zhong";
            Skill_Type.MakePixelPerfect();
        }
        else if (skillDetail.mSkillType == 0)
        {
            Skill_Type.spriteName = "zhu";
        }
        else
        {
            Skill_Type.spriteName = "pei";
        }

        Skill_Type.MakePixelPerfect();
    }

    public void OnClick()
    {
        if (mSkillDetail.mSkillID == 100 || mSkillDetail.mSkillID == 800 
            || mSkillDetail.mSkillLevel == 3 || !mSkillDetail.mIsActive)
        {

            // Maxed or locked skills need mTip and the rest need mNextTip. An empty one triggers
            // GetSkillDesp, which isn't awaited: ClickSkill runs right after either way.
            if (mSkillDetail.mTip == string.Empty)
            {
                Global.mInterClient.GetSkillDesp(mSkillDetail.mSkillID, 0);
            }
        }
        else
        {
            if (mSkillDetail.mNextTip == string.Empty)
            {
                Global.mInterClient.GetSkillDesp(mSkillDetail.mSkillID, 0);
            }
        }
        _Skill.ClickSkill(transform, mSkillDetail);
    }


    //stat 表示显示装备或者卸下 0--装备 其它--卸下
    public void SetOtherButton(int Stat)
    {
        if (Stat == 0)
        {
            OtherSpr.spriteName = "zhuangbei_a";
        }
        else
        {
            OtherSpr.spriteName = "xiexia_a";
        }
    }
}
