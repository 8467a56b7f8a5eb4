/*
 * Static entry points for item lookups and equipment display rules. The GetDesp overloads forward
 * to the EquipUtilHelper instance stored in helper, which returns an item definition through a
 * callback, either at once or after a network fetch. The other methods are direct checks on type
 * ids, inlay slots, combat power and quality, and they read the shared
 * Global.mInterClient.mItemDesp2 cache or the DisplayMap effect flags.
 */
using UnityEngine;
using InterMsg;

public class EquipUtil
{
    /// <summary>
    /// Set by EquipUtilHelper.Start. Every GetDesp call dereferences it, so a helper must already
    /// be live in the scene.
    /// </summary>
    public static EquipUtilHelper helper;

	public static void GetDesp(int typeID, EquipUtilHelper.GetDespCallBack callback, object param)
    {
        helper.HelpGetDesp(typeID, callback, param);
    }

    public static void GetDesp(int typeID, EquipUtilHelper.GetDespCallBack callback)
    {
        // Passes a null param, which SafeCallBack treats as nothing to check.
        GetDesp(typeID, callback, null);
    }

    public static void GetDesp(string name, EquipUtilHelper.GetDespCallBack callback, object param)
    {
        helper.HelpGetDesp(name, callback, param);
    }

    /// <summary>
    /// 是否存在宝石
    /// </summary>
    public static bool CheckHasStone(InterItem it)
    {
        // True if any of the four stone slots holds a nonzero id.
        if (it.mStone1 != 0 || it.mStone2 != 0 || it.mStone3 != 0 || it.mStone4 != 0)
            return true;
        else
            return false;
    }

    public static bool IsMedal(int typeID)
    {
        // Half-open range: 80000 counts as a medal, 90000 does not.
        return (80000 <= typeID) && (typeID < 90000);
    }

    public static bool IsHeroEquip(int typeID)
    //英雄装备：没有魔化、属性、妖神之类的装备，只有部队装备
    {
        if (!InterItemDef.IsEquipment(typeID))
            return false;
        if (InterItemDef.IsMagicEquipment(typeID))
            return false;
        if (InterItemDef.IsGemStone(typeID))
            return false;
        if (InterItemDef.IsYuanShenEquip(typeID))
            return false;

        return true;
    }

    //移动之前的GetPowerUp，处理起来比较麻烦，还是单独出来
    public static int GetMaxPower(InterItem it)
    {
        // Reads only the cache and never requests a missing definition, so an uncached type
        // returns 0 at once instead of waiting.
        if (it == null)
            return 0;
        if (!Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
            return 0;

        //获得装备基础战力与玩家身上装备战力的最大值
        int tempPower = it.mComat_effectiveness;
        int tempPowerRecord = Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness;
        // Example: an item value of 1200 and a definition value of 1000 return 1200.
        return tempPower > tempPowerRecord ? tempPower : tempPowerRecord;
    }

    /// <summary>
    /// 根据等级获得特效颜色的名字
    /// </summary>
	public static string GetEffectColor(int quality)
    {
        string theColor = string.Empty;

        // Quality 1 to 5 maps to a sprite name only while its DisplayMap flag is on. Other
        // qualities, or a disabled flag, return the empty string, which ItemBase reads as no
        // effect. Quality 3 gives "Yellow" under the golden flag.
        switch (quality)
        {
            case 1:
                if (DisplayMap.mBlueEffectFlag)
                {
                    theColor = "Blue";
                }
                break;
            case 2:
                if (DisplayMap.mPurpleEffectFlag)
                {
                    theColor = "Purple";
                }
                break;
            case 3:
                if (DisplayMap.mGoldenEffectFlag)
                {
                    theColor = "Yellow";
                }
                break;
            case 4:
                if (DisplayMap.mOrangeEffectFlag)
                {
                    theColor = "Orange";
                }
                break;
            case 5:
                if (DisplayMap.mRedEffectFlag)
                {
                    theColor = "Red";
                }
                break;
        }

        return theColor;
    }

    /// <summary>
    /// 根据装备品质获得相应的名称颜色
    /// </summary>
    public static Color GetEffectLabelColor(int quality)
    {
        // Falls back to white for qualities outside 1 to 5 or a disabled flag, with the same
        // gating as GetEffectColor.
        Color theColor = Color.white;

		switch(quality)        
		{
            case 1:
                if (DisplayMap.mBlueEffectFlag)
                {
                    theColor = new Color(0.0f, 177.0f / 255, 1.0f);	
                }
                break;
            case 2:
			    if (DisplayMap.mPurpleEffectFlag)  
			    {
                    theColor = new Color(241.0f / 255, 0.0f, 1.0f);	
			    }
				break;
            case 3:
				if (DisplayMap.mGoldenEffectFlag)      
				{
                    theColor = new Color(1.0f,250.0f / 255,0.0f);	
				}
				break;
            case 4:
				if (DisplayMap.mOrangeEffectFlag)      
				{
                    theColor = new Color(1.0f,132.0f / 255,0.0f);		
				}
				break;
            case 5:
				if (DisplayMap.mRedEffectFlag)      
				{
                    theColor = new Color(1.0f,0.0f,0.0f);	
				}
				break;
            }
            return theColor;
    }

    public static int GetEquipStar(InterItemDef itemDef)
    {
        int star = 0;

        // mTeXiao 10001, 10002 and 10003 give 1, 2 and 3 stars; any other value gives 0.
        switch (itemDef.mTeXiao)
        {
            case 10001: star = 1; break;
            case 10002: star = 2; break;
            case 10003: star = 3; break;
        }
        return star;
    }

} //class
