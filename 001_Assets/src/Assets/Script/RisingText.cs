/*
 * Animates one floating combat number, then destroys its own object. Start offsets the label at
 * random according to its type, cut type and direction, then starts iTween tweens. Each tween's
 * oncomplete names the next method, so the chain runs through a pause, a final move and
 * Destroy_this. Update fades the panel, or the label when no panel is set, once AlphaBegin is
 * raised. iTween calls these methods by their name strings, so renaming one breaks the chain.
 */
using UnityEngine;
using System.Collections;

public class RisingText : MonoBehaviour {
	public enum LabelType
	{
		AddHp, CutHp, AddExp
	}
	public enum LabelDir
	{
		Left, Right, Top, Down
	}
	public enum CutType
	{
		Empty, Highest, Double, Miss, Block
	}
	public LabelType RisingTextType = LabelType.AddExp;
	public LabelDir RisingTextDir = LabelDir.Left;
	public CutType RisingCutType = CutType.Empty;
	public UILabel Label;
	public UIPanel mPanel;
	public GameObject DoubleInjurySprite;
	public GameObject HighestSprite;
	Transform MyTransform;
	Vector3 Posv3;
	float height = 30;
	float Distance = 45;
	float reviseX;
	float reviseY = 83;
	bool AlphaBegin;
	float AlphaTime;
	int ScaleX = 6;
	// Use this for initialization
	void Start () {
		MyTransform = this.gameObject.transform;
		Posv3 = this.gameObject.transform.localPosition;
		// Only plain hits start tiny at 0.1 so the following ScaleTo grows them; Miss and Block
		// tween to 0.8 or 0.2 from their existing scale.
		if(RisingCutType == CutType.Empty){
			MyTransform.localScale = new Vector3(0.1f,0.1f,1);
		}
		switch(RisingTextType){
		case LabelType.AddExp:
			// Experience text lands either left, at x -95 to -45, or right, at x 80 to 130, and 68
			// to 114 up; the integer Random.Range excludes its upper bound.
			int i = Random.Range(0,2);
			if(i==0){
				reviseX = Random.Range(-95f,-45f);
			}else{
				reviseX = Random.Range(80f,130f);
			}
			reviseY = Random.Range(68,115);
			MyTransform.localPosition += new Vector3(reviseX, reviseY, 0);
			// With ScaleX 6 this grows to 7.8, or to 9.6 for healing, over 0.5 s before next
			// shrinks it away.
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(ScaleX * 1.3f,ScaleX * 1.3f,1),"time", 0.5f, "EaseType", iTween.EaseType.easeOutElastic,"oncomplete", "next","oncompleteTarget", this.gameObject));
			break;
		case LabelType.AddHp:
			reviseX = Random.Range(-40f,40f);
			reviseY = Random.Range(68,115);
			MyTransform.localPosition += new Vector3(reviseX, reviseY, 0);
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(ScaleX * 1.6f,ScaleX * 1.6f,1),"time", 0.5f, "EaseType", iTween.EaseType.easeOutElastic,"oncomplete", "next","oncompleteTarget", this.gameObject));
			break;
		case LabelType.CutHp:
			Vector3 v3 = MyTransform.localPosition;
			float _reviseX = 0;
			float _reviseY = 0;
			// Double hits skip this placement and pulse in place. The other cut types first jump
			// to a start point, and v3 becomes the target: for Right, a label at (100, 0) jumps to
			// (134, 40), then heads for (204, 45 to 75).
			if(RisingCutType != CutType.Double){
				switch(RisingTextDir){
				case LabelDir.Left:
					v3 = new Vector3(MyTransform.localPosition.x ,Posv3.y +  40, MyTransform.localPosition.z);
					MyTransform.localPosition = v3;
					_reviseY = Random.Range(5,36);
					v3 = new Vector3(v3.x - 70, v3.y + _reviseY, v3.z);
					break;
				case LabelDir.Right:
					v3 = new Vector3(Posv3.x + 34 ,Posv3.y +  40, MyTransform.localPosition.z);
					MyTransform.localPosition = v3;
					_reviseY = Random.Range(5,36);
					v3 = new Vector3(v3.x + 70, v3.y + _reviseY, v3.z);
					break;
				case LabelDir.Top:
					v3 = new Vector3(Posv3.x + 26, Posv3.y + 83, MyTransform.localPosition.z);
					MyTransform.localPosition = v3;
					_reviseX = Random.Range(-5,6);
					v3 = new Vector3(v3.x + _reviseX, v3.y + 30, v3.z);
					break;
				case LabelDir.Down:
					// Subtracting (-6, 40, 0) moves the start 6 right and 40 down.
					v3 -= new Vector3(-6, 40, 0);
					_reviseX = Random.Range(-5,6);
					MyTransform.localPosition = v3;
					v3 = new Vector3(v3.x + _reviseX, v3.y - 15, v3.z);
					break;
				}
			}
			switch(RisingCutType){
			case CutType.Empty:
				iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(ScaleX * 1.6f,ScaleX * 1.6f,1),"time", 0.5f, "EaseType", iTween.EaseType.easeOutBack));
				iTween.MoveTo(this.gameObject, iTween.Hash("position", v3,"time",0.15f,"islocal",true,"EaseType", iTween.EaseType.linear,"oncomplete", "CutHpNext","oncompleteTarget", this.gameObject));
				break;
			case CutType.Double:
				DoubleInjurySprite.SetActive(true);
				// v3 now carries the original scale to DoubleCutHpNext, which scales back to it
				// after the 1.6x pulse; the text then stays 1.5 s before it is destroyed.
				v3 = MyTransform.localScale;
				iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(MyTransform.localScale.x * 1.6f,MyTransform.localScale.y * 1.6f,1),"time", 0.05f, "EaseType", iTween.EaseType.linear,
				"oncomplete", "DoubleCutHpNext","oncompleteparams",v3, "oncompleteTarget", this.gameObject));
				break;
			case CutType.Highest:
				HighestSprite.SetActive(true);
				// Highest hits first jump 40 to 64 higher, then slide 70 left over 0.18 s.
				int ii = Random.Range(40,65);
				v3 = new Vector3(v3.x , v3.y + ii, MyTransform.localPosition.z);
				MyTransform.localPosition = v3;
				v3 = new Vector3(v3.x - 70, v3.y, v3.z);
				iTween.MoveTo(this.gameObject, iTween.Hash("position", v3,"time",0.18f,"islocal",true,"EaseType", iTween.EaseType.easeOutCubic,"oncomplete", "HighestCutHpNext","oncompleteTarget", this.gameObject));
				break;
			case CutType.Miss:
				iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.8f,0.8f,1),"time", 0.5f, "EaseType", iTween.EaseType.easeOutBack));
				iTween.MoveTo(this.gameObject, iTween.Hash("position", v3,"time",0.15f,"islocal",true,"EaseType", iTween.EaseType.linear,"oncomplete", "CutHpNext","oncompleteTarget", this.gameObject));
				break;
			case CutType.Block:
				iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.2f,0.2f,1),"time", 0.5f, "EaseType", iTween.EaseType.easeOutBack));
				iTween.MoveTo(this.gameObject, iTween.Hash("position", v3,"time",0.15f,"islocal",true,"EaseType", iTween.EaseType.linear,"oncomplete", "CutHpNext","oncompleteTarget", this.gameObject));
				break;
			}
			break;
		}
	}
	
	void next(){
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.1f,0.1f,1),"time", 0.2f, "EaseType", iTween.EaseType.linear,"delay",0.5f,
			"oncomplete", "Destroy_this","oncompleteTarget", this.gameObject));
	}
	
	void CutHpNext(){
		StartCoroutine( CutHpNextWaitTime() );
	}
	
	IEnumerator CutHpNextWaitTime(){
		yield return new WaitForSeconds(0.5f);
		CutHpNext2();
	}
	
	/// <summary>
	/// Left and Right drift slightly sideways and, at random, up or down, with _reviseY as the x
	/// step and _reviseX as the y step; Top and Down go straight. Miss and Block do not fade, so
	/// they vanish at full alpha.
	/// </summary>
	void CutHpNext2(){
		Vector3 v3 = MyTransform.localPosition;
		float _reviseX = 0;
		float _reviseY = 0;
		int a = 0;
		switch(RisingTextDir){
		case LabelDir.Left:
			_reviseY = Random.Range(5, 13);
			_reviseX = Random.Range(50, 60);
			a = Random.Range(0,2);
			if(a == 0){
				v3 = new Vector3(v3.x  - _reviseY , v3.y + _reviseX,v3.z);
			}else{
				v3 = new Vector3(v3.x  - _reviseY , v3.y - _reviseX,v3.z);
			}
			break;
		case LabelDir.Right:
			_reviseY = Random.Range(5, 13);
			_reviseX = Random.Range(60, 70);
			a = Random.Range(0,2);
			if(a==0){
				v3 = new Vector3(v3.x + _reviseY , v3.y + _reviseX,v3.z);
			}else{
				v3 = new Vector3(v3.x + _reviseY , v3.y - _reviseX,v3.z);
			}
			break;
		case LabelDir.Top:
			
			v3 = new Vector3(v3.x , v3.y + 45,v3.z);
			break;
		case LabelDir.Down:
			
			v3 = new Vector3(v3.x , v3.y - 40,v3.z);
			break;
		}
		if(RisingCutType != CutType.Miss && RisingCutType != CutType.Block)
		{
			AlphaBegin = true;
		}
		iTween.MoveTo(this.gameObject, iTween.Hash("position", v3,"time",0.45f,"islocal",true,"EaseType", iTween.EaseType.linear,"oncomplete", "Destroy_this","oncompleteTarget", this.gameObject));
	}
	
	void DoubleCutHpNext(Vector3 v3){
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(v3.x,v3.y,1),"time", 0.05f, "EaseType", iTween.EaseType.linear,
			               "oncomplete", "DoubleCutHpNext2","oncompleteTarget", this.gameObject));
	}
	
	void DoubleCutHpNext2(){
		StartCoroutine( DoubleCutHpNextWaitTime() );
	}
	
	IEnumerator DoubleCutHpNextWaitTime(){
		yield return new WaitForSeconds(1.5f);
		Destroy_this();
	}
	
	void HighestCutHpNext(){
		StartCoroutine( HighestCutHpNextWaitTime() );
	}
	
	IEnumerator HighestCutHpNextWaitTime(){
		float dd = Random.Range(0.2f,0.5f);
		yield return new WaitForSeconds(dd);
		HighestCutHpNext2();
	}
	
	void HighestCutHpNext2(){
		Vector3 v3 = MyTransform.localPosition;
		float _reviseX = 0;
		float _reviseY = 0;
		int a = 0;
		
		_reviseY = Random.Range(15, 43);
		a = Random.Range(0,2);
		if(a == 0){
			v3 = new Vector3(v3.x  - _reviseY , v3.y,v3.z);
		}else{
			v3 = new Vector3(v3.x  + _reviseY , v3.y,v3.z);
		}		
		AlphaBegin = true;
		iTween.MoveTo(this.gameObject, iTween.Hash("position", v3,"time",0.45f,"islocal",true,"EaseType", iTween.EaseType.linear,"oncomplete", "Destroy_this","oncompleteTarget", this.gameObject));
	}
	
	void Destroy_this(){
		Destroy(this.gameObject);
	}
	
	void OnDestroy(){
		// Stops the tweens still running on this object so none sends an oncomplete to it once it
		// is gone.
		iTween.Stop(this.gameObject);
		
	}
	
	// Update is called once per frame
	void Update () {
		if(AlphaBegin){
			AlphaTime+=Time.deltaTime;
			// Alpha drops 0.04 every 0.05 s; over the 0.45 s final move that is at most 9 steps,
			// so text starting at full alpha ends near 0.64 when destroyed.
			if(AlphaTime >= 0.05f){
				AlphaTime = 0;
				if(mPanel != null){
					mPanel.alpha -= 0.04f;
				}else{
					Label.alpha -= 0.04f;
				}
			}
		}
	}
}
