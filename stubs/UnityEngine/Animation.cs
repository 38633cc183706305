// Stand-in for UnityEngine's animation: Animator state machines and legacy Animation keep states and clip time, fire animation events and tell state machine behaviours; no pose is sampled.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

	public sealed class AnimationEvent
	{
		public string functionName = "", stringParameter = "";
		public float floatParameter, time;
		public int intParameter;
		public Object objectReferenceParameter;

		// Calls the function on the object's scripts with the parameter its signature asks for.
		internal void Fire(GameObject go)
		{
			bool found = false;
			foreach (var mb in go.GetComponents<MonoBehaviour>())
			{
				var m = PlayerLoop.FindMethod(mb.GetType(), functionName);
				if (m == null || !mb.isActiveAndEnabled) continue;
				var ps = m.GetParameters();
				Type t = ps.Length == 0 ? null : ps[0].ParameterType;
				object arg = t == null ? null : t == typeof(string) ? stringParameter : t == typeof(float) ? floatParameter : t == typeof(int) ? intParameter
					: t == typeof(AnimationEvent) ? this : (object)objectReferenceParameter;
				found |= PlayerLoop.Message(mb, functionName, arg, true);
			}
			if (!found) Debug.LogError("AnimationEvent '" + functionName + "' on object '" + go.name + "' has no receiver!");
		}

		// Fires the events whose time lies in [from, to) of a clip's time line; a clip that does not loop also fires its end events when `to` reaches the end.
		internal static void FireBetween(AnimationClip clip, float from, float to, GameObject go)
		{
			if (clip == null || to <= from) return;
			float len = clip.length;
			foreach (var e in clip.m_Events.ToArray())
			{
				if (clip.isLooping && len > 0)
				{
					for (int k = Math.Max(0, (int)(from / len) - 1); k * len + e.time < to; k++)
						if (k * len + e.time >= from && e.time < len) e.Fire(go);
				}
				else if (e.time < len ? e.time >= from && e.time < to : from < len && to >= len) e.Fire(go);
			}
		}
	}

	/// <summary>A clip keeps its length, wrap mode and events. As a `.asset` description: `type: AnimationClip`, `length: 1.5`, `wrapMode: Loop`.</summary>
	public sealed class AnimationClip : Object
	{
		internal List<AnimationEvent> m_Events = new List<AnimationEvent>();
		public float length { get; internal set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public bool isLooping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }
		public AnimationEvent[] events { get { return m_Events.ToArray(); } set { m_Events = new List<AnimationEvent>(value ?? new AnimationEvent[0]); } }
		public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
		internal override Object CloneAsset() { var c = (AnimationClip)base.CloneAsset(); c.m_Events = new List<AnimationEvent>(m_Events); return c; }
	}

	/// <summary>
	/// An animator controller: one state a clip (the state's name), the first state the default one. As a `.asset` description:
	/// `type: RuntimeAnimatorController`, `states: idle 1 loop; run01 0.8 loop speed=1.2; die 1.2 event=1.2:AnimeCallBack:die_end` (name, clip length in
	/// seconds, then flags: `loop`, `speed=x`, any number of `event=time:function[:parameter]`), and `behaviours: TypeName, TypeName` for the
	/// StateMachineBehaviours every animator of it runs on all its states.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		internal sealed class State
		{
			public string name;
			public int hash, fullHash;
			public float speed = 1f;
			public AnimationClip clip;
		}
		internal readonly List<State> m_States = new List<State>();
		internal readonly List<Type> m_Behaviours = new List<Type>();

		public AnimationClip[] animationClips { get { return m_States.Select(s => s.clip).Distinct().ToArray(); } }

		internal string states
		{
			set
			{
				var inv = CultureInfo.InvariantCulture;
				foreach (var spec in value.Split(';'))
				{
					var parts = spec.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length == 0) continue;
					var clip = new AnimationClip { name = parts[0], length = parts.Length > 1 ? float.Parse(parts[1], inv) : 1f };
					var s = new State { name = parts[0], hash = Animator.StringToHash(parts[0]), fullHash = Animator.StringToHash("Base Layer." + parts[0]), clip = clip };
					foreach (var flag in parts.Skip(2))
					{
						if (flag == "loop") clip.wrapMode = WrapMode.Loop;
						else if (flag.StartsWith("speed=")) s.speed = float.Parse(flag.Substring(6), inv);
						else if (flag.StartsWith("event="))
						{
							var ev = flag.Substring(6).Split(new[] { ':' }, 3);
							var e = new AnimationEvent { time = float.Parse(ev[0], inv), functionName = ev[1], stringParameter = ev.Length > 2 ? ev[2] : "" };
							if (ev.Length > 2 && float.TryParse(ev[2], NumberStyles.Float, inv, out var f)) { e.floatParameter = f; e.intParameter = (int)f; }
							clip.AddEvent(e);
						}
					}
					m_States.Add(s);
				}
			}
		}
		internal string behaviours
		{
			set
			{
				foreach (var n in value.Split(',').Select(x => x.Trim()).Where(x => x.Length > 0))
					m_Behaviours.Add(AssetFiles.FindType(n) ?? throw new Exception("Unknown StateMachineBehaviour " + n));
			}
		}
		internal State Find(int hash) { return m_States.Find(s => s.hash == hash || s.fullHash == hash); }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public struct AnimatorStateInfo
	{
		internal int m_Short, m_Full;
		internal float m_Time, m_Length, m_Speed;
		internal bool m_Loop;
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_Full || h == m_Short; }
		public float normalizedTime { get { return m_Length > 0 ? m_Time / m_Length : 0f; } }
		public float length { get { return m_Length; } }
		public float speed { get { return m_Speed; } }
		public bool loop { get { return m_Loop; } }
	}

	public struct AnimatorClipInfo
	{
		internal AnimationClip m_Clip;
		public AnimationClip clip { get { return m_Clip; } }
		/// <summary>
		/// Always 1 here, as one state plays at a time with no blending; Unity reports each clip's
		/// share of the blend.
		/// </summary>
		public float weight { get { return 1f; } }
	}

	// One layer: the current state's clip time advances with Time.deltaTime * speed in the player loop's Update.
	public class Animator : Behaviour
	{
		[SerializeField] RuntimeAnimatorController m_Controller;
		[SerializeField] AnimatorCullingMode m_CullingMode;
		RuntimeAnimatorController.State m_State;
		float m_Time;
		List<StateMachineBehaviour> m_Behaviours;
		readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();

		public float speed { get; set; } = 1f;
		public AnimatorCullingMode cullingMode { get { return m_CullingMode; } set { m_CullingMode = value; } }
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; m_Behaviours = null; m_State = null; }
		}

		public static int StringToHash(string name)
		{
			var crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
			crc.Update(Encoding.UTF8.GetBytes(name ?? ""));
			return (int)crc.Value;
		}

		List<StateMachineBehaviour> Behaviours()
		{
			if (m_Behaviours == null)
				m_Behaviours = m_Controller == null ? new List<StateMachineBehaviour>() : m_Controller.m_Behaviours.Select(t => (StateMachineBehaviour)ScriptableObject.CreateInstance(t)).ToList();
			return m_Behaviours;
		}
		public T GetBehaviour<T>() where T : StateMachineBehaviour { return Behaviours().OfType<T>().FirstOrDefault(); }
		public T[] GetBehaviours<T>() where T : StateMachineBehaviour { return Behaviours().OfType<T>().ToArray(); }

		AnimatorStateInfo Info(RuntimeAnimatorController.State s)
		{
			if (s == null) return default(AnimatorStateInfo);
			return new AnimatorStateInfo { m_Short = s.hash, m_Full = s.fullHash, m_Time = m_Time, m_Length = s.clip.length, m_Speed = s.speed, m_Loop = s.clip.isLooping };
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { Ensure(); return Info(m_State); }
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			Ensure();
			return m_State == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { m_Clip = m_State.clip } };
		}
		/// <summary>
		/// The layer index is ignored, and any state of the controller counts, by its short hash or
		/// by its hash with the "Base Layer." prefix.
		/// </summary>
		public bool HasState(int layerIndex, int stateID) { return m_Controller != null && m_Controller.Find(stateID) != null; }

		void Ensure() { if (m_State == null && m_Controller != null && m_Controller.m_States.Count > 0) Enter(m_Controller.m_States[0], 0f); }
		void Enter(RuntimeAnimatorController.State s, float normalizedTime)
		{
			var old = m_State;
			if (old != null) foreach (var b in Behaviours().ToArray()) b.OnStateExit(this, Info(old), 0);
			m_State = s;
			m_Time = normalizedTime * s.clip.length;
			foreach (var b in Behaviours().ToArray()) b.OnStateEnter(this, Info(s), 0);
		}
		void GoTo(int hash, float normalizedTime)
		{
			var s = m_Controller?.Find(hash);
			if (s == null) { Debug.LogWarning("Animator.GotoState: State could not be found"); return; }
			if (s == m_State && float.IsNegativeInfinity(normalizedTime)) return;
			Enter(s, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { GoTo(StringToHash(stateName), normalizedTime); }
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { GoTo(stateNameHash, normalizedTime); }
		// Transitions are instant here: the state changes at once.
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { GoTo(StringToHash(stateName), normalizedTimeOffset); }
		public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { GoTo(stateHashName, normalizedTimeOffset); }

		/// <summary>
		/// Any name is stored whether or not the controller declares it, and no transition ever
		/// reads it; Unity warns about a parameter the controller does not have.
		/// </summary>
		public void SetFloat(string name, float value) { m_Params[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_Params[id] = value; }
		public float GetFloat(string name) { return m_Params.TryGetValue(StringToHash(name), out var v) && v is float f ? f : 0f; }

		// Back to the default state with the parameters cleared.
		public void Rebind() { m_Params.Clear(); m_State = null; m_Time = 0; Ensure(); }
		/// <summary>
		/// Does nothing here; in Unity it ends the animator's recorder playback mode.
		/// </summary>
		public void StopPlayback() { }

		// The default state is entered on the first update or query; disabling forgets the state, as Unity does.
		void OnDisable() { m_State = null; m_Time = 0; }
		void Update() { Update(Time.deltaTime); }
		/// <summary>
		/// Unity's manual Update also samples the pose; here it only advances the state's time,
		/// fires events and calls OnStateUpdate, as the player loop's Update does.
		/// </summary>
		public void Update(float deltaTime)
		{
			Ensure();
			if (m_State == null) return;
			var s = m_State;
			float from = m_Time;
			m_Time += deltaTime * speed * s.speed;
			AnimationEvent.FireBetween(s.clip, from, m_Time, gameObject);
			if (m_State == s) foreach (var b in Behaviours().ToArray()) b.OnStateUpdate(this, Info(s), 0);
		}
	}

	public sealed class AnimationState
	{
		internal float m_Time;
		internal bool m_Enabled;
		internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; wrapMode = clip.wrapMode; }
		public string name { get; set; }
		public AnimationClip clip { get; }
		public float length { get { return clip.length; } }
		public float speed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public float time { get { return m_Time; } set { m_Time = value; } }
		public float normalizedTime { get { return length > 0 ? m_Time / length : 0f; } set { m_Time = value * length; } }
	}

	// Legacy animation: named clip states whose time runs in Update; a clip that does not loop stops at its end, then a queued one starts.
	public partial class Animation : Behaviour
	{
		[SerializeField] AnimationClip m_Clip;
		[SerializeField] internal AnimationClip[] clips = new AnimationClip[0];
		[SerializeField] bool m_PlayAutomatically = true;
		[SerializeField] WrapMode m_WrapMode;
		List<AnimationState> m_States;
		readonly Queue<string> m_Queue = new Queue<string>();

		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

		List<AnimationState> States()
		{
			if (m_States == null)
			{
				m_States = new List<AnimationState>();
				foreach (var c in clips.Concat(new[] { m_Clip })) if (c != null && m_States.All(s => s.name != c.name)) m_States.Add(new AnimationState(c.name, c));
			}
			return m_States;
		}
		public AnimationState this[string name] { get { return States().Find(s => s.name == name); } }
		public AnimationClip GetClip(string name) { return this[name]?.clip; }
		public bool isPlaying { get { return States().Any(s => s.m_Enabled); } }

		public bool Play() { return m_Clip != null && Play(m_Clip.name); }
		public bool Play(string animation)
		{
			var st = this[animation];
			if (st == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (var s in States()) if (s != st) s.m_Enabled = false;
			if (!st.m_Enabled) st.m_Time = 0;
			st.m_Enabled = true;
			return true;
		}
		/// <summary>
		/// The fade length is ignored: the state switches at once, where Unity blends the weights
		/// over that time.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		/// <summary>
		/// Unity queues a copy of the state and returns that copy; here the name is queued and the
		/// named state itself is returned, so it restarts from zero when it is dequeued.
		/// </summary>
		public AnimationState PlayQueued(string animation)
		{
			if (!isPlaying) Play(animation); else m_Queue.Enqueue(animation);
			return this[animation];
		}
		public void Stop() { foreach (var s in States()) { s.m_Enabled = false; s.m_Time = 0; } m_Queue.Clear(); }
		public void Stop(string name) { var s = this[name]; if (s != null) { s.m_Enabled = false; s.m_Time = 0; } }
		public void Rewind() { foreach (var s in States()) s.m_Time = 0; }
		public void Rewind(string name) { var s = this[name]; if (s != null) s.m_Time = 0; }

		void OnEnable() { if (m_PlayAutomatically && !isPlaying) Play(); }
		void Update()
		{
			foreach (var s in States().ToArray())
			{
				if (!s.m_Enabled) continue;
				float from = s.m_Time;
				s.m_Time += Time.deltaTime * s.speed;
				AnimationEvent.FireBetween(s.clip, from, s.m_Time, gameObject);
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : m_WrapMode;
				if (w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever && s.m_Time >= s.length) { s.m_Enabled = false; s.m_Time = 0; }
			}
			if (!isPlaying && m_Queue.Count > 0) Play(m_Queue.Dequeue());
		}
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	// Evaluates by straight lines between its keys, holding the end values outside them.
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
		public float Evaluate(float time)
		{
			// The keys' tangents are not used here, while Unity shapes the curve between keys by
			// them.
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return b.time > a.time ? Mathf.LerpUnclamped(a.value, b.value, (time - a.time) / (b.time - a.time)) : b.value;
				}
			return keys[keys.Length - 1].value;
		}
	}
}
