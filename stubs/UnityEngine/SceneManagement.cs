// Stand-in for UnityEngine.SceneManagement: scenes are loaded from their plain descriptions (Assets/Scenes/<name>.scene or a scene asset bundle).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal int m_Handle;
		internal string m_Name;
		public string name { get { return m_Name; } }
		public int handle { get { return m_Handle; } }
		/// <summary>
		/// Always a path under Assets/Scenes, even for a scene that came from an asset bundle,
		/// where Unity gives the scene asset's own path.
		/// </summary>
		public string path { get { return "Assets/Scenes/" + m_Name + ".unity"; } }
		public bool isLoaded { get { int h = m_Handle; return SceneManager.s_Loaded.Any(s => s.m_Handle == h); } }
		public bool IsValid() { return m_Handle != 0; }
		public GameObject[] GetRootGameObjects()
		{
			int h = m_Handle;
			return GameObject.s_All.Where(g => g.transform.parent == null && g.sceneHandle == h).ToArray();
		}
		public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
		public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
		public override bool Equals(object o) { return o is Scene s && s == this; }
		public override int GetHashCode() { return m_Handle; }
	}

	public static class SceneManager
	{
		internal static readonly List<Scene> s_Loaded = new List<Scene> { new Scene { m_Handle = 1, m_Name = "" } };
		static int s_Active = 1, s_NextHandle = 2;
		/// <summary>Stand-in only: scene descriptions that asset bundles brought, by scene name.</summary>
		internal static readonly Dictionary<string, string> s_BundleScenes = new Dictionary<string, string>();

		internal static int ActiveHandle { get { return s_Active; } }
		internal static Scene SceneAt(int handle) { return handle == -1 ? new Scene { m_Handle = -1, m_Name = "DontDestroyOnLoad" } : s_Loaded.FirstOrDefault(s => s.m_Handle == handle); }

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		public static event Action<Scene, Scene> activeSceneChanged;

		public static int sceneCount { get { return s_Loaded.Count; } }
		public static Scene GetActiveScene() { return SceneAt(s_Active); }
		public static Scene GetSceneByName(string name) { return s_Loaded.FirstOrDefault(s => s.m_Name == name); }
		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded) return false;
			var old = GetActiveScene();
			s_Active = scene.m_Handle;
			activeSceneChanged?.Invoke(old, scene);
			return true;
		}

		static string Describe(string name)
		{
			if (s_BundleScenes.TryGetValue(name, out var text)) return text;
			string file = Application.dataPath + "/Scenes/" + name + ".scene";
			return File.Exists(file) ? File.ReadAllText(file) : null;
		}

		public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
		public static void LoadScene(string name, LoadSceneMode mode)
		{
			string text = Describe(name);
			if (text == null) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in a loaded bundle or Assets/Scenes."); return; }
			if (mode == LoadSceneMode.Single)
				foreach (var s in s_Loaded.ToArray()) Unload(s);
			var scene = new Scene { m_Handle = s_NextHandle++, m_Name = name };
			s_Loaded.Add(scene);
			if (mode == LoadSceneMode.Single) s_Active = scene.m_Handle;
			int keep = s_Active;
			s_Active = scene.m_Handle;
			foreach (var root in AssetFiles.Build(text))
			{
				var go = Object.Instantiate(root);
				go.name = root.name;
			}
			s_Active = keep;
			sceneLoaded?.Invoke(scene, mode);
		}
		public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			op.progress = 0.1f;
			PlayerLoop.AfterFrames(1, () => { op.progress = 0.9f; });
			PlayerLoop.AfterFrames(2, () => { LoadScene(name, mode); op.isDone = true; });
			return op;
		}

		static void Unload(Scene s)
		{
			foreach (var go in s.GetRootGameObjects()) Object.DestroyImmediate(go);
			s_Loaded.Remove(s);
			if (s_Active == s.m_Handle) s_Active = s_Loaded.Count > 0 ? s_Loaded[0].m_Handle : 0;
			sceneUnloaded?.Invoke(s);
		}
		// As in Unity, the last loaded scene stays: only loading another one replaces it.
		static bool NotLast(Scene s) { if (s_Loaded.Count > 1) return true; Debug.LogError("Unloading the last loaded scene " + s.path + " is not supported."); return false; }
		public static bool UnloadScene(string name) { var s = GetSceneByName(name); if (!s.IsValid() || !NotLast(s)) return false; Unload(s); return true; }
		public static bool UnloadScene(Scene s) { if (!s.isLoaded || !NotLast(s)) return false; Unload(s); return true; }
	}
}
