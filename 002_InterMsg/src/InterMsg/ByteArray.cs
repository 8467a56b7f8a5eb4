/*
 * Growable byte buffer that appends encoded values to its end, reads them back from a movable
 * cursor, and inflates or deflates its contents with zlib. Writes go through WriteData, which may
 * reorder the value with EndianData before AddRange grows the array. Reads go through ReadData or
 * UReadData, which check bounds against position, reorder with Reversal when needed, and advance
 * position. Writes always append and never move position, so a buffer built by writes is read from
 * position 0 onward. Changing endian rewrites the whole stored buffer, including data already
 * written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using ComponentAce.Compression.Libs.zlib;

namespace InterMsg
{
#pragma warning disable 169, 414

	[DefaultMember("Item")]
	public class ByteArray
	{
		/// <summary>
		/// Backing store; every write replaces it with a larger copy, so a reference to the old
		/// array taken elsewhere stops seeing new writes.
		/// </summary>
		public byte[] bytes;

		/// <summary>
		/// Read cursor, used by the read methods and reset by uncompress; writes ignore it.
		/// </summary>
		public int position;

		private Endian _endian;

		public ByteArray()
		{
			this.bytes = new byte[0];
		}

		/// <summary>
		/// Wraps the given array without copying it, so changes made through either side are seen
		/// by both; position starts at 0.
		/// </summary>
		public static implicit operator ByteArray(byte[] bytes)
		{
			ByteArray byteArray = new ByteArray();
			byteArray.bytes = bytes;
			return byteArray;
		}

		/// <summary>
		/// Reads 2 bytes, because ReadData's offset is the index of the last byte relative to
		/// position, not a count.
		/// </summary>
		public int readShort()
		{
			return this.ReadData(1, ValueType.SHORT);
		}

		public int readInt()
		{
			return this.ReadData(3, ValueType.INT);
		}

		public int readByte()
		{
			return this.ReadData(0, ValueType.BYTE);
		}

		public void readBytes(out ByteArray _bytes, int length)
		{
			this.readBytes(out _bytes, 0, length);
		}

		/// <summary>
		/// A length of zero or less means everything from position+offset to the end, and a longer
		/// request is clamped to what remains. The cursor ends past the skipped offset and the
		/// copied bytes, e.g. position 2, offset 1, length 3 copies indexes 3 to 5 and leaves
		/// position at 6.
		/// </summary>
		public void readBytes(out ByteArray _bytes, int offset, int length)
		{
			length = ((length <= 0) ? (this.length - this.position - offset) : length);
			length = ((length + this.position + offset <= this.length) ? length : (this.length - offset - this.position));
			byte[] array = new byte[length];
			while (length > 0)
			{
				byte b = this.bytes[this.position + offset];
				array[array.Length - length] = b;
				offset++;
				length--;
			}
			this.position += offset;
			_bytes = array;
		}

		/// <summary>
		/// Outside BIG_ENDIAN the whole buffer is reordered into a copy by EndianData, and the text
		/// is decoded from that copy at the same position.
		/// </summary>
		public string readMultiByte(int length, string charSet)
		{
			byte[] array = this.bytes;
			length = ((length + this.position <= this.length) ? length : (this.length - this.position));
			if (this._endian != Endian.BIG_ENDIAN)
			{
				array = this.EndianData(this.length, this.bytes);
			}
			string @string = Encoding.GetEncoding(charSet).GetString(array, this.position, length);
			this.position += length;
			return @string;
		}

		public uint readUnsignedShort()
		{
			return this.UReadData(1, ValueType.SHORT);
		}

		public uint readUnsignedInt()
		{
			return this.UReadData(3, ValueType.INT);
		}

		public void writeByte(int num)
		{
			byte[] array = new byte[1];
			array[0] = (byte)num;
			this.WriteData(array, 1);
		}

		/// <summary>
		/// BitConverter gives the host's byte order; WriteData then reverses it unless endian is
		/// BIG_ENDIAN.
		/// </summary>
		public void writeShort(int num)
		{
			this.WriteData(BitConverter.GetBytes((short)num), 2);
		}

		public void writeInt(int num)
		{
			this.WriteData(BitConverter.GetBytes(num), 4);
		}

		public void writeUnsignedInt(uint num)
		{
			this.WriteData(BitConverter.GetBytes(num), 4);
		}

		public void writeMultiByte(string writeMultiByte, string charSet)
		{
			byte[] bytes = Encoding.GetEncoding(charSet).GetBytes(writeMultiByte);
			this.WriteData(bytes, bytes.Length);
		}

		public void uncompress()
		{
			this.CompressAndUncompress(false);
		}

		public Endian endian
		{
			// The buffer is reordered only on an actual change; because EndianData undoes itself,
			// switching back restores the original bytes.
			set
			{
				if (this._endian != value)
				{
					this.bytes = this.EndianData(this.length, this.bytes);
				}
				this._endian = value;
			}
		}

		public int length
		{
			get
			{
				return this.bytes.Length;
			}
			// Only shrinking takes effect; a value at or above the current size is ignored.
			set
			{
				if (this.bytes.Length > value)
				{
					this.NewBytes(value);
				}
			}
		}

		private void NewBytes(int length)
		{
			byte[] array = new byte[length];
			if (length > 0)
			{
				Array.Copy(this.bytes, array, Math.Min(this.bytes.Length, length));
			}
			this.bytes = array;
		}

		/// <summary>
		/// Each call reallocates and copies the whole buffer, so the cost of a write grows with the
		/// size already stored.
		/// </summary>
		private void AddRange(byte[] byteValue)
		{
			int length = this.length;
			this.NewBytes(length + byteValue.Length);
			for (int i = 0; i < byteValue.Length; i++)
			{
				this.bytes[i + length] = byteValue[i];
			}
		}

		private void WriteData(byte[] byteValue, int length)
		{
			if (this._endian != Endian.BIG_ENDIAN)
			{
				byteValue = this.EndianData(length, byteValue);
			}
			this.AddRange(byteValue);
		}

		private int ReadData(int offset, ValueType type)
		{
			byte[] array = this.bytes;
			int result = 0;
			// Needs offset+1 bytes from position; if they are not there, 0 is returned and
			// position stays, so a stored zero and a short read look the same.
			if (this.position + offset < array.Length)
			{
				int num = 0;
				// Reversal copies the value's bytes in reverse, so conversion then starts at index
				// 0; in BIG_ENDIAN the raw buffer is read at position in host order. On a
				// little-endian host the bytes 01 02 read as a short become 02 01, giving 0x0102 =
				// 258.
				if (this._endian != Endian.BIG_ENDIAN)
				{
					array = this.Reversal(this.position, offset, this.bytes).ToArray();
				}
				else
				{
					num = this.position;
				}
				switch (type)
				{
				case ValueType.BYTE:
					result = Convert.ToByte(array[num]);
					break;
				case ValueType.SHORT:
					result = (int)BitConverter.ToInt16(array, num);
					break;
				case ValueType.INT:
					result = BitConverter.ToInt32(array, num);
					break;
				default:
					return result;
				}
				this.position += offset + 1;
			}
			return result;
		}

		private uint UReadData(int offset, ValueType type)
		{
			byte[] array = this.bytes;
			uint result = 0u;
			if (this.position + offset < array.Length)
			{
				int num = 0;
				if (this._endian != Endian.BIG_ENDIAN)
				{
					array = this.Reversal(this.position, offset, this.bytes).ToArray();
				}
				else
				{
					num = this.position;
				}
				switch (type)
				{
				case ValueType.SHORT:
					result = (uint)BitConverter.ToUInt16(array, num);
					break;
				case ValueType.INT:
					result = BitConverter.ToUInt32(array, num);
					break;
				case ValueType.BYTE:
					result = (uint)Convert.ToByte(array[num]);
					break;
				default:
					return result;
				}
				this.position += offset + 1;
			}
			return result;
		}

		/// <summary>
		/// Reverses each full 4-byte group, then the leftover tail as one unit, e.g. 1 2 3 4 5 6
		/// becomes 4 3 2 1 6 5; only the first length bytes are used.
		/// </summary>
		private byte[] EndianData(int length, byte[] bytes)
		{
			List<byte> list = new List<byte>();
			int num = length / 4;
			int num2 = length % 4;
			for (int i = 0; i < num; i++)
			{
				list.Add(bytes[i * 4 + 3]);
				list.Add(bytes[i * 4 + 2]);
				list.Add(bytes[i * 4 + 1]);
				list.Add(bytes[i * 4]);
			}
			for (int j = 0; j < num2; j++)
			{
				list.Add(bytes[num * 4 + num2 - j - 1]);
			}
			return list.ToArray();
		}

		/// <summary>
		/// Returns bytes from position+length down to position inclusive, so length is the last
		/// index and length+1 bytes come back.
		/// </summary>
		public List<byte> Reversal(int position, int length, byte[] bytes)
		{
			List<byte> list = new List<byte>();
			for (int i = position + length; i >= position; i--)
			{
				byte item = bytes[i];
				list.Add(item);
			}
			return list;
		}

		/// <summary>
		/// Any exception is logged and swallowed, which leaves bytes unchanged, but position is
		/// still reset below.
		/// </summary>
		private void CompressAndUncompress(bool compress)
		{
			try
			{
				using (MemoryStream memoryStream = new MemoryStream(this.bytes))
				{
					MemoryStream memoryStream2 = new MemoryStream();
					ZOutputStream zoutputStream;
					if (compress)
					{
						// -1 selects zlib's default compression level; the one-argument
						// constructor makes the stream inflate instead.
						zoutputStream = new ZOutputStream(memoryStream2, -1);
					}
					else
					{
						zoutputStream = new ZOutputStream(memoryStream2);
					}
					ByteArray.CopyStream(memoryStream, zoutputStream);
					// The zlib stream must be closed first so its final output reaches
					// memoryStream2; MemoryStream.ToArray still works after Close.
					zoutputStream.Close();
					memoryStream2.Close();
					this.bytes = memoryStream2.ToArray();
				}
			}
			catch (Exception)
			{
				InterClientEvent.debug("Error---> ZOutput");
			}
			if (compress)
			{
				this.position = this.length - 1;
			}
			else
			{
				this.position = 0;
			}
		}

		/// <summary>
		/// Performs the same conversion as CompressAndUncompress on a given array and returns the
		/// new array, but lets exceptions reach the caller.
		/// </summary>
		public static byte[] ZOutput(byte[] _bytes, bool compress)
		{
			using (MemoryStream memoryStream = new MemoryStream(_bytes))
			{
				MemoryStream memoryStream2 = new MemoryStream();
				ZOutputStream zoutputStream;
				if (compress)
				{
					zoutputStream = new ZOutputStream(memoryStream2, -1);
				}
				else
				{
					zoutputStream = new ZOutputStream(memoryStream2);
				}
				ByteArray.CopyStream(memoryStream, zoutputStream);
				zoutputStream.Close();
				memoryStream2.Close();
				_bytes = memoryStream2.ToArray();
			}
			return _bytes;
		}

		/// <summary>
		/// Copies in 1 KB chunks until Read returns 0, then flushes the output.
		/// </summary>
		private static void CopyStream(Stream input, Stream output)
		{
			byte[] array = new byte[1024];
			int num;
			while ((num = input.Read(array, 0, array.Length)) > 0)
			{
				output.Write(array, 0, num);
			}
			output.Flush();
		}
	}
}
