// Stand-in for zlib.net's ComponentAce.Compression.Libs.zlib.ZOutputStream, lets the project's
// code run here: it hands the work on to System.IO.Compression.ZLibStream.
// new ZOutputStream(out) inflates what is written to it into out; new ZOutputStream(out, level)
// deflates it (level -1 = default). The result is complete once the stream is closed.
using System;
using System.IO;
using System.IO.Compression;

namespace ComponentAce.Compression.Libs.zlib
{
	public class ZOutputStream : Stream
	{
		private readonly Stream mOut;
		private readonly MemoryStream mInput;
		private readonly ZLibStream mDeflater;
		private bool mClosed;

		/// <summary>
		/// Inflate mode keeps every written byte in memory and inflates only on Close, unlike
		/// zlib.net, which inflates into the output as each Write arrives.
		/// </summary>
		public ZOutputStream(Stream output)
		{
			mOut = output;
			mInput = new MemoryStream();
		}

		public ZOutputStream(Stream output, int level)
		{
			mOut = output;
			// zlib's ten levels are folded onto three .NET levels here.
			CompressionLevel compressionLevel = level == 0 ? CompressionLevel.NoCompression
				: (level > 0 && level < 6 ? CompressionLevel.Fastest
				: (level == 9 ? CompressionLevel.SmallestSize : CompressionLevel.Optimal));
			mDeflater = new ZLibStream(output, compressionLevel, true);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (mDeflater != null) mDeflater.Write(buffer, offset, count);
			else mInput.Write(buffer, offset, count);
		}

		public override void Flush()
		{
			if (mDeflater != null) mDeflater.Flush();
		}

		public override void Close()
		{
			if (!mClosed)
			{
				mClosed = true;
				if (mDeflater != null)
				{
					mDeflater.Dispose();
				}
				else
				{
					mInput.Position = 0;
					using (ZLibStream inflater = new ZLibStream(mInput, CompressionMode.Decompress))
					{
						inflater.CopyTo(mOut);
					}
				}
				mOut.Flush();
			}
			base.Close();
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return !mClosed; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
	}
}
