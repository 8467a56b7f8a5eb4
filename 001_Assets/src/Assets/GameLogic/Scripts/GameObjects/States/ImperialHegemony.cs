/*
 * Shows the imperial hegemony panel from a colon-separated status message. UpdateMainUI parses the
 * message into an IHState, fills the labels, and then loads the six statue characters one at a
 * time. For each named slot it asks the client for player info and waits for UpdatePlayerShow
 * before moving to the next slot. The MsgProcessing flag drops new status messages until all six
 * slots are filled or shown empty. Update counts the start countdown down each second and asks the
 * server for a fresh status when it reaches zero.
 */
using InterMsg;
using System;
using UnityEngine;

/// <summary>
/// Holds one parsed status message. leftTime is in seconds, where -1 means no guild has applied and
/// 0 means the event has started. The four event strings are sent back through IconTalk when a
/// button is clicked.
/// </summary>
public class IHState {
	public string guildName;
	public string worshipNum;
	public string conquerDay;
    public bool isConquer;

	public string chengzhuName;
	public string chengzhuFurenName;
	public string zuohufaName;
	public string youhufaName;
	public string dajiangjunName;
	public string yuanshuaiName;

	public int leftTime;

	public string czflEvent;
	public string mbczEvent;
	public string ghjlEvent;
	public string sqgcEvent;
}


public class ImperialHegemony : MonoBehaviour {
	public UILabel TipsLabel;

	public GameObject conquerDay;
	public GameObject guildName;
	public GameObject help;
	public GameObject worship;
	public GameObject lordBenefit;
	public GameObject award;
	public GameObject applyFight;
	public GameObject lord;
	public GameObject lordWife;
	public GameObject leftHufa;
	public GameObject rightHufa;
	public GameObject general;
	public GameObject marshal;
	public GameObject leftTime;
	public GameObject worshipNum;
	public GameObject openTip;
	public GameObject helpPanel;
	public GameObject bg;

	public Texture nakedMan;
	public Texture nakedWomen;

	public int mFromID;
	private IHState lastState;
	private float time = 0f;
	/// <summary>
	/// Stays true from UpdateMainUI until PlayerInfoLoadDone runs, so any status message that
	/// arrives during a load is ignored rather than queued.
	/// </summary>
	private bool MsgProcessing = false;
	/// <summary>
	/// Slot order is shared by playerNames, interGhosts and PlayerInfoLoadDone: 0 lord, 1 lord's
	/// wife, 2 left guardian, 3 right guardian, 4 general, 5 marshal.
	/// </summary>
	private string[] playerNames = new string[6];
	private InterGhost[] interGhosts = new InterGhost[6];
	/// <summary>
	/// Index of the slot whose player info is awaited; it reaches 6 when the load chain is done.
	/// </summary>
	private int curLoadGhost = -1;

	void Start() {
		UIEventListener.Get (worship).onClick = OnWorkshipClick;
		UIEventListener.Get (applyFight).onClick = OnApplyAttackClick;
		UIEventListener.Get (award).onClick = OnGuildAwardClick;
		UIEventListener.Get (lordBenefit).onClick = OnLordBenefitClick;
		UIEventListener.Get (bg).onClick = OnBgClick;
		UIEventListener.Get (help).onClick = OnHelpClick;

		// Each character gets a back-reference to this panel before any status is loaded.
		lord.GetComponent<IHCharacter> ().imperialHegemony = this;
		lordWife.GetComponent<IHCharacter> ().imperialHegemony = this;
		leftHufa.GetComponent<IHCharacter> ().imperialHegemony = this;
		rightHufa.GetComponent<IHCharacter> ().imperialHegemony = this;
		general.GetComponent<IHCharacter> ().imperialHegemony = this;
		marshal.GetComponent<IHCharacter> ().imperialHegemony = this;

        TipsLabel.text = "[ffa500]活动时间:[-]\n[ccbb77]每晚20:30至21:10（首次皇城争霸将于开服第二天自动开启）\n[ffa500]参与流程:[-]\n[ccbb77]1.首次皇城争霸开启时，皇城默认无主争夺状态。\n2.除自动开启的皇城争霸外，需至少一位攻方公会会长到皇城争霸活动页面申请攻城战，方可开启次日皇城活动。\n3.每当皇城被同一个公会连续占领4日后，次日18:00将重置为无主争夺状态，当晚皇城争霸活动将自动开启。\n[ffa500]皇城争霸规则:[-]\n[ccbb77]1.皇城争霸活动开始时，所有公会的玩家皆可投入皇城争夺。\n2.活动期间，皇城内任何公会独占宫殿超过3秒，便可被暂时判定为占领方；活动时间结束后，最终占领宫殿的公会为胜方，该公会会长将荣升城主。 \n3.攻城方会依据守城方占领天数获得属性加成，以提升夺取皇城几率。   \n[ffa500]活动奖励:[-]\n[ccbb77]1.活动期间，所有参与活动的玩家，均可获得大量经验。\n2.每日皇城争霸结束后，皇城城主可于城主雕像处领取宝箱奖励。\n3.连续占领皇城4日后，城主可于雕像处领取额外的珍稀奖励。\n4.皇城城主将受万人膜拜，可于城主雕像处领取城主福利（元宝及金币奖励）。[-]";
	}

