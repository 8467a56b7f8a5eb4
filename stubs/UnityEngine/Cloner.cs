// Stand-in for the Unity engine's Instantiate copy, lets the project's code run here: the copy of
// an object tree. Each object and component is copied; component fields are copied as Unity's
// serialisation would (public or [SerializeField] fields of scripts; all fields of the stand-in
// components), and links to objects inside the copied tree point at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // the Serializable / NonSerialized flags are what Unity reads

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if ((object)src == null && original is Component) src = ((Component)original).gameObject;
			if ((object)src == null) return original.CloneAsset();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component && !(kv.Key is Transform))
					CopyFields(kv.Key, kv.Value, map, 0);

			// a root at the original's place in the world
			copy.mTransform.localPosition = src.mTransform.position;
			copy.mTransform.localRotation = src.mTransform.rotation;
			EngineLoop.AddRoot(copy);
			EngineLoop.Refresh(copy);
			return (object)src == original ? copy : map[original];
		}

		// the objects and components, not yet in the scene (no life cycle until the copy is whole)
		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, true);
			go.mAsset = false;
			go.mActiveSelf = src.mActiveSelf;
			go.mPlaceholder = src.mPlaceholder;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			Transform t = go.mTransform, s = src.mTransform;
			map[s] = t;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			foreach (Component c in src.mComponents)
				if (!(c is Transform) && !c.mDestroyed)
				{
					Component cc = go.AddComponentCore(c.GetType(), false);
					if (c is Behaviour) ((Behaviour)cc).mEnabled = ((Behaviour)c).mEnabled;
					map[c] = cc;
				}
			foreach (Transform child in s.mChildren)
			{
				if (child.mGameObject.mDestroyed) continue;
				GameObject cg = CopyTree(child.mGameObject, map);
				cg.mTransform.mParent = t;
				t.mChildren.Add(cg.mTransform);
			}
			return go;
		}

		static bool IsStandIn(Type t)
		{
			return Placeholder.IsStandIn(t);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool all = IsStandIn(t);
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					if (!all && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v = f.GetValue(src);
					if (Convert(ref v, f.FieldType, map, depth)) f.SetValue(dst, v);
				}
			}
		}

		// the value to store in the copy; false: the field is not copied (keeps the copy's own value)
		static bool Convert(ref object v, Type type, Dictionary<Object, Object> map, int depth)
		{
			// A null value stays null in the copy, unlike Unity's copy, which turns a null string,
			// array, List or [Serializable] class field into an empty one.
			if (v == null) return true;
			if (v is Object)
			{
				Object copied;
				if (map.TryGetValue((Object)v, out copied)) v = copied;
				return true;
			}
			Type vt = v.GetType();
			// Any struct is copied here, whereas Unity copies only its own value types and structs
			// marked [Serializable].
			if (vt.IsPrimitive || vt.IsEnum || vt == typeof(string) || vt.IsValueType) return true;
			if (vt.IsArray)
			{
				Array a = (Array)v;
				if (a.Rank != 1) return false;
				Type et = vt.GetElementType();
				Array b = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e = a.GetValue(i);
					if (!Convert(ref e, et, map, depth)) return false;
					b.SetValue(e, i);
				}
				v = b;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = vt.GetGenericArguments()[0];
				IList b = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)v)
				{
					object e = item;
					if (!Convert(ref e, et, map, depth)) return false;
					b.Add(e);
				}
				v = b;
				return true;
			}
			// a [Serializable] class of the scripts is copied field by field (Unity's depth limit 7)
			if ((vt.Attributes & TypeAttributes.Serializable) != 0 && !typeof(IEnumerable).IsAssignableFrom(vt) && !typeof(Delegate).IsAssignableFrom(vt) && depth < 7)
			{
				object o = RuntimeHelpers.GetUninitializedObject(vt);
				ConstructorInfo ctor = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null) ctor.Invoke(o, null);
				CopyFields(v, o, map, depth + 1);
				v = o;
				return true;
			}
			return false;
		}
	}
}
