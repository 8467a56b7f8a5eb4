namespace InterMsg
{
	// The payloads of the login messages (MessageType SM_*), defined once for both sides: the server stand-in
	// writes the model objects with a Writer, InterClient.ParseMsg reads them back with a Reader. Each method
	// lists the fields in wire order; ints are ByteArray ints, strings are utf-8 ended by 0 (InterFrame.WriteReplyString,
	// InterClient.readString).
	public sealed class InterPayload
	{
		private readonly ByteArray mBa;
		private readonly bool mWrite;

		private InterPayload(ByteArray ba, bool write)
		{
			mBa = ba;
			mWrite = write;
		}

		public static InterPayload Writer(ByteArray ba)
		{
			return new InterPayload(ba, true);
		}

		public static InterPayload Reader(ByteArray ba)
		{
			return new InterPayload(ba, false);
		}

		// the message being written or read
		public ByteArray Buffer
		{
			get { return mBa; }
		}

		private void I(ref int v)
		{
			if (mWrite)
				mBa.writeInt(v);
			else
				v = mBa.readInt();
		}

		private void U(ref uint v)
		{
			if (mWrite)
				mBa.writeUnsignedInt(v);
			else
				v = mBa.readUnsignedInt();
		}

		private void S(ref string v)
		{
			if (mWrite)
				InterFrame.WriteReplyString(mBa, v ?? "");
			else
				v = InterClient.readString(mBa);
		}

		// a list: its count, then each element's fields (a read element is new and added to the list)
		public void List<T>(System.Collections.Generic.List<T> list, System.Action<T> fields) where T : new()
		{
			int n = Count(list.Count);
			for (int i = 0; i < n; i++)
			{
				T x = mWrite ? list[i] : new T();
				fields(x);
				if (!mWrite)
					list.Add(x);
			}
		}

		// a count before a list: writes n, or reads and answers it
		public int Count(int n)
		{
			I(ref n);
			return n;
		}

		public int Int(int v)
		{
			I(ref v);
			return v;
		}

		public uint Uint(uint v)
		{
			U(ref v);
			return v;
		}

		public string String(string v)
		{
			S(ref v);
			return v;
		}

		// a character of the account's list; mLevel holds the reborn level in its high 16 bits
		public void Char(InterChar c)
		{
			S(ref c.mName);
			I(ref c.mLevel);
			I(ref c.mJob);
			I(ref c.mGender);
			I(ref c.mOnline);
		}

		public void MainCharacter(InterCharacter c)
		{
			U(ref c.mID);
			S(ref c.mName);
			I(ref c.mType);
			I(ref c.mJob);
			I(ref c.mGender);
			I(ref c.mGhostJob);
			I(ref c.mGhostGender);
			I(ref c.mLevel);
			I(ref c.mRebornLevel);
			U(ref c.mExperience);
			U(ref c.mExperienceNext);
			I(ref c.mHp);
			I(ref c.mMaxHp);
			I(ref c.mMp);
			I(ref c.mMaxMp);
			I(ref c.mMaxDC);
			I(ref c.mMaxMC);
			I(ref c.mMaxSC);
			I(ref c.mMaxAC);
			I(ref c.mMaxMAC);
			I(ref c.mAllce);
			I(ref c.mGameMoney);
			I(ref c.mGameMoneyBind);
			I(ref c.mVCoin);
			I(ref c.mVCoinBind);
			I(ref c.mX);
			I(ref c.mY);
			I(ref c.mDir);
			I(ref c.mVip);
			I(ref c.mCloth);
			I(ref c.mWeapon);
			I(ref c.mAttackMode);
			I(ref c.mBagSlotAdd);
			I(ref c.mDepotSlotAdd);
			I(ref c.mLoadtime);
			S(ref c.mGuildName);
		}

		// the main character's rebirth: what the next needs and gives, the points to spread and those spread
		public void Reborn(InterCharacter c)
		{
			I(ref c.mRebornLevel);
			I(ref c.mLevel);
			I(ref c.mNeedLevel);
			I(ref c.mDownLevel);
			I(ref c.mAddAttrPoint);
			I(ref c.mRebornSuccessProb);
			I(ref c.mRebornNeedGameMoney);
			I(ref c.mGiftRebornTimes);
			I(ref c.mRemainRebornTimes);
			I(ref c.mRebornPropsPoint);
			I(ref c.mDCReb);
			I(ref c.mMCReb);
			I(ref c.mSCReb);
			I(ref c.mACReb);
			I(ref c.mMACReb);
			I(ref c.mDodgeReb);
			I(ref c.mAccuracyReb);
			I(ref c.mHPMAXReb);
			I(ref c.mMPMAXReb);
		}

		// the map with its exits and the npcs of the mini map
		public void Map(InterMap m)
		{
			S(ref m.mMap_ID);
			S(ref m.mName);
			S(ref m.mMapFile);
			I(ref m.mNotmount);
			I(ref m.mSafeareaX);
			I(ref m.mSafeareaY);
			I(ref m.mSafeareaSize);
			List(m.mConn, c =>
			{
				S(ref c.mDesMapID);
				S(ref c.mDesMapName);
				I(ref c.mFromX);
				I(ref c.mFromY);
			});
			List(m.mMiniNpc, npc =>
			{
				S(ref npc.mNpcName);
				I(ref npc.mX);
				I(ref npc.mY);
			});
		}

		// an actor of the map (InterMap.mGhosts): 500 npc, 501 player, 502 monster
		public void Ghost(InterGhost g)
		{
			U(ref g.mID);
			S(ref g.mName);
			I(ref g.mType);
			I(ref g.mX);
			I(ref g.mY);
			I(ref g.mDir);
			I(ref g.mLevel);
			I(ref g.mRebornLevel);
			I(ref g.mHp);
			I(ref g.mMaxHp);
			I(ref g.mGhostJob);
			I(ref g.mGhostGender);
			I(ref g.mCloth);
			I(ref g.mWeapon);
			I(ref g.mWing);
			I(ref g.mVip);
			I(ref g.mDead);
			S(ref g.mGuildName);
			I(ref g.mGroupID);
		}

		// an item of the bag (position 0..) or worn (negative position)
		public void Item(InterItem it)
		{
			I(ref it.mPosition);
			I(ref it.mTypeID);
			I(ref it.mSubType);
			I(ref it.mZipNum);
			I(ref it.mLevel);
			I(ref it.mLuck);
			I(ref it.mDuration);
			I(ref it.mDuraMax);
			I(ref it.mItemFlags);
			I(ref it.mUpgradeCount);
			I(ref it.mAddAC);
			I(ref it.mAddMAC);
			I(ref it.mAddDC);
			I(ref it.mAddMC);
			I(ref it.mAddSC);
			I(ref it.mAddHp);
			I(ref it.mAddMp);
			// the forge: strengthening's additions, the gems in the four holes, the refined attribute
			I(ref it.mStrongHp);
			I(ref it.mStrongAc);
			I(ref it.mStrongAcMax);
			I(ref it.mStrongMac);
			I(ref it.mStrongMacMax);
			I(ref it.mStrongDc);
			I(ref it.mStrongDcMax);
			I(ref it.mStrongMc);
			I(ref it.mStrongMcMax);
			I(ref it.mStrongSc);
			I(ref it.mStrongScMax);
			I(ref it.mStone1);
			I(ref it.mStone2);
			I(ref it.mStone3);
			I(ref it.mStone4);
			I(ref it.mWashPrayAdd);
			I(ref it.mWashPrayflags);
			I(ref it.mComat_effectiveness);
		}

		// a learned skill with its definition
		public void Skill(InterSkill s, InterSkillDef d)
		{
			I(ref s.mTypeID);
			I(ref s.mLevel);
			I(ref s.mExp);
			I(ref s.mParam1);
			I(ref d.spell);
			I(ref d.spell_def);
			I(ref d.L1_train);
			I(ref d.L2_train);
			I(ref d.L3_train);
			I(ref d.L1_need);
			I(ref d.L2_need);
			I(ref d.L3_need);
		}

		// a shop's goods (the 元宝 shop's pages, an npc's shop)
		public void Goods(InterGoods g)
		{
			I(ref g.type_id);
			I(ref g.good_id);
			I(ref g.pos);
			I(ref g.price);
			I(ref g.price_type);
			I(ref g.number);
			I(ref g.limit_param);
		}

		public void ItemDef(InterItemDef d)
		{
			I(ref d.mTypeID);
			S(ref d.mName);
			S(ref d.mDesp);
			S(ref d.mDesp2);
			I(ref d.mIconID);
			I(ref d.mInnerID);
			I(ref d.mResourceID);
			I(ref d.mQuality);
			I(ref d.mLuck);
			I(ref d.mCurse);
			I(ref d.mTeXiao);
			I(ref d.SubType);
			I(ref d.mHoldType);
			I(ref d.mDoAction);
			I(ref d.mPrice);
			I(ref d.mDurationMax);
			I(ref d.mNeedType);
			I(ref d.mNeedParam);
			I(ref d.mNeedParam2);
			I(ref d.HPChange);
			I(ref d.MPChange);
			I(ref d.ZipType);
			I(ref d.ZipNumber);
			I(ref d.mAC);
			I(ref d.mACMax);
			I(ref d.mMAC);
			I(ref d.mMACMax);
			I(ref d.mDC);
			I(ref d.mDCMax);
			I(ref d.mMC);
			I(ref d.mMCMax);
			I(ref d.mSC);
			I(ref d.mSCMax);
			I(ref d.mMaxHp);
			I(ref d.mMaxMp);
			I(ref d.mMaxHpPres);
			I(ref d.mMaxMpPres);
			I(ref d.mHpRecover);
			I(ref d.mMpRecover);
			I(ref d.mCritRate);
			I(ref d.mAccuracy);
			I(ref d.mDodge);
			I(ref d.mAntiMagic);
			I(ref d.mAntiPoison);
			I(ref d.mComatEffectiveness);
		}

		// a task of the task list: mShortDesp is the tracker's text (links as [url=event:...])
		public void Task(InterTask t)
		{
			I(ref t.mTaskID);
			S(ref t.mName);
			S(ref t.mShortDesp);
			I(ref t.mState);
			I(ref t.mParam_1);
			I(ref t.mParam_2);
			I(ref t.mParam_3);
			I(ref t.mParam_4);
		}
	}
}
