// InterGhost.mPKValue thresholds: from 100 a name turns yellow, from 200 red (DisplayMap.SetGhostName).
public enum KarmaValue
{
	KarmaVirtue = 100,
}
