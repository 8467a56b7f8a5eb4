// 坐骑面板里一只坐骑的属性 (由 InterMountDef 填)
public class MountData
{
	public int mMountTypeId;
	public int mMountID;
	public int mMountPhase;
	public int mMountLife;
	/// <summary>
	/// Defense, magic defense and attack each come as a value with a Max partner; speed, power and
	/// star have only one.
	/// </summary>
	public int mMountDefense;
	public int mMountDefenseMax;
	public int mMountMagicDefense;
	public int mMountMagicDefenseMax;
	public int mMountAttack;
	public int mMountAttackMax;
	public int mMountSpeed;
	public int mMountPower;
	public int mMountStar;
	public float mMountExp;
	public float mMountExpMax;
}
