/*
 * Converts between eight directions, numbered 0 to 7 clockwise from up, and steps on a grid whose
 * y axis grows downward. Diff2Dir turns a coordinate difference into a direction, NextX and NextY
 * move a coordinate one cell along a direction, and NextDir rotates a direction by eighth turns,
 * all through the static tables below.
 */
using UnityEngine;

public class ToolsDirHelper
{
    public const int DIR_UP     = 0;
    public const int DIR_UP_RIGHT     = 1;
    public const int DIR_RIGHT      = 2;
    public const int DIR_DOWN_RIGHT    = 3;
    public const int DIR_DOWN    = 4;
    public const int DIR_DOWN_LEFT     = 5;
    public const int DIR_LEFT      = 6;
    public const int DIR_UP_LEFT     = 7;
    public const int DIR_NUMBER     = 8;
                                    
    /// <summary>
    /// Unit steps indexed by the DIR_ constants; up is y -1, so callers must use coordinates where
    /// y increases downward.
    /// </summary>
    public static int[] DIR_WALK_X = {0, 1, 1, 1, 0, -1, -1, -1};
    public static int[] DIR_WALK_Y = {-1, -1, 0, 1, 1, 1, 0, -1};

    public static string[] DIR_NAME = {"u", "ur", "r", "dr", "d", "dl", "l", "ul"};
    
	void Start () {
	
	}
    //根据方向差值 判断方向
    public static int Diff2Dir(int diffx, int diffy)
    {
        // Atan2 measures from +x toward +y, and with y pointing down, 90 degrees means down, so
        // the sectors below run clockwise on screen; a zero difference gives angle 0 and therefore
        // DIR_RIGHT.
        float alpha = Mathf.Atan2(diffy, diffx);
        alpha = alpha * 180 / Mathf.PI;
        // Atan2 returns -180..180, so negatives are moved into 0..360; e.g. (0,-1) gives -90,
        // becomes 270 and lands in the up sector.
        while (alpha < 0)
            alpha += 360;
        // Each sector spans 45 degrees centred on a multiple of 45, and the right sector wraps
        // past 0, hence the OR; e.g. (1,1) gives 45 degrees, DIR_DOWN_RIGHT.
        if (alpha >= 337.5 || alpha < 22.5)
            return DIR_RIGHT;  
        else if (alpha >= 22.5 && alpha < 22.5 + 45)
            return DIR_DOWN_RIGHT;
        else if (alpha >= 67.5 && alpha < 67.5 + 45)
            return DIR_DOWN;
        else if (alpha >= 112.5 && alpha < 112.5 + 45)
            return DIR_DOWN_LEFT;
        else if (alpha >= 157.5 && alpha < 157.5 + 45)
            return DIR_LEFT;
        else if (alpha >= 202.5 && alpha < 202.5 + 45)
            return DIR_UP_LEFT;
        else if (alpha >= 247.5 && alpha < 247.5 + 45)
            return DIR_UP;
        else if (alpha >= 292.5 && alpha < 292.5 + 45)
            return DIR_UP_RIGHT;
        if (diffy > 0)            
            if (diffx > 0)
                return DIR_DOWN_RIGHT;   
            else if (diffx < 0)
                return DIR_DOWN_LEFT;
            else
                return DIR_DOWN;  
        else if (diffy<0)
            if (diffx > 0)
                return DIR_UP_RIGHT;  
            else if (diffx < 0)
                return DIR_UP_LEFT;
            else
                return DIR_UP;   
        else 
            if (diffx > 0)
                return DIR_RIGHT;  
            else if (diffx < 0)
                return DIR_LEFT;  
            else
                return 4;
    }

    //根据方向，返回下一个x/Y坐标
    public static int NextX(int x, int dir)
    {
        // A direction outside 0..7 leaves the coordinate unchanged; e.g. NextX(5, DIR_UP_RIGHT) is
        // 6 and NextY(5, DIR_UP_RIGHT) is 4.
        if (0<=dir && dir < DIR_WALK_X.Length)
            return x + DIR_WALK_X[dir];
        return x;
    }

    //根据方向，返回下一个x/Y坐标
    public static int NextY(int y, int dir)
    {
        if (0 <= dir && dir < DIR_WALK_Y.Length)
            return y + DIR_WALK_Y[dir];
        return y;
    }

    //在当前方向上转动指定的量，返回转完后的方向
    public static int NextDir(int dir, int shift)
    {
        // Cell [dir, c] holds (dir + c + 4) mod 8, so with the column chosen below the result is
        // (dir + shift) mod 8: positive shifts turn clockwise, negative ones counter-clockwise.
        int [,] dirTable ={
                       {DIR_DOWN,  DIR_DOWN_LEFT,  DIR_LEFT,  DIR_UP_LEFT,  DIR_UP,  DIR_UP_RIGHT,  DIR_RIGHT,  DIR_DOWN_RIGHT,  DIR_DOWN},
                       {DIR_DOWN_LEFT,  DIR_LEFT,  DIR_UP_LEFT,  DIR_UP,  DIR_UP_RIGHT,  DIR_RIGHT,  DIR_DOWN_RIGHT,  DIR_DOWN,  DIR_DOWN_LEFT},
                       {DIR_LEFT,  DIR_UP_LEFT,  DIR_UP,  DIR_UP_RIGHT,  DIR_RIGHT,  DIR_DOWN_RIGHT,  DIR_DOWN,  DIR_DOWN_LEFT,  DIR_LEFT},
                       {DIR_UP_LEFT,  DIR_UP,  DIR_UP_RIGHT,  DIR_RIGHT,  DIR_DOWN_RIGHT,  DIR_DOWN,  DIR_DOWN_LEFT,  DIR_LEFT,  DIR_UP_LEFT},                       
                       {DIR_UP,  DIR_UP_RIGHT,  DIR_RIGHT,  DIR_DOWN_RIGHT,  DIR_DOWN,  DIR_DOWN_LEFT,  DIR_LEFT,  DIR_UP_LEFT,  DIR_UP},
                       {DIR_UP_RIGHT,  DIR_RIGHT,  DIR_DOWN_RIGHT,  DIR_DOWN,  DIR_DOWN_LEFT,  DIR_LEFT,  DIR_UP_LEFT,  DIR_UP,  DIR_UP_RIGHT},
                       {DIR_RIGHT,  DIR_DOWN_RIGHT,  DIR_DOWN,  DIR_DOWN_LEFT,  DIR_LEFT,  DIR_UP_LEFT,  DIR_UP,  DIR_UP_RIGHT,  DIR_RIGHT},
                       {DIR_DOWN_RIGHT,  DIR_DOWN,  DIR_DOWN_LEFT,  DIR_LEFT,  DIR_UP_LEFT,  DIR_UP,  DIR_UP_RIGHT,  DIR_RIGHT,  DIR_DOWN_RIGHT},
        };
        if (0 <= dir && dir <= 7)
        {
            // C# % keeps the sign, so shift % 8 lies in -7..7; adding 12 keeps it positive and
            // absorbs the table's offset of 4. Example: UP with shift -1 gives t = 3, DIR_UP_LEFT;
            // shift 2 gives t = 6, DIR_RIGHT.
            int t = (shift % 8 + 12) % 8; 
            if (0 <= t && t <= 8)
                return dirTable[dir, t];
        }
        // An invalid dir returns DIR_UP.
        return 0;
    }
}
