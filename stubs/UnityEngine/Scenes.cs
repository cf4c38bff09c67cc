// Stand-in for Unity's scene management: scenes are made by builders the host registers.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal readonly SceneData data;
		internal Scene(SceneData data) { this.data = data; }
		/// <summary>An unloaded or unknown scene has no name.</summary>
		public string name => data != null && data.loaded ? data.name : null;
		public bool isLoaded => data != null && data.loaded;
	}

	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame, as Unity does.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Player.QueueLoad(sceneName, mode);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Player.QueueLoad(sceneName, mode);
			return new AsyncOperation(Time.frameCount);
		}
		public static bool UnloadScene(string sceneName) => Player.UnloadScene(sceneName);
		public static Scene GetSceneByName(string name) => new Scene(Player.FindScene(name));
		public static void MoveGameObjectToScene(GameObject go, Scene scene) => go.sceneData = scene.data;
	}
}

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		readonly int frame;
		internal AsyncOperation(int frame) { this.frame = frame; }
		public bool isDone => Time.frameCount > frame;
	}
}
