/*
 * Shows the label with the given text, resetting the scale to one before activating, and Close
 * hides the object again.
 */
using UnityEngine;

public class HelpTip : MonoBehaviour {

    public UILabel mShowLabel;

	void SetHelpTips(string str)
    {
        mShowLabel.text = str;
        this.gameObject.transform.localScale = Vector3.one;
        this.gameObject.SetActive(true);
    }

    void Close()
    {
        this.gameObject.SetActive(false);
    }


}
