/*
 * Creates the VDD, animation and action loaders, then runs the startup load in order: first the
 * local mapconn VDD, then five action sets. Once all five report completion it fires the
 * enter-game event. mCur counts those completions and is reset before each stage.
 */
using UnityEngine;
using GarteRel;
using InterMsg;

namespace GarteRel
{
	public class NetLoaderMaster
	{
	
		public string mVer;//资源版本号
		public string mGameIP;
		public VDD mMapconnVDD;
		public VDD mSafeareaVDD;
		
		
		internal NetLoaderVDD mVDDLoader;//VDD加载器
		public NetLoaderAnimation mAnimLoader;//动画加载器
		internal NetLoaderAnimVDA mAnimVDALoader;//动作加载器
		
		private int mCur;
		
		public int[,] mMapMaskData;//地图遮罩数据
		
		public int mProgressBase;
		
		public NetLoaderMaster()
		{
		}
		
		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name='lang'>语言多国语言</param>
		public void TheInit(string lang,string ver,string gameip)
		{
			mVer = ver;
			mGameIP = gameip;
			
			mVDDLoader = new NetLoaderVDD();//VDD加载器
			mVDDLoader.TheInit(null);
			mAnimLoader = new NetLoaderAnimation();//动画加载器
			mAnimLoader.TheInit(mVDDLoader,null,this);
			mAnimVDALoader = new NetLoaderAnimVDA();
			SetMapConn();
		}
		
		public void DestroyTheEnd()
		{
		}
		
		
		public void UpdateShow()
		{
		}
		
		
		private void processMapComplete(byte[] data,Object asset,object param)
		{
			BeginLoadAnimBin();
		}
	
		public void SetMapConn()
		{
			mCur = 0;
			// processMapComplete becomes this VDD's loadComplete, so the action loads start only
			// after the mapconn af asset has arrived.
			mMapconnVDD = mVDDLoader.LoadVDDLocal("mapconn",true,processMapComplete);
		}
		
		public void processUpdate()
		{
		}
		
		private void BeginLoadAnimBin()
		{
			mCur = 0;
			mAnimVDALoader.LoadVDA("h",loadok);
			mAnimVDALoader.LoadVDA("w",loadok);
			mAnimVDALoader.LoadVDA("e",loadok);
			mAnimVDALoader.LoadVDA("wing",loadok);
			mAnimVDALoader.LoadVDA("m",loadok);
		}
		
		/// <summary>
		/// 一个LOADViewMaster load完成时回调用这个方法检测是否全部都Load完成
		/// </summary>
		private void loadok()
		{
			mCur ++;
			// BeginLoadAnimBin makes five LoadVDA calls, so adding another there means raising
			// this threshold too.
			if(mCur >= 5)
			{
				GarteRelEvent.call_EnterGame(null);
				mCur = 0;
			}
		}
	}



}
