// Stand-in for UnityEngine's audio and video players: nothing is heard or shown; sources and players keep their state and play time, and raise their events as the clip's length passes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A clip is known by name and length. As a `.asset` description: `type: AudioClip`, `length: 2.5` (seconds).</summary>
	public sealed class AudioClip : Object
	{
		public float length { get; internal set; } = 1f;
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		/// <summary>While set, no audio source's play time runs.</summary>
		public static bool pause { get; set; }
	}

	// Play time runs in unscaled time at the source's pitch; a clip that does not loop stops at its end.
	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f, m_Pitch = 1f;
		[SerializeField] bool m_Loop, m_Mute, m_PlayOnAwake = true;
		bool m_Playing, m_Paused;
		float m_Time;
		readonly List<float> m_OneShots = new List<float>();

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public bool isPlaying { get { return (m_Playing && !m_Paused) || m_OneShots.Count > 0; } }
		public float time { get { return m_Time; } set { m_Time = Mathf.Max(0, value); } }

		public void Play()
		{
			if (m_Clip == null) return;
			m_Playing = true; m_Paused = false; m_Time = 0;
		}
		public void Stop() { m_Playing = m_Paused = false; m_Time = 0; m_OneShots.Clear(); }
		public void Pause() { if (m_Playing) m_Paused = true; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) m_OneShots.Add(clip.length); }

		void OnEnable() { if (m_PlayOnAwake) Play(); }
		void OnDisable() { Stop(); }
		void Update()
		{
			if (AudioListener.pause) return;
			float dt = Time.unscaledDeltaTime * Mathf.Abs(m_Pitch);
			for (int i = m_OneShots.Count - 1; i >= 0; i--) if ((m_OneShots[i] -= dt) <= 0) m_OneShots.RemoveAt(i);
			if (!m_Playing || m_Paused || m_Clip == null) return;
			m_Time += dt;
			if (m_Time < m_Clip.length) return;
			if (m_Loop && m_Clip.length > 0) m_Time %= m_Clip.length;
			else Stop();
		}
	}
}

namespace UnityEngine.Video
{
	public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }
	public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }
	public enum VideoSource { VideoClip, Url }

	/// <summary>A clip is known by its length. As a `.asset` description: `type: VideoClip`, `length: 1` (seconds).</summary>
	public sealed class VideoClip : Object
	{
		public double length { get; internal set; } = 1;
	}

	// After Play, `started` comes on a later frame, then `loopPointReached` once the clip's length has passed in unscaled time
	// (a url has no known length: it ends at once); with no clip and no url, `errorReceived` comes instead.
	public sealed class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);
		public delegate void ErrorEventHandler(VideoPlayer source, string message);
		public event EventHandler started, loopPointReached, prepareCompleted;
		public event ErrorEventHandler errorReceived;

		[SerializeField] VideoClip m_Clip;
		[SerializeField] string m_Url = "";
		[SerializeField] VideoSource m_Source;
		[SerializeField] bool m_Looping, m_PlayOnAwake = true, m_WaitForFirstFrame = true;
		[SerializeField] RenderTexture m_TargetTexture;
		[SerializeField] VideoRenderMode m_RenderMode = VideoRenderMode.RenderTexture;
		[SerializeField] VideoAudioOutputMode m_AudioOutputMode = VideoAudioOutputMode.Direct;
		bool m_Playing, m_Paused, m_Prepared, m_StartPending, m_PrepPending, m_Requested;
		int m_RequestFrame;
		double m_Time;

		public VideoClip clip { get { return m_Clip; } set { m_Clip = value; m_Source = VideoSource.VideoClip; } }
		public string url { get { return m_Url; } set { m_Url = value ?? ""; m_Source = VideoSource.Url; } }
		public VideoSource source { get { return m_Source; } set { m_Source = value; } }
		public bool isLooping { get { return m_Looping; } set { m_Looping = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public bool waitForFirstFrame { get { return m_WaitForFirstFrame; } set { m_WaitForFirstFrame = value; } }
		public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
		public VideoRenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
		public VideoAudioOutputMode audioOutputMode { get { return m_AudioOutputMode; } set { m_AudioOutputMode = value; } }
		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public double time { get { return m_Time; } set { m_Time = value; } }
		double Length { get { return m_Source == VideoSource.VideoClip ? (m_Clip != null ? m_Clip.length : 0) : 0; } }
		bool HasSource { get { return m_Source == VideoSource.VideoClip ? m_Clip != null : m_Url.Length > 0; } }

		public void Prepare() { m_Requested = true; m_RequestFrame = Time.frameCount; if (!m_Prepared) m_PrepPending = true; }
		public void Play()
		{
			m_Requested = true; m_RequestFrame = Time.frameCount;
			if (m_Paused) { m_Paused = false; return; }
			if (m_Playing) return;
			m_Playing = true; m_StartPending = true; m_Time = 0;
			if (!m_Prepared) m_PrepPending = true;
		}
		public void Pause() { m_Requested = true; if (m_Playing) m_Paused = true; }
		public void Stop() { m_Requested = true; m_Playing = m_Paused = m_StartPending = m_Prepared = false; m_Time = 0; }

		// Play on awake takes effect on the first frame, when the caller has set the clip.
		void Start() { if (m_PlayOnAwake && !m_Requested) Play(); }
		void OnDisable() { Stop(); }
		void Update()
		{
			if (Time.frameCount <= m_RequestFrame) return;
			if (m_PrepPending)
			{
				m_PrepPending = false;
				if (!HasSource) { m_Playing = m_StartPending = false; errorReceived?.Invoke(this, "VideoPlayer has no clip or url to play."); return; }
				m_Prepared = true;
				prepareCompleted?.Invoke(this);
			}
			if (!m_Playing || m_Paused) return;
			if (m_StartPending) { m_StartPending = false; started?.Invoke(this); return; }
			m_Time += Time.unscaledDeltaTime;
			if (m_Time < Length) return;
			if (m_Looping) m_Time = Length > 0 ? m_Time % Length : 0;
			else { m_Playing = false; m_Time = 0; }
			loopPointReached?.Invoke(this);
		}
	}
}
