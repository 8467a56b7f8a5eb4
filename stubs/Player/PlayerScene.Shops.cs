// Stand-in for the Unity player's loading of the first scene, lets the project's code run here: the panel
// prefabs of the shops, the skills, the medals ..., and their scripts.
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	public static partial class PlayerScene
	{
		static void ShopsPrefabs()
		{
			AssetBundle.PrefabScripts["mallpanel"] = new[] { typeof(Mall) };
			AssetBundle.PrefabScripts["medalpanel"] = new[] { typeof(Medal) };
			AssetBundle.PrefabScripts["mountpanel"] = new[] { typeof(Mount) };
			AssetBundle.PrefabScripts["wingpanel"] = new[] { typeof(Wing) };
			AssetBundle.PrefabScripts["bmppanel"] = new[] { typeof(ChongZhi) };
			AssetBundle.PrefabScripts["sqsjpanel"] = new[] { typeof(ShenQiShenJia) };
			AssetBundle.PrefabScripts["buyplugs"] = new[] { typeof(BuyPlugs) };
			AssetBundle.PrefabScripts["spiritpanel"] = new[] { typeof(Spirit) };
		}

		static void ShopsLinks(Component c)
		{
			Wing wing = c as Wing;
			if (wing != null)
				wing.FastLevel.SetActive(false);		// the one-key upgrade's window, shown when asked
			ChongZhi recharge = c as ChongZhi;
			if (recharge != null && recharge.BOX.Count == 0)
			{
				// the recharge panel's boxes, one an amount (its eight places)
				for (int i = 0; i < 8; i++)
					recharge.BOX.Add((GameObject)Resources.Load("ChongZhi/BOX" + i));
			}
			Spirit spirit = c as Spirit;
			if (spirit != null && spirit.mEquipItems.Count == 0)
			{
				// the spirit's equipment places (Spirit.SpiritPositions), its six realm balls with their labels
				for (int i = 0; i < Spirit.SpiritPositions.Length; i++)
					spirit.mEquipItems.Add(spirit.transform.Find("mEquipItems" + i).GetComponent<SpiritEquipItem>());
				for (int i = 0; i < 6; i++)
				{
					spirit.mRealmBalls.Add(spirit.transform.Find("mRealmBalls" + i).GetComponent<UISprite>());
					spirit.mRealmLabels.Add(spirit.transform.Find("mRealmLabels" + i).GetComponent<UILabel>());
				}
				spirit.gongjibg = spirit.mRealmBalls[0];		// the attack realm's ball (the guide points at it)
			}
			Medal medal = c as Medal;
			if (medal != null)
			{
				// the needs' items tell the panel they are in (not a panel of their own)
				foreach (MedalNeedItem need in new[] { medal.mNeedMedal, medal.mNeedZhengQi, medal.mNeedWuHun })
				{
					if (need.mMedal != null && need.mMedal != medal)
						Object.DestroyImmediate(need.mMedal.gameObject);
					need.mMedal = medal;
				}
			}
		}
	}
}
