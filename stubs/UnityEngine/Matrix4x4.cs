// Stand-in for UnityEngine.Matrix4x4, lets the project's code run here.
// The scripts only keep one in a field (DisplayPartState.mMat) and never compute with it.
namespace UnityEngine
{
	/// <summary>
	/// Empty: no matrix elements or operations, unlike Unity's Matrix4x4.
	/// </summary>
	public struct Matrix4x4
	{
	}
}
