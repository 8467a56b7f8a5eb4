/// <summary>
/// 首充礼包面板: 首次充值送的奖励.
/// 奖励物品图标网上取回后 (标记 1048) Update_Icon 补上
/// </summary>
public class ShouChong : ChongZhiLiBao
{
	protected override int IconTag { get { return 1048; } }	//图标载入的标记 (NetLoadData)
}
