using System.Collections.Generic;

namespace InterMsg
{
	// The frame coding of InterClient's connection, shared by the client (SendMsg, processRecv) and the
	// server stand-in. A frame is a 4-byte header (len = body + 4 and ~len, XOR'd and rotated) and a body
	// whose 4-byte words are XOR'd and written in reverse order, the last len % 4 bytes XOR'd one by one.
	// Requests (client -> server) and replies (server -> client) key the words differently.
	public static class InterFrame
	{
		public const int HEAD_Length = 4;

		// ---- header, the same both ways ----

		public static byte[] EncodeHead(int len)
		{
			ByteArray tmp_ba = new ByteArray();
			tmp_ba.endian = Endian.LITTLE_ENDIAN;
			tmp_ba.length = 0;
			tmp_ba.writeShort(len);
			tmp_ba.writeShort((int)(~len));
			tmp_ba.position = 0;
			int head = tmp_ba.readInt();

			head = (int)(head ^ 0xc6213aff);
			tmp_ba.length = 0;
			tmp_ba.writeInt(head);
			tmp_ba.position = 0;

			int swap1 = tmp_ba.readByte();
			int swap2 = tmp_ba.readByte();
			int swap3 = tmp_ba.readByte();
			int swap4 = tmp_ba.readByte();

			tmp_ba.length = 0;
			tmp_ba.writeByte(swap4);
			tmp_ba.writeByte(swap1);
			tmp_ba.writeByte(swap2);
			tmp_ba.writeByte(swap3);
			return tmp_ba.bytes;
		}

		// frame length (header included) from a header, 0 when the header does not check
		public static int DecodeHead(byte[] headBuffer)
		{
			ByteArray ba = new ByteArray();
			ba.endian = Endian.LITTLE_ENDIAN;
			int len = 0;
			int _len = 0;
			int tmp = (int)headBuffer[0];
			int tmp2 = (int)headBuffer[1];
			int tmp3 = (int)headBuffer[2];
			int tmp4 = (int)headBuffer[3];

			ba.length = 0;
			ba.writeByte(tmp2);
			ba.writeByte(tmp3);
			ba.writeByte(tmp4);
			ba.writeByte(tmp);
			ba.position = 0;
			int head1 = ba.readInt();
			head1 = (int)(head1 ^ 0xc6213aff);
			ba.length = 0;
			ba.writeInt(head1);
			ba.position = 0;
			len = ba.readShort();
			_len = ba.readShort();

			if (~len == _len && len != 0)
				return len;
			return 0;
		}

		// ---- requests: client -> server ----

		// the whole frame for a message built with BuildBA (SendMsg)
		public static byte[] EncodeRequest(ByteArray ba)
		{
			ByteArray tmp_ba = new ByteArray();
			tmp_ba.endian = Endian.LITTLE_ENDIAN;
			Code(ba, tmp_ba);
			List<byte> bytes_to_send = new List<byte>(EncodeHead(ba.length + HEAD_Length));
			bytes_to_send.AddRange(tmp_ba.bytes);
			return bytes_to_send.ToArray();
		}

		// the body coding SendMsg and processRecv wrote alike: the words of ba XOR'd and in reverse order, then
		// the last bytes, into mMsg (a request's body is coded by it, a reply's body decoded)
		private static void Code(ByteArray ba, ByteArray mMsg)
		{
			for (int i = ba.length / 4 - 1; i >= 0; i--)
			{
				ba.position = i * 4;
				int tmp = ba.readInt();
				if (i % 4 == 0)
				{
					mMsg.writeInt(tmp ^ 0x39bbecc8);
				}
				else if (1 == i % 4)
				{
					mMsg.writeInt((int)(tmp ^ 0xe8ac777d));
				}
				else if (2 == i % 4)
				{
					mMsg.writeInt((int)(tmp ^ 0xa82306ad));
				}
				else
				{
					mMsg.writeInt(tmp ^ 0x6ed0d299);
				}
			}
			for (int i = ba.length % 4; i > 0; i--)
			{
				ba.position = ba.length - i;
				int tmp = ba.readByte();
				if (i % 3 == 0)
				{
					mMsg.writeByte(tmp ^ 0xa8);
				}
				else if (1 == i % 3)
				{
					mMsg.writeByte(tmp ^ 0x3e);
				}
				else
				{
					mMsg.writeByte(tmp ^ 0x73);
				}
			}
		}

		// Code's inverse: word i of the result is word n-1-i of wire XOR'd with the key of i, then the bytes
		private static void Uncode(ByteArray wire, ByteArray msg)
		{
			int n = wire.length / 4;
			for (int i = 0; i < n; i++)
			{
				wire.position = (n - 1 - i) * 4;
				msg.writeInt((int)(wire.readInt() ^ WordKey(i)));
			}
			for (int i = wire.length % 4; i > 0; i--)
			{
				wire.position = wire.length - i;
				msg.writeByte(wire.readByte() ^ ByteKey(i));
			}
		}

		// server side: the body of a request frame back into the message as BuildBA wrote it
		// (read it with readShort/readInt/readUnsignedInt and ReadRequestString)
		public static ByteArray DecodeRequestBody(byte[] body)
		{
			ByteArray wire = new ByteArray();
			wire.endian = Endian.LITTLE_ENDIAN;
			wire.bytes = body;
			ByteArray msg = new ByteArray();
			msg.endian = Endian.LITTLE_ENDIAN;
			Uncode(wire, msg);
			msg.position = 0;
			return msg;
		}

		// server side: a string written by InterClient.writeString
		public static string ReadRequestString(ByteArray ba)
		{
			ByteArray tmp_ba = new ByteArray();
			tmp_ba.endian = Endian.LITTLE_ENDIAN;
			int len = 0;
			for (int ch = ba.readByte(); ch != 0; ch = ba.readByte())
			{
				tmp_ba.writeByte(ch);
				len++;
			}
			tmp_ba.position = 0;
			return len > 0 ? tmp_ba.readMultiByte(len, "utf-8") : "";
		}

		// ---- replies: server -> client ----

		// server side: the whole frame for a message built like BuildBA does (little endian ByteArray,
		// strings with WriteReplyString)
		public static byte[] EncodeReply(ByteArray msg)
		{
			ByteArray wire = new ByteArray();
			Uncode(msg, wire);
			List<byte> frame = new List<byte>(EncodeHead(msg.length + HEAD_Length));
			frame.AddRange(wire.bytes);
			return frame.ToArray();
		}

		// server side: a string as InterClient.readString reads it
		public static void WriteReplyString(ByteArray ba, string str)
		{
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(str))
				ba.writeByte(b);
			ba.writeByte(0);
		}

		// the body of a reply frame into mMsg (processRecv)
		public static void DecodeReplyBody(byte[] packetBytes, ByteArray mMsg)
		{
			mMsg.position = 0;
			mMsg.length = 0;
			mMsg.endian = Endian.LITTLE_ENDIAN;
			Code((ByteArray)packetBytes, mMsg);
			mMsg.position = 0;
		}

		// the keys of Code, for Uncode
		private static uint WordKey(int i)
		{
			switch (i % 4)
			{
				case 0: return 0x39bbecc8;
				case 1: return 0xe8ac777d;
				case 2: return 0xa82306ad;
				default: return 0x6ed0d299;
			}
		}

		private static int ByteKey(int i)
		{
			return i % 3 == 0 ? 0xa8 : (i % 3 == 1 ? 0x3e : 0x73);
		}
	}
}
