// Stand-in for DOTween's tween core: tweens that run over frames (driven by a hidden "[DOTween]" updater), with eases, speed-based timing, waypoints and callbacks.
using System;
using System.Collections.Generic;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// Only a few of DOTween's eases exist in this stub; DOTween itself offers many more, such as
	/// the Expo, Back, Elastic and Bounce families.
	/// </summary>
	public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, INTERNAL_Custom }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D }
	[Flags] public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8 }
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);

	// A tween reads its start values when it first runs (or is first asked for its duration), then writes the value at each eased progress.
	public class Tween
	{
		public float timeScale = 1f;
		internal float m_Duration, m_Position;
		internal bool m_SpeedBased, m_Started, m_Playing = true, m_Complete, m_Killed;
		internal Ease m_Ease = Ease.OutQuad;
		internal AnimationCurve m_Curve;
		internal TweenCallback m_OnComplete;
		internal TweenCallback<int> m_OnWaypointChange;
		internal Path m_Path;
		int m_Waypoint = -1;
		readonly UnityEngine.Object m_Target;
		readonly Func<float> m_Setup;   // reads the start values; returns the distance a speed-based tween covers
		readonly Action<float> m_Apply; // writes the value at an eased progress (0..1)

		internal Tween(UnityEngine.Object target, float duration, Func<float> setup, Action<float> apply)
		{
			m_Target = target; m_Duration = duration; m_Setup = setup; m_Apply = apply;
			DOTweenComponent.Add(this);
		}

		public float fullPosition { get { return m_Position; } set { Goto(value, m_Playing); } }
		/// <summary>
		/// includeLoops is ignored, because this stub has no loops. Asking for the duration also
		/// starts the tween here, so a speed-based tween already returns its time in seconds.
		/// DOTween instead returns the unconverted speed value until the tween has started.
		/// </summary>
		public float Duration(bool includeLoops = true) { Startup(); return m_Duration; }
		public void ForceInit() { Startup(); }
		public void Pause() { m_Playing = false; }
		public void Play() { if (!m_Killed && !m_Complete) m_Playing = true; }
		/// <summary>
		/// includeDelay is ignored, because tweens in this stub have no delay, while DOTween's
		/// Restart can also replay the delay.
		/// </summary>
		public void Restart(bool includeDelay = true)
		{
			if (m_Killed) return;
			m_Complete = false; m_Waypoint = -1;
			Goto(0, true);
		}
		public void Kill(bool complete = false)
		{
			if (m_Killed) return;
			if (complete && !m_Complete) Goto(m_Duration, false);
			m_Killed = true; m_Playing = false;
		}
		public void GotoWaypoint(int waypointIndex, bool andPlay = false)
		{
			if (!Startup() || m_Path == null) return;
			Goto(m_Path.wpPerc[Mathf.Clamp(waypointIndex, 0, m_Path.wpPerc.Length - 1)] * m_Duration, andPlay);
		}

		bool Startup()
		{
			if (m_Killed) return false;
			if (m_Target == null) { Kill(); return false; }
			if (m_Started) return true;
			m_Started = true;
			float distance = m_Setup();
			if (m_SpeedBased) m_Duration = m_Duration > 0 ? distance / m_Duration : float.PositiveInfinity;
			return true;
		}

		internal void Update(float dt) { if (m_Playing && Startup()) Goto(m_Position + dt * timeScale, true); }

		void Goto(float position, bool andPlay)
		{
			if (!Startup()) return;
			m_Position = Mathf.Clamp(position, 0, m_Duration);
			m_Playing = andPlay;
			float t = m_Duration > 0 ? (float.IsInfinity(m_Duration) ? 0 : m_Position / m_Duration) : 1;
			float e = Evaluate(t);
			m_Apply(e);
			if (m_Path != null)
			{
				int wp = 0;
				while (wp + 1 < m_Path.wpPerc.Length && m_Path.wpPerc[wp + 1] <= e + 1e-4f) wp++;
				if (wp != m_Waypoint) { m_Waypoint = wp; Call(() => m_OnWaypointChange?.Invoke(wp)); }
			}
			if (m_Killed) return;
			if (m_Position < m_Duration) { m_Complete = false; return; }
			if (m_Complete) return;
			m_Complete = true; m_Playing = false;
			Call(() => m_OnComplete?.Invoke());
			Kill();
		}

		static void Call(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

		float Evaluate(float t)
		{
			const float H = Mathf.PI / 2;
			switch (m_Ease)
			{
				case Ease.InSine: return 1 - Mathf.Cos(t * H);
				case Ease.OutSine: return Mathf.Sin(t * H);
				case Ease.InOutSine: return 0.5f * (1 - Mathf.Cos(t * Mathf.PI));
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return t * (2 - t);
				case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
				case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
				case Ease.INTERNAL_Custom: return m_Curve != null ? m_Curve.Evaluate(t) : t;
				default: return t;
			}
		}
	}

	public class Tweener : Tween
	{
		internal Tweener(UnityEngine.Object target, float duration, Func<float> setup, Action<float> apply) : base(target, duration, setup, apply) { }
	}

	// Settings recorded once and given to tweens through SetAs.
	public class TweenParams
	{
		internal bool m_SpeedBased;
		internal Ease m_Ease = Ease.OutQuad;
		internal AnimationCurve m_Curve;
		internal TweenCallback m_OnComplete;
		internal TweenCallback<int> m_OnWaypointChange;

		public TweenParams SetSpeedBased(bool isSpeedBased = true) { m_SpeedBased = isSpeedBased; return this; }
		public TweenParams SetEase(Ease ease) { m_Ease = ease; return this; }
		public TweenParams SetEase(AnimationCurve animCurve) { m_Ease = Ease.INTERNAL_Custom; m_Curve = animCurve; return this; }
		public TweenParams OnComplete(TweenCallback action) { m_OnComplete = action; return this; }
		public TweenParams OnWaypointChange(TweenCallback<int> action) { m_OnWaypointChange = action; return this; }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }
		public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { if (!t.m_Started) t.m_SpeedBased = isSpeedBased; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
		public static T SetAs<T>(this T t, TweenParams p) where T : Tween
		{
			t.SetSpeedBased(p.m_SpeedBased);
			t.m_Ease = p.m_Ease; t.m_Curve = p.m_Curve;
			t.m_OnComplete = p.m_OnComplete; t.m_OnWaypointChange = p.m_OnWaypointChange;
			return t;
		}
		public static Tweener SetOptions(this Tweener t, bool closePath, AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None)
		{
			if (t.m_Path != null && !t.m_Started) { t.m_Path.closed = closePath; t.m_Path.lockPosition = lockPosition; t.m_Path.lockRotation = lockRotation; }
			return t;
		}
		public static Tweener SetLookAt(this Tweener t, float lookAhead)
		{
			if (t.m_Path != null) t.m_Path.lookAhead = Mathf.Max(lookAhead, 1e-4f);
			return t;
		}
	}

	// The hidden updater: one "[DOTween]" object that outlives scene loads and advances every live tween once a frame.
	sealed class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent s_Instance;
		static readonly List<Tween> s_Tweens = new List<Tween>();

		internal static void Add(Tween t)
		{
			s_Tweens.Add(t);
			if (s_Instance != null) return;
			var go = new GameObject("[DOTween]");
			DontDestroyOnLoad(go);
			s_Instance = go.AddComponent<DOTweenComponent>();
		}

		void Update()
		{
			foreach (var t in s_Tweens.ToArray()) if (!t.m_Killed) t.Update(Time.deltaTime);
			s_Tweens.RemoveAll(t => t.m_Killed);
		}
	}
}
