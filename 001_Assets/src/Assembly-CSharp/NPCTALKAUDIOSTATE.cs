/// <summary>
/// Holds the state keys accepted by NpcTalkSound.PlaySound; each value equals the name of the
/// matching AudioClip field there, and a key outside this set leaves that component's current clip
/// unchanged.
/// </summary>
public class NPCTALKAUDIOSTATE
{
	public const string BIQICHENGZHU = "biqichengzhu";

	public const string CANGKU = "cangku";

	public const string CHUANSONGYUAN = "chuansongyuan";

	public const string JINGYANFUBEN = "jingyanfuben";

	public const string WULINZHENGBA = "wulinzhengba";

	public const string XINSHOUZHIDAOYUAN = "xinshouzhidaoyuan";

	public const string YAODIANSHANGREN = "yaodianshangren";

	public const string XIANGYAOFUMO = "xiangyaofumo";

	public const string SANZUDINGLI = "sanzudingli";

	public const string BOSSTIAOZHAN = "bosstiaozhan";

	public const string TUMOZHANCHANG = "tumozhanchang";

	public const string OPENMALL = "openmall";

	public const string CLOSEMALL = "closemall";
}
