// InterCharacter.mJob values: 100 warrior (DC), 101 mage (MC), 102 taoist (SC).
public enum JOBTYPE
{
	JOB_WARRIOR = 100,
	JOB_MAGE = 101,
	JOB_WIZARD = 102,
}
