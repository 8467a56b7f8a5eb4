/*
 * Resolves a relative data URL to bytes in three steps: a bundled Resources TextAsset, then the
 * disk cache under StaticData.SavePath, and otherwise a network download through
 * StaticData.getNetData. While a download is pending, LoadData returns null. When the download
 * finishes, processComplate writes the bytes to the cache and raises the net-data-loaded event
 * once for each waiting NetData with that URL, so callers load again after the event and hit the
 * cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
namespace GarteRel
{
	public class NetLoadData
	{
		
		private const string mMyPath="/cache/";
		//要处理的URL队列
		public List<string>mUrls=new List<string>();
		
		/// <summary>
		/// Callers waiting on a download; entries may share a URL with different types and are all
		/// released together when that URL completes.
		/// </summary>
		public List<NetData>mReqList=new List<NetData>();
		
		public NetLoadData ()
		{

		}

		public void TheInit()
		{
			
		}

		private void processComplate(byte[] data,UnityEngine.Object asset,object param)
		{
			NetData data1=(NetData)param;
			string savePath= StaticData.SavePath + mMyPath + data1.url;
			
			// The part before the last slash is the directory, e.g. a/b/c.bin gives a/b; it is
			// created before the write.
			string dPath = savePath.Substring(0, savePath.LastIndexOf('/') );
			if(!Directory.Exists(dPath))
			{
				Directory.CreateDirectory(dPath);
			}
			
			Global.WriteBytes(savePath,data);
			
			//修改http请求目录，确保一个url只有一个请求
			mUrls.Remove(data1.url);
			
			for(int i = 0;i<mReqList.Count;i++)
			{
				if(mReqList[i].url==data1.url)
				{
					GarteRelEvent.call_NetDataLoadOK(mReqList[i]);
					mReqList.RemoveAt(i);
					// Step back after RemoveAt so the element shifted into index i is still
					// checked.
					i -= 1;
				}
			}
		}
		//Load Data
		public byte[] LoadData(string url,int type)
		{
			NetData netData=new NetData();
			netData.url= url;
			netData.type=type;
			
			string savePath= StaticData.SavePath + mMyPath + url;

			TextAsset item = Resources.Load(ReplaceSuffix(url), typeof(TextAsset)) as TextAsset;

			if (item != null)
				return item.bytes;

			
			if(File.Exists(savePath)){
				return Global.ReadBytes(savePath);
			}else{
				string tUrl=StaticData.MAINURL+url;
				
				//新增队列
				
				if(mUrls.Contains(tUrl))
				{
					//当前URL在处理中
					foreach(NetData nd in mReqList)
					{
						// The same url and type is already waiting, so no duplicate entry is
						// added.
						if(nd.url==url&&nd.type==type)
							return null;
					}
					mReqList.Add(netData);
					return null;
				}
				
				mReqList.Add(netData);
				
				mUrls.Add(tUrl);
				StaticData.getNetData(tUrl,new AssetInfo.loadAssetAndSave(this.processComplate),netData);
				return null;
				
			}
		}

		private string ReplaceSuffix(string url)
		{
			// Resources.Load takes paths without extensions; every .png and .jpg occurrence is
			// stripped, e.g. ui/icon.png becomes ui/icon.
			return url.Replace(".png", string.Empty).Replace(".jpg", string.Empty);
		}
	}
	
	public class NetData
	{
		public string url;
		
		//2 binary data
		public int type;
	}
}
