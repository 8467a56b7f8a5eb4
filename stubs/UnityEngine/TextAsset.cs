// Stand-in for UnityEngine.TextAsset, lets the project's code run here (a loaded placeholder is empty).

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] mBytes = new byte[0];

		public TextAsset() { }

		public byte[] bytes { get { return mBytes; } }
	}
}
