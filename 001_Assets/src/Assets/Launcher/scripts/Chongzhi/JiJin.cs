using UnityEngine;

/// <summary>
/// 基金面板: 投资基金后按等级返还元宝. 关闭时 UIMsgReceive 按 mFromID 返回来处 (0: 特惠活动)
/// </summary>
public class JiJin : MonoBehaviour
{
	public int mFromID = -1;			//从哪里打开
	public UILabel mLevelLabel;			//当前等级

	void Start()
	{
		mLevelLabel.text = Global.mInterClient.mMainCharacter.mLevel.ToString();
	}
}
