/*
 * Shows an animated PK start countdown. setData stores the limit and slides the object through
 * three iTween moves: to x=-80, to 80, then off past the right anchor. Only onAnimationEnd sets
 * initflag, so counting starts after that intro. Each second Update shows the sprite named by the
 * seconds left, scaled in from 10x. At 5 seconds it snaps to centre; at 0 it is resized and slides
 * out. After the limit passes it sends type_PKChatClose.
 */
using UnityEngine;
using GarteRel;

public class PKCOUNTTIME : MonoBehaviour
{
	public UISprite Tex;
	public UIAnchor rightAnchor;
	private int limittime = 0;
	private float counttime = 0;
	private int lefttime;
	private float dealtime = 0;
	private bool initflag = false;
	public void setData(int time)
	{
		this.limittime = time;
		
		// iTween calls onAnimationHalf1 on this object by name when the move completes.
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-80, 0, gameObject.transform.localPosition.z), "time", 0.5f,"EaseType",iTween.EaseType.linear,
		                                      "islocal", true, "onComplete", "onAnimationHalf1", "onCompleteTarget", gameObject));
	}

	// Update is called once per frame
	void Update ()
	{
		if(!initflag) return;
		counttime += Time.deltaTime/Time.timeScale;
		dealtime += Time.deltaTime/Time.timeScale;
		if(dealtime >= 1)
		{
			dealtime = 0;
			if(limittime >= (int)counttime)
			{
				lefttime = limittime - (int)counttime;
				if(lefttime == 5)
				{
					gameObject.transform.localPosition = new Vector3(0, 0, gameObject.transform.localPosition.z);
				}

				// The atlas needs a sprite named for each digit string, from "0" up to the limit.
				Tex.spriteName = lefttime.ToString();
				Tex.MakePixelPerfect();
				if(Tex.spriteName == "0"){
					Tex.gameObject.transform.localScale = Vector3.one;
					// The "0" sprite gets a fixed 126x68 size. Its exit move ends in
					// onAnimationEnd again, which leaves initflag true.
					Tex.width = 126;
					Tex.height = 68;
					
					iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(rightAnchor.transform.localPosition.x + 100, 0, gameObject.transform.localPosition.z), "time", 0.7f, "EaseType", iTween.EaseType.linear,
					                                      "islocal", true, "onComplete", "onAnimationEnd", "onCompleteTarget", gameObject));
				}else{
					// Each number starts at 10x and shrinks to 1x over one second, matching the
					// one-second tick.
					gameObject.transform.localScale = new Vector3(10f, 10f, 1f);
					iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1,1,1), "time", 1, "easeType", iTween.EaseType.linear,
					                                       "islocal", true));
				}

			}else
			{
				// Because initflag stays true, the close message repeats every second after the
				// limit.
				Msgparam msg = new Msgparam();
				msg.msgType = (int)emMsgType.type_PKChatClose;
				Global.mUIReceive.SendMessage("uiToui",msg);
			}
		}
	}
	
	void onAnimationHalf1(){
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(80, 0, gameObject.transform.localPosition.z), "time", 1f,"EaseType",iTween.EaseType.linear,
		                                      "islocal", true, "onComplete", "onAnimationHalf2", "onCompleteTarget", gameObject));
	}
	
	void onAnimationHalf2(){
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(rightAnchor.transform.localPosition.x + 100, 0, gameObject.transform.localPosition.z), "time", 0.5f,"EaseType",iTween.EaseType.linear,
		                                      "islocal", true, "onComplete", "onAnimationEnd", "onCompleteTarget", gameObject));
	}
	void onAnimationEnd(){
		initflag = true;
	}
}
