/*
 * Runs the defeat and revival panel. Start lays the panel out and, for characters failing
 * CouldYDRelive, adds a red level note. Update counts down Sce seconds; one second after it ends,
 * it sends the same Relive(100,0) request as the back-to-city button. SetDieDate fills in the
 * killer, the time and the dropped items, coloring each item by quality through GetItemColor.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RevivalController : MonoBehaviour {
	
	public BoxCollider BG;
	public GameObject Top;
	public GameObject Bottom;
	public GameObject LeftButton;
	public GameObject RightButton;
	
	public UILabel Name;
	public UILabel Times;
	public UILabel Items;
	public UILabel Label_Sce;
	public UILabel Label_Price;
	
	public UIMsgReceive _UIMsgReceive;
	
	public List<GameObject> AllAnchor = new List<GameObject>();
	public int Sce;
	private float Sce_time;
	
	private bool CountDown = true;
	// Use this for initialization
	void Start () {
		// Twice the screen in each axis, so the collider spans the whole view from its center.
		BG.size = new Vector3(Screen.width*2,Screen.height*2,1);
		// AllAnchor needs at least two entries; Top goes 105 units below the first, Bottom 8 below
		// the second.
		Top.transform.localPosition = new Vector3(0,AllAnchor[0].transform.localPosition.y - 105,0);
		Bottom.transform.localPosition = new Vector3(0,AllAnchor[1].transform.localPosition.y - 8,0);
		SetYDButton();
	}
	
	// Update is called once per frame
	void Update () {
		if(CountDown)
		{
			Sce_time += Time.deltaTime;
			// Compares whole elapsed seconds: with Sce = 10 and 3.4 s gone, the label shows
			// (int)6.6 = 6, and the else branch runs once 10 s have passed.
			if(Sce > (int)Sce_time)
			{
				Label_Sce.text = Mathf.RoundToInt((int)(Sce - Sce_time)).ToString();
			}else{
				Label_Sce.text = "0";
				StartCoroutine(ReliveWait());
				// Clearing the flag starts the auto-revive only once and moves NowRevival to its
				// second branch.
				CountDown = false;
			}
		}
	}
	
	public void NowRevival()
	{
		if(CouldYDRelive())
		{
			// After the countdown ends, this branch hides the panel and sends the same request as
			// BackCityRevival.
			if(CountDown)
			{
				Global.mInterClient.Relive(101,100);
			}else{
				GarteRel.Msgparam _param = new GarteRel.Msgparam();
				_param.msgType = (int)UIMsgtype.HideUIRevival;
		 		Global.mUIReceive.SendMessage("uiToui",_param);
				Global.mInterClient.Relive(100,0);
			}
		}else{
			string _warn = "人物等级不足" + Global.mInterClient.mFreeReliveLevel.ToString() + "级，无法使用";
			Global.Alert(_warn);
		}
	}
	
	public void BackCityRevival()
	{
		GarteRel.Msgparam _param = new GarteRel.Msgparam();
		_param.msgType = (int)UIMsgtype.HideUIRevival;
 		Global.mUIReceive.SendMessage("uiToui",_param);
		Global.mInterClient.Relive(100,0);
	}
	
	void SetYDButton()
	{
		if(!CouldYDRelive())
		{
			UILabel _label = (UILabel)Instantiate(Name);
			_label.transform.parent = Label_Price.transform.parent;
			_label.transform.localScale = Label_Price.transform.localScale;
			_label.transform.localPosition = new Vector3(0,-80,0);
			_label.depth = 3;
			_label.bitmapFont = Global.mFont14;
			_label.fontSize = 16;
			_label.text = "Lv." + Global.mInterClient.mFreeReliveLevel.ToString() + "以上方可使用";
			
			_label.overflowMethod = UILabel.Overflow.ResizeFreely;
			_label.keepCrispWhenShrunk = UILabel.Crispness.Never;
	        _label.effectStyle = UILabel.Effect.Shadow;
            _label.effectColor = Color.black;
	        _label.effectDistance = new Vector3(1,1);
	        _label.spacingX = -1;
			_label.spacingY = 0;
			_label.color = Color.red;
		}
	}
	
	bool CouldYDRelive()
	{
		// Fails only with no rebirth and a level under mFreeReliveLevel: level 20 against 30 fails
		// at rebirth 0 but passes at rebirth 1.
		if(Global.mInterClient.mMainCharacter.mRebornLevel < 1 && Global.mInterClient.mMainCharacter.mLevel < Global.mInterClient.mFreeReliveLevel)
			return false;
		else
			return true;
	}
	
	IEnumerator ReliveWait()
	{
		yield return new WaitForSeconds(1);
		Global.mInterClient.Relive(100,0);
	}
	
	public void ClickSound()
	{
		Global.OpenCloseSound();
	}
	
	public void SetDieDate(string msg)
	{
		// Expected shape is killer?items_flag; for example "Wolf3?Swordx1,Shieldx2_-1" gives
		// killer Wolf3, items Swordx1,Shieldx2 and flag -1.
		msg = msg.Replace("||",string.Empty);
		//杀死你的是：x?x
		string _killName = string.Empty;
		//是否是特殊物品
		string _isTeSu = string.Empty;
		string _curTime = DateTime.Now.ToString("HH : mm : ss");
		//落下来的物品
		string _item = string.Empty;
		
		// Without a '?' both strings stay empty, giving a blank name and the no-drop text.
		if(msg.Split('?').Length > 1)
		{
			//怪物名
			_killName = msg.Split('?')[0];
			if(string.IsNullOrEmpty(_killName))
				_killName = "未知目标";
			string _lastValue = msg.Split('?')[1];
			if(_lastValue.Contains("_") && _lastValue.Split('_').Length > 1)
			{
				//物品名字列表
				_item = _lastValue.Split('_')[0];
				_isTeSu = _lastValue.Split('_')[1];
				if(_isTeSu == (-1).ToString())
				{
					_killName = _UIMsgReceive.RemoveNumber(_killName) + " (怪物)";
				}
			}
		}
		
		Name.text = _killName;
		Times.text = "战败时间 : " + _curTime; 
		if(!string.IsNullOrEmpty(_item))
		{
			string _itemString = string.Empty;
			int i = 0;
			if(_item.Contains(","))
			{
				string[] AllItem = _item.Split(',');
				for(int j = 0;j < AllItem.Length;j++)
				{
					if(string.IsNullOrEmpty(AllItem[j]))
						continue;
					if(AllItem[j].Contains("x") && AllItem[j].Split('x').Length > 1)
					{
						string _itemN = AllItem[j].Split('x')[0];
						string _itemC = AllItem[j].Split('x')[1];
						
						string _value = GetItemColor(_itemN) + _itemN + "[-] [ebb703]x" + _itemC + "[-]  ";
						// Breaks after each odd raw index, so two entries share a line; at the
						// fifth break (j = 9) an ellipsis is added and the loop stops, so at most
						// ten entries show. Skipped entries still advance j.
						if(j%2 == 1)
						{
							i++;
							if(i == 5)
							{
								_value += "[ebb703]...[-]";
								_itemString += _value;
								break;
							}
							_value += "\n";
						}
						_itemString += _value;
						
					}
				}
			}else{
				if(_item.Contains("x") && _item.Split('x').Length > 1)
				{
					string _itemN = _item.Split('x')[0];
					string _itemC = _item.Split('x')[1];
					_itemString = GetItemColor(_itemN) + _itemN + "[-] [ebb703]x" + _itemC + "[-]";
				}
			}
			Items.text = _itemString;
		}else{
			Items.text = "[ebb703]无掉落[-]";	
		}
	}
	
	string GetItemColor(string ItemName)
	{
		string _color = "[ffffff]";
		// Scans the item table under its lock by display name; the first match decides, and a
		// quality outside 1 to 5, or no match, keeps white.
		lock (Global.mInterClient.mItemDesp2) 
        {
            foreach (InterMsg.InterItemDef itemDef in Global.mInterClient.mItemDesp2.Values)
            {
                if (ItemName == itemDef.mName)
                {
                    switch (itemDef.mQuality)
                    {
                        case 1: _color = "[00b1ff]"; break;
                        case 2: _color = "[f100ff]"; break;
                        case 3: _color = "[fffa00]"; break;
                        case 4: _color = "[ff8400]"; break;
                        case 5: _color = "[ff0000]"; break;
                    }
					break;
                }
            }
        }
		return _color;
	}
}
