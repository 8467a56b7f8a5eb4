// Stand-in for UnityEngine.Transform, lets the project's code run here.
// Parent/children, Find by name and path, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		// hierarchy

		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value, true); }
		}

		public int childCount { get { return mChildren.Count; } }

		public Transform GetChild(int index) { return mChildren[index]; }

		public IEnumerator GetEnumerator()
		{
			// a copy, so the loop body may reparent or destroy children
			return mChildren.ToArray().GetEnumerator();
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == null) p = null;
			if (p == mParent || mGameObject.mDestroyed) return;
			for (Transform t = p; t != null; t = t.mParent)
				if (t == this)
				{
					Debug.LogError("Can't parent '" + name + "' under its own child.");
					return;
				}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (mParent != null) mParent.mChildren.Remove(this);
			else EngineLoop.RemoveRoot(mGameObject);
			mParent = p;
			if (p != null) p.mChildren.Add(this);
			else if (!mGameObject.mAsset) EngineLoop.AddRoot(mGameObject);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			EngineLoop.Refresh(mGameObject);
		}

		// leaves the parent when the object is destroyed
		internal void Detach()
		{
			if (mParent != null) mParent.mChildren.Remove(this);
			mParent = null;
		}

		public void DetachChildren()
		{
			foreach (Transform child in mChildren.ToArray())
				child.SetParent(null, true);
		}

		// a child by name or relative path "A/B"; on a placeholder, a missing child is made blank
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.mChildren)
					if (c.mGameObject.name == part) { next = c; break; }
				// Beneath a placeholder, a name with no child gets a new blank child, whereas
				// Unity's Find returns null for any missing child.
				if (next == null && t.mGameObject.mPlaceholder && !t.mGameObject.mDestroyed)
					next = Placeholder.BlankChild(t.mGameObject, part).transform;
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		[System.Obsolete]
		public Transform FindChild(string path) { return Find(path); }

		// world values

		public Vector3 position
		{
			get { return mParent != null ? mParent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = mParent != null ? mParent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return mParent != null ? mParent.rotation * localRotation : localRotation; }
			set { localRotation = mParent != null ? Quaternion.Inverse(mParent.rotation) * value : value; }
		}

		public Vector3 lossyScale
		{
			get { return mParent != null ? Mul(mParent.lossyScale, localScale) : localScale; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Mul(localScale, p);
			return mParent != null ? mParent.TransformPoint(v) : v;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = (mParent != null ? mParent.InverseTransformPoint(p) : p) - localPosition;
			v = Quaternion.Inverse(localRotation) * v;
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
	}
}
