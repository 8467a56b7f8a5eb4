// Stand-in for UnityEngine.MeshFilter and Mesh, lets the project's code run here (holds the mesh, no geometry).
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}
}
