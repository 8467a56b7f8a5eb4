/*
 * Uses one of a bag item after fetching its definition, skipping Print items while the bag is
 * full.
 */
using UnityEngine;
using InterMsg;

public class ItemUser{
	public static void UseItem(InterItem it){
		EquipUtil.GetDesp(it.mTypeID, OnGetDesp, it);
	}
	static void OnGetDesp(InterItemDef itemDef, object param)
	{
		InterItem it = param as InterItem;

		if (itemDef.SubType == IN_ITEM_TYPE.Print)
		{
			if (Global.IsBagFull())
			{
				return;
			} 
		}
		Global.mInterClient.BagUseItem(it.mPosition,it.mTypeID,1);
	}
}
