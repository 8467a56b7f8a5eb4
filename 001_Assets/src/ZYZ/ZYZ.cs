/*
 * Fills a two-sided camp ranking panel from one text message. The player's team comes from the
 * ghost of type 999. Header fields come from the underscore-split message and 2×count name_point
 * entries from its '#' segments. Entries are sorted by points, and each becomes a ZYZParam row
 * under the player's or the other camp's container. Clipping and scrollbars turn on when count
 * exceeds five.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using InterMsg;

public class ZYZ : MonoBehaviour
{
	public List<UILabel> mCampLabels = new List<UILabel>();
	public List<UILabel> oCampLabels = new List<UILabel>();
	public GameObject mPoint;
	public GameObject ParamPref;
	public UIPanel mCampPanel;
	public UIPanel oCampPanel;
	public UIScrollBar mCampScroll;
	public UIScrollBar oCampScroll;
	public Transform mCampTran;
	public Transform oCampTran;
	private const int Height = 32;
	public UILabel mCampNum;
	public UILabel oCampNum;
	
	public void setData(string msg)
	{
		ClearAllLabels();
		SetCampDate(msg);
	}
	
	void SetCampDate(string msg)
	{
		int myCamp = 0;
		lock(Global.mInterClient.mMap.mGhosts)
		{
			foreach(InterGhost ghost in Global.mInterClient.mMap.mGhosts.Values)
			{
				// If no ghost has type 999, myCamp stays 0, the camp names stay empty and every
				// row lands in the other camp's list.
				if(ghost.mType == 999)
				{
					myCamp = ghost.mTeamID;
					switch(myCamp)
					{
					case 1:
						mCampLabels[0].text = "神族";
						// Camp 1's score is message field 2 and camp 2's is field 1, whichever
						// side the player is on.
						mCampLabels[1].text = msg.Split('_')[2];
						oCampLabels[0].text = "魔族";
						oCampLabels[1].text = msg.Split('_')[1];
						break;
					case 2:
						mCampLabels[0].text = "魔族";
						mCampLabels[1].text = msg.Split('_')[1];
						oCampLabels[0].text = "神族";
						oCampLabels[1].text = msg.Split('_')[2];
						break;
					}
					break;
				}
			}
		}
		int count = 0;
		Int32.TryParse(msg.Split('_')[0],out count);
		mCampNum.text = oCampNum.text = msg.Split('_')[0];
		// The marker sits below the last row: count 3 gives y = -26 - 3*32 = -122.
		mPoint.transform.localPosition = new Vector3(0,-26-(count*Height),0);
		mCampLabels[2].text = msg.Split('_')[3];
		
		ClearAllParam();
		List<mParam> ps = new List<mParam>();
		for(int i = 0;i < count * 2;i++)
		{
			mParam p = new mParam();
			// Entries alternate camps, even index to camp 1 and odd to camp 2. Entry i is '#'
			// segment i+1, so fewer than 2*count segments throws IndexOutOfRangeException.
			if(i % 2 == 0)
			{
				p.Camp = 1;
			}
			else
			{
				p.Camp = 2;
			}
			p.Name = msg.Split('#')[i + 1].Split('_')[0];
			Int32.TryParse(msg.Split('#')[i + 1].Split('_')[1],out p.Point);
			ps.Add(p);
		}
		// Bubble sort by descending Point; swapping only on strictly less keeps tied entries in
		// message order.
		for (int i = 0; i < ps.Count - 1; i++) 
		{
			for (int j = 0; j < ps.Count - i - 1; j++) {
				if (ps [j].Point < ps [j + 1].Point) {
					mParam p = ps [j];
					ps [j] = ps [j + 1];
					ps [j + 1] = p;
				}
			}
		}
		bool drag;
		if(count > 5)
		{
			drag = true;
		}
		else
		{
			drag = false;
		}
		int mCampIdx = 1;
		int oCampIdx = 1;
		for(int i = 0;i < ps.Count;i ++)
		{
			GameObject gameObject = Instantiate(ParamPref) as GameObject;
			ZYZParam zyzParam = gameObject.GetComponent<ZYZParam>();
			if(ps[i].Camp == myCamp)
			{
				gameObject.transform.parent = mCampTran;
				gameObject.transform.localScale = Vector3.one;
				// Each camp numbers its own rows from 1, so rows sit at y = 0, -32, -64 inside
				// their container.
				gameObject.transform.localPosition = new Vector3(0,-(mCampIdx-1)*Height,0);
				zyzParam.SetParam(true,mCampIdx,ps[i].Name,ps[i].Point,drag);
				mCampIdx ++;
			}
			else
			{
				gameObject.transform.parent = oCampTran;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = new Vector3(0,-(oCampIdx-1)*Height,0);
				zyzParam.SetParam(false,oCampIdx,ps[i].Name,ps[i].Point,drag);
				oCampIdx ++;
			}
		}
		SetDragScroll(drag);
	}
	
	private void ClearAllLabels()
	{
		foreach(UILabel l in mCampLabels)
		{
			l.text = string.Empty;
		}
		foreach(UILabel l in oCampLabels)
		{
			l.text = string.Empty;
		}
	}
	
	private void ClearAllParam()
	{
		// Destroy is deferred to the end of the frame, so the old rows still exist while the new
		// ones are added.
		foreach(Transform child in mCampTran)
		{
			Destroy(child.gameObject);
		}
		foreach(Transform child in oCampTran)
		{
			Destroy(child.gameObject);
		}
	}
	
	private void SetDragScroll(bool drag)
	{
		mCampScroll.value = oCampScroll.value = 0;
		mCampTran.localPosition = oCampTran.localPosition = new Vector3(0,-26,0);
		if(drag)
		{
			mCampPanel.clipping = oCampPanel.clipping = UIDrawCall.Clipping.SoftClip;
			mCampPanel.clipOffset = oCampPanel.clipOffset = Vector2.zero;
			mCampPanel.baseClipRegion = new Vector4(123,-77.5f,246,155);
			oCampPanel.baseClipRegion = new Vector4(-123,-77.5f,246,155);
		}
		else
		{
			mCampPanel.clipping = UIDrawCall.Clipping.None;
		}
		mCampScroll.gameObject.SetActive(drag);
		oCampScroll.gameObject.SetActive(drag);
	}
}

public class mParam
{
	public int Camp;
	public string Name;
	public int Point;
}
