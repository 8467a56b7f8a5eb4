// Stand-in for the Unity player's loading of the first scene, lets the project's code run here.
// The scene file is an asset that is not in the project, so its objects are placeholders (see the
// engine's Placeholder: a child the scene had is reached by Transform.Find, a component by
// GetComponent). What the start code finds by name is built here with the game's scripts on it, and
// the scripts' inspector links are set as loading a scene sets them: the links below by hand; then
// each serialized field that no method of the game ever sets (so the scene must have) is linked:
// a game script type to the scene's one script of that type (where there is none, or several, to a
// child named after the field holding that script), an engine / NGUI object to a blank child or asset
// named after the field. Serialized strings, arrays and lists are never null after a load; a list or
// array of objects holds the entries the code reads at fixed places. The panel prefabs whose loading
// code does not look up their script get it (AssetBundle.PrefabScripts), linked by the same rule with
// children of the prefab in place of the scene's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using com.brivania.library;
using UnityEngine;
using Object = UnityEngine.Object;

#pragma warning disable SYSLIB0050 // the Serializable / NonSerialized flags are what Unity reads

namespace Player
{
	public static partial class PlayerScene
	{
		static readonly List<Component> sScripts = new List<Component>();

		// the settings take the place of the addresses and folders the code names; then the scene
		// is built and made active (Awake / OnEnable run now, Start on the first frame)
		public static void Build(PlayerSettings settings)
		{
			EngineLoop.Reset();
			sScripts.Clear();
			Apply(settings);

			// the scripts on the panel prefabs whose loading code (UIMsgReceive.load*) does not look them up
			AssetBundle.PrefabScripts["loginpanel"] = new[] { typeof(Login) };
			AssetBundle.PrefabScripts["selectserver"] = new[] { typeof(SelectServer) };
			AssetBundle.PrefabScripts["selectcharacter"] = new[] { typeof(SelectCharacter) };
			AssetBundle.PrefabScripts["createcharacter"] = new[] { typeof(CreateCharacter) };
			AssetBundle.PrefabScripts["nonetworktips"] = new[] { typeof(NoNetworkTips) };
			HudPrefabs();
			SocialPrefabs();
			BagPrefabs();
			ChatPrefabs();
			GuildPrefabs();
			ShopsPrefabs();
			// the actors of the map: the main character (DisplayMap.entermap) and the others (GameMsgReceive)
			AssetBundle.PrefabScripts["Hero"] = new[] { typeof(DisplayGameObjectMain) };
			AssetBundle.PrefabScripts["Player"] = new[] { typeof(DisplayObjectPlayer) };
			AssetBundle.PrefabScripts["revivalpanel"] = new[] { typeof(RevivalController) };
			AssetBundle.PrefabScripts["zyzpanel"] = new[] { typeof(ZYZ) };
			ForgePrefabs();
			ActivitiesPrefabs();
			EventsPrefabs();
			MapPrefabs();
			AssetBundle.PrefabLinks = PrefabLinks;

			// AF_Recieve: the SDK's receiver (UnitySendMessage target) and the asset loader
			GameObject af = Root("AF_Recieve");
			Add<Recieve>(af);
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
			ground.mMapconn = Resources.Load<DisplayObjectConn>("Scene/MapConn");	// prefabs: the exits, the map
			ground.mMap = Resources.Load<MmsMap>("Scene/MmsMap");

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
			DialogController dialog = Add<DialogController>(Child(center.gameObject, "DialogPanel", false));
			dialog.mRewardImgPref = Resources.Load<RewardItem>("Scene/RewardItem");	// prefab
			Add<NewDialogControllerSpecial>(Child(center.gameObject, "DialogPanelSpecial", false));	// a "window" talk
			GameObject leftPanel = Child(left.gameObject, "LeftPanel");

			// the game's interface, shown once a character is in the game (LoginController.InGame)
			GameObject gameCon = Child(uiCamera, "GameCon", false);
			Add<GamePanelController>(Child(gameCon, "GamePanel"));
			Add<GamePanelOut>(Child(gameCon, "GamePanelOut"));
			Add<BuffBar>(Child(gameCon, "Buff"));
			LeftTopController leftTop = Add<LeftTopController>(Child(gameCon, "LeftTop"));
			// the combat power's digits, in its grid (UpdatePower fills one a digit)
			GameObject powerGrid = Child(leftTop.gameObject, "powerGrid");
			leftTop.powerSpriteList = new List<UISprite>();
			for (int i = 0; i < 8; i++)
				leftTop.powerSpriteList.Add(Child(powerGrid, "Power" + i).GetComponent<UISprite>());
			RotaryContrillers rotary = Add<RotaryContrillers>(Child(gameCon, "MainPanel"));
			ShortcutButtons(Add<ShortcutBarController>(Child(gameCon, "ShortcutBar")));
			Add<UIJoystick>(Child(gameCon, "Joystick")).radius = 60f;	// the knob's reach
			Add<ExpControl>(Child(gameCon, "Exp"));
			Add<OtherPlayerStatus>(Child(gameCon, "OtherPlayerStatus"));
			GameObject taskPanel = Child(gameCon, "LeftTaskPanel");
			TaskLabelData taskLabels = Add<TaskLabelData>(taskPanel);
			taskLabels.tasklabels = new List<UILabel>();	// the tracker's labels, one a task (TaskLabelData fills them in turn)
			for (int i = 0; i < 4; i++)
				taskLabels.tasklabels.Add(Child(taskPanel, "tasklabels" + i).GetComponent<UILabel>());
			taskLabels.arrowControl = Child(taskPanel, "arrowControl");	// the task arrows (ShowArrow / HideAll)
			Add<ArrowControl>(taskLabels.arrowControl);
			GameObject littleMap = Child(uiCamera, "LittleMap", false);
			Add<LittleMap>(littleMap);
			RightTopIcon rightTop = Add<RightTopIcon>(Child(littleMap, "RightTopIcon"));
			Add<FunPreNotice>(Child(right.gameObject, "FunPreNotice"));	// (there from the start: the server names the next function as the game is entered)
			ChatButtons(Add<ChatMessage>(Child(uiCamera, "Chat", false)));
			GameObject dieExp = Child(uiCamera, "DieExp", false);

			// "Game": the two message hubs and what hangs on them
			GameObject game = Root("Game");
			UIMsgReceive uimr = Add<UIMsgReceive>(game);
			Add<GameMsgReceive>(game);
			XmlDataParse xml = Add<XmlDataParse>(game);
			Add<HookController>(game);
			Add<EquipUtilHelper>(game);	// EquipUtil.GetDesp: the item definitions (EquipStar ...)

			uimr.CenterAnchor = center;
			uimr.leftAnchor = left;
			uimr.rightAnchor = right;
			uimr.TopAnchor = top;
			uimr.DownAnchor = down;
			uimr.Login = login.transform;
			uimr.LeftPanel = leftPanel.transform;
			uimr.Windows = windows;
			uimr.Windows_BG = windowsBg.transform;
			uimr.BGController = bg;
			uimr.LeftTaskPanel = taskPanel;
			uimr.DieExp = dieExp;
			uimr._Camera = uiCam;
			uimr._UICamera = uiCamScript;
			uimr.mDengLuSound = dengLu.GetComponent<AudioSource>();
			// music fades with GameMusic (SmelterTips lowers [1], the loop); effects with IncidentalMusic ([7]: the smelter's)
			// (the login music, mDengLuSound, fades by itself: DengLuMusicUp / Down)
			uimr.GameMusic = Sources(sceneSound, tenLoop);
			uimr.IncidentalMusic = Sources(game.transform, attack, skill, hero, monster, npcTalk, useItem, smelterTips, levelUp);
			loginController.GameCon = gameCon;
			loginController.LittleMap = littleMap;
			xml.mNpcTalkSound = npcTalk.gameObject;

			for (int i = 0; i < sScripts.Count; i++)
				FillLinks(sScripts[i]);
			// the skill wheel's 14 buttons (SelectRotary sets them all); the big circle (12) is the attack button's
			int linked = sScripts.Count;
			while (rotary.ButtonTrans.Count < 14)
				rotary.ButtonTrans.Add((RotaryButton)SceneObject(rotary, "ButtonTrans" + rotary.ButtonTrans.Count, typeof(RotaryButton), typeof(UIMsgReceive).Assembly, true));
			AttactButton attackButton = Add<AttactButton>(rotary.AttackButton);
			attackButton._rotaryButton = rotary.ButtonTrans[12];
			for (int i = linked; i < sScripts.Count; i++)
				FillLinks(sScripts[i]);
			// the notice board's about / FAQ page: its title, and its text in a scroll view (the code reaches
			// the page and the view through their parents)
			Transform aboutPage = Child(loginController.BullentinPanel, "AboutFAQ").transform;
			loginController.AboutandFAQTitle.transform.parent = aboutPage;
			loginController.AboutandFAQDesp.transform.parent = Child(aboutPage.gameObject, "AboutFAQView").transform;
			// the left panel shows the task tab (its tab's "an1": chosen)
			xml.TaskButtonBG.spriteName = "an1";
			// the task arrows, one a task label, hidden until ArrowControl.ShowArrow points at the recommended task
			ArrowControl arrows = taskLabels.arrowControl.GetComponent<ArrowControl>();
			for (int i = arrows.arrows.Count; i < taskLabels.tasklabels.Count; i++)
				arrows.arrows.Add(Child(taskLabels.arrowControl, "arrow" + i, false));
			// the dialog's text: a tap on a link answers the npc
			UIButtonMessage link = dialog.ListLabel.gameObject.AddComponent<UIButtonMessage>();
			link.target = dialog.gameObject;
			link.functionName = "OnDescLabelClick";
			// hidden in the scene until the code shows them: the login tips and the notice board
			loginController.mAuthenTips.SetActive(false);
			loginController.mServerFullTips.SetActive(false);
			loginController.BullentinPanel.SetActive(false);
			HudButtons(leftTop, rightTop, uimr);
			ChatScene(uimr._ChatMessage, rightTop);
			SocialScene();

			// as the scene loads: the receivers first, the interface last
			foreach (GameObject root in new[] { af, preload, sound, gameCamera, game, ui })
				root.SetActive(true);
		}

