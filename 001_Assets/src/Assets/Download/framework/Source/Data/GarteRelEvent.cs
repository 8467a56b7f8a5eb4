/*
 * Defines integer event codes, each built as a group number times 4096 plus an offset, and four
 * static Action<object> hooks. Each call_ method invokes its hook with the given object only when
 * a handler is attached, so raising an event with no subscriber does nothing.
 */
using System;
namespace GarteRel
{
	public class GarteRelEvent
	{
		public const int NULL 				= 0;
		public const int VDMLOADOK 		= 1 * 4096+1;
		public const int MAPVDDLOADOK 		= 1 * 4096+2;
		public const int CLOTHVDDLOADOK 	= 2 * 4096+1;
		public const int WEAPONVDDLOADOK 	= 2 * 4096+2;
		public const int VDALOADOK  		= 2 * 4096+3;
		public const int ENTERGAME 		= 3 * 4096 + 1;
		public const int DATALOADOK		= 4*4096+1;
		
		public static Action<object> MAPDATALOADOK;
		public static Action<object> HUMANDATALOADOK;
		public static Action<object> ENTERGAMEOK;
		public static Action<object> NETDATALOADOK;
		
		public static void call_MapdataLoadOK(object obj)
		{
			if(MAPDATALOADOK!=null)
				MAPDATALOADOK(obj);
		}
		
		public static void call_HumandataLoadOK(object obj)
		{
			if(HUMANDATALOADOK!=null)
				HUMANDATALOADOK(obj);
		}
		
		public static void call_EnterGame(object obj)
		{
			if(ENTERGAMEOK!=null)
				ENTERGAMEOK(obj);
		}
		
		public static void call_NetDataLoadOK(object obj)
		{
			if(NETDATALOADOK!=null)
				NETDATALOADOK(obj);
		}
	}
}
