// Stands in for the Unity engine: SceneManagement - scenes built in code by the builders registered with UnityPlayer.RegisterScene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene : IEquatable<Scene>
	{
		readonly int handle;
		public Scene(int handle) { this.handle = handle; }
		UnityPlayer.SceneData Data { get { int h = handle; return UnityPlayer.scenes.Find(s => s.Handle == h); } }
		/// <summary>
		/// Unity exposes this value as a property named handle; here it is handle_.
		/// </summary>
		public int handle_ { get { return handle; } }
		public bool isLoaded { get { var d = Data; return d != null && d.Loaded; } }
		public bool IsValid() { return Data != null; }
		public GameObject[] GetRootGameObjects() { return UnityPlayer.Roots(handle).ToArray(); }
		public bool Equals(Scene o) { return handle == o.handle; }
		public override bool Equals(object o) { return o is Scene s && s.handle == handle; }
		public override int GetHashCode() { return handle; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(UnityPlayer.activeScene); }
		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded) { Debug.LogError("SceneManager.SetActiveScene failed; scene is not loaded and therefore cannot be set active"); return false; }
			UnityPlayer.activeScene = scene.handle_;
			return true;
		}
		public static Scene GetSceneByName(string name)
		{
			var d = UnityPlayer.scenes.Find(s => s.Name == name && s.Handle != UnityPlayer.KeepScene);
			return new Scene(d != null ? d.Handle : 0);
		}
		/// <summary>Loads on the next frame, as Unity does.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
		/// <summary>
		/// A name with no registered builder still gets a non-null operation here, and the error is
		/// only logged when the queued step runs, while Unity logs it at once and returns null.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			UnityPlayer.QueueSceneOp(() => { UnityPlayer.LoadSceneNow(sceneName, mode == LoadSceneMode.Additive); op.Finish(); });
			return op;
		}
		public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			var op = new AsyncOperation();
			if (!scene.IsValid()) { Debug.LogError("Scene to unload is invalid"); return null; }
			UnityPlayer.QueueSceneOp(() => { UnityPlayer.UnloadSceneNow(scene.handle_); op.Finish(); });
			return op;
		}
	}
}
