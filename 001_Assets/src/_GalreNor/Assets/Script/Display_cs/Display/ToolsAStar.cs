/*
 * Grid path finder on a boolean table where true marks a blocked cell. TheInit stores the table,
 * its size and the start and end cells, and SetupMapNpcLocations fills a static list of NPC cells
 * that searches also treat as blocked. findPath runs an A* search (search2) over an open list and
 * a dictionary of discovered cells, returning the cells from start to end or null. When the end
 * holds an NPC or no route is found, findPath retries with each free, NPC-free neighbour of the
 * end as the goal. DestroyTheEnd clears the search state.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

/// <summary>
/// Search node: G is the cost from the start, H the estimate to the end, F their sum, Father the
/// previous node, and id the cell key from makeID.
/// </summary>
public class Check
{
    public int G;
    public int H;
    public int F;
    public Check Father;
    public int x;
    public int y;
    public int id;
}

public class ToolsAStar
{
    private bool[,] table;
    private List<Check> openList = new List<Check>();
    private List<Check> closeList = new List<Check>();
    private Vector2 startPos;
    private Vector2 endPos;
    private int mapX;
    private int mapY;
    /// <summary>
    /// Neighbour offsets: the four diagonals first, then the four straight moves.
    /// </summary>
    private int[,] dir = new int[,] {
	{1, 1},
	{-1, 1},
	{1, -1},
	{-1, -1},
	{1, 0},
	{0, 1},
	{-1, 0},
	{0, -1}
	};

    /// <summary>
    /// Cost added to G for every step in search2, whether diagonal or straight.
    /// </summary>
    private int rate = 8;
    private int rate2 = 10;
    /// <summary>
    /// Heuristic weights for a straight step and a diagonal step in search2.
    /// </summary>
    private int _straightCost = 10;
    private int _diagCost = 14;

    /// <summary>
    /// Cells discovered in the current search2 run, keyed by makeID; cleared at the start of each
    /// run.
    /// </summary>
    private Dictionary<int, Check> maps = new Dictionary<int, Check>();

    /// <summary>
    /// Static, so one NPC list is shared by all instances until SetupMapNpcLocations runs again.
    /// </summary>
    private static List<Vector2> currentMapNPCLocations = new List<Vector2>();

    public void TheInit(bool[,] t, int w, int h, Vector2 sp, Vector2 ep)
    {
        table = t;
        startPos = sp;
        endPos = ep;
        mapX = w;
        mapY = h;
    }

    public void DestroyTheEnd()
    {
        // Parent links are cut before the lists are cleared, so no node keeps its chain reachable
        // through Father.
        foreach (Check c in openList) c.Father = null;
        openList.Clear();
        if (closeList != null)
            foreach (Check c in closeList) c.Father = null;
        if (closeList != null)
            foreach (Check c in maps.Values) c.Father = null;
        closeList.Clear();
        table = null;
        startPos = new Vector2();
        endPos = new Vector2();
        maps.Clear();
    }

    private List<Vector2> getAllPath(Check node)
    {
        List<Vector2> rec = new List<Vector2>();

        // Follows Father links from the end node back to the start, so the list runs end-first and
        // includes both ends; findPath reverses it.
        Check iterator = node;
        rec.Add(new Vector2(iterator.x, iterator.y));
        while (iterator.Father != null)
        {
            rec.Add(new Vector2(iterator.Father.x, iterator.Father.y));
            iterator = iterator.Father;
        }

        return rec;
    }

    public static void SetupMapNpcLocations()
    {
        // Rebuilds the list from the map's mini NPC list under its lock; call it before findPath,
        // or old positions stay blocked.
        currentMapNPCLocations.Clear();
        lock (Global.mInterClient.mMap.mMiniNpc)
        {
            int numNpc = Global.mInterClient.mMap.mMiniNpc.Count;
            for (int i = 0; i < numNpc; i++)
            {
                InterMapMiniNpc npc = Global.mInterClient.mMap.mMiniNpc[i];
                currentMapNPCLocations.Add(new Vector2(npc.mX, npc.mY));
            }
            
        }
    }

    /// <summary>
    /// 寻找到目的地的路
    /// </summary>
    /// <returns></returns>
    public List<Vector2> findPath()
    {
        // Needs TheInit first; without a table there is nothing to search.
        if (table == null)
            return null;
        Check first = new Check();
        first.x = (int) startPos.x;
        first.y = (int) startPos.y;
        // search2 expects the open list to hold the start node, so it is seeded here with G 0 and
        // no parent.
        openList.Add(first);
        closeList.Clear();

        //目的地是否存在NPC并判断
        bool isHavaNpcAtDestination = false;
        // A destination on an NPC cell is never searched directly and goes straight to the
        // neighbour fallback.
        for (int i = 0; i < currentMapNPCLocations.Count; i++)
        {
            int tempNPCX = (int) currentMapNPCLocations[i].x;
            int tempNPCY = (int) currentMapNPCLocations[i].y;
            if ((int) endPos.x == tempNPCX && (int) endPos.y == tempNPCY)
            {
                isHavaNpcAtDestination = true;
                break;
            }
        }


        List<Vector2> fullRoute = null;
        //目的地是否存在NPC并判断
        if (!isHavaNpcAtDestination)
        {
			fullRoute = search2(startPos, endPos);
        }

        if (fullRoute != null)
        {
			fullRoute.Reverse();
        }
        else
        {
            //此部分处理该点是完全不能走，例如水里，在方寻路会卡死
            bool isSure = false;
            // Tries neighbours of the end in the order (-1,-1), (-1,0), (-1,1), (0,-1) … (1,1),
            // skipping the end itself and cells outside DisplayMap's logic size. The first
            // neighbour that yields a route wins.
            for (int i = -1; i <= 1; i++)
            {
                for (int j = -1; j <= 1; j++)
                {
                    if (!(i == 0 && j == 0) &&
                        !((int) endPos.x + i < 0 || (int) endPos.x + i >= DisplayMap.mLogicWidth ||
                          (int) endPos.y + j < 0 || (int) endPos.y + j >= DisplayMap.mLogicHeight))
                    {
                        //判断方寻则是否有NPC NPC
                        bool isHavaNpcAtTemp = false;
                        for (int k = 0; k < currentMapNPCLocations.Count; k++)
                        {
                            int tempNPCX = (int) currentMapNPCLocations[k].x;
                            int tempNPCY = (int) currentMapNPCLocations[k].y;
                            if ((int) endPos.x + i == tempNPCX && (int) endPos.y + j == tempNPCY)
                            {
                                isHavaNpcAtTemp = true;
                                break;
                            }
                        }

                        if ((int) endPos.x + i < table.GetLength(0) && (int) endPos.y + j < table.GetLength(1))
                        {
                            // A neighbour qualifies only if the table marks it free and no NPC
                            // stands on it.
                            if (table[(int)endPos.x + i, (int)endPos.y + j] == false && !isHavaNpcAtTemp)
                            {
                                Vector2 finalEndPos = new Vector2(endPos.x + i, endPos.y + j);
                                // The open list is reseeded with the start before each retry,
                                // since search2 needs a starting node.
                                first.x = (int) startPos.x;
                                first.y = (int) startPos.y;
                                openList.Add(first);
                                closeList.Clear();
                                fullRoute = search2(startPos, finalEndPos);
                                if (fullRoute != null)
                                {
                                    fullRoute.Reverse();
                                    isSure = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (isSure)
                    break;
            }
        }
        // null when neither the destination nor any neighbour could be reached.
        return fullRoute;
    }

    private List<Vector2> buildRec(int a)
    {
        List<Vector2> rec = new List<Vector2>();

        Check iterator = openList[a];
        rec.Add(new Vector2(iterator.x, iterator.y));
        while (iterator.Father != null)
        {
            rec.Add(new Vector2(iterator.Father.x, iterator.Father.y));
            iterator = iterator.Father;
        }

        return rec;
    }

    private int makeID(int x, int y, int limit)
    {
        // Cell key is x + y × limit, unique while 0 ≤ x < limit; with limit 4000, cell (3,2) gives
        // 8003.
        return x + y * limit;
    }

    private Check getMiniNode()
    {
        // Linear scan for the lowest F, keeping the earliest index on ties; it needs a non-empty
        // open list. The chosen node is removed by moving the last entry into its slot, so order
        // is not kept: F values [30,22,22,40] pick index 1 and leave [30,40,22].
        int i = 1;
        List<Check> temOL = openList;
        int len = temOL.Count;
        int index = i - 1;
        int f = temOL[0].F;
        Check node;

        for (i = 1; i < len; i++)
        {
            node = temOL[i];
            if (node.F < f)
            {
                f = node.F;
                index = i;
            }
        }

        node = temOL[(int)index];

        temOL[(int)index] = temOL[len - 1];
        temOL.RemoveAt(temOL.Count - 1);
        return node;
    }

    /// <summary>
	/// 寻找到目的地的路
	/// </summary>
	/// <returns></returns>
	private List<Vector2> search2(Vector2 startPos, Vector2 endPos){
		
		// A start or end outside the mapX × mapY grid gives null before any work is done.
		if (startPos.x < 0 || startPos.x >= mapX || startPos.y < 0 || startPos.y >= mapY)
		{
			return null;
		}
		
		if (endPos.x < 0 || endPos.x >= mapX || endPos.y < 0 || endPos.y >= mapY)
		{
			return null;
		}
		
        Check node = new Check();
        int mul = 4000;
		maps.Clear();
		int length;
		int id = makeID((int)endPos.x, (int)endPos.y, mul);
		Check box = null;
        int i = 0;
		bool over = false;

		// Each pass expands the open node with the lowest F. Reaching the end's id returns the
		// path at once, and an empty open list means no route.
		while (openList.Count > 0)
		{
			node = getMiniNode();
			i++;
			if (i > 10000 && !over)
			{
				over = true;
			}
			
			if (node.id != id)
			{
				length = dir.GetLength(0);
				for (int n = 0; n < length; n++)
				{
                    int tempX = node.x + dir[n, 0];
					
					int tempY = node.y + dir[n, 1];
					
					if (tempX < 0 || tempX >= mapX || tempY < 0 || tempY >= mapY) continue;
					
					//判断该点是否存在NPC
                    bool isHavaNpcAtTemp = false;
					// NPC cells are never entered, including the end cell.
					for (int k = 0; k < currentMapNPCLocations.Count; k++)
					{
						int tempNPCX =(int) currentMapNPCLocations[k].x;
						int tempNPCY =(int) currentMapNPCLocations[k].y;
						if (tempX == tempNPCX && tempY == tempNPCY)
						{
							isHavaNpcAtTemp = true;
							break;
						}
					}
					if (isHavaNpcAtTemp) continue;

                    // A blocked cell is skipped unless it is the end itself, so a route may finish
                    // on a blocked destination.
                    bool flag = table == null ? false : table[tempX,tempY] && (tempX != endPos.x || tempY != endPos.y);

					if (flag)
						continue;

					int id2 = makeID(tempX, tempY, mul);

					// On first discovery, a node is created and filed in both the open list and
					// maps.
					if (!maps.ContainsKey(id2))
					{
                        int G;
                        int H;
                        int F;

						// Every step adds rate (8) to G, straight or diagonal, while H uses octile
						// distance with costs 10 and 14.
						G = node.G + rate;
						
						int offsetX = Mathf.Abs(tempX - (int) endPos.x);
						int offsetY = Mathf.Abs(tempY - (int) endPos.y);
						int absOffsetX = Mathf.Min(offsetX, offsetY);
						int absOffsetY = offsetX + offsetY;
						
						// Octile estimate: from (5,5) to end (8,6) the offsets are 3 and 1, so H =
						// 14×1 + 10×(4 − 2) = 34.
						H = _diagCost * absOffsetX + _straightCost*(absOffsetY - 2 * absOffsetX);
						F = G + H;
						box = setBox(tempX, tempY, G, H, F, node);
						box.id = id2;
						openList.Add(box);
						maps.Add(id2, box);
					}
					else
					{
						// A cell already discovered is not added again, even if it was already
						// expanded; a cheaper G only rewires its Father and lowers its G and F.
						box = maps[id2];
                        int G = node.G + rate;
						if (G < box.G)
						{
							box.Father = node;
							box.G = G;
							box.F = G + box.H;
						}
					}
				}
				// Expanded nodes go to closeList, which search2 does not consult when choosing
				// neighbours; maps serves that role.
				closeList.Add(node);
			}
			else
			{
				return getAllPath(node);
			}
		}
		
		return null;
	}

    private object searchPath(Vector2 startPos, Vector2 endPos)
    {
        if (startPos.x < 0 || startPos.y < 0 || endPos.x < 0 || endPos.y < 0) return null;

        bool sStat = table[(int)startPos.y, (int)startPos.x];
        bool eStat = table[(int)endPos.y, (int)endPos.x];
        table[(int)startPos.y, (int)startPos.x] = false;
        table[(int)endPos.y, (int)endPos.x] = false;

        while (openList.Count > 0)
        {
            Check box = openList[0];
            int dn = 0;
            for (int i = 0; i < openList.Count; i++)
            {
                if (openList[i].F < box.F)
                {
                    box = openList[i];
                    dn = i;
                }
                if (openList[i].x == endPos.x && openList[i].y == endPos.y)
                {
                    table[(int)startPos.y, (int)startPos.x] = sStat;
                    table[(int)endPos.y, (int)endPos.x] = eStat;
                    return buildRec(i);
                }
            }
            closeList.Add(box);

            if (closeList.Count > 500)
            {
                table[(int)startPos.y, (int)startPos.x] = sStat;
                table[(int)endPos.y, (int)endPos.x] = eStat;
                return buildRec(dn);
            }

            openList.RemoveAt(dn + 1);

            int length = dir.GetLength(0);

            for (int n = 0; n < length; n++)
            {
                int x = box.x + dir[n, 0];
                int y = box.y + dir[n, 1];
                bool isOL = false;
                if ((x < 0 || x >= mapX || y < 0 || y >= mapY)) continue;
                for (int i = 0; i < closeList.Count; i++)
                {
                    if (x == closeList[i].x && y == closeList[i].y)
                    {
                        isOL = true;
                    }
                }
                if (table[y, x] == false && isOL == false)
                {
                    int G;
                    if (Mathf.Abs(dir[n, 0]) == 1 && Mathf.Abs(dir[n, 1]) == 1)
                    {
                        G = box.G + rate2;
                    }
                    else
                    {
                        G = box.G + rate;
                    }

                    int H = (Mathf.Abs((int)endPos.x - x) + Mathf.Abs((int)endPos.y - y)) * rate;

                    int F = G + H;

                    Check temBox = setBox(x, y, G, H, F, box);

                    bool isOK = false;
                    int index = 0;
                    for (int i = 0; i < openList.Count; i++)
                    {
                        if (openList[i].x == temBox.x && openList[i].y == temBox.y)
                        {
                            isOK = true;
                            index = i;
                        }
                    }

                    if (isOK == false)
                    {
                        openList.Add(temBox);
                    }


                    if (isOK == true && openList[index].G < box.G)
                    {
                        openList[index].G = box.G + rate;
                        openList[index].H = rate * (Mathf.Abs((int)endPos.x - x) + Mathf.Abs((int)endPos.y - y));
                        openList[index].F = openList[index].G + openList[index].H;
                        openList[index].Father = box;
                    }
                }
            }
        }
        table[(int)startPos.y, (int)startPos.x] = sStat;
        table[(int)endPos.y, (int)endPos.x] = eStat;
        return null;
    }

    /// <summary>
    /// Builds a node with the given coordinates, costs and parent; id is left for the caller to
    /// set.
    /// </summary>
    private Check setBox(int x, int y, int g, int h, int f, Check father)
    {
        Check box = new Check();
        box.x = x;
        box.y = y;
        box.G = g;
        box.H = h;
        box.F = f;
        box.Father = father;
        return box;
    }
}
