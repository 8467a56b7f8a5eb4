/*
 * Drives the locally controlled character: it turns movement orders, follow orders and skill use
 * into walk, run, turn and skill messages on Global.mInterClient, and plays the matching local
 * animation and sound. Goto, GotoSlow and Follow store a target in the finding fields and take a
 * step at once only when the character is standing; after that, DoAction calls UpdateActionEnd
 * each time the state returns to CT_NONE, and each of those calls takes one more A* step. Follow
 * copies its target's tile into the same finding fields, so following is pathfinding toward a
 * moving tile. Auto-fight works through AttackTarget, FindNearestTarget, autoAttack and static
 * flags on DisplayMap, which Update also watches to retarget, expire the last target name and
 * consume map waypoints.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
public class DisplayGameObjectMain : DisplayObjectPlayer
{
    /// <summary>
    /// Static, so it is shared by every instance and survives scene reloads; Start only ever sets
    /// it to true. When true, attack() skips walking into melee range against objects of type 501.
    /// </summary>
    public static bool StandAttack = false;
    public bool mShowAutoFind = false;
    public bool mShowAutoFight = false;

    /// <summary>
    /// mFindingRange is compared with the squared tile distance in DoFindRoad. The default 2 stops
    /// the search on any of the eight neighbouring tiles, because a diagonal neighbour gives 1 + 1
    /// = 2. A value of 0 means the exact tile must be reached.
    /// </summary>
    private int mAutoRenderTick = 0;
    private int mAutoCurID = 0;
    Texture2D mBiGotoTarget1;
    Texture2D mBiGotoTarget2;
    Texture2D mBiGotoTarget3;
    Texture2D mBiTarget1;
    Texture2D mBiTarget2;
    Texture2D mBiTarget3;
    int mBiGotoRenderTick = 0;
    private int mBiGotoTargetID = 1;
    private bool mCiShaOpen = false;
    private bool mFindingMouse = false;
    private int mFindingMouseType = 0;
    private bool mFindingMouseTag = false;
    public HookController _hookController;
    // 自动寻怪
    private bool mFinding = false;
    private int mFindingTargetX = -1;
    private int mFindingTargetY = -1;
    private int mFindingRange = 2;
    /// <summary>
    /// mAStarArray holds the tile path from DisplayMap.FindRoad. AStarFindRoad looks up the current
    /// tile in it to choose the next step, and mAStarFinding records whether that path is still in
    /// use.
    /// </summary>
    private bool mAStarFinding = false;
    public List<Vector2> mAStarArray;
    private int mAStarLastX = 0;
    private int mAStarLastY = 0;

    private bool mFollowing = false;
    private DisplayPixesObject mFollowTarget = null;
    /// <summary>
    /// Follow distance in tiles, checked separately on each axis. With 1, stopping on any tile that
    /// touches the target, diagonals included, ends the follow.
    /// </summary>
    private int mFollowRange = 1;

    private bool mTurning = false;
    private int mTurnTargetDir = 0;
    private DisplayPixesObject mTurnTarget = null;

    private Texture mBiAutoBD;

    private float mWalkSndTimer = 0.18f;
    GarteRel.VDD autoVDD;

    public int mPlantMaxHP;
    public int mPlantCurHP;
    public int mAutoFindByWalk;
    public DisplayPixesObject AttackTarget;
    public bool FindRoadAttack;
    /// <summary>
    /// Seconds, measured without the time scale, that Update has counted while auto-fighting in
    /// state 2 or walking. It resets to 0 in any other state and after each retarget.
    /// </summary>
    private float mAutoFindMonTime;
    public float attackTime;
    public TabEffect mTabEffect;

    private XmlDataParse _xmlDataParse;
	GameMsgReceive mGameMsg;

    /// <summary>
    /// Guards the 30-second ChangeLastTarget coroutine so that only one runs while there is no
    /// AttackTarget.
    /// </summary>
    private bool mLastTargetTimeBool = false;
	void Start()
	{
		mFollowing = false;
		mDispatchEvent = true;


        // SetDefaultSkill reads the main character's learned skills, so it runs one second after
        // Start through Invoke instead of running right here.
        Invoke("SetStartSkill", 1f);		

        _hookController = GameObject.Find("Game").GetComponent<HookController>();
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
		mGameMsg = GameObject.Find("Game").GetComponent<GameMsgReceive>();
		// The direction sprite depends on the job id: 100, 101 and 102. Any other job leaves the
		// sprite as it was.
		switch (Global.mInterClient.mMainCharacter.mJob)
		{
			case 100:
				mPlayerDirSprite.SetSprite("PlayerDir_Soldier");
				break;
			case 101:
				mPlayerDirSprite.SetSprite("PlayerDir_Master");
				break;
			case 102:
				mPlayerDirSprite.SetSprite("PlayerDir_Priest");
				break;
		}

        // The PlayerPrefs flag only counts for job 100. Because this field is static, a value set
        // in an earlier session is never cleared here.
        if (PlayerPrefs.HasKey("hook21") && PlayerPrefs.GetInt("hook21") == 1 && Global.mInterClient.mMainCharacter.mJob == 100)
        {
            StandAttack = true;
        }
		base.Start();
	}
    /// <summary>
    /// Dress slots 0 to 3 are filled from the quick ids in this order. An id of 0 leaves that slot
    /// alone.
    /// </summary>
    private void QuickDress()
    {
        if (quickdressid != 0)
        {
            Dress(0, quickdressid);
        }
        if (quickWeaponId != 0)
        {
            Dress(1, quickWeaponId);
        }
        if (quickWingId != 0)
        {
            Dress(2, quickWingId);
        }
        if (quickMountId != 0)
        {
            Dress(3, quickMountId);
        }

    }


    void Update()
    {
        // During auto-fight or a one-shot attack, a character that has stayed in state 2 or
        // walking for 2 seconds is checked against its target. If the target is an adjacent,
        // living object of type 502, the movement is dropped and a new target search is requested.
        // This stops a chase or skill loop from continuing against a target it is already next to.
        if (DisplayMap.mAutoFightState != 0 || DisplayMap.mOneAttack == true)
        {
            if (mState == 2 || mState == (int)(InterCharacter.CT_ACTION.CT_WALK)) //2btn使用技能状态，有攻击时间,0.9攻击频率，1跑步状态en
            {
                if (attackTime < 2f)
                {
                    // Dividing by Time.timeScale turns scaled deltaTime back into real seconds, so
                    // a sped-up game still waits about 2 real seconds.
                    attackTime += Time.deltaTime / Time.timeScale;
                }
                else
                {
                    if (AttackTarget != null)
                    {
                        var attacker = AttackTarget as DisplayObjectPlayer;
                        // Both axes must differ by at most 1 tile (Chebyshev distance 1), and
                        // state 7 is the dead state that attack() also checks.
                        if (attacker != null && attacker.mObjectType == 502 && attacker.mState != 7 && Mathf.Abs(mLogicPositionX - attacker.mLogicPositionX) <= 1 && Mathf.Abs(mLogicPositionY - attacker.mLogicPositionY) <= 1)
                        {
                            StopGoto();
                            DisplayMap.mStartFindTarget = true;
                            attackTime = 0;
                            DisplayMap.mIsPickUpItem = 0;
                        }
                    }
                }
            }
            else
            {
                attackTime = 0;
            }
        }

        // While a target exists, its name is kept in DisplayMap.mLastTarget and any pending expiry
        // is cancelled. Once the target is lost, a single coroutine clears the name after 30
        // seconds unless a new target appears first.
        if (AttackTarget != null)
        {
            mLastTargetTimeBool = false;
            // StopCoroutine with a string only stops coroutines started with the same string,
            // which is how StartCoroutine below starts it.
            StopCoroutine("ChangeLastTarget");
            if (DisplayMap.mLastTarget != AttackTarget.mName)
            {
                DisplayMap.mLastTarget = AttackTarget.mName;
            }
        }
        else
        {
            if (DisplayMap.mLastTarget != string.Empty && !mLastTargetTimeBool)
            {
                mLastTargetTimeBool = true;
                StartCoroutine("ChangeLastTarget");
            }
        }

        // Standing still drops the waypoint list for crossing the map and its auto flag.
        if (mState == 0)//停止
        {
            if (DisplayMap.mNpcMapLinePosList.Count > 0)
            {
                DisplayMap.mIsCrossAuto = false;
                DisplayMap.mNpcMapLinePosList.Clear();
            }
        }

        // The first waypoint within one tile on both axes is removed, at most one per frame, so
        // the list shrinks as the character passes each point.
        for (int i = 0; i < DisplayMap.mNpcMapLinePosList.Count; i++)
        {
            if (Mathf.Abs(DisplayMap.mNpcMapLinePosList[i].x - mLogicPositionX) <= 1)
            {
                if (Mathf.Abs(DisplayMap.mNpcMapLinePosList[i].y - mLogicPositionY) <= 1)
                {
                    DisplayMap.mNpcMapLinePosList.RemoveAt(i);
                    break;
                }
            }
        }

    }

    /// <summary>
    /// Preloads the head and weapon animations for two action indices: 2 and 4 for job 100, 2 and 5
    /// for other jobs. For example, head dress 12 with action 2 loads "h/12/2" into
    /// mDressCache[0][2]. A dress id of 0 or less skips that slot.
    /// </summary>
    public void InitLoad()//预加载
    {
        int[] ActionIndex;
        if (Global.mInterClient.mMainCharacter.mJob == 100)
        {
            ActionIndex = new int[] { 2, 4 };
        }
        else
        {
            ActionIndex = new int[] { 2, 5 };
        }
        int head = mPlayer.mDress[0];
        int weapon = mPlayer.mDress[1];
        string path = string.Empty;
        for (int j = 0; j < ActionIndex.Length; j++)
        {
            if (head > 0)
            {
                path = "h/" + head + "/" + ActionIndex[j];
                mPlayer.mDressCache[0][ActionIndex[j]] = mPlayer.mLoader.LoadAnim(path, false);
            }
            if (weapon > 0)
            {
                path = "w/" + weapon + "/" + ActionIndex[j].ToString();
                mPlayer.mDressCache[1][ActionIndex[j]] = mPlayer.mLoader.LoadAnim(path, false);
            }
        }
    }

    private void SetStartSkill()
    {
        SetDefaultSkill();
    }

    public override void DestroyTheEnd(bool _destroy)
    {
        base.DestroyTheEnd(_destroy);
        mFollowTarget = null;
        mTurnTarget = null;
    }

    public override bool MyHitTest(int x, int y)
    {
        return false;//玩家不响应点击
    }

    public override void TheNewUpdate(int tick)
    {
    }
    IEnumerator ChangeLastTarget()
    {
        yield return new WaitForSeconds(30f);
        DisplayMap.mLastTarget = string.Empty;
    }

    /// <summary>
    /// Runs TheUpdate at most once per call. The return inside the while makes it act like an if.
    /// For example, with mNewUpdateTick 80, gap 30 and tick 100, the counter moves to 110,
    /// TheUpdate runs and the call returns true. A following call with tick 105 returns false.
    /// </summary>
    public bool update_main(int tick)
    {
        // The first call seeds the counter with the current tick, so nothing runs until a later
        // tick passes it.
        if (mNewUpdateTick == 0)
        {
            mNewUpdateTick = tick;
        }

        while (mNewUpdateTick < tick)
        {
            mNewUpdateTick += mNewUpdateGap;

            TheUpdate();

            return true;
        }
        return false;
    }
	private void processWalkSndTimer()
	{
	}

    public override void DoHarf()//速度加倍时触发
    {
        base.DoHarf();
    }

    protected override void DoAction()
    {
        base.DoAction();

        // CT_NONE means the previous action finished, so this is where queued follow, pathfinding
        // and joystick movement start their next step.
        if (mState == (int)(InterCharacter.CT_ACTION.CT_NONE))
        {
            UpdateActionEnd();
        }
    }

    /// <summary>
    /// Order matters: DoFollow first writes the follow target's tile into the finding fields, and
    /// DoFindRoad then steps toward it in the same call. Joystick input is applied last.
    /// </summary>
    protected void UpdateActionEnd()//在角色站立状态下触发
    {
        if (mFollowing)
        {
            DoFollow(false);//dofollow
        }
        if (mFinding)
        {
            DoFindRoad(false);//查找路径
        }
        if (XmlDataParse.JoystickDown)
        {
            if (DisplayMap.mRundir >= 0)
            {//有移动
                walk(DisplayMap.mRundir);
            }
        }


    }

    public void Goto(int x, int y)
    {
        Goto(x, y, 2);
    }

    /// <summary>
    /// Ignored while petrified. StopFindingMouse also calls StopGoto, so the old path and waypoints
    /// are cleared before the new target is stored. If the character is mid-action, the first step
    /// waits until UpdateActionEnd.
    /// </summary>
    public void Goto(int x, int y, int range)
    {
        if (mPetrifaction)
        {
            return;
        }

        if (DisplayMap.mNpcMapLinePosList.Count > 0)
        {
            DisplayMap.mNpcMapLinePosList.Clear();
        }
        StopFindingMouse();

        mFindingTargetX = x;
        mFindingTargetY = y;
        mFindingRange = range;
        mFinding = true;
        if (mState == (int)(InterCharacter.CT_ACTION.CT_NONE))
        {
            DoFindRoad(false);
        }
    }

    public void GotoSlow(int x, int y)
    {
        GotoSlow(x, y, 2);
    }

    /// <summary>
    /// Works like Goto except that it does not check petrification.
    /// </summary>
    public void GotoSlow(int x, int y, int range)
    {
        StopFindingMouse();

        mFindingTargetX = x;
        mFindingTargetY = y;
        mFindingRange = range;
        mFinding = true;
        if (mState == (int)(InterCharacter.CT_ACTION.CT_NONE))
        {
            DoFindRoad(false);
        }
    }

    /// <summary>
    /// Puts every finding field back to its default: target (-1,-1), range 2, no A* path. It also
    /// clears the auto-find display flag and mAutoFindByWalk.
    /// </summary>
    public void StopGoto()
    {
        if (DisplayMap.mNpcMapLinePosList.Count > 0)
        {
            DisplayMap.mNpcMapLinePosList.Clear();
        }
        StopAStarFindRoad();

        mFindingTargetX = -1;
        mFindingTargetY = -1;
        mFindingRange = 2;
        mFinding = false;
        mShowAutoFind = false;
        mAutoFindByWalk = 0;
    }

    /// <summary>
    /// Scores the neighbour one step in dir from (fromX, fromY). evaluatePosition returns
    /// int.MaxValue for a blocked tile, otherwise the Manhattan distance to the finding target. For
    /// example, with the target at (10,5), tile (7,3) scores 3 + 2 = 5.
    /// </summary>
    private int evaluateWalkDirection(int fromX, int fromY, int dir)
    {
        int testdir = (fromX + ToolsDirHelper.DIR_WALK_X[dir]);
        int testdir2 = (fromY + ToolsDirHelper.DIR_WALK_Y[dir]);
        return evaluatePosition(testdir, testdir2);
    }

    private int evaluatePosition(int xx, int yy)
    {
        return evaluatePosition(xx, yy, true);
    }

    private int evaluatePosition(int xx, int yy, bool check_obj)
    {
        int bc = DisplayMap.GetBlockLogic(xx, yy, check_obj);
        if (bc > 0)
            return int.MaxValue;
        return Mathf.Abs(xx - mFindingTargetX) + Mathf.Abs(yy - mFindingTargetY);
    }


    /// <summary>
    /// True only when mCiShaOpen and following are both set and the two tiles are exactly two apart
    /// in a straight or diagonal line: offsets (2,0), (0,2) or (2,2) in absolute value. Such a tile
    /// counts as arrived in DoFindRoad and DoFollow.
    /// </summary>
    bool CheckCiSha(int x, int y, int cx, int cy)
    {
        if (mCiShaOpen == true && mFollowing)
        {
            int ldx = Mathf.Abs(x - cx);
            int ldy = Mathf.Abs(y - cy);
            if (ldx == 2 && ldy == 0)
            {
                return true;
            }
            else if (ldx == 0 && ldy == 2)
            {
                return true;
            }
            else if (ldx == 2 && ldy == 2)
            {
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// Arrival test: squared distance to the target against mFindingRange. With range 2, an offset
    /// of (1,1) gives 2 and arrives, while (2,0) gives 4 and continues. On arrival it reports
    /// PLAYER_GOTO_END only when this is not a follow, then clears the goto state.
    /// </summary>
    private void DoFindRoad(bool harf)
    {
        // 查找Target
        int minindex = 0;
        int nx2 = mFindingTargetX - MoveX();
        int ny2 = mFindingTargetY - MoveY();

        if ((nx2 * nx2 + ny2 * ny2 <= mFindingRange || CheckCiSha(mFindingTargetX, mFindingTargetY, MoveX(), MoveY())))
        {
            if (mFinding == true && mFollowing == false)
            {
                InterClientEvent.Call_PLAYER_GOTO_END(FindRoadAttack);
            }
            StopGoto();
            return;
        }

        // harf calls only test for arrival and never start a step.
        if (harf)
        {
            return;
        }

        // Tries the next step on the current path first. If the current tile is not on that path,
        // or is its last tile, the path is discarded and a new one is searched from the current
        // tile in the same call.
        if (mAStarFinding)
        {
            bool retc = AStarFindRoad();
            if (retc == true)
            {
                return;
            }
            else
            {
                StopAStarFindRoad();
            }
        }

        if (mAStarFinding == false)
        {
            StartAStarFindRoad();
            if (mAStarFinding == true)
            {
                bool retc = AStarFindRoad();
                if (retc == true)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// mAStarFinding is set even if FindRoad returns null. AStarFindRoad then swaps in an empty
    /// list and returns false, and the next DoFindRoad searches again.
    /// </summary>
    private void StartAStarFindRoad()
    {
        mAStarFinding = true;
        mAStarArray = DisplayMap.FindRoad(new Vector2(MoveX(), MoveY()), new Vector2(mFindingTargetX, mFindingTargetY));
    }

    private void StopAStarFindRoad()
    {
        mAStarFinding = false;
        if (mAStarArray != null)
        {
            mAStarArray.Clear();
        }
    }

    /// <summary>
    /// Finds the current tile in the path and sends a one-tile slow walk toward the tile after it.
    /// For example, with the path [(3,3),(4,3),(5,4)] and the character at (4,3), the offset (1,1)
    /// is turned into a direction by Diff2Dir. Returns false when the tile is missing or is the
    /// last one.
    /// </summary>
    private bool AStarFindRoad()
    {
        if (mAStarArray == null)
        {
            mAStarArray = new List<Vector2>();
            return false;
        }

        Vector2 v2;
        int minindex = 0;
        int nx;
        int ny;
        int curx = MoveX();
        int cury = MoveY();
        for (int i = 0; i < mAStarArray.Count; i++)
        {
            v2 = mAStarArray[i];
            if (v2.x == curx && v2.y == cury)
            {
                if (mAStarArray.Count > (i + 1))
                {
                    v2 = mAStarArray[i + 1];
                    nx = (int)v2.x - curx;
                    ny = (int)v2.y - cury;
                    minindex = ToolsDirHelper.Diff2Dir(nx, ny);
                    SendSlowWalkEvent(minindex);
                    return true;
                }
                break;
            }
        }

        return false;
    }
    /// <summary>
    /// Stops mouse finding and any goto before following. If standing, UpdateActionEnd runs now, so
    /// the first step is taken at once.
    /// </summary>
    public void Follow(DisplayPixesObject av, int range)
    {
        StopFindingMouse();

        mFollowRange = range;
        mFollowing = true;
        mFollowTarget = av;
        if (mState == (int)(InterCharacter.CT_ACTION.CT_NONE))
        {
            UpdateActionEnd();
        }

    }

    public void StopFollow()
    {
        mShowAutoFind = false;
        mFollowing = false;
        mFollowRange = 1;
        mFollowTarget = null;
        mAutoFindByWalk = 0;
    }

    /// <summary>
    /// Within mFollowRange on both axes, or at the two-tile distance from CheckCiSha, the follow
    /// ends, but only when not on the target's own tile. Ending it also clears mFinding so the
    /// pathfinder does not keep stepping.
    /// </summary>
    private void DoFollow(bool harf)
    {
        int nx2 = mFollowTarget.MoveX() - MoveX();
        int ny2 = mFollowTarget.MoveY() - MoveY();
        if (Mathf.Abs(nx2) <= mFollowRange && Mathf.Abs(ny2) <= mFollowRange
            || CheckCiSha(mFollowTarget.MoveX(), mFollowTarget.MoveY(), MoveX(), MoveY())
            )
        {
            if (nx2 != 0 || ny2 != 0)
            {
                mFinding = false; // 2014-2-7 打宝时不让人物面朝怪,追踪或采集结束恢复  

                StopFollow();
                return;
            }
        }
        if (harf)
        {
            return;
        }

        // When on the same tile as the target, the code scans the eight directions starting from
        // the current facing. The first direction whose NextPosition differs from the current tile
        // becomes the goal, so the character steps off the shared tile.
        if (nx2 == 0 && ny2 == 0)
        {
            mFinding = true;
            mFindingRange = 2;
            mFindingTargetX = mFollowTarget.MoveX2();
            mFindingTargetY = mFollowTarget.MoveY2();

            for (int i = mPlayer.mCurrentDir; i < mPlayer.mCurrentDir + 8; i++)
            {
                int testdir = i % 8;
                Vector2 v2 = NextPosition(testdir, 1);
                if (v2.x != MoveX() || v2.y != MoveY())
                {
                    mFindingTargetX = (int)v2.x;
                    mFindingTargetY = (int)v2.y;
                    break;
                }
            }
        }
        else
        {
            mFinding = true;
            // The path goal is the target's tile with range mFollowRange + 2. With the default 1
            // that gives 3, so any neighbouring tile (squared distance 1 or 2) counts as arrived,
            // but a two-tile gap (4) does not.
            mFindingRange = mFollowRange + 2;
            mFindingTargetX = mFollowTarget.MoveX2();
            mFindingTargetY = mFollowTarget.MoveY2();
        }
    }

    public void FindingMouse(int type)
    {
        mFindingMouse = true;
        mFindingMouseType = type;

        if (mState == (int)(InterCharacter.CT_ACTION.CT_NONE))
        {
            DoFindingMouse();
        }
    }

    public void StopFindingMouse()
    {
        StopGoto();
        mFindingMouse = false;
        mFindingMouseTag = false;
        mFindingMouseType = 0;
    }

    private void DoFindingMouse()
    {

    }

    /// <summary>
    /// Cancels every kind of movement and also turns off auto-fight, collecting and one-shot
    /// attack. Default skill 100 is reset to 0 for every job except 100.
    /// </summary>
    public void StopMove()
    {
        StopFindingMouse();
        StopFollow();
        StopGoto();
        DisplayMap.mAutoFightState = 0;
        DisplayMap.mStartAutoFight = false;
        if (DisplayMap.mPlantLoading.mShowLoading)
        {
            DisplayMap.mPlantLoading.StopLoading();
        }
        DisplayMap.mIsCollecting = false;
        DisplayMap.mOneAttack = false;
        if (DisplayMap.mOneSkill == 100 && Global.mInterClient.mMainCharacter.mJob != 100)
        {
            DisplayMap.mOneSkill = 0;
        }
    }

    /// <summary>
    /// Acts only when standing. A blocked next tile (block value over 100, or any positive value
    /// when DisplayMap.mTarget cannot walk through) plays the walk in place at the current tile and
    /// sends nothing. Otherwise the server is told first and the local walk follows.
    /// </summary>
    public void walk(int dir)
    {
        if (mState == (int)(InterCharacter.CT_ACTION.CT_NONE))
        {
            Vector2 v2 = NextPosition(dir);

            int bc = DisplayMap.GetBlockLogic((int)v2.x, (int)v2.y);
            if (bc > 100 || (bc > 0 && !DisplayMap.mTarget.mWalkThrow))
            {
                walk(dir, mLogicPositionX, mLogicPositionY);
            }
            else
            {
                Global.mInterClient.SlowWalk(dir, (int)v2.x, (int)v2.y);
                walk(dir, (int)v2.x, (int)v2.y);
            }
        }

    }

    /// <summary>
    /// Setting mFindingMouseTag marks the last move as a walk; run() clears it.
    /// </summary>
    public override void walk(int dir, int nx, int ny)
    {
        mFindingMouseTag = true;
        
        base.walk(dir, nx, ny);

        if (_mHeroSound != null)
        {
            _mHeroSound.GetComponent<AudioSource>().volume = 0.35f;
            _mHeroSound.PlaySound(4801);
        }
    }

    public void run(int dir)
    {
        if (mState == (int)(InterCharacter.CT_ACTION.CT_NONE))
        {
            // A run covers three tiles here, against two for SendWalkEvent and one for a slow
            // walk.
            Vector2 v2 = NextPosition(dir, 3);
            Global.mInterClient.Run(dir, (int)v2.x, (int)v2.y);

            run(dir, (int)v2.x, (int)v2.y);
        }
    }

    public override void run(int dir, int nx, int ny)
    {
        mFindingMouseTag = false;
        base.run(dir, nx, ny);

        if (_mHeroSound != null)
        {
            _mHeroSound.GetComponent<AudioSource>().volume = 0.35f;
            _mHeroSound.PlaySound(4003);
        }
    }


    /// <summary>
    /// Melee skills walk to a tile next to the target when it is more than one tile away on either
    /// axis, unless the target is type 501 and StandAttack is on. Ranged skills other than 410 walk
    /// closer when the target is more than 8 tiles away on either axis. Otherwise the character
    /// turns toward the target and the skill is sent.
    /// </summary>
    public void attack(int skill_type)
    {
        if (mPetrifaction)
        {
            return;
        }

        if (AttackTarget != null)
        {
            var attacker = AttackTarget as DisplayObjectPlayer;
            if(attacker.mObjectType == 501)
            {
                _xmlDataParse._UIMsgReceive.Rotary._LeftTopController.AttackModePrompt(skill_type);
            }
            // A dead target (state 7) during auto-fight triggers a new target search instead of an
            // attack.
            if (attacker != null && attacker.mState == 7 && DisplayMap.mAutoFightState != 0)
            {//死亡状态且在自动挂机状态
                DisplayMap.mStartAutoFight = false;
                DisplayMap.mStartFindTarget = true;
                return;
            }

            Vector2 my = new Vector2(mLogicPositionX, mLogicPositionY);
            Vector2 tltmp = new Vector2(AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY);
            if (InterSkill.IsNearSkill(skill_type))
            {
                if (AttackTarget.mObjectType != 501 || !StandAttack)
                {
                    if (Mathf.Abs(mLogicPositionX - AttackTarget.mLogicPositionX) > 1 || Mathf.Abs(mLogicPositionY - AttackTarget.mLogicPositionY) > 1)
                    {
                        //走到对方身边1格用技能
                        int range = 0;
                        // FindPointToGo picks the neighbour of the target on the player's side,
                        // and range 0 makes Goto walk to exactly that tile.
                        Vector2 v2 = FindPointToGo(AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY);
                        Goto((int)v2.x, (int)v2.y, range);
                        return;
                    }
                }
            }
            else if (skill_type != 410)
            {//远程技能

                if (Mathf.Abs(mLogicPositionX - AttackTarget.mLogicPositionX) > 8 || Mathf.Abs(mLogicPositionY - AttackTarget.mLogicPositionY) > 8)
                {
                    Vector2 tmpv2 = LongDistanceAttackPointHandle(AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY);
                    Goto((int)tmpv2.x, (int)tmpv2.y, 0);
                    return;
                }
            }

            StopGoto();
                int tmpanimalindex = attackDirHander(AttackTarget.mLogicPositionX,
                                                 AttackTarget.mLogicPositionY);
                // A Turn message is sent only when the facing actually changes.
                if (mPlayer.Direction != tmpanimalindex)
                {//方向改变 调整方向
                    mPlayer.Direction = tmpanimalindex;
                    Global.mInterClient.Turn(tmpanimalindex);
                }

            Global.mInterClient.UseSkill(skill_type, AttackTarget.mLogicPositionX,
                     AttackTarget.mLogicPositionY, AttackTarget.mParam, 0);
        }
        else
        {
            // With no target during auto-fight, the same retarget flags are set as for a dead
            // target.
            if (DisplayMap.mAutoFightState != 0)
            {
                DisplayMap.mStartAutoFight = false;
                DisplayMap.mStartFindTarget = true;
            }
        }
    }

    //自动寻找距离最近的三个怪物中的其中一个
    public DisplayObjectPlayer FindNearestTarget()
    {
        // Distances are measured from DisplayMap.mTarget in pixels. Candidates must be type 502,
        // alive, inside the map and listed in mGhosts under their mParam. They must also have no
        // team (id 0 or less) or a team other than the main character's.
        Vector2 pos = new Vector2(DisplayMap.mTarget.mPixelPositionX, DisplayMap.mTarget.mPixelPositionY);
        List<DisplayObjectPlayer> temp = new List<DisplayObjectPlayer>();
        List<float> dis = new List<float>(temp.Count);
        DisplayObjectPlayer tempIns = null;
        foreach (DisplayPixesObject dpo in mLayer.mObjs)
        {
            tempIns = dpo as DisplayObjectPlayer;
            if (tempIns != null && tempIns.mObjectType == 502
                && tempIns.mState != 7
                && DisplayGround.isInMap(tempIns.mPixelPositionX, tempIns.mPixelPositionY))
            {
                // mGhosts is locked because it is also changed outside this method; every read of
                // it in this class takes the same lock.
                lock (Global.mInterClient.mMap.mGhosts)
                {
                    if (Global.mInterClient.mMap.mGhosts.ContainsKey(tempIns.mParam.ToString()))
                    {

                        if (Global.mInterClient.mMap.mGhosts[tempIns.mParam.ToString()].mTeamID > 0)
                        {
                            if (Global.mInterClient.mMap.mGhosts[tempIns.mParam.ToString()].mTeamID != ((InterGhost)Global.mInterClient.mMainCharacter).mTeamID)
                            {
                                float dis_CUR = CalDistance(tempIns, DisplayMap.mTarget);
                                temp.Add(tempIns);
                                dis.Add(dis_CUR);
                            }
                        }
                        else
                        {
                            float dis_CUR = CalDistance(tempIns, DisplayMap.mTarget);
                            temp.Add(tempIns);
                            dis.Add(dis_CUR);
                        }
                    }
                }
            }
        }

        if (temp.Count <= 0)
        {
            return null;
        }

        // 筛选出距离最近的三个怪物
        List<DisplayObjectPlayer> temp_three = new List<DisplayObjectPlayer>(3);
        int temp_count = temp.Count > 3 ? 3 : temp.Count;

        // Takes up to three nearest by repeatedly removing the minimum. For example, distances
        // [50,10,30,90] give 10, then 30, then 50, and one of those three is returned at random.
        for (int i = 0; i < temp_count; i++)
        {
            int temp_index = findMinIndex(dis);
            temp_three.Add(temp[temp_index]);
            temp.RemoveAt(temp_index);
            dis.RemoveAt(temp_index);
        }
        int tempRanIndex = UnityEngine.Random.Range(0, temp_three.Count);

        return temp_three[tempRanIndex];
    }

    /// <summary>
    /// 返回dis中最小值的下标
    /// </summary>
    /// <param name="dis"></param>
    /// <returns></returns>
    private int findMinIndex(List<float> dis)
    {
        // Returns the first index of the smallest value, since the comparison is strict. dis must
        // not be empty, because dis[0] is read first.
        int count = 0;
        float temp = dis[0];
        for (int i = 1; i < dis.Count; i++)
        {
            if (dis[i] < temp)
            {
                count = i;
                temp = dis[i];
            }
        }
        return count;
    }
    /// <summary>
    /// Squared pixel distance with no square root. This is enough for comparison and keeps the same
    /// order.
    /// </summary>
    private float CalDistance(DisplayObjectPlayer a, DisplayObjectPlayer b)
    {
        float x = a.mPixelPositionX - b.mPixelPositionX;
        float y = a.mPixelPositionY - b.mPixelPositionY;
        return x * x + y * y;
    }

    /// <summary>
    /// With isFind, a missing or dead target is replaced by FindNearestTarget. On success, the
    /// target's name and id are recorded for auto-fight and, for type 502, its ghost data goes to
    /// the info panel. On failure, item pickup starts, and if nothing can be picked up,
    /// tmzcQingChuWanBi runs on the next update.
    /// </summary>
    public bool autoAttack(int skillID,bool isFind =true)
    {
        int nx, ny;
        int anmIndex = 0;
        if (isFind)
        {
            if (AttackTarget == null)
            {
                AttackTarget = FindNearestTarget();
            }
            else
            {
                if (AttackTarget is DisplayObjectPlayer && (AttackTarget as DisplayObjectPlayer).mState == 7)
                {
                    AttackTarget = FindNearestTarget();
                }
            }
        }

        if (AttackTarget != null)
        {
            nx = AttackTarget.mLogicPositionX;
            ny = AttackTarget.mLogicPositionY;
            FindRoadAttack = true;
            DisplayMap.mLastFindTargetName = AttackTarget.mName;
            DisplayMap.mLastFindTargetID = AttackTarget.mParam;
            DisplayMap.mStartAutoFight = true;
            if (_hookController != null)
            {
                DisplayMap.mUseSkillNowFlag = true;
            }
            if (AttackTarget.mObjectType == 502)
            {
                string key_player = AttackTarget.mParam.ToString();
                lock (Global.mInterClient.mMap.mGhosts)
                {
                    if (Global.mInterClient.mMap.mGhosts.ContainsKey(key_player))
                    {
                        _xmlDataParse._UIMsgReceive.OplayerS.loadMsg(Global.mInterClient.mMap.mGhosts[key_player]);
                    }
                }
            }
            return true;
        }
        else
        {
            if(XmlDataParse.mInstance != null)
            {
                XmlDataParse.BeginPickUp = true;
                if (_xmlDataParse != null && !_xmlDataParse.CanPickUpItem(false))
                {
                    Invoke("tmzcQingChuWanBi", 0f);
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Acts only on maps whose id contains "tmzc" while auto-fight is on. The first ghost of type
    /// 500 becomes the talk target and auto-fight turns off. The character then walks next to it,
    /// or, if it is already within one tile on both axes, plays its sound and opens talk "100" at
    /// once.
    /// </summary>
    void tmzcQingChuWanBi()
    {
        if (Global.mInterClient.mMap.mMap_ID.Contains("tmzc") && DisplayMap.mAutoFightState != 0)
        {
            lock(Global.mInterClient.mMap.mGhosts)
            {
                foreach(InterGhost ghost in Global.mInterClient.mMap.mGhosts.Values)
                {
                    if (ghost.mType == 500)
                    {
                        mGameMsg.TalkToNpc = true;
                        mGameMsg.LastFindNpcName = DisplayMap.mLastFindTargetName = ghost.mName;
                        mGameMsg.LastFindNpcID = DisplayMap.mLastFindTargetID = ghost.mID;
                        DisplayMap.mAutoFightState = 0;
                        DisplayMap.mLastFindTargetName = ghost.mName;
                        DisplayMap.mLastFindTargetID = ghost.mID;
                        if(DisplayMap.mLayerMid!=null)
                        {
                            mGameMsg.mTalkNpc = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(ghost.mID);

                            if (mGameMsg.mTalkNpc != null)
                            {
                                DisplayMap.mTarget.AttackTarget = mGameMsg.mTalkNpc;
                            }
                        }

                        if (Mathf.Abs(DisplayMap.mTarget.mLogicPositionX - ghost.mX) > 1 ||
                        Mathf.Abs(DisplayMap.mTarget.mLogicPositionY - ghost.mY) > 1)
                        {
                            Vector2 v2 = DisplayMap.FindNpcPointHandle(ghost.mX, ghost.mY);
                            // The goal is one tile up and left of the point from
                            // FindNpcPointHandle, reached exactly because range is 0.
                            Goto((int)v2.x - 1, (int)v2.y - 1, 0);
                        }
                        else
                        {//距离小于1 直接对话
                        _xmlDataParse.PlayNpcSound(DisplayMap.mLastFindTargetName, DisplayMap.mLayerMid.find_object(ghost.mID).transform.position);
                        Global.mInterClient.NpcTalk((int)ghost.mID, "100");
                        }

                        break;
                    }
                }
            }
        }
    }
    //获取相邻的一格坐标 比如：上、下、左、右
    public Vector2 NearDistanceAttackPointHandle(int x, int y)
    {
        // Steps one tile from the target toward the player on each axis. For example, with the
        // player at (10,10) and the target at (14,10), that gives (13,10). If that tile is
        // blocked, each axis that moved is mirrored to the far side, giving (15,10). The mirrored
        // tile is not tested again.
        Vector2 v2 = new Vector2(x, y);
        if (x > mLogicPositionX)
        {
            v2.x = x - 1;
        }
        else if (x == mLogicPositionX)
        {
            v2.x = x;
        }
        else
        {//x<mLogicPositionx

            v2.x = x + 1;
        }

        if (y > mLogicPositionY)
        {
            v2.y = y - 1;
        }
        else if (y == mLogicPositionY)
        {
            v2.y = y;
        }
        else
        {//y<mLogicPositionY

            v2.y = y + 1;
        }
        int bc = DisplayMap.GetBlockLogic((int)v2.x, (int)v2.y);
        if (bc > 100 || (bc > 0 && !mWalkThrow))
        {
            if (v2.x > x)
            {
                v2.x -= 2;
            }
            else if (v2.x < x)
            {
                v2.x += 2;
            }

            if (v2.y > y)
            {
                v2.y -= 2;
            }
            else if (v2.y < y)
            {
                v2.y += 2;
            }
        }
        return v2;
    }

    //获取同一直线上的最后一个点
    public Vector2 LongDistanceAttackPointHandle(int x, int y)
    {
        // Scans offsets -7 to 7 around the target, a 15 by 15 square, and keeps the reachable tile
        // with the smallest straight-line distance to the player. It starts from the target's own
        // tile. For example, with the player at (0,0) and the target at (20,0), the open-path
        // result is (13,0).
        int w = 8;
        int h = 8;
        int tmpX = x;
        int tmpY = y;
        for (int i = -w + 1; i < w; i++)
        {
            for (int j = -h + 1; j < h; j++)
            {
                if (Vector2.Distance(new Vector2(mLogicPositionX, mLogicPositionY), new Vector2(tmpX, tmpY)) > Vector2.Distance(new Vector2(mLogicPositionX, mLogicPositionY), new Vector2(x + i, y + j)))
                {
                    if (CanGoto(x + i, y + j))
                    {
                        tmpX = x + i;
                        tmpY = y + j;
                    }
                }
            }
        }

        Vector2 v2 = new Vector2(tmpX, tmpY);
        return v2;
    }

    /// <summary>
    /// Skills below 400 normally walk to the target with Goto's default range and let the one-shot
    /// attack flags drive the hit. Skill 107, and all skills 400 and up, are cast directly when the
    /// target is within half the screen width in pixels. Target tiles are converted at 48 by 32
    /// pixels per tile, with y negated. Without a target, the skill is cast on the player's own
    /// tile with its own mParam.
    /// </summary>
    public void AttackButton(int skillID)
    {
        if (AttackTarget != null)
        {
            if (skillID < 400)
            {//普通技能
				if (skillID == 107)
				{
					Vector2 selfpos = new Vector3(AttackTarget.mLogicPositionX * 48, -AttackTarget.mLogicPositionY * 32);


					if (Vector2.Distance(new Vector3(mPixelPositionX, -mPixelPositionY), selfpos) <= Screen.width / 2)
					{
						DisplayMap.mOneAttack = true;
						Global.mInterClient.UseSkill(skillID, AttackTarget.mLogicPositionX,
									 AttackTarget.mLogicPositionY, AttackTarget.mParam, 0);
						return;
					}
				}
                DisplayMap.mOneAttack = true;
                DisplayMap.mMonTarget = AttackTarget.mParam;
                Goto(AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY);
            }
            else
            {//一键技能
				Vector2 selfpos = new Vector3(AttackTarget.mLogicPositionX * 48, -AttackTarget.mLogicPositionY * 32);
				

				if (Vector2.Distance(new Vector3(mPixelPositionX, -mPixelPositionY), selfpos) > Screen.width / 2)
				{
					DisplayMap.mMonTarget = AttackTarget.mParam;
					DisplayMap.mOneAttack = true;
					Goto(AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY);
				}
				else
				{
					DisplayMap.mOneAttack = true;
					Global.mInterClient.UseSkill(skillID, AttackTarget.mLogicPositionX,
								 AttackTarget.mLogicPositionY, AttackTarget.mParam, 0);
				}
            }
        }
        else
        {//选Target目标

            DisplayMap.mOneAttack = true;
            Global.mInterClient.UseSkill(skillID, mLogicPositionX, mLogicPositionY, mParam, 0);
        }
    }

    /// <summary>
    /// Maps the offset to the target onto eight directions, clockwise from 0: 0 is smaller y, 2 is
    /// larger x, 4 is larger y, 6 is smaller x, and odd values are the diagonals. On the same tile
    /// the current direction is kept.
    /// </summary>
    public int attackDirHander(int x, int y)
    {
        if (mLogicPositionY == y)
        {
            if (mLogicPositionX < x)
            {//为右边
                return 2;
            }
            else if (mLogicPositionX > x)
            {//左边
                return 6;
            }
        }
        else if (mLogicPositionY > y)
        {
            if (mLogicPositionX < x)
            {
                return 1;
            }
            else if (mLogicPositionX > x)
            {
                return 7;
            }
            else if (mLogicPositionX == x)
            {
                return 0;
            }
        }
        else if (mLogicPositionY < y)
        {
            if (mLogicPositionX < x)
            {
                return 3;
            }
            else if (mLogicPositionX > x)
            {
                return 5;
            }
            else if (mLogicPositionX == x)
            {
                return 4;
            }
        }
        return mPlayer.Direction;
    }
    /// <summary>
    /// 根据方向，跑，在对应的方向
    /// </summary>
    /// <param name="dir"></param>
    public bool SendRunEvent(int dir)
    {
        // A three-tile run is sent unless following and that tile is already the finding target.
        // It returns true even when mDispatchEvent blocks the send.
        Dictionary<object, object> pObject = new Dictionary<object, object>();
        Vector2 v2 = NextPosition(dir, 3, false);

        if (!mFollowing || mFindingTargetX != v2.x || mFindingTargetY != v2.y)
        {
            if (mDispatchEvent)
            {
                pObject["dir"] = dir;
                pObject["newx"] = (int)v2.x;
                pObject["newy"] = (int)v2.y;
                pObject["srcid"] = mParam;
                run(dir, (int)v2.x, (int)v2.y);
                Global.mInterClient.Run(dir, (int)v2.x, (int)v2.y);
            }

            return true;
        }

        return false;
    }
    /// <summary>
    /// 根据方向,走，在对应的方向
    /// </summary>
    /// <param name="dir"></param>
    public bool SendWalkEvent(int dir)
    {
        // Two tiles: the local character plays the run animation, but the server gets a Walk
        // message.
        Dictionary<object, object> pObject = new Dictionary<object, object>();

        if (mDispatchEvent)
        {
            Vector2 v2 = NextPosition(dir, 2, false);
            pObject["dir"] = dir;
            pObject["newx"] = (int)v2.x;
            pObject["newy"] = (int)v2.y;
            pObject["srcid"] = mParam;
            run(dir, (int)v2.x, (int)v2.y);
            Global.mInterClient.Walk(dir, (int)v2.x, (int)v2.y);

            return true;
        }

        return false;
    }

    /// <summary>
    /// One-tile step used by AStarFindRoad. Without mDispatchEvent nothing moves or is sent.
    /// </summary>
    public void SendSlowWalkEvent(int dir)
    {
        Dictionary<object, object> pObject = new Dictionary<object, object>();
        if (mDispatchEvent)
        {
            Vector2 v2 = NextPosition(dir, 1, false);

            pObject["dir"] = dir;
            pObject["newx"] = (int)v2.x;
            pObject["newy"] = (int)v2.y;
            pObject["srcid"] = mParam;
            walk(dir, (int)v2.x, (int)v2.y);
            Global.mInterClient.SlowWalk(dir, (int)v2.x, (int)v2.y);
        }
    }

    public void addPlantLoading(float time)
    {//采集 

        if (DisplayMap.mPlantLoading != null)
        {
            DisplayMap.mPlantLoading.SetLoadingProcess(time);
        }
    }

    public void removePlantLoading()
    {
    }

    public void setPlantLoadingProcess()
    {
        if (mPlantMaxHP > 0)
        {
        }
    }

    /// <summary>
    /// A positive skill_type wins. Otherwise the default depends on job and learned skills: job 100
    /// uses 100; job 101 prefers 405, then 401, then 100; job 102 prefers 504, then 100. Other jobs
    /// keep the old value.
    /// </summary>
    public void SetDefaultSkill(int skill_type = 0)
    {
        XmlDataParse.PointerStatus = false;
        if (skill_type > 0)
        {
            DisplayMap.mDefaultKill = skill_type;
        }
        else
        {
            if (Global.mInterClient.mMainCharacter.mJob == 100)//战士技能默认普通攻击
            {
                DisplayMap.mDefaultKill = 100;
            }
            else if (Global.mInterClient.mMainCharacter.mJob == 101)
            {//法师
                if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(405))
                {
                    DisplayMap.mDefaultKill = 405;
                }
                else if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(401))
                {
                    DisplayMap.mDefaultKill = 401;
                }
                else
                {
                    DisplayMap.mDefaultKill = 100;
                }
            }
            else if (Global.mInterClient.mMainCharacter.mJob == 102)
            {//道士
                if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey(504))
                {
                    DisplayMap.mDefaultKill = 504;
                }
                else
                {
                    DisplayMap.mDefaultKill = 100;
                }
            }
        }
    }

    /// <summary>
    /// Picks the neighbour of the target on the player's side of each axis, for example the tile at
    /// (x+1, y+1) when the player is beyond it on both axes. The else-if chains mean only one
    /// neighbour is tested. If it is blocked, control leaves the chain and the target tile itself
    /// is returned.
    /// </summary>
    private Vector2 FindPointToGo(int x, int y)
    {
        int tmpx = x;
        int tmpy = y;
        bool lastFindIsMove = false;//上次寻找点是不是移动过了
        if (mLogicPositionX > tmpx)
        {
            if (mLogicPositionY > tmpy)
            {
                if (CanGoto(tmpx + 1, tmpy + 1))
                {
                    return new Vector2(tmpx + 1, tmpy + 1);
                }
                else
                {
                    lastFindIsMove = true;
                }
            }
            else if (mLogicPositionY == tmpy || lastFindIsMove)
            {
                lastFindIsMove = false;
                if (CanGoto(tmpx + 1, tmpy))
                {
                    return new Vector2(tmpx + 1, tmpy);
                }
                else
                {
                    lastFindIsMove = true;
                }
            }
            else if (mLogicPositionY < tmpy || lastFindIsMove)
            {
                lastFindIsMove = false;
                if (CanGoto(tmpx + 1, tmpy - 1))
                {
                    return new Vector2(tmpx + 1, tmpy - 1);
                }
                else
                {
                    lastFindIsMove = true;
                }
            }
        }
        else if (mLogicPositionX == tmpx || lastFindIsMove)
        {
            lastFindIsMove = false;
            if (mLogicPositionY > tmpy)
            {
                if (CanGoto(tmpx, tmpy + 1))
                {
                    return new Vector2(tmpx, tmpy + 1);
                }
                else
                {
                    lastFindIsMove = true;
                }
            }
            else if (mLogicPositionY == tmpy || lastFindIsMove)
            {
                lastFindIsMove = false;
                if (CanGoto(tmpx, tmpy))
                {
                    return new Vector2(tmpx, tmpy);
                }
                else
                {
                    lastFindIsMove = true;
                }
            }
            else if (mLogicPositionY < tmpy || lastFindIsMove)
            {
                lastFindIsMove = false;
                if (CanGoto(tmpx, tmpy - 1))
                {
                    return new Vector2(tmpx, tmpy - 1);
                }
                else
                {
                    lastFindIsMove = true;
                }
            }
        }
        else if (mLogicPositionX < tmpx || lastFindIsMove)
        {
            lastFindIsMove = false;
            if (mLogicPositionY > tmpy)
            {
                if (CanGoto(tmpx - 1, tmpy + 1))
                {
                    return new Vector2(tmpx - 1, tmpy + 1);
                }
                else
                {
                    lastFindIsMove = true;
                }
            }
            else if (mLogicPositionY == tmpy || lastFindIsMove)
            {
                lastFindIsMove = false;
                if (CanGoto(tmpx - 1, tmpy))
                {
                    return new Vector2(tmpx - 1, tmpy);
                }
                else
                {
                    lastFindIsMove = true;
                }
            }
            else if (mLogicPositionY < tmpy || lastFindIsMove)
            {
                lastFindIsMove = false;
                if (CanGoto(tmpx - 1, tmpy - 1))
                {
                    return new Vector2(tmpx - 1, tmpy - 1);
                }
                else
                {
                    lastFindIsMove = true;
                }
            }
        }
        return new Vector2(x, y);
    }

    /// <summary>
    /// logic方格 可达性判断处理障碍物判断
    /// </summary>
    /// <returns><c>true</c>, if go was caned, <c>false</c> otherwise.</returns>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    public bool CanGoto(int x, int y)
    {
        // Block values over 100 always stop movement. Values from 1 to 100 stop it only when this
        // object has no walk-through flag.
        int bc = DisplayMap.GetBlockLogic(x, y);
        if (bc > 100 || (bc > 0 && !mWalkThrow))
        {
            return false;
        }
        return true;
    }
}
