/*
 * Builds the rich-text tooltip for an item and sends a set of simple requests to the server.
 * ItemTip chooses a builder by item kind. The equipment builder fills a dictionary of named
 * sections from helpers that each return a fragment or an empty string, and the fragments are
 * joined with "<br>". Plus-attribute bonuses are summed by reflection, but only for entries whose
 * unlock rule passes. Full-body enhancement extras scale with the upgrade level of the local
 * character or of another player, read under a lock on the map's ghost table. Each request method
 * writes its fields in order and sends the message.
 */
using System;
using System.Collections.Generic;

namespace InterMsg
{
    public partial class InterClient
    {
        /// <summary>
        /// Builds the attribute block of an equipment tooltip as rows joined by "&lt;br&gt;". It
        /// first picks the wash-pray source and stores the single bonus in one of eleven locals,
        /// chosen by the flag. It then renders each stat row with either the contrast helpers,
        /// which also get the compared item's values, or the plain helpers. Each row gets the
        /// definition's base value, the item's added and upgrade values, and the unlocked
        /// plus-attribute total from get_equip_plus_attr.
        /// </summary>
        private string tip_make_equip_base(InterItem item, InterItemDef item_define, InterItem item_Icontrast, InterItemDef item_contrast, bool ChangeColor, int targetId)
        {
            string tip = "";
            string str = "";
            int luck_value = 0;
            int DC = 0;
            int MC = 0;
            int SC = 0;
            int AC = 0;
            int MAC = 0;
            int HP = 0;
            int WASHPRAYADD_AC = 0;
            int WASHPRAYADD_MAC = 0;
            int WASHPRAYADD_DC = 0;
            int WASHPRAYADD_MC = 0;
            int WASHPRAYADD_SC = 0;
            // Items of the own character, and a targetId of -1 (ItemTip's default), read the
            // mWashPray fields. Another player's item reads the lowercase washpray fields. Only
            // one local receives the bonus. A flag outside 0 to 10 leaves all eleven locals at
            // zero, so no wash-pray bonus shows.
            if (targetId == mMainCharacter.mID || targetId == -1)
            {
                switch (item.mWashPrayflags)
                {
                    case 0:
                        DC = item.mWashPrayAdd;
                        break;
                    case 1:
                        MC = item.mWashPrayAdd;
                        break;
                    case 2:
                        SC = item.mWashPrayAdd;
                        break;
                    case 3:
                        AC = item.mWashPrayAdd;
                        break;
                    case 4:
                        MAC = item.mWashPrayAdd;
                        break;
                    case 5:
                        HP = item.mWashPrayAdd;
                        break;
                    case 6:
                        WASHPRAYADD_AC = item.mWashPrayAdd;
                        break;
                    case 7:
                        WASHPRAYADD_MAC = item.mWashPrayAdd;
                        break;
                    case 8:
                        WASHPRAYADD_DC = item.mWashPrayAdd;
                        break;
                    case 9:
                        WASHPRAYADD_MC = item.mWashPrayAdd;
                        break;
                    case 10:
                        WASHPRAYADD_SC = item.mWashPrayAdd;
                        break;
                }
            }
            else
            {
                // Same flag-to-local mapping as above, read from the washpray fields of another
                // player's item.
                switch (item.washprayflags)
                {
                    case 0:
                        DC = item.washprayadd;
                        break;
                    case 1:
                        MC = item.washprayadd;
                        break;
                    case 2:
                        SC = item.washprayadd;
                        break;
                    case 3:
                        AC = item.washprayadd;
                        break;
                    case 4:
                        MAC = item.washprayadd;
                        break;
                    case 5:
                        HP = item.washprayadd;
                        break;
                    case 6:
                        WASHPRAYADD_AC = item.washprayadd;
                        break;
                    case 7:
                        WASHPRAYADD_MAC = item.washprayadd;
                        break;
                    case 8:
                        WASHPRAYADD_DC = item.washprayadd;
                        break;
                    case 9:
                        WASHPRAYADD_MC = item.washprayadd;
                        break;
                    case 10:
                        WASHPRAYADD_SC = item.washprayadd;
                        break;
                }
            }
            // The contrast branch runs only when colouring is requested and both the compared item
            // and its definition are non-null. Otherwise the plain branch renders the same rows
            // without comparison values, so a null contrast object never reaches the contrast
            // helpers.
            if ((ChangeColor == true) && (item_Icontrast != null) && (item_contrast != null))
            {
                // The locals feed rows by position, not by name. WASHPRAYADD_AC and
                // WASHPRAYADD_MAC go to the AC row, WASHPRAYADD_DC and WASHPRAYADD_MC to MAC, DC
                // and MC to DC, SC and AC to MC, MAC and HP to SC, and WASHPRAYADD_SC to max HP.
                // The plain branch uses the same layout, so both branches must change together.
                // Only the compared definition's max value is passed for comparison.
                str = tip_make_equip_contrastColor(PromptString.cItemTipAC, item_define.mAC, WASHPRAYADD_AC, item_define.mACMax, (item.mAddAC) + WASHPRAYADD_MAC, (item.mUpdAC) + get_equip_plus_attr(item, item_define, "mACMax"), item_contrast.mACMax);
                // A helper returns an empty string when it has nothing to show. Checking Length
                // before appending keeps the block free of leading or doubled "<br>" separators.
                // Every row below follows this pattern.
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }

                str = tip_make_equip_contrastColor(PromptString.cItemTipMAC, item_define.mMAC, WASHPRAYADD_DC, item_define.mMACMax, (item.mAddMAC) + WASHPRAYADD_MC, (item.mUpdMAC) + get_equip_plus_attr(item, item_define, "mMACMax"), item_contrast.mMACMax);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_contrastColor(PromptString.cItemTipDC, item_define.mDC, DC, item_define.mDCMax, (item.mAddDC) + MC, (item.mUpdDC) + get_equip_plus_attr(item, item_define, "mDCMax"), item_contrast.mDCMax);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_contrastColor(PromptString.cItemTipMC, item_define.mMC, SC, item_define.mMCMax, (item.mAddMC) + AC, (item.mUpdMC) + get_equip_plus_attr(item, item_define, "mMCMax"), item_contrast.mMCMax);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_contrastColor(PromptString.cItemTipSC, item_define.mSC, MAC, item_define.mSCMax, (item.mAddSC) + HP, (item.mUpdSC) + get_equip_plus_attr(item, item_define, "mSCMax"), item_contrast.mSCMax);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                // Luck rows appear only for ordinary equipment, meaning not magic equipment,
                // gemstones or YuanShen equipment.
                if (InterItemDef.IsEquipment(item.mTypeID) && !InterItemDef.IsMagicEquipment(item.mTypeID) && !InterItemDef.IsGemStone(item.mTypeID) && !InterItemDef.IsYuanShenEquip(item.mTypeID))
                {
                    // Net luck is definition luck plus item luck minus curse. For example, 3 + 1 -
                    // 2 = 2 shows a luck row of 2. By contrast, 1 + 0 - 3 = -2 shows an unluck row
                    // of 2. A net of zero shows neither row.
                    luck_value = item_define.mLuck + item.mLuck - item_define.mCurse;
                    // The compared value uses the same formula on the compared item and its
                    // definition, so both sides are net of curse.
                    int diff_luck = item_contrast.mLuck + item_Icontrast.mLuck - item_contrast.mCurse;
                    if (luck_value > 0)
                    {
                        str = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipLuck, luck_value, 0, diff_luck, "", get_equip_plus_attr(item, item_define, "mLuck"), 0);
                        if (str.Length > 0)
                        {
                            if (tip.Length > 0)
                                tip += "<br>";
                            tip += str;
                        }
                    }
                    else if (luck_value < 0)
                    {
                        // Both the item's value and the compared value are negated, so the unluck
                        // row receives the magnitude of the item's negative net.
                        str = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipUnluck, -luck_value, 0, -diff_luck, "", get_equip_plus_attr(item, item_define, "mLuck"), 0);
                        if (str.Length > 0)
                        {
                            if (tip.Length > 0)
                                tip += "<br>";
                            tip += str;
                        }
                    }
                }
                // Accuracy and dodge add the definition value to the item's own value. The
                // unlocked plus total is passed as a separate argument.
                str = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipAcc, item_define.mAccuracy + item.mPAccuracy, 0, item_contrast.mAccuracy + item_Icontrast.mPAccuracy, "", get_equip_plus_attr(item, item_define, "Accuracy"), 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipDodge, item_define.mDodge + item.mPDodge, 0, item_contrast.mDodge + item_Icontrast.mPDodge, "", get_equip_plus_attr(item, item_define, "Dodge"), 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                // Crit rate comes only from the item instance, and the row is skipped entirely
                // when it is zero or negative. The compared value is the compared item's crit
                // rate.
                if (item.mCritRate > 0)
                {
                    str = tip_make_equip_base_adv_contrastColor(PromptString.cItemCriteRate, item.mCritRate, 0, item_Icontrast.mCritRate, "", 0, 0);
                    if (str.Length > 0)
                    {
                        if (tip.Length > 0)
                            tip += "<br>";
                        tip += str;
                    }
                }
                // Magic resistance is scaled to a percentage of mMaxMagicAnti, which must be
                // nonzero for the division. For example, 5 of 20 gives 5 * 100 / 20 = 25, shown
                // with a % suffix. The plus-attribute total is scaled the same way before being
                // passed.
                str = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipMDodge, (int)(item_define.mAntiMagic * 100 / mMaxMagicAnti), 0, (int)(item_contrast.mAntiMagic * 100 / mMaxMagicAnti), "%", (int)(get_equip_plus_attr(item, item_define, "AntiMagic") * 100 / mMaxMagicAnti), 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                // Poison resistance and its plus total are multiplied by 10 to show a percentage,
                // so 3 is shown as 30%.
                str = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipPosionDodge, item_define.mAntiPoison * 10, 0, item_contrast.mAntiPoison * 10, "%", get_equip_plus_attr(item, item_define, "AntiPosion") * 10, 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                // Max HP combines the definition value, the item's added HP, the unlocked plus
                // total and WASHPRAYADD_SC. Max MP below has no wash-pray term.
                str = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipMaxHp, item_define.mMaxHp, item.mAddHp, item_contrast.mMaxHp, "", get_equip_plus_attr(item, item_define, "MaxHP"), WASHPRAYADD_SC);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipMaxMp, item_define.mMaxMp, item.mAddMp, item_contrast.mMaxMp, "", get_equip_plus_attr(item, item_define, "MaxMP"), 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                // The percentage HP and MP rows reuse the max HP and max MP labels. They differ
                // from the flat rows only by the % suffix and the Pres fields.
                str = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipMaxHp, item_define.mMaxHpPres, 0, item_contrast.mMaxHpPres, "%", get_equip_plus_attr(item, item_define, "MaxHPPres"), 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipMaxMp, item_define.mMaxMpPres, 0, item_contrast.mMaxMpPres, "%", get_equip_plus_attr(item, item_define, "MaxMPPres"), 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
            }
            else
            {
                // Plain rendering uses the same rows and the same argument layout as the contrast
                // branch, but without the compared item's values.
                str = tip_make_equip_base_base(PromptString.cItemTipAC, item_define.mAC, WASHPRAYADD_AC, item_define.mACMax, item.mAddAC + WASHPRAYADD_MAC, item.mUpdAC + get_equip_plus_attr(item, item_define, "mACMax"));
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_base(PromptString.cItemTipMAC, item_define.mMAC, WASHPRAYADD_DC, item_define.mMACMax, (item.mAddMAC) + WASHPRAYADD_MC, (item.mUpdMAC) + get_equip_plus_attr(item, item_define, "mMACMax"));
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_base(PromptString.cItemTipDC, item_define.mDC, DC, item_define.mDCMax, (item.mAddDC) + MC, (item.mUpdDC) + get_equip_plus_attr(item, item_define, "mDCMax"));
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_base(PromptString.cItemTipMC, item_define.mMC, SC, item_define.mMCMax, (item.mAddMC) + AC, (item.mUpdMC) + get_equip_plus_attr(item, item_define, "mMCMax"));
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_base(PromptString.cItemTipSC, item_define.mSC, MAC, item_define.mSCMax, (item.mAddSC) + HP, (item.mUpdSC) + get_equip_plus_attr(item, item_define, "mSCMax"));
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                // Luck follows the contrast branch. A positive net shows luck, a negative net
                // shows its magnitude as unluck, and zero shows nothing.
                if (InterItemDef.IsEquipment(item.mTypeID) && !InterItemDef.IsMagicEquipment(item.mTypeID) && !InterItemDef.IsGemStone(item.mTypeID) && !InterItemDef.IsYuanShenEquip(item.mTypeID))
                {
                    luck_value = item_define.mLuck + item.mLuck - item_define.mCurse;
                    if (luck_value > 0)
                    {
                        str = tip_make_equip_base_adv(PromptString.cItemTipLuck, luck_value, 0, "", get_equip_plus_attr(item, item_define, "mLuck"), 0);
                        if (str.Length > 0)
                        {
                            if (tip.Length > 0)
                                tip += "<br>";
                            tip += str;
                        }
                    }
                    else if (luck_value < 0)
                    {
                        str = tip_make_equip_base_adv(PromptString.cItemTipUnluck, -luck_value, 0, "", get_equip_plus_attr(item, item_define, "mLuck"), 0);
                        if (str.Length > 0)
                        {
                            if (tip.Length > 0)
                                tip += "<br>";
                            tip += str;
                        }
                    }
                }
                str = tip_make_equip_base_adv(PromptString.cItemTipAcc, item_define.mAccuracy + item.mPAccuracy, 0, "", get_equip_plus_attr(item, item_define, "Accuracy"), 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_adv(PromptString.cItemTipDodge, item_define.mDodge + item.mPDodge, 0, "", get_equip_plus_attr(item, item_define, "Dodge"), 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                // As above, the crit row exists only when the item's own crit rate is positive.
                if (item.mCritRate > 0)
                {
                    str = tip_make_equip_base_adv(PromptString.cItemCriteRate, item.mCritRate, 0, "", 0, 0);
                    if (str.Length > 0)
                    {
                        if (tip.Length > 0)
                            tip += "<br>";
                        tip += str;
                    }
                }

                // Same percentage scaling by mMaxMagicAnti as in the contrast branch, applied to
                // both the definition value and the plus total.
                str = tip_make_equip_base_adv(PromptString.cItemTipMDodge, (int)(item_define.mAntiMagic * 100 / mMaxMagicAnti), 0, "%", (int)(get_equip_plus_attr(item, item_define, "AntiMagic") * 100 / mMaxMagicAnti), 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_adv(PromptString.cItemTipPosionDodge, item_define.mAntiPoison * 10, 0, "%", get_equip_plus_attr(item, item_define, "AntiPosion") * 10, 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                // WASHPRAYADD_SC joins max HP here too, matching the contrast branch.
                str = tip_make_equip_base_adv(PromptString.cItemTipMaxHp, item_define.mMaxHp, item.mAddHp, "", get_equip_plus_attr(item, item_define, "MaxHP"), WASHPRAYADD_SC);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_adv(PromptString.cItemTipMaxMp, item_define.mMaxMp, item.mAddMp, "", get_equip_plus_attr(item, item_define, "MaxMP"), 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_adv(PromptString.cItemTipMaxHp, item_define.mMaxHpPres, 0, "%", get_equip_plus_attr(item, item_define, "MaxHPPres"), 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_adv(PromptString.cItemTipMaxMp, item_define.mMaxMpPres, 0, "%", get_equip_plus_attr(item, item_define, "MaxMPPres"), 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
            }
            // An item with no visible rows yields an empty string, and ItemTipEquipment then
            // leaves the Attribute section empty.
            return tip;
        }

        /// <summary>
        /// Returns the definition's mDesp2 text unchanged, or an empty string when it is null or
        /// empty, so callers can test Length without a null check.
        /// </summary>
        private string tip_make_equip_ShenQi(InterItemDef item_define)
        {
            string tip = "";
            if ((item_define.mDesp2 != null) && (item_define.mDesp2.Length > 0))
            {
                tip = item_define.mDesp2;
            }
            return tip;
        }
        /// <summary>
        /// Decides whether one plus-attribute entry counts, using the rule chosen by mNeedType.
        /// Type 200 needs item level of at least mNeedParam1. Type 201 needs bit 3 (value 8) of
        /// mItemFlags to be set. Type 202 needs the five added stats to sum to at least
        /// mNeedParam1. Type 203 needs the main character's level to be at least mNeedParam1. Any
        /// other type is never open. item_define is not read.
        /// </summary>
        private bool is_equip_plus_attr_open(InterItem item, InterItemDef item_define, InterItemPlusDef ipd)
        {
            switch (ipd.mNeedType)
            {
                case 200:
                    if (item.mLevel >= ipd.mNeedParam1)
                        return true;
                    return false;
                case 201:
                    if ((item.mItemFlags & (1 << 3)) != 0)
                        return true;
                    return false;
                case 202:
                    // For example, added AC 2, MAC 1, DC 3, MC 0 and SC 0 sum to 6, which opens
                    // the entry when mNeedParam1 is 6 or less.
                    if (item.mAddAC + item.mAddMAC + item.mAddDC + item.mAddMC + item.mAddSC >= ipd.mNeedParam1)
                        return true;
                    return false;
                case 203:
                    // This rule checks the local main character, not the item's owner, so another
                    // player's item is judged by the local player's level.
                    if (mMainCharacter.mLevel >= ipd.mNeedParam1)
                        return true;
                    return false;
            }
            return false;
        }
        /// <summary>
        /// Sums one named attribute over every plus entry of the definition whose unlock rule
        /// passes; with no open entries the result is 0. The value is read by reflection, so att
        /// must name a public property of InterItemPlusDef that holds an int. GetProperty returns
        /// null for an unknown name, and the unboxing cast requires an int.
        /// </summary>
        private int get_equip_plus_attr(InterItem item, InterItemDef item_define, string att)
        {
            int value = 0;
            InterItemPlusDef ipd;
            for (int i = 0; i < item_define.mPlusA.Length; i++)
            {
                ipd = item_define.mPlusA[i];
                if (is_equip_plus_attr_open(item, item_define, ipd))
                {
                    // For example, two open entries with Dodge 2 and 3 and one closed entry with
                    // Dodge 5 give 5.
                    value += (int)ipd.GetType().GetProperty(att).GetValue(ipd, null);
                }
            }
            return value;
        }
        /// <summary>
        /// Builds the equipment tooltip as named sections. Name, Power, Attribute, ShenQi, Stone
        /// and Desp are always added, possibly with empty text. UpgradeCount appears only when the
        /// item has upgrades, Strengthen also needs strong, and SellPrice appears only when
        /// sell_price is set. Each key is added once, since Dictionary.Add throws on a duplicate.
        /// tip is reset after each section so text never carries into the next one.
        /// </summary>
        private Dictionary<string, string> ItemTipEquipment(InterItem item, InterItemDef item_define, InterItem item_Icontrast, InterItemDef item_contrast, bool ChangeColor, bool sell_price, bool strong, int targetID = -1)
        {
            Dictionary<string, string> tips = new Dictionary<string, string>();
            string tip = "";
            string str = "";
            // The name section stacks the name, then the durability and requirement lines when
            // they are non-empty.
            tip += tip_make_name(item, item_define);
            str = tip_make_duration(item);
            if (str.Length > 0)
                tip += "<br>" + str;
            str = tip_make_need(item_define);
            if (str.Length > 0)
                tip += "<br>" + str;
            tips.Add("Name", tip);
            tip = "";
            //战力评估
            str = tip_make_equip_ComatEffectiveness(item, item_define, item_Icontrast, item_contrast, ChangeColor);
            if (str.Length > 0)
            {
                tip += str;
            }
            // Power is always added, even when the combat-effectiveness text is empty.
            tips.Add("Power", tip);
            tip = "";
            //强化信息
            if (item.mUpgradeCount > 0)
            {
                // The upgrade count follows a fixed label and padding inside an i_desp span.
                tip += makespan("i_desp", "强化:                                                    +" + item.mUpgradeCount);
                tips.Add("UpgradeCount", tip);
                tip = "";
            }
            //激活属性
            if (!InterItemDef.IsGemStone(item.mTypeID))
            {
                // Gemstones get an empty Attribute section. Other items get the header string
                // followed by the rows, but only when at least one row exists.
                str = tip_make_equip_base(item, item_define, item_Icontrast, item_contrast, ChangeColor, targetID);
                if (str.Length > 0)
                {
                    tip += PromptString.cTipBaseAttribute + str;
                }
            }
            tips.Add("Attribute", tip);
            tip = "";
            //神器属性
            str = tip_make_equip_ShenQi(item_define);
            if (str.Length > 0)
            {
                tip += str;
            }
            tips.Add("ShenQi", tip);
            tip = "";
            //全身强化
            if (strong && item.mUpgradeCount > 0)
            {
                // Full-body enhancement lines need both the strong flag and a positive upgrade
                // count.
                str = make_equipment_tips(item, item_define, targetID);
                if (str.Length > 0)
                {
                    tip += PromptString.cTipEquipMent + str;
                }
                tips.Add("Strengthen", tip);
                tip = "";
            }
            //凹槽信息
            if (InterItemDef.IsEquipment(item.mTypeID) && !InterItemDef.IsMagicEquipment(item.mTypeID) && !InterItemDef.IsGemStone(item.mTypeID) && !InterItemDef.IsYuanShenEquip(item.mTypeID))
            {
                // Socket information is limited to ordinary equipment, as the luck rows are. For
                // every other kind the Stone section stays empty.
                str = tip_make_gem_star(item, item_define);
                if (str.Length > 0)
                {
                    tip += PromptString.cTipGemInaly + str;
                }
            }
            tips.Add("Stone", tip);
            tip = "";
            // The price section is skipped entirely, key included, when sell_price is false.
            if (sell_price)
            {
                //售出信息
                str = tip_make_sell_price(item, item_define);
                if (str.Length > 0)
                {
                    tip += str;
                }
                tips.Add("SellPrice", tip);
                tip = "";
            }
            //说明信息
            str = tip_make_desp(item_define);
            if (str.Length > 0)
            {
                tip += PromptString.cTipItemDescription + str;
            }
            tips.Add("Desp", tip);
            return tips;
        }
        /// <summary>
        /// Lists the item's stored enhancement stats: AC to SC as min/max pairs, then HP and MP.
        /// Each stat gets an extra amount from the full-body enhancement level. The level comes
        /// from the main character for its own items or targetID -1, or from the map's ghost table
        /// for another player. Below level 6 the scale stays 0, so every extra amount is 0.
        /// </summary>
        private string make_equipment_tips(InterItem item, InterItemDef item_define, int targetID)
        {
            string tips = "";
            string str = "";
            float durmax = 0;
            int cur_equip_upgrade = 0;
            if (targetID == mMainCharacter.mID || targetID == -1)
            {
                // For the local character the level applies only when mPosition is negative.
                // Otherwise cur_equip_upgrade stays 0 and no extra is shown.
                if (item.mPosition < 0)
                {
                    cur_equip_upgrade = (int)mMainCharacter.mUpgradeCount;
                }
            }
            else
            {
                // The ghost table is locked while it is read. A targetID with no entry leaves the
                // level at 0 instead of throwing.
                lock (mMap.mMiniGhosts)
                {
                    if (mMap.mMiniGhosts.ContainsKey((uint)targetID))
                    {
                        cur_equip_upgrade = (int)mMap.mMiniGhosts[(uint)targetID].mUpgradeCount;
                    }
                }
            }
            if (cur_equip_upgrade >= 6)
            {
                // The scale reads the mItemDesp2 entry at 12000 plus the level and divides
                // mDurationMax minus 1 by 10000. For example, a stored 1501 gives 0.15. That index
                // must exist in mItemDesp2 for every level that reaches this line.
                durmax = (float)(mItemDesp2[12000 + cur_equip_upgrade].mDurationMax - 1) / 10000;
            }
            // Each stat is passed with its stored value and make_equipment_add of that value. For
            // example, AC 20 at scale 0.15 gives an extra 3.
            str = tip_make_equipment_base_base(PromptString.cItemTipAC, item.mStrongAc, make_equipment_add(item.mStrongAc, durmax), item.mStrongAcMax, make_equipment_add(item.mStrongAcMax, durmax));
            if (str.Length > 0)
            {
                if (tips.Length > 0)
                    tips += "<br>";
                tips += str;
            }
            str = tip_make_equipment_base_base(PromptString.cItemTipMAC, item.mStrongMac, make_equipment_add(item.mStrongMac, durmax), item.mStrongMacMax, make_equipment_add(item.mStrongMacMax, durmax));
            if (str.Length > 0)
            {
                if (tips.Length > 0)
                    tips += "<br>";
                tips += str;
            }
            str = tip_make_equipment_base_base(PromptString.cItemTipDC, item.mStrongDc, make_equipment_add(item.mStrongDc, durmax), item.mStrongDcMax, make_equipment_add(item.mStrongDcMax, durmax));
            if (str.Length > 0)
            {
                if (tips.Length > 0)
                    tips += "<br>";
                tips += str;
            }
            str = tip_make_equipment_base_base(PromptString.cItemTipMC, item.mStrongMc, make_equipment_add(item.mStrongMc, durmax), item.mStrongMcMax, make_equipment_add(item.mStrongMcMax, durmax));
            if (str.Length > 0)
            {
                if (tips.Length > 0)
                    tips += "<br>";
                tips += str;
            }
            str = tip_make_equipment_base_base(PromptString.cItemTipSC, item.mStrongSc, make_equipment_add(item.mStrongSc, durmax), item.mStrongScMax, make_equipment_add(item.mStrongScMax, durmax));
            if (str.Length > 0)
            {
                if (tips.Length > 0)
                    tips += "<br>";
                tips += str;
            }
            // HP and MP use the single-value helper with no suffix and no further bonuses.
            str = tip_make_equipment_base_adv(PromptString.cItemTipMaxHp, item.mStrongHp, make_equipment_add(item.mStrongHp, durmax), "", 0, 0);
            if (str.Length > 0)
            {
                if (tips.Length > 0)
                    tips += "<br>";
                tips += str;
            }
            str = tip_make_equipment_base_adv(PromptString.cItemTipMaxMp, item.mStrongMp, make_equipment_add(item.mStrongMp, durmax), "", 0, 0);
            if (str.Length > 0)
            {
                if (tips.Length > 0)
                    tips += "<br>";
                tips += str;
            }
            // Once the level reaches 6, a closing line in a colour tag, closed by [-], names the
            // active level.
            if (cur_equip_upgrade >= 6)
            {
                tips = tips + "<br>" + "[f29e0e]全身强化" + cur_equip_upgrade + "级已激活[-]";
            }
            return tips;
        }

        /// <summary>
        /// Converts value times scale to an integer extra. A positive product below 1 rounds up to
        /// 1, so small stats still show a bonus; any other product is truncated toward zero. For
        /// example, 3 * 0.15 = 0.45 gives 1, 20 * 0.15 = 3.0 gives 3, 0 gives 0, and -0.45 gives 0.
        /// </summary>
        private int make_equipment_add(int define, float flag)
        {
            int add = 0;
            float value = define * flag;
            if (value < 1 && value > 0)
            {
                add = (int)Math.Ceiling(value);
            }
            else
            {
                add = (int)value;
            }
            return add;
        }

        /// <summary>
        /// Builds a tooltip from a definition alone, for when ItemTip has no item instance. Name,
        /// Dissipative, Attribute, ShenQi, Stone and Desp are always added; Power is added only
        /// when the definition's combat value is positive. sell_price is not read.
        /// </summary>
        private Dictionary<string, string> ItemTipGem(InterItemDef item_define, bool sell_price)
        {
            Dictionary<string, string> tips = new Dictionary<string, string>();
            string tip = "";
            string str = "";

            tip += item_define.mName;
            // Qualities 1 to 5 wrap the name in a colour tag closed by [-]. Any other quality
            // leaves the name uncoloured.
            switch (item_define.mQuality)
            {
                case 1:
                    tip = "[00b1ff]" + tip + "[-]";
                    break;
                case 2:
                    tip = "[f100ff]" + tip + "[-]";
                    break;
                case 3:
                    tip = "[fffa00]" + tip + "[-]";
                    break;
                case 4:
                    tip = "[ff8400]" + tip + "[-]";
                    break;
                case 5:
                    tip = "[ff0000]" + tip + "[-]";
                    break;
            }

            if (!InterItemDef.IsGemStone(item_define.mTypeID))
            {
                // With no instance, durability is shown as full, with current equal to max,
                // computed as mDurationMax / 1000 + 1 with integer division. For example, 5000
                // gives 6/6 and 999 gives 1/1.
                str = makespan("i_duration", PromptString.cItemDura + (item_define.mDurationMax / 1000 + 1) + "/" + (item_define.mDurationMax / 1000 + 1));
                if (str.Length > 0)
                    tip += "<br>" + str;
            }
            str = tip_make_need(item_define);
            if (str.Length > 0)
                tip += "<br>" + str;
            tips.Add("Name", tip);
            tip = "";
            //消耗
            str = tip_make_dissipative1(item_define);
            if (str.Length > 0)
            {
                tip += str;
            }
            tips.Add("Dissipative", tip);
            tip = "";
            //战力评估
            if (item_define.mComatEffectiveness > 0)
            {
                str = makespan("i_power", PromptString.cItemTipPower + ":" + (item_define.mComatEffectiveness));
                if (str.Length > 0)
                {
                    tip += str;
                }
                tips.Add("Power", tip);
                tip = "";
            }
            //激活属性
            if (!InterItemDef.IsGemStone(item_define.mTypeID))
            {
                // Gemstones get an empty Attribute section, as in the equipment builder.
                str = make_gem_base_tip(item_define);
                if (str.Length > 0)
                {
                    tip += PromptString.cTipBaseAttribute + str;
                }
            }
            tips.Add("Attribute", tip);
            tip = "";
            //神器属性
            str = tip_make_equip_ShenQi(item_define);
            if (str.Length > 0)
            {
                tip += str;
            }
            tips.Add("ShenQi", tip);
            tip = "";
            //凹槽信息
            if (InterItemDef.IsEquipment(item_define.mTypeID) && !InterItemDef.IsMagicEquipment(item_define.mTypeID) && !InterItemDef.IsGemStone(item_define.mTypeID) && !InterItemDef.IsYuanShenEquip(item_define.mTypeID))
            {
                // A null item is passed because no instance exists here, so socket details come
                // from the definition alone.
                str = tip_make_gem_star(null, item_define);
                if (str.Length > 0)
                {
                    tip += PromptString.cTipGemInaly + str;
                }
            }
            tips.Add("Stone", tip);
            tip = "";
            //说明信息
            str = tip_make_desp(item_define);
            if (str.Length > 0)
            {
                // A description is followed by two spaces. The Desp section always ends with
                // "<br>", even when there is no description.
                tip = tip + PromptString.cTipItemDescription + str + "  ";

            }
            tip += "<br>";
            tips.Add("Desp", tip);
            return tips;
        }
        /// <summary>
        /// Shows a definition's base stats for equipment or shenqi types that are not magic
        /// equipment, and returns an empty string for every other type. Each min/max row uses the
        /// definition's JP bonus as the upgrade amount and has no item-level values, since there is
        /// no instance.
        /// </summary>
        private string make_gem_base_tip(InterItemDef item_define)
        {
            string tip = "";
            string str = "";
            if ((InterItemDef.IsEquipment(item_define.mTypeID) || InterItemDef.Isshenqi(item_define.mTypeID)) && (!InterItemDef.IsMagicEquipment(item_define.mTypeID)))
            {
                int jp_add_ac = 0;
                int jp_add_mac = 0;
                int jp_add_dc = 0;
                int jp_add_mc = 0;
                int jp_add_sc = 0;
                int jp_add_hp = 0;
                jp_add_ac = item_define.mJPAddAC;
                jp_add_mac = item_define.mJPAddMAC;
                jp_add_dc = item_define.mJPAddDC;
                jp_add_mc = item_define.mJPAddMC;
                // The SC bonus reads mJPAddSC2, while the other five read the field named after
                // their own stat.
                jp_add_sc = item_define.mJPAddSC2;
                jp_add_hp = item_define.mJPAddHp;

                str = tip_make_equip_base_base(PromptString.cItemTipAC, item_define.mAC, 0, item_define.mACMax, 0, jp_add_ac);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_base(PromptString.cItemTipMAC, item_define.mMAC, 0, item_define.mMACMax, 0, jp_add_mac);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_base(PromptString.cItemTipDC, item_define.mDC, 0, item_define.mDCMax, 0, jp_add_dc);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_base(PromptString.cItemTipMC, item_define.mMC, 0, item_define.mMCMax, 0, jp_add_mc);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_base(PromptString.cItemTipSC, item_define.mSC, 0, item_define.mSCMax, 0, jp_add_sc);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                // Dodge, crit rate and max MP take only the definition value. Max HP also adds
                // mJPAddHp.
                str = tip_make_equip_base_adv(PromptString.cItemTipDodge, item_define.mDodge, 0, "", 0, 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_adv(PromptString.cItemCriteRate, item_define.mCritRate, 0, "", 0, 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_adv(PromptString.cItemTipMaxHp, item_define.mMaxHp, jp_add_hp, "", 0, 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
                str = tip_make_equip_base_adv(PromptString.cItemTipMaxMp, item_define.mMaxMp, 0, "", 0, 0);
                if (str.Length > 0)
                {
                    if (tip.Length > 0)
                        tip += "<br>";
                    tip += str;
                }
            }
            return tip;
        }

        /// <summary>
        /// Entry point that picks the tooltip builder. A null item means definition-only display.
        /// Consumables are checked first, then gemstones, equipment and wings. Any other type
        /// returns null, so callers must handle a null dictionary. targetID defaults to -1, which
        /// the equipment path treats as the local character.
        /// </summary>
        public Dictionary<string, string> ItemTip(InterItem item, InterItemDef item_define, InterItem item_Icontrast, InterItemDef item_contrast, bool ChangeColor, bool sell_price, bool strong, int targetID = -1)
        {
            if (item == null)
            {
                // item_define must be non-null here, because the definition-only builder reads it
                // at once.
                return ItemTipGem(item_define, sell_price);
            }
            else if (InterItemDef.IsDissipative(item.mTypeID))
            {
                // The consumable check runs before the equipment check, so a type matching both
                // uses the consumable builder.
                return ItemTipDissipative(item, item_define, sell_price);
            }
            else if (InterItemDef.IsGemStone(item.mTypeID) || InterItemDef.IsEquipment(item.mTypeID) || InterItemDef.IsWingEquip(item.mTypeID))
            {
                return ItemTipEquipment(item, item_define, item_Icontrast, item_contrast, ChangeColor, sell_price, strong, targetID);
            }
            return null;
        }
        public void Donate(int type_id)
        {
            // Each request from here on builds a message with its numeric id, writes its arguments
            // in the listed order and sends it. The fields are positional, so their order and
            // count must stay as written.
            ByteArray msg = BuildBA(16259);
            msg.writeInt(type_id);
            SendMsg(msg);
        }
        public void GetVipinfo(int level)
        {
            ByteArray msg = BuildBA(16262);
            msg.writeInt(level);
            SendMsg(msg);
        }
        public void ReqGuildShop(int page)
        {
            // Cached guild goods are cleared under a lock on the list before the page request goes
            // out, so entries from an earlier page do not remain.
            lock (mMainCharacter.mGuildGoods)
                mMainCharacter.mGuildGoods.Clear();
            ByteArray msg = BuildBA(16337);
            msg.writeInt(page);
            SendMsg(msg);
        }
        public void GuildBuy(int page, int index, int num)
        {
            // Page, index and count are written in that order.
            ByteArray msg = BuildBA(16341);
            msg.writeInt(page);
            msg.writeInt(index);
            msg.writeInt(num);
            SendMsg(msg);
        }
        public void MainPlayerLocalPosition(int pos_x, int pos_y, int dir)
        {
            // Position and facing are written as three ints: x, y, then direction.
            ByteArray msg = BuildBA(16358);
            msg.writeInt(pos_x);
            msg.writeInt(pos_y);
            msg.writeInt(dir);
            SendMsg(msg);
        }
        public void DivideItem(int Pos, int divide_num)
        {
            ByteArray msg = BuildBA(16360);
            msg.writeInt(Pos);
            msg.writeInt(divide_num);
            SendMsg(msg);
        }
        //请求邮件
        public void OpenMail()
        {
            ByteArray msg = BuildBA(16363);
            SendMsg(msg);
        }
        public void GetMailTitle(int index)
        {
            ByteArray msg = BuildBA(16365);
            msg.writeInt(index);
            SendMsg(msg);
        }
        //请求阅读某邮件
        public void GetMailData(int index)
        {
            ByteArray msg = BuildBA(16367);
            msg.writeInt(index);
            SendMsg(msg);
        }
        //请求领取某邮件附件
        public void GetMailItem(int index)
        {
            ByteArray msg = BuildBA(16369);
            msg.writeInt(index);
            SendMsg(msg);
        }

        /// <summary>
        /// 坐骑的操作
        /// </summary>
        public void OperatorMount(int Operator, int IndexId, int TypeId)
        {
            // Operator, index and type id are written in that order.
            ByteArray msg = BuildBA(16375);
            msg.writeInt(Operator);
            msg.writeInt(IndexId);
            msg.writeInt(TypeId);
            SendMsg(msg);
        }

        public void GetMountDesp(int TypeId)
        {
            ByteArray msg = BuildBA(16378);
            msg.writeInt(TypeId);
            SendMsg(msg);
        }

        public void FastTeam(string target_name)
        {
            ByteArray msg = BuildBA(16371);
            // The name goes through writeString; it is the only string payload among these
            // requests.
            writeString(msg, target_name);
            SendMsg(msg);
        }

        /// <summary>
        /// Unpacks a notification string into a nested list and raises the item-strong event.
        /// Entries are split on ';' and each entry on ','. For example, "1,2;3,4" becomes
        /// [["1","2"],["3","4"]], stored as string arrays under the key "info". An empty string
        /// yields one entry holding one empty string, and a trailing ';' adds such an entry too.
        /// </summary>
        public void netNotifyItemStrongInfo(ByteArray msg)
        {
            string text;
            text = (string)readString(msg);
            string[] mStringsplit = text.Split(';');
            List<object> mPosInfoslist = new List<object>();
            for (int i = 0; i < mStringsplit.Length; i++)
            {
                mPosInfoslist.Add(mStringsplit[i].Split(','));
            }
            Dictionary<object, object> dictionary = new Dictionary<object, object>();
            dictionary.Add("info", mPosInfoslist);
            // The dictionary is handed straight to the event call, and this method keeps no
            // reference to it.
            InterClientEvent.Call_NOTIFY_ITEM_STRONG_INFO(dictionary);
            return;
        }
    }
}
