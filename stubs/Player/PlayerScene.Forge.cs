// Stand-in for the Unity player's loading of the first scene, lets the project's code run here: the forge's
// (神农坊) panel prefabs, their scripts and the links the rule of PlayerScene cannot tell.
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	public static partial class PlayerScene
	{
		static void ForgePrefabs()
		{
			AssetBundle.PrefabScripts["smelterbar"] = new[] { typeof(Smelter) };
			AssetBundle.PrefabScripts["zbqhpanel"] = new[] { typeof(QiangHua) };
			AssetBundle.PrefabScripts["zbxlpanel"] = new[] { typeof(XiLian) };
			AssetBundle.PrefabScripts["zbblpanel"] = new[] { typeof(BoLi) };
			AssetBundle.PrefabScripts["bsxqpanel"] = new[] { typeof(XiangQian) };
			AssetBundle.PrefabScripts["djhcpanel"] = new[] { typeof(HeCheng) };
			AssetBundle.PrefabScripts["smeltertips"] = new[] { typeof(SmelterTips) };
		}

		static void ForgeLinks(Component c)
		{
			Smelter smelter = c as Smelter;
			if (smelter != null)
			{
				// the tabs' panels are loaded into these: empty in the prefab
				foreach (GameObject panel in new[] { smelter.ZBQHPanel, smelter.ZBXLPanel, smelter.DJHCPanel, smelter.BSXQPanel, smelter.ZBBLPanel })
					if (panel != null)
						Object.DestroyImmediate(panel);
				smelter.ZBQHPanel = smelter.ZBXLPanel = smelter.DJHCPanel = smelter.BSXQPanel = smelter.ZBBLPanel = null;
			}
			QiangHua qianghua = c as QiangHua;
			if (qianghua != null)
			{
				// the equipment and stone positions sent (2), the 19 kinds of stones' positions, the four stats
				// before and after with their arrows, the stone list's ten stones with their names
				Ints(qianghua.SendPostion, 2, int.MaxValue);
				Ints(qianghua.StonePos, 19, int.MaxValue);
				Ints(qianghua.BeforePoint, 4, 0);
				Ints(qianghua.AfterPoint, 4, 0);
				Fill(qianghua, qianghua.Arrow, "Arrow", 4);
				Fill(qianghua, qianghua.EightStoneTex, "EightStoneTex", 10);
				Fill(qianghua, qianghua.EightStoneLabel, "EightStoneLabel", 10);
				// hidden until the code shows them: the hammer's animation, the stone list, progress and help
				qianghua.AnimPanel.SetActive(false);
				qianghua.AllStones.SetActive(false);
				qianghua.ProgressPanel.SetActive(false);
				qianghua.HelpPanel.SetActive(false);
			}
			XiLian xilian = c as XiLian;
			if (xilian != null)
				xilian.HelpPanel.SetActive(false);
			BoLi boli = c as BoLi;
			if (boli != null)
			{
				// the equipment, lucky item and lucky item to buy sent; hidden until shown: the lucky items'
				// list, help, the auto-buy tip, the effect
				Ints(boli.SendPostion, 2, int.MaxValue);
				Ints(boli.SendPostion, 3, 0);
				boli.AllLucks.SetActive(false);
				boli.HelpPanel.SetActive(false);
				boli.AutoBuyTip.SetActive(false);
				boli.TeXiao.SetActive(false);
			}
			HeCheng hecheng = c as HeCheng;
			if (hecheng != null)
			{
				// the 4 fused and the result's positions, the lucky item and the one to buy (7 sent); the five
				// item pictures and each sent place's effects, the three sounds; hidden until shown: the lucky items, help, effects
				Ints(hecheng.SendPostion, 7, int.MaxValue);
				Fill(hecheng, hecheng.ItemTex, "ItemTex", 5);
				Fill(hecheng, hecheng.TeXiao_Bao, "TeXiao_Bao", 7);
				Fill(hecheng, hecheng.TeXiao_He, "TeXiao_He", 7);
				Fill(hecheng, hecheng.Sound, "Sound", 3);		// fusing, fused, failed
				hecheng.AllLucks.SetActive(false);
				hecheng.HelpPanel.SetActive(false);
				hecheng.TeXiao.SetActive(false);
				hecheng.AutoBuyTip.SetActive(false);
			}
			XiangQian xiangqian = c as XiangQian;
			if (xiangqian != null)
			{
				// the four gem holes and the gem picker work for this panel; the gem level's status windows;
				// hidden until shown: the picker (and its gem template), help, the confirm's collider
				Fill(xiangqian, xiangqian.Gems, "Gems", 4);
				foreach (BSXQHole hole in xiangqian.Gems)
					hole.XiangQianPanel = xiangqian;
				Fill(xiangqian, xiangqian.levelStatusWindow, "levelStatusWindow", 10);
				if (xiangqian.gemsPopup.XiangQianPanel != null)		// (the rule gave the picker a panel of its own)
					Object.DestroyImmediate(xiangqian.gemsPopup.XiangQianPanel.gameObject);
				xiangqian.gemsPopup.XiangQianPanel = xiangqian;
				xiangqian.gemsPopup.origin.GemsPanel = xiangqian.gemsPopup;
				xiangqian.gemsPopup.origin.transform.parent = xiangqian.gemsPopup.gemParent.transform;
				xiangqian.gemsPopup.origin.gameObject.SetActive(false);
				xiangqian.gemsPopup.gameObject.SetActive(false);
				xiangqian.HelpPanel.SetActive(false);
				xiangqian.ConfirmWindowCollider.SetActive(false);
			}
		}

		static void Ints(List<int> list, int count, int value)
		{
			while (list.Count < count)
				list.Add(value);
		}

		static void Fill<T>(Component owner, List<T> list, string name, int count) where T : Object
		{
			for (int i = list.Count; i < count; i++)
				list.Add((T)SceneObject(owner, name + i, typeof(T), typeof(UIMsgReceive).Assembly, true, true));
		}
	}
}
