using System;
using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The Eight Diagrams (聚宝八卦) as the Player runs it (stubs/Player/runs/events.txt): the activity panel's
	// 福利 page opens it (script "bagua"); the diagrams lit since the last take show with their prizes, "get"
	// takes them into the bag and fills the gouyu gauge; a full gauge gives the gouyu prize.
	[Collection("InterClientEvent")]
	public class BaguaTests : InGameTest
	{
		const string ACTIVITY = "UI/Camera/Center/BGController/activitypanel(Clone)";
		const string BAGUA = "UI/Camera/Center/BGController/eightdiagramspanel(Clone)";

		EightDiagrams Panel
		{
			get { return GameObject.Find(BAGUA).GetComponent<EightDiagrams>(); }
		}

		// the cells lit (their back shown), from the top clockwise (EightDiagramsCell.Location)
		int Lit()
		{
			int n = 0;
			EightDiagrams p = Panel;
			// This order must follow EightDiagramsCell.Location; Lit only counts the cells, so the
			// order does not change it.
			foreach (GameObject cell in new[] { p.upDiagram, p.uprightDiagram, p.rightDiagram, p.downrightDiagram, p.downDiagram, p.downleftDiagram, p.leftDiagram, p.upleftDiagram })
				if (cell.GetComponent<EightDiagramsCell>().back.activeSelf)
					n++;
			return n;
		}

		void Open()
		{
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/FLButton");
			Until(() => Shown(ACTIVITY + "/Items/4"), "the activity panel's 聚宝八卦");
			Type("click " + ACTIVITY + "/Items/4");
			Until(() => Shown(BAGUA) && !Panel.loadingTip.activeSelf, "the Eight Diagrams");
		}

		[Fact]
		public void TheLitDiagramsGiveTheirPrizesAndFillTheGauge()
		{
			// Three periods of 2700 s plus 100 s back lights three diagrams and leaves 2600 s (43
			// minutes) to the next.
			mHost.mWorld.FindCharacter("战神无双").baguaSince = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3 * 2700 - 100;
			EnterGame();
			int had = BagCount(10001), had2 = BagCount(10101);
			Open();
			Assert.Equal(3, Lit());
			Assert.Equal("gengua", Panel.diagramName.GetComponent<UISprite>().spriteName);	// the next to light: 艮, after 乾 巽 坎
			Assert.Equal("43", Text(BAGUA + "/LeftTime/Min"));	// 2700 - 100 s to the next
			Assert.True(Panel.upDiagram.GetComponent<EightDiagramsCell>().equipArea.activeSelf);	// its prize shown

			Type("click " + BAGUA + "/Get");
			Until(() => BagCount(10001) == had + 2 && BagCount(10101) == had2 + 2 && BagCount(12001) > 0, "the prizes in the bag");
			Until(() => Lit() == 0, "the diagrams taken");
			// Each diagram taken fills the gauge by one, so three give 3.
			Assert.Equal(3, Panel.transform.Find("DiagramCenter").GetComponent<EightDiagramsCenter>().num);
			Assert.Equal(3, Me.baguaEnergy);
			Assert.Equal(2, Me.baguaLast);

			// nothing lit: the server's tip, nothing given
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the floats wait for it
			Type("click " + BAGUA + "/Get");
			Until(() => Tip("八卦尚未点亮"), "the refusal");
			Assert.Equal(had + 2, BagCount(10001));
		}

		// all eight lit fill the gauge: "get" gives the eight prizes and the gouyu prize
		[Fact]
		public void AFullGaugeGivesTheGouyuPrize()
		{
			// Without baguaSince set, the character starts with all eight lit.
			EnterGame();
			int had = BagCount(60002);
			Open();
			Assert.Equal(8, Lit());
			// With all eight lit, there is no time to the next to show.
			Assert.False(Shown(BAGUA + "/LeftTime"));

			Type("click " + BAGUA + "/Get");
			Until(() => BagCount(60002) == had + 1, "the gouyu prize");
			// Giving the gouyu prize empties the gauge.
			Assert.Equal(0, Me.baguaEnergy);
			Until(() => Panel.transform.Find("DiagramCenter").GetComponent<EightDiagramsCenter>().num == 0, "the gauge emptied");
		}
	}
}
