// Stand-in for NGUI's UIToggle, lets the project's code run here.
// A check box: a click flips it; toggles of one group (group > 0) are radio buttons, turning
// one on turns the others off. onChange runs when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> sList = new List<UIToggle>();
	public static UIToggle current;		// the toggle whose onChange is running

	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive;
	bool mStarted;

	// before Start the value is startsActive
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			// Setting false turns off a toggle in a group here as well; NGUI ignores that unless
			// optionCanBeNone is set.
			if (!mStarted) startsActive = value;
			else Set(value);
		}
	}

	// the NGUI 2 name of value
	public bool isChecked { get { return value; } }

	void OnEnable() { sList.Add(this); }
	void OnDisable() { sList.Remove(this); }

	void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	void OnClick()
	{
		if (!enabled) return;
		if (group == 0 || !value) value = !value;	// a radio button goes off only when another comes on
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;
		mIsActive = state;
		if (state && group != 0)
		{
			foreach (UIToggle other in sList.ToArray())
				if (other != null && other != this && other.group == group) other.value = false;
		}
		UIToggle old = current;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = old;
		}
	}
}
