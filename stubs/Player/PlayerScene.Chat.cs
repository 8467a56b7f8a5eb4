// Stand-in for the Unity player's loading of the first scene (the chat's prefabs), lets the project's code run
// here.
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
