/*
 * Shows a tappable map panel for NPC navigation. ShowMap loads either the mini map of a named area
 * or the world map, and fits the texture into a fixed box. On the player's own map it adds markers
 * for the player, NPCs, map connections and bosses to a child panel that is scaled to the map's
 * pixel size. A tap on the mini map becomes grid coordinates, is checked for blocking and is
 * passed to DisplayMap's cross-map pathfinder, after which ShowLine turns the target's A* path
 * into dots. The route dots, the end marker position and its text are kept in DisplayMap statics,
 * so Start can rebuild them when the panel is created again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarteRel;
using InterMsg;

/// <summary>
/// Sits on the map texture object. Its parent is expected to have children named LinePanel,
/// ItemPanel and GetClickLocPos, which are looked up by name with FindChild.
/// </summary>
public class DisplayObjectNpcMap : DisplayPixesObject
{
    /// <summary>
    /// Set to false by LoadMiniMap and LoadWorldMap once a texture has been applied.
    /// </summary>
    public bool mIsFirstLoad = true;
    /// <summary>
    /// Widget that shows the map texture. Its fitted width and height become the scale of ItemPanel
    /// and LinePanel, so marker positions given as fractions land in pixel space.
    /// </summary>
    public UITexture mNpcMap;
    /// <summary>
    /// 玩家位置
    /// </summary>
    private GameObject playerTrans;
    /// <summary>
    /// Npc名字显示
    /// </summary>
    public GameObject mNameLabel;
    /// <summary>
    /// npc位置点
    /// </summary>
    public GameObject mNpcPoint;
    /// <summary>
    /// 玩家位置点
    /// </summary>
    public GameObject mPlayerPoint;
    /// <summary>
    /// 地图传送点位置点
    /// </summary>
    public GameObject mMapConnPoint;
    /// <summary>
    /// Boss位置点
    /// </summary>
    public GameObject mBossPoint;

    /// <summary>
    /// 获取点击事件的坐标
    /// </summary>
    public Transform mGetClickLocPos;
    /// <summary>
    /// 寻路end点位置点
    /// </summary>
    public GameObject mEndPoint;
    /// <summary>
    /// 结束点的坐标文本显示
    /// </summary>
    public UILabel mPosShow;

    private Transform MyTransform;
    /// <summary>
    /// ItemPanel child, assigned on each mini map load. ClickNPCItem searches its labels, so it
    /// needs LoadMiniMap to have run first.
    /// </summary>
    private Transform ItemMyTransform;
    /// <summary>
    /// LinePanel child that holds the route dots. Update compares its child count with
    /// DisplayMap.mNpcMapLinePosList.
    /// </summary>
    private Transform LineTransform;
    private XmlDataParse _xmlDataParse;
    private GameObject _gameCamera;

    private GameObject mNameLab;
    /// <summary>
    /// 寻路小图包围盒
    /// </summary>
    public BoxCollider mXunluBoxCol;
    /// <summary>
    /// Milliseconds since the last refresh of the player marker, added up in Update.
    /// </summary>
    private int mUpdateTime;
    private int mFontSet = 0;
    public Shader shader;
    /// <summary>
    /// Base marker size. Dividing it by the texture size and by 16 offsets ItemPanel's large scale,
    /// so markers do not grow with the map.
    /// </summary>
    private float PointScale = 14f;

    GameObject _AF_Recieve;

    void Awake()
    {
        _AF_Recieve = GameObject.Find("AF_Recieve");
    }

    /// <summary>
    /// Runs after Awake. ShowMap may already have loaded a texture by then, which is why InitParams
    /// fills each field only when it is still null.
    /// </summary>
    void Start()
    {
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
        _gameCamera = GameObject.Find("GameCamera");

        InitParams();

        //npc名称
        mNameLab = Instantiate(mNameLabel) as GameObject;
        if (mNameLab != null)
        {
            mNameLab.name = "PointLab";
            mNameLab.transform.parent = MyTransform.parent;
            mNameLab.transform.localPosition = new Vector3(0, 0, -6);
            mNameLab.transform.localScale = new Vector3(1, 1, 1);
            mPosShow = mNameLab.GetComponent<UILabel>();
            mPosShow.text = string.Empty;
            mPosShow.color =Color.white;
        }
        // Moves the click helper under the same parent, so its localPosition is in the same space
        // as MyTransform.localPosition, which ClickNpcMap subtracts from it.
        mGetClickLocPos = MyTransform.parent.FindChild("GetClickLocPos");
        if (mGetClickLocPos != null)
        {
            mGetClickLocPos.parent = MyTransform.parent;
            mGetClickLocPos.localPosition = new Vector3(0, 0, -6);
            mGetClickLocPos.localScale = new Vector3(1,1,1);
        }

        NpcMap npcMap = null;
        if (_xmlDataParse != null && _xmlDataParse._UIMsgReceive != null && _xmlDataParse._UIMsgReceive.npcMapPanel != null)
        { npcMap = _xmlDataParse._UIMsgReceive.npcMapPanel.GetComponent<NpcMap>(); }

        // Restores a route saved by an earlier panel instance, but only when this panel shows the
        // map the player is on. The NpcMap lookup above serves only as a presence check.
        if (npcMap != null && mMapFileName == Global.mInterClient.mMap.mMapFile)
        {
            if (DisplayMap.mNpcMapLinePosList.Count > 0)
            {
                // Places the coordinate text 30 units above the saved end point, the same offset
                // used by ClickNPCItem and ClickNpcMap.
                mPosShow.text = DisplayMap.mNpcPosShowText;
                mPosShow.transform.localPosition = new Vector3(DisplayMap.mNpcEndPoint.x, DisplayMap.mNpcEndPoint.y + 30, mPosShow.transform.localPosition.z);
                mEndPoint = Instantiate(mPlayerPoint) as GameObject ;
                mEndPoint.name = "endPoint";
                mEndPoint.transform.parent = MyTransform.parent;
                mEndPoint.transform.localPosition = DisplayMap.mNpcEndPoint;
                mEndPoint.transform.localScale = new Vector3(1, 1, 1);
            }

            // Each saved grid cell becomes a dot in LinePanel. The 48 and 32 factors cancel, which
            // leaves the cell's share of the grid, and y is negated because rows grow downward
            // while UI y grows upward.
            for (int i = 0; i < DisplayMap.mNpcMapLinePosList.Count; i++)
            {
                Vector2 pointV = new Vector2(0, 0);
                pointV.x = (DisplayMap.mNpcMapLinePosList[i].x * 48) / (DisplayMap.mLogicWidth * 48);
                pointV.y = (DisplayMap.mNpcMapLinePosList[i].y * 32) / (DisplayMap.mLogicHeight * 32);
                GameObject ptT = Instantiate(mPlayerPoint) as GameObject;
                ptT.transform.parent = LineTransform;
                ptT.transform.localPosition = new Vector3(pointV.x, -pointV.y, -3);
                ptT.transform.localScale = new Vector3(0.00079923274f, 0.0011726079f, 1);
            }
        }
    }

    /// <summary>
    /// Fills cached references lazily. It is called from Start and from both load methods because
    /// ShowMap can run before Start. The top-left pivot makes local (0,0) the map's top-left
    /// corner, which the negative-y marker math depends on.
    /// </summary>
    private void InitParams()
    {
        if (mNpcMap == null)
        {
            mNpcMap = GetComponent<UITexture>();
            mNpcMap.pivot = UIWidget.Pivot.TopLeft;
        }
        if (MyTransform == null)
        {
            MyTransform = transform;
        }
        if (LineTransform == null)
        {
            LineTransform = MyTransform.parent.FindChild("LinePanel");
            LineTransform.parent = MyTransform.parent;
        }
    }

    /// <summary>
    /// Each frame it clears the route display once the target's mState is 0 and no route is saved.
    /// It then removes surplus dots, and every 1.2 seconds it moves the player marker.
    /// </summary>
    void Update()
    {
        if (DisplayMap.mTarget != null && DisplayMap.mTarget.mState == 0 && DisplayMap.mNpcMapLinePosList.Count==0)
        {
            mPosShow.text = string.Empty;
            if (mEndPoint != null) mEndPoint.SetActive(false);
            if (LineTransform.childCount > 0)
            { foreach (Transform t in LineTransform) { Destroy(t.gameObject); } }
        }

        if (LineTransform.childCount > DisplayMap.mNpcMapLinePosList.Count)
        {
            // Destroys the first (childCount minus saved count) children. Destroy is deferred to
            // the end of the frame, so childCount and the indices stay stable inside this loop.
            for (int i = 0; i < LineTransform.childCount - DisplayMap.mNpcMapLinePosList.Count; i++)
            {
                if (i < LineTransform.childCount) { Destroy(LineTransform.GetChild(i).gameObject); }
            }
        }

        // Frame time is cut to whole milliseconds before it is added. At 60 fps each frame adds
        // 16, so the refresh fires about every 75 frames.
        mUpdateTime += (int)(Time.deltaTime * 1000);
        if (mUpdateTime < 1200) return;
        mUpdateTime = 0;
        UpdataPlayerPoint();
    }

    /// <summary>
    /// Removes the coordinate label created in Start. The field is nulled afterwards, so a second
    /// call does nothing.
    /// </summary>
    public void DestroyTheEnd()
    {
        if (mNameLab != null)
        { Destroy(mNameLab); mNameLab = null; }
    }

    /// <summary>
    /// The first call builds a material from shader with the texture as its main texture. Later
    /// calls only swap mainTexture on the widget and log any exception.
    /// </summary>
    public void SetTexture(Texture texture)
    {
        // Unity's overloaded equality makes this true once the component is destroyed, so a late
        // texture call returns without touching it.
        if (this == null) { return; }

        if (mNpcMap == null)
        {
            mNpcMap = GetComponent<UITexture>();
            mNpcMap.pivot = UIWidget.Pivot.TopLeft;
        }
        if (mNpcMap.material == null)
        {
            Material tempM = new Material(shader);
            tempM.mainTexture = texture;
            mNpcMap.material = tempM;
        }
        else
        {
            try
            {
                mNpcMap.mainTexture = texture;
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
            }
        }
    }

    #region 更新小地图上的myplayer位置点
    //更新地图上的myplayer位置点
    public void UpdataPlayerPoint()
    {
        // playerTrans exists only after LoadMiniMap has run for the player's current map. Dividing
        // the pixel position by the map's pixel size (48 by 32 per cell) gives the fraction used
        // inside ItemPanel.
        if (playerTrans != null)
        {
            Vector2 pointV = new Vector2(0, 0);
            pointV.x = DisplayMap.mTarget.mPixelPositionX / (DisplayMap.mLogicWidth * 48);
            pointV.y = DisplayMap.mTarget.mPixelPositionY / (DisplayMap.mLogicHeight * 32);
            playerTrans.transform.localPosition = new Vector3(pointV.x, -pointV.y, -5);
        }
    }
    #endregion

    #region 世界或当前小地图
    /// <summary>
    /// State 0 shows a mini map and state 1 the world map. Any other value only cancels loading. An
    /// empty mapfile_name keeps the previous mMapFileName.
    /// </summary>
    public void ShowMap(int state, string mapfile_name = "")
    {
        string mapFileName;
        AssetInfo asset = null;

        // Cancels a pending .vdm read and drops the old block data first, so a tap during loading
        // can't test walkability against the previous map.
        StopCoroutine("GetVDMData");
        mVDM = null;
        mVDMPath = string.Empty;

        switch (state)
        {
            case 0://小地图
                if (!string.IsNullOrEmpty(mapfile_name))
                    mMapFileName = mapfile_name;
                // The collider takes taps only on the mini map; the world map disables it.
                mXunluBoxCol.enabled = true;
                Texture mapT = Global.TextAssetToTexture("mm/" + mMapFileName);
                LoadMiniMap(mapT);

                //根据地图名称读取data数据
                mVDMPath = Global.ASSERT_PATH + "map/" + mMapFileName + ".vdm";
                StartCoroutine("GetVDMData");
                break;
            case 1://世界地图
                mXunluBoxCol.enabled = false;
                mapT = Global.TextAssetToTexture("mm/world");
                LoadWorldMap(mapT);
                break;
        }
    }

    /// <summary>
    /// Applies the mini map texture, fits it, aligns the marker panels with it and adds the
    /// markers. A load that is not a Texture does nothing.
    /// </summary>
    private void LoadMiniMap(Object prefab, object param = null)
    {
        InitParams(); // 可能在注册之后，start调用之前

        Texture tex = prefab as Texture;
        if (tex != null)
        {
            mIsFirstLoad = false;
            //当Texture不存在材质分配材质给他
            SetTexture(tex);
            int xWidth = mNpcMap.material.mainTexture.width;
            int yHeight = mNpcMap.material.mainTexture.height;
            // Fits the texture into a 782 by 533 box and keeps its aspect ratio. For a 1024x512
            // texture, sX is 0.7637 and sY is 1.041, so width becomes 782, height becomes
            // (int)(512*0.7637) = 391, and the map moves down 71 units to sit centred vertically.
            float sX = 782f / xWidth;
            float sY = 533f / yHeight;
            float my = 0;
            if (sX < sY)
            {
                my = (533f - yHeight * sX) / 2f;
                MyTransform.localPosition = new Vector3(0, -my, 0f);
                MyTransform.localScale = Vector3.one;
                mNpcMap.width = 782;
                mNpcMap.height = (int)(yHeight * sX);
            }
            else
            {
                my = (782f - xWidth * sY) / 2;
                MyTransform.localPosition = new Vector3(my, 0f, 0f);
                MyTransform.localScale = Vector3.one;
                mNpcMap.width = (int)(xWidth * sY);
                mNpcMap.height = 533;
            }

            // The collider covers the fitted map. Its centre is offset half the size right and
            // down because the pivot is top-left.
            mXunluBoxCol.size = new Vector3(mNpcMap.width, mNpcMap.height, -1);
            mXunluBoxCol.center = new Vector3(mNpcMap.width / 2,-mNpcMap.height / 2,0);

            ItemMyTransform = MyTransform.parent.FindChild("ItemPanel");
            ItemMyTransform.parent = MyTransform.parent;
            // Both panels share the map's origin and are scaled to its pixel size, so a child at
            // local (0.5, -0.5) sits at the map's centre.
            ItemMyTransform.localPosition = LineTransform.localPosition = MyTransform.localPosition;
            ItemMyTransform.localScale = LineTransform.localScale = new Vector3(mNpcMap.width, mNpcMap.height, 1);

            // Player, NPC and connection markers appear only when this panel shows the map the
            // player is on, because they come from the live client map data.
            if (Global.mInterClient.mMap.mMapFile == mMapFileName)
            {
                //当前地图的小地图自动定位到玩家位置
                playerTrans = Instantiate(mPlayerPoint) as GameObject;
                playerTrans.transform.parent = ItemMyTransform;
                Vector2 pointV = new Vector2(0, 0);
                pointV.x = DisplayMap.mTarget.mPixelPositionX / (DisplayMap.mLogicWidth * 48);
                pointV.y = DisplayMap.mTarget.mPixelPositionY / (DisplayMap.mLogicHeight * 32);
                playerTrans.transform.localPosition = new Vector3(pointV.x, -pointV.y, -5);
                // Same marker scale as the NPC, connection and boss points, so all icons share one
                // size.
                playerTrans.transform.localScale = new Vector3(PointScale / xWidth / 16, PointScale / yHeight / 16, 1);

                //==========显示NPC点=======
                lock (Global.mInterClient.mMap.mMiniNpc)
                {
                    // Each NPC gets a point and a green name label placed slightly above it. The
                    // label's scale of 1 over the texture size offsets ItemPanel's scale.
                    foreach (InterMapMiniNpc mm in Global.mInterClient.mMap.mMiniNpc)
                    {
                        Vector2 pointleod = new Vector2(0, 0);
                        pointleod.x = mm.mX * 48 / (DisplayMap.mLogicWidth * 48);
                        pointleod.y = mm.mY * 32 / (DisplayMap.mLogicHeight * 32);
                        GameObject pointT = Instantiate(mNpcPoint) as GameObject;
                        pointT.transform.parent = ItemMyTransform;
                        pointT.transform.localPosition = new Vector3(pointleod.x, -pointleod.y, -1);
                        pointT.transform.localScale = new Vector3(PointScale / xWidth / 16, PointScale / yHeight / 16, 1);
                        //图标控制
                        GameObject mNpcLab = Instantiate(mNameLabel) as GameObject;
                        UILabel npcLab = mNpcLab.GetComponent<UILabel>();
                        mNpcLab.transform.parent = ItemMyTransform;
                        mNpcLab.transform.localPosition = new Vector3(pointleod.x, -pointleod.y + 0.03836317f, -5);
                        npcLab.transform.localScale = new Vector3(1f / xWidth, 1f / yHeight, 1);
                        npcLab.text = mm.mNpcName;
                        npcLab.color = UnityEngine.Color.green;
                    }
                }

                //==========显示转换点=========
                lock (Global.mInterClient.mMap.mConn)
                {
                    // Connection points use their source cell and are labelled in white with the
                    // destination map's name.
                    foreach (InterMapConn connPos in Global.mInterClient.mMap.mConn)
                    {
                        Vector2 pointleod = new Vector2(0, 0);
                        pointleod.x = connPos.mFromX * 48 / (DisplayMap.mLogicWidth * 48);
                        pointleod.y = connPos.mFromY * 32 / (DisplayMap.mLogicHeight * 32);
                        GameObject pointT = Instantiate(mMapConnPoint) as GameObject;
                        pointT.transform.parent = ItemMyTransform;
                        pointT.transform.localPosition = new Vector3(pointleod.x, -pointleod.y, -1);
                        pointT.transform.localScale = new Vector3(PointScale / xWidth / 16, PointScale / yHeight / 16, 1);
                        //图标控制
                        GameObject mNpcLab = Instantiate(mNameLabel) as GameObject;
                        UILabel npcLab = mNpcLab.GetComponent<UILabel>();
                        mNpcLab.transform.parent = ItemMyTransform;
                        mNpcLab.transform.localPosition = new Vector3(pointleod.x, -pointleod.y + 0.03836317f, -5);
                        mNpcLab.transform.localScale = new Vector3(1f / xWidth, 1f / yHeight, 1);
                        npcLab.text = connPos.mDesMapName;
                        npcLab.color = UnityEngine.Color.white;
                    }
                }

            }

            //==========显示Boss=========
            for (int i = 0; i < NpcMap.mBossParam.Count; i++)
            {
                // A boss is added only when its map_id matches the current map and this panel
                // shows that map. The name is wrapped in the entry's colour code using UILabel's
                // [colour]...[-] markup.
                if (Global.mInterClient.mMap.mMap_ID == NpcMap.mBossParam[i].map_id && Global.mInterClient.mMap.mMapFile == mMapFileName)
                {
                    Vector2 pointleod = new Vector2(0, 0);
                    pointleod.x = NpcMap.mBossParam[i].pos_x * 48 / (DisplayMap.mLogicWidth * 48);
                    pointleod.y = NpcMap.mBossParam[i].pos_y * 32 / (DisplayMap.mLogicHeight * 32);
                    GameObject pointT = Instantiate(mBossPoint) as GameObject;
                    pointT.transform.parent = ItemMyTransform;
                    pointT.transform.localPosition = new Vector3(pointleod.x, -pointleod.y, -1);
                    pointT.transform.localScale = new Vector3(PointScale / xWidth / 16, PointScale / yHeight / 16, 1);
                    //图标控制
                    GameObject mNpcLab = Instantiate(mNameLabel) as GameObject;
                    UILabel npcLab = mNpcLab.GetComponent<UILabel>();
                    mNpcLab.transform.parent = ItemMyTransform;
                    mNpcLab.transform.localPosition = new Vector3(pointleod.x, -pointleod.y + 0.03836317f, -5);
                    mNpcLab.transform.localScale = new Vector3(1f / xWidth, 1f / yHeight, 1);
                    npcLab.text = "[" + NpcMap.mBossParam[i].name_color + "]" + NpcMap.mBossParam[i].boss_name + "[-]";
                    npcLab.color = UnityEngine.Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Uses the same aspect fit as LoadMiniMap but into a 1040 by 533 box, and adds no markers and
    /// no panel alignment.
    /// </summary>
    private void LoadWorldMap(Object prefab, object param = null)
    {
        InitParams(); // 可能在注册之后，start调用之前

        Texture tex = prefab as Texture;
        mIsFirstLoad = false;
        //当Texture不存在材质分配材质给他
        SetTexture(tex);
        int xWidth = mNpcMap.material.mainTexture.width;
        int yHeight = mNpcMap.material.mainTexture.height;
        float sX = 1040f / xWidth;
        float sY = 533f / yHeight;
        float my = 0;
        if (sX < sY)
        {
            my = (533f - yHeight * sX) / 2f;
            MyTransform.localPosition = new Vector3(0, -my, 0f);
            MyTransform.localScale = Vector3.one;
            mNpcMap.width = 1040;
            mNpcMap.height = (int)(yHeight * sX);
        }
        else
        {
            my = (1040f - xWidth * sY) / 2;
            MyTransform.localPosition = new Vector3(my, 0f, 0f);
            MyTransform.localScale = Vector3.one;
            mNpcMap.width = (int)(xWidth * sY);
            mNpcMap.height = 533;
        }
    }
    #endregion

    #region 点击npc列表条目显示对应的寻路点
    //点击npc列表上的条目，显示对应寻路点
    public void ClickNPCItem(string npc_name, Vector2 npcpoint_v2)
    {
        // Finds the ItemPanel label whose text equals npc_name; only the first match is used.
        // npcpoint_v2 supplies only the coordinates shown in the text.
        foreach (Transform t in ItemMyTransform)
        {
            UILabel label = t.GetComponent<UILabel>();
            if (label != null)
                if (label.text == npc_name)
                {
                    Vector3 pos = label.transform.position;
                    // Old route data and dots are dropped here. ShowLine rebuilds them from the
                    // target's path 0.2 seconds later.
                    DisplayMap.mNpcMapLinePosList.Clear();

                    foreach (Transform line in LineTransform)
                    { Destroy(line.gameObject); }

                    if (mEndPoint == null)
                    {
                        mEndPoint = Instantiate(mPlayerPoint) as GameObject;
                        mEndPoint.name = "endPoint";
                        mEndPoint.transform.parent = MyTransform.parent;
                        mEndPoint.transform.localScale = new Vector3(1, 1, 1);
                    }
                    else
                    {
                        mEndPoint.SetActive(true);
                    }
                    // Takes the label's world position, then moves 20 units down and to depth -4
                    // in the parent's local space.
                    mEndPoint.transform.position = pos;
                    mEndPoint.transform.localPosition = new Vector3(mEndPoint.transform.localPosition.x, mEndPoint.transform.localPosition.y - 20, -4);
                    // Saved so that Start can restore the marker in the next panel instance.
                    DisplayMap.mNpcEndPoint = mEndPoint.transform.localPosition;
                    mPosShow.transform.localPosition = new Vector3(mEndPoint.transform.localPosition.x, mEndPoint.transform.localPosition.y + 30, mPosShow.transform.localPosition.z);
                    string posShowStr = "(" + (int)npcpoint_v2.x + ", " + (int)npcpoint_v2.y + ")";
                    mPosShow.text = posShowStr;
                    DisplayMap.mNpcPosShowText = posShowStr; 

                    Invoke("ShowLine", 0.2f);
                    break;
                }
        }
    }

    //点击npc显示的小地图
    public void ClickNpcMap()
    {
        // Converts the first touch into grid coordinates on the shown map, rejects blocked cells,
        // then starts cross-map pathfinding to that cell. With no touch it returns at once.
        Vector2 vn = new Vector2(0f, 0f);
        if (Input.touchCount <= 0) { return; }
        vn.x = Input.GetTouch(0).position.x;
        vn.y = Input.GetTouch(0).position.y;
        Vector3 cc = UICamera.mainCamera.ScreenToWorldPoint(vn);

        // Moving the helper to the world point lets Unity express the tap in the panel's local
        // space.
        mGetClickLocPos.position = cc;

        float sX, sY, locXTemp, locYTemp;
        Vector2 loc = new Vector2(0f, 0f);
        sX = mNpcMap.width;
        sY = mNpcMap.height;

        // Gets the offset from the map's top-left corner with y flipped so it grows downward, then
        // divides by the widget size. A tap 391 right and 195.5 down on a 782 by 391 map gives
        // (0.5, 0.5).
        locXTemp = mGetClickLocPos.localPosition.x - MyTransform.localPosition.x;
        locYTemp = -(mGetClickLocPos.localPosition.y - MyTransform.localPosition.y);

        locXTemp = locXTemp / sX;
        locYTemp = locYTemp / sY;

        int minLogicX = 0;
        int minLogicY = 0;
        if (mMapFileName == Global.mInterClient.mMap.mMapFile)
        {
            // On the current map the fraction is scaled by DisplayMap's grid size. With a 200 by
            // 150 grid, the tap above becomes (100, 75). Any nonzero block value rejects the tap.
            loc = new Vector2(locXTemp * DisplayMap.mLogicWidth, locYTemp * DisplayMap.mLogicHeight);
            DisplayMap.mLastFindMap = Global.mInterClient.mMap.mMap_ID;
            int blockLog = DisplayMap.GetBlockLogic((int)loc.x, (int)loc.y);
            if (blockLog != 0)
            {
                Global.Alert("此区域无法移动");
                return;
            }
        }
        else
        {
            // Another map is accepted only when it is listed here. Each case sets the map id
            // passed to the pathfinder, which for some entries differs from the file name, and the
            // grid size used for scaling. An unlisted map returns with no action.
            switch (mMapFileName)
            {
                case "bianjingxd":
                    DisplayMap.mLastFindMap = "bianjingxd";
                    minLogicX = 42;
                    minLogicY = 64;
                    break;
                case "bqwc":
                    DisplayMap.mLastFindMap = "bqwc";
                    minLogicX = 106;
                    minLogicY = 160;
                    break;
                case "bsmz3":
                    DisplayMap.mLastFindMap = "dyry";
                    minLogicX = 42;
                    minLogicY = 64;
                    break;
                case "digong1":
                    DisplayMap.mLastFindMap = "digong1";
                    minLogicX = 85;
                    minLogicY = 128;
                    break;
                case "dongxue1":
                    DisplayMap.mLastFindMap = "dongxue1";
                    minLogicX = 85;
                    minLogicY = 128;
                    break;
                case "kdyc":
                    DisplayMap.mLastFindMap = "kdyc";
                    minLogicX = 85;
                    minLogicY = 128;
                    break;
                case "sc":
                    DisplayMap.mLastFindMap = "sc";
                    minLogicX = 85;
                    minLogicY = 128;
                    break;
                case "swsm":
                    DisplayMap.mLastFindMap = "swsm";
                    minLogicX = 53;
                    minLogicY = 64;
                    break;
                case "tc":
                    DisplayMap.mLastFindMap = "tc";
                    minLogicX = 85;
                    minLogicY = 128;
                    break;
                case "wgd1c":
                    DisplayMap.mLastFindMap = "wgd1c";
                    minLogicX = 85;
                    minLogicY = 128;
                    break;
                case "xhc":
                    DisplayMap.mLastFindMap = "xhc0";
                    minLogicX = 42;
                    minLogicY = 64;
                    break;
                case "zd1c":
                    DisplayMap.mLastFindMap = "zd1c";
                    minLogicX = 85;
                    minLogicY = 128;
                    break;
                case "zmsmyc":
                    DisplayMap.mLastFindMap = "zmsmyc";
                    minLogicX = 85;
                    minLogicY = 128;
                    break;
                default:
                    return;
            }
            // The (0.5, 0.5) tap on bqwc gives (53, 80).
            loc = new Vector2(locXTemp * minLogicX, locYTemp * minLogicY);

            // mVDM is filled by GetVDMData. Until that coroutine finishes, every tap on another
            // map is rejected.
            if (mVDM == null || !PointCanGo((int)loc.x, (int)loc.y))
            {
                Global.Alert("此区域无法移动");
                return;
            }
        }

        // Cancels auto fight and any collecting in progress before the move starts.
        DisplayMap.mAutoFightState = 0;
        DisplayMap.mStartAutoFight = false;
        if (DisplayMap.mIsCollecting)
        {
            DisplayMap.mIsCollecting = false;
            DisplayMap.mPlantLoading.StopLoading();
        }

        DisplayMap.mNpcMapLinePosList.Clear();
        foreach (Transform t in LineTransform)
        { Destroy(t.gameObject); }

        if (mEndPoint == null)
        {
            mEndPoint = Instantiate(mPlayerPoint) as GameObject;
            mEndPoint.name = "endPoint";
            mEndPoint.transform.parent = MyTransform.parent;
            mEndPoint.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            mEndPoint.SetActive(true);
        }
        // Clears the saved target id and name, so the last search holds only the map and cell.
        DisplayMap.mLastFindTargetID = 0;
        DisplayMap.mLastFindTargetName = string.Empty;
        DisplayMap.mLastFindMapX = (int)loc.x;
        DisplayMap.mLastFindMapY = (int)loc.y;

        // A block value above 100 always triggers the nearby-point search. A lower nonzero value
        // triggers it only when the target's mWalkThrow is false.
        if (DisplayMap.GetBlockLogic((int)loc.x, (int)loc.y) > 100
            || (DisplayMap.GetBlockLogic((int)loc.x, (int)loc.y) > 0 && !DisplayMap.mTarget.mWalkThrow))
        {
            loc = DisplayMap.AutoCrossFindPoint((int)loc.x, (int)loc.y);
        }

        DisplayMap.mTarget.StopMove();
        DisplayMap.mIsDoTask = false;
        DisplayMap.mIsDoingTask = false;
        DisplayMap.mIsCrossAuto = false;
        DisplayMap.mAutoFightState = 0;
        
        _xmlDataParse.mFlyButtonState = 1;
        DisplayMap.CrossAutoFindRoad(DisplayMap.mLastFindMap, (int)loc.x, (int)loc.y, string.Empty, 0, false);
        // The end marker uses the tap's panel position, not the adjusted grid point.
        Vector3 endTemp = new Vector3(mGetClickLocPos.localPosition.x, mGetClickLocPos.localPosition.y, -2);
        mEndPoint.transform.localPosition = endTemp;
        DisplayMap.mNpcEndPoint = endTemp;
        // The coordinate text and the route line are shown only for the current map, because the
        // line is drawn from the target's own A* path.
        if (mMapFileName == Global.mInterClient.mMap.mMapFile)
        {
            mPosShow.transform.localPosition = new Vector3(mGetClickLocPos.localPosition.x, mGetClickLocPos.localPosition.y + 30, mPosShow.transform.localPosition.z);

            string posShowStr = "(" + (int)loc.x + ", " + (int)loc.y + ")";
            mPosShow.text = posShowStr;
            DisplayMap.mNpcPosShowText = posShowStr; 

            Invoke("ShowLine", 0.2f);
        }
    }
    #endregion

    #region 线条
    /// <summary>
    /// When the target's mState is nonzero but its A* path is still empty, this retries every 0.2
    /// seconds until the path appears. It then saves every third node from index 3 on to
    /// mNpcMapLinePosList and draws it as a small dot; a 10-node path gives dots for nodes 3, 6 and
    /// 9.
    /// </summary>
    private void ShowLine()
    {
        if (DisplayMap.mTarget.mState != 0 && DisplayMap.mTarget.mAStarArray.Count == 0) 
        {
            Invoke("ShowLine", 0.2f);
            return; 
        }

        if (DisplayMap.mTarget != null)
        if(DisplayMap.mTarget.mAStarArray != null)
        for (int i = 3; i < DisplayMap.mTarget.mAStarArray.Count; i += 3)
        {
            if (i <= DisplayMap.mTarget.mAStarArray.Count - 1)
            {
                DisplayMap.mNpcMapLinePosList.Add(new Vector2(DisplayMap.mTarget.mAStarArray[i].x, DisplayMap.mTarget.mAStarArray[i].y));
                Vector2 pointV = new Vector2(0, 0);
                pointV.x = (DisplayMap.mTarget.mAStarArray[i].x * 48) / (DisplayMap.mLogicWidth * 48);
                pointV.y = (DisplayMap.mTarget.mAStarArray[i].y * 32) / (DisplayMap.mLogicHeight * 32);
                GameObject ptT = Instantiate(mPlayerPoint) as GameObject;
                ptT.transform.parent = LineTransform;
                ptT.transform.localPosition = new Vector3(pointV.x, -pointV.y, -2);
                ptT.transform.localScale = new Vector3(0.00055946293f, 0.0008208255f, 1);
            }
        }
    }
    #endregion

    #region 读取data
    
    /// <summary>
    /// Built by ShowMap from the map file name.
    /// </summary>
    string mVDMPath = string.Empty;
    /// <summary>
    /// File name of the map this panel shows. It is compared throughout with the player's current
    /// map file.
    /// </summary>
    string mMapFileName = string.Empty;
    /// <summary>
    /// 读取vdm
    /// </summary>
    /// <returns></returns>
    IEnumerator GetVDMData()
    {
        // Reads the file at mVDMPath. On error it only logs, and mVDM stays null.
        WWW getData = new WWW(mVDMPath);
        yield return getData;
        if (getData.error != null)
        {
            Debug.Log("GetLocalVDMError" + getData.error);
        }
        else
        {
            mVDM = new DisplayMapData();
            ByteArray buff = (ByteArray)getData.bytes;
            buff.endian = Endian.BIG_ENDIAN;
            // The header is read in this order: logic width and height as big-endian unsigned
            // shorts from offset 20, an 8-byte skip, the compressed length, the real width and
            // height, a 12-byte skip, and then the compressed cell data.
            buff.position = 20;
            mVDM.mLogicWidth = (int)buff.readUnsignedShort();
            mVDM.mLogicHeight = (int)buff.readUnsignedShort();
            buff.position += 8;
            int len = buff.readInt();
            ByteArray buf = new ByteArray();
            mVDM.mRealWidth = buff.readInt();
            mVDM.mRealHeight = buff.readInt();
            buff.position += 12;
            buff.readBytes(out buf, len);

            // After decompression each cell takes 16 bytes, five shorts and then six bytes. Cells
            // are stored column by column, with x in the outer loop.
            buf.uncompress();
            buf.endian = Endian.BIG_ENDIAN;
            mVDM.mBkAreaData = new int[mVDM.mLogicWidth, mVDM.mLogicHeight];
            mVDM.mBkImgData = new int[mVDM.mLogicWidth, mVDM.mLogicHeight];
            mVDM.mFrAreaData = new int[mVDM.mLogicWidth, mVDM.mLogicHeight];
            mVDM.mFrImgData = new int[mVDM.mLogicWidth, mVDM.mLogicHeight];
            mVDM.mDefaultBlock = 0;
            mVDM.mBlockData = new bool[mVDM.mLogicWidth, mVDM.mLogicHeight];
            mVDM.mCoverData = new int[mVDM.mLogicWidth, mVDM.mLogicHeight];

            int x = 0;
            int y = 0;
            bool bkBlock = false;
            bool frBlock = false;
            int cover = 0;

            for (x = 0; x < mVDM.mLogicWidth; x++)
            {
                for (y = 0; y < mVDM.mLogicHeight; y++)
                {
                    int bkArea = buf.readShort(); //背景遮罩
                    int bkImg = buf.readShort(); //背景图案
                    buf.readShort(); //背景地表
                    int frArea = buf.readShort(); //前景遮罩
                    int frImg = buf.readShort(); //前景图案
                    // The top bit of an image short is its block flag, and the other 15 bits minus
                    // 1 give the image index. A stored 0x8001 becomes blocked with index 0.
                    bkBlock = System.Convert.ToBoolean(bkImg & 0x8000);
                    bkImg = (bkImg & 0x7fff) - 1;
                    frBlock = System.Convert.ToBoolean(frImg & 0x8000);
                    frImg = (frImg & 0x7fff) - 1;
                    buf.readByte(); //U标志
                    buf.readByte(); //V标志
                    buf.readByte(); //生物层1
                    buf.readByte(); //生物层2
                    buf.readByte(); //信息层1
                    cover = buf.readByte(); //信息层2
                    mVDM.mBkAreaData[x, y] = bkArea;
                    mVDM.mBkImgData[x, y] = bkImg;
                    mVDM.mFrAreaData[x, y] = frArea;
                    mVDM.mFrImgData[x, y] = frImg;
                    // The background block flag alone decides walkability in mBlockData.
                    mVDM.mBlockData[x, y] = bkBlock;
                    // The cover value is 1 only when the last byte equals 0x40 exactly, and 0
                    // otherwise.
                    mVDM.mCoverData[x, y] = (cover == 0x40) ? 1 : 0;
                }
            }
            buf = null;
            buff = null;

        }
    }
    #region NPC小地图寻路
    /// <summary>
    /// A cell is walkable only when mVDM is loaded, the cell is inside its grid, block data exists
    /// and the cell's block flag is false.
    /// </summary>
    bool PointCanGo(int x, int y)
    {
        if (mVDM == null)
        { return false; }
        if (!IsInMap(mVDM, x, y))
        {
            return false;
        }
        if (mVDM.mBlockData == null)
        {
            return false;
        }
        if (mVDM.mBlockData[x, y] == true)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// The cell must satisfy 0 &lt;= x &lt; mLogicWidth and 0 &lt;= y &lt; mLogicHeight of the
    /// given map data.
    /// </summary>
    private bool IsInMap(DisplayMapData map, int x, int y)
    {
        if (x < 0 || x >= map.mLogicWidth)
        {
            return false;
        }
        if (y < 0 || y >= map.mLogicHeight)
        {
            return false;
        }
        return true;
    }
    #endregion
    /// <summary>
    /// Block data for a shown map other than the player's. ShowMap resets it, and GetVDMData fills
    /// it.
    /// </summary>
    DisplayMapData mVDM;
    #endregion

}
