// Stand-in for the UnityEngine.SceneManagement namespace, lets the project's code run here.
// One script names the namespace in a using directive and uses nothing from it; a namespace
// exists for a referencing assembly only through a type in it.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}
