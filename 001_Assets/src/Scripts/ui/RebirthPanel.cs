/*
 * Shows the main character's rebirth data and lets the player stage extra attribute points before
 * sending them. Nine attributes share one index order, 0 to 8: DC, MC, SC, AC, MAC, Dodge,
 * Accuracy, max HP, max MP. Label_AllNum, Label_NowNum, addPoint and addPoints all use this order.
 * Staged counts live in the add fields and reach Global.mInterClient only through EnterPoint. The
 * other Enter methods check coin or level locally and then send a clear, an extra-rebirth or a
 * rebirth request.
 */
using UnityEngine;
using System.Collections.Generic;

public class RebirthPanel : MonoBehaviour {

    public UILabel Label_Surplus;
    public List<UILabel> Label_AllNum = new List<UILabel>();
    public List<UILabel> Label_NowNum = new List<UILabel>();
    public UILabel Label_NowRebLevel;
    public UILabel Label_nextLevel;
    public UILabel Label_addAttribute;
    public UILabel Label_loseLevel;
    public UILabel Label_SuccessChance;
    public UILabel Label_handselReb;
    public UILabel Label_SurplusReb;
    public UILabel Label_RebNeedGameMoney;

    public GameObject AddsPanel;
    public UILabel Label_AddsInput;
    public UILabel Label_AddsMax;
    /// <summary>
    /// Attribute index the bulk-add panel is open for; -1 while it is closed.
    /// </summary>
    private int TargetID = -1;
    public GameObject ClearPointPanel;
    public GameObject AddRebNumPanel;
    public UILabel Label_AddRebInput;
    /// <summary>
    /// Staged increments per attribute, counted in steps; each is multiplied by its Incr value for
    /// display.
    /// </summary>
    private int addDc = 0;
    private int addMc = 0;
    private int addSc = 0;
    private int addAc = 0;
    private int addMAc = 0;
    private int addDodge = 0;
    private int addAccuracy = 0;
    private int addMaxHP = 0;
    private int addMaxMP = 0;

