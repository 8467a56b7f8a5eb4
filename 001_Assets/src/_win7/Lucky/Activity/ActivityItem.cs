/*
 * One activity button. Init gives its icon the shared atlas and hides the sign, animation and
 * ring. ActiveStat shows or hides the sign and ring together with a count. A click sends
 * FunctionName to Target, with ActivityID as the argument when it is not zero.
 */
using UnityEngine;

public class ActivityItem : MonoBehaviour
{
    public int ActivityID;
    public UISprite mIcon;
    public GameObject Sign;
    public GameObject Movies;
    public UILabel activityNum;
    public GameObject Ring;
    private float LoadingTime = 0;
    public GameObject Target;
    public string FunctionName;


    public void Init(UIAtlas atlas)
    {
        mIcon.atlas = atlas;
        Sign.SetActive(false);
        Movies.SetActive(false);
        Ring.SetActive(false);
    }
    public void SetName(string _name)
    {
        this.gameObject.name = _name;
    }

    public void ActiveStat(bool StartActive, int num = 1)
    {
        if (activityNum != null)
        {
            // A count of zero or less leaves the label empty; the default of 1 shows "1".
            if (num > 0)
            {
                activityNum.text = num.ToString() + string.Empty;
            }
            else
            {
                activityNum.text = string.Empty;
            }
        }
        Sign.SetActive(StartActive);
        Ring.SetActive(StartActive);
    }
    private void OnClick()
    {
        if (ActivityID != 0)
        {
            // The controller's id-taking handlers receive this id; items with ID 0 reach the
            // parameterless ones.
            Target.SendMessage(FunctionName, ActivityID);
        }
        else
        {
            Target.SendMessage(FunctionName);
        }
    }
}
