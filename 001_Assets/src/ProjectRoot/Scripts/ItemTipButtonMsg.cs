// Change a function name from a Sprite or Label button
// The first value is the function that must exist in ItemTipPanel.cs
using UnityEngine;

public class ItemTipButtonMsg : MonoBehaviour {
	public ItemTipPanel TipPanel;
	public string FunctionName = "";
	void OnClick()
	{
		TipPanel.ButtonClickHander(FunctionName);
	}
}
