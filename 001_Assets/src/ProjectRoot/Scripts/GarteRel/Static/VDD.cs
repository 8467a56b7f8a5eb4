/*
 * VDD parses a header of per-image offsets and sizes, then loads its paired af sprite collection
 * from the bundled assets, the download cache or the network, and saves network copies into the
 * cache. TheInitVDD parses a different packed format and decodes its images straight into
 * textures. The getters return 0 or null when an array is missing or the id is past its end.
 * DestroyTheEnd releases textures and materials and clears loaded.
 */
using UnityEngine;
using System.IO;
using GarteRel;
using InterMsg;

/// <summary>
/// Carries the relative cache url and the save flag for one af request; it reaches processComplete
/// as the callback parameter.
/// </summary>
public class VddData
{
	public int id;
	public string url;
	public bool saveFlag;
}

namespace GarteRel
{
	public class VDD
	{
		public Texture2D[] imgArray;
		
		public Texture[] afArray;
		private int[] typeArray;
		private int[] sizeArray;
		private int[] widthArray;	
		private int[] heightArray;
		private int[] pxArray;
		private int[] pyArray;
		private int maxWidth;
		private int maxHeight;
		private int mDirCount;
		private int mKeyFrameCount;
		
		public string url = string.Empty;
		
		public bool loaded;//己经读取

		private tk2dSpriteCollectionData afdata;
		public AssetInfo.loadAssetAndSave loadComplete;
		
		public VDD()
		{
		}
		
		
		public void TheInitAF(ByteArray data,string url,bool local = false)
		{
			data.endian = Endian.BIG_ENDIAN;
			// Data shorter than the 12-byte header, or an image count above 32767, is ignored, and
			// loaded stays false.
			if(data.length < 12)
			{
				return;
			}
			int imgLen = data.readInt();
			
			if(imgLen > 32767)
			{
				return;
			}
			
			maxWidth = data.readInt();
			maxHeight = data.readInt();
			
			pxArray = new int[imgLen];
			pyArray = new int[imgLen];
			widthArray = new int[imgLen];
			heightArray = new int[imgLen];
			
			// Each image record is 12 bytes: x and y as shorts, width and height as ints.
			// mDirCount rises at indices 0, 10 and 20, so 25 images give 3.
			for(int i = 0 ;i < imgLen;i ++)
			{
				pxArray[i] = data.readShort();
				pyArray[i] = data.readShort();
				widthArray[i] = data.readInt();
				heightArray[i] = data.readInt();
				if(i % 10 == 0)
					mDirCount ++;
			}
			
			string loadurl;
			// Slashes become underscores, so url a/b gives a_b_data.af.
			string myurl = url.Replace('/','_') + "_data.af";
			
			VddData tmpvdddata = new VddData();
			
			if(local)
			{
				tmpvdddata.url = url+"/data.af";
				tmpvdddata.saveFlag = false;
				
				loadurl = StaticData.ASSET_PATH + "af/" + url + "/" + myurl;
				StaticData.getLocalData(loadurl,processComplete,tmpvdddata);
			}else{
				// This is the same path processComplete writes to when saveFlag is set, so a
				// downloaded af file is read from disk next time.
				string myloadurl = StaticData.SavePath + "/cache/data"+StaticData.LOAD_AF_PATH+url+"/" + myurl;

				bool f;
				f = File.Exists(myloadurl);
				if(f)
				{
					tmpvdddata.url = url+"/"+myurl;
					tmpvdddata.saveFlag = false;
					
					loadurl = "file://"+myloadurl;
					StaticData.getLocalData(loadurl,processComplete,tmpvdddata);
				}else{
					tmpvdddata.url = url+"/"+myurl;
					tmpvdddata.saveFlag = true;
					
					loadurl = StaticData.MAINURL +"data" + StaticData.LOAD_AF_PATH + url + "/" + myurl;			
					StaticData.getAssetData(loadurl,processComplete,tmpvdddata);
				}
			}
			// loaded means only that the header is parsed; getAF returns null until
			// processComplete receives the asset.
			loaded = true;
			data = null;
		}

		public void processComplete(byte[] data ,Object asset, object param)
		{
			VddData vdddata = (VddData)param;
			// Nothing happens when no asset arrives, so loadComplete runs only on success.
			if(asset != null)
			{
				afdata = (asset as GameObject).GetComponent<tk2dSpriteCollectionData>();
				if(null != loadComplete)
				{
					loadComplete(data,asset,param);
				}
				
				if(vdddata != null && vdddata.saveFlag)//save to device
				{
					string dirpath = StaticData.SavePath+"/cache/data"+StaticData.LOAD_AF_PATH+vdddata.url;
					string dirname = dirpath.Substring(0,dirpath.LastIndexOf('/'));
					if (!Directory.Exists(dirname))
					{
						Directory.CreateDirectory(dirname);
					}
					Global.WriteBytes(dirpath,data);
				}
			}
		}
		
