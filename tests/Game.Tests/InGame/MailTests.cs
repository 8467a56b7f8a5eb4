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

		void OpenMail()
		{
			Type("click " + GAME_CON + "LeftTop/mActivityButtonList/mEmailGo");
			Until(() => Shown(PANEL) && Rows().Length == Me.mails.Count && Array.TrueForAll(Rows(), r => r.Contains("]") && !r.Contains("][-]")), "the mails' titles");
		}

		// the rows' titles, in the grid's order
		static string[] Rows()
		{
			UnityEngine.GameObject grid = UnityEngine.GameObject.Find(ROWS);
			if (grid == null) return new string[0];
			UILabel[] labels = grid.GetComponentsInChildren<UILabel>();
			return Array.ConvertAll(labels, l => l.text);
		}

		[Fact]
		public void AMailOpenedGivesItsAttachmentAndGoes()
		{
			EnterGame();
			Until(() => Text(COUNT) == "1", "the unread mails' count");
			OpenMail();
			Assert.Equal(new[] { "[ffff00]新手礼包[-]", "[aaaaaa]开服公告[-]" }, Rows());
			Type("click " + ROWS + "/Res_EmailItem(Clone)");
			Until(() => Text(PANEL + "/mContentLabel") == "欢迎来到玛法大陆！送上金创药，路上小心。", "the mail's content");
			Assert.Equal("金创药(中)", Text(PANEL + "/mItemLabel"));
			Assert.True(Shown(PANEL + "/mLingquButton"));
			Type("send " + PANEL + " Lingqu_Click");
			Until(() => Rows().Length == 1, "the mail gone");
			Assert.Equal(new[] { "[aaaaaa]开服公告[-]" }, Rows());
			Assert.Equal(3, Me.items.Find(i => i.type == 10002).count);
			Assert.False(Shown(PANEL + "/mContentPanel"));
		}

		[Fact]
		public void ANewMailCountsOnTheLeftTopAndJoinsTheList()
		{
			EnterGame();
			Until(() => Text(COUNT) == "1", "the unread mails' count");
			OpenMail();
			Assert.True(GameServer.GameSession.SendMail(mHost, "战神无双", "补偿", "维护补偿", 0, 1));
			Until(() => Text(COUNT) == "2", "the count grown");
			Until(() => Rows().Length == 3 && Rows()[2] == "[ffff00]补偿[-]", "the new mail's row");
		}
	}
}
