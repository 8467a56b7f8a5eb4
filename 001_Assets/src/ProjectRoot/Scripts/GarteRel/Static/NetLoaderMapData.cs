/*
 * Loads a local .vdm map file and parses it into a DisplayMapData grid of per-cell layer indices,
 * block flags and cover flags. Load only queues the read. processComplate runs when the bytes
 * arrive, decompresses the cell block and passes the result to GarteRelEvent with message type
 * 4097. DestroyTheEnd drops the grids of the last parsed map.
 */
using UnityEngine;
using GarteRel;
using InterMsg;

namespace GarteRel
{
	public class NetLoaderMapData
	{
		private DisplayMapData mapdata;
		
		public NetLoaderMapData()
		{
		}
		
		
		public void Load(string file)
		{
			string url = file+".vdm";
			StaticData.getLocalData(url,processComplate,null);
		}
		
		private void processComplate(byte[] bytes,Object asset,object param)
		{
			try
			{
				
				mapdata = new DisplayMapData();
				ByteArray data = (ByteArray)bytes;
				
				// The header is big-endian: logic width and height as unsigned shorts at 20, the
				// compressed length as an int at 32, real width and height at 36 and 40, and the
				// compressed cells starting at 56.
				data.endian = Endian.BIG_ENDIAN; 
				data.position = 20;
				mapdata.mLogicWidth = (int)data.readUnsignedShort();
				mapdata.mLogicHeight = (int)data.readUnsignedShort();
				data.position += 8;
				int len = data.readInt();
				ByteArray mdata = new ByteArray();
				mapdata.mRealWidth = data.readInt();
				mapdata.mRealHeight = data.readInt();
				
				data.position += 12;
				data.readBytes(out mdata,len);
				mdata.uncompress();
				mdata.endian = Endian.BIG_ENDIAN; 
				
				mapdata.mBkAreaData = new int[mapdata.mLogicWidth,mapdata.mLogicHeight];
				mapdata.mBkImgData = new int[mapdata.mLogicWidth,mapdata.mLogicHeight];
				mapdata.mFrAreaData = new int[mapdata.mLogicWidth,mapdata.mLogicHeight];
				mapdata.mFrImgData = new int[mapdata.mLogicWidth,mapdata.mLogicHeight];
				
				mapdata.mDefaultBlock = 0;
				mapdata.mBlockData = new bool[mapdata.mLogicWidth,mapdata.mLogicHeight];
				mapdata.mCoverData = new int[mapdata.mLogicWidth,mapdata.mLogicHeight];
				
				int i,j;
				int bkarea,bkimg,frarea,frimg;
				bool ishurt,isslow;
				int sonmap,shurtval,bkimg2,frimg2,cover,jump,chconn;
				i = 0;j = 0;
				ishurt = false;
				isslow = false;
				// Cells are stored column by column, with x in the outer loop, 16 bytes per cell
				// (five shorts then six bytes). Every field is read so that the next cell starts
				// at the right offset.
				for(i  = 0;i<mapdata.mLogicWidth;i++)
				{
					for(j = 0; j< mapdata.mLogicHeight;j++)
					{
						bkarea = mdata.readShort();
						bkimg = mdata.readShort();
						sonmap = mdata.readShort();
						frarea = mdata.readShort();
						frimg = mdata.readShort();
						
						// The top bit of the raw background index goes into mBlockData, and the
						// low 15 bits minus one give the index: raw 0x8003 gives true and 2, and
						// raw 0 gives false and -1.
						ishurt = System.Convert.ToBoolean(bkimg & 0x8000);
						bkimg = (bkimg & 0x7fff)-1;
						
						isslow = System.Convert.ToBoolean(frimg & 0x8000);
						frimg = (frimg & 0x7fff)-1;
						
						shurtval = mdata.readByte();
						bkimg2 = mdata.readByte();
						frimg2 = mdata.readByte();
						jump = mdata.readByte();
						chconn = mdata.readByte();
						cover = mdata.readByte();
						
						mapdata.mBkAreaData[i,j] = bkarea;
						mapdata.mBkImgData[i,j] = bkimg;
						mapdata.mFrAreaData[i,j] = frarea;
						mapdata.mFrImgData[i,j] = frimg;
						
						mapdata.mBlockData[i,j] = ishurt;
						// Only a cover byte of exactly 64 marks the cell as covered.
						mapdata.mCoverData[i,j] = (cover == 64)?1:0;
					}
				}	
				
				GarteRelEvent.call_MapdataLoadOK(new Msgparam{msgType = 4097, param = mapdata});

				mdata = null;
				data = null;
				
			}catch{
			}
		
		}
		
		private void processIOError()
		{
		}
		
		public void DestroyTheEnd()
		{
			if(mapdata != null)
			{
				mapdata.mBkAreaData = null;
				mapdata.mBkImgData = null;
				mapdata.mFrAreaData = null;
				mapdata.mFrImgData = null;
				mapdata.mBlockData = null;
				mapdata.mCoverData = null;
				mapdata = null;
			}
		}
	}



}
