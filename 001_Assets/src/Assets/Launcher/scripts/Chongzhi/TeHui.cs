/// <summary>
/// 特惠礼包面板 (开服有礼): 特惠出售的礼包物品.
/// 奖励物品图标网上取回后 (标记 4150) Update_RoleIcon 补上
/// </summary>
public class TeHui : ChongZhiLiBao
{
	protected override int IconTag { get { return 4150; } }	//图标载入的标记 (NetLoadData)

	/// <summary>
	/// 图标已从网上取回
	/// </summary>
	public void Update_RoleIcon(string url)
	{
		Update_Icon(url);
	}
}
