// Stand-in for UnityEngine's player services: Time, Debug, Application (paths from settings), Screen, Input (with injection), SystemInfo, LayerMask and the script attributes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
		internal static void BeginFrame(float dt)
		{
			unscaledDeltaTime = dt; unscaledTime += dt;
			deltaTime = dt * timeScale; time += deltaTime;
		}
		internal static void EndFrame() { frameCount++; }
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>Stand-in only: every line logged, for the host and tests to read.</summary>
		public static event Action<string, LogType> logged;
		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			lock (typeof(Debug)) (type == LogType.Log ? Console.Out : Console.Error).WriteLine((type == LogType.Log ? "" : type + ": ") + text);
			logged?.Invoke(text, type);
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		/// <summary>
		/// The context object is ignored in this stub, as in every overload that takes one; Unity
		/// uses it to highlight that object in the editor's console.
		/// </summary>
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception e) { Write(LogType.Exception, e); }
		/// <summary>
		/// DrawLine draws nothing in this stub; Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string Setting(string name, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return Path.GetFullPath(string.IsNullOrEmpty(v) ? fallback : v).Replace('\\', '/');
		}
		/// <summary>Settings: GAME_DATA_PATH (default ./Assets), GAME_PERSISTENT_PATH (default ./PersistentData), GAME_STREAMING_PATH (default dataPath/StreamingAssets).</summary>
		public static string dataPath { get; set; } = Setting("GAME_DATA_PATH", "Assets");
		public static string persistentDataPath { get { Directory.CreateDirectory(s_Persistent); return s_Persistent; } set { s_Persistent = value; } }
		static string s_Persistent = Setting("GAME_PERSISTENT_PATH", "PersistentData");
		public static string streamingAssetsPath { get { return s_Streaming ?? dataPath + "/StreamingAssets"; } set { s_Streaming = value; } }
		static string s_Streaming = Environment.GetEnvironmentVariable("GAME_STREAMING_PATH");
		/// <summary>
		/// Always Android in this stub, whatever the host runs on; Unity reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Always true here; in Unity it is false in edit mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string identifier { get; set; } = "com.example.client";
		public static string productName { get; set; } = "client";
		public static string version { get; set; } = "1.0";
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>Stand-in only: the reachability the client sees (reachable by default).</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>Stand-in only: set once Quit() was called.</summary>
		public static bool quitRequested { get; private set; }
		/// <summary>
		/// Unity ends the player; this stub only sets quitRequested, logs and calls
		/// PlayerLoop.SendQuit, and repeat calls do nothing until ResetQuit.
		/// </summary>
		public static void Quit() { if (!quitRequested) { quitRequested = true; Debug.Log("Application.Quit"); PlayerLoop.SendQuit(); } }
		internal static void ResetQuit() { quitRequested = false; }
		/// <summary>
		/// Only logs the URL here; Unity hands it to the system, for example to open a browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		public static void CaptureScreenshot(string filename) { ScreenCapture.CaptureScreenshot(filename); }
	}

	public struct Resolution { public int width, height, refreshRate; }

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; }
		public static bool fullScreen { get; set; }
		/// <summary>
		/// Mirrors the settable width and height with a fixed refresh rate of 60; Unity reports the
		/// display's actual mode.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, A = 97, Menu = 319, Mouse0 = 323, Mouse1 = 324 }

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public float updateInterval { get; set; }
		public Vector3 gravity { get; set; }
		public Vector3 rotationRate { get; set; }
		public Vector3 rotationRateUnbiased { get; set; }
		public Vector3 userAcceleration { get; set; }
	}

	// Input as the player sees it; the Set*/Press* members are stand-in-only injection for the host and tests.
	public static class Input
	{
		static readonly HashSet<int> s_Buttons = new HashSet<int>(), s_Down = new HashSet<int>(), s_Up = new HashSet<int>();
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();
		static readonly List<Touch> s_Touches = new List<Touch>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static bool s_Pending;
		public static Vector3 mousePosition { get; set; }
		public static string inputString { get; private set; } = "";
		public static Vector3 acceleration { get; set; }
		public static Gyroscope gyro { get; } = new Gyroscope();
		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch[] touches { get { return s_Touches.ToArray(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool GetMouseButton(int b) { return s_Buttons.Contains(b); }
		public static bool GetMouseButtonDown(int b) { return s_Down.Contains(b); }
		public static bool GetMouseButtonUp(int b) { return s_Up.Contains(b); }
		public static bool GetKey(KeyCode k) { return s_Keys.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return s_KeysDown.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return s_KeysUp.Contains(k); }
		static Vector3 s_LastMouse, s_MouseDelta;
		// "Mouse X"/"Mouse Y" follow the pointer's movement since the last frame (0.1 a pixel) unless a value was injected.
		public static float GetAxis(string name)
		{
			// A name that was neither injected nor one of the two mouse axes gives 0 here; Unity
			// throws an ArgumentException for an axis not set up in the Input Manager.
			if (s_Axes.TryGetValue(name, out var v)) return v;
			return name == "Mouse X" ? s_MouseDelta.x * 0.1f : name == "Mouse Y" ? s_MouseDelta.y * 0.1f : 0f;
		}

		/// <summary>Stand-in only: presses or releases a mouse button at a screen point for the next frame.</summary>
		public static void SetMouseButton(int button, bool pressed, Vector3 position)
		{
			mousePosition = position;
			if (pressed && s_Buttons.Add(button)) s_Down.Add(button);
			if (!pressed && s_Buttons.Remove(button)) s_Up.Add(button);
			s_Pending = true;
		}
		/// <summary>Stand-in only: a key goes down (and up again after the next frame).</summary>
		public static void PressKey(KeyCode key) { s_Keys.Add(key); s_KeysDown.Add(key); s_Pending = true; }
		/// <summary>Stand-in only: the characters typed during the next frame (inputString).</summary>
		public static void Type(string text) { inputString += text; s_Pending = true; }
		/// <summary>Stand-in only: the touches of the next frame (empty: no finger); as in Unity, mouse button 0 and the pointer follow finger 0.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			s_Touches.Clear(); s_Touches.AddRange(touches);
			foreach (var t in touches) if (t.fingerId == 0) SetMouseButton(0, t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled, t.position);
		}
		/// <summary>Stand-in only: an axis value such as "Mouse ScrollWheel".</summary>
		public static void SetAxis(string name, float value) { s_Axes[name] = value; }

		internal static void Reset()
		{
			s_Buttons.Clear(); s_Down.Clear(); s_Up.Clear(); s_Keys.Clear(); s_KeysDown.Clear(); s_KeysUp.Clear(); s_Touches.Clear(); s_Axes.Clear();
			mousePosition = acceleration = s_LastMouse = s_MouseDelta = Vector3.zero;
			inputString = "";
		}
		internal static void BeginFrame() { s_Pending = false; s_MouseDelta = mousePosition - s_LastMouse; s_LastMouse = mousePosition; }
		internal static void EndFrame()
		{
			if (s_Pending) return;
			s_Down.Clear(); s_Up.Clear(); s_KeysUp.Clear(); inputString = "";
			foreach (var k in s_KeysDown) { s_KeysUp.Add(k); s_Keys.Remove(k); }
			s_KeysDown.Clear();
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Derived from the machine name in this stub, so hosts with the same name get the same
		/// value; Unity returns an identifier of the device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName)), 0, 4).ToLowerInvariant() + "-standin"; } }
		/// <summary>
		/// A fixed name here; Unity returns the device's model.
		/// </summary>
		public static string deviceModel { get { return "StandIn Device"; } }
		public static string deviceName { get { return Environment.MachineName; } }
	}

	public struct LayerMask
	{
		// the layers of the project's settings; the rest are unnamed
		static readonly string[] s_Names = new string[32];
		static LayerMask()
		{
			string[] named = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
				"Actor", "Actor2", "Effect", "Live2D", "Battle", "Actor3", "Actor4", "Actor5", "Actor6", "ngui_blur", "ngui_clip", "Ground", "City" };
			Array.Copy(named, s_Names, named.Length);
			s_Names[27] = "NGUI";
		}
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask m) { return m.m_Mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { m_Mask = i }; }
		public static int NameToLayer(string name) { return string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(s_Names, name); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : ""; }
		public static int GetMask(params string[] names) { int m = 0; foreach (var n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}

	static class StandInStartup
	{
		// Unity's Mono runtime brings the code-page encodings (GB2312, GBK, Big5) with it.
		[ModuleInitializer]
		internal static void Init() { System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// The min and max are dropped in this stub; Unity keeps them in public fields of the
	/// attribute, as it keeps the text of Tooltip and Header.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int l) { } }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
		public RequireComponent(Type t0, Type t1, Type t2) { m_Type0 = t0; m_Type1 = t1; m_Type2 = t2; }
	}
	public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
		public RuntimeInitializeLoadType loadType { get; }
		public RuntimeInitializeOnLoadMethodAttribute() { loadType = RuntimeInitializeLoadType.AfterSceneLoad; }
		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType t) { loadType = t; }
	}
}

namespace UnityEngine.Scripting
{
	[AttributeUsage(AttributeTargets.All)] public sealed class PreserveAttribute : Attribute { }
}
