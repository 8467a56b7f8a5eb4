// Stand-in for UnityEngine.AssetBundle and its load requests, lets the project's code run here.
// A bundle is a placeholder: its main asset is a blank prefab named after the bundle (the file
// name of its address, or, for bundles made from bytes, the bytes read as the UTF-8 name); a bundle
// made from the bytes of a picture holds that picture as a texture (a map tile).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		Object mMain;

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
			return new AssetBundle(NameOf(binary));
		}

		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
		{
			return new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) };
		}

		static string NameOf(byte[] binary)
		{
			if (binary == null || binary.Length == 0 || binary.Length > 256) return "";
			foreach (byte b in binary)
				if (b < 0x20) return "";
			try
			{
				return Resources.AssetName(new UTF8Encoding(false, true).GetString(binary).Trim());
			}
			catch (ArgumentException)
			{
				return "";
			}
		}

		public Object mainAsset
		{
			get
			{
				if (!mMain) mMain = Placeholder.NewAsset(name);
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
