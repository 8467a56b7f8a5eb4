namespace GarteRel
{
	public  class Msgparam
	{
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
	}
}
