/*
 * Holds one queued load request: its URL, the callback and parameter to call on completion, and
 * slots for the result. Destroyed resets every field so the object holds no references after use.
 */
using System;
namespace GarteRel{
	public class Loaddata
	{
		public int num=-1;
		public string url=string.Empty;
// 字典对应AssetInfo.loadAssetAndSave成功后调用方法返回值 
		public AssetInfo.loadAssetAndSave cbfunc;
		public string error = string.Empty;
// 字典对应AssetInfo.loadAssetAndSave成功后调用方法返回参数 
		public object cbparam;
		public byte[] data;
//  1获取Assetbundle包
        public UnityEngine.Object asset;
		public int state;
		public int loadtype;
		
		public void Destroyed()
		{
			this.cbfunc=null;
			this.cbparam=null;
			this.loadtype=0;
			this.num=-1;
			
			this.data=null;
			this.asset=null;
			this.url=string.Empty;
			this.error=string.Empty;
			this.state=0;
		}
	}
}
