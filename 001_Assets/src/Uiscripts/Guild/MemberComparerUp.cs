/*
 * Holds MemberType, one member row with plain properties, and MemberComparerUp, its ascending
 * comparer. GuildMember builds MemberType objects from server dictionaries and sorts them with
 * either comparer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Zuijin is already formatted as a date string when stored; nothing here parses it.
/// </summary>
public class MemberType
{
    private string name;
    private int    level;
    private int    gongxian;
    private int    zhiwei;
    private string zuijin;
    private int    rebornlevel;

    public string Name {
        set { name = value; }
        get { return name; }
    }

    public int Level {
        set { level = value; }
        get { return level; }
    }

    public int Gongxian {
        set { gongxian = value; }
        get { return gongxian; }
    }

    public int Zhiwei {
        set { zhiwei = value; }
        get { return zhiwei; }
    }

    public string Zuijin {
        set { zuijin = value; }
        get { return zuijin; }
    }

    public int RebornLevel {
        set { rebornlevel = value; }
        get { return rebornlevel; }
    }

    /// <summary>
    /// The parameter order is name, level, gongxian, zhiwei, zuijin, rebornlevel, which
    /// GuildMember.setMemberData follows.
    /// </summary>
    public MemberType ( string name , int level , int gongxian , int zhiwei , string zuijin , int rebornlevel )
    {
        this.name     = name;
        this.level    = level;
        this.gongxian = gongxian;
        this.zhiwei   = zhiwei;
        this.zuijin   = zuijin;
        this.rebornlevel = rebornlevel;
    }

    public override string ToString ( )
    {
        return "姓名:" + name + ", 等级:" + level.ToString ( ) + ", 贡献:" + gongxian.ToString ( ) + ", 职位:" + zhiwei.ToString ( ) + ", 最近登陆:" + zuijin +", 转生等级:"+rebornlevel;
    }
}


/// <summary>
/// Mirrors MemberComparerDown with x and y in natural order. Any field added to MemberType for
/// sorting needs a case in both classes.
/// </summary>
public class MemberComparerUp : IComparer<MemberType>
{
    public enum ComparerType
    {
        Name,
        Level,
        Gongxian,
        Zhiwei,
        Zuijin,
    };

    private ComparerType type;

    public MemberComparerUp( ComparerType type )
    {
        this.type = type;
    }

    // Default comparer for Part type.
    public int Compare(MemberType x , MemberType y)
    {
        switch ( type ) {
            case ComparerType.Name:
                // String.CompareTo uses the current culture, so name order can differ between
                // device locales.
                return x.Name.CompareTo ( y.Name );
            case ComparerType.Level:
                return x.Level.CompareTo ( y.Level );
            case ComparerType.Gongxian:
                return x.Gongxian.CompareTo ( y.Gongxian );
            case ComparerType.Zhiwei:
                return x.Zhiwei.CompareTo ( y.Zhiwei );
            case ComparerType.Zuijin:
                return x.Zuijin.CompareTo ( y.Zuijin );
            default:
                return x.Name.CompareTo ( y.Name );
        }
    }
}
