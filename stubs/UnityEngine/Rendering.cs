// Stand-in for UnityEngine's renderers, materials, shaders, lights, particles and colliders: they keep their state; no renderer draws and only box colliders take part in ray tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public partial class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials;
		[SerializeField] int m_SortingOrder;
		[SerializeField] string m_SortingLayerName = "Default";
		bool m_Instanced;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }

		// A renderer described without materials gets one blank placeholder material.
		public Material[] sharedMaterials
		{
			get { if (m_Materials == null) m_Materials = new[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } }; return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value?.Clone() ?? new Material[0]; m_Instanced = false; }
		}
		public Material sharedMaterial
		{
			get { var m = sharedMaterials; return m.Length > 0 ? m[0] : null; }
			set { var m = sharedMaterials; if (m.Length == 0) m = new Material[1]; m[0] = value; m_Materials = m; m_Instanced = false; }
		}
		// The first read copies the shared materials into this renderer's own instances, as Unity does.
		public Material[] materials
		{
			get
			{
				var m = sharedMaterials;
				if (!m_Instanced)
				{
					for (int i = 0; i < m.Length; i++) if (m[i] != null) { m[i] = new Material(m[i]); m[i].name += " (Instance)"; }
					m_Materials = m; m_Instanced = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; m_Instanced = true; }
		}
		public Material material
		{
			get { var m = materials; return m.Length > 0 ? m[0] : null; }
			set { sharedMaterial = value; m_Instanced = true; }
		}

		// The box of the object's transform: unit size scaled and placed in world space.
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class MeshFilter : Component { }
	public class TrailRenderer : Renderer
	{
		[SerializeField] float m_Time = 5f;
		public float time { get { return m_Time; } set { m_Time = value; } }
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true, m_IsTrigger;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}
	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public partial class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
		public static int globalMaximumLOD { get; set; } = int.MaxValue;

		/// <summary>Every shader name is found: one shared Shader object a name.</summary>
		public static Shader Find(string name)
		{
			// Any name, even one no shader has, gets a new shared Shader here, where Unity's
			// Shader.Find gives null for a name it cannot find.
			lock (s_Shaders)
			{
				if (!s_Shaders.TryGetValue(name, out var s)) s_Shaders[name] = s = new Shader { name = name };
				return s;
			}
		}
	}

	/// <summary>
	/// A material keeps its shader and property values. As a `.asset` description: `type: Material`, `shaderName: Name`,
	/// `properties: _Color=1,1,1,1; _Cutoff=0.5; _MainTex=textureName` (one number a float, four a colour, else a texture by name).
	/// HasProperty answers for the properties the material holds.
	/// </summary>
	public partial class Material : Object
	{
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		HashSet<string> m_Keywords = new HashSet<string>();
		int m_RenderQueue = -1;

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; m_RenderQueue = source.m_RenderQueue;
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Keywords = new HashSet<string>(source.m_Keywords);
		}
		Material() { shader = Shader.Find("Standard"); }

		public Shader shader { get; set; }
		internal string shaderName { get { return shader?.name; } set { shader = Shader.Find(value); } }
		internal string properties
		{
			set
			{
				foreach (var p in value.Split(';'))
				{
					int e = p.IndexOf('=');
					if (e <= 0) continue;
					string key = p.Substring(0, e).Trim(), v = p.Substring(e + 1).Trim();
					var nums = v.Split(',').Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? (float?)f : null).ToArray();
					if (nums.All(n => n.HasValue) && nums.Length == 1) SetFloat(key, nums[0].Value);
					else if (nums.All(n => n.HasValue)) SetVector(key, new Vector4(nums[0].Value, nums[1].Value, nums.Length > 2 ? nums[2].Value : 0, nums.Length > 3 ? nums[3].Value : 1));
					else SetTexture(key, (Texture)AssetFiles.Convert(v, typeof(Texture)));
				}
			}
		}
		internal override Object CloneAsset() { return new Material(this); }

		/// <summary>
		/// A material whose queue was never set reads 2000 here, whatever its shader, where Unity
		/// gives the shader's own render queue.
		/// </summary>
		public int renderQueue { get { return m_RenderQueue >= 0 ? m_RenderQueue : 2000; } set { m_RenderQueue = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		/// <summary>
		/// A property that only the shader declares reads false here, since this stub keeps no
		/// shader property lists, unlike Unity.
		/// </summary>
		public bool HasProperty(string name) { return m_Floats.ContainsKey(name) || m_Vectors.ContainsKey(name) || m_Textures.ContainsKey(name); }
		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public float GetFloat(string name) { return m_Floats.TryGetValue(name, out var v) ? v : 0f; }
		public void SetInt(string name, int value) { m_Floats[name] = value; }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }
		public Vector4 GetVector(string name) { return m_Vectors.TryGetValue(name, out var v) ? v : Vector4.zero; }
		public void SetColor(string name, Color value) { m_Vectors[name] = value; }
		public Color GetColor(string name) { Vector4 v = GetVector(name); return new Color(v.x, v.y, v.z, v.w); }
		public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
		public Texture GetTexture(string name) { return m_Textures.TryGetValue(name, out var t) ? t : null; }
	}

	public enum LightType { Spot, Directional, Point, Area }
	public class Light : Behaviour
	{
		[SerializeField] LightType m_Type = LightType.Point;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] float m_Intensity = 1f;
		public LightType type { get { return m_Type; } set { m_Type = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
	}

	// Particle systems keep play state and time; no particle is simulated.
	public class ParticleSystem : Component
	{
		[SerializeField] float m_Duration = 5f, m_StartSize = 1f, m_StartSpeed = 5f, m_GravityModifier;
		[SerializeField] bool m_Loop = true;
		bool m_Playing;
		float m_StartedAt;

		public float duration { get { return m_Duration; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
		public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
		public float gravityModifier { get { return m_GravityModifier; } set { m_GravityModifier = value; } }
		public float time { get { float t = m_Playing ? Time.time - m_StartedAt : 0f; return m_Loop ? Mathf.Repeat(t, m_Duration) : Mathf.Min(t, m_Duration); } }
		public bool isPlaying { get { return m_Playing && (m_Loop || Time.time - m_StartedAt < m_Duration); } }

		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (var s in Systems(withChildren)) if (!s.isPlaying) { s.m_Playing = true; s.m_StartedAt = Time.time; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (var s in Systems(withChildren)) s.m_Playing = false; }
		public void Clear() { Clear(true); }
		/// <summary>
		/// Does nothing in this stub, where Unity removes the system's live particles.
		/// </summary>
		public void Clear(bool withChildren) { }
	}
}

namespace UnityEngine.Rendering
{
	public enum CameraEvent { BeforeDepthTexture, AfterDepthTexture, BeforeForwardOpaque = 8, AfterForwardOpaque = 9, BeforeImageEffects = 12, AfterImageEffects = 13, AfterEverything = 14 }

	// Records its target and draw commands; no renderer runs them.
	public class CommandBuffer
	{
		internal readonly List<KeyValuePair<Renderer, Material>> m_Draws = new List<KeyValuePair<Renderer, Material>>();
		internal RenderTexture m_Target;
		public void SetRenderTarget(RenderTexture rt) { m_Target = rt; }
		/// <summary>
		/// Records nothing, so this clear never appears among the buffer's commands, unlike Unity,
		/// which queues a clear.
		/// </summary>
		public void ClearRenderTarget(bool clearDepth, bool clearColor, Color backgroundColor) { }
		public void DrawRenderer(Renderer renderer, Material material) { m_Draws.Add(new KeyValuePair<Renderer, Material>(renderer, material)); }
		public void Clear() { m_Draws.Clear(); m_Target = null; }
	}
}
