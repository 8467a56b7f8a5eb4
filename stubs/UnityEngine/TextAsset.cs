// Stand-in for UnityEngine.TextAsset, lets the project's code run here (a loaded placeholder is empty).
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] mBytes = new byte[0];

		public TextAsset() { }

		public TextAsset(string text)
		{
			mBytes = Encoding.UTF8.GetBytes(text ?? "");
		}

		public byte[] bytes { get { return mBytes; } }
		public string text { get { return Encoding.UTF8.GetString(mBytes); } }
	}
}
