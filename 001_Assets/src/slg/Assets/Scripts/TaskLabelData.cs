/*
 * Fills a fixed list of UILabels with task descriptions from a map of TaskData and records in
 * labelIDMap which task ID sits on each label. Tasks are placed in order: recommended task IDs
 * first, then the remaining map keys, then whatever still fits. The selected label is shared with
 * XmlDataParse through its mLeftTaskLabel field, and the highlight objects are moved to that
 * label's height. After filling, ShowArrow finds the label whose recommended ID ranks best, saves
 * its index in recommendIndex, and uses SendMessage to tell arrowControl to show or hide arrows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class TaskLabelData : MonoBehaviour {
	

	public List<UILabel> tasklabels;
	public UILabel startLabel;
	public GameObject mtexiao;
	public GameObject mxuanzhong;
	public GameObject arrowControl;

	XmlDataParse xmlDataParse;
	/// <summary>
	/// Cleared at the start of each Init and rewritten by InsertData, so it describes only the
	/// latest fill.
	/// </summary>
	Dictionary<UILabel,int> labelIDMap = new Dictionary<UILabel, int>();
	TaskLabelDataHelper helper = new TaskLabelDataHelper();

	public const int TASK_MAIN = 150;
	public const int TASK_XYCM = 100;
	public const int TASK_XYCM_OVER = 151;
	public const int TASK_JYFB = 102;
	public const int TASK_CJ = 103;
	public const int TASK_CJ_OVER = 405;
	public const int TASK_WXLH = 107;
	public const int TASK_WXLH_OVER = 324;
	public const int TASK_TMZC = 104;
	public const int TASK_SZDL = 322;

	/// <summary>
	/// The array index is the priority, and the lowest index wins in GetMinOrder; for example,
	/// TASK_MAIN at index 0 beats TASK_JYFB at index 1.
	/// </summary>
	int[] recommendTaskIDList = new int[] { 
		TASK_MAIN,
		TASK_JYFB,
		TASK_CJ,
		TASK_CJ_OVER,
		TASK_XYCM,
		TASK_XYCM_OVER,
		TASK_SZDL,
		TASK_WXLH,
		TASK_WXLH_OVER,
		TASK_TMZC
	};
	/// <summary>
	/// Label index of the best recommended task, or -1 when there is none; each GetMinOrder call
	/// recomputes it.
	/// </summary>
	int recommendIndex = -1;

	void Awake() {
		InitXmlDataParse();

	}

	/// <summary>
	/// Returns -1 for labels that the latest Init did not fill.
	/// </summary>
	public int GetIDByDesc(UILabel label){
		if (labelIDMap.ContainsKey(label)) {
			return labelIDMap[label];
		}
		return -1;
	}

	public void ClearLabels(){
		foreach (UILabel label in tasklabels) {
			label.text = string.Empty;
		}
	}

	/// <summary>
	/// Returns the first label with no text, or null when every label is filled.
	/// </summary>
	public UILabel GetEmptyLabel(){
		foreach (UILabel label in tasklabels) {
			if (string.IsNullOrEmpty(label.text)) {
				return label;
			}
		}

		return null;
	}

		
	public void ResetEffectPos() {

		EffectPositionControl(startLabel,mtexiao,mxuanzhong);
		InitXmlDataParse();
		xmlDataParse.mLeftTaskLabel = startLabel;
	}

	/// <summary>
	/// An empty label hides the effect and leaves both positions unchanged. The effect is shown
	/// only when no task is in progress, but it is moved either way, and the selection marker sits
	/// 33 units above the label.
	/// </summary>
	void EffectPositionControl(UILabel label, GameObject effect, GameObject choosed) {
		if (label.text.Equals(string.Empty)) {
			effect.gameObject.SetActive (false);
			return;
		}

		if (!DisplayMap.mIsDoingTask) {
			effect.gameObject.SetActive (true);
		} 

		var efTrans = effect.transform;
		var chTrans = choosed.transform;
		var y = label.transform.localPosition.y;
		efTrans.localPosition = new Vector3 (efTrans.localPosition.x, y, efTrans.localPosition.z);
		chTrans.localPosition = new Vector3 (chTrans.localPosition.x, y + 33, chTrans.localPosition.z);
	}

	/// <summary>
	/// Finds the component once; later calls reuse it.
	/// </summary>
	void InitXmlDataParse(){
		if( xmlDataParse == null)
			xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
	}
		
	public void ShowArrowWhenChoosed(UILabel chooseLabel){
		if (tasklabels == null) {
			return;
		}
		if (isDoingRecommendTask()) {
			HideAllArrow ();
		} else {
			ShowRecommendArrow();
		}
	}


	/// <summary>
	/// If the recommended label is index 0 and its text marks it unreachable, the arrow points at
	/// index 1 instead. A -1 index is still sent to arrowControl, but the effect is moved only for
	/// a real index.
	/// </summary>
	public void ShowRecommendArrow(){
		if (!arrowControl.activeInHierarchy) {
			return;
		}
		int index = recommendIndex;
		if (index == 0 && IsTaskUnreachable(tasklabels[0].text)) {
			index = 1;
		}
		if (index != -1) {
			EffectPositionControl(tasklabels[index], mtexiao, mxuanzhong);
		}
		arrowControl.SendMessage ("ShowArrow", index);
	}

	public void HideAllArrow(){
		if (!arrowControl.activeInHierarchy) {
			return;
		}
		arrowControl.SendMessage ("HideAll");
	}

	/// <summary>
	/// A label with no text is ignored. Otherwise the label is selected, the arrows are updated,
	/// and then XmlDataParse is asked to start.
	/// </summary>
	public void StartToGetTask(GameObject go){
		UILabel label = go.GetComponent<UILabel>();
		if(string.IsNullOrEmpty(label.text))
			return;
		EffectPositionControl(label,mtexiao,mxuanzhong);
		xmlDataParse.mLeftTaskLabel = label;
		ShowArrowWhenChoosed (label);
		xmlDataParse.StartToGetTask();
	}

	public void SelectTop(){
		ChooseLabel (startLabel);

	}

	void ChooseLabel(UILabel label){
		EffectPositionControl(label,mtexiao,mxuanzhong);
		xmlDataParse.mLeftTaskLabel = label;
	}

	/// <summary>
	/// True only when a recommended label exists, a task is in progress, and the selected label is
	/// that recommended label.
	/// </summary>
	bool isDoingRecommendTask(){
		if (recommendIndex == -1) {
			return false;
		}
		if (!DisplayMap.mIsDoingTask) {
			return false;
		}
		if (this.tasklabels.IndexOf (this.xmlDataParse.mLeftTaskLabel) != recommendIndex) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Checks the text of the label that currently holds taskid; an ID that is on no label counts
	/// as reachable.
	/// </summary>
	bool IsTaskUnreachable(int taskid){
		foreach (UILabel label in labelIDMap.Keys) {
			if (taskid == labelIDMap [label]) {
				return IsTaskUnreachable (label.text);
			}
		}
		return false;
	}



	//根据传入的任务描述判断任务是否达到可接等级
	bool IsTaskUnreachable(string taskDesc){
		return taskDesc.Contains ("级可接");
	}



	/// <summary>
	/// Walks the IDs in the collection's order and fills the next free label. The index carries
	/// over between IDs, so labels before it are not checked again. The loop stops when the labels
	/// run out, and it skips IDs that are already placed or missing from taskMap.
	/// </summary>
	void InsertTaskByIdCollection(Dictionary<UILabel,int> inserted, Dictionary<int,TaskData> taskMap,  System.Collections.IEnumerable collection){
		var index = 0;
		foreach (int id in collection) {
			if (inserted.Count >= tasklabels.Count) {
				return;
			}
			if(!this.FindEmptyLabelIndex(inserted,ref index)){
				return;
			}
			if (inserted.ContainsValue (id)) {
				continue;
			}
			if(!taskMap.ContainsKey(id)){
				continue;
			}
			InsertLabelImpl(inserted,taskMap,ref index,id);
		}

	}

	void InsertLabelImpl(Dictionary<UILabel,int> inserted, Dictionary<int,TaskData> mTaskMap,ref int index,int taskid){
		InsertData (tasklabels[index], mTaskMap[taskid].mDesp,taskid);
		inserted.Add (tasklabels[index], taskid);
		index ++;

	}

	/// <summary>
	/// Extracts the JSON text field, replaces the second newline with spaces, then records the
	/// label's ID.
	/// </summary>
	void InsertData(UILabel label, string xml, int id){
		xml = helper.ParseXML (xml);
		xml = helper.ReplaceCLRF (xml);
		label.text = xml;

		if(labelIDMap.ContainsKey(label)){
			labelIDMap [label] = id;
		}else{
			labelIDMap.Add (label, id);
		}

	}
		
		
	/// <summary>
	/// With an empty taskDesc, this only resets the highlight to startLabel. Otherwise the selected
	/// label may be moved up so it is not below the filled rows. The given task goes on that label,
	/// and the other tasks are filled around it.
	/// </summary>
	public void Init(GameObject leftTaskGo, string taskDesc, int id, Dictionary<int,TaskData> mTaskMap){
		labelIDMap.Clear ();
		if (string.IsNullOrEmpty (taskDesc)) {
			ResetEffectPos();
			return;
		}
		UILabel leftTaskLabel = leftTaskGo.GetComponent<UILabel>();
		leftTaskLabel = SetChooseLabelWhenCountLessThanLabels (mTaskMap, leftTaskLabel);
		if (leftTaskLabel != null) {
			this.ClearLabels ();
			InsertData (leftTaskLabel, taskDesc,id);
			this.SetOtherTask (id, leftTaskLabel, mTaskMap);
			this.CheckSelectTask(id, mTaskMap,leftTaskGo);
		}
		this.ShowArrow ();
	}

	void CheckSelectTask(int id, Dictionary<int,TaskData> mTaskMap, GameObject leftTaskGo){
		// With more than three tasks and id 171, Init runs again with the first other key in map
		// order, which clears and refills everything. The nested call's id is never 171, so it
		// does not recurse further.
		if (mTaskMap.Count > 3 && id == 171) {
			
			foreach (var temp in mTaskMap.Keys) {
				if(temp != 171){
					Init(leftTaskGo, mTaskMap[temp].mDesp, temp,mTaskMap);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Example: with 3 tasks, 5 labels and the selected label at index 4, 4 &gt;= 3, so index 2 is
	/// chosen. With one task, label 0 is always chosen.
	/// </summary>
	UILabel SetChooseLabelWhenCountLessThanLabels(Dictionary<int,TaskData> mTaskMap, UILabel leftTaskLabel){
		if (mTaskMap.Count == 1) {
			leftTaskLabel = this.tasklabels [0];
		} else if (mTaskMap.Count < this.tasklabels.Count && this.tasklabels.IndexOf (leftTaskLabel) >= mTaskMap.Count) {
			leftTaskLabel = this.tasklabels [mTaskMap.Count - 1];
		}

		this.ChooseLabel (leftTaskLabel);
		return leftTaskLabel;
	}

	public void ShowArrow(){
		// Arrows are hidden when no label holds a reachable recommended task, or when that task is
		// already in progress.
		if(GetMinOrder () == null|| isDoingRecommendTask ()){
			HideAllArrow ();
		}else{
			ShowRecommendArrow ();
		}
	}

	/// <summary>
	/// Example: labels 0 to 2 hold IDs 103, 150 and 999. Their orders are 2, 0 and null, so the
	/// result is 0 and recommendIndex becomes 1.
	/// </summary>
	int? GetMinOrder(){
		this.recommendIndex = -1;
		int? minOrder = null;

		for (int i = 0; i < tasklabels.Count; i++) {
			var label = tasklabels [i];
			if (!this.labelIDMap.ContainsKey (label)) {
				continue;
			}
			var id = this.labelIDMap [label];
			int? order = this.getOrderInRecommendTaskIDList (id);
			if (order == null) {
				continue;
			}
			minOrder = SetMinOrderAndRecomendIndex (minOrder, i, order);
		}
		return minOrder;
	}

	int? SetMinOrderAndRecomendIndex(int? minOrder, int i, int? order){
		int? tempMinOrder = minOrder;
		// The strict less-than keeps the earliest label when two orders tie.
		if (minOrder == null ||  order != null && minOrder != null && order < minOrder) {
			tempMinOrder = order;
			this.recommendIndex = i;
		}
		return tempMinOrder;
	}

	/// <summary>
	/// Returns null when the ID is not in the list or when its label marks it unreachable; the
	/// second check reads labelIDMap, so the labels must be filled first.
	/// </summary>
	int? getOrderInRecommendTaskIDList(int taskid){
		for (int j = 0; j < this.recommendTaskIDList.Length; j++) {
			if (taskid == this.recommendTaskIDList [j])
			{
				if (!this.IsTaskUnreachable (taskid)) {
					return j;
				}
				continue;
			}
		}
		return null;

	}

	/// <summary>
	/// The selected label is reserved first, so the later passes do not overwrite it or place its
	/// ID again.
	/// </summary>
	void SetOtherTask(int id, UILabel leftTaskLabel, Dictionary<int,TaskData> mTaskMap){
		Dictionary<UILabel,int> inserted = new Dictionary<UILabel, int> ();
		if (!string.IsNullOrEmpty (leftTaskLabel.text)) {
			inserted.Add (leftTaskLabel, id);
		}

		InsertTaskByIdCollection (inserted, mTaskMap, this.recommendTaskIDList);
		InsertTaskByIdCollection (inserted, mTaskMap, mTaskMap.Keys);

		this.InsertUnreachTask (inserted, mTaskMap);
	}

	/// <summary>
	/// Runs only while both some labels and some tasks remain unplaced.
	/// </summary>
	void InsertUnreachTask(Dictionary<UILabel,int> inserted,Dictionary<int,TaskData> mTaskMap){
		if (inserted.Count < tasklabels.Count && inserted.Count < mTaskMap.Count) {
			foreach (UILabel label in tasklabels) {
				if (!inserted.ContainsKey (label)) {
					this.InsertUnreachTask (label, inserted, mTaskMap);
				}
			}
		}
	}

	void InsertUnreachTask(UILabel label, Dictionary<UILabel,int> inserted,Dictionary<int,TaskData> mTaskMap){
		foreach (int taskid in mTaskMap.Keys) {
			if (!inserted.ContainsValue (taskid)) {
				inserted.Add (label, taskid);
				InsertData (label, mTaskMap [taskid].mDesp, taskid);
			}
		}
	}



	/// <summary>
	/// Moves index past labels already in inserted and returns false when it passes the end.
	/// </summary>
	bool FindEmptyLabelIndex(Dictionary<UILabel,int> inserted, ref int index){
		while (inserted.ContainsKey (tasklabels [index])) {
			index ++;
			if (index >= tasklabels.Count) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Reads xmlDataParse.mLeftTaskLabel, so that label must already be set; when its text is
	/// empty, the highlight resets to startLabel.
	/// </summary>
	public void Init( Dictionary<int,TaskData> taskMap){
		labelIDMap.Clear ();
		this.ClearLabels ();

		Dictionary<UILabel,int> inserted = new Dictionary<UILabel, int> ();
		InsertTaskByIdCollection (inserted, taskMap, this.recommendTaskIDList);
		InsertTaskByIdCollection (inserted, taskMap, taskMap.Keys);

		InsertUnreachTask (inserted, taskMap);

		if (string.IsNullOrEmpty (xmlDataParse.mLeftTaskLabel.text)) {
			ResetEffectPos ();
		}
		
		this.ShowArrow ();
	}
}

public class TaskLabelDataHelper{
	/// <summary>
	/// Returns taskdesp.label.text (from the first element if label is an array) when the input has
	/// that JSON shape; otherwise, or if parsing fails, the input comes back unchanged.
	/// </summary>
	public string ParseXML(string xml){
		if (!string.IsNullOrEmpty (xml)) {
			try {
				JsonData jd = JsonMapper.ToObject(xml);
				if (jd != null && LoginController.JsonDataContainsKey (jd, "taskdesp")) {
					JsonData taskdesp = jd ["taskdesp"];
					if (taskdesp != null && LoginController.JsonDataContainsKey (taskdesp, "label")) {
						JsonData label = taskdesp ["label"];
						if (label != null && LoginController.JsonDataContainsKey (label, "text")) {
							if (label.IsArray) {
								JsonData label0 = label [0];
								xml = (string)label0 ["text"];
							} else if (label.IsObject) {
								xml = (string)label ["text"];
							}
						}
					}
				}
			} catch {
			}
		}
		return xml;
	}

	/// <summary>
	/// Only the second '\n' is replaced with ten spaces, so "a\nb\nc" becomes "a\nb          c";
	/// with fewer than two newlines the string is returned unchanged.
	/// </summary>
	public string ReplaceCLRF(string str){
		
		List<int> idxes = new List<int>();
		for (int i = 0; i < str.Length; i++) {
			if (str [i].Equals ('\n')) {
				idxes.Add (i);
			}
		}
		if (idxes.Count < 2) {
			return str;
		}
		int idx = idxes[1];

		return str.Substring(0, idx) + "          " + str.Substring(idx + 1);
	}
}
