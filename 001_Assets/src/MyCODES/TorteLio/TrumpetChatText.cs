/*
 * Restyles a filled chat line. It colour-tags the label text, sets each child sprite to 30x30 at
 * local y 0, and waits one frame before decoding emotes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrumpetChatText : ChatText
{
	public override void AfterFill()
	{
		label.text = "[cafc00]" + label.text + "[-]";
		label.spacingY = 0;

		UISprite[] sprites = GetComponentsInChildren<UISprite>();

		for (int i = 0; i < sprites.Length; ++i) {
			sprites[i].width = 30;
			sprites[i].height = 30;

			Vector3 pos = sprites[i].transform.localPosition;

			sprites[i].transform.localPosition = new Vector3(pos.x, 0, pos.z);
		}
	}
	
	protected override IEnumerator decodeEmo()
	{	
		
		yield return 0;
		
		isDecoded = true;

		RealDecodeEmo();
	}
}
