using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from a fresh player and an empty write path; the data folder is the project's Assets.
public abstract class TestEnv : IDisposable
{
	protected readonly string Persistent = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	public static string RepoRoot
	{
		get
		{
			var d = new DirectoryInfo(AppContext.BaseDirectory);
			while (!File.Exists(Path.Combine(d.FullName, "Game.sln"))) d = d.Parent;
			return d.FullName;
		}
	}

	protected TestEnv()
	{
		PlayerLoop.Reset();
		Directory.CreateDirectory(Persistent);
		Application.persistentDataPath = Persistent;
		Application.dataPath = Path.Combine(RepoRoot, "Assets");
		Application.streamingAssetsPath = null;
		// statics a fresh process starts without
		typeof(ConfigManager).GetField("_Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		GameMain.OnUpdate = null;
		GameMain.KeyCallBack = null;
		GameMain.OnRayCast = null;
		GameMain.appfocus_callback = null;
	}

	protected static void Frames(int n, float dt = 1 / 30f) { for (int i = 0; i < n; i++) PlayerLoop.Step(dt); }

	/// <summary>One finger: its phase and position this frame (mouse button 0 follows it, as on a device).</summary>
	protected static void Finger(TouchPhase phase, Vector2 pos, Vector2 delta = default(Vector2))
	{
		Input.SetTouches(new Touch { fingerId = 0, phase = phase, position = pos, deltaPosition = delta });
	}

	protected static void Tap(Vector2 pos)
	{
		Finger(TouchPhase.Began, pos); Frames(1);
		Finger(TouchPhase.Ended, pos); Frames(1);
		Input.SetTouches(); Frames(1);
	}

	public virtual void Dispose()
	{
		PlayerLoop.Reset();
		try { Directory.Delete(Persistent, true); } catch (IOException) { }
	}
}