	/// <summary>
	/// Counts whole seconds only while a positive countdown is set, so the -1 and 0 states never
	/// tick.
	/// </summary>
	void Update() {
		if (lastState != null&&lastState.leftTime>0) {
			time += Time.deltaTime;
			// Because the test is strictly greater than one second and the accumulator is reset to
			// zero, each decrement takes slightly more than one real second.
			if(time>1f) {
				lastState.leftTime--;
				if(lastState.leftTime<=0) {
					// At zero the label is not set here; the refreshed status message from the
					// server supplies the new state.
					RequestUIRefresh();
				} else {
				    SetLeftTime(lastState.leftTime);
                }
                time = 0f;
			}
		}
	}

    private void OnHelpCloseClick()
    {
        helpPanel.SetActive(false);
    }

	private void OnBgClick(GameObject obj) {
		helpPanel.SetActive (false);
	}

	private void OnHelpClick(GameObject obj) {
		if (helpPanel.activeSelf) {
			helpPanel.SetActive (false);
		} else {
			helpPanel.SetActive (true);
		}
	}

	/// <summary>
	/// Clicking worship sends the mbczEvent string and then closes the panel. It acts only when
	/// czflEvent is present.
	/// </summary>
	private void OnWorkshipClick(GameObject obj) {
		if (lastState != null && !String.IsNullOrEmpty (lastState.czflEvent)) {
			Global.mInterClient.IconTalk ("WarKing", string.Empty, lastState.mbczEvent);
			GarteRel.Msgparam param = new GarteRel.Msgparam ();
			param.msgType = UIMsgType.QUIT_IMPERIALHEGEMONY_PANEL;
			Global.mUIReceive.GetComponent<UIMsgReceive> ().uiToui (param);
		}
	}

	private void OnApplyAttackClick(GameObject obj) {
		if (lastState != null && !String.IsNullOrEmpty (lastState.czflEvent)) {
			Global.OpenCloseSound();
			Global.mInterClient.IconTalk ("WarKing", string.Empty, lastState.sqgcEvent);
			GarteRel.Msgparam param = new GarteRel.Msgparam ();
			param.msgType = UIMsgType.QUIT_IMPERIALHEGEMONY_PANEL;
			Global.mUIReceive.GetComponent<UIMsgReceive> ().uiToui (param);
		}
	}

	private void OnGuildAwardClick(GameObject obj) {
		if (lastState != null && !String.IsNullOrEmpty(lastState.czflEvent)) {
			Global.OpenCloseSound();
		Global.mInterClient.IconTalk ("WarKing", string.Empty, lastState.ghjlEvent);
			GarteRel.Msgparam param = new GarteRel.Msgparam ();
			param.msgType = UIMsgType.QUIT_IMPERIALHEGEMONY_PANEL;
			Global.mUIReceive.GetComponent<UIMsgReceive> ().uiToui (param);
		}
	}

	private void OnLordBenefitClick(GameObject obj) {
		if (lastState != null && !String.IsNullOrEmpty(lastState.czflEvent)) {
			Global.OpenCloseSound();
			Global.mInterClient.IconTalk ("WarKing", string.Empty, lastState.czflEvent);
			GarteRel.Msgparam param = new GarteRel.Msgparam ();
			param.msgType = UIMsgType.QUIT_IMPERIALHEGEMONY_PANEL;
			Global.mUIReceive.GetComponent<UIMsgReceive> ().uiToui (param);
		}

	}

