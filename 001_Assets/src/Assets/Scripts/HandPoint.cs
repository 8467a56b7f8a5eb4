/*
 * Steps mHandPoint through sprites sz0001 to sz0007, one every 0.15 seconds, then wraps; dividing
 * deltaTime by timeScale keeps the pace tied to real time.
 */
using UnityEngine;

public class HandPoint : MonoBehaviour {

	public UISprite mHandPoint;

	private int mCount = 0;

	private float mUpdateTime = 0;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		if(mUpdateTime < 0.15f)
		{
			mUpdateTime += Time.deltaTime / Time.timeScale;
		}
		else
		{
			mUpdateTime = 0;
			
			mCount++;
			
			mHandPoint.spriteName = "sz000" + mCount;
			
			if(mCount >= 7)
			{
				mCount = 0;
			}
		}
	}
}
