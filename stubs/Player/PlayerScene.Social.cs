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
			AssetBundle.PrefabScripts["transactionpanel"] = new[] { typeof(Transaction) };
		}

		// before the rule's links: the trade panel's items are copies of the bag's item prefab (its button opens
		// the item's tip, Transaction.showPanel)
		static void SocialPrefabsOf(Component c)
		{
			Transaction trade = c as Transaction;
			if (trade != null)
				trade.Res_Item = ItemSlot();
		}

		// the trade panel's amount is typed in its input (the label shows it); hidden until the code shows them:
		// the amount picker and the item tip; another player's worn items: a tap shows the item's tip (ShowPanel)
		static void SocialLinks(Component c)
		{
			if (c is OtherPlayerProperty)
				foreach (AttributeButton slot in c.gameObject.GetComponentsInChildren(typeof(AttributeButton), true))
				{
					slot.Target = c.gameObject;
					slot.ClickMessage = "ShowPanel";
				}
			Transaction trade = c as Transaction;
			if (trade != null)
			{
				trade.AddPanelInputLabel.gameObject.AddComponent<UIInput>().label = trade.AddPanelInputLabel;
				trade.AddPanel.SetActive(false);
				trade.mItemTip.gameObject.SetActive(false);
			}
		}

		// hidden in the scene until the code shows them: the icons of a trade, of a team invitation and of the invitations (JYL), the
		// other player's status (a target chosen) and its menu
		static void SocialScene()
		{
			GamePanelController panel = (GamePanelController)sScripts.Find(s => s is GamePanelController);
			panel.mTransactionIcon.SetActive(false);
			panel.mTeamInviteIncon.SetActive(false);
			panel.mJYLIcon.SetActive(false);
			OtherPlayerStatus status = (OtherPlayerStatus)sScripts.Find(s => s is OtherPlayerStatus);
			status.PortraitPanel.gameObject.SetActive(false);
			status.OtherButtonPanel.SetActive(false);
		}
	}
}
