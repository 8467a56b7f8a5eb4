namespace InterMsg
{
	// 商店的一件商品
	public class InterGoods
	{
		public InterGoods()
		{
		}

		public int type_id;

		public int good_id;

		public int pos;

		public int price;

		// 0 金币, 1 元宝, 2 绑定元宝, 3 绑定金币, 4 积分
		public int price_type;

		public int number;

		public int limit_param;
	}
}
