/// <summary>
/// Data for one step of an object: action holds one of the codes below, nx/ny and newx/newy the
/// target, dir a facing that defaults to -1, and eff an optional effect.
/// </summary>
public class Action
{
    public const int noAction = 0;
    public const int walk = 1;
    public const int run = 2;
    public const int prepare = 3;
    public const int attack = 4;
    public const int magic = 5;
    public const int injury = 6;
    public const int die = 7;
    public const int mount_idle = 8;
    public const int mount_run = 9;
    public const int turn = 10;

    public int action;
    public int nx;
    public int ny;
    public float newx;
    public float newy;
    public int dir = -1;

    public Eff eff;
}
