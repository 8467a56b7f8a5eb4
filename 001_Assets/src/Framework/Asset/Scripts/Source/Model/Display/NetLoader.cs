/*
 * A MonoBehaviour that drains three request queues in StaticData (loadqueue, assetqueue and
 * localqueue), each with its own coroutine that takes one Loaddata per pass. A pass waits,
 * downloads with WWW, and hands the bytes to the request's callback, together with the bundle's
 * first asset for the asset and local queues. It then destroys the request and starts a fresh copy
 * of itself, with no delay after a request and 0.05 s when the queue was empty. The asset and
 * local loops register .af loads in AssetManager by VddData.url. A later request for a registered
 * url waits for that entry and either calls back from its bundle or drops the entry and downloads
 * again.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GarteRel
{
	public class NetLoader : MonoBehaviour
	{
		/// <summary>
		/// Incremented once per pass of LOAD, Asset and Local respectively.
		/// </summary>
		private int mLoadPing;
		private int mAssetPing;
		private int mLocalPing;
		
		private float mPingTime;
		
		private GameObject _AF_Recieve;
		
		private void Awake()
		{
			// Found once by name; GameObject.Find gives null if no such object exists.
			_AF_Recieve=GameObject.Find("AF_Recieve");
		}
		
		private void Start ()
		{
			// The three loops run independently, so a slow download in one queue does not block
			// the others.
			StartCoroutine(LOAD());
			StartCoroutine(Asset());
			StartCoroutine(Local());
		}
		
		#region  initial data
		IEnumerator LOAD(float delaytime=0f)
		{
			yield return new WaitForSeconds(delaytime);
			// The body runs once and always breaks; repetition comes from starting a new coroutine
			// at the end with the chosen delay.
			while (true) 
			{
				mLoadPing++;
				if(StaticData.loadqueue.Count>0)
				{
					Loaddata ld=StaticData.loadqueue[0];
					// The request is removed before downloading, so it leaves the queue even when
					// the download fails.
					StaticData.loadqueue.Remove(ld);
					
					// The current UTC tick count is appended as a query parameter, so each request
					// URL differs.
					WWW getData=new WWW(ld.url+"?notused="+DateTime.Now.ToUniversalTime().Ticks.ToString());
					
					
					yield return getData;
					// On a download error the callback is not invoked; the request is only logged
					// and destroyed.
					if (getData.error != null)
            		{
                	   // 错误
						Debug.Log(getData.error + " url = " + ld.url);
					}
					else
					{
						//当且仅当等于HSXHTML时的处理方案
						bool isError = false;

						// Only on a carrier data connection, a body with <html> before </html>
						// counts as an error page and the callback is skipped.
						if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
						{
							if(!string.IsNullOrEmpty(getData.text) && getData.text.Contains("<html>") && getData.text.Contains("</html>") && getData.text.IndexOf("<html>") < getData.text.IndexOf("</html>"))
							{
								isError = true;
							}
						}

						if (!isError)
						{
							if(ld.cbfunc!=null)
								ld.cbfunc(getData.bytes,null, ld.cbparam);
							if(getData.assetBundle!=null)
								UnloadAssetBundle(getData.assetBundle);
						}
					}
					// The request is reset after its callback has run.
					ld.Destroyed();
	                ld=null;
					getData=null;
					delaytime=0f;
					break;
				}
				delaytime=0.05f;
				break;
			}
			StartCoroutine(LOAD(delaytime));
		}

		IEnumerator Asset(float delaytime=0f)
		{
			yield return new WaitForSeconds(delaytime);
			while (true) 
			{
				mAssetPing++;
				if(StaticData.assetqueue.Count>0)
				{
					Loaddata ld=StaticData.assetqueue[0];
					StaticData.assetqueue.Remove(ld);
					
					AssetManager assetManager = AssetManager.Instance();
					AFAssetBundle assetBundlei = new AFAssetBundle();

					// A VddData request can be served from an AssetManager entry already
					// registered under the same url.
					if(IsVddData(ld))
					{
						VddData vddData =(VddData)ld.cbparam;
						if(assetManager.Has(vddData.url))
						{
							assetBundlei = assetManager.Get (vddData.url);
							// Another loop is still loading that entry, so this one checks
							// isLoadDone every 0.1 s.
							while(!assetBundlei.isLoadDone)
								yield return new WaitForSeconds(1f/(float)10);
							// A finished entry without a bundle is removed and this request falls
							// through to a fresh download.
							if (assetBundlei.assetBundle == null) 
							{
								assetManager.Del(vddData.url);                        
							}
							else
							{
								// On the reuse path the callback gets null bytes and the bundle's
								// mainAsset, and no download is made.
								LoadAssetHandle (ld, vddData, assetManager);
								delaytime=0f;
								break;
							}
						}
					}
					
					
					WWW getData=new WWW(ld.url+"?notused="+DateTime.Now.ToUniversalTime().Ticks.ToString());
					yield return getData;
					if (getData.error != null)
            		{
                	   // 错误
						Debug.Log(getData.error + " url = " + ld.url);

					}
					else
					{
						//当且仅当等于HSXHTML时的处理方案
						bool isError = false;
						
						if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
						{
							if(!string.IsNullOrEmpty(getData.text) && getData.text.Contains("<html>") && getData.text.Contains("</html>") && getData.text.IndexOf("<html>") < getData.text.IndexOf("</html>"))
							{
								isError = true;
							}
						}
						
						if (!isError)
						{
							if(ld!=null && ld.cbfunc!=null)
							{
								UnityEngine.Object item=null;
								if(ld.url.EndsWith(".af")){
									// The entry is registered before loading, so a request for the
									// same url in the other loop waits on isLoadDone instead of
									// downloading in parallel.
									addToManager(ld, assetBundlei);

									AssetBundle ass = null;
									// With config.NeedDecode set, the bytes go through
									// AfDecode.decryptData and are loaded as a bundle from memory;
									// otherwise the WWW bundle is used directly.
									if(config.NeedDecode){
										byte[] buf = AfDecode.decryptData(getData.bytes);
										AssetBundleCreateRequest abcRequest = AssetBundle.LoadFromMemoryAsync(buf);
										yield return abcRequest;
										if(abcRequest != null){
											ass = abcRequest.assetBundle;
										}
									}else{
										ass = getData.assetBundle;
									}
									if(ass != null){
										AssetBundleRequest abRequest = ass.LoadAllAssetsAsync();
										yield return abRequest;
										if(abRequest != null){
											UnityEngine.Object[] objs = abRequest.allAssets;
											if(objs!= null && objs.Length > 0){
												// Only the first asset in the bundle is handed to
												// the callback.
												item = objs[0];
												objs = null;
											}
											abRequest = null;
										}
										UnloadAssetBundle(ass);
										ass = null;
									}
									// Marks the shared entry done, which releases any loop polling
									// its isLoadDone; its taskType depends on the url.
									SetAfAssetBundle (ld,assetBundlei,ass);
									ld.cbfunc(getData.bytes,item, ld.cbparam);
								}else{
									// For other files, when the response is a bundle its assets
									// are loaded asynchronously and the bundle is unloaded after
									// the callback.
									if(getData.assetBundle!=null){
										AssetBundleRequest abRequest = getData.assetBundle.LoadAllAssetsAsync();
										yield return abRequest;
										if(abRequest != null){
											UnityEngine.Object[] objs = abRequest.allAssets;
											if(objs!= null && objs.Length > 0){
												item = objs[0];
												objs = null;
											}
											abRequest = null;
										}
									}
									ld.cbfunc(getData.bytes,item, ld.cbparam);
									if(getData.assetBundle!=null)
										UnloadAssetBundle(getData.assetBundle);
								}
							}
						}
					}
					if (getData != null)
					{
						getData=null;
					}
					
					if(ld!=null) ld.Destroyed();
	                ld=null;
					delaytime=0f;
					break;
				}
				delaytime=0.05f;
				break;
			}
			StartCoroutine(Asset(delaytime));
		}
		
		void UnloadAssetBundle (AssetBundle assetBundle){
				assetBundle.Unload(false);//mainAsset不能使用Object.Destroy(assetBundle.mainAsset);
		}
		
		IEnumerator Local(float delaytime=0f)
		{
			yield return new WaitForSeconds(delaytime);
	        while (true)
            {
				mLocalPing++;
	            if(StaticData.localqueue.Count > 0)
	            {
					Loaddata ld = StaticData.localqueue[0];
					StaticData.localqueue.Remove(ld);


					
					AssetManager assetManager = AssetManager.Instance();
					AFAssetBundle assetBundlei = new AFAssetBundle();
				
					if(IsVddData(ld))
					{
						VddData vddData =(VddData)ld.cbparam;
						if(assetManager.Has(vddData.url))
						{
							assetBundlei = assetManager.Get (vddData.url);
							while(!assetBundlei.isLoadDone)
								yield return new WaitForSeconds(1f/(float)10);
							if (assetBundlei.assetBundle == null) 
							{
								assetManager.Del(vddData.url);                        
							}
							else
							{
								LoadAssetHandle (ld, vddData, assetManager);
								delaytime=0f;
								break;
							}
						}
					}
					
		        	// Local reads use the url unchanged, without the tick query.
		        	WWW getData=new WWW(ld.url);
		            yield return getData;
		            if (getData.error != null)
		            {
		                // 错误
						Debug.Log(getData.error + " url = " + ld.url);
		            }
		            else
		            {
						//当且仅当等于HSXHTML时的处理方案
						bool isError = false;
                        
                        if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
                        {
                            if(!string.IsNullOrEmpty(getData.text) && getData.text.Contains("<html>") && getData.text.Contains("</html>") && getData.text.IndexOf("<html>") < getData.text.IndexOf("</html>"))
                            {
                                isError = true;
                            }
                        }
                        
                        if (!isError)
                        {
                            if(ld!=null && ld.cbfunc!=null)
                            {
								UnityEngine.Object item=null;
								if(ld.url.EndsWith(".af")){
									addToManager(ld, assetBundlei);

									AssetBundle ass = null;
									if(config.NeedDecode){
										byte[] buf = AfDecode.decryptData(getData.bytes);
										AssetBundleCreateRequest abcRequest = AssetBundle.LoadFromMemoryAsync(buf);
										yield return abcRequest;
										if(abcRequest != null){
											ass = abcRequest.assetBundle;
										}
									}else{
										ass = getData.assetBundle;
									}
									if(ass != null){
										AssetBundleRequest abRequest = ass.LoadAllAssetsAsync();
										yield return abRequest;
										if(abRequest != null){
											UnityEngine.Object[] objs = abRequest.allAssets;
											if(objs!= null && objs.Length > 0){
												item = objs[0];
												objs = null;
											}
											abRequest = null;
										}
										UnloadAssetBundle(ass);
										ass = null;
									}
									SetAfAssetBundle (ld,assetBundlei,ass);
									ld.cbfunc(getData.bytes,item, ld.cbparam);
								}else{
									if(getData.assetBundle!=null){
										AssetBundleRequest abRequest = getData.assetBundle.LoadAllAssetsAsync();
										yield return abRequest;
										if(abRequest != null){
											UnityEngine.Object[] objs = abRequest.allAssets;
											if(objs!= null && objs.Length > 0){
												item = objs[0];
												objs = null;
											}
											abRequest = null;
										}
										UnloadAssetBundle(getData.assetBundle);
									}
									ld.cbfunc(getData.bytes,item, ld.cbparam);
									if(getData.assetBundle!=null)
										UnloadAssetBundle(getData.assetBundle);
								}
                            }
												
						}
					}
					getData=null;
					if(ld!=null) ld.Destroyed();
		            ld=null;
					
					delaytime=0f;
					break;
		        }
				delaytime=0.05f;
				break;
			}
			
			StartCoroutine(Local(delaytime));
		}
		
		private void SetAfAssetBundle (Loaddata ld,AFAssetBundle assetBundli,AssetBundle assetbundle)
		{
			assetBundli.assetBundle = assetbundle;
			SetAssetType (ld,assetBundli);
			assetBundli.isLoadDone = true;
		}
		
		private void SetAssetType (Loaddata ld,AFAssetBundle af)
		{
			// Urls containing /mapconn/ are tagged NeedntUnload; all others are tagged ITEM.
			if(ld.url.Contains("/mapconn/")) af.taskType = TaskType.NeedntUnload;
			else af.taskType = TaskType.ITEM;
		}
		
		private bool IsVddData (Loaddata ld)
		{
			return (ld.cbparam is VddData);
		}
		
		private void LoadAssetHandle (Loaddata ld,VddData vddData,AssetManager assetManager)
		{
			// Callers check first that the entry exists and holds a bundle.
			ld.cbfunc(null, assetManager.Get(vddData.url).assetBundle.mainAsset, ld.cbparam);
		}
		
		private void addToManager (Loaddata ld,AFAssetBundle assetBundlei)
		{
			VddData vddData = (VddData)ld.cbparam;
			// Nothing is registered when cbparam is null or its url is null.
			if(assetBundlei == null || vddData == null || vddData.url == null) return;
			AssetManager am = AssetManager.Instance ();
			// An existing key is overwritten with this entry; otherwise the entry is added.
			if(am.Has(vddData.url))
			{
				am.Set(vddData.url,assetBundlei);
			}
			else
			{
				am.Add(vddData.url,assetBundlei);
			}
		}
#endregion
	}
	
	
}
