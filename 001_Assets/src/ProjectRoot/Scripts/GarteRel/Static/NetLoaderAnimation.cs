/*
 * Keeps one DisplayAnim per url and checks a shared pre-loader's cache before creating a new one.
 * TheInit must run first to supply the VDD loader and the master whose action loader each new
 * animation receives. Removing an animation drops it from whichever cache holds it and unloads the
 * same key from the VDD loader.
 */
using UnityEngine;
using System.Collections.Generic;
using GarteRel;
using InterMsg;

namespace GarteRel
{
	public class NetLoaderAnimation
	{
		private Dictionary<string, DisplayAnim> mLoaderMap = new Dictionary<string, DisplayAnim>();
		public NetLoaderVDD mLoader;
		public NetLoaderAnimation mPreLoader;
		public NetLoaderMaster mPreL;
		
		public NetLoaderAnimation()
		{
		}
		
		public void TheInit(NetLoaderVDD loader, NetLoaderAnimation preload, NetLoaderMaster prel)
		{
			mLoader = loader;
			mPreLoader = preload;
			mPreL = prel;
		}
		
		/// <summary>
		/// 销毁
		/// </summary>
		public void DestroyTheEnd()
		{
			mLoaderMap.Clear();
			mLoaderMap = null;
			mLoader = null;
			mPreL = null;
			mPreLoader = null;
		}
		
		
		public DisplayAnim LoadAnim(string url,bool islocal)
		{
			// An entry held only by the pre-loader is returned without being copied here, so it
			// stays in the pre-loader's map.
			if (!mLoaderMap.ContainsKey(url))
			{
				if(mPreLoader != null)
				{
					if(mPreLoader.mLoaderMap.ContainsKey(url))
					{
						return mPreLoader.mLoaderMap[url];
					}
				}
				
				DisplayAnim tmpVDD = new DisplayAnim();
				// mPreL.mAnimVDALoader is read here rather than in TheInit, so the master may
				// create it after calling TheInit.
				tmpVDD.TheInit(mLoader, url,mPreL.mAnimVDALoader,islocal);
				mLoaderMap.Add(url, tmpVDD);
			}
			return mLoaderMap[url];
		}
		
		public void DestroyedAnim(string key)
		{

			DisplayAnim tmpVDD = null;
			
			// After DestroyTheEnd mLoader is null, so removal does nothing.
			if(mLoader == null)
			{
				return;
			}
			
			if(mLoaderMap.ContainsKey(key))
			{
				tmpVDD = mLoaderMap[key];
				if(tmpVDD != null)
				{
					if(tmpVDD.mVDD != null)
					{
						mLoader.UnloadVDD(key);
					}
				}
				mLoaderMap.Remove(key);
				
			}else if(mPreLoader != null && mPreLoader.mLoaderMap.ContainsKey(key))
			{	
				tmpVDD = mPreLoader.mLoaderMap[key];
				
				if(tmpVDD != null)
				{
					if(tmpVDD.mVDD != null)
					{
						mLoader.UnloadVDD(key);
					}
				}
				mPreLoader.mLoaderMap.Remove(key);
			}
		}
	}
}
