/*
 * Downloads asset bundles in the background, with one queue and one self-restarting coroutine per
 * task type except ITEM and NeedntUnload. Each pass takes one queued AssetInfo and reuses a
 * finished AssetManager entry under the same key when one exists. Otherwise it downloads the
 * bundle over WWW and decrypts it through AfDecode if needDecode is set. It then passes the main
 * asset to the request's callbacks, unloads the bundle and drops its entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class AfAssetLoader : MonoBehaviour
{
	private Dictionary<TaskType, Queue<AssetInfo>> _taskMap;
	private AssetManager _assetManager;
	private List<TaskType> _ignoreTypes;
	public AfAssetLoader()
	{
		_assetManager = AssetManager.Instance();
		List<TaskType> list = new List<TaskType>();
		list.Add(TaskType.ITEM);
		list.Add(TaskType.NeedntUnload);
		_ignoreTypes = list;
	}

	/// <summary>
	/// Every TaskType value gets a queue unless it is ignored. ClearJob and AddAssetJobs throw
	/// KeyNotFoundException for ignored types, including the AssetInfo default ITEM, and
	/// NullReferenceException before Start has run.
	/// </summary>
	private void Start()
	{
		_taskMap = new Dictionary<TaskType, Queue<AssetInfo>>();
		Array arrTypes = Enum.GetValues(typeof(TaskType));
		foreach (TaskType taskType in arrTypes)
		{
			if (_ignoreTypes.Contains(taskType)) continue;
			Queue<AssetInfo> queue = new Queue<AssetInfo>();
			_taskMap.Add(taskType, queue);
			StartCoroutine(Work(queue));
		}
	}

	public void ClearJob(TaskType taskType)
	{

		Queue<AssetInfo> queue = _taskMap[taskType];
	
		queue.Clear();
	}

	public void AddAssetJobs(AssetInfo info)
	{
		Queue<AssetInfo> queue = _taskMap[info.tasktype];
		queue.Enqueue(info);
	}

	/// <summary>
	/// Every branch of the loop breaks, so each run handles at most one request and then restarts
	/// itself. It restarts at once after a request, or after 0.05 seconds when the queue was empty.
	/// </summary>
	private IEnumerator Work(Queue<AssetInfo> queue, float delaytime = 0.0f)
	{
		yield return new WaitForSeconds(delaytime);
	
		while (true)
		{
			if (queue.Count > 0)
			{
				AssetInfo info = queue.Peek();
				queue.Dequeue();
				string managerKey =getManagerKey(info);
				
				AFAssetBundle afAssetBundle;
				if (_assetManager.Has(managerKey))
				{
					afAssetBundle = _assetManager.Get(managerKey);
					
					// Another run is still loading this key, so this one polls every 0.1 seconds
					// until that run sets isLoadDone.
					while (!afAssetBundle.isLoadDone)
					{
						yield return new WaitForSeconds(0.1f);
					}

					if (afAssetBundle.assetBundle == null)
						_assetManager.Del(managerKey);
					else
					{	
						info.doDelegate(_assetManager.Get(managerKey).assetBundle.mainAsset, null);
						delaytime = 0;
						break;
					}
				}

				WWW www = new WWW(info.path);

				afAssetBundle = new AFAssetBundle();
				_assetManager.Add(managerKey, afAssetBundle);

				yield return www;
			
				if (www.error != null)
				{
					Debug.Log(www.error+" url = "+info.path);
					afAssetBundle.isLoadDone = true;
					_assetManager.Del(managerKey);
					delaytime = 0;
					break;
				}

				if (info.needDecode)
				{
					if (!is3GLoadFail(www))
					{
						byte[] buf = AfDecode.decryptData(www.bytes);

				    	AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(buf);

						yield return request;
						
						if (request != null && request.assetBundle != null)
						{
							UnityEngine.Object mainAsset = null;
                            AssetBundleRequest abRequest = request.assetBundle.LoadAllAssetsAsync();
                            yield return abRequest;
                            if (abRequest != null)
                            {
                                UnityEngine.Object[] asset = abRequest.allAssets;
                                if (asset != null && asset.Length > 0)
                                {
                                    // The first loaded asset serves as the main asset; for an
                                    // empty bundle it stays null and doDelegate calls nothing.
                                    mainAsset = abRequest.allAssets[0];
                                }
                            }

							SetAfAssetBundle(info, afAssetBundle, request.assetBundle, mainAsset);
							info.doDelegate(mainAsset, www.bytes);
							// Unload(false) frees the bundle but keeps the objects already loaded
							// from it, which the callbacks may still hold.
							UnloadAssetBunlde(managerKey, request.assetBundle);
							
							request = null;
						}
					}
				}
				else
				{
					if (!is3GLoadFail(www))
					{
						AssetBundle assetBd = www.assetBundle;
						if (assetBd != null)
						{
							SetAfAssetBundle(info, afAssetBundle, assetBd, assetBd.mainAsset);
							info.doDelegate(assetBd.mainAsset, www.bytes);
							UnloadAssetBunlde(managerKey, assetBd);
						}
					}
				}
				// Set on every path, including HTML replies that ran no callback, so any run
				// polling this entry moves on.
				afAssetBundle.isLoadDone = true;
				www = null;
				delaytime = 0;
				break;
				
			}
			else
			{
				delaytime = 0.05f;
				break;
			}
		}

		StartCoroutine(Work(queue, delaytime));
	}

	private static void SetAfAssetBundle(AssetInfo info, AFAssetBundle afAssetBundle, AssetBundle request, UnityEngine.Object mainAsset)
	{
		afAssetBundle.isLoadDone = true;
		afAssetBundle.assetBundle = request;
		afAssetBundle.mainAsset = mainAsset;
		afAssetBundle.taskType = info.tasktype;
	}
	
	private string getManagerKey(AssetInfo info)
	{
		if (info.tasktype == TaskType.MAP)
		{
			// MAP requests must carry a MapItemInfo in param or the cast throws; all other types
			// are keyed by path.
			MapItemInfo mapInfo = (MapItemInfo) info.param;
			return mapInfo.mapManagerKey;
		} 
		return info.path;
	}
	
	private void UnloadAssetBunlde(string url, AssetBundle assetBundle)
	{
		if (assetBundle != null)
		{
			assetBundle.Unload(false);
			_assetManager.Del(url);
		}
	}

	/// <summary>
	/// True only on a carrier data network when the reply text holds &lt;html&gt; before
	/// &lt;/html&gt;, i.e. an HTML page came back instead of a bundle.
	/// </summary>
	private bool is3GLoadFail(WWW www)
	{
		bool ret = false;
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			if (www.text != null && www.text.Contains("<html>") && www.text.Contains("</html>") && www.text.IndexOf("<html>") < www.text.IndexOf("</html>"))
			{
				ret = true;
			}
		}
		return ret;
	}
}
