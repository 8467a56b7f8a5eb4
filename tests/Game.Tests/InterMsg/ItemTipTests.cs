/*
 * Fills a fresh InterClient's main character and definitions, then checks the dictionary ItemTip
 * returns. The dictionary is keyed by section: Name, Power, Attribute, Strengthen, Stone,
 * Dissipative, Desp. Cases cover gear, consumables, gems, a wing, a scroll and a null result.
 * Definitions go into mItemDesp2 by type id, where a gem named in mStone1 is found by its id. Need
 * checks compare against the level 40, job 100 and gender 200 set in the constructor.
 */
using System.Collections.Generic;
using InterMsg;
using Xunit;

namespace Game.Tests.InterMsg
{
	// InterClient.ItemTip: the tooltip sections the item panels show, in NGUI colour markup.
	public class ItemTipTests
	{
		/// <summary>
		/// Green marks a met need or a stat better than the worn item's, red an unmet need or a
		/// worse stat; [-] closes a colour.
		/// </summary>
		private const string Green = "[00ff00]", Red = "[ff0000]";

		private readonly InterClient mClient = new InterClient();

		public ItemTipTests()
		{
			InterCharacter me = mClient.mMainCharacter;
			me.mID = 7; me.mLevel = 40; me.mJob = 100; me.mGender = 200;
		}

		/// <summary>
		/// Replaces any earlier definition with the same type id, so each test's definitions are
		/// the ones looked up.
		/// </summary>
		private InterItemDef Def(int typeId, string name, int quality = 0)
		{
			InterItemDef def = new InterItemDef { mTypeID = typeId, mName = name, mQuality = quality };
			mClient.mItemDesp2[typeId] = def;
			return def;
		}

		[Fact]
		public void EquipmentTipShowsStrengtheningGemsWashAndComparison()
		{
			InterItemDef blade = Def(20001, "屠龙", quality: 4);
			blade.mNeedParam = 35; blade.mNeedType = 100;
			blade.mDC = 10; blade.mDCMax = 30; blade.mMAC = 1; blade.mMACMax = 2;
			blade.mHoldType = 1;			// one gem hole
			blade.mDesp = "传说之刃";
			InterItemDef gem = Def(130302, "三级攻击宝石");
			gem.SubType = 13; gem.mDurationMax = 101; gem.mDCMax = 50;	// +10% of the blade's DC, random +5% DC
			InterItem item = new InterItem { mTypeID = 20001, mDuration = 9000, mDuraMax = 19000, mUpgradeCount = 3,
				mWashPrayflags = 0, mWashPrayAdd = 5, mStone1 = 130302, mStrongDc = 4, mStrongDcMax = 6, mComat_effectiveness = 120 };

			InterItemDef wornDef = Def(20002, "木剑");
			wornDef.mDCMax = 20; wornDef.mMACMax = 5;
			// The worn item, with DC max 20, MAC max 5 and power 80, is the baseline the blade is
			// compared with.
			InterItem worn = new InterItem { mTypeID = 20002, mPosition = -4, mComat_effectiveness = 80 };

			Dictionary<string, string> tip = mClient.ItemTip(item, blade, worn, wornDef, true, false, true);

			Assert.StartsWith("[ff8400]屠龙[-]", tip["Name"]);						// quality 4 colour
			Assert.Contains("耐久:10/20", tip["Name"]);
			Assert.Contains(Green + "需要等级:35[-]", tip["Name"]);
			// The job need of 100 equals the character's job, so it shows green.
			Assert.Contains(Green + "<br/>职业需求:战士[-]", tip["Name"]);
			Assert.Contains(Green + "战斗力:120[-]", tip["Power"]);						// better than the worn 80
			Assert.EndsWith("+3[-]", tip["UpgradeCount"]);
			// DC 10-30 beats the worn 20: green, with the washed +5 on the minimum
			Assert.Contains("攻击: [-]" + Green + "10[-][3386b9](+5)[-]-" + Green + "30[-]", tip["Attribute"]);
			// MAC 1-2 is below the worn 5: red
			Assert.Contains("魔防: [-]" + Red + "1-2[-]", tip["Attribute"]);
			// Strengthening is shown in white and is not compared, with mStrongDc to mStrongDcMax
			// as its range.
			Assert.Contains("攻击: [-][ffffff]4[-]-[ffffff]6[-]", tip["Strengthen"]);
			Assert.Contains("三级攻击宝石", tip["Stone"]);
			// The hole's +10% of the blade's DC 10-30 gives the 1-3 shown.
			Assert.Contains("攻击加成: [-][ffffff]+10%[-][ffffff]（1-[-][ffffff]3）[-]", tip["Stone"]);
			// The random value 50 shows as +5%, and 5% of 10-30 gives 0.5-1.5, shown as 0-1, so
			// the fractions are dropped.
			Assert.Contains("攻击: [-][ffffff]+5%[-][ffffff]（0-1）[-]", tip["Stone"]);
			Assert.Contains("[ffff00]传说之刃[-]", tip["Desp"]);
		}

