// Stand-in for UnityEngine.AssetBundle and its load requests, lets the project's code run here.
// A bundle is a placeholder: its main asset is a blank prefab named after the bundle (the file
// name of its address, or, for bundles made from bytes, the bytes read as UTF-8 lines: the first the
// name, the others what the prefab holds (the sprite names of a sprite collection: ContentOf); a bundle
// made from the bytes of a picture holds that picture as a texture (a map tile).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		Object mMain;
		string[] mContent = new string[0];
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<GameObject, string[]> sContent =
			new System.Runtime.CompilerServices.ConditionalWeakTable<GameObject, string[]>();

		// the game's scripts a prefab carries, by prefab (bundle) name: a placeholder made for that name
		// gets them, and PrefabLinks sets their inspector links (in Unity the prefab holds both; set by the Player)
		public static readonly Dictionary<string, Type[]> PrefabScripts = new Dictionary<string, Type[]>();
		public static Action<Component> PrefabLinks;

		AssetBundle(string assetName)
		{
			name = assetName;
		}

		// the bundle a WWW download gives: named after the file of the address
		internal static AssetBundle FromUrl(string url)
		{
			return new AssetBundle(Resources.AssetName(url ?? ""));
		}

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			Texture2D picture = new Texture2D(2, 2);
			if (binary != null && picture.LoadImage(binary))
				return new AssetBundle("") { mMain = picture };
			string[] lines = LinesOf(binary);
			return new AssetBundle(lines.Length == 0 ? "" : Resources.AssetName(lines[0])) { mContent = lines.Length == 0 ? lines : lines[1..] };
		}

		// the lines a bundle made from bytes carried after its name, for its prefab (empty for others)
		public static string[] ContentOf(GameObject prefab)
		{
			string[] content;
			return prefab != null && sContent.TryGetValue(prefab, out content) ? content : new string[0];
		}

		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
		{
			return new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) };
		}

		static string[] LinesOf(byte[] binary)
		{
			if (binary == null || binary.Length == 0 || binary.Length > 4096) return new string[0];
			foreach (byte b in binary)
				if (b < 0x20 && b != '\n') return new string[0];
			try
			{
				return new UTF8Encoding(false, true).GetString(binary).Trim().Split('\n');
			}
			catch (ArgumentException)
			{
				return new string[0];
			}
		}

		public Object mainAsset
		{
			get
			{
				if (!mMain)
				{
					GameObject prefab = Placeholder.NewAsset(name);
					sContent.AddOrUpdate(prefab, mContent);
					mMain = prefab;
				}
				return mMain;
			}
		}

		public AssetBundleRequest LoadAllAssetsAsync()
		{
			return new AssetBundleRequest { allAssets = new Object[] { mainAsset } };
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects && mMain) DestroyImmediate(mMain);
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object[] allAssets { get; internal set; }
	}
}
