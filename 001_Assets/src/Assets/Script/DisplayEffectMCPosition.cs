/*
 * Plays an animated effect fixed at the map cell given by paramX and paramY, and registers a
 * DisplayObjectEffect placeholder in the middle layer for it. Each update starts the effect's
 * AudioSource when the cell is near the tracked target and stops it otherwise. Teardown removes
 * the audio component and the placeholder before the base cleanup.
 */
using UnityEngine;

public class DisplayEffectMCPosition : DisplayEffectMC
{
    public int mForHuoqiang;
    /// <summary>
    /// This placeholder is added to the middle layer in TheInit. It is set to null after teardown,
    /// so a repeated DestroyTheEnd skips it.
    /// </summary>
    public DisplayObjectEffect mObj = new DisplayObjectEffect();
    public bool isAddEffect = true;
    /// <summary>
    /// Pixel centre of the effect's cell, computed in TheInit and compared with the target's pixel
    /// position by isInMap.
    /// </summary>
    private Vector2 mCan = Vector2.one;

    public void Display_EffectMCPosition(Eff param, int resID)
    {
        Display_EffectMC(param, resID);
    }

    public override void TheInit()
    {
        base.TheInit();
        // For paramX 2 and paramY 3 this gives (2*48+24, 3*32-24) = (120, 72).
        mCan = new Vector2(this.mParam.paramX * 48 + 24, this.mParam.paramY * 32 + -24);
        if (isAddEffect == true)
        {
            mObj.set_owner(DisplayMap.mLayerMid);
            mObj.set_position(this.mParam.paramX, this.mParam.paramY);
            mObj.mEffect = this;
            DisplayMap.mLayerMid.add_object(mObj);
        }
    }

    public override void TheUpdate()
    {
        base.TheUpdate();
        if (EffectObj != null)
        {
            // isInMap reads mTarget, so the null check has to come first; the && short-circuits
            // before isInMap is called.
            if (DisplayMap.mTarget != null && this.isInMap() == true)
            {
                AudioSource aud = EffectObj.GetComponent<AudioSource>();
                // Only an enabled source that is not already playing is restarted, so a disabled
                // source stays silent.
                if (aud != null && aud.enabled && !aud.isPlaying)
                {
                    aud.Play();
                }
            }
            else
            {
                AudioSource aud = EffectObj.GetComponent<AudioSource>();
                if (aud != null && aud.isPlaying)
                {
                    aud.Stop();
                }
            }
        }
    }

    public bool isInMap()
    {
        // Both axes must be strictly under the map size times the main camera's orthographicSize,
        // cast to int. For example, mWidth 10 and size 5 give a horizontal limit of 50.
        if (Mathf.Abs(DisplayMap.mTarget.mPixelPositionX - mCan.x) < (int)(DisplayMap.mWidth * Camera.main.orthographicSize) &&
            Mathf.Abs(DisplayMap.mTarget.mPixelPositionY - mCan.y) < (int)(DisplayMap.mHeight * Camera.main.orthographicSize))
        {
            return true;
        }
        return false;
    }

    public override void DestroyTheEnd()
    {
        if (EffectObj != null)
        {
            AudioSource aud = EffectObj.GetComponent<AudioSource>();
            if (aud != null)
            {
                // Removes the AudioSource component itself rather than only stopping it.
                MonoBehaviour.Destroy(aud);
            }
        }
        if (mObj != null)
        {
            DisplayMap.mLayerMid.remove_object(mObj);
            mObj.DestroyTheEnd();
            mObj = null;
        }
        base.DestroyTheEnd();
    }
}
