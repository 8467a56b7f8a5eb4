/*
 * ByteArray tests: values round-trip in both byte orders, big- and little-endian writes of one
 * short hold the same bytes reversed, and ZOutput shrinks repetitive text that uncompress restores
 * with the position back at zero.
 */
using System;
using System.Linq;
using System.Text;
using InterMsg;
using Xunit;

namespace Game.Tests.InterMsg
{
	public class ByteArrayTests
	{
		[Theory]
		[InlineData(Endian.BIG_ENDIAN)]
		[InlineData(Endian.LITTLE_ENDIAN)]
		public void WritesAndReadsNumbersAndStrings(Endian endian)
		{
			ByteArray ba = new ByteArray();
			ba.endian = endian;
			ba.writeInt(-123456);
			// UTF-8 takes three bytes for each of the two CJK characters and one for each ASCII
			// letter, 3+3+1+1 = 8, the count readMultiByte is given back.
			ba.writeMultiByte("宝石ab", "utf-8");		// 8 bytes
			ba.writeShort(-2);
			ba.writeUnsignedInt(0xF0000001);
			ba.writeByte(200);

			ba.position = 0;
			Assert.Equal(-123456, ba.readInt());
			Assert.Equal("宝石ab", ba.readMultiByte(8, "utf-8"));
			Assert.Equal(-2, ba.readShort());
			Assert.Equal(0xF0000001u, ba.readUnsignedInt());
			Assert.Equal(200, ba.readByte());
		}

		[Fact]
		public void TheTwoEndiansStoreMirroredBytes()
		{
			// Only little has its endian set, so big keeps the default order: 0x0102 is 01 02
			// there and 02 01 in little.
			ByteArray big = new ByteArray();
			ByteArray little = new ByteArray();
			little.endian = Endian.LITTLE_ENDIAN;
			big.writeShort(0x0102);
			little.writeShort(0x0102);

			Assert.Equal(big.bytes.Reverse(), little.bytes);
			little.position = 0;
			Assert.Equal(0x0102u, little.readUnsignedShort());
		}

		[Fact]
		public void CompressedDataUncompressesToTheOriginal()
		{
			byte[] raw = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("地图数据 map data ", 50)));
			ByteArray ba = ByteArray.ZOutput(raw, true);
			Assert.True(ba.length < raw.Length);

			ba.uncompress();
			Assert.Equal(raw, ba.bytes);
			Assert.Equal(0, ba.position);
		}
	}
}
