// InterCharacter.mAttackMode values (LeftTopController.modeButton sends them with ChangeAttackMode:
// 100 all, 101 peace, 102 team, 103 guild, 104 good/evil, 105 camp). DisplayGround's names: Team never
// targets players (peace), Group spares the same group, All spares the same camp/team id (as DisplayMap's 105).
public enum AttackMode
{
	AttackType_Team = 101,
	AttackType_Group = 102,
	AttackType_Guild = 103,
	AttackType_PK = 104,
	AttackType_All = 105,
}
