/*
 * Reacts to game and network events on the main game screen. Each handler takes a payload passed
 * as object, usually a Dictionary or a boxed number, casts it, and then updates open panels, the
 * rotary buttons, the shortcut bar or the display map, or sends a GarteRel.Msgparam on through
 * uiToui. Ghost lookups use the string form of a uint id as the key into
 * Global.mInterClient.mMap.mGhosts, and they lock that dictionary first. dataLoadOk sends a loaded
 * url, chosen by its type, to the panel that shows it, and only if that panel still exists.
 * Delayed server requests run as coroutines that wait a fixed time.
 */
using System;
using System.Runtime.InteropServices;
using InterMsg;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class UIMsgReceive : MonoBehaviour {

	/// <summary>
	/// 更新VIP时间
	/// </summary>
	void UpdateVIPTime() 
	{
		// Once VIPTIME is at or below zero, this gate stops every later recalculation, so the
		// expiry branch below runs only once per countdown.
		if (VIPTIME > 0) 
		{
			if(Global.mInterClient != null && Global.mInterClient.mMainCharacter!= null)
			{
				// DateTime ticks are 100 ns units, so dividing the elapsed ticks by 10,000,000
				// gives whole seconds. For example, VIPTIMELIMIT 3600, 600 s since LoginTime and
				// mLoadtime 0 give VIPTIME 3000.
				Timenow = System.DateTime.Now.ToUniversalTime().Ticks;
				VIPTIME = VIPTIMELIMIT - (int)((Timenow - LoginTime) / 10000000) - Global.mInterClient.mMainCharacter.mLoadtime;
				// On expiry the current VIP info is requested from the client. The decrement then
				// keeps VIPTIME at or below zero (0 becomes -1), which closes the outer gate.
				if(VIPTIME < 1)
				{
					Global.mInterClient.GetVipinfo(((InterGhost)Global.mInterClient.mMainCharacter).mVip);
					VIPTIME--;
				}
			}
		}
	}

	void DisconnectNet()
	{
		// A camera resize in progress is cancelled and the orthographic size is reset to 1 before
		// any tip is shown.
		if(DisplayMap.ChangeCameraSize == true)
		{
			LoginController.startChange = false;
			UICamera.mainCamera.orthographicSize = 1;
		}
		//断开了之后能返回登录界面·游戏都没开始，所以直接重登
		if(DisplayMap.mTarget == null)
		{
			// With no display target yet, the player is told there is no network instead of being
			// offered a reconnect.
			GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
			msgparam.msgType = UIMsgType.SHOWNONETWORKTIPS;
			uiToui(msgparam);
		}
		else{
		
			// In game, the connect state is set to 5 before the reconnect prompt is shown.
			DisplayMap.mConnectState = 5;
			ShowConnectAgainTips();
		}
			
	}

	/// <summary>
	/// 活动完成度更新
	/// </summary>
	/// <param name="param">Parameter.</param>
	void processActivityLevelChange(object param)
	{
		if(param != null)
		{
			// The keys "allpoint", "addtype", "addpoint" and "addCnt" are read with direct casts,
			// so each one the chosen branch uses must be present with the matching type.
			Dictionary<string,object> activityChangeObj = param as Dictionary<string,object>;
			DisplayMap.mAllActivityLevelPoint = (int)activityChangeObj["allpoint"];
			if(livenessPanel != null)
			{
				LivenessController tmpLivenessController = livenessPanel.GetComponent<LivenessController>();
				if(tmpLivenessController != null)
				{
					tmpLivenessController.UpdateLiveness();
				}
			}
			// An empty addtype means the payload only carries the new maximum in addCnt. Any other
			// addtype updates the display for the current total.
			if((string)activityChangeObj["addtype"] != string.Empty)
			{
				//只有操作才有飘动数值，千万不要加动画，调度之前已经加过了
				if((int)activityChangeObj["addpoint"] > 0)
				{
					//加点,飘动数值
					_xmlDataParse.doAddLivenessAnim((int)activityChangeObj["addpoint"]);
					// A positive gain plays the floating number animation and records the amount.
					// Otherwise only the progress bar clip is moved.
					Liveaddpoint = (int)activityChangeObj["addpoint"];
				}
				else
				{
					//计算活跃进度条
					float liveff = -80 + DisplayMap.mAllActivityLevelPoint/220.0f*80;
					// Only the y of the clip range changes, mapping 0..220 points onto -80..0. For
					// example, 110 points give -80 + 0.5*80 = -40.
					_xmlDataParse.mLivenessPanel.clipRange = new Vector4(_xmlDataParse.mLivenessPanel.clipRange.x,liveff,_xmlDataParse.mLivenessPanel.clipRange.z,_xmlDataParse.mLivenessPanel.clipRange.w);
				}
			}
			else
			{
				DisplayMap.mMaxActivityLevelPoint = (int)activityChangeObj["addCnt"];
			}
		}
	}

	IEnumerator CheckOffLine()
	{
		// The wait is 2 s plus the login loading time, so the offline request goes out after the
		// loading screen.
		yield return new WaitForSeconds(2 + LoginLoadingTime);
		//离线加点
		Global.mInterClient.IconTalk("lxgj","","101");
	}
	
	IEnumerator GetSiHuo()
	{
		yield return new WaitForSeconds(30);
		Global.mInterClient.IconTalk("marketer","","init");
	}

	IEnumerator OnEnterGame()
	{
		yield return new WaitForSeconds(5);
		GameObject.Find("AF_Recieve").GetComponent<Recieve>().OnEnterGame();
	}
	
	/// <summary>
	/// Builds a fresh power-change animation between the old and new totals and refreshes the power
	/// shown in the top-left controller.
	/// </summary>
	private void ShowMainPower(object param)
	{
		Dictionary<object,object> msgparam = param as Dictionary<object,object>;
		if(msgparam != null)
		{
			if(Res_PowerAnimation != null)
			{
				int old = (int)msgparam["oldAllce"];
				int now = (int)msgparam["newAllce"];
				// No animation is shown when there was no previous total or the value did not
				// change.
				if(old == 0 || now == old)
				{
					return;
				}
				// Any animation still playing is flagged for removal, so only the newest one
				// stays.
				if(PowerAnimationObj != null)
				{
					PowerAnimationObj.mRemove = true;
				}
				GameObject tmpPower = Instantiate(Res_PowerAnimation) as GameObject;
				tmpPower.transform.parent = Windows.transform;
				// Placed 385 units left of the right anchor and 330 up from the bottom anchor, at
				// z -200 and scaled 1.3.
				tmpPower.transform.localPosition = new Vector3(rightAnchor.transform.localPosition.x - 385,DownAnchor.transform.localPosition.y + 330,-200);
				tmpPower.transform.localScale = new Vector3(1.3f,1.3f,1);
				PowerAnimationObj = tmpPower.GetComponent<PowerAnimation>();
				PowerAnimationObj.Init(old,now);
				_DisplayGround._LeftTopController.UpdatePower();
			}		
		}
	}

	/// <summary>
	/// 显示摇杆（只对从设置界面确认时再开启检测）
	/// </summary>
	void ShowJoystic()
	{
		// The flag is a one-shot: it is cleared here, so the joystick visibility is only applied
		// once after each confirmation.
		if(UISettingPanel.isCheckJoystatic)
		{
			UISettingPanel.isCheckJoystatic = false;
			if(UISettingPanel.isShowJoystick)
			{
				Joystick.gameObject.SetActive(true);
			}
			else
			{
				Joystick.gameObject.SetActive(false);
			}
		}
	}

	void UpdateRotary(object param)
	{
		Dictionary<object,object> msgparam = (Dictionary<object,object>)param;
		// The payload must be a Dictionary<object,object> holding an int under "skill_type". A
		// direct cast is used, so any other type throws.
		int _skill_type = (int)msgparam["skill_type"];
		Rotary.CheckActive(_skill_type);
	}

	void AddRotary(object param)
	{
		Dictionary<string, int> msgparam = param as Dictionary<string, int>;
		if(msgparam != null)
		{
			int Type_Id = msgparam["Type_Id"];
			int _pos = msgparam["Item_Pos"];
			int _Button_Type = msgparam["Button_Type"];
			int _IconID = msgparam["IconID"];
			int _Button_pos = msgparam["Button_Pos"];
			int _coverState = msgparam["Cover"];
			// Cover 1 overwrites whatever button sits at Button_Pos. Otherwise the slot is filled
			// only when it is empty (ButtonID 0). Either way a change is saved immediately.
			if(_coverState == 1)
			{
				Rotary.ButtonTrans[_Button_pos].SetButton(Type_Id, _Button_Type, _pos, _IconID);
				Rotary.saveSet();
			}
			else
			{
				if(Rotary.ButtonTrans[_Button_pos].ButtonID == 0)
				{
					Rotary.ButtonTrans[_Button_pos].SetButton(Type_Id, _Button_Type, _pos, _IconID);
					Rotary.saveSet();
				}
			}
		}
	}

	void AddSkillEffect(object param)
	{
		Dictionary<string,object> paramObjs = param as Dictionary<string,object>;
		if(paramObjs != null)
		{
			// CheckVacancy returns -1 when there is no free slot, and then no effect is shown.
			int rt = Rotary.CheckVacancy();
			if(rt == -1)
			{
				return;
			}
			else
			{
				Rotary.ShowAddSkillEffect(rt,(int)paramObjs["SkillID"],(Vector3)paramObjs["Pos"]);
			}
		}
	}


	void ShortcutBar(int _num)
	{
		mShortcutBar.ShowPanel(_num);
	}
	/// <summary>
	/// Looks for message values that embed a far NPC dialog and opens it, then handles the HDTS and
	/// confirm_game tags in the "msg" entry when RecPKHDTS is set.
	/// </summary>
	void CheckPLAYERTalk(object msg)
	{
		Dictionary<object,object> temObject = msg as Dictionary<object,object>;
		foreach(KeyValuePair<object,object> _data in temObject)
		{
			string _Str = _data.Value.ToString();
			if(_Str.Contains("far_npc")&&_Str.Contains("{"))
			{
				// Text from the first "{" onward is the dialog body. The prefix, with its
				// whitespace removed and its first and last characters dropped, is split on ':'
				// and then '_'. For example, "<a:b_7>{...}" gives title "b" and id 7. When the id
				// text is not a number, TryParse leaves it at 0.
				int _index = _Str.IndexOf("{");
				string _left = _Str.Substring(_index);
				string _rigth = _Str.Substring(0,_index);
				_rigth = _rigth.Replace(" ","").Replace("\n","").Replace("\r","").Replace("\t","");
				_rigth = _rigth.Substring(1,_rigth.Length-2);
				string[] _tmpNPC = _rigth.Split(':');
				_tmpNPC = _tmpNPC[1].Split('_');
				int _tmpNum =0;
				int.TryParse(_tmpNPC[1],out _tmpNum);
				uint _npcID = (uint)_tmpNum;
				_xmlDataParse.GetTalkData(_tmpNPC[0],_left,_npcID);
			}
		}
		// HDTS tips are only taken when the main character is above level 1. The confirm_game
		// branch is checked only when the HDTS branch is not taken.
		if(RecPKHDTS)
		{
			string temp = (string)temObject["msg"];
			if(((InterGhost)Global.mInterClient.mMainCharacter).mLevel > 1 && temp.Contains("<HDTS>"))
			{
				temp = temp.Replace("<HDTS>","");
				float _wait = 0;
				if(loadingPanel != null)
				{
					// While the loading panel exists, the tip is held back until one second after
					// the loading time.
					_wait = LoginLoadingTime + 1;
				}
				StartCoroutine(SendHDTS((int)temObject["seed"],temp,_wait));
			}
			else if(temp.Contains("<confirm_game>"))
			{
				temp = temp.Replace("<confirm_game>","");
				JYLPanel.LoadJYLPanelParam _param = JYLPanel.MakeJYLPanelParam(temObject, temp);
				// With the panel open the message is added to it directly. Otherwise it is queued
				// and only the head icon is shown.
				if(jylPanel != null)
				{
					jylPanel.GetComponent<JYLPanel>().AddMsg(_param);
				}
				else
				{
					JYLPanel.AddParam(_param);
					string iconStr = JYLPanel.GetHeadParam(_param);
					_GamePanelController.ShowJYLIcon(iconStr);
				}
			}
		}
	}

	IEnumerator SendHDTS(int seed,string param,float wait = 0)
	{
		yield return new WaitForSeconds(wait);
		GarteRel.Msgparam Msg = new GarteRel.Msgparam();
		Msg.msgType = UIMsgType.ADDHDTSTIPS;
		// The seed is stored in HDTSSeed before the tip message is sent, so the receiver of
		// ADDHDTSTIPS can read it.
		HDTSSeed = seed;
		Msg.param = param;
		uiToui(Msg);
	}

	void processNPCTalk(object param)
	{
		Dictionary<object,object> _param = param as Dictionary<object,object>;
		if(_param != null)
		{
			// Every key here is read with a direct cast, so srcid must be a uint and flags and
			// param must be ints, or the cast throws.
			uint _npcID = (uint)_param["srcid"];
			int _flag = (int)_param["flags"];
			int _dialog_Param = (int)_param["param"];
			string _title = (string)_param["title"];
			string _msg = (string)_param["msg"];
			_xmlDataParse.GetTalkData(_title,_msg,_npcID);
		}
	}

	void InsertTask(object param)
	{
		InterTask _param = param as InterTask;
		string _name = _param.mName;
		// The task name is cut at its first space. For example, "Name Extra" becomes "Name".
		if(_name.Contains(" "))
		{
			_name = _name.Substring(0,_name.IndexOf(" "));
		}
		_xmlDataParse.GetTaskData(_param.mShortDesp,_name,_param.mTaskID,_param.mState,_param.mParam_1,_param.mParam_2,
		                          _param.mParam_3,_param.mParam_4);
	}

	void processNameAdd(object param)
	{
		// The payload is a boxed uint id. The ghost data and its display object must both exist
		// before the name is set.
		uint _loc5 = (uint)param;
		
		lock (Global.mInterClient.mMap.mGhosts)
		{
			if (DisplayMap.mLayerMid != null && Global.mInterClient != null && Global.mInterClient.mMap.mGhosts.ContainsKey(_loc5.ToString()) && DisplayMap.mLayerMid.find_object(_loc5) != null)
			{
				DisplayMap.SetGhostName(Global.mInterClient.mMap.mGhosts[_loc5.ToString()], (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(_loc5));
			}
		}
	}

	void processNewFunction(object param)
	{
		Dictionary<string,object> tempParam = param as Dictionary<string,object>;

		int mFlag = (int)tempParam["flag"];                     
		string _Icon  = (string)tempParam["Icon"];
		string _msg  = (string)tempParam["msg"];                                     
		string _msgDetail = (string)tempParam["msgDetail"];                                   
		// FunPreNotice receives every message before the flag is checked. Flag 1 marks one of the
		// listed icons as a new function, and flag 2 confirms it.
		FunPreNotice.ReceiveFunctionMsg(tempParam);
		switch(mFlag)
		{
		case 0:
			break;
		case 1:
			switch(_Icon)
			{
			case "技能系统":
			case "翅膀系统":
			case "装备强化":
			case "元神系统":
			case "VIP":
			case "坐骑系统":
			case "勋章系统":
			case "公会系统":
			case "排行系统":
				mShortcutBar.ShowNewFunction(_Icon);
				break;
			default:
				break;
			}
			break;
		case 2:
			switch(_Icon)
			{
			case "技能系统":
			case "翅膀系统":
			case "装备强化":
			case "元神系统":
			case "VIP":
			case "坐骑系统":
			case "勋章系统":
			case "公会系统":
			case "排行系统":
				mShortcutBar.ConfirmNewFunction(_Icon);
				break;
			// Flag 2 for this icon also enables use of the feature on the display map.
			case "小飞鞋":
				DisplayMap.CouldUseFeiXie = true;			
				break;
			default:
				break;
			}
			break;
		default:
			break;
		}	
	}

	void processSevenDayWindown(object param)
	{
		int _msgType = (int)param;
		GarteRel.Msgparam m_param = new GarteRel.Msgparam();
		// A value that matches no case builds a Msgparam but sends nothing.
		switch(_msgType)
		{
		case 100:
			ShowJiHuo = 0;
			break;
		case 220:		
			m_param.msgType = UIMsgType.ADDVIPALERTTIPS;
			uiToui(m_param);
			break;
		case 53:
			m_param.msgType = UIMsgType.SHOW_IMPERIALHEGEMONY_PANEL;
			m_param.msgDirection = 0;
			uiToui(m_param);
			break;
		case 300:
			// Case 300 rebuilds the add-point panel only while OldCharPoint is set. Any existing
			// panel is destroyed first, and clearing OldCharPoint makes a repeated 300 do nothing
			// until it is set again.
			if(!string.IsNullOrEmpty(OldCharPoint))
			{
				if(mAddPointPanel!=null) mAddPointPanel.On_Destroy();
				GameObject tmp = Instantiate(Resources.Load("AddPanel/AddPointPanel",typeof(GameObject)) as GameObject) as GameObject;
				tmp.transform.parent = Windows.transform;
				tmp.transform.localPosition = Vector3.zero;
				tmp.transform.localScale = Vector3.one;
				mAddPointPanel = tmp.GetComponent<AddPoint>();
				mAddPointPanel.SetParam();
				OldCharPoint = "";
			}
			break;
		}
	}

	void processPreLoad(object param)
	{
		int _index = (int)param;
		// Values strictly between 100000 and 200000 are asset indices offset by 100000. For
		// example, 100042 preloads asset 42. 100000 itself falls through to the switch.
		if(_index > 100000 && _index < 200000)
		{
			PreLoadSystem _temp = GameObject.Find("PreLoadSystem").GetComponent<PreLoadSystem>();
			_temp.PreLoadAsset(_index - 100000);
		}
		else
		{
			GarteRel.Msgparam tempMsgparam;
			switch(_index)
			{
			case 100:
				tempMsgparam = new GarteRel.Msgparam();
				tempMsgparam.msgType = UIMsgType.SHOWSDEPOTPANEL;
				uiToui(tempMsgparam);
				break;
			}
		}
	}
	
	void dataLoadOk(object param)
	{
		GarteRel.NetData _param = param as GarteRel.NetData;
		// The type decides which panel gets the url. Most cases check that the target panel still
		// exists, so results that arrive after a panel closed are dropped.
		switch(_param.type)
		{
		case 1026:
			// Only the first open panel in this order is updated: equipment, sell, bonus depot,
			// then personal depot.
			if(equipPanel != null && EquipPanelObj != null)
			{
				EquipPanelObj.Update_EquipIcon(_param.url);
			}
			//出售面板
			else if(SellPanel != null && mSellPanel != null)
			{
				mSellPanel.Update_EquipIcon(_param.url);
			}
			//更新奖励物品图片
			else if(bonusdepotPanel != null && mBonusDepot != null)
			{
				mBonusDepot.Update_EquipIcon(_param.url);
			}
			//更新 个人仓库物品图片
			else if(DepotPanel != null && localDepot != null)
			{
				localDepot.Update_EquipIcon(_param.url);
			}
			break;
		case 1045:
			if(bonusPanel != null)
			{
				TreasureDig _temp = bonusPanel.GetComponent<TreasureDig>();
				_temp.Update_Icon(_param.url);
			}
			break;
		case 1060:
			if(BonusItemPanel != null)
			{
				TreasureItem _temp = BonusItemPanel.GetComponent<TreasureItem>();
				_temp.Update_Icon(_param.url);
			}
			break;
		case 1058:
			if(JYPanel != null)
			{
				JYGift _temp = JYPanel.GetComponent<JYGift>();
				_temp.Update_Icon(_param.url);
			}
			break;
		case 1059:
			if(SIHUOPanel != null)
			{
				SiHuo _temp_ = SIHUOPanel.GetComponent<SiHuo>();
				_temp_.Update_Icon(_param.url);
			}
			break;
		case 1046:
			if(sevendayPanel != null)
			{
				SevenDay _tmpSevenday = sevendayPanel.GetComponent<SevenDay>();
				for(int i = 0;i<_tmpSevenday.mObjList.Count;i++)
				{
					_tmpSevenday.mObjList[i].GetComponent<SevenDayObj>().Update_Icon(_param.url);
				}
			}
			break;
		case 1047:
			if(fuliPanel != null)
			{
				Fuli _tmpFuli = fuliPanel.GetComponent<Fuli>();
				for(int i = 0;i<_tmpFuli.mObjList.Count;i++)
				{
					_tmpFuli.mObjList[i].GetComponent<Fuliobj>().Update_Icon(_param.url);
				}
			}
			break;
		case 1057:
			if(everydayPanel != null)
			{
				EveryDay _tmpEveryday = everydayPanel.GetComponent<EveryDay>();
				_tmpEveryday.Update_Icon(_param.url);
			}
			break;
		case 1048:
			if(shouchongPanel != null)
			{
				ShouChong _tmpShouChong = shouchongPanel.GetComponent<ShouChong>();
				_tmpShouChong.Update_Icon(_param.url);
			}
			break;
		case 1056:
			if(CzJlPanel != null)
			{
				SevenDayCz _tmpCZ = CzJlPanel.GetComponent<SevenDayCz>();
				for(int i = 0;i<_tmpCZ.mObjList.Count;i++)
				{
					_tmpCZ.mObjList[i].GetComponent<CZLB>().Update_Icon(_param.url);
				}
			}
			break;
		case 1049:
			if(chaozhiPanel != null)
			{
				ChaoZhiHaoLi _tmpSevenday = chaozhiPanel.GetComponent<ChaoZhiHaoLi>();
				_tmpSevenday.Update_Icon(_param.url);
			}
			break;
		case 14080:
			itemTipPanel.UpdataTipIcon(_param.url);
			break;
		case 1032:
			if(changItemTipsPanel != null)
			{
				ChangItemTips _temp = changItemTipsPanel.GetComponent<ChangItemTips>();
				_temp.Update_RoleIcon(_param.url);
			}
			break;
		case 1031:
			if(chatPanel != null)
			{
				Chat _temp = chatPanel.GetComponent<Chat>();
				_temp.Update_RoleIcon(_param.url);
			}
			break;
		case 1029:
			_ChatMessage.Update_RoleIcon(_param.url);
			break;
		case 1041:
			if(smelterPanel != null)
			{
				Smelter _temp = smelterPanel.GetComponent<Smelter>();
				if(_temp.ZBQHPanel != null)
				{
					QiangHua _temp_1 = _temp.ZBQHPanel.GetComponent<QiangHua>();
					_temp_1.Update_StoneIcon(_param.url);
				}
			}
			break;
		case 1042:
			if(smelterPanel != null)
			{
				Smelter _temp = smelterPanel.GetComponent<Smelter>();
				_temp.Update_ItemIcon(_param.url);
			}
			break;
		case 6408:
			if(livenessPanel != null)
			{
				LivenessController _tmpLivenessController = livenessPanel.GetComponent<LivenessController>();
				if(_tmpLivenessController != null)
				{
					_tmpLivenessController.UpdataReward();
				}
			}
			break;
		case 1282:
			if(skillPanel != null && SkillPanelObj != null)
			{
				SkillPanelObj.Update_SkillIcon(_param.url);
			}
			break;
		case 1033:
			if(activateTipsPanel != null)
			{
				ActivateTips _temp = activateTipsPanel.GetComponent<ActivateTips>();
				_temp.Update_SkillIcon(_param.url);
			}
			break;
		case 288:
			if(smelterPanel != null)
			{
				Smelter _temp = smelterPanel.GetComponent<Smelter>();
				_temp.Update_RoleIcon(_param.url);
			}
			break;
		case 4150:
			// Unlike the chains above, each open panel in this list gets the same url.
			if(qhlbPanel != null)
			{
				QHLB _temp =  qhlbPanel.GetComponent<QHLB>();
				_temp.Update_RoleIcon(_param.url);
			}
			if(zzhyPanel != null)
			{
				ZZHY _temp = zzhyPanel.GetComponent<ZZHY>();
				_temp.Update_RoleIcon(_param.url);
			}
			if(xueyufbPanel != null)
			{
				XueYuFB _temp = xueyufbPanel.GetComponent<XueYuFB>();
				_temp.Update_RoleIcon(_param.url);
			}
			if(zjjnPanel != null)
			{
				ZJJN _temp = zjjnPanel.GetComponent<ZJJN>();
				_temp.Update_RoleIcon(_param.url);
			}
			if(zgbqPanel != null)
			{
				ZGBQ _temp =  zgbqPanel.GetComponent<ZGBQ>();
				_temp.Update_RoleIcon(_param.url);
			}
			if(qwfwPanel != null)
			{
				QWFW _temp = qwfwPanel.GetComponent<QWFW>();
				_temp.Update_RoleIcon(_param.url);
			}
			if(kfylPanel != null)
			{
				TeHui _temp = kfylPanel.GetComponent<TeHui>();
				_temp.Update_RoleIcon(_param.url);
			}
			if(mBuyPlugs != null)
			{
				mBuyPlugs.Update_RoleIcon(_param.url);
			}
			break;
		case 3841:
			if(TransactionObj != null)
			{
				TransactionObj.Update_TransactionIcon(_param.url);
			}
			break;
		case 3842:
			if(PlayerProperty != null)
			{
				PlayerProperty.Update_PropertyIcon(_param.url);
			}
			break;
		case 1040:
			if(mallPanel != null)
			{
				Mall _temp =  mallPanel.GetComponent<Mall>();
				_temp.Update_ShopIcon(_param.url);
			}
			break;
		case 770:
			if(attributePanel != null && _Attribute != null)
			{
				_Attribute.Update_RoleIcon(_param.url);
			}
			break;
		case 6914:
			if(medalPanel != null && mMedal != null)
			{
				mMedal.Update_MedalIcon(_param.url);
			}
			break;
		case 8451:
			if(wingPanel != null && WingPanelObj != null)
			{
				WingPanelObj.Update_WingIcon(_param.url);
			}
			break;
		case 3586:
			if(spiritPanel != null && spiritPanelObj != null)
			{
				spiritPanelObj.Update_SpiritIcon(_param.url);
			}
			break;
		case 3330:
			// This case refreshes the rotary icons and does not use the url.
			Rotary.UpdateButton_Icon();
			break;
		case 6409:
			// The feature panel takes precedence. The dialog controller is updated only when that
			// panel is not open.
			if(tesewanfaPanel != null)
			{
				TesewanfaPanel _tempSevenday = tesewanfaPanel.GetComponent<TesewanfaPanel>();
				_tempSevenday.UpdateRewardImg();
			}
			else if(_dialogController != null)
			{
				_dialogController.ShowRewardImg();
			}
			break;
			//特惠活动的图片
		case 14850:
			if(rechargeActivityPanel != null)
				rechargeActivity.Update_rechargeIcon(_param.url);
			break;
		case 15872:
			if(ZhuanshengPanel != null)
			{
				//更新转生礼包图片
				ZhuanshengPanel.GetComponent<Zhuanshengshizhe>().SetItemTexture(_param.url);
			}
			break;
			//更新活动礼包物品图像
		case 16642:
			if(eightDiagramsPanel != null)
			{
				eightDiagramsPanel.GetComponent<EightDiagramsMsg>().UpdateBgLoadDiaGifts(_param.url);
			}
			break;
		case 16645:
			if(eightDiagramsPanel != null)
			{
				eightDiagramsPanel.GetComponent<EightDiagrams>().UpdateGiftShow(_param.url);
			}
			break;			
		case 16130:
			if(mPortableShop != null)
			{
				mPortableShop.Update_PortableShop_SellIcon(_param.url);
			}
			break;
		case 16131:
			if(mPortableShop != null)
			{
				mPortableShop.Update_PortableShop_BuyIcon(_param.url);
			}
			break;
		case 4611:
			if(_dialogControllerSpecial != null)
				_dialogControllerSpecial.GetComponent<NewDialogControllerSpecial>().doItemLoad(_param.url);
			break;
		case 16898:
			if(impHegemonyPanel != null)
				impHegemonyPanel.GetComponent<ImperialHegemony>().UpdateImageShow(_param.url);
			break;
		case 17409:
			FunPreNotice.UpdateLoadPic(_param.url);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Forwards a changed slot position to the personal depot so it redraws that slot.
	/// </summary>
	void LoadDepot(int pos)
	{
		localDepot.ChangeItem(pos);
	}

	void LoadEquip(int pos)
	{
		EquipPanelObj.ChangeItem(pos);
	}
	//更新出售格子
	void LoadSell(int pos)
	{
		mSellPanel.ChangeItem(pos);
	}
	//更新奖励格子
	void loadBonus(int pos)
	{
		// The bonus depot slot is redrawn only while its panel is open.
		if(bonusdepotPanel != null)
		{
			mBonusDepot.ChangeItem(pos);
		}
	}

	void SlotAdd()
	{
		// Runs the depot's slot upgrade handler only while the depot panel is open.
		if(DepotPanel!=null)
		{
			localDepot.UpLvDepotHander();
		}
	}

	private void LoadAttribute(int Pos)
	{
		_Attribute.ChangeItem(Pos);
	}

	void openOtherPlayerPanel(object param)
	{
		// The boxed uint id is turned into its string form, which is the key used in the ghost
		// dictionary.
		string _param = ((uint)param).ToString();
		lock (Global.mInterClient.mMap.mGhosts)
		{
			if (Global.mInterClient.mMap.mGhosts.ContainsKey(_param))
			{
				OplayerS.loadMsg(Global.mInterClient.mMap.mGhosts[_param] as InterGhost);
			}
		}
	}

	void Info_Player(object param)
	{
		Dictionary<object,object> playerInfo = param as Dictionary<object,object>;
		if(playerInfo != null)
		{
			string _name = (string)playerInfo["name"];
			// The property panel takes the player id only when the name matches the target it is
			// waiting for. It then refreshes its data.
			if(PlayerProperty != null && _name == PlayerProperty.TargetName)
			{
				PlayerProperty.TargetID = (uint)playerInfo["player_id"];
				PlayerProperty.SetDate();
			}
			DisplayObjectPlayer _object = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object((uint)playerInfo["player_id"]);
			// Only display objects of type 501 get their star level, paralysis and ring-buff
			// checks and a refreshed name.
			if(_object != null && _object.mObjectType == 501)
			{
				_object.CheckStarLevel();
				_gameMsgReceive.CheckParalysis(_object);
				_gameMsgReceive.CheckRingBuff();
				lock (Global.mInterClient.mMap.mGhosts)
				{
					if (Global.mInterClient.mMap.mGhosts.ContainsKey(_object.mParam.ToString()))
					{
						InterGhost _other = Global.mInterClient.mMap.mGhosts[_object.mParam.ToString()] as InterGhost;
					DisplayMap.SetGhostName(_other,_object);
					}
				}
			}
			if(impHegemonyPanel != null)
			{
				impHegemonyPanel.GetComponent<ImperialHegemony>().UpdatePlayerShow((string)playerInfo["name"],(uint)playerInfo["player_id"]);
			}
		}
	}
	//交易
	void SetOtherPlayerTradeInviteButton(object param)
	{
		// Stores the inviter's name in the other-player panel and shows the trade icon for the
		// player to respond to.
		OplayerS.SaveTransactionLis((string)param);
		_GamePanelController.ShowTransactionIcon();
	}
	public void OtherPlayerTradeInvite()
	{
		OplayerS.ShowConfirmPanel();
		// The confirm panel may not exist after ShowConfirmPanel, so its depth is set only when it
		// is present.
		if(OplayerS.ConfirmPanel != null)SetDepth(OplayerS.ConfirmPanel,0,0);
	}

	void OtherPlayerTradeInfo()
	{
		// The transaction panel is loaded only once, and only when a trade target is set. After
		// that the loaded panel is reopened. When there is no panel and no target, nothing
		// happens.
		if(TransactionObj == null && Global.mInterClient.mMainCharacter.mTradeTarget != string.Empty)
		{
			PanelOut(true);
			// Background size, offsets and inner art are set before ShowBG, so the backdrop is
			// laid out before the panel appears.
			_BGController.center_x = 0;		
			_BGController.center_y = -5;
			_BGController.width = 1113;
			_BGController.height = 675;
			_BGController.innerToTop = 1000;
			_BGController.innerBGLeftX = 0f;
			_BGController.innerBGTopY = 0f;
			_BGController.innerBGWidth = 0;
			_BGController.innerBGHeight = 0;
			_BGController.ShowBG(true,false,false,0);
			_BGController.ChangeInnerBG("1-8-BG_0");
			JiaZai.SetActive(true);
			SecPanel = true;
			// The panel arrives asynchronously from the "transactionpanel" bundle, and
			// loadTransaction receives it. The loading indicator and SecPanel are set before the
			// load starts.
			loadAssetBundle("transactionpanel",loadTransaction);
		}
		else if(TransactionObj != null)
		{
			TransactionObj.OpenTransactionPanel();
		}
	}
	


	/// <summary>
	/// 获取限玩反馈信息
	/// </summary>
	void ProcessChinaLimit(object param)
	{
		// Forwards the payload unchanged inside a SHOWFCM message, leaving its display to the
		// uiToui receiver.
		GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
		msgparam.msgType = UIMsgType.SHOWFCM;
		msgparam.param = param;
		uiToui(msgparam);
	}
}
