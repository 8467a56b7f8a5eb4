/// <summary>
/// Plain holder for one guild's summary fields, with unchecked get/set properties around private
/// fields. The constructor takes renshu before maxrenshu, which is not the order the fields are
/// declared in, so positional callers must follow the constructor's order. ToString joins every
/// field into one labelled line for display or logging, in yet another order, with guildset printed
/// as its unsigned number. Nothing here validates ranges, for example renshu against maxrenshu, or
/// checks for null names.
/// </summary>
public class GuildType 
{
    private string name;
    private int    level;
    private int    fanrong;
    private int     maxrenshu;
    private int    renshu;
    private int    paiming;
    private string mastername;
    private uint   guildset;

    public string Name {
        set { name = value; }
        get { return name; }
    }

    public int Level {
        set { level = value; }
        get { return level; }
    }

    public int Fanrong {
        set { fanrong = value; }
        get { return fanrong; }
    }

    public int MaxRenshu {
        set { maxrenshu = value; }
        get { return maxrenshu; }
    }

    public int Renshu {
        set { renshu = value; }
        get { return renshu; }
    }

    public int Paiming {
        set { paiming = value; }
        get { return paiming; }
    }

    public string Mastername {
        set { mastername = value; }
        get { return mastername; }
    }

    public uint Guildset {
        set { guildset = value; }
        get { return guildset; }
    }

    public GuildType ( string name , int level , int fanrong , int renshu , int maxrenshu , int paiming , string mastername , uint guildset )
    {
        this.name = name;
        this.level = level;
        this.fanrong = fanrong;
        this.renshu = renshu;
        this.maxrenshu = maxrenshu;
        this.paiming = paiming;
        this.mastername = mastername;
        this.guildset = guildset;
    }

    public override string ToString ( )
    {
        return "公会名:" + name + ", 公会等级:" + level.ToString ( ) + ", 繁荣度:" + Fanrong.ToString ( ) + ", 人数:" + Renshu.ToString ( ) + ", 最大人数:" + MaxRenshu.ToString ( ) + ", 排名:" + Paiming.ToString ( ) + ", 会长:" + Mastername + ", 设置:" + Guildset.ToString ( );
    }
}
