// Stand-in for the Unity player's loading of the first scene (the map's panels), lets the project's code run here:
// the transfer panel (the teleporter's) with TransferController and its place buttons, named "index_place" as
// ClickToFly reads them, each sending ClickToFly to the panel.
using UnityEngine;

namespace Player
{
	public static partial class PlayerScene
	{
		static void MapPrefabs()
		{
			AssetBundle.PrefabScripts["transferpanel"] = new[] { typeof(TransferController) };
		}

		static void MapLinks(Component c)
		{
			TransferController transfer = c as TransferController;
			if (transfer == null)
				return;
			foreach (string place in new[] { "0_xhc", "1_bqwc", "2_tc" })
				Message(Child(transfer.gameObject, place), transfer.gameObject, "ClickToFly");
		}
	}
}
