// Stand-in for UnityEngine's Camera, Physics ray tests and CharacterController: real projection math (perspective and orthographic), ray tests against box colliders; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

	public sealed partial class Camera : Behaviour
	{
		static readonly List<Camera> s_Enabled = new List<Camera>();
		[SerializeField] float m_FieldOfView = 60f, m_Near = 0.3f, m_Far = 1000f, m_OrthographicSize = 5f, m_Depth;
		[SerializeField] bool m_Orthographic;
		[SerializeField] Rect m_Rect = new Rect(0, 0, 1, 1);
		[SerializeField] int m_CullingMask = -1;
		[SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
		[SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		[SerializeField] RenderingPath m_RenderingPath = RenderingPath.UsePlayerSettings;
		[SerializeField] RenderTexture m_TargetTexture;
		readonly Dictionary<CameraEvent, List<CommandBuffer>> m_Buffers = new Dictionary<CameraEvent, List<CommandBuffer>>();

		void OnEnable() { if (!s_Enabled.Contains(this)) s_Enabled.Add(this); }
		void OnDisable() { s_Enabled.Remove(this); }

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main { get { return s_Enabled.Find(c => c.CompareTag("MainCamera")); } }

		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float nearClipPlane { get { return m_Near; } set { m_Near = value; } }
		public float farClipPlane { get { return m_Far; } set { m_Far = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
		public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
		public RenderingPath renderingPath { get { return m_RenderingPath; } set { m_RenderingPath = value; } }
		public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

		// The pixel area the camera draws into: its rect on the target texture, or on the screen.
		public Rect pixelRect
		{
			get
			{
				float w = m_TargetTexture != null ? m_TargetTexture.width : Screen.width, h = m_TargetTexture != null ? m_TargetTexture.height : Screen.height;
				return new Rect(m_Rect.x * w, m_Rect.y * h, m_Rect.width * w, m_Rect.height * h);
			}
		}
		public float aspect { get { Rect r = pixelRect; return r.height > 0 ? r.width / r.height : 1f; } }

		// Camera space as Unity keeps it: right-handed, looking down -z.
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				var m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
				m.m20 = -m.m20; m.m21 = -m.m21; m.m22 = -m.m22; m.m23 = -m.m23;
				return m;
			}
		}

		// Half extents of the view at distance 1 (perspective) or absolute (orthographic).
		Vector2 HalfExtents()
		{
			float h = m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}
		Vector3 ToLocal(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
		Vector3 ToWorld(Vector3 local) { return transform.position + transform.rotation * local; }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = ToLocal(position);
			Vector2 e = HalfExtents();
			float d = m_Orthographic ? 1f : l.z;
			if (Mathf.Abs(d) < 1e-6f) d = 1e-6f;
			return new Vector3((l.x / (d * e.x) + 1f) * 0.5f, (l.y / (d * e.y) + 1f) * 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 e = HalfExtents();
			float d = m_Orthographic ? 1f : position.z;
			return ToWorld(new Vector3((position.x * 2f - 1f) * e.x * d, (position.y * 2f - 1f) * e.y * d, position.z));
		}
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width != 0 ? (position.x - r.x) / r.width : 0, r.height != 0 ? (position.y - r.y) / r.height : 0, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, m_Near));
			if (m_Orthographic) return new Ray(origin, transform.forward);
			return new Ray(origin, origin - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

		/// <summary>
		/// Draws nothing and raises no render callbacks in this stub; in Unity this renders the
		/// camera at once.
		/// </summary>
		public void Render() { }
		/// <summary>
		/// Buffers are only stored here and never run, since nothing is drawn; Unity executes them
		/// at the given camera event while rendering.
		/// </summary>
		public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer)
		{
			if (!m_Buffers.TryGetValue(evt, out var l)) m_Buffers[evt] = l = new List<CommandBuffer>();
			l.Add(buffer);
		}
		public void RemoveCommandBuffer(CameraEvent evt, CommandBuffer buffer) { if (m_Buffers.TryGetValue(evt, out var l)) l.Remove(buffer); }
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
	}

	public static partial class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var all = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : default(RaycastHit);
			return all.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		/// <summary>Every enabled box collider of an active object on the mask that the ray enters within maxDistance, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (var go in GameObject.s_All.ToArray())
			{
				if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
				foreach (var c in go.m_Components)
					if (c is BoxCollider box && box.enabled && HitBox(box, ray, out var hit) && hit.distance <= maxDistance) hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		// Slab test in the box's local space; the local direction is not normalized, so t stays a world distance.
		static bool HitBox(BoxCollider box, Ray ray, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			Matrix4x4 toLocal = box.transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
			Vector3 min = box.center - box.size * 0.5f, max = box.center + box.size * 0.5f;
			float tNear = 0f, tFar = float.PositiveInfinity;
			int axis = -1; float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1f; }
				if (t1 > tNear) { tNear = t1; axis = i; sign = s; }
				if (t2 < tFar) tFar = t2;
				if (tNear > tFar) return false;
			}
			if (axis < 0) return false; // rays that start inside a box do not hit it
			Vector3 n = Vector3.zero;
			n[axis] = sign;
			hit.m_Collider = box;
			hit.distance = tNear;
			hit.point = ray.GetPoint(tNear);
			hit.normal = (box.transform.rotation * n).normalized;
			return true;
		}
	}

	/// <summary>
	/// Has only height and radius in this stub, with none of Unity's Move, SimpleMove or
	/// isGrounded, and the ray tests here never hit it because they check box colliders alone.
	/// </summary>
	public class CharacterController : Collider
	{
		[SerializeField] float m_Height = 2f, m_Radius = 0.5f;
		public float height { get { return m_Height; } set { m_Height = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
	}
}
