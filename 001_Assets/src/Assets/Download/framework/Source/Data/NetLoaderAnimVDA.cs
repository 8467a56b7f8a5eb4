/*
 * Loads .vda animation tables from the local asset path and keeps each one in mVDAMap under the
 * last path segment of its file name. Each table maps "actionId_direction" to a dictionary holding
 * the direction count, key-frame count, total frame count and a frame-to-key-frame array.
 * getAnimVDA looks up a url of the form table/id/direction in those tables. UpdateFrame and
 * HaveNew form a separate throttle: a counter advances once per 40 ms of tick time, and HaveNew is
 * true only while it equals 1.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
namespace GarteRel
{
	public class NetLoaderAnimVDA
	{
		private string url = StaticData.MAINURL;
		//加载目录
		private const string mypath="/cache/";
		//载入数
		public int mLoading=0;
		//载入完成
		public int mLoaded=0;
		
		//加载频率
		private int mLoadFrame=0;
		//帧计数器
		private int mUpdateTick=0;
		
		public Dictionary<string,object>mVDAMap=new Dictionary<string,object> ();
		
		public NetLoaderAnimVDA ()
		{
		}
		//初始化 res指向文件载入的目录
		//save_path 就是指向本地存储文件的路径
		public void TheInit(string res_path,string save_path)
		{
		}
		
		public void DestroyTheEnd()
		{
			mVDAMap=null;
		}
		
		public bool HaveNew()
		{
			if(mLoadFrame==1)return true;
			return false;
		}
		
		public bool IsLoadedAll()
		{
			if(mLoaded>=mLoading)return true;
			return false;
		}
		
		public void UpdateFrame(int tick)
		{
			
			// The first call only records the tick, so no frames are counted for it.
			if(mUpdateTick==0)mUpdateTick=tick;
			//Timer
			while(mUpdateTick<tick)
			{
			//刷新率40 主线程 40 ms 为计算标准 
				mUpdateTick+=40;
				// E.g. mUpdateTick 1000 and tick 1090 give three steps (1040, 1080, 1120), adding
				// 3; the overshoot past tick carries over into the next call.
				mLoadFrame++;
			}
			//12 进度
			if(mLoadFrame>12)mLoadFrame=0;
		}
		
		public void LoadVDA(string file,StaticData.loaderOK loadok ){
			string vdaUrl = StaticData.ASSET_PATH +"vda/"+ file+".vda";
			VDA_Cbdata cb=new VDA_Cbdata();
			cb.file=file;
			cb.loadok=loadok;
			StaticData.getLocalData(vdaUrl, new AssetInfo.loadAssetAndSave(this.processComplete),cb);
		}
		
		private void processComplete(byte[] data, UnityEngine.Object asset,object cbparam)
		{
			VDA_Cbdata cb=cbparam as VDA_Cbdata;
			string file=cb.file;
			// The bytes are decoded as UTF-8 text and the table is stored before the caller's
			// callback runs.
			loadvda(file,UTF8Encoding.UTF8.GetString(data,0,data.Length));
			if(cb.loadok!=null)cb.loadok();
		}
		
		
		//读取vda的数据
		public Dictionary<string,object>  getAnimVDA(string url)
		{
			if(url.Length>0){
				// Part 0 selects the table; parts 1 and 2 form the id_direction key.
				string[]prot=url.Split(new char[]{'/'});
			
				Dictionary<string,Dictionary<string,object>> m=null;
				if(mVDAMap.ContainsKey(prot[0])){
					m=(Dictionary<string,Dictionary<string,object>>)(mVDAMap[prot[0]]);
				}
				if(m!=null){
					try{
						if(m.ContainsKey(prot[1]+"_"+ prot[2])){
							return (Dictionary<string,object>)(m[prot[1]+"_"+ prot[2]]);
						}else{
							// With no exact entry, the id is rounded down to a multiple of 1000
							// and tried again, e.g. 2345/3 falls back to 2000_3; a non-numeric id
							// or too few parts ends in the empty catch and returns null.
							int vda_id = Convert.ToInt32(prot[1])/1000;
								vda_id *= 1000;
							if(m.ContainsKey(vda_id.ToString()+"_"+ prot[2])){
								return (Dictionary<string,object>)(m[vda_id.ToString()+"_"+ prot[2]]);
							}
						}
					}catch{
						
					}
				}
			}
			return null;
		}
		
		//加载VDA的数据
		private void loadvda(string vda,string str){

			
			//每个动作一个。。。
			Dictionary<string,Dictionary<string,object>> m=new Dictionary<string,Dictionary<string,object>>();
			
			string[] ss=new string[0];
			if(!String.IsNullOrEmpty(str))
				ss= str.Replace("\r\n","|").Split('|');
			
			string s;
			string[]urlArr=vda.Split(new char[]{'/'});
			string gid=urlArr[urlArr.Length-1];
			
			int i,j;
			int id,dir,dirCount,keyFrame;
			for(i=0;i<ss.Length;i++)
			{
				s=ss[i];
				if(s.IndexOf("#")==0)continue;
				
				string[] param=s.Split(',');
				// A record is id,dir,dirCount,keyFrame followed by one duration per key frame;
				// shorter records are skipped.
				if(param.Length>=4){
					id=Convert.ToInt32(param[0]);//这里是资源文件的动作帧ID
					dir=Convert.ToInt32(param[1]);//资源动作的方向
					dirCount=Convert.ToInt32(param[2]);//方向数
					keyFrame=Convert.ToInt32(param[3]);//动作关键帧数
					string uid=id.ToString()+"_"+dir.ToString();//资源文件动作id+方向的合并
					Dictionary<string,object>mm=null;
					if(!m.ContainsKey(uid))
					{
						mm=new Dictionary<string,object>();
						m[uid]=mm;
					}
					else{
						mm=m[uid];
					}
					
					// A repeated id_direction overwrites the values in the same dictionary.
					mm["direction"]=dirCount;
					mm["keyframe"]=keyFrame;
					
					int [] fd=new int[128];
					int frametotal=0;//该表动作记录个数
					int k=4;
					int add;
					for(j=0;j<keyFrame;j++)
					{
						add=Convert.ToInt32(param[k]);//关键帧时间表
						add=frametotal+add;
						// E.g. keyFrame 3 with durations 2,1,3 fills fd[0..5] with 0,0,1,2,2,2 and
						// frametotal ends at 6.
						for(;frametotal<add;frametotal++)
						{
							fd[frametotal]=j;
						}
						k++;
					}
					mm["frametotal"]=frametotal;//动作记录表的个数
					mm["framedata"]=fd;//按照fd[frametotal]:j的方式记录帧数
				}
			}
			// Replaces any table already stored under the same name.
			mVDAMap[gid]=m;
			
		}
		
		
	}
	class VDA_Cbdata
	{
		
		public string file=String.Empty;
		public StaticData.loaderOK loadok;
	}
}
