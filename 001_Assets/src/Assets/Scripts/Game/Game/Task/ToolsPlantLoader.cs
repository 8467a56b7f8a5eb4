/*
 * Runs the gather-a-plant flow for the player's character. While a collect task is active and no
 * target is held, Update calls StartToCollectPlant once per second; that picks the nearest live
 * object named mLastFindTargetName, walks toward it or starts the progress bar. Update then fills
 * the bar until mPlantTime passes, sends CollectPlant with the remembered ID and clears the shared
 * DisplayMap target fields, or stops early if the object is dead. DownMount and UpMount hide the
 * mount for 5.5 seconds through a per-character PlayerPrefs flag.
 */
using UnityEngine;

public class ToolsPlantLoader : MonoBehaviour
{
    public GameObject mPlantLoading;
    public UILabel mPercentLabel;
    public System.Collections.Generic.List<UISprite> mPercentSprite = new System.Collections.Generic.List<UISprite>();
    public bool mShowLoading = false;
    public bool mWaitPlantRefresh = false;
    public float mCollectTime = 0.0f;
    float mPlantTime = 0.0f;
    float mUpdateTime = 0.0f;
    const int COLLECT_TIME = 1;

    public void Update()
    {
        // Leaving the task also ends collecting, so the retry timer below runs only during a task.
        if (!DisplayMap.mIsDoingTask) DisplayMap.mIsCollecting = false;
        if (DisplayMap.mIsCollecting)
        {
            if (DisplayMap.mTarget.AttackTarget == null)
            {
                if (mCollectTime < COLLECT_TIME)
                {
                    // Dividing by timeScale makes the one-second retry track real time rather than
                    // scaled game time.
                    mCollectTime += Time.deltaTime / Time.timeScale;
                }
                else
                {
                    mCollectTime = 0;
                    StartToCollectPlant();
                }
            }
        }
        // Progress advances only while an attack target is held and a duration has been set by
        // SetLoadingProcess.
        if (mShowLoading && DisplayMap.mTarget.AttackTarget != null && mPlantTime > 0)
        {
            if (mUpdateTime < mPlantTime)
            {
                if (IsPlantDead())
                {
                    StopLoading();
                    return;
                }
                mUpdateTime += Time.deltaTime / Time.timeScale;
                // Example: mPlantTime 1 and mUpdateTime 0.45 show "45 %" and a 0.45 fill on both
                // sprites; the percent is capped at 100 because the last frame can overshoot.
                int vPercent = (int)(mUpdateTime * 100 / mPlantTime);
                if (vPercent > 100) vPercent = 100;
                mPercentLabel.fontSize = 20;
                mPercentLabel.text = vPercent.ToString() + " %";
                UISprite vSprite = mPercentSprite[0];
                float vRate = mUpdateTime / mPlantTime;
                mPercentSprite[1].fillAmount = vRate;
                vSprite.fillAmount = vRate;
            }
            else
            {
                mShowLoading = false;
                mPlantTime = 0;
                mUpdateTime = 0;
                mPlantLoading.SetActive(false);
                // On completion the collect request is sent before the last-target ID is cleared,
                // because the request needs that ID.
                Global.mInterClient.CollectPlant(DisplayMap.mLastFindTargetID);
                DisplayMap.mLastFindTargetName = string.Empty;
                DisplayMap.mLastFindTargetID = 0;
                DisplayMap.mTarget.AttackTarget = null;
            }
        }
        // Losing the target only hides the bar; mShowLoading and the elapsed time stay as they
        // are.
        if (mShowLoading && DisplayMap.mTarget.AttackTarget == null && mPlantTime > 0)
        {
            mPlantLoading.SetActive(false);
        }
    }

    //开始读条采集
    public void StartToCollectPlant()
    {
        if (DisplayMap.mTarget == null)
            return;
        InterMsg.InterGhost ghost = FindNearestTarget(DisplayMap.mLastFindTargetName);
        if (ghost!=null)
        {
            // The target is set before any movement, which pauses the retry timer in Update, since
            // that timer runs only while AttackTarget is null.
            DisplayMap.mTarget.AttackTarget = DisplayMap.mLayerMid.find_object(ghost.mID);
            DisplayMap.mLastFindTargetID = ghost.mID;
            Vector2 vTargetPos = new Vector2(ghost.mX, ghost.mY);
            Vector2 myPos = new Vector2(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY);
            // Farther than one logic unit, the character walks to the point returned by
            // FindNpcPointHandle; otherwise a one-second bar starts at once.
            if (Vector2.Distance(myPos, vTargetPos) > 1)
            {
                Vector2 vTargetXY = DisplayMap.FindNpcPointHandle(ghost.mX, ghost.mY);
                DisplayMap.mTarget.Goto((int)vTargetXY.x, (int)vTargetXY.y);
            }
            else
            {
                SetLoadingProcess(1f);
            }
        }
    }

