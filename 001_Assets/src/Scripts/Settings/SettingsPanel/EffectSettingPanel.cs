/*
 * Shows and stores the effect-tab options: five colour effect toggles, four single toggles, and a
 * choice among four visible-player counts. Each option lives in three places: a PlayerPrefs key, a
 * static field on DisplayMap, and the active state of a check-mark object; each handler updates
 * all three. Start copies PlayerPrefs into the check marks and fills in missing keys, setting
 * DisplayMap only for the default player count. The toggles flip using the check mark's current
 * state as the value, and comeback_Click writes defaults everywhere, reusing SelectLimit_20 for
 * the count.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectSettingPanel : MonoBehaviour
{
    /// <summary>
    /// Check marks for blue, purple, golden, orange and red effects, in that order; five entries
    /// are required.
    /// </summary>
    public List<GameObject> mEffectButtonList;

    /// <summary>
    /// One check mark per player-count choice: index 0 for no limit (-1), 1 for 20, 2 for 50 and 3
    /// for 0. The count handlers keep exactly one of them shown.
    /// </summary>
    public List<GameObject> mPeopleNumButtonList;

    /// <summary>
    /// These four marks serve the level, one-NPC, one-player and hide-wing options. Each mark's
    /// active state is read back as that option's current value.
    /// </summary>
    public GameObject mLevelFlag;

    public GameObject mOneNPCFlag;

    public GameObject mOnePlayerFlag;

    public GameObject mHideWingFlag;

    void Start()
    {
        
        // Colour effects default to on: a missing key or a stored 1 shows the mark, and any other
        // stored value hides it. Missing keys are not written here.
        if (!PlayerPrefs.HasKey("blue_effect_flag") || PlayerPrefs.GetInt("blue_effect_flag") == 1)
        {
            mEffectButtonList[0].SetActive(true);
        }
        else
        {
            mEffectButtonList[0].SetActive(false);
        }

        if (!PlayerPrefs.HasKey("purple_effect_flag") || PlayerPrefs.GetInt("purple_effect_flag") == 1)
        {
            mEffectButtonList[1].SetActive(true);
        }
        else
        {
            mEffectButtonList[1].SetActive(false);
        }

        if (!PlayerPrefs.HasKey("golden_effect_flag") || PlayerPrefs.GetInt("golden_effect_flag") == 1)
        {
            mEffectButtonList[2].SetActive(true);
        }
        else
        {
            mEffectButtonList[2].SetActive(false);
        }

        if (!PlayerPrefs.HasKey("orange_effect_flag") || PlayerPrefs.GetInt("orange_effect_flag") == 1)
        {
            mEffectButtonList[3].SetActive(true);
        }
        else
        {
            mEffectButtonList[3].SetActive(false);
        }

        if (!PlayerPrefs.HasKey("red_effect_flag") || PlayerPrefs.GetInt("red_effect_flag") == 1)
        {
            mEffectButtonList[4].SetActive(true);
        }
        else
        {
            mEffectButtonList[4].SetActive(false);
        }

        // These four options default to off. Unless the key holds 1, the mark is hidden and 0 is
        // written, so the key exists afterwards.
        if (PlayerPrefs.HasKey("level_flag") && PlayerPrefs.GetInt("level_flag") == 1)
        {
            mLevelFlag.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("level_flag", 0);
            mLevelFlag.SetActive(false);
        }

        if (PlayerPrefs.HasKey("oneNPC_flag") && PlayerPrefs.GetInt("oneNPC_flag") == 1)
        {
            mOneNPCFlag.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("oneNPC_flag", 0);
            mOneNPCFlag.SetActive(false);
        }

        if (PlayerPrefs.HasKey("onePlayer_flag") && PlayerPrefs.GetInt("onePlayer_flag") == 1)
        {
            mOnePlayerFlag.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("onePlayer_flag", 0);
            mOnePlayerFlag.SetActive(false);
        }

        if (PlayerPrefs.HasKey("hideWing_flag") && PlayerPrefs.GetInt("hideWing_flag") == 1)
        {
            mHideWingFlag.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("hideWing_flag", 0);
            mHideWingFlag.SetActive(false);
        }


        // A missing key or 20 stores 20 and also sets DisplayMap.mShowPlayerNum. The 50, -1 and 0
        // branches only set the marks, and any other stored value leaves all four marks as they
        // were.
        if (!PlayerPrefs.HasKey("show_player_num") || PlayerPrefs.GetInt("show_player_num") == 20)
        {
            PlayerPrefs.SetInt("show_player_num", 20);
            DisplayMap.mShowPlayerNum = 20;
            mPeopleNumButtonList[0].SetActive(false);
            mPeopleNumButtonList[1].SetActive(true);
            mPeopleNumButtonList[2].SetActive(false);
            mPeopleNumButtonList[3].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("show_player_num") == 50)
        {
            mPeopleNumButtonList[0].SetActive(false);
            mPeopleNumButtonList[1].SetActive(false);
            mPeopleNumButtonList[2].SetActive(true);
            mPeopleNumButtonList[3].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("show_player_num") == -1)
        {
            mPeopleNumButtonList[0].SetActive(true);
            mPeopleNumButtonList[1].SetActive(false);
            mPeopleNumButtonList[2].SetActive(false);
            mPeopleNumButtonList[3].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("show_player_num") == 0) { 
            mPeopleNumButtonList[0].SetActive(false);
            mPeopleNumButtonList[1].SetActive(false);
            mPeopleNumButtonList[2].SetActive(false);
            mPeopleNumButtonList[3].SetActive(true);
        }
    }

    void Update() { 
    
    }

    // 选择蓝色特效.
    public void SelectBlue()
    {
        // The mark's visibility is the current value. If it is shown (on), a click stores 0 and
        // clears the DisplayMap flag; otherwise it stores 1 and sets it. The other four colour
        // handlers repeat this on their own index, key and flag.
        if (mEffectButtonList[0].activeSelf)
        {
            mEffectButtonList[0].SetActive(false);
            PlayerPrefs.SetInt("blue_effect_flag", 0);
            DisplayMap.mBlueEffectFlag = false;
        }
        else
        {
            mEffectButtonList[0].SetActive(true);
            PlayerPrefs.SetInt("blue_effect_flag", 1);
            DisplayMap.mBlueEffectFlag = true;
        }
    }

    // 选择紫色特效.
    public void SelectPurple()
    {
        if (mEffectButtonList[1].activeSelf)
        {
            mEffectButtonList[1].SetActive(false);
            PlayerPrefs.SetInt("purple_effect_flag", 0);
            DisplayMap.mPurpleEffectFlag = false;
        }
        else
        {
            mEffectButtonList[1].SetActive(true);
            PlayerPrefs.SetInt("purple_effect_flag", 1);
            DisplayMap.mPurpleEffectFlag = true;
        }
    }

    // 选择金色特效.
    public void SelectGolden()
    {
        if (mEffectButtonList[2].activeSelf)
        {
            mEffectButtonList[2].SetActive(false);
            PlayerPrefs.SetInt("golden_effect_flag", 0);
            DisplayMap.mGoldenEffectFlag = false;
        }
        else
        {
            mEffectButtonList[2].SetActive(true);
            PlayerPrefs.SetInt("golden_effect_flag", 1);
            DisplayMap.mGoldenEffectFlag = true;
        }
    }

    // 选择橙色特效.
    public void SelectOrange()
    {
        if (mEffectButtonList[3].activeSelf)
        {
            mEffectButtonList[3].SetActive(false);
            PlayerPrefs.SetInt("orange_effect_flag", 0);
            DisplayMap.mOrangeEffectFlag = false;
        }
        else
        {
            mEffectButtonList[3].SetActive(true);
            PlayerPrefs.SetInt("orange_effect_flag", 1);
            DisplayMap.mOrangeEffectFlag = true;
        }
    }

    // 选择红色特效.
    public void SelectRed()
    {
        if (mEffectButtonList[4].activeSelf)
        {
            mEffectButtonList[4].SetActive(false);
            PlayerPrefs.SetInt("red_effect_flag", 0);
            DisplayMap.mRedEffectFlag = false;
        }
        else
        {
            mEffectButtonList[4].SetActive(true);
            PlayerPrefs.SetInt("red_effect_flag", 1);
            DisplayMap.mRedEffectFlag = true;
        }
    }

    // 不限制显示人数.
    public void SelectNoLimit() { 
        // Each count handler shows its own mark and hides the other three. It then saves the count
        // to PlayerPrefs and DisplayMap and calls SetHidePlayer on the map layer; -1 is the
        // no-limit value.
        mPeopleNumButtonList[0].SetActive(true);
        mPeopleNumButtonList[1].SetActive(false);
        mPeopleNumButtonList[2].SetActive(false);
        mPeopleNumButtonList[3].SetActive(false);
        PlayerPrefs.SetInt("show_player_num",-1);
        DisplayMap.mShowPlayerNum = -1;
        DisplayMap.mLayerMid.SetHidePlayer();
    }

    // 限制显示20个人.
    public void SelectLimit_20()
    {
        mPeopleNumButtonList[0].SetActive(false);
        mPeopleNumButtonList[1].SetActive(true);
        mPeopleNumButtonList[2].SetActive(false);
        mPeopleNumButtonList[3].SetActive(false);
        PlayerPrefs.SetInt("show_player_num", 20);
        DisplayMap.mShowPlayerNum = 20;
        DisplayMap.mLayerMid.SetHidePlayer();
    }

    // 限制显示50个人.
    public void SelectLimit_50()
    {
        mPeopleNumButtonList[0].SetActive(false);
        mPeopleNumButtonList[1].SetActive(false);
        mPeopleNumButtonList[2].SetActive(true);
        mPeopleNumButtonList[3].SetActive(false);
        PlayerPrefs.SetInt("show_player_num", 50);
        DisplayMap.mShowPlayerNum = 50;
        DisplayMap.mLayerMid.SetHidePlayer();
    }

    // 限制显示0个人.
    public void SelectLimit_0()
    {
        mPeopleNumButtonList[0].SetActive(false);
        mPeopleNumButtonList[1].SetActive(false);
        mPeopleNumButtonList[2].SetActive(false);
        mPeopleNumButtonList[3].SetActive(true);
        PlayerPrefs.SetInt("show_player_num", 0);
        DisplayMap.mShowPlayerNum = 0;
        DisplayMap.mLayerMid.SetHidePlayer();
    }

    public void SelectLevel()
    {
        // Same flip pattern as the colour toggles. RefreshGhostNameLevel then runs whichever way
        // the flag went.
        if (mLevelFlag.activeSelf)
        {
            PlayerPrefs.SetInt("level_flag", 0);
            DisplayMap.mLevelFlag = false;
            mLevelFlag.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("level_flag", 1);
            DisplayMap.mLevelFlag = true;
            mLevelFlag.SetActive(true);
        }
        DisplayMap.RefreshGhostNameLevel();
    }

    public void SelectHideWing()
    {
        // Flips hide-wing, then calls RefreshGhostCloth with 501 and 2 in either case.
        if (mHideWingFlag.activeSelf)
        {
            PlayerPrefs.SetInt("hideWing_flag", 0);
            DisplayMap.mHideWing = false;
            mHideWingFlag.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("hideWing_flag", 1);
            DisplayMap.mHideWing = true;
            mHideWingFlag.SetActive(true);
        }
        DisplayMap.RefreshGhostCloth(501, 2);
    }

    public void SelectOneNPC()
    {
        // Flips the one-NPC option, kept on DisplayMap as mUseNPCLast, then calls
        // RefreshGhostCloth with 500 and 0.
        if (mOneNPCFlag.activeSelf)
        {
            PlayerPrefs.SetInt("oneNPC_flag", 0);
            DisplayMap.mUseNPCLast = false;
            mOneNPCFlag.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("oneNPC_flag", 1);
            DisplayMap.mUseNPCLast = true;
            mOneNPCFlag.SetActive(true);
        }
        DisplayMap.RefreshGhostCloth(500, 0);
    }

    public void SelectOnePlayer()
    {
        // Flips the one-player option, kept on DisplayMap as mUsePlayerLast. RefreshGhostCloth is
        // then called with 501 and each second argument from 0 to 3.
        if (mOnePlayerFlag.activeSelf)
        {
            PlayerPrefs.SetInt("onePlayer_flag", 0);
            DisplayMap.mUsePlayerLast = false;
            mOnePlayerFlag.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("onePlayer_flag", 1);
            DisplayMap.mUsePlayerLast = true;
            mOnePlayerFlag.SetActive(true);
        }
        DisplayMap.RefreshGhostCloth(501, 0);
        DisplayMap.RefreshGhostCloth(501, 1);
        DisplayMap.RefreshGhostCloth(501, 2);
        DisplayMap.RefreshGhostCloth(501, 3);
    }

    // 恢复默认.
    public void comeback_Click()
    {
        // Defaults: all five colour effects on and the four single options off. Check marks,
        // PlayerPrefs and DisplayMap are all written so the three stay in step.
        mEffectButtonList[0].SetActive(true);
        mEffectButtonList[1].SetActive(true);
        mEffectButtonList[2].SetActive(true);
        mEffectButtonList[3].SetActive(true);
        mEffectButtonList[4].SetActive(true);
        mLevelFlag.SetActive(false);
        mOnePlayerFlag.SetActive(false);
        mOneNPCFlag.SetActive(false);
        mHideWingFlag.SetActive(false);
        PlayerPrefs.SetInt("hideWing_flag", 0);
        PlayerPrefs.SetInt("onePlayer_flag", 0);
        PlayerPrefs.SetInt("oneNPC_flag", 0);
        PlayerPrefs.SetInt("level_flag", 0);
        PlayerPrefs.SetInt("blue_effect_flag", 1);
        PlayerPrefs.SetInt("purple_effect_flag", 1);
        PlayerPrefs.SetInt("golden_effect_flag", 1);
        PlayerPrefs.SetInt("orange_effect_flag", 1);
        PlayerPrefs.SetInt("red_effect_flag", 1);

        DisplayMap.mHideWing = false;
        DisplayMap.mUseNPCLast = false;
        DisplayMap.mUsePlayerLast = false;
        DisplayMap.mLevelFlag = false;
        DisplayMap.mBlueEffectFlag = true;
        DisplayMap.mPurpleEffectFlag = true;
        DisplayMap.mGoldenEffectFlag = true;
        DisplayMap.mOrangeEffectFlag = true;
        DisplayMap.mRedEffectFlag = true;

        // SelectLimit_20 resets the count in all three places and calls SetHidePlayer. Names and
        // levels are then refreshed for the reset level flag.
        SelectLimit_20();
        DisplayMap.RefreshGhostNameLevel();
    }

    public void ButtonSound()
    {
        Global.OpenCloseSound();
    }
}
