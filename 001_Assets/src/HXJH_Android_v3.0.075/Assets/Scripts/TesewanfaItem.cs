/*
 * 文件名：   TesewanfaItem
 * 用途：     特色玩法被选中的panel中单个item的脚本挂载
 */

using UnityEngine;

/// <summary>
/// One activity row. Its layout depends on state; state 2 shows a boss countdown in the time label,
/// and other rows can show an in-progress badge checked against the server time.
/// </summary>
public class TesewanfaItem : MonoBehaviour {
	public UITexture HuoDongZhong;
	public UISprite		mHdNameSP;
	public UILabel	mHdTimeStateLab;//时间状态
	public UILabel	mHdTimeLab;//时间
	public UILabel	mLevelStateLab;//最低等级
	public UILabel	mLevelLab;//等级
	public GameObject mTimePanel;
	public GameObject mLevelPanel;
	
	public UISprite BossIcon;
	public UIMsgReceive _UIMsgReceive;
	public	string	mNameId= "";		//活动图片
	public  string mTimeState = "";	//时间状态
	public	string	mTime = "";			//时间
	public string mTimeZone="";			//时间区域
	public	string	mLevel ="";			//等级
	public	string	mDesp = "";			//活动说明
	public	string	mLinkText = "";		//活动链接
	public	string	mRewardIcon =  "";		//奖励图标（服务器下发通道目前不需要）
	public int		Index;				//此活动在UIMsgReceive里面的下标
	
	int			mstate;				//0时间，等级，1等级，2时间，3等级带/
	
	int TimeControl;
	bool ischange;
	int UpdateTime;
	float time_;
	string second_,min_;
	int		DeltaTime;
	// Use this for initialization
	void Start () {
		TimeControl = 1;
		ischange = true;
		time_ = 0;
	}
	
