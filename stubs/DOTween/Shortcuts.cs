// Stand-in for DOTween's Transform shortcuts (move, jump, look-at, shake, paths) and its path plugin: a path measured so that progress runs at constant speed along it.
using System.Collections.Generic;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 from = Vector3.zero;
			return new Tweener(target, duration, () => { from = target.position; return Vector3.Distance(from, endValue); },
				e => target.position = Snap(Vector3.LerpUnclamped(from, endValue, e), snapping));
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 from = Vector3.zero;
			return new Tweener(target, duration, () => { from = target.localPosition; return Vector3.Distance(from, endValue); },
				e => target.localPosition = Snap(Vector3.LerpUnclamped(from, endValue, e), snapping));
		}

		// numJumps arcs of jumpPower height, each a parabola over its share of the way.
		public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			Vector3 from = Vector3.zero;
			int jumps = Mathf.Max(numJumps, 1);
			// Returns a single Tweener whose one easing drives both the straight move and the
			// arcs, unlike DOTween, where DOJump returns a Sequence.
			return new Tweener(target, duration, () => { from = target.position; return Vector3.Distance(from, endValue); }, e =>
			{
				float f = e * jumps - Mathf.Floor(e * jumps);
				target.position = Snap(Vector3.LerpUnclamped(from, endValue, e) + Vector3.up * (jumpPower * 4 * f * (1 - f)), snapping);
			});
		}

		// With a constraint, only the rotation around the named axes changes.
		public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
		{
			Quaternion from = Quaternion.identity, to = Quaternion.identity;
			return new Tweener(target, duration, () =>
			{
				from = target.rotation;
				Vector3 dir = towards - target.position;
				to = dir.sqrMagnitude > 1e-10f ? Quaternion.LookRotation(dir, up ?? Vector3.up) : from;
				if (axisConstraint != AxisConstraint.None) to = Quaternion.Euler(Keep(to.eulerAngles, from.eulerAngles, ~axisConstraint));
				return Quaternion.Angle(from, to);
			}, e => target.rotation = Quaternion.SlerpUnclamped(from, to, e));
		}

		// Random offsets, flipping direction each time and shrinking towards the end (fadeOut), ending at the start scale.
		public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
		{
			Vector3 from = Vector3.one;
			var offsets = new Vector3[Mathf.Max(2, Mathf.RoundToInt(vibrato * duration))];
			var t = new Tweener(target, duration, () =>
			{
				from = target.localScale;
				Vector3 dir = RandomDirection();
				for (int i = 0; i < offsets.Length - 1; i++)
				{
					offsets[i] = dir * (strength * (fadeOut ? 1 - (float)i / (offsets.Length - 1) : 1));
					dir = Quaternion.AngleAxis(180 + Random.Range(-randomness, randomness), RandomDirection()) * dir;
				}
				return 0;
			}, e =>
			{
				float s = Mathf.Clamp01(e) * offsets.Length;
				int i = Mathf.Min(Mathf.FloorToInt(s), offsets.Length - 1);
				target.localScale = from + Vector3.LerpUnclamped(i == 0 ? Vector3.zero : offsets[i - 1], offsets[i], s - i);
			});
			return t.SetEase(Ease.Linear);
		}

		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			// gizmoColor is ignored here and in DOLocalPath; in DOTween it sets the colour the
			// path gizmo is drawn in within the editor's Scene view.
			return PathTween(target, path, duration, pathType, pathMode, resolution, false);
		}

		public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			return PathTween(target, path, duration, pathType, pathMode, resolution, true);
		}

		static Tweener PathTween(Transform target, Vector3[] wps, float duration, PathType type, PathMode mode, int resolution, bool local)
		{
			var p = new Path(type, (Vector3[])wps.Clone(), type == PathType.Linear ? 1 : Mathf.Max(resolution, 1)) { orient = mode != PathMode.Ignore };
			var t = new Tweener(target, duration, () => p.Build(local ? target.localPosition : target.position), e => p.Apply(target, e, local));
			t.m_Path = p;
			return t;
		}

		internal static Vector3 Keep(Vector3 v, Vector3 current, AxisConstraint axes)
		{
			if ((axes & AxisConstraint.X) != 0) v.x = current.x;
			if ((axes & AxisConstraint.Y) != 0) v.y = current.y;
			if ((axes & AxisConstraint.Z) != 0) v.z = current.z;
			return v;
		}

		static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v; }

		static Vector3 RandomDirection()
		{
			Vector3 v = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
			return v.sqrMagnitude > 1e-4f ? v.normalized : Vector3.up;
		}
	}
}

