// Stand-in for UnityEngine's asset loading: Resources, TextAsset and the plain text descriptions that take the place of prefabs, scenes and settings assets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public byte[] bytes { get { return m_Bytes; } }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static string Root { get { return Application.dataPath + "/Resources"; } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>
		/// Looks only in the one Resources folder under Application.dataPath, matching the path's
		/// last part against file names without extension; Unity merges every folder named
		/// Resources in the project into one set of loadable assets.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir)) return null;
			string stem = Path.GetFileName(path);
			foreach (var file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
			{
				if (Path.GetFileNameWithoutExtension(file) != stem) continue;
				string key = file + "|" + type.FullName;
				if (!s_Cache.TryGetValue(key, out var asset) || asset == null)
					asset = s_Cache[key] = AssetFiles.Read(stem, Path.GetExtension(file), File.ReadAllBytes(file), type);
				if (asset != null && type.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(a => a != null).Distinct().ToArray();
		}
		/// <summary>
		/// Does nothing in this stub; Unity unloads the asset's data from memory.
		/// </summary>
		public static void UnloadAsset(Object asset) { }
		/// <summary>
		/// Frees nothing in this stub: the operation only turns done one frame later, while Unity
		/// unloads the assets that are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			PlayerLoop.AfterFrames(1, () => op.isDone = true);
			return op;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		bool m_Done;
		public bool isDone { get { return m_Done; } internal set { if (value && !m_Done) { m_Done = true; progress = 1f; completed?.Invoke(this); } } }
		public float progress { get; internal set; }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
		public event Action<AsyncOperation> completed;
	}

	/// <summary>Stand-in only: reads the plain description files (README "Data") into assets.</summary>
	public static class AssetFiles
	{
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		public static Type FindType(string name)
		{
			lock (s_Types)
			{
				if (s_Types.TryGetValue(name, out var t)) return t;
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
					t = types.FirstOrDefault(x => (x.FullName == name || x.Name == name) && typeof(Object).IsAssignableFrom(x));
					if (t != null) break;
				}
				return s_Types[name] = t;
			}
		}

		/// <summary>One asset from a file's bytes: a prefab description (.prefab), a settings asset (.asset), an image, else a TextAsset.</summary>
		public static Object Read(string name, string ext, byte[] bytes, Type wanted)
		{
			ext = ext.ToLowerInvariant();
			Object o;
			if (ext == ".prefab") o = Build(Encoding.UTF8.GetString(bytes))[0];
			else if (ext == ".asset") o = ReadSettings(Encoding.UTF8.GetString(bytes), wanted);
			else if ((ext == ".png" || ext == ".jpg") && !typeof(TextAsset).IsAssignableFrom(wanted)) { var tex = new Texture2D(2, 2); tex.LoadImage(bytes); o = tex; }
			else o = new TextAsset(name, bytes);
			if (o != null) o.name = name;
			return o;
		}

		// `field: value` lines; an optional `type: Name` line names the class when the caller does not.
		static Object ReadSettings(string text, Type wanted)
		{
			var values = new Dictionary<string, string>();
			foreach (var line in text.Split('\n'))
			{
				int c = line.IndexOf(':');
				if (c > 0 && !line.TrimStart().StartsWith("#")) values[line.Substring(0, c).Trim()] = line.Substring(c + 1).Trim();
			}
			Type type = values.TryGetValue("type", out var tn) ? FindType(tn) ?? wanted : wanted;
			if (type == null || type.IsAbstract || type == typeof(Object)) return null;
			var o = (Object)Activator.CreateInstance(type, true);
			foreach (var kv in values) SetMember(o, kv.Key, kv.Value, null);
			return o;
		}

		/// <summary>
		/// Builds the objects of a description as assets (not in any scene, no Awake). One line an object, children indented below it:
		/// `Name [layer=L] [tag=T] [active=false] [pos=x,y,z] [rot=x,y,z] [scale=x,y,z]`; a line `+Type [field=value ...]` adds a component
		/// to the object above it. Names and values with spaces are quoted; `@path` refers to an object of the same description.
		/// </summary>
		public static List<GameObject> Build(string text)
		{
			var roots = new List<GameObject>();
			var stack = new List<KeyValuePair<int, GameObject>>();
			var refs = new List<Action<Func<string, GameObject>>>();
			GameObject.s_Loading = true;
			try
			{
				foreach (var raw in text.Replace("\r", "").Split('\n'))
				{
					string trimmed = raw.Trim();
					if (trimmed.Length == 0 || trimmed.StartsWith("#")) continue;
					int indent = 0;
					foreach (char ch in raw) { if (ch == '\t') indent += 2; else if (ch == ' ') indent++; else break; }
					var tokens = Tokens(trimmed);
					if (tokens[0].StartsWith("+"))
					{
						GameObject owner = stack[stack.Count - 1].Value;
						Type t = FindType(tokens[0].Substring(1)) ?? throw new Exception("Unknown component type " + tokens[0]);
						Component c = t == typeof(Transform) ? owner.transform : owner.GetComponent(t) ?? owner.NewComponent(t);
						foreach (var kv in Pairs(tokens)) SetMember(c, kv.Key, kv.Value, refs);
						continue;
					}
					while (stack.Count > 0 && stack[stack.Count - 1].Key >= indent) stack.RemoveAt(stack.Count - 1);
					var go = new GameObject(tokens[0]);
					if (stack.Count > 0) go.transform.SetParent(stack[stack.Count - 1].Value.transform, false); else roots.Add(go);
					foreach (var kv in Pairs(tokens))
						switch (kv.Key)
						{
							case "layer": go.layer = int.TryParse(kv.Value, out var l) ? l : LayerMask.NameToLayer(kv.Value); break;
							case "tag": go.tag = kv.Value; break;
							case "active": go.SetActive(bool.Parse(kv.Value)); break;
							case "pos": go.transform.localPosition = (Vector3)Convert(kv.Value, typeof(Vector3)); break;
							case "rot": go.transform.localEulerAngles = (Vector3)Convert(kv.Value, typeof(Vector3)); break;
							case "scale": go.transform.localScale = (Vector3)Convert(kv.Value, typeof(Vector3)); break;
						}
					stack.Add(new KeyValuePair<int, GameObject>(indent, go));
				}
				foreach (var r in refs) r(path => roots.Select(g => path == g.name ? g.transform : g.transform.Find(path.StartsWith(g.name + "/") ? path.Substring(g.name.Length + 1) : path)).FirstOrDefault(t => t != null)?.gameObject);
			}
			finally { GameObject.s_Loading = false; }
			return roots;
		}

		static List<string> Tokens(string line)
		{
			var r = new List<string>(); var sb = new StringBuilder(); bool quoted = false, any = false;
			foreach (char ch in line)
			{
				if (ch == '"') { quoted = !quoted; any = true; }
				else if (ch == ' ' && !quoted) { if (any) r.Add(sb.ToString()); sb.Clear(); any = false; }
				else { sb.Append(ch); any = true; }
			}
			if (any) r.Add(sb.ToString());
			return r;
		}
		static IEnumerable<KeyValuePair<string, string>> Pairs(List<string> tokens)
		{
			for (int i = 1; i < tokens.Count; i++)
			{
				int e = tokens[i].IndexOf('=');
				if (e > 0) yield return new KeyValuePair<string, string>(tokens[i].Substring(0, e), tokens[i].Substring(e + 1));
			}
		}

		static void SetMember(object target, string name, string value, List<Action<Func<string, GameObject>>> refs)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(name, all | BindingFlags.DeclaredOnly);
				var p = f == null ? t.GetProperty(name, all | BindingFlags.DeclaredOnly) : null;
				if (f == null && (p == null || !p.CanWrite)) continue;
				Type type = f != null ? f.FieldType : p.PropertyType;
				Action<object> set = v => { if (f != null) f.SetValue(target, v); else p.SetValue(target, v); };
				if (value.StartsWith("@") && refs != null)
					refs.Add(find =>
					{
						object Ref(string path, Type t) { GameObject go = find(path.Trim().Substring(1)); return go == null ? null : t == typeof(GameObject) ? (object)go : go.GetComponent(t); }
						if (!IsList(type)) { set(Ref(value, type)); return; }
						var list = (System.Collections.IList)Activator.CreateInstance(type);
						foreach (var p in value.Split(',')) list.Add(Ref(p, type.GetGenericArguments()[0]));
						set(list);
					});
				else set(Convert(value, type));
				return;
			}
		}

		// A List<T> field takes a comma list of values (or of @paths).
		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		public static object Convert(string v, Type type)
		{
			var inv = CultureInfo.InvariantCulture;
			float[] F() { return v.Split(',').Select(s => float.Parse(s.Trim(), inv)).ToArray(); }
			if (type == typeof(string)) return v;
			if (type.IsEnum) return Enum.Parse(type, v, true);
			if (type == typeof(Vector2)) { var a = F(); return new Vector2(a[0], a[1]); }
			if (type == typeof(Vector3)) { var a = F(); return new Vector3(a[0], a[1], a.Length > 2 ? a[2] : 0); }
			if (type == typeof(Vector4)) { var a = F(); return new Vector4(a[0], a[1], a[2], a[3]); }
			if (type == typeof(Color)) { var a = F(); return new Color(a[0], a[1], a[2], a.Length > 3 ? a[3] : 1); }
			if (type == typeof(Rect)) { var a = F(); return new Rect(a[0], a[1], a[2], a[3]); }
			if (type == typeof(LayerMask)) return (LayerMask)int.Parse(v, inv);
			if (type.IsArray && type.GetElementType() == typeof(string)) return v.Split(',');
			if (type == typeof(List<string>)) return v.Split(',').ToList();
			if (typeof(Object).IsAssignableFrom(type)) return AssetBundle.FindAsset(v.Trim(), type);
			if (IsList(type))
			{
				var list = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (var s in v.Split(',')) list.Add(Convert(s.Trim(), type.GetGenericArguments()[0]));
				return list;
			}
			if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
			{
				var names = v.Split(',');
				var arr = Array.CreateInstance(type.GetElementType(), names.Length);
				for (int i = 0; i < names.Length; i++) arr.SetValue(AssetBundle.FindAsset(names[i].Trim(), type.GetElementType()), i);
				return arr;
			}
			return System.Convert.ChangeType(v, type, inv);
		}
	}
}
