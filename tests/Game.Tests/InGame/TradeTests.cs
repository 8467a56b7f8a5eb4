using GameServer;
using InterMsg;
using Xunit;

namespace Game.Tests.InGame
{
	// The trade between two players: the other player chosen as the target (the attack button's player tab)
	// shows his status and its menu, whose trade button invites him; a second Player (test2, 逍遥子) agrees
	// from the trade icon; both put in, both submit.
	[Collection("InterClientEvent")]
	public class TradeTests : InGameTest
	{
		const string STATUS = GAME_CON + "OtherPlayerStatus";
		const string TRADE = "UI/Camera/Center/BGController/transactionpanel(Clone)";

		WorldCharacter Him
		{
			// The world is changed by the server's threads, so it is read under its lock.
			get { lock (mHost.mWorld) return mHost.mWorld.FindCharacter("逍遥子"); }
		}

		bool OnTheMap(string name)
		{
			// The ghosts are filled as map messages arrive, so they are walked under their lock.
			lock (Global.mInterClient.mMap.mGhosts)
				foreach (InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
					if (g.mName == name)
						return true;
			return false;
		}

		// I invite him from his status's menu; he agrees from the trade icon: the trade panel opens on both sides
		void Invite(OtherPlayer other)
		{
			// OtherButton opens his status's menu; TransactionClick sends the invitation.
			Type("send " + STATUS + " OtherButton", "send " + STATUS + " TransactionClick");
			// Shows matches a regex against his printed tree; (?m) lets ^ match at the icon's own
			// line.
			other.Shows(GAME_CON + "GamePanel", "(?m)^ +mTransactionIcon");
			other.Type("send " + GAME_CON + "GamePanel OnTransactionClick");
			other.Shows(STATUS + "/ConfirmPanel(Clone)/name", "战神无双");
			other.Type("send " + STATUS + "/ConfirmPanel(Clone) EnterRequest");
			// My panel names him at level 40, and his names me at 35.
			Until(() => Text(TRADE + "/playerName") == "逍遥子(Lv40)", "the trade panel");
			// The brackets are escaped because Shows takes a regex.
			other.Shows(TRADE + "/playerName", "战神无双\\(Lv35\\)");
		}

		[Fact]
		public void TwoPlayersTradeItemsAndGoldWhenBothSubmitAndClosingGivesBackWhatWasPutIn()
		{
			EnterGame();
			using (OtherPlayer other = new OtherPlayer(mHost, "test2"))
			{
				other.EnterGame(mHost, "逍遥子");
				Until(() => OnTheMap("逍遥子"), "him on the map");
				// he entered in peace, where the tab picks no player: the PK-mode menu's 全体 first
				Type("click " + GAME_CON + "LeftTop/PeaceMode", "frames 1", "click " + GAME_CON + "LeftTop/OtherPanel(Clone)/5.AllButton");
				// 100 is the attack mode the 全体 button sets; without it the tab picks no player.
				Until(() => Global.mInterClient.mMainCharacter.mAttackMode == 100, "the mode all");
				Type("send " + GAME_CON + "MainPanel/AttackButton TabClickPlayer");
				Until(() => Text(STATUS + "/Label_name") == "逍遥子" && Shown(STATUS + "/PortraitPanel"), "his status");
				Invite(other);

				// I put in my 金创药(小) (its tip's button), 1 % of my gold (the amount picker's slider) and 10 元宝 (typed)
				int gold = Me.gold, hisGold = Him.gold, vcoin = Me.vcoin, hisVcoin = Him.vcoin;
				Type("click " + TRADE + "/EquipItemPanel/Item0", "send " + TRADE + " PutToTransaction");
				Type("send " + TRADE + " AddCoinPanel", "send " + TRADE + " AddPanelEnter");
				Type("send " + TRADE + " AddIngotPanel", "type " + TRADE + "/AddPanelInputLabel 10", "send " + TRADE + " AddPanelEnter");
				// Entering the picker untouched puts in 1 % by integer division, e.g. 52300 gold
				// gives 523.
				Until(() => Global.mInterClient.mMainCharacter.mTradeGameMoney == gold / 100 && Global.mInterClient.mMainCharacter.mTradeVcoin == 10, "my money in the trade");
				Assert.Equal(gold - gold / 100, Me.gold);		// out of the bag while the trade is open
				other.Shows(TRADE + "/playerIngot", "\"" + gold / 100 + "\"");
				// he puts in his 魔法药(小)
				other.Type("click " + TRADE + "/EquipItemPanel/Item0");
				other.Type("send " + TRADE + " PutToTransaction");
				// mDesTradeItems holds the other side's goods.
				Until(() => Global.mInterClient.mMainCharacter.mDesTradeItems.Count == 1, "his item");

				// both submit: the goods change hands
				Type("send " + TRADE + " EnterTransa");
				// He must see my submit before submitting himself.
				other.Shows(TRADE + "/TransactionStatus", "对方已确定");
				other.Type("send " + TRADE + " EnterTransa");
				// An empty trade target marks the trade as over, with my 金创药(小) gone from my bag.
				Until(() => Global.mInterClient.mMainCharacter.mTradeTarget == "" && BagCount(10001) == 0, "the trade done");
				Until(() => BagCount(10101) == 14, "his potions in my bag");
				// The gold put in does not come back; the 10 元宝 go the same way.
				Assert.Equal(gold - gold / 100, Me.gold);
				Assert.Equal(hisGold + gold / 100, Him.gold);
				Assert.Equal(vcoin - 10, Me.vcoin);
				Assert.Equal(hisVcoin + 10, Him.vcoin);
				lock (mHost.mWorld)
				{
					Assert.Equal(12, mHost.mWorld.BagCount(Him, 10001));
					Assert.Equal(0, mHost.mWorld.BagCount(Him, 10101));
				}

				// a second trade: more gold than I have is cut to what I have (the picker's check); closed by him,
				// my gold comes back
				Type("click " + GAME_CON + "GamePanelOut");
				Until(() => !Shown(TRADE), "the panel closed");
				Invite(other);
				gold = Me.gold;
				// The frames let the picker cut the typed 999999 down to the gold held.
				Type("send " + TRADE + " AddCoinPanel", "type " + TRADE + "/AddPanelInputLabel 999999", "frames 5");
				Assert.Equal(gold.ToString(), Text(TRADE + "/AddPanelInputLabel"));
				Type("send " + TRADE + " AddPanelEnter");
				Until(() => Global.mInterClient.mMainCharacter.mTradeGameMoney == gold, "all my gold in the trade");
				// All of it is out of the bag while the trade is open.
				Assert.Equal(0, Me.gold);
				other.Type("send " + TRADE + " CloseTransa");
				Until(() => Global.mInterClient.mMainCharacter.mTradeTarget == "", "the trade closed");
				// Closing by either side returns the gold, on the server and on the client.
				Assert.Equal(gold, Me.gold);
				Assert.Equal(gold, Global.mInterClient.mMainCharacter.mGameMoney);
			}
		}
	}
}
