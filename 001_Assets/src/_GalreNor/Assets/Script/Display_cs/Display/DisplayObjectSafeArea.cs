/*
 * Draws a diamond-shaped ring of tiles around a map cell, cloned from the mUni2dMap template and
 * parented to this object. SetSafeareaData stores the ring size and centre and redraws at once
 * through Init. Sprites and per-frame pixel offsets come from the shared DisplayMap.mSafeareaVDD
 * atlas, and each redraw steps to the next frame. This class only ever adds tiles to mSafeareaMap,
 * reusing the cached tile of a cell on later redraws.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisplayObjectSafeArea : MonoBehaviour {
    public int mCurID = 0;
    public int key;
    public int mUpdateTime;
    public int mSafeareaSize;
    public int mSafeareaX;
    public int mSafeareaY;
    
    
    public MapUni2D mUni2dMap;
    public Vector2 pt = new Vector2(0, 0);
    public Dictionary<int, MapUni2D> mSafeareaMap = new Dictionary<int, MapUni2D>();

    void Start () {
	
	}
	
    public void SetSafeareaData(int size, int x, int y)
    {
        mSafeareaSize = size;
        mSafeareaX = x;
        mSafeareaY = y;

        Init();
    }

    private void Init()
    {
        // A size of 0 or less draws nothing; size 1 gives update 0 and a single tile on the centre
        // cell.
        if (mSafeareaSize <= 0)
            return;
      
        if (DisplayMap.mSafeareaVDD != null && DisplayMap.mSafeareaVDD.getAF() != null)
        {
            GarteRel.VDD vdd = DisplayMap.mSafeareaVDD;
            mUpdateTime = 0;

            // mCurID is advanced before use and wraps after 9, so starting from 0 the calls use
            // frames 1, 2, …, 9, 0, 1 in turn.
            mCurID++;
            if (mCurID >= 10)
                mCurID = 0;
            
            int update = mSafeareaSize - 1;
            MapUni2D mapMiniMap = null;
            // Walks the cells at Manhattan distance update from the centre: j = update - |i| gives
            // the +j cell and, when j is non-zero, the mirrored -j cell. For size 3, update is 2
            // and the ring is (x±2,y), (x±1,y±1), (x,y±2): 8 tiles, or 4×update in general.
            for (int i = -update; i <= update; ++i)
            {
                int j = update - System.Math.Abs(i);
                pt.x = (mSafeareaX + i) * 48 + 24 - 35 + vdd.getPX(mCurID);
                pt.y = (mSafeareaY + j) * 32 + 64 - 140 + vdd.getPy(mCurID);
                // Packs x into the high 16 bits and adds y, so each cell keeps one cached tile;
                // keys stay distinct while y is within 0..65535.
                key = ((mSafeareaX + i) << 16) + (mSafeareaY + j);
                if (!mSafeareaMap.ContainsKey(key))
                {
                    mapMiniMap = GameObject.Instantiate(mUni2dMap) as MapUni2D;
                    mapMiniMap.transform.parent = transform;
                    mSafeareaMap.Add(key, mapMiniMap);
                }
                else
                {
                    mapMiniMap = mSafeareaMap[key];
                } 
                if (mCurID >= 0)
                {
                    mapMiniMap.SetTexture(vdd.getAF(), mCurID);
                    // z is pixel y divided by 100, so tiles lower on screen get a more negative z.
                    mapMiniMap.transform.localPosition = new Vector3(pt.x, -pt.y, -pt.y / 100f);
                    mapMiniMap.transform.localScale = new Vector3(100f, 100f, 1);

                    if (j != 0)
                    {
                        pt.x = (mSafeareaX + i) * 48 + 24 - 35 + vdd.getPX(mCurID);
                        pt.y = (mSafeareaY - j) * 32 + 64 - 140 + vdd.getPy(mCurID);
                        key = ((mSafeareaX + i) << 16) + (mSafeareaY - j);
                        if (!mSafeareaMap.ContainsKey(key))
                        {
                            mapMiniMap = GameObject.Instantiate(mUni2dMap) as MapUni2D;
                            mapMiniMap.transform.parent = transform;
                            mSafeareaMap.Add(key, mapMiniMap);
                        }
                        else
                        {
                            mapMiniMap = mSafeareaMap[key];
                        }

                        mapMiniMap.SetTexture(vdd.getAF(), mCurID);
                        mapMiniMap.transform.localPosition = new Vector3(pt.x, -pt.y, -pt.y / 100f);
                        mapMiniMap.transform.localScale = new Vector3(100f, 100f, 1);
                    }
                }
            }
        }
    }
}
