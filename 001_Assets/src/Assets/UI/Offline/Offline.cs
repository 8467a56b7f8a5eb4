/*
 * Shows the offline-experience claim window. Init parses one server message into the offline
 * duration, the time left before the reward expires, the current experience bar and two reward
 * options. Each option has its own experience text, cost, leftover experience and level-up count.
 * Init then starts a one-second countdown that closes the window with a QUITOFFLINE message at
 * zero, and two per-frame animations that grow each option's preview bar. AddExp and AddExpDouble
 * send the claims.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Offline : MonoBehaviour
{
	public LittleMap mlittleMap;
	
	public UILabel LabelHour;
	public UILabel LabelMinute;
	public UILabel LabelExp;          //经验
	public UILabel LabelYuanBao;          //元宝
	public UISlider SliderExp;        //底层经验条
	public UISlider SliderExp2;       //遮住等待加载的经验条
	public UISlider SliderExp3;       //遮住等待加载的经验条
	public GameObject LevelUpTitle;
	public UILabel LevelUpTitleLevel; //升级标题
	
	public UILabel LabelExpDouble;          //双倍经验
	public UILabel LabelYuanBaoDouble;          //双倍元宝
	public UISlider SliderExpDouble;        //双倍底层经验条
	public UISlider SliderExpDouble2;       //双倍遮住等待加载的经验条
	public UISlider SliderExpDouble3;       //双倍遮住等待加载的经验条
	public GameObject LevelUpTitleDouble;
	public UILabel LevelUpTitleLevelDouble; //升级标题
	
	public UILabel Label_Minute;      //销毁时间 分钟
	public UILabel Label_Second;      //销毁时间 秒
	
	private uint ExpNow;       //当前经验
	private uint ExpMax;       //总经验
	
	private uint NextExp;       //溢出经验
	private uint NextExpMax;    //升级需要总经验
	private int LevelUpNum;     //升级次数
	
	private uint NextExpDouble;       //双倍溢出经验
	private uint NextExpMaxDouble;    //双倍升级需要总经验
	private int LevelUpNumDouble;     //双倍升级次数
	
	private int OffTime;
	private int DeadTime;
	
	private float OverSliderValue;
	private float OverSliderValueDouble;
	/// <summary>
	/// Format: fields are split on '?', ';', '#' and ',' in that order, for example
	/// "3700#600;500#1000;200,0,300,1000,1#400,10,700,1000,1". Empty entries are dropped, so an
	/// empty field shifts every later index.
	/// </summary>
	public void Init(string msg)
	{
		string[] ss = msg.Split(new char[]{'?'},StringSplitOptions.RemoveEmptyEntries);
        ss = ss[0].Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries);
		string[] sb = ss[0].Split(new char[]{'#'},StringSplitOptions.RemoveEmptyEntries);
		
		int.TryParse(sb[0],out OffTime);
		int.TryParse(sb[1],out DeadTime);
		
		// On the first Init, the server's expiry time minus mLoadtime is stored in the static
		// LittleMap.OffDeadTime; later calls reuse that stored value.
		if(LittleMap.OffDeadTime == 0)
		{
			DeadTime = DeadTime - Global.mInterClient.mMainCharacter.mLoadtime;
		}
		else
		{
			DeadTime = LittleMap.OffDeadTime;
		}
		
		if(LittleMap.OffDeadTime == 0)
		{
			LittleMap.OffDeadTime = DeadTime;
		}
		
		
		sb = ss[1].Split(new char[]{'#'},StringSplitOptions.RemoveEmptyEntries);
		uint.TryParse(sb[0],out ExpNow);
		uint.TryParse(sb[1],out ExpMax);
		
		
		ss = ss[2].Split(new char[]{'#'},StringSplitOptions.RemoveEmptyEntries);
		
		sb = ss[0].Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries);
		LabelExp.text = sb[0];
		
		int tempyb = 0;
		int.TryParse(sb[1],out tempyb);
		
		// The single option shows its cost only when it is above zero, while the double option
		// always shows it.
		if(tempyb <= 0)
		{
			LabelYuanBao.text = string.Empty;
		}
		else
		{
			LabelYuanBao.text = "（花费" + sb[1] + "元宝）";
		}
		
		uint.TryParse(sb[2],out NextExp);
		uint.TryParse(sb[3],out NextExpMax);
		int.TryParse(sb[4],out LevelUpNum);

		// The fraction of the bar the reward would reach; NextExp 300 of 1000 gives 0.3.
		OverSliderValue = (float)NextExp/(float)NextExpMax;
		
		LevelUpTitleLevel.text = LevelUpNum.ToString();
		
		sb = ss[1].Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries);
		LabelExpDouble.text = sb[0];
		LabelYuanBaoDouble.text = "（花费" + sb[1] + "元宝）";
		uint.TryParse(sb[2],out NextExpDouble);
		uint.TryParse(sb[3],out NextExpMaxDouble);
		int.TryParse(sb[4],out LevelUpNumDouble);
		
		OverSliderValueDouble = (float)NextExpDouble/(float)NextExpMaxDouble;
		
		LevelUpTitleLevelDouble.text = LevelUpNumDouble.ToString();
		
		SetOffTime();
		
		// The base bar and the animated bar start at the current fraction, and the overflow bar
		// starts empty.
		SliderExp.sliderValue = (float)ExpNow/(float)ExpMax;
		SliderExp2.sliderValue = (float)ExpNow/(float)ExpMax;
		SliderExp3.sliderValue = 0f;
		
		SliderExpDouble.sliderValue = (float)ExpNow/(float)ExpMax;
		SliderExpDouble2.sliderValue = (float)ExpNow/(float)ExpMax;
		SliderExpDouble3.sliderValue = 0f;
		
		StartCoroutine(TimeHander());
		StartCoroutine(AddExpHander());
		StartCoroutine(AddExpDoubleHander());
		
		if(mlittleMap.mGetSiHuo != 2 && mlittleMap.mGetSiHuo != 3)
		    mlittleMap.mGetSiHuo = 1;                          //离线经验是否已经领取了，0－没领，1－已经领取
	}
	
	/// <summary>
	/// Yielding false waits one frame, and each frame adds 0.022. Take a start of 0.5, one level-up
	/// and an end fraction of 0.3: SliderExp2 fills in about 23 frames, then the title shows and
	/// SliderExp3 reaches 0.3 in about 14 more. With no level-up, SliderExp2 simply stops at the
	/// end fraction.
	/// </summary>
	IEnumerator AddExpHander()
	{
		bool ExpHander = true;
		while(ExpHander)
	    {
			SliderExp2.sliderValue += 0.022f;
			
			if(LevelUpNum <= 0)
			{
				if(SliderExp2.sliderValue >= OverSliderValue)
				{
					SliderExp2.sliderValue = OverSliderValue;
					ExpHander = false;
				}
			}
			else
			{
				if(SliderExp2.sliderValue >= 1f)
				{
					SliderExp3.sliderValue += 0.022f;
					if(!LevelUpTitle.activeSelf)
					{
						LevelUpTitle.SetActive(true);
					}
					if(SliderExp3.sliderValue >= OverSliderValue)
				    {
				        SliderExp3.sliderValue = OverSliderValue;
					    ExpHander = false;
				    }
				}
			}
			
			yield return false;			
	    }
	}
	
	IEnumerator AddExpDoubleHander()
	{
		bool ExpHander = true;
		while(ExpHander)
	    {
			SliderExpDouble2.sliderValue += 0.022f;
			
			if(LevelUpNumDouble <= 0)
			{
				if(SliderExpDouble2.sliderValue >= OverSliderValueDouble)
				{
					SliderExpDouble2.sliderValue = OverSliderValueDouble;
					ExpHander = false;
				}
			}
			else
			{
				
				if(SliderExpDouble2.sliderValue >= 1f)
				{
					SliderExpDouble3.sliderValue += 0.022f;
					if(!LevelUpTitleDouble.activeSelf)
					{
						LevelUpTitleDouble.SetActive(true);
					}
					if(SliderExpDouble3.sliderValue >= OverSliderValueDouble)
				    {
				        SliderExpDouble3.sliderValue = OverSliderValueDouble;
					    ExpHander = false;
				    }
				}
			}
			yield return false;			
	    }
	}
	
	void SetOffTime()
	{
		// OffTime is in seconds; 3700 shows "01" hours and "01" minutes, each padded to two
		// digits.
		int hour = OffTime/(60*60);
		LabelHour.text = hour > 9? hour.ToString():"0" + hour;
		if(OffTime < 60)
		{
			hour = 0;
			LabelHour.text = "00";
		}
		
		int minute = (OffTime-hour*60*60)/60;
		LabelMinute.text = minute > 9? minute.ToString():"0" + minute;
	}
	
	IEnumerator TimeHander()
	{
		SetDeadTime();
		yield return new WaitForSeconds(1f);
		// A reward that has already expired is announced and closed after the first second.
		if(DeadTime <= 0)
		{
			Global.Alert("对不起，离线经验已销毁，请珍惜下次领取时间！");
			GarteRel.Msgparam Msg = new GarteRel.Msgparam();
			Msg.msgType = UIMsgType.QUITOFFLINE;
			Global.mUIReceive.SendMessage("uiToui",Msg);
		}
		while(DeadTime > 0)
	    {
			--DeadTime;
			SetDeadTime();
			if(DeadTime <= 0)
			{
				Global.Alert("对不起，离线经验已销毁，请珍惜下次领取时间！");
				GarteRel.Msgparam Msg = new GarteRel.Msgparam();
			    Msg.msgType = UIMsgType.QUITOFFLINE;
			    Global.mUIReceive.SendMessage("uiToui",Msg);
			}
			
			yield return new WaitForSeconds(1f);
	    }
		yield return false;
	}
	
	void SetDeadTime()
	{
		// 125 seconds left shows "02":"05".
		int minute = DeadTime/60;
		Label_Minute.text = minute > 9? minute.ToString():"0" + minute;
		if(DeadTime < 60)
		{
			minute = 0;
			Label_Minute.text = "00";
		}
		
		int second = DeadTime - minute*60;
		Label_Second.text = second > 9? second.ToString():"0" + second;
	}
	
	public void AddExp()
	{
		// Sends option "1" for the claim and changes no local state; AddExpDouble sends "2".
		Global.mInterClient.IconTalk("lxgj",string.Empty,"1");
	}
	
	public void AddExpDouble()
	{
		Global.mInterClient.IconTalk("lxgj",string.Empty,"2");
	}
	
	public void ClickSound()
	{
		Global.OpenCloseSound();
	}
}
