/*
 * Plain task record of public fields; the two strings start empty rather than null.
 */
namespace InterMsg
{
	// 任务
	public class InterTask
	{
		public InterTask()
		{
		}

		public int mTaskID;

		public string mName = "";

		public string mShortDesp = "";

		public int mState;

		public int mParam_1;

		public int mParam_2;

		public int mParam_3;

		public int mParam_4;
	}
}
