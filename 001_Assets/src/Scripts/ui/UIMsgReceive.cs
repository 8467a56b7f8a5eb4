/*
 * Closes whichever UI panel UIPanelState names and resets the shared UI state around it. PanelOut
 * switches on UIPanelState. It destroys that panel's GameObject, clears its references and its
 * open flag, and for some panels also closes a matching guide tip through DestroyGuildTipsPanel.
 * Then it sets UIPanelState to 0, restores the window background, resets _GamePanelOut, hides
 * JiaZai, and can unload unused assets and force a garbage collection. DestroyGuildTipsPanel
 * removes the guide tip and, depending on its type, stores a PlayerPrefs key or sends a server
 * script, then resumes auto-fight or task fetching. UnloadAsset releases a state's asset URL
 * unless that state is ignored.
 */
using UnityEngine;
using InterMsg;

public partial class UIMsgReceive : MonoBehaviour
{
	/// <summary>
	/// Call this while UIPanelState still holds the open panel's state. A state no case matches,
	/// including 0, skips the switch, but the shared reset below still runs. Each case checks its
	/// panel reference first, so closing an already closed panel only resets shared state. Passing
	/// false for gc_clean skips the asset unload and GC.Collect at the end.
	/// </summary>
	public void PanelOut(bool gc_clean = true)
	{
		// Runs before the switch for every state, so it happens even when no case matches or the
		// panel is already gone.
		DisplayMap.HidePlayer(false);
		switch(UIPanelState)
		{
		// Each case follows the same pattern. It checks the panel reference, destroys the
		// GameObject, nulls the reference and any component cached from it, then clears the open
		// flag, keeping reference and flag in step.
		case 55:
			if(smelterTipsPanel != null)
			{
				Destroy(smelterTipsPanel);
				smelterTipsPanel = null;
				SmelterTipsFlag = false;		
			}
			break;
		case 4:
			if(equipPanel != null)
			{
				Destroy(equipPanel);
				equipPanel = null;
				EquipPanelObj = null;
				EquipopenFlag = false;
			}
			break;
		case 83:
			if(PortableShop != null)
			{
				Destroy(PortableShop);
				PortableShop = null;
				mPortableShop = null;
				PortableShopFlag = false;
				// Only a guide tip whose mType is OneKeySell is closed with this panel; tips of
				// other types stay open.
				if(GuildTipsFlag && guildTipsPanel != null)
				{
					GuildTips guildClose = guildTipsPanel.GetComponent<GuildTips>();
					if(guildClose.mType == GuildTips.GuildType.OneKeySell)
					{
						DestroyGuildTipsPanel();
					}
				}
			}
			break;
		case 1:
			if(attributePanel != null)
			{
				// Before the panel is destroyed, nine animations are released through its loader.
				// The ids run from 310002 to 310010, so path goes from "in/in/310002" to
				// "in/in/310010".
				if(_Attribute.mLoader != null)
				{
					string path = null;
					for(int i = 0; i < 9; i ++)
					{
						int id = 310002 + i;
						path = "in/in/" + id.ToString();
						_Attribute.mLoader.DestroyedAnim(path);
					}
				}
				Destroy(attributePanel);
				attributePanel = null;
				_Attribute = null;
				AttributeopenFlag = false;
			}
			break;
		case 87:
			if(medalPanel != null)
			{
				// JiaZai is hidden here as well as in the shared reset at the end of the method.
				JiaZai.SetActive(false);
				Destroy(medalPanel);
				medalPanel = null;
				mMedal = null;
				MedalopenFlag = false;	
			}
			break;
		case 59:
			if(wingPanel != null)
			{
				// Same nine-path release as state 1, "in/in/310002" to "in/in/310010", done
				// through WingPanelObj's loader.
				if(WingPanelObj.mLoader != null)
				{
					string path = null;
					for(int i = 0; i < 9; i ++)
					{
						int id = 310002 + i;
						path = "in/in/" + id.ToString();
						WingPanelObj.mLoader.DestroyedAnim(path);
					}
				}
				Destroy(wingPanel);
				wingPanel = null;
				WingPanelObj = null;
				mWingFlag = false;
			}
			break;
		case 2:
			if(friendsPanel != null)
			{
				Destroy(friendsPanel);
				friendsPanel = null;
				FriendsopenFlag = false;	
			}
			break;
		case 3:
			if(teamPanel != null)
			{
				Destroy(teamPanel);
				teamPanel = null;
				TeamopenFlag = false;
			}
			break;
		case 46:
			if(DepotPanel != null)
			{
				Destroy(DepotPanel);
				DepotPanel = null;
				localDepot = null;
				DepotopenFlag = false;
			}
			break;
		case 67:
			if(ActivityPanel != null)
			{
				Destroy(ActivityPanel);
				ActivityPanel = null;
				_activityController = null;
				ActivityFlag = false;
			}
			break;
		case 68:
			if(PlayerPropertyPanel != null)
			{
				Destroy(PlayerPropertyPanel);
				PlayerPropertyPanel = null;
				PlayerProperty = null;
				PlayerPropertyFlag = false;
			}
			break;
		case 66:
			if(SellPanel != null)
			{
				Destroy(SellPanel);
				SellPanel = null;
				mSellPanel = null;
				SellFlag = false;
				_xmlDataParse.mIsSell = false;
			}
			break;
		case 64:
			if(TransactionPanel != null)
			{
				// A non-empty mTradeTarget means a trade is still set, so CloseTrade is called
				// before the window is destroyed.
				if(Global.mInterClient.mMainCharacter.mTradeTarget != string.Empty)
				{
					Global.mInterClient.CloseTrade();
				}
				Destroy(TransactionPanel);
				TransactionPanel = null;
				TransactionObj = null;
				TransactionFlag = false;
			}
			break;
		case 5:
			if(SkillPanelObj != null)
			{
				// enterSkillSelect is called on the component while SkillPanelObj still refers to
				// it, before the reference is cleared.
				SkillPanelObj.enterSkillSelect();
				Destroy(skillPanel);
				skillPanel = null;
				SkillPanelObj = null;
				SkillopenFlag = false;
				if(GuildTipsFlag && guildTipsPanel != null)
				{
					GuildTips guildClose = guildTipsPanel.GetComponent<GuildTips>();
					if(guildClose.mType == GuildTips.GuildType.OpenSkill)
					{
						DestroyGuildTipsPanel();
					}	
				}
			}
			break;
		case 6:
			if(smelterPanel != null)
			{
				// Smelter's own PanelOut runs before its GameObject is destroyed.
				Smelter smelter = smelterPanel.GetComponent<Smelter>();
				smelter.PanelOut();
				Destroy(smelterPanel);
				smelterPanel = null;
				SmelteropenFlag = false;
				if(GuildTipsFlag && guildTipsPanel != null)
				{
					GuildTips guildClose = guildTipsPanel.GetComponent<GuildTips>();
					if(guildClose.mType == GuildTips.GuildType.QiangHuaGuild)
					{
						DestroyGuildTipsPanel();
					}	
				}
				// Only when DisplayMap.mTarget exists does this refresh its star level and also
				// drop the smelter tips panel, the same cleanup state 55 does. Without a target,
				// the tips panel is left open.
				if(DisplayMap.mTarget != null)
				{
					DisplayMap.mTarget.CheckStarLevel();
					
					if(smelterTipsPanel != null)
					{
						Destroy(smelterTipsPanel);
						smelterTipsPanel = null;
						SmelterTipsFlag = false;
					}
				}
			}
			break;
		case 7:
			if(spiritPanel != null)
			{
				Destroy(spiritPanel);
				spiritPanel = null;
				spiritPanelObj = null;
				SpiritopenFlag = false;	
			}
			break;
		case 8:
			if(rankingPanel != null)
			{
				Destroy(rankingPanel);
				rankingPanel = null;
				RankopenFlag = false;
			}
			break;
		case 47:
			if(VIPPanel != null)
			{
				Destroy(VIPPanel);
				VIPPanel = null;
				vipopenFlag = false;	
			}
			break;
		case 13:
			if(BMPPanel != null)
			{
				Destroy(BMPPanel);
				BMPPanel = null;
				bmpopenFlag = false;
			}
			break;
		case 14:
			if(FUNPanel != null)
			{
				Destroy(FUNPanel);
				FUNPanel = null;
				funopenFlag = false;
			}
			break;
		case 9:
			if(mallPanel != null)
			{
				// Moves JiaZai back to the local origin, all three axes, when this panel closes.
				JiaZai.transform.localPosition = Vector3.zero;
				Destroy(mallPanel);
				mallPanel = null;
				MallopenFlag = false;	
			}
			break;
		case 10:
			if(guildPanel != null)
			{
				Destroy(guildPanel);
				guildPanel = null;
				GuildopenFlag = false;	
				// For an OpenGuild tip, DestroyGuildTipsPanel is not called here. Instead a
				// QUITGUILDTIPS message is sent through uiToui.
				if(GuildTipsFlag && guildTipsPanel != null)
				{
					GuildTips guildClose = guildTipsPanel.GetComponent<GuildTips>();
					if(guildClose.mType == GuildTips.GuildType.OpenGuild)
					{
						GarteRel.Msgparam mParam = new GarteRel.Msgparam();
						mParam.msgType = UIMsgType.QUITGUILDTIPS;
						uiToui(mParam);
					}	
				}
			}
			break;
		case 11:
			if(settingPanel != null)
			{
				SettingPanelController script = settingPanel.GetComponent<SettingPanelController>();
				if(script != null)
				{
					script.ClosePanel();
				}
				Destroy(settingPanel);
				settingPanel = null;
				mSettingTran = null;
				SetopenFlag = false;	
			}
			break;
		case 12:
			if(chatPanel != null)
			{
				Destroy(chatPanel);
				chatPanel = null;
				ChatopneFlag = false;
			}
			break;
		case 39:
			if(spriteTowerPanel != null)
			{
				Destroy(spriteTowerPanel);
				spriteTowerPanel = null;
				SpriteToweropenFlag = false;	
			}
			break;
		case 40:
			if(npcMapPanel != null)
			{
				Destroy(npcMapPanel);
				npcMapPanel = null;
				NpcMapopenFlag = false;	
			}
			break;
		case 41:
			if(hookPanel != null)
			{
				Destroy(hookPanel);
				hookPanel = null;
				HookopenFlag = false;	
			}
			break;
		case 42:
			if(giftPanel != null)
			{
				Destroy(giftPanel);
				giftPanel = null;
				GiftopenFlag = false;	
			}
			break;
		case 34:
			if(GameInstPanel != null)
			{
				Destroy(GameInstPanel);
				GameInstPanel = null;
			}
			break;
		case 44:
			// The dialog controllers are deactivated rather than destroyed. The normal dialog has
			// its tween stopped and data cleared first. The special dialog is deactivated only
			// when the normal one is not active.
			if(_dialogController.gameObject.activeSelf)
			{
				_dialogController.StopItween();
				_dialogController.CleanData();
				_dialogController.gameObject.SetActive(false);
				// When mShowXunzhang is set, _ChatMessage.ShowItemPanel is destroyed together with
				// the dialog.
				if(DisplayMap.mShowXunzhang)
				{
					if(_ChatMessage.ShowItemPanel != null)
					{
						Destroy(_ChatMessage.ShowItemPanel);
						_ChatMessage.ShowItemPanel = null;
					}
				}
			}
			else if(_dialogControllerSpecial.gameObject.activeSelf)
			{
				_dialogControllerSpecial.gameObject.SetActive(false);
			}
			break;
		case 43:
			if(taskPanel != null)
			{
				Destroy(taskPanel);
				taskPanel = null;
				TaskopenFlag = false;	
			}
			break;
		case 16:
			if(toastPanel != null)
			{
				Destroy(toastPanel);
				toastPanel = null;
				ToastopenFlag = false;	
			}
			break;
		case 25:
			if(rchdPanel != null)
			{
				Destroy(rchdPanel);
				rchdPanel = null;
				RCHDopenFlag = false;
			}
			break;
		case 69:
			if( tesewanfaPanel != null)
			{
				Destroy(tesewanfaPanel);
				tesewanfaPanel = null;
				TesewanfaPanelopenFlag = false;
				// TesewanfaReady returns to 0 along with the flag, as BossReady does in state 88.
				TesewanfaReady = 0;
			}
			break;
		case 88:
			if(BOSSPanel != null)
			{
				Destroy(BOSSPanel);
				BOSSPanel = null;	
				bossOpenFlag = false;
				BossReady = 0;
				
			}
			break;
		case 38:
			if( bonusPanel != null)
			{
				Destroy(bonusPanel);
				bonusPanel = null;
				bonusopenFlag = false;
			}
			break;
		case 17:
			if( BonusItemPanel != null)
			{
				Destroy(BonusItemPanel);
				BonusItemPanel = null;
				bonusitemopenFlag = false;
			}
			break;
		case 61:
			if(sevendayPanel != null)
			{
				Destroy(sevendayPanel);
				sevendayPanel = null;
				sevendayFlag = false;
			}
			break;
		case 80:
			if(CzJlPanel != null)
			{
				Destroy(CzJlPanel);
				CzJlPanel = null;
				CzJlFlag = false;
			}
			break;
		case 62:
			if(everydayPanel != null)
			{
				Destroy(everydayPanel);
				everydayPanel = null;
				everydayFlag = false;
				mSignIn = null;
				if(GuildTipsFlag && guildTipsPanel != null)
				{
					GuildTips guildClose = guildTipsPanel.GetComponent<GuildTips>();
					if(guildClose.mType == GuildTips.GuildType.SignInGuild)
					{
						DestroyGuildTipsPanel();
					}	
				}
			}
			break;
		case 70:
			if(shenqiPanel != null)
			{
				Destroy(shenqiPanel);
				shenqiPanel = null;
				shenqiFlag = false;
			}
			break;
		case 71:
			if(shouchongPanel != null)
			{
				Destroy(shouchongPanel);
				shouchongPanel = null;
				shouchongFlag = false;
			}
			break;
		case 74:
			if(svipPanel != null)
			{
				Destroy(svipPanel);
				svipPanel = null;
				svipFlag = false;
			}
			break;
		case 72:
			if(chaozhiPanel != null)
			{
				Destroy(chaozhiPanel);
				chaozhiPanel = null;
				chaozhiFlag = false;
			}
			break;
		case 15:
			if(bonusdepotPanel != null)
			{
				Destroy(bonusdepotPanel);
				bonusdepotPanel = null;
				mBonusDepot = null;
				bonusdepotopenFlag = false;
			}
			break;
		case 19:
			if(qhlbPanel != null)
			{
				Destroy(qhlbPanel);
				qhlbPanel = null;
				QHLBopenFlag = false;
			}
			break;
		case 23:
			if(zgbqPanel != null)
			{
				Destroy(zgbqPanel);
				zgbqPanel = null;
				ZGBQopenFlag = false;
			}
			break;
		case 24:
			if(zzhyPanel != null)
			{
				Destroy(zzhyPanel);
				zzhyPanel = null;
				ZZHYopenFlag = false;
			}
			break;
		case 21:
			if(zjjnPanel != null)
			{
				Destroy(zjjnPanel);
				zjjnPanel = null;
				ZJJNopenFlag = false;
			}
			break;
		case 20:
			if(kfylPanel != null)
			{
				Destroy(kfylPanel);
				kfylPanel = null;
				KFYLopenFlag = false;
			}
			break;
		case 22:
			if(qwfwPanel != null)
			{
				Destroy(qwfwPanel);
				qwfwPanel = null;
				QWFWopenFlag = false;
			}
			break;
		case 60:
			if(livenessPanel != null)
			{
				Destroy(livenessPanel);
				livenessPanel = null;
				LivenessFlag = false;
			}
			break;
		case 65:
			if(transferPanel != null)
			{
				Destroy(transferPanel);
				transferPanel = null;
				transferFlag = false;
			}
			break;
		case 73:
			if(kaifuPanel != null)
			{
				// Only x is reset and y and z are kept; for example, (120, -40, 0) becomes (0,
				// -40, 0).
				JiaZai.transform.localPosition = new Vector3(0, JiaZai.transform.localPosition.y, JiaZai.transform.localPosition.z);
				Destroy(kaifuPanel);
				kaifuPanel = null;
				kaifuController = null;
				KaifuPanelFlag = false;
			}
			break;
		case 76:
			if(jijinPanel != null)
			{
				Destroy(jijinPanel);
				jijinPanel = null;
				JiJinFlag = false;
			}
			break;
		case 52:
			if(SIHUOPanel != null)
			{
				Destroy(SIHUOPanel);
				SIHUOPanel = null;
				sihuoFlag = false;
			}
			break;
		case 45:
			if(emailPanel != null)
			{
				Destroy(emailPanel);
				emailPanel = null;
				EmailFlag = false;
			}
			break;
		case 18:
			if(fuliPanel != null)
			{
				// The Fuli component is taken before the reference is cleared because its State
				// chooses which guide tip to close. State 0 closes a LevelGift tip, State 2 an
				// OnLineGift tip, and any other State leaves the tip open.
				Fuli fuli = fuliPanel.GetComponent<Fuli>();
				Destroy(fuliPanel);
				fuliPanel = null;
				fuliFlag = false;
				if(GuildTipsFlag && guildTipsPanel != null)
				{
					GuildTips guildClose = guildTipsPanel.GetComponent<GuildTips>();
					 switch(fuli.State)
					 {
						case 0:
							if(guildClose.mType == GuildTips.GuildType.LevelGift)
							{
								DestroyGuildTipsPanel();
							}
						break;
						case 2:
							if(guildClose.mType == GuildTips.GuildType.OnLineGift)
							{
								DestroyGuildTipsPanel();
							}
						break;				 
					 }
				}
			}
			break;
		case 51:
			if(JYPanel != null)
			{
				Destroy(JYPanel);
				JYPanel = null;
				jyopenFlag = false;
			}
			break;
		case 77:
			if(rechargeActivityPanel != null)
			{
				Destroy(rechargeActivityPanel);
				rechargeActivityPanel = null;
				rechargeActivity = null;
				rechargeActivityFlag = false;
			}
			break;
		case 78:
			if(offLinePanel != null)
			{
				Destroy(offLinePanel);
				offLinePanel = null;
				offline = null;
				offLineFlag = false;
				// OffLineBackState is set to -1, not 0, when this panel closes.
				OffLineBackState = -1;
			}
			break;
		case 79:
			if(MountPanel != null)
			{
				// Six mount animations are released, "mount/mount/1" through "mount/mount/6", as i
				// runs from 1 to 6.
				if(mount.mLoader != null)
				{
					string path = null;
					for(int i = 1; i < 7; i ++)
					{
						path = "mount/mount/" + i;
						mount.mLoader.DestroyedAnim(path);
					}
				}
				Destroy(MountPanel);
				MountPanel = null;
				mount = null;
				MountFlag = false;
			}
			break;
		case 81:
			if(ZhuanshengPanel != null)
			{
				Destroy(ZhuanshengPanel);
				ZhuanshengPanel = null;
				ZhuanShengShiZheFlag = false;
			}
			break;
		case 84:
			if(eightDiagramsPanel!=null)
			{
				Destroy(eightDiagramsPanel);
				eightDiagramsPanel = null;
				eightDiagramsOpenFlag = false;
			}
			break;
		case 86:
			if(impHegemonyPanel!=null)
			{
				Destroy(impHegemonyPanel);
				impHegemonyPanel = null;
				impHegemonyOpenFlag = false;
			}
			break;
		// State 91 clears only the reference; no flag is touched.
		case 91:
			if( jylPanel != null )
			{
				Destroy(jylPanel);
				jylPanel = null;
			}
			break;
		default:
			break;
		}
		// Runs after the switch for every state, so NewRiChangPanel is closed whenever any panel
		// closes, if it exists.
		if(NewRiChangPanel != null)
		{
			NewRiChangPanel.CloseNewRiChang();
		}
		// UIPanelState is reset only after the switch, which needs the old value. Since 0 matches
		// no case, a repeated call does nothing panel-specific.
		UIPanelState = 0;

		// The background's tween is stopped first so it cannot overwrite the scale and position
		// set next. The background then returns to scale one at z -50 before being hidden.
		iTween.Stop(Windows_BG.gameObject);
		Windows_BG.gameObject.transform.localScale = Vector3.one;
		Windows_BG.gameObject.transform.localPosition = new Vector3(0, 0, -50);
		_BGController.HideBG();
		// The _GamePanelOut target becomes QUITOTHERPANEL and its message parameter is emptied.
		_GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITOTHERPANEL;
		_GamePanelOut.quitMsgParam = string.Empty;
		JiaZai.SetActive(false);
		// UnloadUnusedAssets releases assets nothing references any more, and GC.Collect forces a
		// managed collection. Both take time, which is why callers can pass false.
		if(gc_clean)
		{
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}

	/// <summary>
	/// Deletes the asset URL mapped to a panel state through AssetManager. The _ignoreList check
	/// comes first, so an ignored state is never deleted even if it has a URL. A state missing from
	/// stateUrlMap does nothing.
	/// </summary>
	private void UnloadAsset(int state)
	{
		if(_ignoreList.Contains(state))
		{
			return;
		}
		if(stateUrlMap.ContainsKey(state))
		{
			AssetManager.Instance().Del(stateUrlMap[state]);
		}
	}

	/// <summary>
	/// Runs only when both GuildTipsFlag and guildTipsPanel are set, so repeated calls are
	/// harmless. The GuildTips component is taken before the reference is cleared because its mType
	/// drives every step below.
	/// </summary>
	public void DestroyGuildTipsPanel()
	{
		if(GuildTipsFlag && guildTipsPanel != null)
		{
			GuildTips guildClose = guildTipsPanel.GetComponent<GuildTips>();
			Destroy(guildTipsPanel);
			guildTipsPanel = null;
			GuildTipsFlag = false;
			bool clearTask = true;
			// Several tip types store the main character's name under their own PlayerPrefs key,
			// for example "mSignTips" for SignInGuild. OpenSpirit and AutoHook send a server
			// script instead. LeaveFB only clears clearTask. Any other type does nothing in this
			// switch.
			switch(guildClose.mType)
			{
			case GuildTips.GuildType.SignInGuild:
				PlayerPrefs.SetString("mSignTips",Global.mInterClient.mMainCharacter.mName);
				break;
			case GuildTips.GuildType.OneKeySell:
				PlayerPrefs.SetString("mPortableTips", Global.mInterClient.mMainCharacter.mName);
				break;
			case GuildTips.GuildType.LevelGift:
				PlayerPrefs.SetString("mLevelTips", Global.mInterClient.mMainCharacter.mName);
				break;
			case GuildTips.GuildType.OnLineGift:
				PlayerPrefs.SetString("mOnLineTips", Global.mInterClient.mMainCharacter.mName);
				break;
			case GuildTips.GuildType.OpenGuild:
				PlayerPrefs.SetString("mGuildTips", Global.mInterClient.mMainCharacter.mName);
				break;
			case GuildTips.GuildType.OpenSkill:
				PlayerPrefs.SetString("mSkillTips", Global.mInterClient.mMainCharacter.mName);
				break;
			case GuildTips.GuildType.OpenMount:
				PlayerPrefs.SetString("mMountTips", Global.mInterClient.mMainCharacter.mName);
				break;
			case GuildTips.GuildType.OpenSpirit:
				Global.mInterClient.ServerScript("ys");
				break;
			case GuildTips.GuildType.LeaveFB:
				clearTask = false;
				break;
			case GuildTips.GuildType.AutoHook:
				Global.mInterClient.ServerScript("autofight");
				break;
			}
			// A nonzero FightStateInGuild is copied back to DisplayMap and target finding
			// restarts. Otherwise task fetching restarts, but only if task 150 is in mTaskMap and
			// the tip was neither AutoHook nor LeaveFB. FightStateInGuild is then zeroed on both
			// paths.
			if(FightStateInGuild != 0)
			{
				DisplayMap.mAutoFightState = FightStateInGuild;
				DisplayMap.mStartFindTarget = true;
			}
			else
			{
				if(_xmlDataParse.mTaskMap.ContainsKey(150) && guildClose.mType != GuildTips.GuildType.AutoHook && clearTask)
				{
					_xmlDataParse.StartToGetTask();
				}
			}
			FightStateInGuild = 0;
			
			// NewFunctionNoticeController is shown only when it has an instance.
			if(NewFunctionNoticeController.Instance != null)
			{
				NewFunctionNoticeController.Instance.Show();
			}
			if(!TaskArrows.activeSelf)
			{
				TaskArrows.SetActive(true);
			}
			// The hotkey is reopened only if HotKeyStateInGuild was set and OpenHotkey is off.
			// HotKeyStateInGuild is cleared only in that branch.
			if(HotKeyStateInGuild && !mHotKey.OpenHotkey)
			{
				mHotKey.OpenHotkey = true;
				HotKeyStateInGuild = false;
			}
		}
	}
}
