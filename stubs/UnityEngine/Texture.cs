// Stand-in for UnityEngine.Texture, lets the project's code run here (holds values, draws nothing).
namespace UnityEngine
{
	public class Texture : Object
	{
		protected int mWidth;
		protected int mHeight;

		protected Texture() { }

		public int width { get { return mWidth; } }
		public int height { get { return mHeight; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
	}
}
