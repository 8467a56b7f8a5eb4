/*
 * Holds one map's data: the version, logical and real sizes, a boolean block grid with its
 * default, and integer grids for the ground, sky and cover layers.
 */
using UnityEngine;
namespace GarteRel
{
	public  class DisplayMapData
	{
		//地图文件的版本 // 4，没有街景 // 3，没有遮挡层
		public  int  mVersion;										
		
		//逻辑范围
		public  int  mLogicWidth;
		public  int  mLogicHeight;
		public  int  mRealWidth;
		public  int  mRealHeight;
		
		//地块数据
		public  int  mDefaultBlock;
		public  bool[,]  mBlockData;
		
		//地表层：窗格数据//地表层：图片数据//天空层：窗格数据//天空层：图片数据//遮挡层：图片数据//遮挡层：图片数据
		public  int[,]   mBkAreaData;
		public  int[,] mBkImgData;
		public  int[,] mFrAreaData;
		public  int[,] mFrImgData;
		public  int[,] mCoverData;
	}			
}
