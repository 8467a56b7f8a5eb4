// Stand-in for UnityEngine.Rect, lets the project's code run here.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Rect : IEquatable<Rect>
	{
		float mX, mY, mWidth, mHeight;

		public Rect(float x, float y, float width, float height) { mX = x; mY = y; mWidth = width; mHeight = height; }

		/// <summary>
		/// Read-only here, unlike Unity's Rect, whose x, y, width and height have setters.
		/// </summary>
		public float x { get { return mX; } }
		public float y { get { return mY; } }
		public float width { get { return mWidth; } }
		public float height { get { return mHeight; } }

		public bool Equals(Rect o) { return mX.Equals(o.mX) && mY.Equals(o.mY) && mWidth.Equals(o.mWidth) && mHeight.Equals(o.mHeight); }
		public override bool Equals(object o) { return o is Rect r && Equals(r); }
		public override int GetHashCode() { return HashCode.Combine(mX, mY, mWidth, mHeight); }
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", mX, mY, mWidth, mHeight);
		}
	}
}
