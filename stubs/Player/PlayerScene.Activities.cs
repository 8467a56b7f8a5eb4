// Stand-in for the Unity player's loading of the first scene, lets the project's code run here: the panel
// prefabs of the activities (the activity panel, the daily sign-in, the offline exp) and their scripts.
using UnityEngine;

namespace Player
{
	public static partial class PlayerScene
	{
		static void ActivitiesPrefabs()
		{
			AssetBundle.PrefabScripts["signinpanel"] = new[] { typeof(EveryDay) };
			AssetBundle.PrefabScripts["activitypanel"] = new[] { typeof(ActivityController) };
			AssetBundle.PrefabScripts["offlinepanel"] = new[] { typeof(Offline) };
		}

		// the sign-in's day (EveryDay.ItemPrefab) is a prefab of its own, copied for each day
		static void ActivitiesLinks(Component c)
		{
			EveryDay signIn = c as EveryDay;
			if (signIn != null)
				FillLinks(signIn.ItemPrefab.GetComponent<EVERYDayObj>(), true);
		}
	}
}
