using System;
using System.IO;
using System.Threading;
using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The in-game jobs run as the Player runs them: the server stand-in in-process on free ports, the first
	// scene built by PlayerScene, typed lines through PlayerConsole; EnterGame logs in and enters the game as
	// stubs/Player/runs/login.txt does. The tests share the "InterClientEvent" collection (static events).
	public abstract class InGameTest : IDisposable
	{
		protected const string LOGIN = "UI/Camera/Center/Login/";
		protected const string LOGIN_PANEL = LOGIN + "loginpanel(Clone)";
		protected const string SELECT_CHAR = LOGIN + "selectcharacter(Clone)";
		protected const string GAME_CON = "UI/Camera/GameCon/";

		protected readonly GameServerHost mHost = new GameServerHost();
		/// <summary>
		/// Each test gets its own folder for PlayerPrefs, caches and saved reports. Dispose deletes
		/// it, so nothing read by one test comes from another.
		/// </summary>
		protected readonly string mData = Path.Combine(Path.GetTempPath(), "ingame-tests-" + Guid.NewGuid().ToString("N"));
		protected readonly StringWriter mOut = new StringWriter();
		protected PlayerConsole mConsole;

		/// <summary>
		/// The host runs from construction on, so a test can change mHost.mWorld before EnterGame
		/// and the login sees it.
		/// </summary>
		protected InGameTest()
		{
			mHost.Start();
		}

		public virtual void Dispose()
		{
			// The client is torn down before the server stops. The statics below outlive this
			// instance and would leak into the next test of the collection.
			Restart();
			mHost.Stop();
			DisplayMap.mTarget = null;
			DisplayMap.mLayerMid = null;
			PlayerPrefs.FilePath = null;
			WWW.UrlMap = null;
			if (Directory.Exists(mData))
				Directory.Delete(mData, true);
		}

		/// <summary>
		/// Each call builds a fresh scene with settings for this host's ports and this test's data
		/// folder.
		/// </summary>
		protected void StartPlayer(string user = "test")
		{
			PlayerSettings s = new PlayerSettings { ServerPort = mHost.TcpPort, WebUrl = mHost.ResUrl, UserId = user, DataFolder = mData };
			PlayerScene.Build(s);
			mConsole = new PlayerConsole(TextReader.Null, mOut) { Fps = 0 };
		}

		// the program ends: its connection with it
		protected void Restart()
		{
			// DestroyTheEnd runs only when a client exists, so Restart also works before any
			// EnterGame.
			if (Global.mInterClient != null)
				Global.mInterClient.DestroyTheEnd();
			Global.mInterClient = null;
			EngineLoop.Reset();
			DisplayMap.isStart = false;
			DisplayMap.mIsAutoLogin = false;
			DisplayMap.mConnectState = 0;
			DisplayMap.mVDDLoader = null;		// the loaded animations go with the program
			DisplayMap.mVDDPreLoader = null;
			DisplayMap.mMonsterDieAnimLoader = null;
		}

		// signed in, logged in, the first character of the list in the game with the HUD shown
		protected void EnterGame(string user = "test")
		{
			StartPlayer(user);
			// An empty server name means the login panel is not filled yet.
			Until(() => !string.IsNullOrEmpty(Text(LOGIN_PANEL + "/mServerName")), "the login panel");
			Type("send " + LOGIN_PANEL + " EnterGame_Click");
			Until(() => !string.IsNullOrEmpty(Text(SELECT_CHAR + "/CharName")), "the character list");
			Type("send " + SELECT_CHAR + " StartGame");
			// Me != null means the server has put a session in the game, not only that the client
			// shows the HUD.
			Until(() => Global.mInterClient.mMainCharacter != null && Shown("UI/Camera/GameCon") && Me != null, "the game");
			mConsole.Frames(10);
		}

		// the server's state of the character in the game
		protected WorldCharacter Me
		{
			get
			{
				// With one client in the game this is its character. With more, it is whichever
				// session InGame yields first.
				foreach (GameSession s in mHost.InGame())
					return s.mChar;
				return null;
			}
		}

		protected void Type(params string[] lines)
		{
			foreach (string line in lines)
				Assert.True(mConsole.Execute(line), line);
		}

		// frames until done (the network answers on its threads meanwhile), at most 20 s
		protected void Until(Func<bool> done, string what)
		{
			// The deadline is checked only between frames, so a long frame can run past the 20 s.
			DateTime end = DateTime.Now.AddSeconds(20);
			while (!done())
			{
				// The console's output goes into the failure message, so a timeout shows what the
				// Player printed.
				Assert.True(DateTime.Now < end, "timed out waiting for " + what + "\n" + mOut);
				mConsole.Frames(1);
				// This gives the network threads time between frames.
				Thread.Sleep(4);
			}
		}

		protected static bool Shown(string path)
		{
			return GameObject.Find(path) != null;
		}

		// the text of the label at path (GetComponents: GetComponent would add one to a placeholder)
		protected static string Text(string path)
		{
			GameObject go = GameObject.Find(path);
			UILabel[] labels = go == null ? new UILabel[0] : go.GetComponents<UILabel>();
			// Null means no object or no label, which callers tell apart from an empty text.
			return labels.Length == 0 ? null : labels[0].text;
		}

		// a floating tip of the server (ChatMessage's tip labels) holding text
		protected static bool Tip(string text)
		{
			foreach (UILabel label in GameObject.Find("UI/Camera/Chat").GetComponentsInChildren<UILabel>())
				if (label.text != null && label.text.Contains(text))
					return true;
			return false;
		}

		// the tip (Global.Alert) shown last
		protected static string Alert()
		{
			TaskTips[] tips = UI.mPopupParent.GetComponentsInChildren<TaskTips>();
			// The last TaskTips child is taken as the latest alert.
			return tips.Length == 0 ? null : tips[tips.Length - 1].label.text;
		}

		// how many of this item the client's bag holds
		protected static int BagCount(int type)
		{
			int n = 0;
			// Locked because the network threads fill mItems. A negative mPosition is worn, not in
			// the bag, so it is not counted. Stacks add their mZipNum.
			lock (Global.mInterClient.mMainCharacter.mItems)
				foreach (object o in Global.mInterClient.mMainCharacter.mItems.Values)
					if (((InterItem)o).mTypeID == type && ((InterItem)o).mPosition >= 0)
						n += ((InterItem)o).mZipNum;
			return n;
		}

		// the task tracker's guide, his next talk, then a link of it (the druggist, the teleporter ...)
		protected void GoFromTheGuideTo(string link)
		{
			EnterGame();
			// Text is null until the tracker's label exists, hence the "".
			Until(() => (Text(GAME_CON + "LeftTaskPanel/tasklabels0") ?? "").Contains("去找新手指导员"), "the task in the tracker");
			Type("send " + GAME_CON + "LeftTaskPanel StartToGetTask " + GAME_CON + "LeftTaskPanel/tasklabels0");
			Until(() => Shown("UI/Camera/Center/DialogPanel"), "the guide's dialog");
			Type("click UI/Camera/Center/DialogPanel/ListLabel event:talk_about");
			Until(() => Text("UI/Camera/Center/DialogPanel/ListLabel").Contains("传送员"), "the guide's next talk");
			Type("click UI/Camera/Center/DialogPanel/ListLabel " + link);
		}

		protected static UIMsgReceive UI
		{
			get { return Global.mUIReceive.GetComponent<UIMsgReceive>(); }
		}
	}
}
