/*
 * Builds one day's reward row from an underscore-separated message. The last field is the claim
 * string, the one before it picks the claim-state sprite, and the rest are reward entries shown as
 * instantiated items. Items whose descriptions are not cached yet request them from the client and
 * set a flag. FixedUpdate then waits about one unscaled second and calls UpdateData, which re-arms
 * the flag until the descriptions arrive. Clicks on items reach this object, which opens tips or
 * sends the claim.
 */
using UnityEngine;
using InterMsg;

public class SevenDayCzObj : MonoBehaviour
{
	public UIMsgReceive _UIMsgReceive;
	public Transform m_ItemTransform;
	public GameObject m_ItemPrefab;
	public UISprite m_DaySp;
	public UISprite m_DaySpRight;
	public UISprite m_LqStateSp;
		
	/// <summary>
	/// Last message field, sent unchanged as the claim argument in LingQu.
	/// </summary>
	string mLqStr = string.Empty;
	string mMsg = string.Empty;
	int mType;
	int mIndex;
	public string mDay = string.Empty;
	bool mUpdateFlag = false;
	float mUpdateTime = 0;
	
	void Awake()
	{
		_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
	}
	
	void FixedUpdate()
	{
		if (mUpdateFlag)
		{
			// Dividing by timeScale counts real time, so the retry comes after about one second
			// even when the game is slowed.
			if (mUpdateTime < 1.0f)
				mUpdateTime += Time.deltaTime / Time.timeScale;
			else
			{
				mUpdateFlag = false;
				mUpdateTime = 0;
				UpdateData(mMsg, mIndex);
			}
		}
	}
	
	public void SetData(string msg, int index, string day, int type)
	{
		mType = type;
		mMsg = msg;
		mIndex = index;
		mDay = day;
		m_DaySp.spriteName = m_DaySpRight.spriteName = mIndex.ToString();
		m_DaySp.MakePixelPerfect();
		m_DaySpRight.MakePixelPerfect();
		// For "101*5_202*1_2_abc", arr has four fields: "abc" becomes mLqStr, "2" selects
		// lingqu_b, and items 1 and 0 are placed at x 110 and 0.
		string[] arr = msg.Split('_');
		if (arr.Length > 1)
		{
			for(int i = arr.Length-1; i >= 0; i--)
			{
				if (i == arr.Length - 1)
					mLqStr = arr[i];
				else if (i == arr.Length - 2)
				{
					switch(arr[i])
					{
						case "1":
							m_LqStateSp.spriteName = "weikaiqi";
							break;
						case "2":
							m_LqStateSp.spriteName = "lingqu_b";
							break;
						case "3":
							m_LqStateSp.spriteName = "yijisu";
							break;
						case "4":
							m_LqStateSp.spriteName = "lingqu_a";
							break;
						case "5":
							m_LqStateSp.spriteName = "yilingqu";
							break;
					}
					m_LqStateSp.MakePixelPerfect();
				}
				else
				{
					// The loop runs downward, so when the highest item index is above 8 the loop
					// ends before any item is made.
					if (i > 8)
						break;
					GameObject obj = Instantiate(m_ItemPrefab) as GameObject;
					obj.transform.parent = m_ItemTransform;
					// Longer messages get tighter spacing and smaller scale. Lengths above ten get
					// no position or scale set here.
					if (arr.Length < 8)
					{
						obj.transform.localPosition = new Vector3(110 * i, 0, 0);
						obj.transform.localScale = Vector3.one;
					}
					else if (arr.Length == 8)
					{
						obj.transform.localPosition = new Vector3(90 * i, -10, 0);
						obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
					}
					else if(arr.Length == 9)
					{
						obj.transform.localPosition = new Vector3(80 * i, -15, 0);
						obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
					}
					else if(arr.Length == 10)
					{
						obj.transform.localPosition = new Vector3(70 * i, -20, 0);
						obj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f); 
					}
					UIButtonMessage uibm = obj.GetComponent<UIButtonMessage>();
					if (uibm != null)
						uibm.target = this.gameObject;
					RewardItem item = obj.GetComponent<RewardItem>();
					if (item != null)
					{
						string[] str = arr[i].Split('*');
						if (str.Length == 0)
							continue;
						int typeID = 0;
						int.TryParse(str[0], out typeID);
						if (Global.mInterClient != null && Global.mInterClient.mItemDesp2.ContainsKey(typeID))
						{
							int icon = Global.mInterClient.mItemDesp2[typeID].mIconID;
							string url = "data/i/" + ToolsID2String.tran(icon) + ".png"; 
							item.SetData(url, string.Empty, Global.mInterClient.mItemDesp2[typeID].mName, str[1], typeID);
						}
						else
						{
							// The description is missing, so request it and keep the type ID so
							// UpdateData can match this item later.
							Global.mInterClient.GetItemDesp(typeID);
							item.mTypeID = typeID;
							if (!mUpdateFlag)
								mUpdateFlag = true;
						}
					}
				}
			}
		}
	}
	
	void UpdateData(string msg, int index)
	{
		string[] arr = msg.Split('_');
		if (arr.Length > 1)
		{
			foreach(Transform tran in m_ItemTransform)
			{
				RewardItem item = tran.GetComponent<RewardItem>();
				if (item != null)
				{
					// Starts at Length-3 to skip the state and claim fields. The first entry with
					// the item's type ID fills it.
					for(int i = arr.Length-3; i >= 0; i--)
					{
						string[] str = arr[i].Split('*');
						if (str.Length == 0)
							continue;
						int typeID = 0;
						int.TryParse(str[0], out typeID);
						if (item.mTypeID == typeID)
						{
							if (Global.mInterClient != null && Global.mInterClient.mItemDesp2.ContainsKey(typeID))
							{
								int icon = Global.mInterClient.mItemDesp2[typeID].mIconID;
								string url = "data/i/" + ToolsID2String.tran(icon) + ".png"; 
								item.SetData(url, string.Empty, Global.mInterClient.mItemDesp2[typeID].mName, str[1], typeID);
							}
							else
							{
								Global.mInterClient.GetItemDesp(typeID);
								if (!mUpdateFlag)
									mUpdateFlag = true;
							}
							break;
						}
					}
				}
			}
		}
	}
	
	void ShowItemTips(GameObject go)
	{
		if (go != null)
		{
			RewardItem item = go.GetComponent<RewardItem>();
			if (item != null)
			{
				_UIMsgReceive.itemTipPanel.Init(null, item.mTypeID, item.mName);
			}
		}
	}
	
	void LingQu()
	{
		Global.OpenCloseSound();
		// Only types 60 and 47 send a claim. Any other type just plays the sound.
		if (mType == 60)
			Global.mInterClient.IconTalk("hfcz", string.Empty, mLqStr);
		else if (mType == 47)
			Global.mInterClient.IconTalk("qtcz", string.Empty, mLqStr);
	}
	
	public void SuccessLq()
	{
		// Shows the claimed state with the same sprite as state 5.
		m_LqStateSp.spriteName = "yilingqu";
		m_LqStateSp.MakePixelPerfect();
		Vector3 temp = m_LqStateSp.transform.localScale;
		m_LqStateSp.transform.localScale = new Vector3(temp.x, temp.y, temp.z);
	}
}