    //寻找最近目标
    public InterMsg.InterGhost FindNearestTarget(string name)
    {
        System.Collections.Generic.List<InterMsg.InterGhost> lTargetList = new System.Collections.Generic.List<InterMsg.InterGhost>();
        // Matching living objects are copied to a local list while holding the lock, so the
        // distance comparison runs outside it; null is returned when none match.
        lock (Global.mInterClient.mMap.mGhosts)
        {
            foreach (InterMsg.InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
            {
                if (g.mName == name)
                {
                    if (g.mDead == 1) continue;
                    lTargetList.Add(g);
                }
            }
        }
        if (lTargetList.Count <= 0)
            return null;
        InterMsg.InterGhost lNearestGhost = lTargetList[0];
        Vector2 g1 = new Vector2(0, 0);
        Vector2 g2 = new Vector2(0, 0);
        Vector2 myPos = new Vector2(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY);
        for (int i = 1; i < lTargetList.Count; i++)
        {
            InterMsg.InterGhost g = lTargetList[i];
            g1.x = lNearestGhost.mX;
            g1.y = lNearestGhost.mY;
            g2.x = g.mX;
            g2.y = g.mY;
            // The strict comparison keeps the earlier entry on a tie.
            if (Vector2.Distance(myPos,g2) < Vector2.Distance(myPos,g1))
            {
                lNearestGhost = g;
            }
        }
        lTargetList.Clear();
        return lNearestGhost;
    }

    //停止读条
    public void StopLoading()
    {
        mShowLoading = false;
        mPlantTime = 0;
        mUpdateTime = 0;
        mPlantLoading.SetActive(false);
    }

    //判断植物是否已经死亡
    public bool IsPlantDead()
    {
        lock (Global.mInterClient.mMap.mGhosts)
        {
            foreach (InterMsg.InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
            {
                // Only an object with the remembered ID and mDead of 1 counts as dead; if no
                // object has that ID the result is false.
                if (g.mID == DisplayMap.mLastFindTargetID)
                {
                    if (g.mDead == 1)
                    {
                        return true;
                    }
                    break;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// time is the bar's duration in seconds, compared in Update against elapsed unscaled time.
    /// mUpdateTime is not cleared here, so this relies on StopLoading or the completion branch
    /// having reset it.
    /// </summary>
    public void SetLoadingProcess(float time)
    {
        if (DisplayMap.mTarget.AttackTarget != null)
        {
            int checkDirectionByXY = DisplayMap.mTarget.attackDirHander(DisplayMap.mTarget.AttackTarget.mLogicPositionX, DisplayMap.mTarget.AttackTarget.mLogicPositionY);
            // The character turns to face the target, both locally and on the server, but only
            // when its direction differs.
            if (DisplayMap.mTarget.mPlayer.Direction != checkDirectionByXY)
            {
                DisplayMap.mTarget.trun(checkDirectionByXY);
                DisplayMap.mTarget.mPlayer.Direction = checkDirectionByXY;
                Global.mInterClient.Turn(checkDirectionByXY);
            }
            mPlantLoading.SetActive(true);
            mShowLoading = true;
            mPlantTime = time;
        }
        else
        {
            return;
        }
    }

    public void DownMount()
    {
        if (DisplayMap.mTarget != null)
        {
            int vStatus = PlayerPrefs.GetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName);
            // A nonzero stored status means the mount is up: it is closed, the status stored as 0,
            // and any pending UpMount replaced so repeated calls restart the 5.5-second delay.
            if (vStatus != 0)
            {
                DisplayMap.mTarget.mMountClose = true;
                PlayerPrefs.SetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName, 0);
                CancelInvoke("UpMount");
                Invoke("UpMount", 5.5f);
            }
        }
    }

    private void UpMount()
    {
        if (DisplayMap.mTarget != null)
        {
            int vStatus = PlayerPrefs.GetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName);
            // The mount is restored only if the status is still 0.
            if (vStatus == 0)
            {
                DisplayMap.mTarget.mMountClose = false;
                PlayerPrefs.SetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName, 1);
            }
        }
    }
}
