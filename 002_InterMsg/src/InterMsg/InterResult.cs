namespace InterMsg
{
	// Result codes of the login replies (SM_AUTHENTICATE, SM_CREATE_CHARACTER, SM_DELETE_CHARACTER, SM_ENTER_GAME),
	// the numbers UIMsgReceive and CreateCharacter check (StateCode.SUCCESS, TOKEN_ER, INVALID_CHARACTERS ...).
	public static class InterResult
	{
		public const int SUCCESS = 100;

		// authenticate: 101-105 fail ("登陆失败"), 106 full server
		public const int AUTH_BAD_KEY = 101;
		public const int AUTH_SERVER_FULL = 106;

		// create character: 101/104 illegal name, 102 not shown, 103 name taken
		public const int NAME_INVALID_CHARACTERS = 101;
		public const int CREATE_REFUSED = 102;		// account full, unknown job or gender, not authenticated
		public const int NAME_TAKEN = 103;
		public const int NAME_BAD_LENGTH = 104;

		// delete character / enter game: no such character on the account (or not authenticated)
		public const int NO_CHARACTER = 101;
	}
}
