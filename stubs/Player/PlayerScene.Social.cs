// Stand-in for the Unity player's loading of the first scene, lets the project's code run here: what friends,
// teams, trade and rankings need of the scene and of their panels' prefabs.
using UnityEngine;

namespace Player
{
	public static partial class PlayerScene
	{
		static void SocialPrefabs()
		{
			AssetBundle.PrefabScripts["rankingpanel"] = new[] { typeof(Ranking) };
			AssetBundle.PrefabScripts["otherplayerproperty"] = new[] { typeof(OtherPlayerProperty) };
		}

		// hidden in the scene until the code shows them: the icons of a trade and of a team invitation
		static void SocialScene()
		{
			GamePanelController panel = (GamePanelController)sScripts.Find(s => s is GamePanelController);
			panel.mTransactionIcon.SetActive(false);
			panel.mTeamInviteIncon.SetActive(false);
		}
	}
}
