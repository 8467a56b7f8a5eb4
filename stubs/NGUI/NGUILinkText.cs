// Stand-in for the project's NGUI add-on NGUILinkText, lets the project's code run here.
// Sits on a clickable label and holds the link that a click on it follows.
using UnityEngine;

public class NGUILinkText : MonoBehaviour
{
	public string linkText;
}
