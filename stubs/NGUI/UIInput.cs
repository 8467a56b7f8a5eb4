// Stand-in for NGUI's UIInput, lets the project's code run here.
// An input field: value is the typed text (its label shows it), Submit runs onSubmit,
// isSelected says whether it has the focus (the OnSelect event).
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;		// the input whose onSubmit is running

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	string mValue = "";
	bool mSelected;

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null) label.text = mValue;
		}
	}

	public bool isSelected { get { return mSelected; } }

	void OnSelect(bool selected)
	{
		mSelected = selected;
	}

	// what Enter does
	public void Submit()
	{
		UIInput old = current;
		current = this;
		try
		{
			EventDelegate.Execute(onSubmit);
		}
		finally
		{
			current = old;
		}
	}
}