		// the settings in place of what the code names (config.cs, copied into Global)
		static void Apply(PlayerSettings s)
		{
			Directory.CreateDirectory(s.PersistentPath);
			Application.persistentDataPath = s.PersistentPath;
			Application.streamingAssetsPath = s.StreamingUrl;	// a URL, as on Android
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
			AFSDK.Values["Client_Url"] = s.WebUrl + "pay.php";	// the SDK's configured pay address (Recieve.DoGetCpidAndPay)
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
			{
				if (!root || !root.activeSelf) continue;
				if (value == null) root.BroadcastMessage(message, SendMessageOptions.DontRequireReceiver);
				else root.BroadcastMessage(message, value, SendMessageOptions.DontRequireReceiver);
			}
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
			return (T)Add(go, typeof(T));
		}

		static Component Add(GameObject go, Type type)
		{
			Component c = go.AddComponent(type);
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
			a.uiCamera = cam;
			return a;
		}

		// a panel prefab's links: by the rule of the scene's, and by hand the ones the rule cannot tell
		static void PrefabLinks(Component c)
		{
			BagPrefabsOf(c);
			ActivitiesPrefabsOf(c);
			SocialPrefabsOf(c);
			FillLinks(c, true);
			HudPrefabLinks(c);
			ForgeLinks(c);
			ShopsLinks(c);
			ActivitiesLinks(c);
			EventsLinks(c);
			BagLinks(c);
			MapLinks(c);
			SocialLinks(c);
			RevivalController revival = c as RevivalController;
			if (revival != null)
				revival.Sce = 10;		// the revival panel's count down, in seconds
			// (and hidden until the code shows them: the tips)
			CreateCharacter create = c as CreateCharacter;
			if (create != null)
			{
				create.NameInput.label = create.mCreateNameLabel;	// the name field shows in the name label
				create.mFailCreateTips.SetActive(false);
			}
			SelectCharacter character = c as SelectCharacter;
			if (character != null)
				character.mDelTips.SetActive(false);
			ChatLinks(c);
			GuildLinks(c);
			SelectServer select = c as SelectServer;
			if (select != null)		// the page arrows sit in one frame (GetServerData hides it while the list loads)
			{
				Transform arrows = select.transform.Find("Arrows");
				select.LeftArrow.transform.parent = arrows;
				select.RightArrow.transform.parent = arrows;
			}
		}

