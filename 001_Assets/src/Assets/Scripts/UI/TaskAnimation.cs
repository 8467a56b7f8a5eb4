/*
 * A short-lived task popup. The sprite starts transparent at x 25 and slides to x 50 while fading
 * in. After 1.5 s, CloseTips slides it to x 30 and FixedUpdate fades it out and destroys the
 * GameObject.
 */
using UnityEngine;

public class TaskAnimation : MonoBehaviour {

    public UISprite mAnimSprite;

    public float mTaskAnimTime;
    public int mTaskAnimCount;

    private bool mShowFlag;
    private bool mCloseFlag;

    void Start()
    {
        this.mAnimSprite.alpha = 0f;
        this.mAnimSprite.transform.localPosition = new Vector3(25f, 0f, 0f);
        iTween.MoveTo(this.mAnimSprite.gameObject, iTween.Hash("position", new Vector3(50f, 0f, 0f), "time", 0.5f, "islocal", true, "EaseType", iTween.EaseType.linear));

        Invoke("CloseTips", 1.5f);
    }

    void FixedUpdate()
    {
        if (this.mAnimSprite != null)
        {
            if (!this.mShowFlag && this.mAnimSprite.alpha < 1f)
            {
                // In FixedUpdate, deltaTime is the fixed timestep, so alpha moves 2 per second and
                // each fade takes about 0.5 s. The 0.999 and 0.001 thresholds end the fades.
                this.mAnimSprite.alpha += Time.deltaTime * 2f;
                if (this.mAnimSprite.alpha >= 0.999f)
                {
                    this.mShowFlag = true;
                }
            }
            else if (this.mCloseFlag && this.mShowFlag && this.mAnimSprite.alpha > 0f)
            {
                this.mAnimSprite.alpha -= Time.deltaTime * 2f;
                if (this.mAnimSprite.alpha <= 0.001f)
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }

    private void CloseTips()
    {
        mCloseFlag = true;
        iTween.MoveTo(this.mAnimSprite.gameObject, iTween.Hash("position", new Vector3(30f, 0f, 0f), "time", 0.5f, "islocal", true, "EaseType", iTween.EaseType.linear));
    }

    void OnDestroy()
    {
        // Stops any MoveTo still running on the sprite when the popup is destroyed.
        iTween.Stop(this.mAnimSprite.gameObject);
    }
}
