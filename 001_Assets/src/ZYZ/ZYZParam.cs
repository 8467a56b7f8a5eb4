/*
 * Lays out one ranking row. Own-camp rows get a left-anchored background and green points, while
 * the other camp's rows are mirrored to the right with yellow points.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class ZYZParam : MonoBehaviour
{
	public UITexture BG;
	public UILabel Name;
	public UILabel Point;
	
	public void SetParam(bool samecamp,int index,string name,int point,bool click)
	{
		// The row is clickable only when the list scrolls.
		BG.GetComponent<Collider>().enabled = click;
		switch(samecamp)
		{
		case true:
			Point.color = new Color(28f/255,208f/255,28f/255);
			BG.pivot = UIWidget.Pivot.TopLeft;
			BG.GetComponent<BoxCollider>().center = new Vector3(123,-15,0);
			Name.transform.localPosition = new Vector3(6,-16,0);
			Point.transform.localPosition = new Vector3(180,-16,0);
			break;
		case false:
			Point.color = new Color(1,242/255f,42/255f);
			BG.pivot = UIWidget.Pivot.TopRight;
			BG.GetComponent<BoxCollider>().center = new Vector3(-123,-15,0);
			Name.transform.localPosition = new Vector3(-240,-16,0);
			Point.transform.localPosition = new Vector3(-66,-16,0);
			break;
		}
		BG.transform.localPosition = Vector3.zero;
		// Zero or negative points, or a missing name, show the rank with a no-record placeholder.
		if(point <= 0 || string.IsNullOrEmpty(name))
		{
			Name.text = index.ToString() + ".暂无记录";
			Point.text = string.Empty;
		}
		else
		{
			Name.text = index.ToString() + "." + GetShortName(name);
			Point.text = point.ToString();
		}
	}
	
	private string GetShortName(string name)
	{
		// A name with a 【…区】 tag keeps that tag in front and cuts the rest to three characters, so
		// 【12区】Abcdef becomes 【12区】Abc.... Names without a tag pass through whole.
		Regex regex = new Regex("【(.*?)区】");
		Match match = regex.Match(name);
		if(match == null || match.Value == string.Empty)
		{
			return name;
		}
		string shortstr = name.Replace(match.Value,string.Empty);
		if(shortstr.Length > 3)
		{
			shortstr = shortstr.Substring(0,3) + "...";
		}
		return (match.Value + shortstr);
	}
}
