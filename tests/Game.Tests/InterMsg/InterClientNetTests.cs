/*
 * Runs a real InterClient against a loopback TcpListener. The constructor connects and accepts
 * before each test. Requests are read back with InterFrame's server-side decoding. Reply frames go
 * out through the accepted socket and are parsed by the client into events, fields and the
 * delayed-message list. xUnit builds a new instance for each test, so each test gets its own
 * connection, which Dispose closes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using InterMsg;
using Xunit;

namespace Game.Tests.InterMsg
{
	// InterClient's connection through a loopback socket: TheInit, the frame coding, ParseMsg and the delay timer.
	public class InterClientNetTests : IDisposable
	{
		/// <summary>
		/// Port 0 lets the operating system choose a free port, which the constructor reads back
		/// from LocalEndpoint.
		/// </summary>
		private readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);
		private readonly InterClient mClient = new InterClient();
		private readonly Socket mServer;

		public InterClientNetTests()
		{
			mListener.Start();
			mClient.TheInit("127.0.0.1", ((IPEndPoint)mListener.LocalEndpoint).Port);
			// Blocks until the connection that TheInit opened arrives, so mServer is the client's
			// peer.
			mServer = mListener.AcceptSocket();
			// Bounds each read in ReadRequest, so a request that never comes fails after 3 s
			// instead of hanging the run.
			mServer.ReceiveTimeout = 3000;
		}

		public void Dispose()
		{
			mClient.DestroyTheEnd();
			mServer.Close();
			mListener.Stop();
		}

		private static ByteArray Reply(MessageType id)
		{
			return InterClient.BuildBA((int)id);
		}

		// the next request frame that is not a ping, decoded the server's way
		private ByteArray ReadRequest()
		{
			NetworkStream stream = new NetworkStream(mServer);
			while (true)
			{
				// The decoded length counts the head too, so the body is len minus HEAD_Length
				// bytes; pings the client sends on its own are skipped and read past.
				byte[] head = new byte[InterFrame.HEAD_Length];
				stream.ReadExactly(head);
				int len = InterFrame.DecodeHead(head);
				Assert.True(len >= InterFrame.HEAD_Length);
				byte[] body = new byte[len - InterFrame.HEAD_Length];
				stream.ReadExactly(body);
				ByteArray msg = InterFrame.DecodeRequestBody(body);
				// readShort consumes the message id, so the message comes back positioned at its
				// first field.
				if (msg.readShort() != (int)MessageType.CM_PING)
					return msg;
			}
		}

		private static void Wait(Func<bool> done)
		{
			// Polls every 10 ms for up to 3 s because the client handles replies on its own
			// thread; the last check makes a timeout fail the test.
			DateTime end = DateTime.Now.AddSeconds(3);
			while (!done() && DateTime.Now < end)
				Thread.Sleep(10);
			Assert.True(done());
		}

		[Fact]
		public void RequestFrameIsDecodedAndReplyFramesAreParsed()
		{
			mClient.CreateCharacter("战士abc", 100, 201, 3, "");
			ByteArray req = ReadRequest();
			// Fields come back in CreateCharacter's argument order, and position equal to length
			// shows nothing trails the empty string.
			Assert.Equal("战士abc", InterFrame.ReadRequestString(req));
			Assert.Equal(100, req.readInt());
			Assert.Equal(201, req.readInt());
			Assert.Equal(3, req.readInt());
			Assert.Equal("", InterFrame.ReadRequestString(req));
			Assert.Equal(req.length, req.position);

			// first frame: the ping reply resets the watchdog
			mClient.mPingWatchDog = 5;
			ByteArray ping = Reply(MessageType.SM_PING);
			ping.writeInt(1234);
			mServer.Send(InterFrame.EncodeReply(ping));
			Wait(() => mClient.mPingWatchDog == 0);

			// second frame, two messages joined by 0x303: strengthening info, then a death queued for later
			List<object> info = null;
			Action<Dictionary<object, object>> onInfo = d => info = (List<object>)d["info"];
			InterClientEvent.NOTIFY_ITEM_STRONG_INFO += onInfo;
			try
			{
				ByteArray ba = Reply(MessageType.SM_ITEM_STRONG_INFO);
				InterFrame.WriteReplyString(ba, "100,3;200,5");
				ba.writeShort(0x303);
				ba.writeShort((int)MessageType.SM_DIE);
				ba.writeUnsignedInt(42);
				// A 60000 delay keeps the death from applying now, so it lands in mDelayMsg with
				// its srcid of 42.
				ba.writeInt(60000);
				mServer.Send(InterFrame.EncodeReply(ba));
				Wait(() => info != null && mClient.mDelayMsg.Count == 1);
			}
			finally
			{
				InterClientEvent.NOTIFY_ITEM_STRONG_INFO -= onInfo;
			}
			// The info text is split on ';' and then ',', so entry 1 is the second pair.
			Assert.Equal(new[] { "200", "5" }, (string[])info[1]);
			Assert.Equal(42u, mClient.mDelayMsg[0]["srcid"]);
		}

		[Fact]
		public void InjuryAndDeathApplyWhenTheirTimeComes()
		{
			InterGhost monster = new InterGhost();
			monster.mID = 7;
			monster.mHp = 100;
			// Keyed by the id as a string; the injury and death messages for id 7 find the monster
			// this way.
			mClient.mMap.mGhosts["7"] = monster;
			Dictionary<object, object> injured = null, died = null;
			Action<Dictionary<object, object>> onInjury = d => { if (d["srcid"].ToString() == "7") injured = d; };
			Action<Dictionary<object, object>> onDie = d => { if (d["srcid"].ToString() == "7") died = d; };
			InterClientEvent.INJURY += onInjury;
			InterClientEvent.DIE += onDie;
			try
			{
				// a 30 hp hit due now, a death due in a minute
				ByteArray ba = Reply(MessageType.SM_INJURY);
				ba.writeUnsignedInt(7);
				// After the id: the hp left (70), the change (-30) and a delay of 0.
				ba.writeInt(70);
				ba.writeInt(-30);
				ba.writeInt(0);
				ba.writeShort(0x303);
				ba.writeShort((int)MessageType.SM_DIE);
				ba.writeUnsignedInt(7);
				ba.writeInt(60000);
				mServer.Send(InterFrame.EncodeReply(ba));
				Wait(() => injured != null);
				Assert.Equal(70, monster.mHp);
				Assert.Null(died);
				Assert.Equal(0, monster.mDead);

				lock (mClient.mDelayMsg)
					mClient.mDelayMsg[0]["tttime"] = 0;
				Wait(() => died != null);
			}
			finally
			{
				InterClientEvent.INJURY -= onInjury;
				InterClientEvent.DIE -= onDie;
			}
			Assert.Equal(0, monster.mHp);
			Assert.Equal(1, monster.mDead);
			// The change of -70 is the 70 hp the monster still had after the hit.
			Assert.Equal(-70, died["change"]);
			// Applying the delayed death also takes it off the queue.
			Assert.Empty(mClient.mDelayMsg);
		}
	}
}