		[Fact]
		public void ConsumableTipShowsUsesLeftAndUnmetNeed()
		{
			InterItemDef potion = Def(10001, "金创药", quality: 1);
			potion.SubType = 1; potion.HPChange = 50; potion.mNeedParam = 50;
			InterItem item = new InterItem { mTypeID = 10001, mDuration = 3, mDuraMax = 5, mZipNum = 2 };

			Dictionary<string, string> tip = mClient.ItemTip(item, potion, null, null, false, false, false);

			Assert.StartsWith("[00b1ff]金创药[-]", tip["Name"]);
			Assert.Contains(Red + "需要等级:50[-]", tip["Name"]);			// level 40 < 50
			Assert.Contains("恢复生命:[-][ffffff]50[-]", tip["Dissipative"]);
			Assert.Contains("还可使用[-][ffffff]8[-]", tip["Dissipative"]);	// 3 left + one more stack of 5
			// A consumable gets a Dissipative section and no Attribute key at all, unlike the gem
			// below, whose Attribute is present but empty.
			Assert.False(tip.ContainsKey("Attribute"));
		}

		[Fact]
		public void GemTipShowsNameAndPowerButNoBaseAttributes()
		{
			InterItemDef gem = Def(130302, "三级攻击宝石", quality: 3);
			gem.mDC = 8; gem.mDCMax = 9;
			InterItem item = new InterItem { mTypeID = 130302, mDuration = 1, mDuraMax = 1, mComat_effectiveness = 30 };

			Dictionary<string, string> tip = mClient.ItemTip(item, gem, null, null, false, false, false);

			Assert.StartsWith("[fffa00]三级攻击宝石[-]", tip["Name"]);
			Assert.Equal("[ff9900]战斗力:30[-]", tip["Power"]);
			// The gem's mDC and mDCMax are set, yet these sections stay empty.
			Assert.Equal("", tip["Attribute"]);
			Assert.Equal("", tip["Stone"]);
		}

		[Fact]
		public void ItemTipBranchesByItemKind()
		{
			InterItemDef wing = Def(310005, "天使之翼");
			InterItemDef scroll = Def(10500, "回城卷");
			scroll.SubType = 3; scroll.mDurationMax = 5;

			// A wing with an otherwise bare definition still gets a Stone section.
			Assert.True(mClient.ItemTip(new InterItem { mTypeID = 310005 }, wing, null, null, false, false, false).ContainsKey("Stone"));
			// no item, only its definition (shop, reward lists): uses counted from the definition
			Assert.Contains("可使用[-][ffffff]5[-]", mClient.ItemTip(null, scroll, null, null, false, false, false)["Dissipative"]);
			// Type id 0 gives null, not a tip, so a caller has no dictionary to read.
			Assert.Null(mClient.ItemTip(new InterItem { mTypeID = 0 }, Def(0, "?"), null, null, false, false, false));
		}

		[Fact]
		public void NeedLevelCountsRebornAndYuanshenLevels()
		{
			InterCharacter me = mClient.mMainCharacter;
			InterItemDef ring = Def(50001, "戒指");
			ring.mNeedParam = 60; ring.mNeedParam2 = 1;
			InterItem item = new InterItem { mTypeID = 50001, mDuration = 1000 };

			// Before mRebornLevel is set, the reborn need of 1 shows red.
			Assert.Contains(Red + "需要转生:1[-]", mClient.ItemTip(item, ring, null, null, false, false, false)["Name"]);
			me.mRebornLevel = 2;	// reborn above the need: the level need is met too
			string name = mClient.ItemTip(item, ring, null, null, false, false, false)["Name"];
			Assert.Contains(Green + "需要转生:1[-]", name);
			// Level 40 is below 60, so this green follows only from the reborn level being over
			// the need.
			Assert.Contains(Green + "需要等级:60[-]", name);

			InterItemDef soul = Def(150001, "元神护符");
			soul.mNeedParam = 3;	// yuanshen gear needs the yuanshen level, not the level
			Assert.Contains(Red + "需要元神等级:3[-]", mClient.ItemTip(new InterItem { mTypeID = 150001, mDuration = 1000 }, soul, null, null, false, false, false)["Name"]);
		}

		[Fact]
		public void ClothNeedsTheMatchingGender()
		{
			InterItemDef robe = Def(30001, "布衣(女)");
			robe.mResourceID = 1005;	// female model
			InterItem item = new InterItem { mTypeID = 30001, mDuration = 1000 };

			Assert.Contains(Red + "性别需求:女[-]", mClient.ItemTip(item, robe, null, null, false, false, false)["Name"]);
			// Gender 201 matches the female model, so the same need turns green.
			mClient.mMainCharacter.mGender = 201;
			Assert.Contains(Green + "性别需求:女[-]", mClient.ItemTip(item, robe, null, null, false, false, false)["Name"]);
		}
	}
}