    public void SetDate()
    {
        // The rebirth level is read through a cast to InterMsg.InterGhost, so mMainCharacter must
        // be that type or the cast throws.
        Label_NowRebLevel.text = (((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mRebornLevel.ToString() + "转");
        Label_Surplus.text = Global.mInterClient.mMainCharacter.mRebornPropsPoint.ToString();
        Label_nextLevel.text = Global.mInterClient.mMainCharacter.mNeedLevel.ToString();
        Label_addAttribute.text = "+" + Global.mInterClient.mMainCharacter.mAddAttrPoint.ToString();
        Label_loseLevel.text = Global.mInterClient.mMainCharacter.mDownLevel.ToString();
        Label_SuccessChance.text = Global.mInterClient.mMainCharacter.mRebornSuccessProb.ToString();
        Label_handselReb.text = Global.mInterClient.mMainCharacter.mGiftRebornTimes.ToString();
        Label_SurplusReb.text = Global.mInterClient.mMainCharacter.mRemainRebornTimes.ToString();
        Label_RebNeedGameMoney.text = Global.mInterClient.mMainCharacter.mRebornNeedGameMoney.ToString();

        // Totals per attribute, in the shared index order; Label_AllNum needs at least nine
        // entries.
        Label_AllNum[0].text = Global.mInterClient.mMainCharacter.mDCReb.ToString();
        Label_AllNum[1].text = Global.mInterClient.mMainCharacter.mMCReb.ToString();
        Label_AllNum[2].text = Global.mInterClient.mMainCharacter.mSCReb.ToString();
        Label_AllNum[3].text = Global.mInterClient.mMainCharacter.mACReb.ToString();
        Label_AllNum[4].text = Global.mInterClient.mMainCharacter.mMACReb.ToString();
        Label_AllNum[5].text = Global.mInterClient.mMainCharacter.mDodgeReb.ToString();
        Label_AllNum[6].text = Global.mInterClient.mMainCharacter.mAccuracyReb.ToString();
        Label_AllNum[7].text = Global.mInterClient.mMainCharacter.mHPMAXReb.ToString();
        Label_AllNum[8].text = Global.mInterClient.mMainCharacter.mMPMAXReb.ToString();
        Update_Label_NowNum();
    }

    private void Update_Label_NowNum()
    {
        // Shows the staged amount over the step size: addDc 2 with IncrDCPoint 3 gives "6/3".
        Label_NowNum[0].text = (addDc * Global.mInterClient.mMainCharacter.IncrDCPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrDCPoint.ToString();
        Label_NowNum[1].text = (addMc * Global.mInterClient.mMainCharacter.IncrMCPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrMCPoint.ToString();
        Label_NowNum[2].text = (addSc * Global.mInterClient.mMainCharacter.IncrSCPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrSCPoint.ToString();
        Label_NowNum[3].text = (addAc * Global.mInterClient.mMainCharacter.IncrACPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrACPoint.ToString();
        Label_NowNum[4].text = (addMAc * Global.mInterClient.mMainCharacter.IncrMACPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrMACPoint.ToString();
        Label_NowNum[5].text = (addDodge * Global.mInterClient.mMainCharacter.IncrDodgePoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrDodgePoint.ToString();
        Label_NowNum[6].text = (addAccuracy * Global.mInterClient.mMainCharacter.IncrAccuracyPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrAccuracyPoint.ToString();
        Label_NowNum[7].text = (addMaxHP * Global.mInterClient.mMainCharacter.IncrHPMAXPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrHPMAXPoint.ToString();
        Label_NowNum[8].text = (addMaxMP * Global.mInterClient.mMainCharacter.IncrMPMAXPoint).ToString() + "/" + Global.mInterClient.mMainCharacter.IncrMPMAXPoint.ToString();
    }

    private void addPoint(int id)
    {
        // Ids outside 0 to 8 change nothing, but the labels are still refreshed.
        switch (id)
        {
            case 0:
                addDc += 1;
                break;
            case 1:
                addMc += 1;
                break;
            case 2:
                addSc += 1;
                break;
            case 3:
                addAc += 1;
                break;
            case 4:
                addMAc += 1;
                break;
            case 5:
                addDodge += 1;
                break;
            case 6:
                addAccuracy += 1;
                break;
            case 7:
                addMaxHP += 1;
                break;
            case 8:
                addMaxMP += 1;
                break;
        }

        Update_Label_NowNum();
    }

    private void addPoints(int id)
    {
        TargetID = id;
        AddsPanel.SetActive(true);
        int point = 0;
        switch (id)
        {
            case 0:
                // Integer division gives the whole steps the free points can pay for: 25 points at
                // 3 per step allow 8. An unknown id leaves the maximum at 0.
                point = Global.mInterClient.mMainCharacter.mRebornPropsPoint / Global.mInterClient.mMainCharacter.IncrDCPoint;
                break;
            case 1:
                point = Global.mInterClient.mMainCharacter.mRebornPropsPoint / Global.mInterClient.mMainCharacter.IncrMCPoint;
                break;
            case 2:
                point = Global.mInterClient.mMainCharacter.mRebornPropsPoint / Global.mInterClient.mMainCharacter.IncrSCPoint;
                break;
            case 3:
                point = Global.mInterClient.mMainCharacter.mRebornPropsPoint / Global.mInterClient.mMainCharacter.IncrACPoint;
                break;
            case 4:
                point = Global.mInterClient.mMainCharacter.mRebornPropsPoint / Global.mInterClient.mMainCharacter.IncrMACPoint;
                break;
            case 5:
                point = Global.mInterClient.mMainCharacter.mRebornPropsPoint / Global.mInterClient.mMainCharacter.IncrDodgePoint;
                break;
            case 6:
                point = Global.mInterClient.mMainCharacter.mRebornPropsPoint / Global.mInterClient.mMainCharacter.IncrAccuracyPoint;
                break;
            case 7:
                point = Global.mInterClient.mMainCharacter.mRebornPropsPoint / Global.mInterClient.mMainCharacter.IncrHPMAXPoint;
                break;
            case 8:
                point = Global.mInterClient.mMainCharacter.mRebornPropsPoint / Global.mInterClient.mMainCharacter.IncrMPMAXPoint;
                break;
        }
        Label_AddsMax.text = point.ToString();
    }

    private void EnterAddPanel()
    {
        // int.Parse throws if either label holds anything but a number.
        int point = int.Parse(Label_AddsInput.text);
        int poinMax = int.Parse(Label_AddsMax.text);
        // The maximum was set from the free points when the panel opened; an input of 0 or below
        // passes and stages nothing.
        if (point > poinMax)
        {
            Global.Alert("输入错误");
            return;
        }
        for (int i = 0; i < point; i++)
        {
            addPoint(TargetID);
        }
        CloseAddPanels();
    }

    private void CloseAddPanels()
    {
        // Resets both labels to "0" and TargetID to -1, so an EnterAddPanel without reopening
        // would apply to no attribute.
        AddsPanel.SetActive(false);
        Label_AddsMax.text = "0";
        Label_AddsInput.text = "0";
        TargetID = -1;
    }

    private void EnterPoint()
    {
        // Argument order differs from the index order: accuracy is passed before dodge here, while
        // addPoint uses 5 for dodge and 6 for accuracy.
        Global.mInterClient.RebornAttributeChange(101, addDc, addMc, addSc, addAc, addMAc, addAccuracy, addDodge, addMaxHP, addMaxMP);
    }          

    private void ClearPoint()
    {
        ClearPointPanel.SetActive(true);
    }

    private void EnterClearPoint()
    {
        // At least 999 mVCoin is required; the panel closes whether or not the request was sent.
        if (Global.mInterClient.mMainCharacter.mVCoin >= 999)
        {
            Global.mInterClient.RebornAttributeChange(100, 0, 0, 0, 0, 0, 0, 0, 0, 0);
        }
        else
        {
            Global.Alert("元宝不足，请充值");
        }
        CloseClearPoint();
    }

    private void CloseClearPoint()
    {
        ClearPointPanel.SetActive(false);
    }

    private void AddRebNum()
    {
        AddRebNumPanel.SetActive(true);
        // The input starts at "0" each time the panel opens.
        Label_AddRebInput.text = "0";
    }

    private void EnterAddRebNum()
    {
        int addNum = int.Parse(Label_AddRebInput.text);
        // The check scales with the number typed: 3 needs 2997 mVCoin. On failure the panel stays
        // open with its input; on success the request passes mGiftRebornTimes + 1 and the panel
        // closes.
        if (addNum * 999 > Global.mInterClient.mMainCharacter.mVCoin)
        {
            Global.Alert("元宝不足，请充值");
        }
        else 
        {
            Global.mInterClient.RebornUpdate(201, Global.mInterClient.mMainCharacter.mGiftRebornTimes + 1);
            CloseAddRebNum();
        }
    }

    private void CloseAddRebNum()
    {
        AddRebNumPanel.SetActive(false);
        Label_AddRebInput.text = "0";
    }

    private void EnterReb()
    {
        // The level is read through the InterGhost cast and must reach mNeedLevel, the value
        // SetDate shows in Label_nextLevel; otherwise only an alert appears.
        if (((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mLevel >= Global.mInterClient.mMainCharacter.mNeedLevel)
        {
            // Uses the same code 201 as the extra-rebirth request, but with 0 as the second
            // argument.
            Global.mInterClient.RebornUpdate(201, 0);
        }
        else 
        {
            Global.Alert("你的等级不足，加油哦亲!~~~");
        }
    }
}
