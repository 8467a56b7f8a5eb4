// Stand-in for UnityEngine.GameObject, lets the project's code run here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal readonly Transform mTransform;
		internal bool mActiveSelf = true;
		internal bool mAsset;			// a loaded asset (prefab), not part of the scene
		internal bool mPlaceholder;		// made from a missing asset: see Placeholder
		internal bool mDying;			// being destroyed: the life cycle stops

		/// <summary>
		/// Any value is accepted here, whereas Unity rejects a layer outside 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted here, whereas Unity throws when a tag that is not defined in the
		/// project is set.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false)
		{
			EngineLoop.AddRoot(this);
		}

		// an object that is not (yet) in the scene: assets, and copies while Instantiate builds them
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			mAsset = asset;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = mTransform; t != null; t = t.mParent)
					if (!t.mGameObject.mActiveSelf) return false;
				return true;
			}
		}

		/// <summary>
		/// Read-only here, whereas Unity's obsolete active also has a setter.
		/// </summary>
		[Obsolete]
		public bool active { get { return activeInHierarchy; } }

		// in the scene and active: the life cycle runs
		internal bool IsLive
		{
			get
			{
				if (mAsset) return false;
				for (Transform t = mTransform; t != null; t = t.mParent)
					if (!t.mGameObject.mActiveSelf || t.mGameObject.mDying || t.mGameObject.mDestroyed) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value || mDestroyed) return;
			mActiveSelf = value;
			EngineLoop.Refresh(this);
		}

		// components

		public Component AddComponent(Type type)
		{
			return AddComponentCore(type, true);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponentCore(Type type, bool lifeCycle)
		{
			if (mDestroyed) return null;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = this;
			mComponents.Add(c);
			if (c is MonoBehaviour) EngineLoop.Register((MonoBehaviour)c);
			if (lifeCycle) EngineLoop.Refresh(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
				if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
			// On a placeholder object a missing component is created and returned, whereas Unity's
			// GetComponent gives null.
			if (mPlaceholder && !mDestroyed) return Placeholder.AddFor(this, type);
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in mComponents)
				if (type.IsInstanceOfType(c) && !c.mDestroyed) list.Add(c);
			return list.ToArray();
		}

		public T[] GetComponents<T>()
		{
			return Cast<T>(GetComponents(typeof(T)));
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(this, type, includeInactive, list, true);
			if (list.Count > 0) return list[0];
			// Same as GetComponent: a placeholder gets a new component instead of the null Unity
			// would give.
			if (mPlaceholder && !mDestroyed) return Placeholder.AddFor(this, type);
			return null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(this, type, includeInactive, list, false);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return Cast<T>(GetComponentsInChildren(typeof(T), false)); }

		static bool Collect(GameObject go, Type type, bool includeInactive, List<Component> list, bool first)
		{
			if (!includeInactive && !go.activeInHierarchy) return false;
			foreach (Component c in go.mComponents)
				if (type.IsInstanceOfType(c) && !c.mDestroyed)
				{
					list.Add(c);
					if (first) return true;
				}
			foreach (Transform child in go.mTransform.mChildren.ToArray())
				if (Collect(child.mGameObject, type, includeInactive, list, first) && first) return true;
			return false;
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = mTransform; t != null; t = t.mParent)
			{
				if (!t.mGameObject.activeInHierarchy) continue;
				foreach (Component c in t.mGameObject.mComponents)
					if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		static T[] Cast<T>(Component[] cs)
		{
			T[] r = new T[cs.Length];
			for (int i = 0; i < cs.Length; i++) r[i] = (T)(object)cs[i];
			return r;
		}

		// messages: call the method of that name on each MonoBehaviour, by reflection

		public void SendMessage(string methodName) { Messages.Send(this, methodName, Messages.NoValue, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, Messages.NoValue, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, options); }

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, Messages.NoValue, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = Broadcast(this, methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver) Messages.NoReceiver(methodName);
		}

		static bool Broadcast(GameObject go, string methodName, object value)
		{
			bool found = Messages.Send(go, methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in go.mTransform.mChildren.ToArray())
				found |= Broadcast(child.mGameObject, methodName, value);
			return found;
		}

		// Find: an active scene object by name, or by path ("A/B", "/Root/A")
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name[0] == '/';
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject root in EngineLoop.Roots())
			{
				GameObject hit = FindIn(root, parts, rooted);
				if (hit != null) return hit;
			}
			return null;
		}

		static GameObject FindIn(GameObject go, string[] parts, bool rooted)
		{
			if (!go.mActiveSelf || go.mDestroyed) return null;
			if (go.name == parts[parts.Length - 1] && PathMatches(go.mTransform, parts, rooted)) return go;
			foreach (Transform child in go.mTransform.mChildren)
			{
				GameObject hit = FindIn(child.mGameObject, parts, rooted);
				if (hit != null) return hit;
			}
			return null;
		}

		static bool PathMatches(Transform t, string[] parts, bool rooted)
		{
			for (int i = parts.Length - 1; i >= 0; i--, t = t.mParent)
				if (t == null || t.mGameObject.name != parts[i]) return false;
			return !rooted || t == null;
		}

		internal override void DestroyNow()
		{
			if (mDestroyed) return;
			mDying = true;
			EngineLoop.Refresh(this);
			foreach (Transform child in mTransform.mChildren.ToArray())
				child.mGameObject.DestroyNow();
			for (int i = mComponents.Count - 1; i >= 0; i--)
				EngineLoop.DestroyComponent(mComponents[i]);
			mTransform.Detach();
			EngineLoop.RemoveRoot(this);
			base.DestroyNow();
		}
	}
}
