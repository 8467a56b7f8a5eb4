/*
 * Orders MemberType descending by the field the enum selects, by swapping the operands of
 * CompareTo. GuildMember uses it for the title sort and for the descending half of each column
 * toggle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Its ComparerType is a separate enum from MemberComparerUp's, so each constructor needs its own
/// class's values.
/// </summary>
public class MemberComparerDown : IComparer<MemberType>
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

    public MemberComparerDown(ComparerType type)
    {
        this.type = type;
    }

    // Default comparer for Part type.
    public int Compare(MemberType x, MemberType y)
    {
        switch (type)
        {
            case ComparerType.Name:
                return y.Name.CompareTo(x.Name);
            case ComparerType.Level:
                return y.Level.CompareTo(x.Level);
            case ComparerType.Gongxian:
                return y.Gongxian.CompareTo(x.Gongxian);
            case ComparerType.Zhiwei:
                return y.Zhiwei.CompareTo(x.Zhiwei);
            case ComparerType.Zuijin:
                // Zuijin holds zero-padded yyyy/MM/dd strings, so the string order matches the
                // date order.
                return y.Zuijin.CompareTo(x.Zuijin);
            default:
                return y.Name.CompareTo(x.Name);
        }
    }
}
