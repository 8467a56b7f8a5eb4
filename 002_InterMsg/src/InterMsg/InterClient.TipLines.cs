/*
 * Builds the HTML fragments for item tooltips. Each helper returns a string of makespan pieces,
 * each tagged with a style name and joined with "<br>" tags, or an empty string when there is
 * nothing to show, so callers can test Length before adding a separator. Requirement lines compare
 * the item definition against mMainCharacter's levels, job and gender, and choose an ok or fail
 * style for each. Consumable lines switch on the definition's SubType, and gem lines read the slot
 * layout from mHoldType and look stones up in mItemDesp2 under a lock on that dictionary.
 * ItemTipDissipative joins the name, duration, requirement, consumable, sell-price and description
 * pieces into a keyed dictionary, while the remaining equipment helpers each format one stat, and
 * the contrast variants pick its style by comparing it with another item's value.
 */
using System.Collections.Generic;

namespace InterMsg
{
    public partial class InterClient
    {
        /// <summary>
        /// Builds the requirement block in a fixed order: reborn level, then ordinary level or
        /// yuanshenlevel depending on mTypeID, then job, then gender for clothing. Each part uses
        /// "i_need_ok" when mMainCharacter meets it and "i_need_fail" otherwise, so every condition
        /// is shown separately. An empty string means no requirement applies.
        /// </summary>
        private string tip_make_need(InterItemDef item_define)
        {
            string ret = "";
            // A reborn requirement is shown only when mNeedParam2 is positive; zero means the item
            // has none.
            if (0 < item_define.mNeedParam2)
            {
                // Met when the character's mRebornLevel is at least mNeedParam2. Example: a need
                // of 2 with reborn 3 is ok, and a need of 2 with reborn 1 fails.
                if (item_define.mNeedParam2 <= mMainCharacter.mRebornLevel)
                {
                    ret += makespan("i_need_ok", PromptString.cItemNeedRebornLevel + item_define.mNeedParam2);
                }
                else
                {
                    ret += makespan("i_need_fail", PromptString.cItemNeedRebornLevel + item_define.mNeedParam2);
                }

                // Puts the level line that follows on its own line under the reborn line.
                if (ret.Length > 0)
                {
                    ret += "<br>";
                }
            }

            // Type IDs from 150000 to 310000 inclusive are checked against yuanshenlevel.
            // Everything outside that range is checked against the ordinary mLevel.
            if (item_define.mTypeID < 150000 || item_define.mTypeID > 310000)
            {
                if (item_define.mNeedParam <= mMainCharacter.mLevel)
                {
                    // A met requirement of zero prints nothing, so items with no level need add no
                    // line.
                    if (item_define.mNeedParam != 0)
                        ret += makespan("i_need_ok", PromptString.cItemNeedLevel + item_define.mNeedParam);
                }
                else
                {
                    // A shortfall in level still shows as met when the character's reborn level is
                    // above mNeedParam2. Example: need level 60, level 45, mNeedParam2 1 and
                    // reborn 2 gives "i_need_ok"; with reborn 1 the test 1 <= 1 holds and it shows
                    // "i_need_fail".
                    if (mMainCharacter.mRebornLevel <= item_define.mNeedParam2)
                    {
                        ret += makespan("i_need_fail", PromptString.cItemNeedLevel + item_define.mNeedParam);
                    }
                    else
                    {
                        ret += makespan("i_need_ok", PromptString.cItemNeedLevel + item_define.mNeedParam);
                    }
                }
            }
            else
            {
                // Unlike the ordinary level check, this one has no reborn override, so any
                // shortfall shows as failed.
                if (item_define.mNeedParam <= mMainCharacter.yuanshenlevel)
                {
                    if (item_define.mNeedParam != 0)
                        ret += makespan("i_need_ok", PromptString.cItemNeedYuanshenLevel + item_define.mNeedParam);
                }
                else
                {
                    ret += makespan("i_need_fail", PromptString.cItemNeedYuanshenLevel + item_define.mNeedParam);
                }
            }
            // Job codes 100, 101 and 102 map to the DC, MC and SC labels. Each job line carries
            // its own "<br/>" prefix, so it always starts on a new line. A matching job outside
            // those three codes prints nothing.
            if (item_define.mNeedType == mMainCharacter.mJob)
            {
                if (item_define.mNeedType == 100)
                    ret += makespan("i_need_ok", "<br/>职业需求:" + PromptString.cItemNeedDC);
                else if (item_define.mNeedType == 101)
                    ret += makespan("i_need_ok", "<br/>职业需求:" + PromptString.cItemNeedMC);
                else if (item_define.mNeedType == 102)
                    ret += makespan("i_need_ok", "<br/>职业需求:" + PromptString.cItemNeedSC);
            }
            else
            {
                // Zero means no job requirement. A nonzero code other than 100 to 102 also prints
                // nothing here.
                if (item_define.mNeedType != 0)
                {
                    if (item_define.mNeedType == 100)
                        ret += makespan("i_need_fail", "<br/>职业需求:" + PromptString.cItemNeedDC);
                    else if (item_define.mNeedType == 101)
                        ret += makespan("i_need_fail", "<br/>职业需求:" + PromptString.cItemNeedMC);
                    else if (item_define.mNeedType == 102)
                        ret += makespan("i_need_fail", "<br/>职业需求:" + PromptString.cItemNeedSC);
                }
            }

            // Gender is read only for clothing, from mResourceID. A nonzero value below 1000 uses
            // the male label, and gender 200 passes it. A value above 1000 uses the female label,
            // and gender 201 passes it. Exactly 1000, or 0, shows no gender line.
            if (InterItemDef.IsCloth(item_define.mTypeID))
            {
                if (item_define.mResourceID < 1000 && item_define.mResourceID != 0)
                {
                    if (mMainCharacter.mGender == 200)
                    {
                        // Gender lines, unlike job lines, add the break only when something is
                        // already above them.
                        if (ret.Length > 0)
                            ret += "<br>";
                        ret += makespan("i_need_ok", PromptString.cItemNeedGenderMale);
                    }
                    else
                    {
                        if (ret.Length > 0)
                            ret += "<br>";
                        ret += makespan("i_need_fail", PromptString.cItemNeedGenderMale);
                    }
                }
                else if (item_define.mResourceID > 1000)
                {
                    if (mMainCharacter.mGender == 201)
                    {
                        if (ret.Length > 0)
                            ret += "<br>";
                        ret += makespan("i_need_ok", PromptString.cItemNeedGenderFamale);
                    }
                    else
                    {
                        if (ret.Length > 0)
                            ret += "<br>";
                        ret += makespan("i_need_fail", PromptString.cItemNeedGenderFamale);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Formats the durability line. Both raw values are divided by 1000 and raised by one, then
        /// printed with no decimals. A positive current value shows "current/max". A consumable at
        /// zero shows "max/max", as if full. Any other item at zero or below shows the cItemBreak
        /// text in the fail style.
        /// </summary>
        private string tip_make_duration(InterItem item)
        {
            float dura = item.mDuration / 1000 + 1;
            float durMax = item.mDuraMax / 1000 + 1;
            if (item.mDuration > 0)
            {
                return makespan("i_duration", PromptString.cItemDura + dura.ToString("0") + "/" + durMax.ToString("0"));
            }
            else if (InterItemDef.IsDissipative(item.mTypeID))
            {
                return makespan("i_duration", PromptString.cItemDura + durMax.ToString("0") + "/" + durMax.ToString("0"));
            }
            else
            {
                return makespan("i_need_fail", PromptString.cItemBreak);
            }
        }

        /// <summary>
        /// Builds consumable effect text from the definition alone, with no item instance, so use
        /// counts come from mDurationMax rather than from a live item; tip_make_dissipative is the
        /// version that reads the item. SubTypes 6 and 12, and any value not listed, give an empty
        /// string.
        /// </summary>
        private string tip_make_dissipative1(InterItemDef item_define)
        {
            string ret = "";
            switch (item_define.SubType)
            {
                // SubTypes 1, 2 and 7 show HP and MP amounts under the cItemHPRevo and cItemMPRevo
                // labels. SubTypes 4, 5 and 8 below use the same layout with the K-suffixed
                // labels.
                case 1:
                case 2:
                case 7:
                    {
                        if (item_define.HPChange > 0)
                        {
                            ret += makespan("i_domain_base", PromptString.cItemHPRevo) +
                                   makespan("i_value_base", item_define.HPChange.ToString());
                        }

                        // The break is added only if an HP line already exists, so an MP-only item
                        // starts without a leading break.
                        if (item_define.MPChange > 0)
                        {
                            if (ret.Length > 0) ret += "<br>";
                            ret += makespan("i_domain_base", PromptString.cItemMPRevo) +
                                   makespan("i_value_base", item_define.MPChange.ToString());
                        }

                        // Only definitions with mDurationMax above 1 show a count, between the
                        // cItemCanUse and cItemCi labels. Single-use items show no count.
                        if (item_define.mDurationMax > 1)
                        {
                            ret += makespan("i_domain_base", PromptString.cItemCanUse) +
                                   makespan("i_value_base", item_define.mDurationMax.ToString()) +
                                   makespan("i_domain_base", PromptString.cItemCi);
                        }
                        break;
                    }
                case 4:
                case 5:
                case 8:
                    {
                        if (item_define.HPChange > 0)
                        {
                            ret += makespan("i_domain_base", PromptString.cItemHPRevoK) +
                                   makespan("i_value_base", item_define.HPChange.ToString());
                        }

                        if (item_define.MPChange > 0)
                        {
                            if (ret.Length > 0) ret += "<br>";
                            ret += makespan("i_domain_base", PromptString.cItemMPRevoK) +
                                   makespan("i_value_base", item_define.MPChange.ToString());
                        }

                        if (item_define.mDurationMax > 1)
                        {
                            ret += makespan("i_domain_base", PromptString.cItemCanUse) +
                                   makespan("i_value_base", item_define.mDurationMax.ToString()) +
                                   makespan("i_domain_base", PromptString.cItemCi);
                        }
                        break;
                    }
                // SubType 9 shows the name of the definition stored in mItemDesp2 under ZipType,
                // then ZipNumber on the next line. The lookup runs under a lock on that shared
                // dictionary. If ZipType is not a key, the section stays empty.
                case 9:
                    {
                        lock (mItemDesp2)
                        {
                            if (mItemDesp2.ContainsKey(item_define.ZipType))
                            {
                                InterItemDef sub_item_def = mItemDesp2[item_define.ZipType];

                                ret += makespan("i_domain_base", PromptString.cItemTipContent) +
                                       makespan("i_value_base", sub_item_def.mName);
                                ret += "<br>" + makespan("i_domain_base", PromptString.cItemTipNumber) +
                                       makespan("i_value_base", item_define.ZipNumber.ToString());
                            }
                        }
                        break;
                    }
                // SubType 10 reuses HPChange as the value under the cItemTipDownPK label.
                case 10:
                    {
                        ret += makespan("i_domain_base", PromptString.cItemTipDownPK) +
                               makespan("i_value_base", item_define.HPChange.ToString());
                        break;
                    }
                // SubType 11 inserts mAC after the literal prefix in both labels, with mHpRecover
                // and mMpRecover as the values. Example: mAC 5 and mHpRecover 20 put 5 into the
                // label text and show 20 as the value.
                case 11:
                    {
                        ret += makespan("i_domain_base", "每" + item_define.mAC + PromptString.cItemTipHPRevoPSec) +
                               makespan("i_value_base", item_define.mHpRecover.ToString()) +
                               makespan("i_domain_base", PromptString.cItemTipDian);
                        ret += "<br>" + makespan("i_domain_base", "每" + item_define.mAC + PromptString.cItemTipMPRevoPSec) +
                               makespan("i_value_base", item_define.mMpRecover.ToString()) +
                               makespan("i_domain_base", PromptString.cItemTipDian);
                        break;
                    }
                // SubType 13 shows mAC as a percentage; mAC 15 shows "15%".
                case 13:
                    {
                        ret += makespan("i_domain_base", PromptString.cItemTipAddProb) +
                               makespan("i_value_base", item_define.mAC + "%");
                        break;
                    }

                // SubTypes 3 and 30 show only the use count, and only when mDurationMax is above
                // 1.
                case 3:
                case 30:
                    {
                        if (item_define.mDurationMax > 1)
                        {
                            ret += makespan("i_domain_base", PromptString.cItemCanUse) +
                                   makespan("i_value_base", item_define.mDurationMax.ToString()) +
                                   makespan("i_domain_base", PromptString.cItemCi);
                        }
                        break;
                    }

                // These SubTypes produce no effect text.
                case 6:
                    break;
                case 12:
                    {
                        break;
                    }

            }
            return ret;
        }

        /// <summary>
        /// Works like tip_make_dissipative1, but takes the use count from the live item and adds
        /// SubTypes 20 and 12. SubTypes 6, 14 to 19 and any unlisted value give an empty string.
        /// </summary>
        private string tip_make_dissipative(InterItem item, InterItemDef item_define)
        {
            string ret = "";
            switch (item_define.SubType)
            {
                case 1:
                case 2:
                case 7:
                    {
                        if (item_define.HPChange > 0)
                        {
                            ret += makespan("i_domain_base", PromptString.cItemHPRevo) +
                                   makespan("i_value_base", item_define.HPChange.ToString());
                        }

                        if (item_define.MPChange > 0)
                        {
                            if (ret.Length > 0) ret += "<br>";
                            ret += makespan("i_domain_base", PromptString.cItemMPRevo) +
                                   makespan("i_value_base", item_define.MPChange.ToString());
                        }

                        // The remaining uses are the current unit's mDuration plus a full mDuraMax
                        // for each other unit in a stack of mZipNum. Example: mDuration 3,
                        // mDuraMax 5 and mZipNum 4 give 3 + 5 × 3 = 18. A stack of one shows
                        // mDuration alone.
                        if (item.mDuration > 1)
                        {
                            if (ret.Length > 0) ret += "<br>";
                            ret += makespan("i_domain_base", PromptString.cItemStellUse) +
                                   makespan("i_value_base", (item.mDuration + item.mDuraMax*(item.mZipNum - 1)).ToString()) +
                                   makespan("i_domain_base", PromptString.cItemCi);
                        }
                        else if (item.mDuration <= 0 && item_define.mDurationMax > 1)
                        {
                            ret += makespan("i_domain_base", PromptString.cItemCanUse) +
                                   makespan("i_value_base", item_define.mDurationMax.ToString()) +
                                   makespan("i_domain_base", PromptString.cItemCi);
                        }
                        break;
                    }
                case 4:
                case 5:
                case 8:
                    {
                        if (item_define.HPChange > 0)
                        {
                            ret += makespan("i_domain_base", PromptString.cItemHPRevoK) +
                                   makespan("i_value_base", item_define.HPChange.ToString());
                        }

                        if (item_define.MPChange > 0)
                        {
                            if (ret.Length > 0) ret += "<br>";
                            ret += makespan("i_domain_base", PromptString.cItemMPRevoK) +
                                   makespan("i_value_base", item_define.MPChange.ToString());
                        }

                        if (item.mDuration > 1)
                        {
                            if (ret.Length > 0) ret += "<br>";
                            ret += makespan("i_domain_base", PromptString.cItemStellUse) +
                                   makespan("i_value_base", (item.mDuration + item.mDuraMax*(item.mZipNum - 1)).ToString()) +
                                   makespan("i_domain_base", PromptString.cItemCi);
                        }
                        else if (item.mDuration <= 0 && item_define.mDurationMax > 1)
                        {
                            ret += makespan("i_domain_base", PromptString.cItemCanUse) +
                                   makespan("i_value_base", item_define.mDurationMax.ToString()) +
                                   makespan("i_domain_base", PromptString.cItemCi);
                        }
                        break;
                    }
                // SubType 20 shows the raw mDuration as the value under cItemCanGet.
                case 20:
                    {
                        ret += makespan("i_domain_base", PromptString.cItemCanGet) +
                               makespan("i_value_base", item.mDuration.ToString());
                        break;
                    }
                case 9:
                    {
                        lock (mItemDesp2)
                        {
                            if (mItemDesp2.ContainsKey(item_define.ZipType))
                            {
                                InterItemDef sub_item_def = mItemDesp2[item_define.ZipType];

                                ret += makespan("i_domain_base", PromptString.cItemTipContent) +
                                       makespan("i_value_base", sub_item_def.mName);
                                ret += "<br>" + makespan("i_domain_base", PromptString.cItemTipNumber) +
                                       makespan("i_value_base", item_define.ZipNumber.ToString());
                            }
                        }
                        break;
                    }
                case 10:
                    {
                        ret += makespan("i_domain_base", PromptString.cItemTipDownPK) +
                               makespan("i_value_base", item_define.HPChange.ToString());
                        break;
                    }
                case 11:
                    {
                        ret += makespan("i_domain_base", "每" + item_define.mAC + PromptString.cItemTipHPRevoPSec) +
                               makespan("i_value_base", item_define.mHpRecover.ToString()) +
                               makespan("i_domain_base", PromptString.cItemTipDian);
                        ret += "<br>" + makespan("i_domain_base", "每" + item_define.mAC + PromptString.cItemTipMPRevoPSec) +
                               makespan("i_value_base", item_define.mMpRecover.ToString()) +
                               makespan("i_domain_base", PromptString.cItemTipDian);
                        break;
                    }
                // SubType 12 shows the number mDuraMax, a space, and that many star characters; 3
                // gives "3 ★★★". Zero or a negative value gives the number and the space with no
                // stars.
                case 12:
                    {
                        string tmp = item.mDuraMax + " ";
                        for (int i = 0; i < item.mDuraMax; i++)
                        {
                            tmp += "★";
                        }
                        ret += makespan("i_domain_base", PromptString.cItemTipPingJi) +
                             makespan("i_value_base", tmp);
                        break;
                    }
                case 13:
                    {
                        ret += makespan("i_domain_base", PromptString.cItemTipAddProb) +
                               makespan("i_value_base", item_define.mAC + "%");
                        break;
                    }

                // Unlike SubTypes 1, 2, 4, 5, 7 and 8, the count here is mDuration alone and is
                // not multiplied across mZipNum.
                case 3:
                case 30:
                    {
                        if (item.mDuration > 1)
                        {
                            ret += makespan("i_domain_base", PromptString.cItemStellUse) +
                                   makespan("i_value_base", item.mDuration.ToString()) +
                                   makespan("i_domain_base", PromptString.cItemCi);
                        }
                        else if (item.mDuration <= 0 && item_define.mDurationMax > 1)
                        {
                            ret += makespan("i_domain_base", PromptString.cItemCanUse) +
                                   makespan("i_value_base", item_define.mDurationMax.ToString()) +
                                   makespan("i_domain_base", PromptString.cItemCi);
                        }
                        break;
                    }

                case 6:
                    break;
                case 14:
                    {
                        break;
                    }
                case 15:
                    {
                        break;
                    }
                case 16:
                    {
                        break;
                    }
                case 17:
                    {
                        break;
                    }
                case 18:
                    {
                        break;
                    }
                case 19:
                    {
                        break;
                    }
            }

            return ret;
        }

        /// <summary>
        /// Assembles a consumable tooltip as keyed HTML sections. "Name" holds the name, durability
        /// and requirements, each on a new line when present. "Dissipative" holds the effect text,
        /// "SellPrice" is present only when sell_price is true, and "Desp" holds the description.
        /// Each key is added at most once, and "Name", "Dissipative" and "Desp" are always present,
        /// even as empty strings.
        /// </summary>
        private Dictionary<string, string> ItemTipDissipative(InterItem item, InterItemDef item_define, bool sell_price)
        {
            Dictionary<string, string> show = new Dictionary<string, string>();
            string result = "";
            string back = "";

            result = tip_make_name(item, item_define);
            back = tip_make_duration(item);
            if (back.Length > 0)
                result += "<br>" + back;

            back = tip_make_need(item_define);
            if (back.Length > 0)
                result += "<br>" + back;

            show.Add("Name", result);

            // result is cleared before each section so one key's text never runs into the next.
            result = "";
            back = tip_make_dissipative(item, item_define);
            // The effect section starts with a break so it sits below the name block.
            if (back.Length > 0)
                result += "<br>" + back;

            show.Add("Dissipative", result);

            result = "";
            if (sell_price)
            {
                back = tip_make_sell_price(item, item_define);
                // Two breaks leave a blank line above the price.
                if (back.Length > 0)
                    result += "<br><br>" + back;
                show.Add("SellPrice", result);

                result = "";
            }

            // The description gets the cTipItemDescription label in front instead of a break. With
            // no description, this key holds an empty string.
            back = tip_make_desp(item_define);
            if (back.Length > 0)
                result += PromptString.cTipItemDescription + back;
            show.Add("Desp", result);

            return show;
        }

        /// <summary>
        /// Builds the gem slot block. Each of the four low bytes of mHoldType describes one slot,
        /// and a byte of 1 or more means the slot exists. For a real item, the stone IDs of
        /// existing slots are listed: 0 is an empty slot, and a known gem gets its name, base bonus
        /// and random bonus. With no item, one empty placeholder is shown per existing slot.
        /// Non-empty output is wrapped in the "i_upgrade_star" style.
        /// </summary>
        private string tip_make_gem_star(InterItem item, InterItemDef interItemDef)
        {
            string ret = string.Empty;
            string itemName = string.Empty;
            int index = -1;
            // A fixed run of spaces that indents every line in the block.
            string offset = "           ";
            if (item != null)
            {
                // When all four stone fields are negative the block stays empty, even if mHoldType
                // defines slots.
                if (item.mStone1 >= 0 || item.mStone2 >= 0 || item.mStone3 >= 0 || item.mStone4 >= 0)
                {
                    int[] stoneArray = { item.mStone1, item.mStone2, item.mStone3, item.mStone4 };
                    List<int> stoneIdList = new List<int>();
                    for (int i = 0; i < stoneArray.Length; i++)
                    {
                        // Byte i is taken by shifting 8 × i bits and masking with 255, then
                        // lowered by one so that a zero byte gives -1. Example: mHoldType 0x0201
                        // gives bytes 1, 2, 0, 0, so slots 0 and 1 exist and slots 2 and 3 are
                        // skipped.
                        index = (interItemDef.mHoldType >> (i * 8)) & 255;
                        index = index - 1;
                        if (index >= 0)
                        {
                            // Only existing slots are copied, so list position j is not the slot
                            // number when a lower slot is missing. With bytes 0 and 1, only
                            // mStone2 is kept, at position 0.
                            stoneIdList.Add(stoneArray[i]);
                        }
                    }
                    lock (mItemDesp2)
                    {
                        for (int j = 0; j < stoneIdList.Count; j++)
                        {
                            // An empty slot prints a placeholder line. Every slot but the last
                            // adds two extra breaks after it.
                            if (stoneIdList[j] == 0)
                            {
                                if(j == stoneIdList.Count - 1)
                                    ret += offset + "未镶嵌宝石" + "<br>";
                                else
                                    ret += offset + "未镶嵌宝石" + "<br>" + "<br>" + "<br>";
                                continue;
                            }
                            // A stone ID that is not a key in mItemDesp2 adds nothing, not even a
                            // break.
                            if (mItemDesp2.ContainsKey(stoneIdList[j]))
                            {
                                InterItemDef temp = mItemDesp2[stoneIdList[j]];
                                if (InterItemDef.IsGemStone(temp.mTypeID))
                                {
                                    itemName = temp.mName;
                                    ret += offset + itemName + "<br>";
                                    // The gem's base bonus is mDurationMax minus one, in
                                    // thousandths. Example: mDurationMax 51 gives 0.05, shown as
                                    // about +5%, and on equipment with mMaxHp 2000 the bracketed
                                    // amount is (int)(2000 × 0.05) = 100. A result of 0 or less
                                    // shows no base bonus line.
                                    float gemValue = (temp.mDurationMax - 1)/1000f;
                                    if (gemValue > 0)
                                    {
                                        //相应的属性加成
                                        //神甲宝石类型；星级*10 + 类型
                                        int gemType = temp.SubType%10;
                                        // Types 0 to 5 select HP, AC, MAC, DC, MC and SC. The AC
                                        // and attack types show a min-max range scaled from the
                                        // equipment definition's own values, with each end
                                        // truncated to int. Any other type shows no base line.
                                        switch (gemType)
                                        {
                                            case 0:
                                                {
                                                    ret += makespan("i_domain_base", offset + PromptString.cItemTipMaxHp + ": ");
                                                    ret += makespan("i_value_base", "+" + gemValue*100 + "%");
                                                    ret += makespan("i_value_base", "（" + (int)(interItemDef.mMaxHp*gemValue) + "）");
                                                }
                                                break;
                                            case 1:
                                                {
                                                    ret += makespan("i_domain_base", offset + PromptString.cItemTipActivateAC + ": ");
                                                    ret += makespan("i_value_base", "+" + gemValue*100 + "%");
                                                    ret += makespan("i_value_base", "（" + (int)(interItemDef.mAC*gemValue) + "-");
                                                    ret += makespan("i_value_base", (int)(interItemDef.mACMax*gemValue) + "）");
                                                }
                                                break;
                                            case 2:
                                                {
                                                    ret += makespan("i_domain_base", offset + PromptString.cItemTipActivateMAC + ": ");
                                                    ret += makespan("i_value_base", "+" + gemValue*100 + "%");
                                                    ret += makespan("i_value_base", "（" + (int)(interItemDef.mMAC*gemValue) + "-");
                                                    ret += makespan("i_value_base", (int)(interItemDef.mMACMax*gemValue) + "）");
                                                }
                                                break;
                                            case 3:
                                                {
                                                    ret += makespan("i_domain_base", offset + PromptString.cItemTipActivateDC + ": ");
                                                    ret += makespan("i_value_base", "+" + gemValue*100 + "%");
                                                    ret += makespan("i_value_base", "（" + (int)(interItemDef.mDC*gemValue) + "-");
                                                    ret += makespan("i_value_base", (int)(interItemDef.mDCMax*gemValue) + "）");
                                                }
                                                break;
                                            case 4:
                                                {
                                                    ret += makespan("i_domain_base", offset + PromptString.cItemTipActivateMC + ": ");
                                                    ret += makespan("i_value_base", "+" + gemValue*100 + "%");
                                                    ret += makespan("i_value_base", "（" + (int)(interItemDef.mMC*gemValue) + "-");
                                                    ret += makespan("i_value_base", (int)(interItemDef.mMCMax*gemValue) + "）");
                                                }
                                                break;
                                            case 5:
                                                {
                                                    ret += makespan("i_domain_base", offset + PromptString.cItemTipActivateSC + ": ");
                                                    ret += makespan("i_value_base", "+" + gemValue*100 + "%");
                                                    ret += makespan("i_value_base", "（" + (int)(interItemDef.mSC*gemValue) + "-");
                                                    ret += makespan("i_value_base", (int)(interItemDef.mSCMax*gemValue) + "）");
                                                }
                                                break;
                                        }
                                    }


                                    // The random bonus text starts with its own break. When it is
                                    // empty and this is not the last slot, an extra break takes
                                    // its place.
                                    string randomStr = CaculateRandomAttribute(item, interItemDef, temp, offset);
                                    ret += randomStr;
                                    if (j < stoneIdList.Count - 1 && string.IsNullOrEmpty(randomStr))
                                        ret += "<br>";
                                }
                                else
                                {
                                    // A stone that is found in mItemDesp2 but is not a gem type
                                    // shows cItemOneGemStone instead of stats, with no indent.
                                    ret += PromptString.cItemOneGemStone;
                                }
                                // Closes the entry of every stone that was found in mItemDesp2.
                                ret += "<br>";
                            }
                        }
                    }

                }
            }
            else
            {
                // With no item instance only the slot layout is known, so every existing slot is
                // shown as empty.
                List<int> stoneList = new List<int>();
                for (int i = 0; i < 4; i++)
                {
                    index = (interItemDef.mHoldType >> (i * 8)) & 255;
                    index = index - 1;
                    if (index >= 0)
                    {
                        stoneList.Add(0);
                    }
                }
                lock (mItemDesp2)
                {
                    for (int j = 0; j < stoneList.Count; j++)
                    {
                        if (stoneList[j] == 0)
                        {
                            if (j == stoneList.Count - 1)
                                ret += offset + "未镶嵌宝石" + "<br>";
                            else
                                ret += offset + "未镶嵌宝石" + "<br>" + "<br>" + "<br>";
                            continue;
                        }
                    }
                }
            }

            // A block with no visible slots returns an empty string rather than an empty styled
            // span.
            if (ret.Length > 0)
                return makespan("i_upgrade_star", ret);
            else
                return "";
        }

        /// <summary>
        /// Formats a gem's random bonus, taking its type and raw value from
        /// GemUtil.GetGemRandomTypeAndValue. For percent types the raw value is in thousandths: it
        /// is shown as value / 10 percent and multiplied into the equipment's base stats. Example:
        /// raw 50 on AC 100-200 shows "+5%" and "(5-10)". Fixed types show "+" and the raw value.
        /// An empty name from GemUtil.GetGemRandomName returns an empty string, and
        /// tip_make_gem_star relies on that to add its extra break.
        /// </summary>
        private string CaculateRandomAttribute(InterItem equipIt, InterItemDef equipItemDef, InterItemDef gemDef, string offset)
        {
            int gemRandomValue;
            GemRandomType randomType = GemUtil.GetGemRandomTypeAndValue(gemDef, out gemRandomValue);
            string value = string.Empty;
            switch (randomType)
            {
                case GemRandomType.CritRage:
                    {
                        value = gemRandomValue.ToString();
                    }
                    break;
                // DC percent bonuses go through HandleAttack, which chooses DC, MC or SC from the
                // gem's own type digit.
                case GemRandomType.DCPercent:
                    {
                        value = HandleAttack(equipIt, equipItemDef, gemDef, gemRandomValue / 1000f);
                    }
                    break;
                case GemRandomType.DCFixed:
                    {
                        value = gemRandomValue.ToString();
                    }
                    break;
                case GemRandomType.ACPercent:
                    {
                        value = GetPercentStr(equipItemDef.mAC, equipItemDef.mACMax, gemRandomValue / 1000f);
                    }
                    break;
                case GemRandomType.ACFixed:
                    {
                        value = gemRandomValue.ToString();
                    }
                    break;
                case GemRandomType.MACPercent:
                    {
                        value = GetPercentStr(equipItemDef.mMAC, equipItemDef.mMACMax, gemRandomValue / 1000f);
                    }
                    break;
                case GemRandomType.MACFixed:
                    {
                        value = gemRandomValue.ToString();
                    }
                    break;
                // Both ends are mMaxHp, so GetPercentStr returns a single number.
                case GemRandomType.HPPercent:
                    {
                        value = GetPercentStr(equipItemDef.mMaxHp, equipItemDef.mMaxHp, gemRandomValue / 1000f);
                    }
                    break;
                case GemRandomType.HPFixed:
                    {
                        value = gemRandomValue.ToString();
                    }
                    break;
            }
            string name = GemUtil.GetGemRandomName(randomType);
            if (string.IsNullOrEmpty(name))
                return string.Empty;

            string ret = "<br>";
            ret += makespan("i_domain_base", offset + name + ": ");
            // GemUtil.IsPercentRandom, not the switch above, decides whether the line is shown as
            // a percentage. A type the switch does not handle leaves value empty.
            bool isPer = GemUtil.IsPercentRandom(randomType);
            if (isPer)
            {
                ret += makespan("i_value_base", "+" + gemRandomValue / 10f + "%");
                ret += makespan("i_value_base", "（" + value + "）");
            }
            else
            {
                ret += makespan("i_value_base", ("+" + value));
            }

            return ret;
        }

        /// <summary>
        /// Chooses the attack range to scale from gemDef.SubType % 10: 3 uses DC, 4 uses MC and 5
        /// uses SC. Any other type returns an empty string.
        /// </summary>
        private string HandleAttack(InterItem equipIt, InterItemDef equipItemDef, InterItemDef gemDef, float value)
        {
            string ret = string.Empty;
            int gemType = gemDef.SubType % 10;
            switch (gemType)
            {
                case 3:
                    {
                        ret = GetPercentStr(equipItemDef.mDC, equipItemDef.mDCMax, value);
                    }
                    break;
                case 4:
                    {
                        ret = GetPercentStr(equipItemDef.mMC, equipItemDef.mMCMax, value);
                    }
                    break;
                case 5:
                    {
                        ret = GetPercentStr(equipItemDef.mSC, equipItemDef.mSCMax, value);
                    }
                    break;
            }

            return ret;
        }
        /// <summary>
        /// Scales a min-max pair by percent, truncating each end toward zero, and collapses it to
        /// one number when both ends agree. Example: 100 and 150 at 0.05 give 5 and 7, shown as
        /// "5-7"; 100 and 110 give 5 and 5, shown as "5".
        /// </summary>
        private string GetPercentStr(int baseDataDown, int baseDataUP, float percent)
        {
            int baseDown = (int)(baseDataDown * percent);
            int baseUp = (int)(baseDataUP * percent);
            if (baseDown == baseUp)
                return baseDown.ToString();
            else
                return baseDown + "-" + baseUp;
        }

        /// <summary>
        /// Formats a base stat range as "domain: min(+min_add)-max(+_add)(+plus)", adding each
        /// bonus only when it is positive. The line appears when min, max + _add or plus is
        /// positive; otherwise the result is empty. Example: min 5, max 10, _add 3 and the other
        /// bonuses 0 give "domain: 5-10(+3)".
        /// </summary>
        private string tip_make_equip_base_base(string domain, int min, int min_add, int max, int _add, int plus)
        {
            string retString = "";
            if (min > 0 || max + _add > 0 || plus > 0)
            {
                retString = makespan("i_domain_base", domain + ": ");
                retString += makespan("i_value_base", min.ToString());
                if (min_add > 0)
                {
                    retString += makespan("i_value_add", "(+" + min_add + ")");
                }

                retString += "-";
                retString += makespan("i_value_base", max.ToString());
                if (_add > 0)
                {
                    retString += makespan("i_value_add", "(+" + _add + ")");
                }

                if (plus > 0)
                {
                    retString += makespan("i_value_add", "(+" + plus + ")");
                }
            }
            return retString;
        }

        /// <summary>
        /// Alternative range format that shows both bonuses together after the range as
        /// "(min_add-_add)" in the "f29e0e" style, if either is positive. Example: 5-10 with
        /// bonuses 1 and 3 gives "5-10(1-3)". This version takes no plus argument.
        /// </summary>
        private string tip_make_equipment_base_base(string domain, int min, int min_add, int max, int _add)
        {
            string retString = "";
            if (min > 0 || max + _add > 0)
            {
                retString = makespan("i_domain_base", domain + ": ");
                retString += makespan("i_value_base", min.ToString());
                    retString += "-";
                retString += makespan("i_value_base", max.ToString());
                if (min_add > 0 || _add > 0)
                {
                    retString += makespan("f29e0e", "(" + min_add + "-" + _add + ")");
                }

            }
            return retString;
        }

        /// <summary>
        /// Range format styled by comparing max with Contrast. When max is below Contrast, the
        /// whole range, bonuses included, is plain text in one "i_need_fail" span. Above a positive
        /// Contrast, the numbers use "i_need_ok"; equal to Contrast, or with Contrast 0 or below,
        /// they use "i_value_base". Only max is compared, so min and the bonuses never change the
        /// style. Example: max 20 is ok against 15 and fails against 25.
        /// </summary>
        private string tip_make_equip_contrastColor(string domain, int min, int min_add, int max, int _add, int plus, float Contrast)
        {
            string retString = "";
            bool ChangeColor = false;
            string strStyle = "i_need_ok";
            if (min > 0 || max + _add > 0 || plus > 0)
            {
                if (max < Contrast) ChangeColor = true;
                if (max == Contrast || Contrast <= 0) strStyle = "i_value_base";
                if (ChangeColor)
                {
                    retString += min;
                    if (min_add > 0)
                    {
                        retString += "(+" + min_add + ")";
                    }

                    retString += "-";
                    retString += max;
                    if (_add > 0)
                    {
                        retString += "(+" + _add + ")";
                    }

                    if (plus > 0)
                    {
                        retString += "(+" + plus + ")";
                    }
                    retString = makespan("i_need_fail", retString);
                }
                else
                {
                    retString += makespan(strStyle, min.ToString());
                    if (min_add > 0)
                    {
                        retString += makespan("i_value_add", "(+" + min_add + ")");
                    }

                    retString += "-";
                    retString += makespan(strStyle, max.ToString());
                    if (_add > 0)
                    {
                        retString += makespan("i_value_add", "(+" + _add + ")");
                    }

                    if (plus > 0)
                    {
                        retString += makespan("i_value_add", "(+" + plus + ")");
                    }
                }
                retString = makespan("i_domain_base", domain + ": ") + retString;
            }
            return retString;
        }

        /// <summary>
        /// Single-value stat line compared with Contrast using the total _value + _add. plus and
        /// washadd join the bracketed bonus but count neither in the comparison nor in the test for
        /// showing the line. Example: _value 10, _add 2, plus 3 and unit "%" show "+10%(+5%)", and
        /// 12 is the value compared.
        /// </summary>
        private string tip_make_equip_base_adv_contrastColor(string domain, int _value, int _add,
                 float Contrast, string unit = "", int plus = 0, int washadd = 0)
        {
            string retString = "";
            bool ChangeColor = false;
            string strStyle = "i_need_ok";
            if (_value + _add > 0)
            {
                if (_value + _add < Contrast) ChangeColor = true;
                if (_value + _add == Contrast || Contrast <= 0) strStyle = "i_value_base";
                if (ChangeColor)
                {
                    retString += "+" + _value + unit;
                    if (plus > 0 || washadd > 0 || _add > 0)
                    {
                        retString += "(+" + (plus + washadd + _add) + unit + ")";
                    }
                    retString = makespan("i_need_fail", retString);
                }
                else
                {
                    retString += makespan(strStyle, "+" + _value + unit);
                    if (plus > 0 || washadd > 0 || _add > 0)
                    {
                        retString += makespan("i_value_add", "(+" + (plus + washadd + _add) + unit + ")");
                    }
                }
                retString = makespan("i_domain_adv", domain + ": ") + retString;
            }
            return retString;
        }

        /// <summary>
        /// The contrast version without any comparison. It is shown only when _value + _add is
        /// positive, with _add, plus and washadd summed into one bracket.
        /// </summary>
        private string tip_make_equip_base_adv(string domain, int _value, int _add, string unit = "", int plus = 0,
            int washadd = 0)
        {
            string retString = "";
            if (_value + _add > 0)
            {
                retString = makespan("i_domain_adv", domain + ": ");
                retString += makespan("i_value_base", "+" + _value + unit);
                if (plus > 0 || washadd > 0 || _add > 0)
                {
                    retString += makespan("i_value_add", "(+" + (plus + washadd + _add) + unit + ")");
                }
            }
            return retString;
        }

        /// <summary>
        /// Keeps _add in its own "f29e0e" bracket and puts plus + washadd in a second one. Example:
        /// value 10, _add 2 and plus 3 give "+10(+2)(+3)". A line where only plus or washadd is
        /// positive is not shown.
        /// </summary>
        private string tip_make_equipment_base_adv(string domain, int _value, int _add, string unit = "", int plus = 0,
            int washadd = 0)
        {
            string retString = "";
            if (_value + _add > 0)
            {
                retString = makespan("i_domain_adv", domain + ": ");
                if (_add > 0)
                {
                    retString += makespan("i_value_base", "+" + _value + unit);
                    retString += makespan("f29e0e", "(+" + _add + unit + ")");
                }
                else
                {
                    retString += makespan("i_value_base", "+" + _value + unit);
                }

                if (plus > 0 || washadd > 0)
                {
                    retString += makespan("f29e0e", "(+" + (plus + washadd) + unit + ")");
                }
            }
            return retString;
        }

        /// <summary>
        /// Shows a "domain:total" power line. With ChangeColor, the totals are compared: higher
        /// uses "i_need_ok", lower uses "i_need_fail" and equal uses "i_power", and the line is
        /// shown even when the total is zero. Without ChangeColor, it is shown in "i_power" only
        /// when the total is positive.
        /// </summary>
        private string tip_make_equip_base_Effectiveness(string domain, int _value, int _add, int contrast_value, int contrast_add, bool ChangeColor)
        {
            string retString = "";
            if (ChangeColor)
            {
                if (_value + _add > contrast_value + contrast_add)
                {
                    retString = makespan("i_need_ok", domain + ":" + (_value + _add));
                }
                else if (_value + _add < contrast_value + contrast_add)
                {
                    retString = makespan("i_need_fail", domain + ":" + (_value + _add));
                }
                else
                {
                    retString = makespan("i_power", domain + ":" + (_value + _add));
                }
            }
            else
            {
                if (_value + _add > 0)
                {
                    retString = makespan("i_power", domain + ":" + (_value + _add));
                }
            }
            return retString;
        }

        /// <summary>
        /// Builds the power line from the item's mComat_effectiveness, passed as the _add argument
        /// with a value of zero. When ChangeColor is set and both contrast objects are given, the
        /// contrast item's mComat_effectiveness is the value compared against.
        /// </summary>
        private string tip_make_equip_ComatEffectiveness(InterItem item,
                InterItemDef item_define, InterItem item_Icontrast, InterItemDef item_contrast, bool ChangeColor)
        {
            string retString = "";
            string backString = "";

            if (ChangeColor && item_Icontrast != null && item_contrast != null)
            {
                backString = tip_make_equip_base_Effectiveness(
                   PromptString.cItemTipPower,
                   0,
                   (int)item.mComat_effectiveness,
                   item_Icontrast.mComat_effectiveness,
                   0,
                   ChangeColor);
                if (backString.Length > 0)
                {
                    if (retString.Length > 0)
                        retString += "<br>";
                    retString += backString;
                }
            }
            else
            {
                // When ChangeColor is true but either contrast object is null, this call still
                // passes true with a contrast of 0, so any positive power shows as "i_need_ok".
                // When ChangeColor is false, only positive power is shown.
                backString = tip_make_equip_base_Effectiveness(
                       PromptString.cItemTipPower,
                       0,
                         (int)item.mComat_effectiveness,
                       0, 0, ChangeColor);
                if (backString.Length > 0)
                {
                    if (retString.Length > 0)
                        retString += "<br>";
                    retString += backString;
                }
            }

            return retString;
        }


    }
}
