// Stand-in for UnityEngine.SceneManagement.SceneManager, lets the project's code run here.
// There are no scene files: LoadScene drops the scene's objects and hands the scene's name to the
// builder the Player sets.
using System;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static Action<string> sceneBuilder;

		public static void LoadScene(string sceneName)
		{
			foreach (GameObject root in EngineLoop.Roots())
				Object.DestroyImmediate(root);
			if (sceneBuilder != null) sceneBuilder(sceneName);
		}
	}
}
