/*
 * Keeps VDD objects keyed by url, optionally backed by a shared pre-loader whose map is checked
 * first and can receive new entries. LoadAF serves downloaded effect data: it parses a copy cached
 * under SavePath when one exists, and otherwise queues a download that is written to that same
 * path and then parsed. mLoad and mLoaded track those downloads for progress. LoadVDDLocal reads
 * bundled asset files instead. After DestroyTheEnd the load methods return null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using GarteRel;
using InterMsg;


namespace GarteRel
{
	public class NetLoaderVDD
	{

		public Dictionary<string, VDD> mVDDMap;
		private const string mypath = "/cache/";
		
		public NetLoaderVDD mPreLoader;
		/// <summary>
		/// mLoad counts downloads queued by LoadAF, and mLoaded counts the ones finished in the two
		/// download callbacks.
		/// </summary>
		private int mLoad;
		private int mLoaded;
		private int mLoadFrame;
		private int mUpdateTick;
		
		public NetLoaderVDD()
		{
		}
		
		public void TheInit(NetLoaderVDD preload)
		{
			mPreLoader = preload;
			mVDDMap = new Dictionary<string, VDD>();
		}
		
		/// <summary>
		/// 销毁
		/// </summary>
		public void DestroyTheEnd()
		{
			// Destroys only the entries in this loader's own map; the pre-loader's entries are
			// left alone.
			foreach (VDD tmpVDD in mVDDMap.Values)
			{
				tmpVDD.DestroyTheEnd();
			}
			
			mVDDMap.Clear();
			mVDDMap = null;
			mPreLoader = null;
			mVDDMap = null;
		}
		
		public bool HaveNew()
		{
			if(mLoadFrame == 1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds one to mLoadFrame per 40 ticks elapsed; the first call only records the start tick.
		/// From 1000, a call with 1100 steps to 1040, 1080 and 1120, adding 3. Above 12 the counter
		/// wraps to 0, and HaveNew is true only while it equals 1.
		/// </summary>
		public void UpdateFrame(int tick)
		{
			if(mUpdateTick == 0)
				mUpdateTick = tick;
			while(mUpdateTick < tick)
			{
				mUpdateTick += 40;
				mLoadFrame ++;
			}
			if(mLoadFrame > 12)
				mLoadFrame = 0;
		}
		
		
		public bool IsLoadeAll()
		{
			// With nothing queued both counters are 0, so this reports true.
			if(mLoaded >= mLoad)
				return true;
			return false;
		}
		
		/// <summary>
		/// 显示loading的数值格式如下 "13.5%";
		/// </summary>
		public string LoadingPresent()
		{
			if(mLoad > 0)
            {
                // Truncates to one decimal: 27 of 200 gives 13.5%, and 1 of 3 gives 33.3%. With
                // nothing queued the result is an empty string.
                float info = mLoaded * 100.0f / mLoad;
				return ((int)(info*10) / 10.0f).ToString()+"%";
            }

            return string.Empty;
		}
		
		private void processComplate(byte[] data ,Object asset, object param)
		{
			CBdata cbdata = (CBdata)param;
			string dirpath = cbdata.savepath;
		
			// Writes to the same path that LoadAF checks, so later requests read these bytes from
			// disk.
			dirpath = StaticData.SavePath+mypath+dirpath;
		
			// Creates the parent folder, everything before the last slash, when it is missing.
			string dirname = dirpath.Substring(0,dirpath.LastIndexOf('/'));
			if (!Directory.Exists(dirname))
			{
				Directory.CreateDirectory(dirname);
			}

			Global.WriteBytes(dirpath,data);
			mLoaded ++;
			if(cbdata.vdd != null)
			{
				// Parsing runs after the save and the counter increment, with local false, so the
				// af file is also looked up in the cache.
				cbdata.vdd.TheInitAF((ByteArray)data,cbdata.url);
			}
		}
		
		private void vddprocessComplate(byte[] data ,Object asset, object param)
		{
			// Here param is the relative save path itself, and nothing is parsed.
			string file = (string)param;
			file = StaticData.SavePath+mypath+file;
			
			string dirname = file.Substring(0,file.LastIndexOf('/'));
			if (!Directory.Exists(dirname))
			{
				Directory.CreateDirectory(dirname);
			}
			
			Global.WriteBytes(file,data);
			mLoaded ++;
		}
		
		/// <summary>
		/// 加载特效
		/// </summary>
		public VDD LoadAF(string url, bool add_pre)
		{
			if(mVDDMap == null)
				return null;
			VDD tmpvdd;

			string localpath = StaticData.SavePath+"/cache/data"+StaticData.LOAD_AF_PATH+url+"/data.inf";
			if (!mVDDMap.ContainsKey(url))
			{
				if(mPreLoader != null)
				{
					
					// An entry held by the pre-loader is shared: it is filled from the cache if
					// still unparsed, then returned without being added here.
					if(mPreLoader.mVDDMap.ContainsKey(url))
					{
						tmpvdd = mPreLoader.mVDDMap[url];
						
						if(!tmpvdd.loaded)
						{
							if(File.Exists(localpath))
							{
								byte[]mydata = null;
								// An unreadable cache file is deleted, and the entry is replaced
								// by a fresh VDD that is downloaded again. The two branches below
								// recover the same way.
								try{
									mydata = Global.ReadBytes(localpath);
								}catch{
										
										File.Delete(localpath);

										mPreLoader.mVDDMap[url].DestroyTheEnd();
										mPreLoader.mVDDMap.Remove(url);
										tmpvdd = new VDD();
										tmpvdd.url = localpath;
										mPreLoader.mVDDMap.Add(url,tmpvdd);
										mLoad ++;
										
										string cururl = StaticData.MAINURL+"data"+StaticData.LOAD_AF_PATH+url+"/data.inf";
										CBdata cbdata = new CBdata();
										
										cbdata.savepath = "data"+StaticData.LOAD_AF_PATH+url+"/data.inf";
										cbdata.url = url;
										cbdata.vdd = tmpvdd;

										StaticData.getNetData(cururl,processComplate,cbdata);
										return tmpvdd;
								}
								
								
								tmpvdd.TheInitAF((ByteArray)mydata,url,false);
								mydata = null;
							}
						}
						// An unparsed entry with no cache file yet is returned still unparsed.
						return tmpvdd;
					}
				}

				// The url is unknown to both maps: use the cache file if present, otherwise queue
				// a download.
				if(File.Exists(localpath))
				{
					tmpvdd = new VDD();
					tmpvdd.url = localpath;
					byte[]mydata = null;
					try{
							mydata = Global.ReadBytes(localpath);
					}catch{
							File.Delete(localpath);

							mVDDMap.Add(url,tmpvdd);
							mLoad ++;
							
							string cururl = StaticData.MAINURL+"data"+StaticData.LOAD_AF_PATH+url+"/data.inf";
							CBdata cbdata = new CBdata();
							
							cbdata.savepath = "data"+StaticData.LOAD_AF_PATH+url+"/data.inf";
							cbdata.url = url;
							cbdata.vdd = tmpvdd;

							StaticData.getNetData(cururl,processComplate,cbdata);
							
							return tmpvdd;
					}
					
					tmpvdd.TheInitAF((ByteArray)mydata,url,false);
					mydata = null;
					
					mVDDMap.Add(url,tmpvdd);
				}else{
					
					tmpvdd = new VDD();
					tmpvdd.url = localpath;
					// With add_pre the new entry goes into the pre-loader's map, so other loaders
					// sharing that pre-loader find it.
					if(add_pre && mPreLoader != null)
					{
						mPreLoader.mVDDMap[url] = tmpvdd;
					}else{
						mVDDMap[url] = tmpvdd;
					}
				
					mLoad ++;
				
					string cururl = StaticData.MAINURL+"data"+StaticData.LOAD_AF_PATH+url+"/data.inf";
					CBdata cbdata = new CBdata();
				
					cbdata.savepath = "data"+StaticData.LOAD_AF_PATH+url+"/data.inf";
					cbdata.url = url;
					cbdata.vdd = tmpvdd;

					StaticData.getNetData(cururl,processComplate,cbdata);
					
				}
				
			}else
			{
				tmpvdd = mVDDMap[url];

				// A known but unparsed entry, such as one waiting on its download, is parsed from
				// the cache file if that file exists now.
				if(!tmpvdd.loaded)
				{
					if(File.Exists(localpath))
					{
						byte[]mydata = null;
						try{
							mydata = Global.ReadBytes(localpath);
						}catch{
								
								File.Delete(localpath);

								mVDDMap[url].DestroyTheEnd();
								mVDDMap.Remove(url);
								tmpvdd = new VDD();
								tmpvdd.url = localpath;
								mVDDMap.Add(url,tmpvdd);
								mLoad ++;
								
								string cururl = StaticData.MAINURL+"data"+StaticData.LOAD_AF_PATH+url+"/data.inf";
								CBdata cbdata = new CBdata();
								
								cbdata.savepath = "data"+StaticData.LOAD_AF_PATH+url+"/data.inf";
								cbdata.url = url;
								cbdata.vdd = tmpvdd;

								StaticData.getNetData(cururl,processComplate,cbdata);
								return tmpvdd;
						}
						
						
						tmpvdd.TheInitAF((ByteArray)mydata,url,false);
						mydata = null;
					}
				}
			}
			return tmpvdd;
		}
		
		
		/// <summary>
		/// 从本地加载VDD文件
		/// </summary>
		public VDD LoadVDDLocal(string url,bool add_pre)
		{
			if(mVDDMap == null)
				return null;
			// Reads from the bundled asset folder rather than the cache; processAssetComplete
			// parses the result with local true.
			string vddpath = StaticData.ASSET_PATH+"af/"+url+"/data.inf";
			VDD vdd = null;
		
			if(mPreLoader != null)
			{
				if(mPreLoader.mVDDMap.ContainsKey(url))
				{
			
					vdd = mPreLoader.mVDDMap[url];
					return vdd;
				}else{
					// add_pre only matters when a pre-loader exists; without one the entry goes
					// into this loader's own map.
					if(add_pre)
					{
						vdd = new VDD();
						vdd.url = url;
						StaticData.getLocalData(vddpath,processAssetComplete,vdd);
					
						mPreLoader.mVDDMap.Add(url,vdd);
					
						return vdd;
					}
				}
			}
		
			if(mVDDMap.ContainsKey(url))
			{
				vdd = mVDDMap[url];
			}else{
			
				vdd = new VDD();
				vdd.url = url;
				StaticData.getLocalData(vddpath,processAssetComplete,vdd);
			
				mVDDMap.Add(url,vdd);
			}
			return vdd;
		}
		
		/// <summary>
		/// Uses the same lookup as the two-argument overload, but each VDD it creates gets
		/// loadComplete, which VDD calls once its af asset loads. A url already in either map
		/// returns its existing entry without the callback.
		/// </summary>
		public VDD LoadVDDLocal(string url,bool add_pre,AssetInfo.loadAssetAndSave loadComplete)
		{
			if(mVDDMap == null)
				return null;
			string vddpath = StaticData.ASSET_PATH+"af/"+url+"/data.inf";
			VDD vdd = null;
		
			if(mPreLoader != null)
			{
				if(mPreLoader.mVDDMap.ContainsKey(url))
				{
			
					vdd = mPreLoader.mVDDMap[url];
					return vdd;
				}else{
					if(add_pre)
					{
						vdd = new VDD();
						vdd.url = url;
						vdd.loadComplete = loadComplete;
						StaticData.getLocalData(vddpath,processAssetComplete,vdd);
					
						mPreLoader.mVDDMap.Add(url,vdd);
					
						return vdd;
					}
				}
			}
		
			if(mVDDMap.ContainsKey(url))
			{
				vdd = mVDDMap[url];
			}else{
			
				vdd = new VDD();
				vdd.url = url;
				vdd.loadComplete = loadComplete;
				StaticData.getLocalData(vddpath,processAssetComplete,vdd);
			
				mVDDMap.Add(url,vdd);
			}
			return vdd;
		}
		
		private void processAssetComplete(byte[] data ,Object asset, object param)
		{
			VDD tmpVDD = (VDD)param;
			tmpVDD.TheInitAF((ByteArray)data,tmpVDD.url,true);
		}
		
		public void UnloadVDD(string key)
		{
			// Destroys and removes the key from this map and from the pre-loader's map; a missing
			// key is ignored.
			if(mVDDMap != null &&  mVDDMap.ContainsKey(key))
			{
				if(mVDDMap[key] != null)
				{
					mVDDMap[key].DestroyTheEnd();
					mVDDMap[key] = null;
				}
				mVDDMap.Remove(key);
			}
			
			if(mPreLoader != null && mPreLoader.mVDDMap != null &&  mPreLoader.mVDDMap.ContainsKey(key))
			{
				if(mPreLoader.mVDDMap[key] != null)
				{
					mPreLoader.mVDDMap[key].DestroyTheEnd();
					mPreLoader.mVDDMap[key] = null;
				}
				mPreLoader.mVDDMap.Remove(key);
			}
		}
	}
}
