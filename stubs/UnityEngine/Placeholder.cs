// Stand-in for the assets that are not in the project (placeholders), lets the project's code run here.
// A placeholder object (a loaded prefab, its copies, its blank children) holds what the code looks
// up in it: GetComponent<T> adds a T when there is none, Transform.Find makes a blank child of that
// name, and a component added this way gets a blank child, named after the field, for each null
// public or [SerializeField] field of an engine / NGUI / plug-in object type. Fields of the
// game's own types stay null: the code links those.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Placeholder
	{
		static readonly HashSet<string> sStandIns = new HashSet<string> { "UnityEngine", "NGUI", "Plugins" };

		// a type of the stand-ins (engine, NGUI, plug-ins) rather than of the game
		internal static bool IsStandIn(Type t)
		{
			return sStandIns.Contains(t.Assembly.GetName().Name);
		}

		// a blank prefab asset (not in the scene until instantiated)
		internal static GameObject NewAsset(string name)
		{
			GameObject go = new GameObject(name, true);
			go.mPlaceholder = true;
			Type[] scripts;
			if (AssetBundle.PrefabScripts.TryGetValue(name, out scripts))
				foreach (Type t in scripts)
				{
					Component c = AddFor(go, t);
					if (c != null && AssetBundle.PrefabLinks != null) AssetBundle.PrefabLinks(c);
				}
			return go;
		}

		internal static GameObject BlankChild(GameObject parent, string name)
		{
			GameObject go = new GameObject(name, parent.mAsset);
			go.mPlaceholder = true;
			go.mTransform.mParent = parent.mTransform;
			parent.mTransform.mChildren.Add(go.mTransform);
			EngineLoop.Refresh(go);
			return go;
		}

		// GetComponent on a placeholder: adds the component (a concrete one for an abstract type)
		internal static Component AddFor(GameObject go, Type type)
		{
			return AddFor(go, type, 0);
		}

		static Component AddFor(GameObject go, Type type, int depth)
		{
			Type t = Concrete(type);
			if (t == null) return null;
			Component c = go.AddComponentCore(t, false);
			if (depth < 2) FillFields(c, depth);
			Renderer r = c as Renderer;     // a prefab's renderer comes with its material
			if (r != null && r.sharedMaterial == null) r.sharedMaterial = (Material)Blank(typeof(Material), go.name);
			EngineLoop.Refresh(c);
			return c;
		}

		static Type Concrete(Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type == typeof(Transform)) return null;
			if (!type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters) return type;
			foreach (Type t in type.Assembly.GetTypes())
				if (type.IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters)
					return t;
			return null;
		}

		static void FillFields(Component c, int depth)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					Type ft = f.FieldType;
					if (f.GetValue(c) != null) continue;
					if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()) && IsStandIn(ft.GetElementType()))
					{
						f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
						continue;
					}
					if (!typeof(Object).IsAssignableFrom(ft) || !IsStandIn(ft)) continue;
					if (ft == typeof(GameObject) || ft == typeof(Object))
						f.SetValue(c, BlankChild(c.gameObject, f.Name));
					else if (ft == typeof(Transform))
						f.SetValue(c, BlankChild(c.gameObject, f.Name).transform);
					else if (typeof(Component).IsAssignableFrom(ft))
						f.SetValue(c, AddFor(BlankChild(c.gameObject, f.Name), ft, depth + 1));
					else
						f.SetValue(c, Blank(ft, f.Name));
				}
		}

		// a blank asset of a non-object type (texture, clip, material, text ...)
		internal static Object Blank(Type type, string name)
		{
			if (type.IsAbstract)
			{
				Type concrete = null;
				foreach (Type t in type.Assembly.GetTypes())
					if (type.IsAssignableFrom(t) && !t.IsAbstract) { concrete = t; break; }
				if (concrete == null) return null;
				type = concrete;
			}
			Object o;
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null) o = (Object)ctor.Invoke(null);
			else
			{
				o = (Object)RuntimeHelpers.GetUninitializedObject(type);
				o.NewId();
			}
			o.name = name;
			return o;
		}
	}
}