	/// <summary>
	/// Entry point for a status message. A message that does not parse leaves lastState null, but
	/// the load chain still runs and shows all six slots empty.
	/// </summary>
	public void UpdateMainUI(string msg) {
		if (MsgProcessing) {
			return;
		}
		MsgProcessing = true;
		lastState = ParseMsg (msg);
		SetPartUI (lastState);
		GetInterGhostArray (lastState, PlayerInfoLoadDone);
	}

	/// <summary>
	/// Clears both caches first, so a slot whose name is empty in the new state shows as empty
	/// rather than keeping the previous player.
	/// </summary>
	private void GetInterGhostArray(IHState state, System.Action completed) {
		playInfoLoadCompleted = completed;
		// 清空上次member缓存
		for(int i=0;i<interGhosts.Length;i++) {
			interGhosts[i] = null;
		}
		for(int i=0;i<playerNames.Length;i++) {
			playerNames[i] = null;
		}
		// 依次从客户端获取player信息
		if (state != null) {
			if (!string.IsNullOrEmpty(state.chengzhuName)) {
				playerNames[0] = state.chengzhuName;
			}
			if (!string.IsNullOrEmpty(state.chengzhuFurenName)) {
				playerNames[1] = state.chengzhuFurenName;
			}
			if (!string.IsNullOrEmpty(state.zuohufaName)) {
				playerNames[2] = state.zuohufaName;
			}
			if (!string.IsNullOrEmpty(state.youhufaName)) {
				playerNames[3] = state.youhufaName;
			}
			if (!string.IsNullOrEmpty(state.dajiangjunName)) {
				playerNames[4] = state.dajiangjunName;
			}
			if (!string.IsNullOrEmpty(state.yuanshuaiName)) {
				playerNames[5] = state.yuanshuaiName;
			}

		}

		// Starts the chain at slot 0. Each later step is driven by TryGetPlayerInfo skipping empty
		// slots or by UpdatePlayerShow accepting a reply.
		curLoadGhost = 0;
		TryGetPlayerInfo (curLoadGhost);
	}

	/// <summary>
	/// Requests the named slot and returns to wait for the reply. Null slots are skipped by
	/// recursion, and reaching index 6 fires the completion callback once. If every name is empty,
	/// the callback runs at once, inside this call.
	/// </summary>
	private void TryGetPlayerInfo(int playinfoIndex) {
		if (playinfoIndex >= 6) {
			if (playInfoLoadCompleted != null) {
				playInfoLoadCompleted.Invoke ();
			}
			return;
		}
		if (playerNames [playinfoIndex] != null) {
			Global.mInterClient.InfoPlayer (playerNames [playinfoIndex]);
		} else {
			curLoadGhost++;
			TryGetPlayerInfo (curLoadGhost);
		}
	}
	private System.Action playInfoLoadCompleted;

	/// <summary>
	/// Fills each slot whose player was found and blanks the rest. It then clears MsgProcessing,
	/// which lets the next status message through.
	/// </summary>
	private void PlayerInfoLoadDone() {
		for (int i = 0; i < interGhosts.Length; i++) {
			if (interGhosts[i] != null) {
				switch (i) {
					case 0:
						lord.GetComponent<IHCharacter> ().LoadCharacter (playerNames [i], interGhosts [i]);
						break;
					case 1:
						lordWife.GetComponent<IHCharacter> ().LoadCharacter (playerNames [i], interGhosts [i]);
						break;
					case 2:
						leftHufa.GetComponent<IHCharacter> ().LoadCharacter (playerNames [i], interGhosts [i]);
						break;
					case 3:
						rightHufa.GetComponent<IHCharacter> ().LoadCharacter (playerNames [i], interGhosts [i]);
						break;
					case 4:
						general.GetComponent<IHCharacter> ().LoadCharacter (playerNames [i], interGhosts [i]);
						break;
					case 5:
						marshal.GetComponent<IHCharacter> ().LoadCharacter (playerNames [i], interGhosts [i]);
						break;
				}
			} else {
				switch (i) {
					case 0:
						lord.GetComponent<IHCharacter> ().SetEmptyCharater ();
						break;
					case 1:
						lordWife.GetComponent<IHCharacter> ().SetEmptyCharater ();
						break;
					case 2:
						leftHufa.GetComponent<IHCharacter> ().SetEmptyCharater ();
						break;
					case 3:
						rightHufa.GetComponent<IHCharacter> ().SetEmptyCharater ();
						break;
					case 4:
						general.GetComponent<IHCharacter> ().SetEmptyCharater ();
						break;
					case 5:
						marshal.GetComponent<IHCharacter> ().SetEmptyCharater ();
						break;
				}
			}
		}
		MsgProcessing = false;
	}

