// The Unity player's part and no more: load the first scene, call the [RuntimeInitializeOnLoadMethod] methods, run frames until the client quits.
// Usage: dotnet run --project host [-- --seconds S] [--frames N] [--press NAME ...]
// --press NAME: the player presses the uGUI button NAME whenever it is shown (such as box_button, the OK of a message box).
using System;
using System.Diagnostics;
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
		var presses = new System.Collections.Generic.List<string>();
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--seconds") seconds = double.Parse(args[i + 1]);
			if (args[i] == "--frames") frames = long.Parse(args[i + 1]);
			if (args[i] == "--press") presses.Add(args[i + 1]);
		}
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
}
