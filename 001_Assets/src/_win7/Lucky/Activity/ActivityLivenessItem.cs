/*
 * Once at Start, fills the liveness slider with the share of points earned out of the maximum and
 * gives its sprites the activity atlas; every frame, it tilts the slider with the device's
 * sideways acceleration.
 */
using UnityEngine;

public class ActivityLivenessItem : MonoBehaviour
{
    public UISlider mLivenessSlider;
    public UISprite mLivenessBackground;
    public UISprite mLivenessForeground;
    private Transform mLivenssTransform;
    private UIAtlas mIconAtlas;

    // Use this for initialization
    void Start()
    {
        mLivenssTransform = mLivenessSlider.transform;
        mLivenessSlider.value = (float)DisplayMap.mAllActivityLevelPoint / (float)DisplayMap.mMaxActivityLevelPoint;
        mIconAtlas = Resources.Load("ActivityIcon/ActivityIcon Atlas", typeof(UIAtlas)) as UIAtlas;
        mLivenessBackground.atlas = mIconAtlas;
        mLivenessForeground.atlas = mIconAtlas;
    }

    // Update is called once per frame
    void Update()
    {
        // An x acceleration of 0.5 tilts the slider 45 degrees, and 1 tilts it 90.
        mLivenssTransform.localEulerAngles = new Vector3(0f, 0f, Input.acceleration.x * 90f);

    }
}
