/*
 * Drives per-step UI housekeeping and tracks timed activities for the partial UIMsgReceive
 * component. FixedUpdate resumes delayed dialogs, spins the loading icon, times out reconnect
 * attempts, shows a pending background and fades several audio groups toward target volumes.
 * Activity schedules load through GetRCHDData, then GetXmlData, which fills AllRCHDTimes and the
 * boss dictionaries and then schedules CheckServerTime every 60 seconds. Each check counts the
 * ordinary activities open at the current estimated server time and passes that count to
 * SetRCHDEffect, which updates shared activity dictionaries only when the count changes.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using InterMsg;
using System.Collections.Generic;

public partial class UIMsgReceive : MonoBehaviour
{
	void FixedUpdate()
	{
        //开启剧情对话、修复任务时卡死问题
		if(mDelayDialog)
		{
			// While a task is running, the dialog waits until the chat item list is empty and no
			// item change is in progress; only then is task fetching resumed for a live target.
			if(!DisplayMap.mIsDoingTask)//停止巡路后，检查是否说话，说完话继续巡路
			{
				mDelayDialog=false;
			}
			else if(_ChatMessage.ItemList.Count==0&&!ChatMessage.isChangItem)
			{
				if(DisplayMap.mTarget!=null)
				{
					_xmlDataParse.StartToGetTask();
				}
				mDelayDialog=false;
			}
		}

		//loading界面旋转
		LoadingTime += Time.deltaTime/Time.timeScale;
		if(LoadingTime>=0.01f)
		{
			LoadingTime=0;
			Round.transform.Rotate(new Vector3(0,0,-8));
		}

		//自动重连超时提示
		if(DisplayMap.mConnectState!=0 && connectAgainTipsPanel!=null && noNetworkTipsPanel==null )
		{
			// The timer only runs while a reconnect is in progress, its panel exists and no
			// no-network panel is shown; any other state resets it, so the tips appear after about
			// 15 continuous seconds.
			if(mConnectAgainTime<15)
			{
				mConnectAgainTime+=Time.deltaTime/Time.timeScale;
			}else{
				ShowNoNetworkTips();
				mConnectAgainTime=0;
			}
		}else {
			mConnectAgainTime=0;
		}

		//过场动画延时显示黑色背景
		if(mDelayToShowBg)
		{
			// The flag stays set until bgPanel exists, so the background is shown on the first
			// step after the panel appears.
			if(bgPanel!=null)
			{
				bgPanel.SetActive(true);
				mDelayToShowBg=false;
			}
		}

        //声音效果播放控制
        if (AudioListenerUp)//全局音量控制（上升）
        {
            // Fades add or subtract deltaTime each step, so a full 0-to-1 fade takes about one
            // second; the final branch clamps the volume and clears the flag.
            if (AudioListener.volume < 1)
            {
                AudioListener.volume += Time.deltaTime;
            }
            else
            {
                AudioListener.volume = 1;
                AudioListenerUp = false;
            }
        }
        if (AudioListenerDown)//全局音量控制（下降）
        {
            if (AudioListener.volume > 0)
            {
                    AudioListener.volume -= Time.deltaTime;
            }
            else
            {
                AudioListener.volume = 0;;
                AudioListenerDown = false;
            }
        }
        if (GameMusicUp)//游戏背景音乐控制（上升）
        {
            for (int i = 0; i < GameMusic.Count; i++)
            {
                if (GameMusic[i].volume < 1)
                {
                    GameMusic[i].volume += Time.deltaTime;
                }
                else
                {
                    GameMusic[i].volume = 1;
					GameMusic[i].enabled = true;
                    // The flag is cleared when the last source in the list reaches full volume,
                    // and only then is the loop sound restarted if it is enabled, has a clip and
                    // is stopped.
                    if (i == GameMusic.Count - 1)
                    {
                        GameMusicUp = false;
						AudioSource _AudioSource = _tenLoopSound.GetComponent<AudioSource>();
						if(_AudioSource.enabled && _AudioSource.clip!=null && !_AudioSource.isPlaying)
						{
						   _AudioSource.Play();
						}
                    }
                }
            }
        }
        if (GameMusicDown)//游戏背景音乐控制（下降）
        {
            for (int i = 0; i < GameMusic.Count; i++)
            {
                if (GameMusic[i].volume > 0)
                {
                        GameMusic[i].volume -= Time.deltaTime;
                }
                else
                {
                    GameMusic[i].volume = 0;
					GameMusic[i].enabled = false;
                    if (i == GameMusic.Count - 1)
                    {
                        GameMusicDown = false;
                    }
                }
            }
        }
        if (IncidentalMusicUp)//特殊副本游戏背景音乐控制（上升）
        {
            for (int i = 0; i < IncidentalMusic.Count; i++)
            {
                if (IncidentalMusic[i].volume < 1)
                {
                    IncidentalMusic[i].volume += Time.deltaTime;
                }
                else
                {
                    IncidentalMusic[i].volume = 1;
                    IncidentalMusic[i].enabled = true;
                    if (i == IncidentalMusic.Count - 1)
                    {
                        IncidentalMusicUp = false;
                    }
                }
            }
        }
        if (IncidentalMusicDown)//特殊副本游戏背景音乐控制（下降）
        {
            for (int i = 0; i < IncidentalMusic.Count; i++)
            {
                if (IncidentalMusic[i].volume > 0)
                {
                    IncidentalMusic[i].volume -= Time.deltaTime;
                }
                else
                {
                    IncidentalMusic[i].volume = 0;
                    IncidentalMusic[i].enabled = false;
                    if (i == IncidentalMusic.Count - 1)
                    {
                        IncidentalMusicDown = false;
                    }
                }
            }
        }
        if (DengLuMusicUp)//登陆背景音乐控制（上升）
        {
            // Up and down requests for the login music cancel each other, so the most recently
            // checked direction wins.
            if (DengLuMusicDown)
            {
                DengLuMusicDown = false;
            }
            if (mDengLuSound.volume < 1)
            {
                mDengLuSound.volume += Time.deltaTime;
            }
            else
            {
                mDengLuSound.volume = 1;
                DengLuMusicUp = false;
            }
        }
        if (DengLuMusicDown)//登陆背景音乐控制（下降）
        {
            if (DengLuMusicUp)
            {
                DengLuMusicUp = false;
            }
            // The login music fades down to a floor of 0.3 rather than to silence.
            if (mDengLuSound.volume > 0.3)
            {
                mDengLuSound.volume -= Time.deltaTime;
            }
            else
            {
                mDengLuSound.volume = 0.3f;
                DengLuMusicDown = false;
            }
        }
	}


	void CheckServerTime()
	{
		// Without a client, main character or map target there is no base time to work from, so
		// the check is skipped.
		if(Global.mInterClient==null || Global.mInterClient.mMainCharacter==null || DisplayMap.mTarget==null)
		{
			return ;
		}

		long sys_time = System.DateTime.Now.ToUniversalTime().Ticks;
		int load_time = Global.mInterClient.mMainCharacter.mLoadtime;
		// DateTime ticks are 100 ns, so dividing by 10,000,000 gives whole seconds; for example, a
		// difference of 1,200,000,000 ticks gives 120 seconds since LoginTime.
		int passTime = (int)((sys_time - LoginTime)/10000000);
		int mServerTime = load_time + passTime;
		
		System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime( new System.DateTime(1970, 1, 1));  
		
		// Appending seven zeros turns seconds into ticks, which are added to the 1970-01-01 epoch
		// shifted into local time.
		long longTime = long.Parse(mServerTime+"0000000");  
		System.TimeSpan toNow = new System.TimeSpan(longTime); //刻度  
		System.DateTime targetDt = startTime.Add(toNow);

		// HHmm turns a time such as 14:05 into the integer 1405, which is compared with activity
		// ranges in the same form.
		mServerNowTime=int.Parse(targetDt.ToString("HHmm"));

		// RCHDCount is rebuilt from zero on every check, so it holds only the activities open at
		// this moment.
		if(AllRCHDTimes==null || AllRCHDTimes.Count==0){return;}
		RCHDCount=0;
		for (int i = 0; i < AllRCHDTimes.Count; i++) 
		{
			string time = AllRCHDTimes[i];
			if(time.Contains("/"))
			{
				string[] times = time.Split('/');
				// Boss entries take the id from the first slash segment after its first
				// underscore; each later segment is a start-end range.
				if(time.Contains("BOSS"))//boss活动
				{
					string boss_id = string.Empty;
					for (int j = 0; j < times.Length; j++) 
					{
						if(!string.IsNullOrEmpty(times[j]))
						{
							if(j==0)
							{
								if(times[j].Contains("_") && times[j].Split('_').Length>1)
								{
									boss_id=times[j].Split('_')[1];
								}

							}else {
								if(times[j].Contains("-") && times[j].Split('-').Length>1)
								{
									// Removing colons turns a range such as 12:00-14:00 into 1200
									// and 1400; the start is inclusive and the end exclusive.
									int starttime;int.TryParse(times[j].Split('-')[0].Replace(":", string.Empty), out starttime);
									int endtime;int.TryParse(times[j].Split('-')[1].Replace(":", string.Empty), out endtime);
									
									// A boss id missing from CheckBossState would make this lookup
									// throw. After the first matching range, the loop sends one
									// boss chat notice and stops.
									if(mServerNowTime >=starttime && mServerNowTime <endtime && CheckBossState[boss_id])//在Boss活动期间 发聊天消息
									{
										Global.mInterClient.IconTalk("BossReliveTime", "", boss_id);
										break;
									}
								}
							}
						}	
					}
				}else {//普通日常活动
					for (int j = 0; j < times.Length; j++) 
					{
						if(!string.IsNullOrEmpty(times[j]) && times[j].Contains("-") &&times[j].Split('-').Length>1)
						{
							int starttime;int.TryParse(times[j].Split('-')[0].Replace(":", string.Empty), out starttime);


							int endtime;int.TryParse(times[j].Split('-')[1].Replace(":", string.Empty), out endtime);

							if(mServerNowTime >=starttime && mServerNowTime <endtime )//在日常活动期间
							{
								RCHDCount++;
								// An ordinary activity is counted once, even if several of its
								// ranges match.
								break;
							}
						}	
					}
				}
			}else {
				if(time.Contains("-") && time.Split('-').Length>1)
				{
					// Entries without a slash are parsed directly without removing colons, so a
					// range written with colons fails TryParse and leaves 0.
					int starttime;int.TryParse(time.Split('-')[0].ToString(), out starttime);
					
					
					int endtime;int.TryParse(time.Split('-')[1].ToString(), out endtime);
					
					if(mServerNowTime >=starttime && mServerNowTime <endtime )//在日常活动期间
					{
						RCHDCount++;
					}
				}
			}
		}
		SetRCHDEffect();
	}

	void SetRCHDEffect()
	{
		// Work is done only when the count has changed since the last call, so repeated checks
		// with the same count cause no refresh.
		if(OldRCHDCount!=RCHDCount)
		{
			OldRCHDCount=RCHDCount;
			if(mDisposeFlag==null)
			{
				mDisposeFlag=new Dictionary<int, int>();
			}
			if(mActivityNum==null)
			{
				mActivityNum=new Dictionary<int, int>();
			}
			// Key 147 is removed when no activity is open; otherwise its flag is reset to 0 and
			// the open count is stored under the same key.
			if(RCHDCount<=0)
			{
				if(mDisposeFlag.ContainsKey(147)){mDisposeFlag.Remove(147);}
				if(mActivityNum.ContainsKey(147)){mActivityNum.Remove(147);}
			}else {
				
				if(mDisposeFlag.ContainsKey(147))
				{
					mDisposeFlag[147]=0;
				}else {
					mDisposeFlag.Add(147,0);
				}
				if(mActivityNum.ContainsKey(147))
				{
					mActivityNum[147]=RCHDCount;
				}else {
					mActivityNum.Add(147,RCHDCount);
				}
			}
			
			// The little map and the activity list are refreshed after the dictionaries change, so
			// both read the new values.
			littleMap.SetActivityParam();
			
			if(_activityController!=null)
			{
				_activityController.RefreshItem();
			}
		}
	}
	
	void GetRCHDData()
	{
		string url=GarteRel.StaticData.SavePath+"/cache/data/xml/TesewanfaXmlkkk/rchd.xml";
		// A cached copy under the save path is preferred and loaded through a file URL; otherwise
		// the path from the TesewanfaXmlkkk folder on is appended to the asset path.
		if(System.IO.File.Exists(url))
		{
			url="file://"+url;
		}else {
			url=Global.ASSERT_PATH+url.Substring(url.LastIndexOf("TesewanfaXmlkkk/"));
		}
		StartCoroutine(GetXmlData(url));
	}

	IEnumerator GetXmlData(string url)
	{
		WWW getData =new WWW(url);
		yield return getData;

		if(getData.error!=null)
		{
			Debug.Log("error = "+getData.error);
		}else {
			if(!string.IsNullOrEmpty(getData.text))
			{
				try {
					// The content is parsed as JSON with a root.item array, even though the path
					// ends in .xml.
					JsonData jsons=JsonMapper.ToObject(getData.text);
					if(jsons!=null && LoginController.JsonDataContainsKey(jsons, "root"))
					{
						// All three collections are cleared before refilling, so a reload replaces
						// the old schedule instead of adding to it.
						AllRCHDTimes.Clear();
						BossState.Clear();
						CheckBossState.Clear();

						JsonData root = jsons["root"];
						if(root!=null && LoginController.JsonDataContainsKey(root, "item"))
						{
							JsonData mItem = root["item"];
							if( mItem!=null)
							{

								for (int i = 0; i < mItem.Count; i++) 
								{
									JsonData json = mItem[i];
									if(LoginController.JsonDataContainsKey(json, "time_zone"))
									{
										string time= (string)json["time_zone"];
										AllRCHDTimes.Add(time);
										if(time.Contains("BOSS")&&time.Contains("/") && time.Split('/').Length>1)
										{
											string boss = time.Split('/')[0];
											if(boss.Contains("_") && boss.Split('_').Length>1)
											{
												string bossid = boss.Split('_')[1];
												
												// A duplicate boss id makes Add throw. The empty
												// catch then ends parsing with the lists only partly
												// filled and without restarting the timer.
												BossState.Add(bossid,"0");
												CheckBossState.Add(bossid,true);
											}
										}
									}
								}
							}
						}
						// Cancelling first stops repeated loads from stacking several 60-second
						// schedules; the first check runs at once.
						CancelInvoke("CheckServerTime");
					    InvokeRepeating("CheckServerTime",0,60);
					}		
				}catch {}
			}
		}
	}
}
