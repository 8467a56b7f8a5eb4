// Stand-in for the Unity player's loading of the first scene (the events' panels: the new player's
// tips, a dungeon's count down, the Eight Diagrams and its button on the activity panel's 福利 page),
// lets the project's code run here.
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
			AssetBundle.PrefabScripts["eightdiagramspanel"] = new[] { typeof(EightDiagrams), typeof(EightDiagramsMsg) };
		}

		// the activity panel's 聚宝八卦 button (window 144 on the 福利 page: closing the panel goes back there,
		// EIGHTDIAGRAMS_CLOSE), and the diagrams' cells, each linked to the panel (EightDiagramsCell.eightDiagrams)
		static void EventsLinks(Component c)
		{
			ActivityController activity = c as ActivityController;
			if (activity != null)
			{
				ActivityItem bagua = Child(activity.Items.gameObject, "jubaobagua").AddComponent<ActivityItem>();
				FillLinks(bagua, true);
				bagua.ActivityID = 144;
				bagua.Target = activity.gameObject;
				bagua.FunctionName = "jubaobagua";
				activity.ActivityItemList.Add(bagua);
			}
			EightDiagrams diagrams = c as EightDiagrams;
			if (diagrams != null)
				foreach (GameObject cell in new[] { diagrams.upDiagram, diagrams.downDiagram, diagrams.leftDiagram, diagrams.rightDiagram,
					diagrams.upleftDiagram, diagrams.uprightDiagram, diagrams.downleftDiagram, diagrams.downrightDiagram })
					cell.GetComponent<EightDiagramsCell>().eightDiagrams = diagrams.gameObject;
		}
	}
}
