// Stand-in for the Unity player's loading of the first scene (the events' panels: the new player's
// tips, a dungeon's count down), lets the project's code run here.
using UnityEngine;

namespace Player
{
	public static partial class PlayerScene
	{
		// the panels whose loading code does not look up their script
		static void EventsPrefabs()
		{
			AssetBundle.PrefabScripts["NewPlayerTips"] = new[] { typeof(NewPlayerTips) };	// Resources: the first entry's tips
			AssetBundle.PrefabScripts["fbcounttime"] = new[] { typeof(FBCOUNTTIME) };		// a dungeon's count down
		}
	}
}