		public tk2dSpriteCollectionData getAF()
		{
			return afdata;
		}
		
		public void TheInitVDD(ByteArray data)
		{
			data.endian = Endian.BIG_ENDIAN;
			
			int[] vIndices;
			int _imgLen,mtype,msize,_mx,_my;
			
			int haveKeyframe = 0;
			// The image count is at 40, followed by an int at 44 and one offset per image. Offsets
			// count from the end of that table, at 48 + count*4.
			data.position = 40;
			_imgLen = data.readInt();
			int _xxLen = data.readInt();
			
			vIndices = new int[_imgLen];
			imgArray = new Texture2D[_imgLen];
			
			typeArray = new int[_imgLen];
			sizeArray = new int[_imgLen];
			pxArray = new int[_imgLen];
			pyArray = new int[_imgLen];
			
			
			for(int i =0;i<_imgLen;i++)
			{
				vIndices[i] = data.readInt();
			}//loop
			
			
			int xx0 = 48 + _imgLen*4;
			
			
			for(int i =0;i<_imgLen;i++)
			{
				
				data.position = xx0 + vIndices[i];
				
				mtype = data.readInt();
				msize = data.readInt();
				
				_mx = data.readShort();
				_my = data.readShort();
				
				typeArray[i] = mtype;
				sizeArray[i] = msize;
				
				pxArray[i] = _mx;
				pyArray[i] = _my;
				
				// Entries under 10 bytes have no image, and the first one stops the key frame
				// count: sizes 500, 400, 4, 300 give 2 key frames. mDirCount counts only image
				// entries at multiples of 10.
				if(msize < 10)
				{
					imgArray[i] = null;
					haveKeyframe = 1;
				}else
				{
					if(haveKeyframe == 0)
						mKeyFrameCount ++;
					if(i % 10 == 0)
						mDirCount ++;
					ByteArray dat = new ByteArray();
					data.readBytes(out dat,0,msize);
				
					//𝅘𝅥𝅮 根据当前参数还原被压缩的图片
					if(null != dat)
					{
						//𝅘𝅥𝅮 实例化类、传入
						imgArray[i] = new Texture2D(2,2,StaticData.texturefmt,false);
						// LoadImage replaces the 2x2 placeholder with the decoded image at its own
						// size.
						imgArray[i].LoadImage(dat.bytes);
						imgArray[i].wrapMode = TextureWrapMode.Clamp;
						
					}
					dat = null;
				}
			}//loop
			
			loaded = true;
		}
		
		public void DestroyTheEnd()
		{
			if(null !=imgArray)
			{
				for(int i =0;i<imgArray.Length;i++)
					imgArray[i] = null;
			}
			imgArray  = null;
			
			if(afdata != null)
			{
				
				
				// Materials are destroyed with asset destruction allowed and replaced by an empty
				// array.
				afdata.UnloadTextures();
				foreach (Material m in afdata.materials)
					UnityEngine.Object.DestroyImmediate(m, true);
				afdata.materials = new Material[0];
				afdata = null;
			}
			typeArray  = null;
			sizeArray = null;
			widthArray = null;
			heightArray = null;
			pxArray  = null;
			pyArray = null;
			// Clearing loaded makes LoadAF parse this entry again on its next request.
			loaded = false;
			loadComplete = null;
		}
		
		public Texture2D getImage(int id)
		{
			if(null != imgArray && id < imgArray.Length && null != imgArray[id])
				return imgArray[id];
			return null;
		}
		
		public int getWidth(int id)
		{
			if(null != widthArray && id < widthArray.Length)
			{
				return widthArray[id];
			}
			return 0;
		}
		
		public int getHeight(int id)
		{
			if( null != heightArray && id < heightArray.Length)
				return heightArray[id];
			return 0;
		}
		
		public int getmaxWidth()
		{
			return maxWidth;
		}
		
		public int getmaxHeight()
		{
			return maxHeight;
		}
		
		public int getPX(int id)
		{
			if(null != pxArray && id < pxArray.Length)
			{
				return pxArray[id];
			}
			return 0;
		}
		
		public int getPy(int id)
		{
			if(null != pyArray && id < pyArray.Length)
			{
				return pyArray[id];
			}
			return 0;
		}
		
		public int getDirCount()
		{
			return mDirCount;
		}
		
		public int getFrameCount()
		{
			return mKeyFrameCount;
		}
	}
}
