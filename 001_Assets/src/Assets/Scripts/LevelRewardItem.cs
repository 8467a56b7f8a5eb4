/*
 * Holds display data for one level-reward entry. SetData puts the level string on mLevelLab and in
 * mLevel and records the state; the power label, button, reward prefab and reward strings are
 * public fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelRewardItem : MonoBehaviour {

	public int mState = 0;

	public string mLevel;
	public UILabel mLevelLab;
	public UILabel mPowerLab;

	public GameObject mButton;

	public GameObject mRewardPref;
	public List<string> mRewardStrList = new List<string>();

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	public void SetData(string level, int state)
	{
		mLevelLab.text = this.mLevel = level;
		this.mState = state;

	}
  
    void CreateRewardImg()
    {
        if(mRewardStrList.Count > 0)
        {
			foreach(var iter in mRewardStrList)
			{

			}
        }
    }
}
