using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 特色玩法面板的 BOSS 列表与掉落奖励 (TesewanfaPanel)
/// </summary>
public static class BossDropList
{
	public static List<TesewanfaItem> itemList = new List<TesewanfaItem>();			//BOSS 单元格, 按序号刷新时间
	public static List<GameObject> BoosdropReward = new List<GameObject>();			//正在显示的掉落奖励
	public static List<string> JYBossdropRewardList = new List<string>();			//精英BOSS 的掉落 ("名字:物品ID_...")
	public static List<string> SJBossdropRewardList = new List<string>();			//世界BOSS 的掉落

	/// <summary>
	/// 销毁正在显示的掉落奖励
	/// </summary>
	public static void ClearBossDropReward()
	{
		foreach (GameObject reward in BoosdropReward)
		{
			if (reward != null)
			{
				Object.Destroy(reward);
			}
		}
		BoosdropReward.Clear();
	}

	/// <summary>
	/// 面板重新打开: 全部清空
	/// </summary>
	public static void AllClear()
	{
		ClearBossDropReward();
		itemList.Clear();
		JYBossdropRewardList.Clear();
		SJBossdropRewardList.Clear();
	}
}
