/*
 * List entry that shows a name and keeps it for click matching.
 */
using UnityEngine;

public class NpcNameData : MonoBehaviour
{
	public UILabel nameLab;
	public string mNpcName = string.Empty;
	
	public void SetName(string name)
	{
		// mNpcName is what GotoFindTarget compares, so it is set together with the label.
		nameLab.text = mNpcName = name;
	}
}
