/// <summary>
/// 超值豪礼面板: 充值送的超值奖励.
/// 奖励物品图标网上取回后 (标记 1049) Update_Icon 补上
/// </summary>
public class ChaoZhiHaoLi : ChongZhiLiBao
{
	protected override int IconTag { get { return 1049; } }	//图标载入的标记 (NetLoadData)
}
