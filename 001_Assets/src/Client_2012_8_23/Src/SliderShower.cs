/*
 * Animates a slider from empty to full over time seconds whenever Restart is called. The thumb
 * sprite is hidden while the bar fills and shown again once it is done.
 */
using UnityEngine;

public class SliderShower : MonoBehaviour
{
    public UISlider mUISlider;                          //滚动条 进度
    public UISprite mSpriteLabel;                       //滚动条滑块
	
    private bool isStarting;                            //每条滑动
    private float currentValue;
    private float timeElapsed;                          //滚动条时间
    public float time = 0.7f;
	
	// Update is called once per frame
	void Update () 
    {
        if (isStarting)
        {
            mSpriteLabel.enabled = false;

            timeElapsed += Time.deltaTime / (Time.timeScale == 0 ? 1 : Time.timeScale);
            // Lerp clamps its result, so progress stops at 1 once the elapsed time reaches time.
            // With time 0.7, the bar is half full after 0.35 seconds.
            currentValue = Mathf.Lerp(0.0f, 1.0f, timeElapsed / time);

            mUISlider.sliderValue = currentValue;

            // Finishes slightly early at 0.99 and snaps the slider to exactly 1.
            if (currentValue >= 0.99f)
            {
                mSpriteLabel.enabled = true;
                mUISlider.sliderValue = 1.0f;
                isStarting = false;
            }
					
        }
	}

    public void Restart()
    {
        // Ignored while an animation is running, so repeated calls do not restart it midway.
        if (!isStarting)
        {
            timeElapsed = 0.0f; 
            currentValue = 0.0f;
            isStarting = true;
        }
    }
}
