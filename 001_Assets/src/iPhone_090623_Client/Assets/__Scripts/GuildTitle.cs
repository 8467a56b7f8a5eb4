// InterGhost.mGuildTitle values: titles above TITLE_MEMBER are guild members (DisplayMap tests > 101).
public enum GuildTitle
{
	TITLE_MEMBER = 101,
}
