/*
 * Builds a small Game scene by hand: cameras, an AfAssetLoader on AF_Recieve, and a UIMsgReceive
 * whose panel roots are plain objects. It writes the equip and friends panel bundles into a temp
 * folder for each instance, and ASSERT_PATH points at that folder. Tests open panels by UI message
 * and run frames until the bundle has loaded. They then push network state through interToui and
 * check the open panel.
 */
using System.Collections.Generic;
using System.IO;
using GarteRel;
using InterMsg;
using UnityEngine;
using Xunit;

namespace Game.Tests.UIMsgReceiveArea
{
	// UIMsgReceive on "Game": panels open by message (uiToui -> loadAssetBundle -> AF_Recieve's loader -> load*),
	// and network messages reach open panels (interToui -> queue -> Update).
	public class UIMsgReceiveTests : System.IDisposable
	{
		/// <summary>
		/// A new GUID for each instance keeps runs from sharing bundle files; Dispose deletes the
		/// folder.
		/// </summary>
		readonly string mBundles = Path.Combine(Path.GetTempPath(), "umr-bundles-" + System.Guid.NewGuid().ToString("N"));
		UIMsgReceive mUI;

		public UIMsgReceiveTests()
		{
			EngineLoop.Reset();
			// the panel bundles: files of encrypted bytes that AfAssetLoader decrypts into a bundle named after the panel
			Directory.CreateDirectory(mBundles);
			foreach (string name in new[] { "equippanel", "friendspanel" })
				File.WriteAllBytes(Path.Combine(mBundles, name + ".assetbundle"), Encrypt(name));
			// A file URI ending in a slash, so a bundle's file name can follow it.
			Global.ASSERT_PATH = new System.Uri(mBundles).AbsoluteUri + "/";
			Global.mInterClient = new InterClient();
			Global.mInterClient.mMainCharacter.mName = "me";

			GameObject cam = new GameObject("GameCamera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			GameObject uiCam = new GameObject("UICamera");
			uiCam.AddComponent<Camera>();
			uiCam.AddComponent<UICamera>();
			new GameObject("AF_Recieve").AddComponent<AfAssetLoader>();

			GameObject game = new GameObject("Game");
			// Inactive while its fields are assigned, so the component does not wake before they
			// are filled.
			game.SetActive(false);
			mUI = game.AddComponent<UIMsgReceive>();
			mUI.JiaZai = new GameObject("JiaZai");
			mUI.Round = new GameObject("Round");
			mUI.Windows = new GameObject("Windows");
			mUI.Windows_BG = new GameObject("Windows_BG").transform;
			mUI.BGController = new GameObject("BGController");
			mUI._BGController = mUI.BGController.AddComponent<BGController>();
			mUI._GamePanelOut = new GameObject("GamePanelOut").AddComponent<GamePanelOut>();
			mUI.itemTipPanel = new GameObject("ItemTipPanel").AddComponent<ItemTipPanel>();
			mUI.rightAnchor = new GameObject("Right").AddComponent<UIAnchor>();
			game.SetActive(true);
			EngineLoop.RunFrames(1);    // Start: the loader's queues
		}

		public void Dispose()
		{
			Directory.Delete(mBundles, true);
		}

		static byte[] Encrypt(string name)
		{
			byte[] data = System.Text.Encoding.UTF8.GetBytes(name);
			for (int i = 0; i < data.Length; i++)
				data[i] = (byte)(data[i] + (i >> 9) + 1);
			return data;
		}

		// frames until cond holds (the bundle is read on a worker thread)
		static void RunUntil(System.Func<bool> cond)
		{
			// At most 500 frames with a 2 ms sleep each; the caller's assert reports a load that
			// never finished.
			for (int i = 0; i < 500 && !cond(); i++)
			{
				EngineLoop.RunFrames(1);
				System.Threading.Thread.Sleep(2);
			}
		}

		[Fact]
		public void EquipMessageLoadsTheBagPanelAndItsStartRuns()
		{
			mUI.uiToui(new Msgparam((int)UIMessage.EQUIP));
			Assert.True(mUI.JiaZai.activeSelf);     // loading shown while the bundle loads

			RunUntil(() => mUI.equipPanel != null);
			Assert.NotNull(mUI.equipPanel);
			Assert.Equal(UIMsgReceive.EQUIP, mUI.UIPanelState);
			// The loaded panel is parented under BGController.
			Assert.Same(mUI.BGController.transform, mUI.equipPanel.transform.parent);
			Assert.Equal(Equip.EquipMode.Equip, mUI.EquipPanelObj.mMode);
			Assert.Same(mUI, mUI.EquipPanelObj._UIMsgReceive);
			Assert.False(mUI.JiaZai.activeSelf);

			EngineLoop.RunFrames(1);                // the panel's Start
			// The panel's Start makes the gray background one pixel wider than the screen.
			Assert.Equal(Screen.width + 1, mUI.EquipPanelObj.mGrayBg.GetComponent<UISprite>().width);

			// EQUIP_OUT closes it
			mUI.uiToui(new Msgparam((int)UIMessage.EQUIP_OUT));
			EngineLoop.RunFrames(1);
			// == null, not Assert.Null, because a destroyed Unity object compares equal to null
			// without being a null reference.
			Assert.True(mUI.equipPanel == null);
			Assert.Equal(0, mUI.UIPanelState);
		}

		[Fact]
		public void FriendsListFromTheNetworkRefillsTheOpenFriendsPanel()
		{
			mUI.uiToui(new Msgparam((int)UIMessage.FRIEND));
			RunUntil(() => mUI.friendsPanel != null);
			Friends friends = mUI.friendsPanel.GetComponent<Friends>();
			EngineLoop.RunFrames(2);                // the list as it was: empty
			Assert.Empty(friends.listFriend);
			Assert.Equal(0, friends.friendsItem.transform.childCount);

			// Locked while filled, since other code may read mFriends at the same time.
			lock (Global.mInterClient.mMainCharacter.mFriends)
			{
				Global.mInterClient.mMainCharacter.mFriends["ann"] = new Dictionary<object, object> {
					{ "name", "ann" }, { "title", Friends.FRIENDS }, { "online_state", 1 }, { "job", 101 }, { "level", 30 }, { "rebornlevel", 0 } };
				Global.mInterClient.mMainCharacter.mFriends["bob"] = new Dictionary<object, object> {
					{ "name", "bob" }, { "title", Friends.ENEMY }, { "online_state", 0 }, { "job", 100 }, { "level", 20 }, { "rebornlevel", 0 } };
			}
			mUI.interToui(new Msgparam(StateCode.FRIENDSLIST));
			// interToui only queues the message, so frames must run before the panel's lists
			// change.
			EngineLoop.RunFrames(3);

			Assert.Equal(new[] { "ann" }, friends.listFriend.ConvertAll(f => (string)f["name"]));
			Assert.Equal(new[] { "bob" }, friends.listEnemy.ConvertAll(f => (string)f["name"]));
			// the friends page shows one row per friend
			Transform rows = friends.friendsItem.transform;
			Assert.Equal(1, rows.childCount);
			// Rows are named index/name, so the first row is 0/ann.
			Assert.Equal("0/ann", rows.GetChild(0).name);
		}
	}
}
