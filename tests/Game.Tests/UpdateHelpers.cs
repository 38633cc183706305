using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// The update and bundle tests' ground: a package folder (StreamingAssets), a patch site served by the stand-in patch server, a fresh config.
public abstract class UpdateEnv : TestEnv
{
	protected readonly string Package, Site;
	protected readonly StandInServer.PatchServer Server;
	/// <summary>Every GET the patch server answered, by path (and/...).</summary>
	protected readonly List<string> Served = new List<string>();
	protected string Url { get { return "http://127.0.0.1:" + Server.Port; } }

	protected UpdateEnv()
	{
		Package = Path.Combine(Persistent, "package");
		Site = Path.Combine(Persistent, "site");
		Directory.CreateDirectory(Package);
		Directory.CreateDirectory(Path.Combine(Site, "and", "downlistdir"));
		Application.streamingAssetsPath = Package;
		Server = new StandInServer.PatchServer(0, Site);
		Server.Served += p => { lock (Served) Served.Add(p); };
		ForgetConfig();
		ConfigManager.GetInstance();
	}

	// the config singleton would keep the values read from another test's write path
	static void ForgetConfig()
	{
		typeof(ConfigManager).GetField("_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		((Dictionary<string, string>)typeof(ConfigManager).GetField("ConfigInfo", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	public override void Dispose()
	{
		Server.Dispose();
		AssetBundleManage.GetInstance().Clear();
		ForgetConfig();
		base.Dispose();
	}

	protected string W(string rel) { return Path.Combine(Persistent, rel); }
	public static string Md5(byte[] b) { return Convert.ToHexString(MD5.HashData(b)).ToLowerInvariant(); }
	protected static byte[] Bytes(string s) { return Encoding.UTF8.GetBytes(s); }
	protected int CountServed(string path) { lock (Served) return Served.FindAll(p => p == path).Count; }

	/// <summary>A shipped file in StreamingAssets; answers its package list line rel#md5#ver#size.</summary>
	protected string Ship(string rel, byte[] bytes, string ver = "1")
	{
		Write(Path.Combine(Package, rel), bytes);
		return rel + "#" + Md5(bytes) + "#" + ver + "#" + bytes.Length;
	}
	protected void PackageList(IEnumerable<string> lines) { File.WriteAllText(Path.Combine(Package, "downlist.cfg"), string.Join("\n", lines) + "\n"); }

	/// <summary>A file on the site under and/ver/rel; answers its list line rel#md5#ver#size#step (the md5 of 'listed' when given).</summary>
	protected string Serve(string ver, string rel, byte[] bytes, int step = 0, byte[] listed = null)
	{
		Write(Path.Combine(Site, "and", ver, rel), bytes);
		return rel + "#" + Md5(listed ?? bytes) + "#" + ver + "#" + bytes.Length + "#" + step;
	}
	/// <summary>and/server_version.cfg ("ver" or "ver#now") and the download list of that version.</summary>
	protected void Publish(string version, params string[] lines)
	{
		File.WriteAllText(Path.Combine(Site, "and", "server_version.cfg"), version);
		File.WriteAllText(Path.Combine(Site, "and", "downlistdir", "downlist_" + version.Split('#')[0] + ".cfg"), string.Join("\n", lines) + "\n");
	}

	protected static void Write(string path, byte[] bytes)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, bytes);
	}

	/// <summary>Runs Lua with $URL standing for the site's root.</summary>
	protected void Lua(string code) { LuaTest.Run(code.Replace("$URL", Url)); }

	/// <summary>Steps frames, with real time between them for the HTTP replies, until the condition holds; fails after 5 s.</summary>
	protected static void Until(Func<bool> done, string what)
	{
		var end = DateTime.UtcNow.AddSeconds(5);
		while (!done())
		{
			if (DateTime.UtcNow > end) throw new TimeoutException("waited for " + what);
			PlayerLoop.Step(1 / 30f);
			Thread.Sleep(2);
		}
	}

	/// <summary>The update screen's object by name (inactive ones too).</summary>
	protected static GameObject Screen(string name) { return NGUIManager.Find(FileUpdateUI.Instance.gameObject, name); }
	protected static string ScreenText(string name) { return Screen(name).GetComponent<Text>().text; }
	protected static void Press(string button) { Screen(button).GetComponent<Button>().onClick.Invoke(); }

	/// <summary>An asset bundle as the engine stand-in reads it: a zip whose entries are its assets.</summary>
	protected static byte[] Zip(params (string entry, string text)[] entries) { return Zip(Array.ConvertAll(entries, e => (e.entry, Bytes(e.text)))); }
	protected static byte[] Zip(params (string entry, byte[] bytes)[] entries)
	{
		var ms = new MemoryStream();
		using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
			foreach (var (entry, bytes) in entries)
				using (var s = zip.CreateEntry(entry).Open()) s.Write(bytes);
		return ms.ToArray();
	}
}
