// Stand-in for the Unity player's loading of the first scene (the chat panel's prefab), lets the project's
// code run here.
using UnityEngine;

namespace Player
{
	public static partial class PlayerScene
	{
		// the chat panel's links the rule cannot tell: its seven page buttons (TopButtonSp[currentShowPage])
		static void ChatLinks(Chat chat)
		{
			if (chat == null) return;
			chat.TopButtonSp = new UISprite[7];
			for (int i = 0; i < chat.TopButtonSp.Length; i++)
				chat.TopButtonSp[i] = chat.transform.Find("TopButtonSp" + i).GetComponent<UISprite>();
		}
	}
}
