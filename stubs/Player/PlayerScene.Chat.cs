// Stand-in for the Unity player's loading of the first scene (the chat's prefabs, the right top's button rows),
// lets the project's code run here.
using UnityEngine;

namespace Player
{
	public static partial class PlayerScene
	{
		// the menu a tapped name opens (Chat.ClickName, ChatMessage.ClickName): its entries call the chat's handlers
		// (their target is set by the code) - inspect, add friend, whisper, black list, invite to team
		static readonly string[] sNameMenu = { "ckzb", "jwhy", "siliao", "lahei", "yqzd" };

		static void ChatPrefabs()
		{
			AssetBundle.PrefabScripts["chattingpanel"] = new[] { typeof(Chat) };
			AssetBundle.PrefabScripts["buttonPanel"] = new[] { typeof(UIPanel) };
			AssetBundle.PrefabScripts["activitytipspanel"] = new[] { typeof(ActivityTips) };
		}

		// the floats' labels are the ones ChatMessage.InitTips adds (the scene has none); the right top's buttons sit
		// in its two rows, which RightTopIcon.SetIconPos balances (the mail count's update lays them out): the
		// activities above, the fixed ones below
		static void ChatScene(ChatMessage chat, RightTopIcon icons)
		{
			chat.TipLabelArr.Clear();
			foreach (GameObject b in new[] { icons.HDButton, icons.KFButton, icons.THButton, icons.RCButton, icons.FLButton, icons.XSHDButton, icons.SpecialButton })
				b.transform.parent = icons.TopGrid.transform;
			foreach (GameObject b in new[] { icons.HCButton, icons.FBButton, icons.BOSSButton, icons.BZButton, icons.DownLoadButton })
				b.transform.parent = icons.DownGrid.transform;
		}

		static void ChatLinks(Component c)
		{
			// the chat panel's seven page buttons (TopButtonSp[currentShowPage])
			Chat chat = c as Chat;
			if (chat != null)
			{
				chat.TopButtonSp = new UISprite[7];
				for (int i = 0; i < chat.TopButtonSp.Length; i++)
					chat.TopButtonSp[i] = chat.transform.Find("TopButtonSp" + i).GetComponent<UISprite>();
			}
			ActivityTips activityTips = c as ActivityTips;
			if (activityTips != null)
				activityTips.AliveTime = 5f;	// the activity toast stays 5 s, then fades
			if (c is UIPanel && c.name == "buttonPanel")
			{
				foreach (string entry in sNameMenu)
				{
					GameObject button = c.transform.Find(entry).gameObject;
					button.AddComponent<UIButtonMessage>().functionName = entry + "_Click";
				}
			}
		}
	}
}
