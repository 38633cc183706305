// The Unity player's part and no more: load the first scene, call the [RuntimeInitializeOnLoadMethod] methods, run frames until the client quits.
// Usage: dotnet run --project host [-- --seconds S] [--frames N] [--press NAME ...] [--input FILE]
// --press NAME: the player presses the uGUI button NAME whenever it is shown (such as box_button, the OK of a message box).
// --input FILE: the player's steps, one a line (README "Player input"), one step before a frame; a `wait` holds the rest until the client logs its text.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	static int Main(string[] args)
	{
		double seconds = double.PositiveInfinity; long frames = long.MaxValue;
		var presses = new List<string>();
		var steps = new Queue<string>();
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--seconds") seconds = double.Parse(args[i + 1]);
			if (args[i] == "--frames") frames = long.Parse(args[i + 1]);
			if (args[i] == "--press") presses.Add(args[i + 1]);
			if (args[i] == "--input")
				foreach (var line in File.ReadAllLines(args[i + 1]).Select(l => l.Trim()))
					if (line.Length > 0 && !line.StartsWith("#")) steps.Enqueue(line);
		}
		bool replay = args.Contains("--input");
		var logged = new List<string>();
		UnityEngine.Debug.logged += (text, type) => { lock (logged) logged.Add(text); };
		if (steps.Count > 0 && steps.Peek() == "offline") Apply(steps.Dequeue()); // the player starts the client offline
		var starts = typeof(UnityEngine.Object).Assembly.GetTypes()
			.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Select(m => (m, a: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>())).Where(p => p.a != null).ToList();
		foreach (var s in starts.Where(p => p.a.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)) s.m.Invoke(null, null);
		SceneManager.LoadScene("LoginScene");
		foreach (var s in starts.Where(p => p.a.loadType == RuntimeInitializeLoadType.AfterSceneLoad)) s.m.Invoke(null, null);

		var clock = Stopwatch.StartNew();
		double last = 0;
		for (long n = 0; n < frames && clock.Elapsed.TotalSeconds < seconds && !Application.quitRequested; n++)
		{
			int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
			double wait = last + 1.0 / fps - clock.Elapsed.TotalSeconds;
			if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
			if (replay) NextStep(steps, logged);
			double now = clock.Elapsed.TotalSeconds;
			PlayerLoop.Step((float)Math.Min(now - last, 0.1));
			last = now;
			foreach (var button in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>())
				if (presses.Contains(button.name))
				{
					Console.WriteLine("host: the player presses " + button.name);
					button.onClick.Invoke();
				}
		}
		Console.WriteLine("host: stopped after " + Time.frameCount + " frames" + (Application.quitRequested ? " (Application.Quit)" : ""));
		return 0;
	}

	static readonly List<Touch> s_Fingers = new List<Touch>();
	static int s_Seen, s_Idle;
	static bool s_Scrolled;

	// Before a frame: fingers left in place stay (Stationary), lifted ones go; then the next step, unless a `frames` or a `wait` holds it.
	static void NextStep(Queue<string> steps, List<string> logged)
	{
		s_Fingers.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
		for (int i = 0; i < s_Fingers.Count; i++) s_Fingers[i] = new Touch { fingerId = s_Fingers[i].fingerId, position = s_Fingers[i].position, phase = TouchPhase.Stationary };
		if (s_Scrolled) { Input.SetAxis("Mouse ScrollWheel", 0f); s_Scrolled = false; }
		while (s_Idle == 0 && steps.Count > 0 && steps.Peek().StartsWith("wait "))
		{
			string text = steps.Peek().Substring(5);
			lock (logged)
			{
				int found = logged.FindIndex(s_Seen, l => l.Contains(text));
				if (found < 0) break;
				s_Seen = found + 1;
			}
			Console.WriteLine("host: seen " + text);
			steps.Dequeue();
		}
		if (s_Idle > 0) s_Idle--;
		else if (steps.Count > 0 && !steps.Peek().StartsWith("wait ")) Apply(steps.Dequeue());
		Input.SetTouches(s_Fingers.ToArray());
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Apply(string step)
	{
		Console.WriteLine("host: the player: " + step);
		string[] w = step.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "frames": s_Idle = int.Parse(w[1]) - 1; break;
			case "touch":
				for (int i = 0; 3 * i + 3 < w.Length; i++)
				{
					var pos = new Vector2(F(w[3 * i + 2]), F(w[3 * i + 3]));
					int old = s_Fingers.FindIndex(t => t.fingerId == i);
					var touch = new Touch { fingerId = i, phase = Enum.Parse<TouchPhase>(w[3 * i + 1]), position = pos, deltaPosition = old < 0 ? Vector2.zero : pos - s_Fingers[old].position };
					if (old < 0) s_Fingers.Add(touch); else s_Fingers[old] = touch;
				}
				s_Fingers.Sort((a, b) => a.fingerId.CompareTo(b.fingerId));
				break;
			case "none": s_Fingers.Clear(); break;
			case "mouse":
				var at = new Vector3(F(w[2]), F(w[3]), 0);
				if (w[1] == "move") Input.mousePosition = at;
				else Input.SetMouseButton(0, w[1] == "down", at);
				break;
			case "scroll": Input.SetAxis("Mouse ScrollWheel", F(w[1])); s_Scrolled = true; break;
			case "key": Input.PressKey(Enum.Parse<KeyCode>(w[1])); break;
			case "type": Input.Type(step.Substring(5)); break;
			case "tilt": Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); break;
			case "pause": PlayerLoop.SendPause(true); break;
			case "resume": PlayerLoop.SendPause(false); break;
			case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
			case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
			default: Console.WriteLine("host: unknown step " + step); break;
		}
	}
}
