/// <summary>
/// Holds the two state keys that SceneSound.PlaySound switches on.
/// </summary>
public class SCENEAUDIOSTATE
{
	public const string FEIXIE = "feixie";

	public const string RENWU = "renwu";
}
