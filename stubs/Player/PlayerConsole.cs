// Stand-in for the Unity player's frame loop and the player's fingers, lets the project's code run here.
// Runs frames at a steady pace (Fps frames a second of wall clock, so that network replies, timers and
// the game's own real-time checks keep step with the game clock) and takes typed lines:
//   click PATH               a tap as NGUI makes it: OnPress(true), OnPress(false), OnClick
//   click PATH LINK          a tap on the text of a label's link ([url=LINK]...[/url]): the touch is there
//   send PATH METHOD [ARG]   SendMessage (ARG converted to the method's parameter; a path for an object)
//   type PATH TEXT           UIInput: value = TEXT, then Submit (Enter)
//   key NAME                 a key (KeyCode's name) down for one frame, as Unity's Input reports it
//                            (Escape: Android's back key)
//   drag PATH X Y            a finger put on PATH (OnPress true) and moved to the screen point X Y (OnDrag);
//                            it stays down (the next drags move it) until release
//   release PATH             the finger lifted (OnPress false)
//   frames N                 lets N frames run before the next line
//   show [PATH]              the active tree under PATH (every root without), labels' text, sprites' names, tk2d frames {collection sprite}
//   quit                     (the game's own quit, Application.Quit, ends the Player too)
// PATH is a scene path as GameObject.Find takes it ("Login/loginpanel(Clone)/Button"; an object the code names
// with a '/', as the friends list's "0/name", is reached by its name within the path); in send and type
// a PATH with spaces goes in double quotes.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	public class PlayerConsole
	{
		readonly TextReader mInput;
		readonly TextWriter mOutput;
		readonly Stopwatch mClock = Stopwatch.StartNew();
		double mNextFrame;		// seconds on mClock when the next frame is due
		bool mStarted;

		// frames a second of wall clock; 0 runs frames as fast as they go (tests)
		public int Fps = 50;
		// Run writes each line it takes (input from a file reads as a transcript)
		public bool Echo;

		public PlayerConsole(TextReader input, TextWriter output)
		{
			mInput = input;
			mOutput = output;
		}

		// reads lines until quit or the end of the input, running frames all along
		public void Run()
		{
			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = mInput.ReadLine()) != null)
					lines.Add(line);
				lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();

			while (true)
			{
				Frames(1);
				if (Application.QuitRequested) break;
				string line;
				if (lines.TryTake(out line))
				{
					if (Echo) mOutput.WriteLine("> " + line);
					if (!Execute(line)) break;
				}
				else if (lines.IsCompleted)
					break;
			}
			PlayerScene.Quit();
		}

		// runs n frames on the pace; the first frame of the run also brings the app's focus
		public void Frames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				if (Fps > 0)
				{
					double now = mClock.Elapsed.TotalSeconds;
					if (mNextFrame - now > 0)
						Thread.Sleep(TimeSpan.FromSeconds(mNextFrame - now));
					else if (now - mNextFrame > 2.0)
						mNextFrame = now;	// too far behind to catch up
					mNextFrame += 1.0 / Fps;
				}
				EngineLoop.RunFrames(1);
				if (!mStarted)
				{
					mStarted = true;
					PlayerScene.Focus(true);
				}
			}
		}

		// one typed line; false on quit
		public bool Execute(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return true;
			string command = line, rest = "";
			int space = line.IndexOf(' ');
			if (space > 0)
			{
				command = line.Substring(0, space);
				rest = line.Substring(space + 1).Trim();
			}
			try
			{
				switch (command)
				{
					case "quit":
						return false;
					case "frames":
						Frames(int.Parse(rest));
						break;
					case "click":
						Click(rest);
						break;
					case "send":
						Send(rest);
						break;
					case "type":
						TypeText(rest);
						break;
					case "show":
						Show(rest);
						break;
					case "drag":
						Drag(rest);
						break;
					case "release":
						Release(rest);
						break;
					case "key":
						Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
						Frames(1);
						break;
					default:
						mOutput.WriteLine("unknown command: " + command + " (click, send, type, key, drag, release, frames, show, quit)");
						break;
				}
			}
			catch (Exception e)
			{
				mOutput.WriteLine(command + ": " + e.Message);
			}
			mOutput.Flush();
			return !Application.QuitRequested;
		}

		GameObject Find(string path)
		{
			GameObject go = FindPath(path);
			if (go == null) mOutput.WriteLine("no active object at " + path);
			return go;
		}

		// GameObject.Find; where the code names an object with a '/' in its name (the friends list's
		// "0/name" rows), parts of the path joined by '/' match that name
		public static GameObject FindPath(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go != null || path.IndexOf('/') < 0) return go;
			string[] parts = path.Split('/');
			foreach (GameObject root in EngineLoop.Roots())
			{
				Transform t = Match(root.transform, parts, 0);
				if (t) return t.gameObject;
			}
			return null;
		}

		static Transform Match(Transform t, string[] parts, int at)
		{
			if (!t || !t.gameObject.activeSelf) return null;
			string name = null;
			for (int end = at; end < parts.Length; end++)
			{
				name = name == null ? parts[end] : name + "/" + parts[end];
				if (t.name != name) continue;
				if (end == parts.Length - 1) return t;
				for (int i = 0; i < t.childCount; i++)
				{
					Transform found = Match(t.GetChild(i), parts, end + 1);
					if (found) return found;
				}
			}
			return null;
		}

		// what NGUI's camera sends to the touched object
		void Click(string line)
		{
			string rest = line, path = line;
			GameObject go = GameObject.Find(path);
			if (go == null)
			{
				path = Take(ref rest);
				go = Find(path);
			}
			else
				rest = "";
			if (go == null) return;
			if (rest.Length > 0 && !TouchLink(go, rest))
			{
				mOutput.WriteLine("no link " + rest + " in the text of " + path);
				return;
			}
			UICamera.Notify(go, "OnPress", true);
			UICamera.Notify(go, "OnPress", false);
			UICamera.Notify(go, "OnClick", null);
		}

		GameObject mDragged;	// the object a finger is on (drag)

		void Drag(string rest)
		{
			string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (args.Length != 3) throw new ArgumentException("drag PATH X Y");
			GameObject go = Find(args[0]);
			if (go == null) return;
			Vector2 from = UICamera.lastTouchPosition;
			UICamera.lastTouchPosition = new Vector2(float.Parse(args[1]), float.Parse(args[2]));
			if (mDragged != go)
			{
				mDragged = go;
				UICamera.Notify(go, "OnPress", true);
			}
			UICamera.Notify(go, "OnDrag", UICamera.lastTouchPosition - from);
		}

		void Release(string path)
		{
			GameObject go = Find(path);
			if (go == null) return;
			mDragged = null;
			UICamera.Notify(go, "OnPress", false);
		}

		// the touch falls on the link's text in the label: a point (scanned line by line over the printed
		// text) where the label finds that link
		static bool TouchLink(GameObject go, string link)
		{
			UILabel[] labels = go.GetComponentsInChildren<UILabel>();	// its own label, or its child's
			if (labels.Length == 0) return false;
			UILabel label = labels[0];
			float step = Mathf.Max(label.fontSize / 2, 1);
			float left = -label.pivotOffset.x * label.width, top = (1f - label.pivotOffset.y) * label.height;
			for (float ty = step / 2; ty < step * 400; ty += step)
				for (float tx = 0; tx < Mathf.Max(label.width, 4000); tx += step / 2)
				{
					Vector3 world = label.transform.TransformPoint(new Vector3(left + tx, top - ty, 0f));
					if (label.GetUrlAtPosition(world) == link)
					{
						UICamera.lastWorldPosition = world;
						return true;
					}
				}
			return false;
		}

		void Send(string rest)
		{
			string path = Take(ref rest);
			string method = Take(ref rest);
			if (method.Length == 0) throw new ArgumentException("send PATH METHOD [ARG]");
			GameObject go = Find(path);
			if (go == null) return;
			if (rest.Length == 0)
			{
				go.SendMessage(method);
				return;
			}
			Type type = ParameterType(go, method);
			if (type == null)
			{
				mOutput.WriteLine("no method " + method + " with one parameter on " + path);
				return;
			}
			go.SendMessage(method, Convert(rest, type));
		}

		void TypeText(string rest)
		{
			string path = Take(ref rest);
			GameObject go = Find(path);
			if (go == null) return;
			UIInput input = go.GetComponent<UIInput>();
			if (input == null)
			{
				mOutput.WriteLine("no UIInput on " + path);
				return;
			}
			input.value = rest;
			input.Submit();
		}

		void Show(string path)
		{
			StringBuilder sb = new StringBuilder();
			if (path.Length == 0)
			{
				foreach (GameObject root in EngineLoop.Roots())
					Tree(root.transform, 0, sb);
			}
			else
			{
				GameObject go = Find(path);
				if (go == null) return;
				Tree(go.transform, 0, sb);
			}
			mOutput.Write(sb.ToString());
		}

		static void Tree(Transform t, int depth, StringBuilder sb)
		{
			if (!t || !t.gameObject.activeSelf) return;
			sb.Append(' ', depth * 2).Append(t.name);
			// GetComponents: GetComponent would add one to a placeholder
			foreach (UILabel label in t.GetComponents<UILabel>())
				sb.Append("  \"").Append(label.text).Append('"');
			foreach (UISprite sprite in t.GetComponents<UISprite>())
				sb.Append("  [").Append(sprite.spriteName).Append(']');
			foreach (tk2dSprite sprite in t.GetComponents<tk2dSprite>())		// a frame: {collection sprite}
				if (sprite.Collection != null)
					sb.Append("  {").Append(sprite.Collection.name).Append(' ').Append(sprite.Collection.spriteDefinitions[sprite.spriteId].name).Append('}');
			sb.AppendLine();
			for (int i = 0; i < t.childCount; i++)
				Tree(t.GetChild(i), depth + 1, sb);
		}

		// the next word of rest, or a "quoted" one
		static string Take(ref string rest)
		{
			string word;
			if (rest.StartsWith("\""))
			{
				int end = rest.IndexOf('"', 1);
				if (end < 0) throw new ArgumentException("missing closing quote");
				word = rest.Substring(1, end - 1);
				rest = rest.Substring(end + 1).Trim();
				return word;
			}
			int space = rest.IndexOf(' ');
			word = space < 0 ? rest : rest.Substring(0, space);
			rest = space < 0 ? "" : rest.Substring(space + 1).Trim();
			return word;
		}

		// the parameter type of the first script method of that name with one parameter
		static Type ParameterType(GameObject go, string method)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == method && m.GetParameters().Length == 1)
							return m.GetParameters()[0].ParameterType;
			return null;
		}

		object Convert(string arg, Type type)
		{
			if (type == typeof(string) || type == typeof(object)) return arg;
			if (type == typeof(GameObject)) return Find(arg);
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = Find(arg);
				return go == null ? null : go.GetComponent(type);
			}
			if (type.IsEnum) return Enum.Parse(type, arg);
			return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
