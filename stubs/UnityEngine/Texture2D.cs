// Stand-in for UnityEngine.Texture2D, lets the project's code run here.
// Holds its size and pixels; LoadImage reads the size from PNG/JPEG data (no decoding: pixels stay blank).
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		Color[] mPixels;

		// a placeholder texture (missing art): blank, 8x8
		Texture2D() : this(8, 8) { }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			mWidth = width;
			mHeight = height;
			this.format = format;
		}

		public TextureFormat format { get; private set; }

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != mWidth * mHeight)
				throw new System.ArgumentException("Array size must be at least width*height");
			mPixels = (Color[])colors.Clone();
		}

		// uploads to the GPU in Unity; nothing to do here
		public void Apply() { }

		// true for PNG or JPEG data, whose size the texture takes; else an 8x8 texture, as Unity does
		public bool LoadImage(byte[] data)
		{
			int w, h;
			bool ok = ImageSize(data, out w, out h);
			if (!ok) { w = 8; h = 8; }
			mWidth = w;
			mHeight = h;
			mPixels = null;
			return ok;
		}

		static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null) return false;
			// PNG: signature, then IHDR with width and height (big-endian)
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return w > 0 && h > 0;
			}
			// JPEG: walk the segments to a start-of-frame marker
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte m = d[i + 1];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return w > 0 && h > 0;
					}
					i += 2 + ((d[i + 2] << 8) | d[i + 3]);
				}
			}
			return false;
		}
	}
}
