/*
 * Cache entry: a loaded bundle, its main asset, a done flag polled by waiting loaders, and its
 * task type.
 */
using UnityEngine;
using System;


public class AFAssetBundle
{
	public AFAssetBundle()
	{
		this.isLoadDone = false;
		this.assetBundle = null;
		this.mainAsset = null;
		taskType = TaskType.ITEM;
	}

	public AssetBundle assetBundle { get; set; }
	public UnityEngine.Object mainAsset { get; set; }
	public bool isLoadDone { get; set; }
	public TaskType taskType { get; set; }

}
