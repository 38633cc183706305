using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using SLua;
using UnityEngine;
using Xunit;

// The UI tests' world: bundles (zips of prefab descriptions) in the write path, listed as downloaded, and the Lua host booted with the manifests loaded.
public abstract class UiTestEnv : TestEnv
{
	// The root every panel goes under: UIRoot and its UI camera (orthographic, sees the UI layer) with the audio parts RemoveUIAudio takes.
	public const string Root = @"
ngui_root layer=UI
  +UIRoot
  Camera layer=UI
    +Camera orthographic=true orthographicSize=1 nearClipPlane=-10 farClipPlane=10 cullingMask=32
    +UICamera
    +AudioListener
    +AudioSource";

	readonly List<string> listed = new List<string>();
	readonly Dictionary<string, List<string>> deps = new Dictionary<string, List<string>>();
	readonly string oldSuffix;
	// Errors and exceptions logged while the test runs (an exception in an engine callback is logged, not thrown).
	protected readonly List<string> Errors = new List<string>();

	protected UiTestEnv()
	{
		oldSuffix = GameMain.res_suffix;
		GameMain.res_suffix = ".and";
		Debug.logged += OnLog;
	}
	void OnLog(string text, LogType type) { if (type == LogType.Exception) Errors.Add(text); }
	public override void Dispose() { Debug.logged -= OnLog; base.Dispose(); GameMain.res_suffix = oldSuffix; }

	static readonly string[] Dirs = { "ngui", "actor", "effect", "audio", "scenes" };

	/// <summary>A bundle `assetbundles/dir/name.and`: the prefab named name first (unless null), then any other entries; deps names bundles of the folder it depends on.</summary>
	protected void Bundle(string dir, string name, string prefab, string deps = "", params (string name, string text)[] extra)
	{
		var entries = new List<(string, string)>();
		if (prefab != null) entries.Add((name + ".prefab", prefab));
		entries.AddRange(extra);
		Zip("assetbundles/" + dir + "/" + name + ".and", entries.ToArray());
		if (!this.deps.ContainsKey(dir)) this.deps[dir] = new List<string>();
		this.deps[dir].Add(name + ".and: " + string.Join(", ", System.Array.ConvertAll(deps.Split(' ', System.StringSplitOptions.RemoveEmptyEntries), d => d + ".and")));
	}

	void Zip(string path, params (string name, string text)[] entries)
	{
		string full = Path.Combine(Persistent, path);
		Directory.CreateDirectory(Path.GetDirectoryName(full));
		using (var zip = new ZipOutputStream(File.Create(full)))
			foreach (var e in entries)
			{
				zip.PutNextEntry(new ZipEntry(e.name));
				byte[] b = Encoding.UTF8.GetBytes(e.text);
				zip.Write(b, 0, b.Length);
			}
		listed.Add(path + "#0#1#" + new FileInfo(full).Length);
	}

	/// <summary>
	/// Writes the five manifests and the download list (as an update leaves them), boots the Lua host with the given
	/// start script (its main runs after AssetBundleManage.Init completes) and steps frames until main has run.
	/// </summary>
	protected void Boot(string lua = "function main() end")
	{
		foreach (var d in Dirs) Zip("assetbundles/" + d + "/" + d, ("AssetBundleManifest", string.Join("\n", deps.TryGetValue(d, out var l) ? l : new List<string>())));
		File.WriteAllText(Path.Combine(Persistent, PatcherSetting.Instance.DownListName), string.Join("\n", listed) + "\n");
		typeof(PatcherUpdate).GetMethod("InitLocalDownList", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(PatcherUpdate.GetInstance(), null);
		LuaTest.Boot(lua + @"
local _ui_main = main
function main()
  local abm = AssetBundleManage.GetInstance()
  abm.InitComplete = function() _ui_main() __ui_ready = true end
  abm:Init()
end");
		Until("__ui_ready");
	}

	/// <summary>Points Application.dataPath at a copy of the project's Assets with the given files added (path under Assets, text).</summary>
	protected void DataWith(params (string path, string text)[] files)
	{
		string src = Application.dataPath, dst = Path.Combine(Persistent, "Assets");
		foreach (var f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(dst, Path.GetRelativePath(src, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		foreach (var f in files) { Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dst, f.path))); File.WriteAllText(Path.Combine(dst, f.path), f.text); }
		Application.dataPath = dst;
	}

	/// <summary>Steps frames until the Lua global is set (fails after 120).</summary>
	protected static object Until(string global)
	{
		for (int i = 0; i < 120 && LuaTest.Get(global) == null; i++) Frames(1);
		object v = LuaTest.Get(global);
		Assert.NotNull(v);
		return v;
	}

	protected static GameObject Go(string path) { return GameObject.Find(path); }

	/// <summary>The screen point of the middle of an NGUI object's collider, through the UI camera.</summary>
	protected static Vector2 OnScreen(GameObject go)
	{
		return UICamera.mainCamera.WorldToScreenPoint(go.transform.TransformPoint(go.GetComponent<BoxCollider>().center));
	}
}
