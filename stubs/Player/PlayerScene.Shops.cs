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