	/// <summary>
	/// Accepts a reply only while a load is in progress and only when it matches the name currently
	/// awaited. Any other reply is ignored and does not advance the chain. If GetPlayer finds no
	/// data, the slot stays null and is later shown empty.
	/// </summary>
	public void UpdatePlayerShow(string targetName, uint targetID) {
		if (!MsgProcessing) {
			return;
		}
		if (targetName == playerNames [curLoadGhost]) {
			interGhosts[curLoadGhost] = GetPlayer(targetID);
			curLoadGhost++;
			TryGetPlayerInfo (curLoadGhost);
		}
	}

	/// <summary>
	/// Expects at least 14 colon-separated fields and returns null with fewer. Any extra fields are
	/// ignored. A name that itself contains a colon would shift every later field.
	/// </summary>
	private IHState ParseMsg(string msg) {
		string[] vv = msg.Split (new char[]{ ':' });
		if (vv == null || vv.Length < 14) {
			return null;
		}
		IHState state = new IHState ();
		state.guildName = vv [0];
		if(state.guildName == null) {
            state.isConquer = false;
        } else {
            state.isConquer = true;
        }
		state.worshipNum = vv [1];
		state.conquerDay = vv [2];
		state.chengzhuName = vv [3];
		state.chengzhuFurenName = vv [4];
		state.zuohufaName = vv [5];
		state.youhufaName = vv [6];
		// Field 7 goes to yuanshuaiName (slot 5) and field 8 goes to dajiangjunName (slot 4), so
		// the wire order differs from the slot order.
		state.yuanshuaiName = vv [7];
		state.dajiangjunName = vv [8];

		int leftTimeInt = 0;
		// A leftTime field that is not a number becomes 0, which shows the "already started" text.
		Int32.TryParse (vv [9], out leftTimeInt);
		state.leftTime = leftTimeInt;
		state.mbczEvent = vv[10];
		state.czflEvent = vv[11];
		state.ghjlEvent = vv[12];
		state.sqgcEvent = vv[13];
		// Drops everything from the first '?' onward, so "abc?x=1" becomes "abc". A '?' at
		// position 0 is left in place because the test is index > 0.
		int index = state.sqgcEvent.IndexOf ("?");
		if (index > 0) {
			state.sqgcEvent = state.sqgcEvent.Substring (0, index);
		}

		return state;
	}

	public void RequestUIRefresh() {
		// Sends the same request string that the server answers with a fresh status message, which
		// arrives again through UpdateMainUI.
		Global.mInterClient.IconTalk ("WarKing", string.Empty, "100");
	}

	/// <summary>
	/// Ignores a null state, so the labels keep the previous values when a message fails to parse.
	/// </summary>
	public void SetPartUI(IHState state) {
		if (state == null) {
			return;
		}
		string zeroWorshipNumStr = "0";
		if (state.worshipNum != null) {
			worshipNum.GetComponent<UILabel> ().text = state.worshipNum;
		} else {
			worshipNum.GetComponent<UILabel> ().text = zeroWorshipNumStr;	
		}
		if (state.conquerDay != null) {
			conquerDay.GetComponent<UILabel> ().text = state.conquerDay;
		} else {
			conquerDay.GetComponent<UILabel> ().text = zeroWorshipNumStr;
		}
		SetLeftTime (state.leftTime);
		guildName.GetComponent<UILabel> ().text = state.guildName;
		guildName.SetActive (true);

	}

