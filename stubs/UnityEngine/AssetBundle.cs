// Stand-in for UnityEngine's asset bundles: a bundle is a zip whose entries are its assets (README "Data"), read through the same description reader as Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// A zip: a `.prefab` entry becomes a GameObject, an entry named `AssetBundleManifest` (any extension) the manifest, a `.scene` entry a scene
	/// that SceneManager can load while the bundle is loaded, a `.asset` entry a settings-style asset, an image a Texture2D when asked for a
	/// texture or any object, anything else a TextAsset; each under its entry name without folder and extension, in zip order. The bundle's
	/// name is the zip comment, or else the file name (empty for a bundle from memory).
	/// </summary>
	public class AssetBundle : Object
	{
		sealed class Entry
		{
			public string path, stem, ext;
			public byte[] bytes;
			public readonly List<Object> loaded = new List<Object>();
		}
		static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
		readonly List<Entry> m_Entries = new List<Entry>();
		readonly List<string> m_Scenes = new List<string>();
		string m_File;

		static AssetBundle Open(byte[] data, string file)
		{
			if (file != null && s_Loaded.Any(b => b.m_File == file))
			{
				Debug.LogError("The AssetBundle '" + file + "' can't be loaded because another AssetBundle with the same files is already loaded.");
				return null;
			}
			var b = new AssetBundle { m_File = file };
			try
			{
				using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
				{
					b.name = !string.IsNullOrEmpty(zip.Comment) ? zip.Comment : file != null ? Path.GetFileName(file) : "";
					foreach (var z in zip.Entries)
					{
						if (z.FullName.EndsWith("/")) continue;
						var ms = new MemoryStream();
						using (var s = z.Open()) s.CopyTo(ms);
						b.m_Entries.Add(new Entry { path = z.FullName, stem = Path.GetFileNameWithoutExtension(z.Name), ext = Path.GetExtension(z.Name).ToLowerInvariant(), bytes = ms.ToArray() });
					}
				}
			}
			catch (InvalidDataException) { Debug.LogError("Failed to read data for the AssetBundle '" + (file ?? "memory") + "'."); return null; }
			foreach (var e in b.m_Entries.Where(e => e.ext == ".scene"))
			{
				SceneManagement.SceneManager.s_BundleScenes[e.stem] = Encoding.UTF8.GetString(e.bytes);
				b.m_Scenes.Add(e.stem);
			}
			b.m_Entries.RemoveAll(e => e.ext == ".scene");
			s_Loaded.Add(b);
			return b;
		}

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
			return Open(File.ReadAllBytes(path), Path.GetFullPath(path));
		}
		public static AssetBundle LoadFromMemory(byte[] binary) { return binary == null ? null : Open(binary, null); }
		// The bundle is read at once and handed over on a later frame.
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return Later(new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) }); }
		static T Later<T>(T op) where T : AsyncOperation
		{
			op.progress = 0.5f;
			PlayerLoop.AfterFrames(1, () => op.isDone = true);
			return op;
		}


		// An asset is named by its entry path, its file name, or its name alone, in any case; the first such entry of the asked type answers.
		Object Find(string name, Type type)
		{
			string n = name.Replace('\\', '/');
			return m_Entries.Where(e => string.Equals(e.path, n, StringComparison.OrdinalIgnoreCase) || n.EndsWith("/" + e.path, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(e.stem + e.ext, n, StringComparison.OrdinalIgnoreCase) || string.Equals(e.stem, n, StringComparison.OrdinalIgnoreCase))
				.Select(e => Get(e, type)).FirstOrDefault(o => o != null);
		}
		Object Get(Entry e, Type type)
		{
			foreach (var o in e.loaded)
			{
				if (o != null && type.IsInstanceOfType(o)) return o;
				if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
			}
			if (e.ext == ".prefab" && !type.IsAssignableFrom(typeof(GameObject)) && !typeof(Component).IsAssignableFrom(type)) return null;
			Object r;
			try
			{
				if (e.stem == "AssetBundleManifest") r = new AssetBundleManifest(Encoding.UTF8.GetString(e.bytes));
				else r = AssetFiles.Read(e.stem, e.ext, e.bytes, typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : type);
			}
			catch (Exception ex) { Debug.LogException(ex); return null; }
			if (r is GameObject go && typeof(Component).IsAssignableFrom(type)) { e.loaded.Add(go); r = go.GetComponent(type); }
			if (r == null || !type.IsInstanceOfType(r)) return null;
			r.name = e.stem;
			e.loaded.Add(r);
			return r;
		}

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name, Type type)
		{
			if (m_Destroyed) { Debug.LogError("This AssetBundle has been unloaded."); return null; }
			return Find(name ?? "", type);
		}
		public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
		public T[] LoadAllAssets<T>() where T : Object { return LoadAllAssets(typeof(T)).Cast<T>().ToArray(); }
		public Object[] LoadAllAssets(Type type) { return m_Entries.Select(e => Get(e, type)).Where(o => o != null).ToArray(); }
		public AssetBundleRequest LoadAllAssetsAsync()
		{
			var all = LoadAllAssets();
			return Later(new AssetBundleRequest { asset = all.FirstOrDefault(), allAssets = all });
		}

		/// <summary>Unloading removes the bundle's scenes; with true it also destroys the assets loaded from it.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (m_Destroyed) return;
			s_Loaded.Remove(this);
			foreach (var s in m_Scenes) SceneManagement.SceneManager.s_BundleScenes.Remove(s);
			if (unloadAllLoadedObjects) foreach (var e in m_Entries) foreach (var o in e.loaded) DestroyImmediate(o);
			m_Destroyed = true;
		}

		// A fresh player start (PlayerLoop.Reset) has no bundle loaded.
		internal static void UnloadAll() { foreach (var b in s_Loaded.ToArray()) b.Unload(false); }

		/// <summary>Stand-in only: the asset a description field names: from a loaded bundle (the latest first), else from Resources.</summary>
		internal static Object FindAsset(string name, Type type)
		{
			bool loading = GameObject.s_Loading; // reading a nested description must leave the outer one loading
			try
			{
				for (int i = s_Loaded.Count - 1; i >= 0; i--)
				{
					var o = s_Loaded[i].Find(name, type);
					if (o != null) return o;
				}
				return Resources.Load(name, type);
			}
			finally { GameObject.s_Loading = loading; }
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
		public Object[] allAssets { get; internal set; }
	}

	/// <summary>The manifest entry: one line a bundle, `bundle: dependency, dependency`.</summary>
	public class AssetBundleManifest : Object
	{
		readonly Dictionary<string, string[]> m_Deps = new Dictionary<string, string[]>();
		internal AssetBundleManifest(string text)
		{
			name = "AssetBundleManifest";
			foreach (var line in text.Split('\n'))
			{
				int c = line.IndexOf(':');
				if (c <= 0 || line.TrimStart().StartsWith("#")) continue;
				m_Deps[line.Substring(0, c).Trim()] = line.Substring(c + 1).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
			}
		}
		public string[] GetDirectDependencies(string assetBundleName) { return m_Deps.TryGetValue(assetBundleName, out var d) ? (string[])d.Clone() : new string[0]; }
	}

	public static class Caching
	{
		public static bool CleanCache() { return true; }
	}
}
