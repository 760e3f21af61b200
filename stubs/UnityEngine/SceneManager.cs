// Stand-in for UnityEngine.SceneManagement (Scene, SceneManager, LoadSceneMode); Unity engine is not available here.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		private static Scene active;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return active; }

		/// <summary>No scene content exists here: only the active scene's name changes, then sceneLoaded is raised.</summary>
		public static void LoadScene(string sceneName)
		{
			active = new Scene { name = sceneName };
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}

		public static void ResetState()
		{
			active = new Scene();
			sceneLoaded = null;
		}
	}
}
