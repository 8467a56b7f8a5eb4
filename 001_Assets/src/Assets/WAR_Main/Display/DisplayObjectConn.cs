/*
 * Places a map-connection marker and cycles its sprite through four frames. SetMapConnData sets
 * the label text and tile coordinates. FixedUpdate does nothing until that x coordinate is
 * positive. After that, every 120 ms it advances a frame index 0–3 and shows frames from the
 * collection on DisplayMap.mMapconnVDD's getAF object. Start must run first to cache the sprite
 * and transform.
 */
using UnityEngine;

public class DisplayObjectConn : DisplayPixesObject
{
    public int mCurID;
    public int mMapconnX;
    public int mMapconnY;
    private int mUpdateTime;
    private tk2dSprite mMapConn;
    public UILabel mMapconnName;
    public Vector2 pt = new Vector2(0f, 0f);
    public string mDesName = string.Empty;

    private tk2dSpriteCollectionData atlasData;

    private Transform mMyTransform;

    void Start()
    {
        mMapConn = GetComponent<tk2dSprite>();
        mMyTransform = transform;
    }

    public void SetMapConnData(string name, int x, int y)
    {
        // The suffix is added before ScMapCon reads the label text back, so the special-case check
        // sees the suffixed name.
        mMapconnName.text = name + "入口";
        mMapconnX = x;
        mMapconnY = y;
        ScMapCon(mMapconnName.text, x, mMapconnName);
    }

    public static void ScMapCon(string name, int x, UILabel label)
    {
        label.text = GetMapconnSpecial(name, x);
    }

    public static string GetMapconnSpecial(string name, int x)
    {
        // Names are rewritten only when DisplayMap.mMapName is "sc"; otherwise they pass through
        // unchanged.
        if (DisplayMap.mMapName != "sc")
        {
            return name;
        }
        if (name.Contains("皇城宫殿"))
        {
            // For example, x = 8 gives the first fixed label and x = 7 the second.
            if (x > 7)
                return "皇城宫殿正门";
            else
                return "皇城宫殿侧门";
        }
        if (name.Contains("皇城入口"))
            return "直达守护神兽";
        return name;
    }

    void FixedUpdate()
    {
        if (mMapconnX <= 0)
            return;
        mUpdateTime += (int)((Time.deltaTime * 1000));
        if (mUpdateTime < 120)
            return;
        // Subtracting keeps the remainder, so 130 ms accumulated leaves 10 ms toward the next
        // step.
        mUpdateTime -= 120;
        if (DisplayMap.mMapconnVDD != null && DisplayMap.mMapconnVDD.getAF()!=null)
        {
            GarteRel.VDD vdd = DisplayMap.mMapconnVDD;
            ++mCurID;
            if (mCurID >= 4)
                mCurID = 0;
            if (mMapConn != null)
            {
                bool assigned = false;
                // The collection is looked up only once, so scale and position are set at most
                // once.
                if (atlasData == null)
                {
                    atlasData = vdd.getAF().GetComponent<tk2dSpriteCollectionData>();
                    if (mMapConn.Collection != atlasData)
                    {
                        assigned = true;
                        mMapConn.SetSprite(atlasData, mCurID.ToString());
                        mMapConn.transform.localScale = new Vector3(100f, 100f, 1f);
                        // Tile to pixel: x = 3, y = 2 gives (144, -64), with y negated.
                        pt.x = mMapconnX * 48;
                        pt.y = mMapconnY * 32;
                        mMyTransform.localPosition = new Vector3(pt.x, -pt.y, -0.5f);
                    }
                }
                if (!assigned)
                {
                    // Later steps switch frames within the sprite's current collection.
                    mMapConn.SetSprite(mCurID.ToString());
                }
            }
        }
    }
}