	//成立一个UI
	public void SetItemData(string name_id,string time_state,string time,string level,string desp,string link_text,string reward,int state,string bossicon,int Index,string timezone=""){
		// MakePixelPerfect restores the native size before the 1.2 scale, so calling this again
		// does not compound the scaling.
		mHdNameSP.spriteName = mNameId = name_id;
		mHdNameSP.MakePixelPerfect();
		mHdNameSP.transform.localScale = new Vector3(mHdNameSP.transform.localScale.x*1.2f,mHdNameSP.transform.localScale.y*1.2f,mHdNameSP.transform.localScale.z);
		mTimeState = time_state;
		// State 2 keeps the time label for the countdown driven by SetBossTime and Update.
		if(state != 2)
		{
			mHdTimeStateLab.fontSize = mHdTimeLab.fontSize = 22;
			mHdTimeStateLab.text = time_state+"：";
			mHdTimeLab.text = mTime = time;
		}
		
		mLevel = level;
		mLevelLab.fontSize = 22;
		mLevelLab.text = "Lv."+mLevel;
		mDesp = desp;
		mLinkText = link_text;
		mRewardIcon = reward;
		BossIcon.spriteName = bossicon;
		this.Index = Index;
		
		mstate = state;
		mLevelStateLab.fontSize = 22;
		if(state == 2 || state == 3)
		{
			mLevelStateLab.text = "等级:";
		}
		else
		{
			mLevelStateLab.text = "最低等级:";
		}
		if(state == 1)
		{
			mLevelLab.transform.localPosition = new Vector3(100,0,0);
			mHdNameSP.transform.localPosition = new Vector3(-117,0,0);
			mTimePanel.transform.localPosition = new Vector3(80,0,-2);
			mLevelPanel.transform.localPosition = new Vector3(286,0,-2);
		}
		else if(state == 2)
		{
			mLevelLab.transform.localPosition = new Vector3(55,0,0);
			mTimePanel.transform.localPosition = new Vector3(145,0,-2);
			mLevelPanel.transform.localPosition = new Vector3(355,0,-2);
		}else if(state == 3)
		{
			mLevelLab.transform.localPosition = new Vector3(55,0,0);
			mTimePanel.transform.localPosition = new Vector3(145,15,-2);
			mLevelPanel.transform.localPosition = new Vector3(145,-13,-2);
		}
		else
		{
			mLevelLab.transform.localPosition = new Vector3(118,0,0);
			mHdNameSP.transform.localPosition = new Vector3(-117,0,0);
			mTimePanel.transform.localPosition = new Vector3(80,15,-2);
			mLevelPanel.transform.localPosition = new Vector3(80,-13,-2);
			// Only rows in the final branch (any state other than 1, 2 or 3) with a time zone poll
			// the server time, once right away and then every 60 seconds. CancelInvoke stops a
			// repeat call from stacking a second poll.
			if(!string.IsNullOrEmpty(timezone))
			{
				mTimeZone = timezone;
				CancelInvoke("CheckServerTime");
				InvokeRepeating("CheckServerTime",0f,60);
			}
		}
	}
	//boss,活动时间是时间轴，例如：1_12:00-13:00/15:00-16:00 且时间由；；隔开
	void CheckServerTime()
	{
		//如果时间区域位空直接显示进行中图标（没有区域），否则根据时间区域计算是否进行中
		bool flag = false;
		if(mTimeZone.Contains("/")){
			string[] str = mTimeZone.Split('/');
			// In the BOSS form the first segment only yields the boss key after the underscore,
			// e.g. "BOSS_3/12:00-13:00" gives key "3". Each later range counts only while
			// BossState for that key is "1".
			if(mTimeZone.Contains("BOSS")){
				string pos = string.Empty;
				for (int i = 0; i < str.Length; i++)
				{
					if (!string.IsNullOrEmpty(str[i])){
						if(i == 0){
							if(str[i].Contains("_")&&	str[i].Split('_').Length >1)
								pos = str[i].Split('_')[1];
						}else{
							if(str[i].Contains("-")&& str[i].Split('-').Length >1){
								int serverTime,stopTime;
								// Colons are removed so "12:00" becomes 1200, which is compared
								// with mServerNowTime; at 1230 the range 1200-1300 matches. A part
								// that fails to parse becomes 0.
								int.TryParse(str[i].Split('-')[0].Replace(":",string.Empty),out serverTime);
								int.TryParse(str[i].Split('-')[1].Replace(":",string.Empty),out stopTime);
								if(_UIMsgReceive.mServerNowTime >= serverTime && _UIMsgReceive.mServerNowTime< stopTime&&_UIMsgReceive.BossState.ContainsKey(pos)&&_UIMsgReceive.BossState[pos] == "1")
								{
									flag = true;
									if(HuoDongZhong!= null && !HuoDongZhong.gameObject.activeSelf){
										HuoDongZhong.gameObject.SetActive(true);
										HuoDongZhong.MakePixelPerfect();
									}
									break;
								}
							}
						}
					}
				}
				
			}else{
				for (int i = 0; i < str.Length; i++)
				{
					if (!string.IsNullOrEmpty(str[i])){
						if(str[i].Contains("-")&& str[i].Split('-').Length >1){
							int serverTime,stopTime;
							int.TryParse(str[i].Split('-')[0].Replace(":",string.Empty),out serverTime);
							int.TryParse(str[i].Split('-')[1].Replace(":",string.Empty),out stopTime);
							if(_UIMsgReceive.mServerNowTime >= serverTime && _UIMsgReceive.mServerNowTime< stopTime)
							{
								flag = true;
								if(HuoDongZhong!= null && !HuoDongZhong.gameObject.activeSelf){
									HuoDongZhong.gameObject.SetActive(true);
									HuoDongZhong.MakePixelPerfect();
								}
								break;
							}
						}
					}
				}
			}
		}else if(mTimeZone.Contains("-")&& mTimeZone.Split('-').Length >1){
			int serverTime,stopTime;
			// Without a slash the range is parsed as is, so here it must already be digits such as
			// "1200-1300".
			int.TryParse(mTimeZone.Split('-')[0],out serverTime);
			int.TryParse(mTimeZone.Split('-')[1],out stopTime);
			if(_UIMsgReceive.mServerNowTime >= serverTime && _UIMsgReceive.mServerNowTime< stopTime)
			{
				flag = true;
				if(HuoDongZhong!= null && !HuoDongZhong.gameObject.activeSelf){
					HuoDongZhong.gameObject.SetActive(true);
					HuoDongZhong.MakePixelPerfect();
				}
			}
		}
		// Hides the badge once no range matches any longer.
		if(!flag && HuoDongZhong !=null && HuoDongZhong.gameObject.activeSelf)
		{
			HuoDongZhong.gameObject.SetActive(false);
		}
	}
	public void SetBossTime(int state,int time){
		if (state.Equals (0)) {
			ischange = false;
			mHdTimeLab.fontSize = 22;
			mHdTimeLab.text = "已刷新";
		} else if (state.Equals (1)){
			ischange = true;
			// UpdateTime holds the seconds left; Update counts it down.
			UpdateTime = time-2;
		}
	}
	void Update () {
		if (ischange&&mstate == 2) {
			time_ += Time.deltaTime;
			// This runs about once per second. time_ keeps the leftover fraction so ticks do not
			// drift. Example: 3725 drops to 3724, which gives hour 1, min 2, second 4 and the text
			// "1:02:04".
			if(time_>TimeControl){
				
				if(UpdateTime<1)
				{
					mHdTimeLab.fontSize = 22;
					mHdTimeLab.text = "已刷新";
					ischange = false;
					return;
				}
				time_ -= TimeControl;
				UpdateTime--;
				DeltaTime = UpdateTime;
				int hour = UpdateTime/3600;
				DeltaTime -=hour*3600;
				int min = DeltaTime/60;
				min_ = min.ToString();
				int second = DeltaTime-min*60;
				second_ = second.ToString();
				if(min<10){
					min_ = "0"+min;
				}
				if(second<10){
					second_="0"+second;
				}
				mHdTimeLab.fontSize = 22;
				if(hour>=1){
					mHdTimeLab.text = hour+":"+min_+":"+second_;
				}else{
					mHdTimeLab.text = min_+":"+second_;
				}
			}
		}else if(!ischange&&mstate == 2)
		{
			time_ += Time.deltaTime;
			if(time_>10)
			{
				time_ -= 10;
				GetNewState();
			}
		}
	}
	void GetNewState(){
		// Sends the index offset by 100, so Index 3 is sent as "103".
		string Index_ = (100+Index).ToString();
		Global.mInterClient.IconTalk("BossReliveTime", "", Index_);
	}
}
