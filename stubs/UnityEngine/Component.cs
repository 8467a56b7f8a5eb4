// Stand-in for UnityEngine.Component and UnityEngine.Behaviour, lets the project's code run here.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return (object)mGameObject == null ? null : mGameObject.mTransform; } }

		internal override string GetName() { return (object)mGameObject == null ? base.GetName() : mGameObject.name; }
		internal override void SetName(string value) { if ((object)mGameObject == null) base.SetName(value); else mGameObject.name = value; }

		public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }

		// Destroy(component): the component leaves its object
		internal override void DestroyNow()
		{
			if (mDestroyed) return;
			if (this is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + name + "'.");
				return;
			}
			EngineLoop.DestroyComponent(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				EngineLoop.Refresh(this);
			}
		}
	}
}
