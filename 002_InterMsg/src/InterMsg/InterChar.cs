/*
 * Plain data holder for a character's name, level, job, gender and online value.
 */
namespace InterMsg
{
	public class InterChar
	{
		public InterChar()
		{
		}
		public string mName;
		public int mLevel;
		public int mJob;
		public int mGender;
		public int mOnline;
	}
}
