/*
 * Holds global path settings and three request queues. On first use it creates one GameObject
 * named NetLoader that carries the NetLoader component. The get methods only record a request with
 * its callback, parameter and state 0 in the matching queue; fetching and the callback happen
 * later, outside these methods.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GarteRel
{
	public class StaticData
	{
		public static string LOAD_AF_PATH = string.Empty;
		public static string MAINURL = string.Empty;
		public static string SavePath = string.Empty;
		public static string ASSET_PATH = string.Empty;
		public static TextureFormat texturefmt = TextureFormat.PVRTC_RGBA4;

		private static GameObject go = null;
		public static NetLoader netloader = null;
		/// <summary>
		/// Network requests go into loadqueue with loadtype 1, asset requests into assetqueue with
		/// 2, and local requests into localqueue with 3.
		/// </summary>
		public static List<Loaddata> loadqueue = new List<Loaddata>();
		public static List<Loaddata> assetqueue = new List<Loaddata>();
		public static List<Loaddata> localqueue = new List<Loaddata>();

		
		public delegate void loaderCallBack(Loaddata loaddata);
		public delegate void loaderOK();

		public static void GarteRelInit()
		{
			// Checking go keeps repeated calls from creating a second NetLoader object.
			if (go == null) 
			{
				
				go = new GameObject ();
				go.AddComponent<NetLoader> ();
				netloader = go.GetComponent<NetLoader> ();
				
				go.name="NetLoader";
			}
		}
		

        public static void getNetData(string url, AssetInfo.loadAssetAndSave cbfunc, object cbparam)
        {
			
			if(netloader == null)
				GarteRelInit();
			Loaddata load = new Loaddata();
			load.cbfunc = cbfunc;
			load.cbparam = cbparam;
			load.loadtype = 1;
			load.url = url;
			load.state = 0;
			loadqueue.Add(load);
		}
		
		public static void getAssetData(string url, AssetInfo.loadAssetAndSave cbfunc, object cbparam)
		{
			if(netloader == null)
				GarteRelInit();
			Loaddata load = new Loaddata();
			load.cbfunc = cbfunc;
			load.cbparam = cbparam;
			load.loadtype = 2;
			load.url = url;
			load.state = 0;
			assetqueue.Add(load);
		}
		
		public static void getLocalData(string url, AssetInfo.loadAssetAndSave cbfunc, object cbparam)
		{
			if(netloader == null)
				GarteRelInit();
			Loaddata load = new Loaddata();
			load.cbfunc = cbfunc;
			load.cbparam = cbparam;
			load.loadtype = 3;
			load.url = url;
			load.state = 0;
			localqueue.Add(load);
		}
		
		public static void ClearAll()
		{
			// Queued requests are dropped, so their callbacks are never run from these lists.
			loadqueue.Clear();
			localqueue.Clear();
			assetqueue.Clear();
		}
	}
	
}
