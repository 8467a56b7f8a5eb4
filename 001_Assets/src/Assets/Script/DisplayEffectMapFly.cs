/*
 * MonoBehaviour on a cloned effect sprite that drives whichever composite effect has claimed it.
 * Composite effects assign themselves to one of the typed fields. FixedUpdate calls that effect's
 * update, throttled by a TimeInterval to the target's update gap. DestroyTheEnd forwards teardown.
 * Both methods check the fields in the same fixed order, and only the first non-null one runs.
 * Init clears every field and resets the sprite for reuse, and a separate cooldown records a start
 * time in whole seconds.
 */
using UnityEngine;
using System;

public class DisplayEffectMapFly : MonoBehaviour
{
    private TimeInterval mTimeInterval;
    public tk2dSprite mSprite;
    public Vector3 startPos = Vector3.zero;
    public DisplayEffectOwnerFlyTarget _OwnerFlyTarget;
    public DisplayEffectOwnerFlyPosition _OwnerFlyPosition;
    public DisplayEffectOwnerTarget _OwnerTarget;
    public DisplayEffectOwnerPosition _OwnerPosition;
    public DisplayEffectFly _OnlyFly;
    public DisplayEffectMCAirPosition _MCAirPosition;
    public DisplayEffectMCPosition _MCPosition;
    public DisplayEffectWaitFlyPosition _WaitFlyPosition;

    /// <summary>
    /// Start of the cooldown in Unix seconds. Zero means BeginCD was never called, which counts as
    /// over.
    /// </summary>
    private long mBeginCDTime;

    public void BeginCD()
    {
        mBeginCDTime = GetTimeStamp();
    }

    public bool IsCDOver()
    {
        if (mBeginCDTime == 0)
            return true;
        long now = GetTimeStamp();
        long interval = now - mBeginCDTime;
        // GetTimeStamp rounds to whole seconds, so a cooldown begun at 100 is over from a reading
        // of 105.
        return interval >= 5;
    }

    /// <summary>
    /// Unity runs Start before the first FixedUpdate, so mTimeInterval is set by the time it is
    /// used there.
    /// </summary>
    void Start() {
        mTimeInterval = new TimeInterval();
        mTimeInterval.StartTime();
    }

    /// <summary>
    /// Clears all eight effect slots so that only the next effect to claim this object is driven.
    /// It then resets the sprite to the default frame of DisplayMap.GameItem and re-enables the
    /// component.
    /// </summary>
    public void Init()
    {
        this._OwnerFlyTarget = null;
        this._OwnerFlyPosition = null;
        this._OwnerTarget = null;
        this._OwnerPosition = null;
        this._MCAirPosition = null;
        this._MCPosition = null;
        this._WaitFlyPosition = null;
        this._OnlyFly = null;
        mSprite.SetSprite(DisplayMap.GameItem, "default");
        this.enabled = true;
    }

    /// <summary>
    /// If several slots are set, only the first in this chain is torn down.
    /// </summary>
    public void DestroyTheEnd()
    {
        if (this._OwnerFlyTarget != null)
        {
            _OwnerFlyTarget.DestroyTheEnd();
        }
        else if (this._MCAirPosition != null)
        {
            _MCAirPosition.DestroyTheEnd();
        }
        else if (this._OwnerFlyPosition != null)
        {
            _OwnerFlyPosition.DestroyTheEnd();
        }
        else if (this._MCPosition != null)
        {
            // This slot is not destroyed directly. Its loop count is zeroed and its frame moved to
            // the frame count, then one update runs, which leaves the ending to the effect's own
            // update.
            _MCPosition.mLoop = 0;
            _MCPosition.mCurrentFrame = _MCPosition.mAnim.mFrameCount;
            _MCPosition.TheUpdate();
        }
        else if (this._OwnerTarget != null)
        {
            _OwnerTarget.DestroyTheEnd();
        }
        else if (this._OwnerPosition != null)
        {
            _OwnerPosition.DestroyTheEnd();
        }
        else if (this._WaitFlyPosition != null)
        {
            _WaitFlyPosition.DestroyTheEnd();
        }
        else if (this._OnlyFly != null)
        {
            _OnlyFly.DestroyTheEnd();
        }
    }

    void FixedUpdate()
    {
        if (DisplayMap.mTarget == null)
        {
            return;
        }
        // Skips this physics step unless the target's update gap has elapsed, so the effect
        // advances at that gap rather than every fixed step.
        if (!mTimeInterval.IsUpdateTime(DisplayMap.mTarget.mNewUpdateGap))
        {
            return;
        }
        if (this._OwnerFlyTarget != null)
        {
            _OwnerFlyTarget.TheUpdate();
        }
        else if (this._MCAirPosition != null)
        {
            _MCAirPosition.TheUpdate();
        }
        else if (this._OwnerFlyPosition != null)
        {
            _OwnerFlyPosition.TheUpdate();
        }
        else if (this._MCPosition != null)
        {
            // Only this slot is drawn here, at startPos cast to int. The other composites draw
            // inside their own TheUpdate.
            _MCPosition.Draw(null,(int)startPos.x,(int)startPos.y);
            _MCPosition.TheUpdate();
        }
        else if (this._OwnerTarget != null)
        {
            _OwnerTarget.TheUpdate();
        }
        else if (this._OwnerPosition != null)
        {
            _OwnerPosition.TheUpdate();
        }
        else if (this._WaitFlyPosition != null)
        {
            _WaitFlyPosition.TheUpdate();
        }
        else if (this._OnlyFly != null)
        {
            _OnlyFly.TheUpdate();
        }
    }

    /// <summary>
    /// Unix time from UtcNow, rounded by Convert.ToInt64 to whole seconds by default, or to
    /// milliseconds when bflag is false.
    /// </summary>
    static long GetTimeStamp(bool bflag = true)
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        long ret;
        if (bflag)
            ret = Convert.ToInt64(ts.TotalSeconds);
        else
            ret = Convert.ToInt64(ts.TotalMilliseconds);
        return ret;
    }
}
