/*
 * Describes one load request: where to fetch, whether to decrypt, which queue it goes to, and the
 * callbacks that receive the result.
 */
using System;
using UnityEngine;


public class AssetInfo
{
	public delegate void loadAssetBundleComplete(UnityEngine.Object prefab, object param);

	public delegate void loadAssetAndSave(byte[] buff, UnityEngine.Object prefab, object param);

	public loadAssetAndSave loadAndSave;
	public loadAssetBundleComplete cbfunc;
	public object param;
    public string path;
    public bool needDecode = true;
	public TaskType tasktype = TaskType.ITEM;
	public AssetInfo(string path, loadAssetBundleComplete cbfunc, object param)
	{
		this.cbfunc = cbfunc;
		this.param = param;
		this.path = path;
	}

	public AssetInfo(string path, loadAssetAndSave loadAndSave, object param)
	{
		this.loadAndSave = loadAndSave;
		this.param = param;
		this.path = path;
	}

	public void doDelegate(UnityEngine.Object mainAsset, byte[] buf)
	{
		// A null asset calls neither callback; when both are set, cbfunc runs before loadAndSave.
		if(mainAsset == null) return;
		if (this.cbfunc != null)
		{
			this.cbfunc(mainAsset, this.param);
		}

		if (this.loadAndSave != null)
		{
			this.loadAndSave(buf, mainAsset, this.param);	
		}
	}

	public static AssetInfo AIClone(AssetInfo info)
	{
		// The clone shares the callbacks and param, but needDecode and tasktype go back to their
		// defaults, true and ITEM.
		AssetInfo ret = new AssetInfo(info.path, info.loadAndSave, info.param);
		ret.cbfunc = info.cbfunc;
		return ret;
	}
}
