// Stand-in for UnityEngine.Resources, lets the project's code run here.
// The assets are not in the project: Load gives a blank placeholder named after the asset
// (see Placeholder), the same object each time for the same path and type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> sLoaded = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Object o;
			if (sLoaded.TryGetValue((path, systemTypeInstance), out o) && o) return o;
			o = Make(AssetName(path), systemTypeInstance);
			sLoaded[(path, systemTypeInstance)] = o;
			return o;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		internal static void Clear()
		{
			sLoaded.Clear();
		}

		internal static string AssetName(string path)
		{
			string n = path.Replace('\\', '/');
			int q = n.IndexOf('?');
			if (q >= 0) n = n.Substring(0, q);
			n = n.Substring(n.LastIndexOf('/') + 1);
			int dot = n.LastIndexOf('.');
			return dot > 0 ? n.Substring(0, dot) : n;
		}

		// a placeholder asset of the type asked for: a prefab for objects and components
		internal static Object Make(string name, Type type)
		{
			if (type == null || type == typeof(Object) || type == typeof(GameObject))
				return Placeholder.NewAsset(name);
			if (typeof(Component).IsAssignableFrom(type))
				return Placeholder.NewAsset(name).GetComponent(type);
			return Placeholder.Blank(type, name);
		}
	}
}
