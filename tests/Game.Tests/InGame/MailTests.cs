using System;
using Xunit;

namespace Game.Tests.InGame
{
	// The mail jobs (EmailController, UIMsgReceive's RETURN_EMAIL_* cases): the count on the left top, the
	// mail panel's list, a mail opened, its attachment taken into the bag (the mail deleted then), a new mail.
	[Collection("InterClientEvent")]
	public class MailTests : InGameTest
	{
		const string COUNT = GAME_CON + "LeftTop/mEmailNumLab";
		const string PANEL = "UI/Camera/Center/BGController/emailpanel(Clone)";
		const string ROWS = PANEL + "/mEmailGrid";

		// a new program: no war reports read yet (UIMsgReceive.LocalEmailInit reads them from the data folder)
		public MailTests()
		{
			// mLocalEmail is static. Cleared so a war report of an earlier test in the collection
			// is not listed.
			UIMsgReceive.mLocalEmail.Clear();
		}

		void OpenMail(int local = 0)
		{
			Type("click " + GAME_CON + "LeftTop/mActivityButtonList/mEmailGo");
			// The rows appear before their titles are set. A "]" means the colour tag is there,
			// and "][-]" would be a tag around an empty title.
			Until(() => Shown(PANEL) && Rows().Length == Me.mails.Count + local && Array.TrueForAll(Rows(), r => r.Contains("]") && !r.Contains("][-]")), "the mails' titles");
		}

		// the rows' titles, in the grid's order
		static string[] Rows()
		{
			UnityEngine.GameObject grid = UnityEngine.GameObject.Find(ROWS);
			if (grid == null) return new string[0];
			UILabel[] labels = grid.GetComponentsInChildren<UILabel>();
			return Array.ConvertAll(labels, l => l.text);
		}

		// the attachment, better than what the character wears there (nothing), brings the toast offering to wear it
		[Fact]
		public void AMailOpenedGivesItsAttachmentAndGoes()
		{
			EnterGame();
			Until(() => Text(COUNT) == "1", "the unread mails' count");
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the toasts wait for it
			OpenMail();
			// Yellow is the unread mail, the one the count of 1 stands for. Grey is a read one.
			Assert.Equal(new[] { "[ffff00]新手礼包[-]", "[aaaaaa]开服公告[-]" }, Rows());
			Type("click " + ROWS + "/Res_EmailItem(Clone)");
			Until(() => Text(PANEL + "/mContentLabel") == "欢迎来到玛法大陆！送上一只手镯，路上小心。", "the mail's content");
			Assert.Equal("铁手镯", Text(PANEL + "/mItemLabel"));
			Until(() => Text(COUNT) == "0", "the count following the mail read");
			Assert.True(Shown(PANEL + "/mLingquButton"));
			Type("send " + PANEL + " Lingqu_Click");
			Until(() => Rows().Length == 1, "the mail gone");
			Assert.Equal(new[] { "[aaaaaa]开服公告[-]" }, Rows());
			// Counted on the server, where the attachment went into the bag.
			Assert.Equal(2, Me.items.FindAll(i => i.type == 40001).Count);
			Assert.False(Shown(PANEL + "/mContentPanel"));

			const string TIP = "UI/Camera/Center/Windows/changitemtipspanel(Clone)";
			Until(() => Shown(TIP), "the better item's toast");
			Assert.Equal("铁手镯", Text(TIP + "/NAME"));
			// The power the bracelet adds over the empty place.
			Assert.Equal("+2", Text(TIP + "/ZHANDOULI"));
			Type("send " + TIP + " ChangeItem_Click");
			// pos -8 is the place the server gives the bracelet when worn.
			Until(() => Me.items.Exists(i => i.type == 40001 && i.pos == -8), "the bracelet worn");
		}

		[Fact]
		public void ANewMailCountsOnTheLeftTopAndJoinsTheList()
		{
			EnterGame();
			Until(() => Text(COUNT) == "1", "the unread mails' count");
			OpenMail();
			// True when the mail reached the character. It is listed after the two he had.
			Assert.True(GameServer.GameSession.SendMail(mHost, "战神无双", "补偿", "维护补偿", 0, 1));
			Until(() => Text(COUNT) == "2", "the count grown");
			Until(() => Rows().Length == 3 && Rows()[2] == "[ffff00]补偿[-]", "the new mail's row");
		}

		[Fact]
		public void AWarReportComingWhileThePanelIsOpenIsListed()
		{
			EnterGame();
			OpenMail();
			GameServer.GameSession.SystemMsgAll(mHost, "你被[name]逍遥子[/name]击败了", 20, 2);
			Until(() => Rows().Length == 3 && Rows()[2] == "[ffff00]战报[-]", "the war report's row");
		}

		[Fact]
		public void AWarReportIsKeptInTheDataFolderAcrossARestart()
		{
			EnterGame();
			GameServer.GameSession.SystemMsgAll(mHost, "你被[name]逍遥子[/name]击败了", 20, 2);
			// The reports are kept per character name under the data path.
			string saved = GarteRel.StaticData.SavePath + "/cache/data/email/战神无双.txt";
			Until(() => System.IO.File.Exists(saved), "the war report saved");
			// the program ends and starts again
			Restart();
			// A started program has no reports in memory. They must come from the file.
			UIMsgReceive.mLocalEmail.Clear();
			EnterGame();
			Until(() => Text(COUNT) == "2", "the unread mails' count with the report");
			// One local mail on top of the server's, which OpenMail's count must include.
			OpenMail(1);
			Assert.Equal(new[] { "[ffff00]战报[-]", "[ffff00]新手礼包[-]", "[aaaaaa]开服公告[-]" }, Rows());
			Type("click " + ROWS + "/Res_EmailItem(Clone)");
			Assert.Equal("你被[url=event:local_name_逍遥子][00FF00][逍遥子][-][/url]击败了", Text(PANEL + "/mContentLabel"));
			// The file keeps the text with its name already turned into a link, as the panel shows
			// it.
			Assert.Equal("1#2#你被[url=event:local_name_逍遥子][00FF00][逍遥子][-][/url]击败了@", System.IO.File.ReadAllText(saved));
		}
	}
}
