// Stand-in for UnityEngine's MonoBehaviour, coroutines and yield instructions, and the player loop that drives them frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs coroutines, Invoke calls and the frame loop. StartCoroutine takes the first step at
	/// once and keeps the Coroutine on its owner's list. PlayerLoop.Step then sends Start, Update
	/// and LateUpdate by reflection and resumes each listed coroutine whose yield is ready. Nested
	/// IEnumerators run on a stack inside one Coroutine.
	/// </summary>
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float m_Until;
		public WaitForSecondsRealtime(float time) { m_Until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_Until; } }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal readonly MonoBehaviour m_Owner;
		internal object m_Wait;
		internal float m_WaitUntil;
		internal bool m_Done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Stack.Push(routine); }

		// Runs until the next yield that has to wait; false when the routine is over.
		internal bool Step()
		{
			while (m_Stack.Count > 0)
			{
				IEnumerator top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); m_Stack.Clear(); break; }
				if (m_Done) return false;
				if (!more) { m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { m_Stack.Push(nested); continue; }
				m_Wait = y;
				if (y is WaitForSeconds w) m_WaitUntil = Time.time + w.m_Seconds;
				return true;
			}
			m_Done = true;
			return false;
		}

		internal bool Ready(bool endOfFrame)
		{
			object w = m_Wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			// A coroutine started during Update that yields null gets resumed by the pass that
			// follows Update in that same frame, whereas Unity resumes it only in the next frame.
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= m_WaitUntil;
			if (w is Coroutine c) return c.m_Done;
			if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
			// WaitForFixedUpdate has no case and no isDone, so it resumes like null; this stub has
			// no fixed-update step and never sends FixedUpdate.
			var isDone = w.GetType().GetProperty("isDone");
			if (isDone != null) return (bool)isDone.GetValue(w);
			return true;
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
		internal readonly List<KeyValuePair<string, float[]>> m_Invokes = new List<KeyValuePair<string, float[]>>();

		/// <summary>
		/// Unlike Unity, which logs an error when the GameObject is inactive, this stub starts and
		/// steps the coroutine whatever the owner's state.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine(this, routine);
			if (c.Step()) m_Coroutines.Add(c);
			return c;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = PlayerLoop.FindMethod(GetType(), methodName);
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return StartCoroutine(routine);
		}
		public void StopCoroutine(Coroutine c) { if (c != null) { c.m_Done = true; m_Coroutines.Remove(c); } }
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in m_Coroutines.ToArray()) if (c.m_Stack.Count > 0 && c.m_Stack.ToArray()[c.m_Stack.Count - 1] == routine) StopCoroutine(c);
		}
		/// <summary>
		/// This matches any coroutine whose outermost iterator comes from a method of this name,
		/// however it was started, while Unity stops only coroutines started through the string
		/// overload.
		/// </summary>
		public void StopCoroutine(string methodName)
		{
			foreach (var c in m_Coroutines.ToArray())
				if (c.m_Stack.Count > 0 && c.m_Stack.ToArray()[c.m_Stack.Count - 1].GetType().Name.StartsWith("<" + methodName + ">")) StopCoroutine(c);
		}
		public void StopAllCoroutines() { foreach (var c in m_Coroutines) c.m_Done = true; m_Coroutines.Clear(); }

		public void Invoke(string methodName, float time) { m_Invokes.Add(new KeyValuePair<string, float[]>(methodName, new[] { Time.time + time, -1f })); }
		public void CancelInvoke() { m_Invokes.Clear(); }
		public void CancelInvoke(string methodName) { m_Invokes.RemoveAll(p => p.Key == methodName); }
		public bool IsInvoking() { return m_Invokes.Count > 0; }
		public bool IsInvoking(string methodName) { return m_Invokes.Exists(p => p.Key == methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		/// <summary>
		/// Unlike Unity, which leaves the name empty and sends Awake and OnEnable, this stub names
		/// the instance after its type and sends neither.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { var o = (ScriptableObject)Activator.CreateInstance(type, true); o.name = type.Name; return o; }
	}

	// The part of the Unity player that runs frames: Start, Update, coroutines, Invoke, LateUpdate, end of frame, then destruction.
	public static class PlayerLoop
	{
		static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		static readonly HashSet<Behaviour> s_Started = new HashSet<Behaviour>();
		static readonly List<KeyValuePair<Object, float>> s_Destroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<KeyValuePair<int, Action>> s_Later = new List<KeyValuePair<int, Action>>();

		/// <summary>Stand-in only: runs an action at the end of the frame that comes n frames from now (n = 0: this frame).</summary>
		public static void AfterFrames(int n, Action action) { lock (s_Later) s_Later.Add(new KeyValuePair<int, Action>(Time.frameCount + n, action)); }

		internal static void Register(Behaviour b) { if (!s_Behaviours.Contains(b)) s_Behaviours.Add(b); }
		internal static void Unregister(Behaviour b) { s_Behaviours.Remove(b); s_Started.Remove(b); }
		internal static void ScheduleDestroy(Object o, float t) { s_Destroy.Add(new KeyValuePair<Object, float>(o, Time.time + Math.Max(0, t))); }

		internal static MethodInfo FindMethod(Type t, string name)
		{
			lock (s_Methods)
			{
				if (s_Methods.TryGetValue((t, name), out var m)) return m;
				for (Type b = t; b != null && m == null; b = b.BaseType)
					foreach (var mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; if (mi.GetParameters().Length == 0) break; }
				return s_Methods[(t, name)] = m;
			}
		}

		// Calls a message method by name, as Unity does (any visibility, no or one argument); an exception is logged, not thrown.
		internal static bool Message(Behaviour target, string name, object arg = null, bool withArg = false)
		{
			var m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			try
			{
				var ps = m.GetParameters();
				object r = m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
				if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		/// <summary>Stand-in only: runs one frame of the given length in seconds.</summary>
		public static void Step(float deltaTime)
		{
			Time.BeginFrame(deltaTime);
			foreach (var b in s_Behaviours.ToArray())
				if (b.isActiveAndEnabled && s_Started.Add(b)) Message(b, "Start");
			Input.BeginFrame();
			SendMouseEvents();
			foreach (var b in s_Behaviours.ToArray())
				if (b.isActiveAndEnabled && s_Started.Contains(b)) Message(b, "Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (var b in s_Behaviours.ToArray())
				if (b.isActiveAndEnabled && s_Started.Contains(b)) Message(b, "LateUpdate");
			RunCoroutines(true);
			KeyValuePair<int, Action>[] due;
			lock (s_Later) { due = s_Later.Where(p => p.Key <= Time.frameCount).ToArray(); s_Later.RemoveAll(p => p.Key <= Time.frameCount); }
			foreach (var p in due) { try { p.Value(); } catch (Exception e) { Debug.LogException(e); } }
			foreach (var d in s_Destroy.ToArray())
				if (d.Value <= Time.time) { s_Destroy.Remove(d); Object.DestroyImmediate(d.Key); }
			Input.EndFrame();
			Time.EndFrame();
		}

		static GameObject s_MouseTarget;
		// OnMouseDown/OnMouseDrag/OnMouseUp for the collider under the pointer, seen from the main camera (boxes, and 2D boxes in their object's plane).
		static void SendMouseEvents()
		{
			if (Input.GetMouseButtonDown(0))
			{
				s_MouseTarget = null;
				Camera cam = Camera.main;
				if (cam == null) return;
				Ray ray = cam.ScreenPointToRay(Input.mousePosition);
				float best = float.MaxValue;
				if (Physics.Raycast(ray, out RaycastHit hit)) { s_MouseTarget = hit.collider.gameObject; best = hit.distance; }
				foreach (var box in Object.FindObjectsOfType<BoxCollider2D>())
				{
					Transform t = box.transform;
					if (!new Plane(t.forward, t.position).Raycast(ray, out float enter) || enter >= best) continue;
					Vector3 local = t.InverseTransformPoint(ray.GetPoint(enter));
					if (Math.Abs(local.x) <= box.size.x / 2 && Math.Abs(local.y) <= box.size.y / 2) { s_MouseTarget = box.gameObject; best = enter; }
				}
				if (s_MouseTarget != null) s_MouseTarget.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			}
			else if (Input.GetMouseButton(0) && s_MouseTarget != null) s_MouseTarget.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
			if (Input.GetMouseButtonUp(0) && s_MouseTarget != null) { s_MouseTarget.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver); s_MouseTarget = null; }
		}

		static void RunInvokes()
		{
			foreach (var b in s_Behaviours.ToArray())
			{
				if (!(b is MonoBehaviour mb) || mb.m_Invokes.Count == 0 || !b.isActiveAndEnabled) continue;
				foreach (var inv in mb.m_Invokes.ToArray())
				{
					if (inv.Value[0] > Time.time || !mb.m_Invokes.Contains(inv)) continue;
					if (inv.Value[1] < 0) mb.m_Invokes.Remove(inv); else inv.Value[0] += Math.Max(inv.Value[1], 1e-4f);
					Message(mb, inv.Key);
				}
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var b in s_Behaviours.ToArray())
			{
				if (!(b is MonoBehaviour mb) || mb.m_Coroutines.Count == 0) continue;
				foreach (var c in mb.m_Coroutines.ToArray())
				{
					if (c.m_Done) { mb.m_Coroutines.Remove(c); continue; }
					if (c.Ready(endOfFrame) && !c.Step()) mb.m_Coroutines.Remove(c);
				}
			}
		}

		/// <summary>Stand-in only: sends OnApplicationPause / OnApplicationFocus to every live behaviour.</summary>
		public static void SendPause(bool paused)
		{
			foreach (var b in s_Behaviours.ToArray())
			{
				Message(b, "OnApplicationPause", paused, true);
				Message(b, "OnApplicationFocus", !paused, true);
			}
		}
		internal static void SendQuit() { foreach (var b in s_Behaviours.ToArray()) Message(b, "OnApplicationQuit"); }

		/// <summary>Stand-in only: destroys every object and forgets all state, as a fresh player start.</summary>
		public static void Reset()
		{
			foreach (var go in GameObject.s_All.ToArray()) if (go.transform.parent == null) Object.DestroyImmediate(go);
			s_Behaviours.Clear(); s_Started.Clear(); s_Destroy.Clear();
			AssetBundle.UnloadAll();
			lock (s_Later) s_Later.Clear();
			Time.Reset();
			Input.Reset();
			s_MouseTarget = null;
			Application.ResetQuit();
		}
	}
}
