// Stand-in for UnityEngine.Object, lets the project's code run here.
// Unity's equality: a destroyed object compares equal to null and converts to false.
using System;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId;

		int mId = Interlocked.Increment(ref sNextId);
		string mName = "";
		internal bool mDestroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return mName; }
		internal virtual void SetName(string value) { mName = value; }

		public int GetInstanceID() { return mId; }

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.mDestroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null) return mDestroyed;
			Object o = other as Object;
			return (object)o != null && this == o;
		}

		public override int GetHashCode() { return mId; }

		// Destroy: a GameObject or Component goes at the end of the frame (or after t seconds)
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineLoop.QueueDestroy(obj, t);
		}

		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			obj.DestroyNow();
		}

		// the actual destruction (GameObject and Component override it)
		internal virtual void DestroyNow()
		{
			mDestroyed = true;
		}

		// a copy of the object (with its children and components) as a new root of the scene
		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original);
		}

		// a copy of a non-scene object (material, texture ...): its fields, shallow
		internal virtual Object CloneAsset()
		{
			Object o = (Object)MemberwiseClone();
			o.NewId();
			return o;
		}

		internal void NewId()
		{
			mId = Interlocked.Increment(ref sNextId);
			if (mName == null) mName = "";
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineLoop.FindAll(type))
				return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return EngineLoop.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray();
		}
	}
}
