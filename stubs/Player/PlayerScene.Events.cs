// Stand-in for the Unity player's loading of the first scene (the events' panels: the instruction
// splash and the new player's tips, a dungeon's count down, the Eight Diagrams, the imperial hegemony), lets the project's code run here.
using UnityEngine;

namespace Player
{
	public static partial class PlayerScene
	{
		// the panels whose loading code does not look up their script
		static void EventsPrefabs()
		{
			AssetBundle.PrefabScripts["gameinstructionpanel"] = new[] { typeof(GameInstruction) };	// the first entry's splash
			AssetBundle.PrefabScripts["NewPlayerTips"] = new[] { typeof(NewPlayerTips) };	// Resources: the first entry's tips
			AssetBundle.PrefabScripts["fbcounttime"] = new[] { typeof(FBCOUNTTIME) };		// a dungeon's count down
			AssetBundle.PrefabScripts["tesewanfapanel"] = new[] { typeof(TesewanfaPanel) };	// the feature plays, the bosses
			AssetBundle.PrefabScripts["kaifuactivitypanel"] = new[] { typeof(KaifuActivityPanel) };	// the server-opening event
			AssetBundle.PrefabScripts["imperialhegemonypanel"] = new[] { typeof(ImperialHegemony) };	// its help hidden
			AssetBundle.PrefabScripts["eightdiagramspanel"] = new[] { typeof(EightDiagrams), typeof(EightDiagramsMsg) };
		}

		// the diagrams' cells, each linked to the panel (EightDiagramsCell.eightDiagrams)
		static void EventsLinks(Component c)
		{
			EightDiagrams diagrams = c as EightDiagrams;
			if (diagrams != null)
				foreach (GameObject cell in new[] { diagrams.upDiagram, diagrams.downDiagram, diagrams.leftDiagram, diagrams.rightDiagram,
					diagrams.upleftDiagram, diagrams.uprightDiagram, diagrams.downleftDiagram, diagrams.downrightDiagram })
					cell.GetComponent<EightDiagramsCell>().eightDiagrams = diagrams.gameObject;
			// the feature-play / boss panel's tab backgrounds, each in its tab (OpenPanel shows or hides the tab)
			TesewanfaPanel tese = c as TesewanfaPanel;
			if (tese != null)
			{
				foreach (UISprite bg in tese.mBgList)
				{
					GameObject tab = new GameObject(bg.name + "Tab");
					tab.transform.parent = tese.transform;
					bg.transform.parent = tab.transform;
				}
				tese.mTesewanfaItemPref.HuoDongZhong.gameObject.SetActive(false);	// a play's 今日活动 mark: shown within its hours
			}
			// the imperial hegemony's help starts hidden (its help button shows it; a statue's tap does nothing while it shows)
			ImperialHegemony hegemony = c as ImperialHegemony;
			if (hegemony != null)
				hegemony.helpPanel.SetActive(false);
			// the treasure panel's find page holds its list
			TreasureDig dig = c as TreasureDig;
			if (dig != null)
				dig.mFindLabel.transform.parent = dig.mFindPanel.transform;
			// the server-opening event's tabs (KaifuActivityPanel.mState 0 .. 10) each with its red dot and count
			KaifuActivityPanel kaifu = c as KaifuActivityPanel;
			if (kaifu != null)
				for (int i = kaifu.redList.Count; i <= 10; i++)
				{
					GameObject red = new GameObject("red" + i);
					red.transform.parent = kaifu.transform;
					kaifu.redList.Add(red);
					kaifu.redLabelList.Add(red.AddComponent<UILabel>());
				}
		}
	}
}