		// the serialized fields of a game script that the scene (or, prefab, its prefab) sets (see the top)
		static void FillLinks(Component c, bool prefab = false, int depth = 0)
		{
			Assembly game = typeof(UIMsgReceive).Assembly;
			if (c.GetType().Assembly != game) return;
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
						fields.Add(f);
			foreach (FieldInfo f in fields)
			{
				object value = f.GetValue(c);
				Type ft = f.FieldType;
				if (value is IList && !(value is Array && ((Array)value).Rank != 1))
				{
					Entries(c, f, (IList)value, game, prefab);
					continue;
				}
				if (value is Object ? (bool)(Object)value : value != null) continue;
				if (ft == typeof(string))
					f.SetValue(c, "");
				else if (ft.IsArray && ft.GetArrayRank() == 1 && !ft.GetElementType().IsArray)
				{
					f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					Entries(c, f, (IList)f.GetValue(c), game, prefab);
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					f.SetValue(c, Activator.CreateInstance(ft));
					Entries(c, f, (IList)f.GetValue(c), game, prefab);
				}
				else if (typeof(Object).IsAssignableFrom(ft))
				{
					if (CodeSets().Contains(f) || (prefab && depth >= 2)) continue;
					// several fields of one game type on a script: each its own object (buttons of a bar ...)
					bool own = prefab || fields.FindAll(g => g.FieldType == ft).Count > 1;
					Object o = SceneObject(c, f.Name, ft, game, own, prefab);
					f.SetValue(c, o);
					if (prefab && o is Component && ft.Assembly == game)
						FillLinks((Component)o, true, depth + 1);
				}
				else if (ft.IsClass && ft.IsSerializable && ft.Assembly == game && ft.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(c, Activator.CreateInstance(ft));
			}
		}

		// a list or array of objects holds at least the entries the code reads at fixed places
		// (AllWuQi[2]: three), each named after the field and its place
		static void Entries(Component c, FieldInfo f, IList list, Assembly game, bool prefab)
		{
			int count;
			Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
			if (!typeof(Object).IsAssignableFrom(et) || !Indexed().TryGetValue(f, out count) || list.Count >= count) return;
			if (list is Array)
			{
				Array a = Array.CreateInstance(et, count);
				((Array)list).CopyTo(a, 0);
				f.SetValue(c, a);
				list = a;
			}
			for (int i = 0; i < count; i++)
			{
				if (i < list.Count && list[i] != null) continue;
				Object o = SceneObject(c, f.Name + i, et, game, true, prefab);
				if (i < list.Count) list[i] = o;
				else list.Add(o);
			}
		}

		// what the scene links to a field of type ft, named after the field: for a game type the scene's
		// one script of that type (else, or on a prefab, a child with that script), for an engine / NGUI
		// object a blank child or asset
		static Object SceneObject(Component owner, string name, Type ft, Assembly game, bool own, bool prefab = false)
		{
			if (ft.Assembly == game)
			{
				Component only = null;
				if (!own)
					foreach (Component s in sScripts)
						if (ft.IsInstanceOfType(s))
						{
							if (only != null) { only = null; break; }
							only = s;
						}
				if (only != null || ft.IsAbstract) return only;
				GameObject child = owner.transform.Find(name).gameObject;
				return prefab ? child.GetComponent(ft) : Add(child, ft);
			}
			if (ft == typeof(GameObject) || ft == typeof(Object)) return owner.transform.Find(name).gameObject;
			if (ft == typeof(Transform)) return owner.transform.Find(name);
			if (typeof(Component).IsAssignableFrom(ft)) return owner.transform.Find(name).GetComponent(ft);
			return Resources.Load("Scene/" + name, ft);
		}

		static HashSet<FieldInfo> sCodeSets;
		static Dictionary<FieldInfo, int> sIndexed;

		// the instance fields that some method of the game (not a constructor) stores to or takes the
		// address of: the code links those itself, the scene leaves them empty
		static HashSet<FieldInfo> CodeSets()
		{
			if (sCodeSets == null) ScanCode();
			return sCodeSets;
		}

		// list and array fields read at a fixed place (a field load, then a constant): field -> places
		static Dictionary<FieldInfo, int> Indexed()
		{
			if (sIndexed == null) ScanCode();
			return sIndexed;
		}

		static void ScanCode()
		{
			Dictionary<FieldInfo, int> indexed = new Dictionary<FieldInfo, int>();
			Dictionary<short, OpCode> codes = new Dictionary<short, OpCode>();
			foreach (FieldInfo f in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				OpCode op = (OpCode)f.GetValue(null);
				codes[op.Value] = op;
			}
			HashSet<FieldInfo> set = new HashSet<FieldInfo>();
			foreach (Type t in typeof(UIMsgReceive).Assembly.GetTypes())
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					MethodBody body = m.GetMethodBody();
					byte[] il = body == null ? null : body.GetILAsByteArray();
					if (il == null) continue;
					for (int i = 0; i < il.Length;)
					{
						short value = il[i] == 0xFE ? (short)(0xFE00 | il[i + 1]) : il[i];
						i += il[i] == 0xFE ? 2 : 1;
						OpCode op;
						if (!codes.TryGetValue(value, out op)) break;
						if (op == OpCodes.Stfld || op == OpCodes.Ldflda)
						{
							try { set.Add(m.Module.ResolveField(BitConverter.ToInt32(il, i))); }
							catch (ArgumentException) { }	// a field of a generic type
						}
						if (op == OpCodes.Ldfld && i + 4 < il.Length)
						{
							int at = -1, next = il[i + 4];
							if (next >= 0x16 && next <= 0x1E) at = next - 0x16;		// ldc.i4.0 .. ldc.i4.8
							else if (next == 0x1F && i + 5 < il.Length) at = (sbyte)il[i + 5];	// ldc.i4.s
							FieldInfo f = null;
							if (at >= 0)
								try { f = m.Module.ResolveField(BitConverter.ToInt32(il, i)); }
								catch (ArgumentException) { }
							int n;
							if (f != null && (f.FieldType.IsArray || f.FieldType.IsGenericType) && (!indexed.TryGetValue(f, out n) || n <= at))
								indexed[f] = at + 1;
						}
						switch (op.OperandType)
						{
							case OperandType.InlineNone: break;
							case OperandType.ShortInlineBrTarget:
							case OperandType.ShortInlineI:
							case OperandType.ShortInlineVar: i += 1; break;
							case OperandType.InlineVar: i += 2; break;
							case OperandType.InlineI8:
							case OperandType.InlineR: i += 8; break;
							case OperandType.InlineSwitch: i += 4 + 4 * BitConverter.ToInt32(il, i); break;
							default: i += 4; break;
						}
					}
				}
			sCodeSets = set;
			sIndexed = indexed;
		}
	}
}