namespace DG.Tweening.Plugins.Core.PathCore
{
	// Waypoint 0 is where the target stands when the tween starts (added unless the first given waypoint is already there).
	public class Path
	{
		internal bool closed, orient;
		internal AxisConstraint lockPosition, lockRotation;
		internal float lookAhead = -1;
		internal float[] wpPerc = new float[1];
		readonly PathType m_Type;
		readonly Vector3[] m_Wps;
		readonly int m_Resolution;
		readonly List<Vector3> m_Samples = new List<Vector3>();
		readonly List<float> m_Lengths = new List<float>();

		internal Path(PathType type, Vector3[] wps, int resolution) { m_Type = type; m_Wps = wps; m_Resolution = resolution; }

		// Samples the curve and returns its length.
		internal float Build(Vector3 start)
		{
			var pts = new List<Vector3>();
			if (m_Wps.Length == 0 || (m_Wps[0] - start).sqrMagnitude > 1e-6f) pts.Add(start);
			pts.AddRange(m_Wps);
			if (closed && pts.Count > 1) pts.Add(pts[0]);
			int n = pts.Count;
			wpPerc = new float[n];
			m_Samples.Clear(); m_Lengths.Clear();
			m_Samples.Add(pts[0]); m_Lengths.Add(0);
			for (int i = 0; i + 1 < n; i++)
			{
				Vector3 p0 = i > 0 ? pts[i - 1] : closed && n > 2 ? pts[n - 2] : pts[i];
				Vector3 p3 = i + 2 < n ? pts[i + 2] : closed && n > 2 ? pts[1] : pts[i + 1];
				for (int k = 1; k <= m_Resolution; k++)
				{
					float t = (float)k / m_Resolution;
					Vector3 p = m_Type == PathType.Linear ? pts[i + 1] : CatmullRom(p0, pts[i], pts[i + 1], p3, t);
					m_Lengths.Add(m_Lengths[m_Lengths.Count - 1] + Vector3.Distance(m_Samples[m_Samples.Count - 1], p));
					m_Samples.Add(p);
				}
				wpPerc[i + 1] = m_Lengths[m_Lengths.Count - 1];
			}
			float length = m_Lengths[m_Lengths.Count - 1];
			for (int i = 0; i < n; i++) wpPerc[i] = length > 0 ? wpPerc[i] / length : (i == 0 ? 0 : 1);
			return length;
		}

		static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
		{
			return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
		}

		internal Vector3 GetPoint(float perc)
		{
			float d = Mathf.Clamp01(perc) * m_Lengths[m_Lengths.Count - 1];
			int i = m_Lengths.BinarySearch(d);
			if (i >= 0) return m_Samples[i];
			i = ~i;
			if (i >= m_Samples.Count) return m_Samples[m_Samples.Count - 1];
			float seg = m_Lengths[i] - m_Lengths[i - 1];
			return Vector3.Lerp(m_Samples[i - 1], m_Samples[i], seg > 0 ? (d - m_Lengths[i - 1]) / seg : 1);
		}

		internal void Apply(Transform target, float perc, bool local)
		{
			Vector3 pos = ShortcutExtensions.Keep(GetPoint(perc), local ? target.localPosition : target.position, lockPosition);
			if (local) target.localPosition = pos; else target.position = pos;
			if (!orient || lookAhead < 0) return;
			float ahead = perc + lookAhead;
			if (closed) ahead -= Mathf.Floor(ahead);
			Vector3 dir = GetPoint(ahead) - pos;
			if (dir.sqrMagnitude < 1e-8f) dir = pos - GetPoint(perc - lookAhead);
			if (dir.sqrMagnitude < 1e-8f) return;
			Quaternion current = local ? target.localRotation : target.rotation;
			Quaternion look = Quaternion.Euler(ShortcutExtensions.Keep(Quaternion.LookRotation(dir).eulerAngles, current.eulerAngles, lockRotation));
			if (local) target.localRotation = look; else target.rotation = look;
		}
	}
}
