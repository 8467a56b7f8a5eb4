/*
 * Describes one animation resource. TheInit copies its frame table from a NetLoaderAnimVDA lookup
 * and asks a NetLoaderVDD for the VDD, either locally or over the network. While mVDD is null, the
 * getters request it again and return results only once mVDD.loaded is set. GetIndex turns a
 * direction and frame into a sprite index of dir*10 plus the key frame.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
namespace GarteRel
{
	public  class DisplayAnim
	{
		public NetLoaderVDD mLoader;
		public String mUrl;
		public int mDirCount;
		public int mKeyFrameCount;
		public int mFrameCount;
		public int[] mFrameData;
		public int[] mData;
		
		public  bool mLoaded = false;
		public bool mRoateEnable=false;
		public float mRoate;
		public VDD mVDD=null;
		
		public bool mForceLoad=false;
		
		public DisplayAnim ()
		{

		}
		/*
		 * loder 加载
		 * sUrl 路径
		 * animvdaloader 加载数据
		 * islocal 是否本地资源
		 */
		//第一步
		public void TheInit(NetLoaderVDD loader, string url, NetLoaderAnimVDA animvdaloader, bool islocal )
		{
			mLoader=loader;
			mUrl=url;
			
			Dictionary<string, object>vda = animvdaloader.getAnimVDA(mUrl);
			// With no table found, the counts stay 0 and mFrameData stays null, so GetIndex
			// returns -1.
			if (vda != null) {
				mDirCount = (int)vda["direction"];
				mKeyFrameCount = (int)vda["keyframe"];
				mFrameCount = (int)vda["frametotal"];
				mFrameData = (int[])vda["framedata"];
			}


		    if(islocal==true){
				mVDD=mLoader.LoadVDDLocal(mUrl, false);
			}else{
				mVDD=mLoader.LoadAF(mUrl, false);	
			}
		}
		
		public void DestroyTheEnd()
		{
			if(mVDD!=null)
			{
				mVDD.DestroyTheEnd();
				mVDD=null;
			}
			mLoader=null;
			
			
			mFrameData=null;
			mData=null;
			mUrl=null;
		}
		
		public bool MyHitTest(int dir, int frame, int x, int y)
		{
			if(mVDD==null){
				// A missing VDD is requested again only when mForceLoad is set or
				// mLoader.HaveNew() is true, not on every call.
				if(mForceLoad||mLoader.HaveNew()){
					mVDD=mLoader.LoadAF(mUrl, false);
				}
			}
			if(mVDD!=null&& mVDD.loaded==true){
				
				if(dir < 0) dir = 0;
				if(dir >= mDirCount) dir = mDirCount - 1;
				
				if(frame < 0) frame = 0;
				if(frame >= mFrameCount) frame = mFrameCount - 1;
				
				int fid = dir*10 + mFrameData[frame];
			}
			return false;
		}
		
		public bool isLoaded()
		{
			if(mVDD!=null && mVDD.loaded==true){
				return true;
			}
			
			return false;
		}
		
		public int GetHeight()
		{
			if(mVDD==null){
				if(mForceLoad||mLoader.HaveNew()){
					mVDD=mLoader.LoadAF(mUrl, false);
				}
			}
			if(mVDD!=null && mVDD.loaded==true){
				
				// E.g. getPy(0) of -40 gives 56; -1 is returned while nothing is loaded.
				return 16- mVDD.getPy(0);
				
			}
			return -1;
			
		}
		
		public tk2dSpriteCollectionData  GetGameObject()
		{
			if(mLoader==null)return null;
			if(mVDD==null){
				
				// The first call only starts the load and returns null; a later call returns the
				// collection once it is loaded.
				mVDD=mLoader.LoadAF(mUrl, false);
			
				
			}
			else
			{
				if(mVDD.loaded==true)
				return(mVDD.getAF());
			}
			return null;
		}
		
		public tk2dSpriteCollectionData  GetGameObjectLocal()
		{
			if(mLoader==null)return null;
			if(mVDD==null){
				
				mVDD=mLoader.LoadVDDLocal(mUrl, false);
			
				
			}
			else
			{
				if(mVDD.loaded==true)
				return(mVDD.getAF());
			}
			return null;
		}
		
		
		public int GetIndex(int dir,int frame)
		{
			if(dir>=mDirCount)
				dir=mDirCount-1;
			if(dir<0)
				dir=0;
			// Directions above 4 are mirrored after clamping: 5→3, 6→2, 7→1.
			if(dir>4)dir=8-dir;
			
			if(frame>=mFrameCount)
				frame=mFrameCount-1;
			if(frame<0)
				frame=0;
			if(mFrameData!=null){
				// E.g. dir 2 at a frame whose key frame is 3 gives 23.
				int ndir=dir*10+mFrameData[frame];
				return ndir;
			}
			return -1;
		}

		
	}
}
