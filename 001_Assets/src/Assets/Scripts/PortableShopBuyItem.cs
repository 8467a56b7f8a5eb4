/*
 * One goods cell of the portable shop. Init stores the id, price, goods data and owning
 * PortableShop, fills in the name and price, and shows the loading marker until SetItemIcon
 * supplies the icon material. A click on the cell opens the shop's buy panel for it, and a click
 * on the icon asks for a tip by type_id.
 */
using InterMsg;
using UnityEngine;

// 随身商店购买页的一个商品: 图标, 名称, 价格; 点图标看提示, 点商品弹出购买数量
public class PortableShopBuyItem : MonoBehaviour
{
	public UILabel mItemName;

	public UILabel mItemPrice;

	public UITexture mItemIcon;

	public GameObject mLoading;

	public int mGoodID;

	public int mPrice;

	public InterGoods mInterGoods;

	private PortableShop mShop;

	public void Init(int goodId, string name, int price, InterGoods interGoods, PortableShop shop)
	{
		mGoodID = goodId;
		mPrice = price;
		mInterGoods = interGoods;
		mShop = shop;
		mItemName.text = name;
		mItemPrice.text = price.ToString();
		if (mLoading != null)
		{
			mLoading.SetActive(value: true);
		}
	}

	public void SetItemIcon(Material material)
	{
		mItemIcon.material = material;
		if (mLoading != null)
		{
			mLoading.SetActive(value: false);
		}
	}

	private void OnClick()
	{
		if (mShop != null)
		{
			Global.OpenCloseSound();
			mShop.BuyPanel(this);
		}
	}

	private void Icon_Click()
	{
		if (mShop != null && mInterGoods != null)
		{
			mShop.ItemTip(mInterGoods.type_id);
		}
	}
}
