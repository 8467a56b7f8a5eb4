// Stand-in for the Unity engine's scene and frame loop, lets the project's code run here; the
// Player and tests drive it.
// A frame: posted actions, Time advances one fixed step, Start (before a script's first Update),
// FixedUpdate, Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines, then the
// objects destroyed during the frame go.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		class InvokeEntry
		{
			public MonoBehaviour mOwner;
			public string mName;
			public double mDue;
			public float mRate;
			public bool mDone;
		}

		struct DestroyEntry
		{
			public Object mObject;
			public double mDue;
		}

		const int WaitFrame = 0, WaitSeconds = 1, WaitEnd = 2, WaitFixed = 3, WaitChild = 4, WaitCustom = 5, WaitAsync = 6;

		static readonly List<GameObject> sRoots = new List<GameObject>();
		static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> sInvokes = new List<InvokeEntry>();
		static readonly List<DestroyEntry> sDestroys = new List<DestroyEntry>();
		static readonly ConcurrentQueue<Action> sPosted = new ConcurrentQueue<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> sLife = new Dictionary<(Type, string), MethodInfo>();
		static double sTime { get { return Time.sTime; } }
		static long sUpdateSeq, sEndSeq, sFixedSeq;

		// runs n frames
		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		// runs a on the main loop at the start of the next frame (from any thread)
		public static void Post(Action a)
		{
			sPosted.Enqueue(a);
		}

		// drops every object, coroutine, Invoke and posted action and sets Time back to 0 (for tests)
		public static void Reset()
		{
			foreach (MonoBehaviour mb in sBehaviours) mb.mDestroyed = true;
			foreach (GameObject root in sRoots.ToArray()) Drop(root);
			sRoots.Clear();
			sBehaviours.Clear();
			sCoroutines.Clear();
			sInvokes.Clear();
			sDestroys.Clear();
			while (sPosted.TryDequeue(out _)) { }
			Resources.Clear();
			Time.Reset();
			Input.NextFrame();
			Input.NextFrame();
			Application.QuitRequested = false;
			sUpdateSeq = sEndSeq = sFixedSeq = 0;
		}

		static void Drop(GameObject go)
		{
			foreach (Transform child in go.mTransform.mChildren) Drop(child.mGameObject);
			foreach (Component c in go.mComponents) c.mDestroyed = true;
			go.mDestroyed = true;
		}

		static void Frame()
		{
			while (sPosted.TryDequeue(out Action a))
			{
				try { a(); }
				catch (Exception e) { Debug.LogException(e); }
			}

			Time.Advance();
			Input.NextFrame();

			MonoBehaviour[] all = sBehaviours.ToArray();
			foreach (MonoBehaviour mb in all)
				if (mb.mOn && !mb.mStarted && !mb.mDestroyed)
				{
					mb.mStarted = true;
					IEnumerator routine = Life(mb, "Start") as IEnumerator;
					if (routine != null) StartCoroutine(mb, routine, "Start");
				}

			// FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
			// times per frame depending on elapsed time.
			sFixedSeq++;
			Each(all, "FixedUpdate");
			Resume(WaitFixed);

			sUpdateSeq++;
			Each(all, "Update");
			RunInvokes();
			Resume(WaitFrame);

			Each(all, "LateUpdate");

			sEndSeq++;
			Resume(WaitEnd);

			RunDestroys();
			sBehaviours.RemoveAll(mb => mb.mDestroyed);
			sCoroutines.RemoveAll(c => c.mDone);
			sInvokes.RemoveAll(e => e.mDone);
		}

		static void Each(MonoBehaviour[] all, string method)
		{
			foreach (MonoBehaviour mb in all)
				if (mb.mOn && mb.mStarted && !mb.mDestroyed)
					Life(mb, method);
		}

		// calls a life-cycle method if the script has one
		static object Life(MonoBehaviour mb, string method)
		{
			MethodInfo m;
			if (!sLife.TryGetValue((mb.GetType(), method), out m))
			{
				m = Messages.FindMethod(mb.GetType(), method, Messages.NoValue);
				if (m != null && m.GetParameters().Length != 0) m = null;
				sLife[(mb.GetType(), method)] = m;
			}
			return m == null ? null : Messages.CallLogged(mb, m, Messages.NoValue);
		}

		// scene

		internal static void AddRoot(GameObject go)
		{
			if (!go.mAsset) sRoots.Add(go);
		}

		internal static void RemoveRoot(GameObject go)
		{
			sRoots.Remove(go);
		}

		// the scene's root objects, in the order they were made
		public static GameObject[] Roots()
		{
			return sRoots.ToArray();
		}

		internal static List<Object> FindAll(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject root in sRoots.ToArray())
				foreach (Component c in root.GetComponentsInChildren(typeof(Component)))
					if (type.IsInstanceOfType(c)) list.Add(c);
					else if (type == typeof(GameObject) && c is Transform) list.Add(c.gameObject);
			return list;
		}

		internal static void Register(MonoBehaviour mb)
		{
			sBehaviours.Add(mb);
		}

		// brings the scripts of go and its children in line with their active/enabled state:
		// Awake the first time the object is active, OnEnable / OnDisable on each change
		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
				Refresh(c);
			foreach (Transform child in go.mTransform.mChildren.ToArray())
				Refresh(child.mGameObject);
		}

		internal static void Refresh(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null || mb.mDestroyed || (object)mb.mGameObject == null) return;
			if (mb.mGameObject.IsLive && !mb.mAwoken)
			{
				mb.mAwoken = true;
				Life(mb, "Awake");
				if (mb.mDestroyed) return;
			}
			bool live = mb.mGameObject.IsLive;
			bool on = live && mb.mEnabled;
			if (on && !mb.mOn)
			{
				mb.mOn = true;
				Life(mb, "OnEnable");
			}
			else if (!on && mb.mOn)
			{
				mb.mOn = false;
				Life(mb, "OnDisable");
			}
			if (!live) StopCoroutines(mb, null);
		}

		internal static void DestroyComponent(Component c)
		{
			if (c.mDestroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				if (mb.mOn)
				{
					mb.mOn = false;
					Life(mb, "OnDisable");
				}
				StopCoroutines(mb, null);
				CancelInvoke(mb, null);
				if (mb.mAwoken) Life(mb, "OnDestroy");
			}
			if (!(c is Transform)) c.mGameObject.mComponents.Remove(c);
			c.mDestroyed = true;
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			sDestroys.Add(new DestroyEntry { mObject = obj, mDue = t > 0f ? sTime + t : double.MinValue });
		}

		static void RunDestroys()
		{
			DestroyEntry[] due = sDestroys.FindAll(d => d.mDue <= sTime + 1e-6).ToArray();
			sDestroys.RemoveAll(d => d.mDue <= sTime + 1e-6);
			foreach (DestroyEntry d in due)
				if (d.mObject) d.mObject.DestroyNow();
		}

		// Invoke

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			sInvokes.Add(new InvokeEntry { mOwner = mb, mName = name, mDue = sTime + time, mRate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			foreach (InvokeEntry e in sInvokes)
				if (e.mOwner == (object)mb && (name == null || e.mName == name)) e.mDone = true;
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in sInvokes.ToArray())
			{
				if (e.mDone || e.mDue > sTime + 1e-6) continue;
				if (e.mOwner.mDestroyed) { e.mDone = true; continue; }
				if (e.mRate > 0f) e.mDue += e.mRate;
				else if (e.mRate == 0f) e.mDue = sTime;
				else e.mDone = true;
				MethodInfo m = Messages.FindMethod(e.mOwner.GetType(), e.mName, Messages.NoValue);
				if (m == null || m.GetParameters().Length != 0)
					Debug.LogError("Trying to Invoke method: " + e.mOwner.GetType().Name + "." + e.mName + " couldn't be called.");
				else
					Messages.CallLogged(e.mOwner, m, Messages.NoValue);
			}
		}

		// coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if ((object)mb.mGameObject == null || !mb.mGameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { mOwner = mb, mRoutine = routine, mMethodName = methodName };
			sCoroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour mb, string methodName)
		{
			foreach (Coroutine c in sCoroutines)
				if (!c.mDone && c.mOwner == (object)mb && (methodName == null || c.mMethodName == methodName))
					c.mDone = true;
		}

		// runs the coroutine to its next yield and notes what it waits for
		static void Step(Coroutine c)
		{
			if (c.mDone) return;
			bool more;
			try
			{
				more = c.mRoutine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (c.mDone) return;
			if (!more)
			{
				c.mDone = true;
				Coroutine parent = c.mParent;
				if (parent != null && !parent.mDone && parent.mKind == WaitChild && parent.mWaitFor == c)
					Step(parent);
				return;
			}
			object y = c.mRoutine.Current;
			c.mWaitFor = y;
			if (y is WaitForSeconds)
			{
				c.mKind = WaitSeconds;
				c.mUntil = sTime + ((WaitForSeconds)y).mSeconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				c.mKind = WaitEnd;
				c.mStamp = sEndSeq;
			}
			else if (y is WaitForFixedUpdate)
			{
				c.mKind = WaitFixed;
				c.mStamp = sFixedSeq;
			}
			else if (y is Coroutine)
			{
				Coroutine child = (Coroutine)y;
				c.mKind = WaitChild;
				child.mParent = c;
			}
			else if (y is CustomYieldInstruction)
				c.mKind = WaitCustom;
			else if (y is AsyncOperation)
				c.mKind = WaitAsync;
			else if (y is IEnumerator)
			{
				// a nested routine: runs as its own coroutine, this one waits for it
				Coroutine child = new Coroutine { mOwner = c.mOwner, mRoutine = (IEnumerator)y, mParent = c };
				c.mKind = WaitChild;
				c.mWaitFor = child;
				sCoroutines.Add(child);
				Step(child);
			}
			else
			{
				c.mKind = WaitFrame;
				c.mStamp = sUpdateSeq;
			}
		}

		static bool Ready(Coroutine c, int phase)
		{
			switch (c.mKind)
			{
				case WaitEnd: return phase == WaitEnd && c.mStamp < sEndSeq;
				case WaitFixed: return phase == WaitFixed && c.mStamp < sFixedSeq;
				case WaitFrame: return phase == WaitFrame && c.mStamp < sUpdateSeq;
				case WaitSeconds: return phase == WaitFrame && sTime + 1e-6 >= c.mUntil;
				case WaitChild: return phase == WaitFrame && ((Coroutine)c.mWaitFor).mDone;
				case WaitAsync: return phase == WaitFrame && ((AsyncOperation)c.mWaitFor).isDone;
				case WaitCustom:
					if (phase != WaitFrame) return false;
					try { return !((CustomYieldInstruction)c.mWaitFor).keepWaiting; }
					catch (Exception e) { Debug.LogException(e); return true; }
			}
			return false;
		}

		static void Resume(int phase)
		{
			foreach (Coroutine c in sCoroutines.ToArray())
			{
				if (c.mDone) continue;
				if (c.mOwner.mDestroyed) { c.mDone = true; continue; }
				if (Ready(c, phase)) Step(c);
			}
		}
	}
}
