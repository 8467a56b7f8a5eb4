/*
 * Looks through the main character's items for the type in SHEN_LIAN_SHI_TYPEID, keeping only
 * those at positions 0 to 50 inclusive. One method counts them and the other returns the first
 * one's position it finds.
 */
using UnityEngine;
using InterMsg;

public class HeChengHelper
{
    public const int SHEN_LIAN_SHI_TYPEID = 19147;

    public HeChengHelper ()
        {
        }

	// 自身身上的神炼石的个数
    public int CountShenLianShiNumber()
        {
            int n = 0;
            foreach (InterItem item in  Global.mInterClient.mMainCharacter.mItems.Values)
			{
				if(item == null)
            		continue;
				if (item.mTypeID != SHEN_LIAN_SHI_TYPEID)
					continue;			
				if(item.mPosition >= 0 && item.mPosition <= 50) 
					n++;
			}
			// Counts item entries, not the quantities they hold.
			return n;
        }

    public int GetShenLianShiPosition ()
        {
			foreach (InterItem item in  Global.mInterClient.mMainCharacter.mItems.Values)
			{
            	if (item == null)
                	continue;
            	if (item.mTypeID != SHEN_LIAN_SHI_TYPEID)
                	continue;
				if (item.mPosition >= 0 && item.mPosition <= 50)
            	    return item.mPosition;
			}			
            // -1 signals that no match was found.
            return -1;
        }

}
