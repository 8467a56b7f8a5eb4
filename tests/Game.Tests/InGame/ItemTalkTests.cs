using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The script channel from an item: using an item whose definition has a talk (world.json "itemTalks") opens
	// its dialog; its link sends ItemTalk, which reaches the item's script ("libao": the gift bag opened).
	[Collection("InterClientEvent")]
	public class ItemTalkTests : InGameTest
	{
		const string BAG = "UI/Camera/Center/BGController/equippanel(Clone)/ItemPanel";
		const string DIALOG = "UI/Camera/Center/DialogPanel";
		const int GIFT = 16001;		// 新手礼包: 5 金创药(小), 5 魔法药(小)

		// the bag's slot showing the item of that type
		static string Slot(int type)
		{
			foreach (Transform t in GameObject.Find(BAG).transform)
			{
				EquipSpr spr = t.GetComponent<EquipSpr>();
				// Inactive slots keep an old item, so only active ones are matched.
				if (t.gameObject.activeSelf && spr != null && spr.it != null && spr.it.mTypeID == type)
					return BAG + "/" + t.name;
			}
			return null;
		}

		[Fact]
		public void UsingAGiftBagOpensItsTalkWhoseLinkOpensIt()
		{
			// Put at place 3 before EnterGame so the login's bag carries it.
			mHost.mWorld.FindCharacter("战神无双").items.Add(new WorldItem { pos = 3, type = GIFT });
			EnterGame();
			Type("click " + GAME_CON + "ShortcutBar/Items/Equip");
			Until(() => Shown(BAG) && Slot(GIFT) != null, "the gift bag in the bag");
			Type("click " + Slot(GIFT));
			Until(() => Shown("UI/Camera/Center/ItemTipPanel/mButtonRoot/UseButton"), "its tip");

			Type("click UI/Camera/Center/ItemTipPanel/mButtonRoot/UseButton");
			Until(() => Shown(DIALOG), "the gift bag's talk");
			Assert.Equal("新手礼包", Text(DIALOG + "/mNpcNameLabel"));
			// For an item's talk the dialog's current id is the item's type.
			Assert.Equal((uint)GIFT, XmlDataParse.mInstance.mCurNpcID);

			Type("click " + DIALOG + "/ListLabel event:itemtalk_open");
			Until(() => !Me.items.Exists(i => i.type == GIFT), "the gift bag opened");
			// Place 0 holds 12 金创药(小) before; the bag's 5 make 17.
			Until(() => Me.items.Find(i => i.pos == 0).count == 17, "its goods given");	// (given on the server after the bag went)
			// The client's place 3 emptied shows the removal reached it.
			Until(() => !Global.mInterClient.mMainCharacter.mItems.ContainsKey(3), "the gift bag gone in the client");
		}
	}
}
