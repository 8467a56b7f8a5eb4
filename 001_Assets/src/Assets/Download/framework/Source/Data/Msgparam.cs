namespace GarteRel
{
	public  class Msgparam
	{
		/// <summary>
		/// -1 in either field means not set; the enum's only value is 1.
		/// </summary>
		public int msgType=-1;
		public int msgDirection=-1;
	    public object param;
		public Msgparam()
		{
			
		}
		
		public Msgparam(int msgType)
		{
			this.msgType=msgType;
		}
		
		// msgDirection: how a panel is entered
		public enum MsgDirection
		{
			EnterUiMsg = 1		// from another UI (an NPC's shop window)
		}
	}
}
