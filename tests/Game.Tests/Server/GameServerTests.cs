using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using GameServer;
using InterMsg;
using Xunit;

namespace Game.Tests.Server
{
	// InterClient against the server stand-in on free loopback ports: the login replies ParseMsg reads, the
	// frames both ways, keepalive and a closed connection. InterClientEvent's events are static: the tests
	// that raise them share one collection.
	[Collection("InterClientEvent")]
	public class GameServerTests : IDisposable
	{
		private readonly GameServerHost mHost = new GameServerHost();
		private readonly InterClient mClient = new InterClient();

		public GameServerTests()
		{
			mHost.Start();
		}

		public void Dispose()
		{
			mClient.DestroyTheEnd();
			mHost.Stop();
		}

		private static void Wait(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(5);
			while (!done() && DateTime.Now < end)
				Thread.Sleep(10);
			Assert.True(done());
		}

		private void Connect(string account)
		{
			mClient.TheInit("127.0.0.1", mHost.TcpPort);
			mClient.Authenticate(1, mHost.IssueKey(account), 1999, 0);
			Wait(() => mClient.mSessionID.Length > 0);
		}

		[Fact]
		public void WebKeyAuthenticatesListsTheCharactersAndEntersTheGame()
		{
			// the key LoginController.GET gets from game_login2.php
			string sign = WebServer.Md5Hex("test" + "melvero" + "1" + mHost.mWorld.serverKey);
			string key;
			using (HttpClient http = new HttpClient())
			{
				FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> {
					{ "username", "test" }, { "unionid", "melvero" }, { "servernum", "1" }, { "sign", sign } });
				key = http.PostAsync(mHost.LoginUrl, form).Result.Content.ReadAsStringAsync().Result;
			}
			int auth = 0;
			Action<int> onAuth = r => auth = r;
			InterClientEvent.AUTHENTICATE += onAuth;
			try
			{
				mClient.TheInit("127.0.0.1", mHost.TcpPort);
				mClient.Authenticate(1, key, 1999, 0);
				Wait(() => auth != 0);
			}
			finally
			{
				InterClientEvent.AUTHENTICATE -= onAuth;
			}
			Assert.Equal(InterResult.SUCCESS, auth);

			mClient.ListCharacter(0);
			Wait(() => mClient.mCharList.Count == 2);
			Assert.Equal("战神无双", mClient.mCharList[0].mName);
			Assert.Equal((1 << 16) | 22, mClient.mCharList[1].mLevel);
			Assert.Equal(201, mClient.mCharList[1].mGender);

			int entered = 0;
			Action<int> onEnter = r => entered = r;
			InterClientEvent.ENTER_GAME += onEnter;
			try
			{
				mClient.EnterGame("战神无双");
				Wait(() => entered != 0);
			}
			finally
			{
				InterClientEvent.ENTER_GAME -= onEnter;
			}
			Assert.Equal(InterResult.SUCCESS, entered);
			Assert.Equal("战神无双", mClient.mMainCharacter.mName);
			Assert.Equal(35, mClient.mMainCharacter.mLevel);
			Assert.Equal("土城", mClient.mMap.mName);
			Assert.Equal("比奇城", mClient.mMap.mConn[0].mDesMapName);
			Assert.Equal(20002, ((InterItem)mClient.mMainCharacter.mItems[-4]).mTypeID);
			Assert.Equal(12, ((InterItem)mClient.mMainCharacter.mItems[0]).mZipNum);
			Assert.Equal("青铜剑", mClient.mItemDesp2[20002].mName);
			Assert.Equal(3, ((InterSkill)mClient.mMainCharacter.mSkills[101]).mLevel);
		}

		[Fact]
		public void CreateAnswersTheCodesTheCreatePanelChecks()
		{
			List<Dictionary<string, object>> answers = new List<Dictionary<string, object>>();
			Action<Dictionary<string, object>> onCreate = d => { lock (answers) answers.Add(d); };
			InterClientEvent.CREATE_CHARACTER += onCreate;
			try
			{
				Connect("newbie");
				mClient.CreateCharacter("战神无双", 100, 200, 0, "");	// another account's name
				mClient.CreateCharacter("坏 名", 100, 200, 0, "");
				mClient.CreateCharacter("新手", 102, 201, 0, "");
				Wait(() => { lock (answers) return answers.Count == 3; });
			}
			finally
			{
				InterClientEvent.CREATE_CHARACTER -= onCreate;
			}
			Assert.Equal(InterResult.NAME_TAKEN, answers[0]["result"]);
			Assert.Equal(InterResult.NAME_INVALID_CHARACTERS, answers[1]["result"]);
			Assert.Equal(InterResult.SUCCESS, answers[2]["result"]);
			Assert.Equal("新手", answers[2]["resname"]);
			Assert.Equal(102, mClient.mCharList.Find(c => c.mName == "新手").mJob);
		}

		[Fact]
		public void RequestsArriveIntactPingsAreAnsweredAndAClosedConnectionIsReported()
		{
			mClient.mPingInterval = 50;
			Connect("newbie");
			mClient.CreateCharacter("测试abc", 101, 201, 0, "");
			Wait(() => mHost.mWorld.FindCharacter("测试abc") != null);
			WorldCharacter made = mHost.mWorld.FindCharacter("测试abc");
			Assert.Equal(101, made.job);
			Assert.Equal(201, made.gender);

			// each ping answered: the watchdog does not climb
			Wait(() => mHost.Received(MessageType.CM_PING) >= 5);
			Assert.True(mClient.mPingWatchDog < 3);

			string lost = null;
			Action<string> onLost = w => lost = w;
			InterClientEvent.NOTIFY_DISCONNECT += onLost;
			try
			{
				mHost.DropClients();
				Wait(() => lost != null);
			}
			finally
			{
				InterClientEvent.NOTIFY_DISCONNECT -= onLost;
			}
			Assert.Equal("processRecv", lost);
		}
	}
}
