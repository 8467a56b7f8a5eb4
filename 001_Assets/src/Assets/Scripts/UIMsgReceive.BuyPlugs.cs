/*
 * Opens the quick-buy panel for an item type. It loads the buyplugs bundle, closes any BuyPlugs
 * already open, then builds a new one under BGController and passes it the type id as text along
 * with the KFYL page.
 */
using UnityEngine;

/// <summary>
/// 快捷购买: 物品提示的购买按钮打开 BuyPlugs (商店 KFYL 页里的这件物品, OpenNpcShop 把该页交给它),
/// 买到后 BuyItemID 让翅膀和勋章面板重算材料
/// </summary>
public partial class UIMsgReceive
{
    public void OpenBuyPlugs(int typeId)
    {
        loadAssetBundle("buyplugs", loadBuyPlugs, typeId);
    }

    private void loadBuyPlugs(Object prefab, object param)
    {
        if (mBuyPlugs != null)
        {
            mBuyPlugs.Close_Click();
        }
        GameObject buyPlugs = (GameObject)Instantiate(prefab);
        buyPlugs.transform.parent = this.BGController.transform;
        buyPlugs.transform.localScale = Vector3.one;
        buyPlugs.transform.localPosition = Vector3.zero;
        mBuyPlugs = buyPlugs.GetComponent<BuyPlugs>();
        mBuyPlugs._UIMsgReceive = this;
        mBuyPlugs.SetID(param.ToString(), KFYL);
    }
}
