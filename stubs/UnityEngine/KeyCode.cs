// Stand-in for UnityEngine.KeyCode, lets the project's code run here (Unity's values).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}
}
