// Stand-in for UnityEngine.Touch, lets the project's code run here.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}
}
