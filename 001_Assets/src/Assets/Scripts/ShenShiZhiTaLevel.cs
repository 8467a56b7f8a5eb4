/*
 * Places a tower floor label 200 units below its Anchor. MoveOver fades it by 0.2 alpha per frame
 * until alpha reaches 0.2 or less, then destroys it.
 */
using UnityEngine;
using System.Collections;

//神识之塔 层数动画
public class ShenShiZhiTaLevel : MonoBehaviour
{
	public Transform Anchor;
	public UILabel _Label;
	void Start () {
		float temepY = Anchor.localPosition.y;
		transform.localPosition = new Vector3(0,temepY-200,0);
	}
	public void MoveOver()
	{
		StartCoroutine(FadeOut());
	}
	IEnumerator FadeOut()
	{
		while(true)
		{
			_Label.alpha -=0.2f;
			if(_Label.alpha<=0.2f)
			{
				Destroy(gameObject);
			}
			yield return false;
		}

	}
}
