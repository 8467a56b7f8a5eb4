/*
 * Process-wide cache of AFAssetBundle entries keyed by URL or map key, created on the first
 * Instance call. Get throws on a missing key, so callers test Has first. Del unloads an entry's
 * bundle before removing it, while ClearAll only empties the dictionary.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

class AssetManager
{
	private static AssetManager _assetManager;
	private Dictionary<string, AFAssetBundle> _assetBundleDictionary = new Dictionary<string, AFAssetBundle>();

	private AssetManager()
	{
	}

	public static AssetManager Instance()
	{
		if (_assetManager == null)
		{
			_assetManager = new AssetManager();
		}
		return _assetManager;
	}
	
	public AFAssetBundle Add(string url, AFAssetBundle assetBundle)
	{
		
		return null;
	}

	public bool Del(string url)
	{
		if (Has(url))
		{
			Remove(url);
			return true;
		}
		return false;
	}
	
	private void Remove(string url)
	{
		AFAssetBundle afAssetBundle = Get(url);
        if (afAssetBundle.assetBundle != null)
        {
            afAssetBundle.assetBundle.Unload(false);
        }

		if (afAssetBundle.mainAsset != null)
		{
			afAssetBundle.mainAsset = null;
		}

		_assetBundleDictionary.Remove(url);
	}
	
	public AFAssetBundle Get(string url)
	{
		return _assetBundleDictionary[url];
	}

	public void Set(string url, AFAssetBundle assetBundle)
	{
		_assetBundleDictionary[url] = assetBundle;
	}

	public bool Has(string url)
	{
		return _assetBundleDictionary.ContainsKey(url);
	}

	public void ClearAll()
	{
		_assetBundleDictionary.Clear();
	}

	public void UnloadByTypeAndKeyword(TaskType type, string mapName = "")
	{
		// The default empty keyword matches every key, so only the type filters; matched entries
		// stay cached with a null bundle. ToList snapshots the matches before the values change.
		foreach (var kvp in _assetBundleDictionary.Where(kvp => kvp.Value.taskType == type && kvp.Key.Contains(mapName)).ToList())
		{
			if (kvp.Value.assetBundle != null)
			{
				kvp.Value.assetBundle.Unload(false);
				kvp.Value.assetBundle = null;
			}
		}
	}
}
