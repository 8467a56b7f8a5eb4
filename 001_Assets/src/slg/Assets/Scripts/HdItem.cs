/*
 * Fills one activity row's labels from string data and, when Goto runs, hands the stored link text
 * to the scene's XmlDataParse if the player's level is high enough. SetData parses the required
 * level into the level field, and Goto later compares that field with the main character's level.
 */
using UnityEngine;
using InterMsg;

public class HdItem : MonoBehaviour {

	public GameObject mFinishFlagButton;
	public UILabel mTaskNameLab;
	public UILabel mJinduLab;
	public UILabel mLivenessLab;
	public UILabel mTaskLevelLab;

	public string mLinkText = string.Empty;
	public bool mFinishFlag;

	public XmlDataParse _xmlDataParse;
	int level;

	public UISprite mButton;

	// Use this for initialization
	void Start () {
		_xmlDataParse = GameObject.Find ("Game").GetComponent<XmlDataParse> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetData(string task_name, string task_level, string task_process, string liveness, 
	                    string link_text, bool finish_flag)
	{
		level = 0;
		float offsetX = 0;
		// If task_level does not parse, level stays 0, so the level label is not switched on and
		// Goto never blocks.
		int.TryParse (task_level, out level);
		if (Global.mInterClient.mMainCharacter.mLevel < level) {
			mTaskLevelLab.gameObject.SetActive (true);
			mTaskLevelLab.text = "(" + task_level + "级)";
		}
		// The shift is added to the current x position, and it applies whenever the level label is
		// active.
		if (mTaskLevelLab.gameObject.activeSelf) {
			offsetX = 100;
		}
		mTaskNameLab.transform.localPosition = 
			new Vector3 (mTaskNameLab.transform.localPosition.x + offsetX,
			             mTaskNameLab.transform.localPosition.y,
			             mTaskNameLab.transform.localPosition.z);
		mTaskNameLab.text = task_name;
		mJinduLab.text = task_process;
		mLivenessLab.text = liveness;

		mLinkText = link_text;

		mFinishFlag = finish_flag;
		if (link_text.Contains ("local_denglu")) {
			mButton.gameObject.SetActive(false);
		}
		if (finish_flag) {
			this.mFinishFlagButton.SetActive(true);
		} else {
			this.mFinishFlagButton.SetActive(false);
		}
	}

	/// <summary>
	/// Uses the level saved by SetData; it does nothing if Start found no XmlDataParse.
	/// </summary>
	void Goto(){
		if (Global.mInterClient.mMainCharacter.mLevel >= level) {
			if (_xmlDataParse != null) {
				_xmlDataParse.ParseLinkText (this.mLinkText, string.Empty, false, 0);
			}
		} else {
			Global.Alert("您的等级不足，无法参与。");
		}
	}

}
