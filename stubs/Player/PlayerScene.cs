// Stand-in for the Unity player's loading of the first scene, lets the project's code run here.
// The scene file is an asset that is not in the project, so its objects are placeholders (see the
// engine's Placeholder: a child the scene had is reached by Transform.Find, a component by
// GetComponent, and the engine/NGUI fields of a script get blank children). What the start code finds
// by name is built here with the game's scripts on it, and the scripts' inspector links are set:
// a field of a game script type points at the scene's one script of that type, and the fields below
// point at the anchors, cameras, panels and sounds the scripts share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using com.brivania.library;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	public static class PlayerScene
	{
		static readonly List<Component> sScripts = new List<Component>();

		// the settings take the place of the addresses and folders the code names; then the scene
		// is built and made active (Awake / OnEnable run now, Start on the first frame)
		public static void Build(PlayerSettings settings)
		{
			EngineLoop.Reset();
			sScripts.Clear();
			Apply(settings);

			// AF_Recieve: the SDK's receiver (UnitySendMessage target) and the asset loader
			GameObject af = Root("AF_Recieve");
			Recieve recieve = Add<Recieve>(af);
			Add<AfAssetLoader>(af);
			Add<AndroidNotification>(af);

			GameObject preload = Root("PreLoadSystem");
			Add<PreLoadSystem>(preload);

			// the map camera (Camera.main), which draws the ground
			GameObject gameCamera = Root("GameCamera");
			gameCamera.tag = "MainCamera";
			Add<Camera>(gameCamera);
			DisplayGround ground = Add<DisplayGround>(gameCamera);
			Add<CameraEffect>(gameCamera);
			ground.mMapconn = Resources.Load<DisplayObjectConn>("Scene/MapConn");	// prefab of the exits

			// sounds: background music and effects (each plays on its object's AudioSource)
			GameObject sound = Root("Sound");
			DengLuSound dengLu = Add<DengLuSound>(Child(sound, "DengLuSound"));
			SceneSound sceneSound = Add<SceneSound>(Child(sound, "SceneSound"));
			TenLoopSound tenLoop = Add<TenLoopSound>(Child(sound, "TenLoopSound"));
			AttackSound attack = Add<AttackSound>(Child(sound, "AttackSound"));
			SkillSound skill = Add<SkillSound>(Child(sound, "SkillSound"));
			mHeroSound hero = Add<mHeroSound>(Child(sound, "mHeroSound"));
			MonsterSound monster = Add<MonsterSound>(Child(sound, "MonsterSound"));
			NpcTalkSound npcTalk = Add<NpcTalkSound>(Child(sound, "NpcTalkSound"));
			UseItemSound useItem = Add<UseItemSound>(Child(sound, "UseItemSound"));
			SmelterTipsSound smelterTips = Add<SmelterTipsSound>(Child(sound, "SmelterTipsSound"));
			LevelUpHDTSSound levelUp = Add<LevelUpHDTSSound>(Child(sound, "LevelUpHDTSSound"));

			// the NGUI root: its camera and the screen anchors
			GameObject ui = Root("UI");
			Add<UIRoot>(ui);
			GameObject uiCamera = Child(ui, "Camera");
			Camera uiCam = Add<Camera>(uiCamera);
			UICamera uiCamScript = Add<UICamera>(uiCamera);
			UIAnchor center = Anchor(uiCamera, "Center", UIAnchor.Side.Center, uiCam);
			UIAnchor left = Anchor(uiCamera, "Left", UIAnchor.Side.Left, uiCam);
			UIAnchor right = Anchor(uiCamera, "Right", UIAnchor.Side.Right, uiCam);
			UIAnchor top = Anchor(uiCamera, "Top", UIAnchor.Side.Top, uiCam);
			UIAnchor down = Anchor(uiCamera, "Down", UIAnchor.Side.Bottom, uiCam);

			// the login panels go under Login; windows and tips beside it
			GameObject login = Child(center.gameObject, "Login");
			LoginController loginController = Add<LoginController>(login);
			GameObject windows = Child(center.gameObject, "Windows");
			GameObject windowsBg = Child(center.gameObject, "Windows_BG");
			GameObject bg = Child(center.gameObject, "BGController");
			Add<BGController>(bg);
			Add<ItemTipPanel>(Child(center.gameObject, "ItemTipPanel", false));
			Add<ConfirmWindow>(Child(center.gameObject, "ConfirmWindow", false));
			Add<DialogController>(Child(center.gameObject, "DialogPanel", false));
			GameObject leftPanel = Child(left.gameObject, "LeftPanel");

			// the game's interface, shown once a character is in the game (LoginController.InGame)
			GameObject gameCon = Child(uiCamera, "GameCon", false);
			Add<GamePanelController>(Child(gameCon, "GamePanel"));
			Add<GamePanelOut>(Child(gameCon, "GamePanelOut"));
			Add<BuffBar>(Child(gameCon, "Buff"));
			Add<LeftTopController>(Child(gameCon, "LeftTop"));
			Add<RotaryContrillers>(Child(gameCon, "MainPanel"));
			Add<ShortcutBarController>(Child(gameCon, "ShortcutBar"));
			Add<UIJoystick>(Child(gameCon, "Joystick"));
			Add<ExpControl>(Child(gameCon, "Exp"));
			Add<OtherPlayerStatus>(Child(gameCon, "OtherPlayerStatus", false));
			GameObject taskPanel = Child(gameCon, "LeftTaskPanel");
			Add<TaskLabelData>(taskPanel);
			GameObject littleMap = Child(uiCamera, "LittleMap", false);
			Add<LittleMap>(littleMap);
			Add<RightTopIcon>(Child(littleMap, "RightTopIcon"));
			Add<ChatMessage>(Child(uiCamera, "Chat", false));
			GameObject dieExp = Child(uiCamera, "DieExp", false);

			// "Game": the two message hubs and what hangs on them
			GameObject game = Root("Game");
			UIMsgReceive uimr = Add<UIMsgReceive>(game);
			Add<GameMsgReceive>(game);
			XmlDataParse xml = Add<XmlDataParse>(game);
			Add<HookController>(game);

			LinkByType();

			Link(uimr, ref uimr.CenterAnchor, center);
			Link(uimr, ref uimr.leftAnchor, left);
			Link(uimr, ref uimr.rightAnchor, right);
			Link(uimr, ref uimr.TopAnchor, top);
			Link(uimr, ref uimr.DownAnchor, down);
			Link(uimr, ref uimr.Login, login.transform);
			Link(uimr, ref uimr.LeftPanel, leftPanel.transform);
			Link(uimr, ref uimr.Windows, windows);
			Link(uimr, ref uimr.Windows_BG, windowsBg.transform);
			Link(uimr, ref uimr.BGController, bg);
			Link(uimr, ref uimr.LeftTaskPanel, taskPanel);
			Link(uimr, ref uimr.DieExp, dieExp);
			Link(uimr, ref uimr._Camera, uiCam);
			Link(uimr, ref uimr._UICamera, uiCamScript);
			Link(uimr, ref uimr.mDengLuSound, dengLu.GetComponent<AudioSource>());
			// music fades with GameMusic (SmelterTips lowers [1], the loop); effects with IncidentalMusic ([7]: the smelter's)
			uimr.GameMusic = Sources(sceneSound, tenLoop, dengLu);
			uimr.IncidentalMusic = Sources(game.transform, attack, skill, hero, monster, npcTalk, useItem, smelterTips, levelUp);
			Link(loginController, ref loginController.GameCon, gameCon);
			Link(loginController, ref loginController.LittleMap, littleMap);
			Link(xml, ref xml.mNpcTalkSound, npcTalk.gameObject);

			// as the scene loads: the receivers first, the interface last
			foreach (GameObject root in new[] { af, preload, sound, gameCamera, game, ui })
				root.SetActive(true);
		}

		// the settings in place of what the code names (config.cs, copied into Global)
		static void Apply(PlayerSettings s)
		{
			Directory.CreateDirectory(s.PersistentPath);
			Directory.CreateDirectory(s.StreamingPath);
			Application.persistentDataPath = s.PersistentPath;
			Application.streamingAssetsPath = new Uri(s.StreamingPath).AbsoluteUri;	// a URL, as on Android
			PlayerPrefs.FilePath = s.PrefsFile;
			WWW.UrlMap = s.MapUrl;

			config.APP_Path = Application.persistentDataPath;
			config.ASSERT_PATH = Application.streamingAssetsPath + config.AF_PATH;
			config.LOGO_PATH = config.ASSERT_PATH + "logo/LOGO.png";
			config.ICON_PATH = Application.streamingAssetsPath;
			config.serverRes = s.MapUrl(config.serverRes);
			config.PlatAsset = s.MapUrl(config.PlatAsset);
			config.server = s.MapUrl(config.server);
			config.serverIP = s.ServerHost;
			config.serverPort = s.ServerPort;

			Global.APP_Path = config.APP_Path;
			Global.ASSERT_PATH = config.ASSERT_PATH;
			Global.platAsset = config.PlatAsset;
			Global.serverRes = config.serverRes;
			Global.server = config.server;
			Global.serverIP = config.serverIP;
			Global.serverPort = config.serverPort;

			AndroidStandIns.Register();
			AFSDK.UserId = s.UserId;
		}

		// what Unity tells every script when the app gains or loses the focus (once after the start)
		public static void Focus(bool focus)
		{
			Broadcast("OnApplicationFocus", focus);
		}

		// what Unity tells every script before the app ends
		public static void Quit()
		{
			Broadcast("OnApplicationQuit", null);
		}

		static void Broadcast(string message, object value)
		{
			foreach (GameObject root in EngineLoop.Roots())
				if (root && root.activeSelf)
					if (value == null) root.BroadcastMessage(message, SendMessageOptions.DontRequireReceiver);
					else root.BroadcastMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}

		// scene building

		// a root object of the scene, inactive until the whole scene is linked
		static GameObject Root(string name)
		{
			GameObject go = (GameObject)Object.Instantiate(Resources.Load("Scene/" + name));
			go.name = name;
			go.SetActive(false);
			return go;
		}

		static GameObject Child(GameObject parent, string name, bool active = true)
		{
			GameObject go = parent.transform.Find(name).gameObject;
			go.SetActive(active);
			return go;
		}

		static T Add<T>(GameObject go) where T : Component
		{
			T c = go.GetComponent<T>();
			sScripts.Add(c);
			return c;
		}

		static List<AudioSource> Sources(params Component[] owners)
		{
			List<AudioSource> list = new List<AudioSource>();
			foreach (Component c in owners)
				list.Add(c.GetComponent<AudioSource>());
			return list;
		}

		static UIAnchor Anchor(GameObject parent, string name, UIAnchor.Side side, Camera cam)
		{
			UIAnchor a = Add<UIAnchor>(Child(parent, name));
			a.side = side;
			Link(a, ref a.uiCamera, cam);
			return a;
		}

		// a field of a game script type points at the scene's one script of that type
		static void LinkByType()
		{
			Assembly game = typeof(UIMsgReceive).Assembly;
			foreach (Component c in sScripts)
			{
				if (c.GetType().Assembly != game) continue;
				for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
						if (f.FieldType.Assembly != game || !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
						if ((Object)f.GetValue(c) != null) continue;
						Component only = null;
						foreach (Component s in sScripts)
							if (f.FieldType.IsInstanceOfType(s))
							{
								if (only != null) { only = null; break; }
								only = s;
							}
						if (only != null) f.SetValue(c, only);
					}
			}
		}

		// sets a link; the blank the placeholder made for that field goes
		static void Link<T>(Component owner, ref T field, T value) where T : Object
		{
			Object old = field;
			if (old && old != value)
			{
				GameObject blank = old as GameObject ?? (old is Component ? ((Component)old).gameObject : null);
				if (blank && blank.transform.parent == owner.transform) Object.DestroyImmediate(blank);
			}
			field = value;
		}
	}
}