	/// <summary>
	/// Values below -1 change nothing. A positive value is split into zero-padded parts: 3725
	/// seconds gives 1 h, 2 min, 5 s and shows "01:02:05". Hours of 100 or more show three digits.
	/// </summary>
	private void SetLeftTime(int time) {
		if (time == -1) {
			leftTime.SetActive (false);
			openTip.GetComponent<UILabel> ().text = "暂无公会报名";
		} else if (time == 0) {
			openTip.GetComponent<UILabel> ().text = "皇城争霸已经开启";
			leftTime.SetActive (false);
		} else if (time > 0) {
			int hour = time / 3600;
			int minute = (time % 3600) / 60;
			int second = time % 3600 % 60;
			string hourStr = hour < 10 ? "0" + hour : hour.ToString ();
			string minuteStr = minute < 10 ? "0" + minute : minute.ToString ();
			string secondStr = second < 10 ? "0" + second : second.ToString ();
			openTip.GetComponent<UILabel> ().text = "距离皇城争霸开启";
			leftTime.GetComponent<UILabel> ().text = hourStr + ":" + minuteStr + ":" + secondStr;
			leftTime.SetActive (true);
		}

	}

	/// <summary>
	/// Forwards the same image path to all six characters.
	/// </summary>
	public void UpdateImageShow(string imagePath) {
		lord.GetComponent<IHCharacter> ().UpdateIconShow (imagePath);
		lordWife.GetComponent<IHCharacter> ().UpdateIconShow (imagePath);
		leftHufa.GetComponent<IHCharacter> ().UpdateIconShow (imagePath);
		rightHufa.GetComponent<IHCharacter> ().UpdateIconShow (imagePath);
		general.GetComponent<IHCharacter> ().UpdateIconShow (imagePath);
		marshal.GetComponent<IHCharacter> ().UpdateIconShow (imagePath);
	}

	/// <summary>
	/// Builds a copy of selected fields from the client's map entry for the ID, under a lock on
	/// that dictionary. It returns null when the map, the dictionary or the entry is missing.
	/// </summary>
	public InterMsg.InterGhost GetPlayer(uint targetID) {
		if (Global.mInterClient.mMap == null || Global.mInterClient.mMap.mMiniGhosts == null) {
			return null;
		}
		InterMsg.InterGhost resultInfo = null;
		lock (Global.mInterClient.mMap.mMiniGhosts) {
			if (Global.mInterClient.mMap.mMiniGhosts.ContainsKey (targetID) == false) {
				return null;
			}
			resultInfo = new InterMsg.InterGhost ();
			resultInfo.mLevel = Global.mInterClient.mMap.mMiniGhosts [targetID].mLevel;
			resultInfo.mRebornLevel = Global.mInterClient.mMap.mMiniGhosts [targetID].mRebornLevel;
			resultInfo.mName = Global.mInterClient.mMap.mMiniGhosts [targetID].mName;
			resultInfo.yuanshenlevel = Global.mInterClient.mMap.mMiniGhosts [targetID].yuanshenlevel;
			resultInfo.mAllce = Global.mInterClient.mMap.mMiniGhosts [targetID].mAllce;
			resultInfo.mGhostJob = Global.mInterClient.mMap.mMiniGhosts [targetID].mGhostJob;
			resultInfo.mInfoMounts = Global.mInterClient.mMap.mMiniGhosts [targetID].mInfoMounts;
			resultInfo.mGhostGender = Global.mInterClient.mMap.mMiniGhosts [targetID].mGhostGender;
			resultInfo.mGemStone = Global.mInterClient.mMap.mMiniGhosts [targetID].mGemStone;
			resultInfo.mUpgradeCount = Global.mInterClient.mMap.mMiniGhosts [targetID].mUpgradeCount;
			// Items are reindexed by their own mPosition. Two items with the same position leave
			// the later one in the copy.
			foreach (InterItem itm in Global.mInterClient.mMap.mMiniGhosts [targetID].mInfoItems.Values) {
				resultInfo.mInfoItems [itm.mPosition] = itm;
			}
		}
		return resultInfo;
	}


	/// <summary>
	/// Returns null until slot 0's player has loaded, even if the status message named a lord.
	/// </summary>
	public string GetLordName() {
		if (lastState == null) {
			return null;
		}
		if (interGhosts [0] != null) {
			return interGhosts [0].mName;
		}
		return null;
	}
}
