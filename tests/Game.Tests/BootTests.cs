/*
 * Drives the client through its boot path end to end and then checks what the running host offers
 * Lua. Most tests write a stored config and an encrypted start script into the persistent folder,
 * load the login scene, run the static startup hooks and step frames. While they step, they press
 * the shown box button until the script's main sets the Lua global booted. The tests after Booted
 * reuse that state for per-frame, key, raycast and focus hooks, HTTP calls to a local PatchServer,
 * movies and restart, image helpers and the SystemWraper utilities. State lives in static Unity
 * and Lua globals, so the constructor and Dispose reset what the tests change.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using SLua;
using StandInServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The client started as the host starts it (LoginScene, then the [RuntimeInitializeOnLoadMethod] methods, then frames).
public class BootTests : TestEnv
{
	/// <summary>
	/// Points streamingAssetsPath into the persistent folder so ShipStartScript writes where the
	/// client reads its shipped files. The login flag is static, so a value left by an earlier test
	/// in the same process would otherwise carry over.
	/// </summary>
	public BootTests()
	{
		Application.streamingAssetsPath = Persistent + "/package";
		GameMain.is_mainlogin_run = false; // a fresh process
	}

	/// <summary>
	/// OfflineStartShowsTheBoxAndRetriesOnOk sets reachability to NotReachable, and a failing
	/// assert there would skip its own reset, so reachability is restored here before the base
	/// cleanup.
	/// </summary>
	public override void Dispose()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		base.Dispose();
	}

	// the shipped start script (StreamingAssets/luascripts/supdate.ls), here a test one
	static void ShipStartScript(string source)
	{
		// The folder is created first because File.WriteAllBytes does not create missing
		// directories. The source is UTF-8 encoded and passed through LuaFiles.Encrypt, so the
		// file is stored encrypted like the shipped one.
		Directory.CreateDirectory(Application.streamingAssetsPath + "/luascripts");
		File.WriteAllBytes(Application.streamingAssetsPath + "/luascripts/supdate.ls", LuaFiles.Encrypt(Encoding.UTF8.GetBytes(source)));
	}

	static void StartClient()
	{
		// The scene is loaded before the startup hooks run, the order the host uses. Every static
		// method in the game assembly that carries RuntimeInitializeOnLoadMethod is invoked with
		// no arguments, so such a method must take no parameters.
		SceneManager.LoadScene("LoginScene");
		foreach (var m in typeof(GameMain).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)))
			if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null) m.Invoke(null, null);
	}

	// the player presses a shown uGUI button
	static bool Press(string name)
	{
		// Finds the first Button whose GameObject has this name and fires its onClick directly. It
		// returns false when none exists, so callers can press even while no box is shown.
		var b = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.name == name);
		b?.onClick.Invoke();
		return b != null;
	}

	/// <summary>
	/// Null when no box_text object exists, which LaterLaunchSkipsNoticeAndIntro relies on.
	/// </summary>
	static string BoxText() { return GameObject.Find("box_text")?.GetComponent<Text>().text; }

	static void RunUntilBooted()
	{
		// Each of up to 200 rounds presses the box button, in case a notice or error box is
		// waiting, then advances one frame; the loop stops once the start script's main has set
		// booted. If 200 rounds are not enough, the assert fails.
		for (int i = 0; i < 200 && LuaTest.Get("booted") == null; i++) { Press("box_button"); Frames(1); }
		Assert.Equal(true, LuaTest.Get("booted"));
	}

	/// <summary>
	/// A new ConfigManager after init is used to read back the values the client stored.
	/// </summary>
	static ConfigManager SavedConfig() { var c = new ConfigManager(); c.init(); return c; }

	[Fact]
	public void FirstLaunchShowsTheNoticePlaysTheIntroAndRunsTheStartScript()
	{
		ShipStartScript("function main() booted = true end");
		StartClient();
		Frames(1);
		Assert.StartsWith("更新データのダウンロード", BoxText());
		// With no td_config.cfg present, the first frame shows the notice box, and _gameMain is
		// not created until the box is confirmed.
		Assert.Null(GameObject.Find("_gameMain"));
		Press("box_button");
		Frames(3);
		// Confirming the box starts the intro video and creates the SDK object within three
		// frames.
		Assert.NotNull(GameObject.Find("VideoCamera(Clone)"));
		Assert.NotNull(GameObject.Find("_SDK"));
		RunUntilBooted();
		var config = SavedConfig();
		// After boot the config holds IsPlayVideo 0 and the expected key, which is the state
		// LaterLaunchSkipsNoticeAndIntro starts from.
		Assert.Equal("0", config.GetEx("IsPlayVideo"));
		Assert.Equal("201812040946", config.GetEx("sZipKey"));
		Assert.NotNull(GameObject.Find("_NetManager"));
	}

	[Fact]
	public void LaterLaunchSkipsNoticeAndIntro()
	{
		// A config with the current key and IsPlayVideo 0 marks an earlier launch: no box text
		// appears on the first frame and no intro video is created.
		File.WriteAllText(Persistent + "/td_config.cfg", "sZipKey:201812040946\nIsPlayVideo:0\n");
		ShipStartScript("function main() booted = true end");
		StartClient();
		Frames(1);
		Assert.Null(BoxText());
		RunUntilBooted();
		Assert.Null(GameObject.Find("VideoCamera(Clone)"));
	}

	[Fact]
	public void AStoredVideoFlagReplaysTheIntroAndATapSkipsIt()
	{
		// IsPlayVideo 1 replays the intro. A tap at the origin skips it at once, creating
		// _luaManager while Time.time is still under half a second, and the flag stays 1 after
		// boot.
		File.WriteAllText(Persistent + "/td_config.cfg", "sZipKey:201812040946\nIsPlayVideo:1\n");
		ShipStartScript("function main() booted = true end");
		StartClient();
		Frames(3);
		Assert.NotNull(GameObject.Find("VideoCamera(Clone)"));
		Tap(Vector2.zero);
		Assert.NotNull(GameObject.Find("_luaManager"));
		Assert.True(Time.time < 0.5f);
		RunUntilBooted();
		Assert.Equal("1", SavedConfig().GetEx("IsPlayVideo"));
	}

	[Fact]
	public void AnotherResourceKeyWipesDownloadedResources()
	{
		// The stored key differs from the one the client expects. One-byte files are written under
		// downloaded-resource folders and under photos, and the asserts show which survive boot
		// and that the new key is saved.
		File.WriteAllText(Persistent + "/td_config.cfg", "sZipKey:old\nIsPlayVideo:0\n");
		foreach (var f in new[] { "assetbundles/ngui/a.and", "luascripts/supdate.ls", "photos/p.png", "downlist.cfg" })
			Codes.FileUtil.SaveByteFile(Persistent + "/" + f, new byte[] { 1 });
		ShipStartScript("function main() booted = true end");
		StartClient();
		RunUntilBooted();
		Assert.False(Directory.Exists(Persistent + "/assetbundles"));
		Assert.False(File.Exists(Persistent + "/downlist.cfg"));
		Assert.True(File.Exists(Persistent + "/photos/p.png"));
		Assert.Equal("201812040946", SavedConfig().GetEx("sZipKey"));
	}

	[Fact]
	public void OfflineStartShowsTheBoxAndRetriesOnOk()
	{
		File.WriteAllText(Persistent + "/td_config.cfg", "sZipKey:201812040946\nIsPlayVideo:0\n");
		// Offline, the box shows Lang.str0003, and pressing it while still offline keeps the box
		// and creates no _gameMain. Once the network is reachable, the same press goes on and
		// creates the host.
		Application.internetReachability = NetworkReachability.NotReachable;
		StartClient();
		Frames(1);
		Assert.Equal(Lang.str0003, BoxText());
		Press("box_button");
		Assert.Equal(Lang.str0003, BoxText());
		Assert.Null(GameObject.Find("_gameMain"));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Press("box_button");
		Assert.NotNull(GameObject.Find("_gameMain"));
	}

	/// <summary>
	/// Setup shared by the tests below: a config from an earlier launch, so no notice or intro
	/// interrupts, and a start script whose main just sets booted.
	/// </summary>
	void Booted()
	{
		File.WriteAllText(Persistent + "/td_config.cfg", "sZipKey:201812040946\nIsPlayVideo:0\n");
		ShipStartScript("function main() booted = true end");
		StartClient();
		RunUntilBooted();
	}

	[Fact]
	public void LuaHooksTickKeysTapsAndFocus()
	{
		Booted();
		// A main camera at z -10 looks down +Z, and a default-size BoxCollider sits on the Actor
		// layer at the origin. A centre-screen tap therefore hits the cube's near face at z -0.5,
		// the value checked for hitz.
		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);
		var cube = new GameObject("enemy") { layer = LayerMask.NameToLayer("Actor") };
		cube.AddComponent<BoxCollider>();
		LuaTest.Run(@"ticks = 0
GameMain.OnUpdate = function() ticks = ticks + 1 end
GameMain.KeyCallBack = function(k) key = k end
GameMain.OnRayCast = function(w, x, y, z) hit = w:GetName() hitz = z end
GameMain.appfocus_callback = function(f) focus = f end");
		var clock = System.Diagnostics.Stopwatch.StartNew();
		Frames(20, 0.001f);
		// Twenty frames of 1 ms each are stepped. The tick count must be at least one and at most
		// one per 30 ms of real elapsed time plus one, so OnUpdate calls are bounded by real time,
		// not by the frame count.
		Assert.InRange((double)LuaTest.Get("ticks"), 1.0, clock.Elapsed.TotalSeconds / 0.03 + 1);
		Input.PressKey(KeyCode.Escape);
		Frames(1);
		// Escape reaches KeyCallBack as 27, its KeyCode value.
		Assert.Equal(27.0, LuaTest.Get("key"));
		Tap(new Vector2(Screen.width / 2, Screen.height / 2));
		Assert.Equal("enemy", LuaTest.Get("hit"));
		Assert.Equal(-0.5, (double)LuaTest.Get("hitz"), 3);
		// SendPause(true) reaches appfocus_callback as false.
		PlayerLoop.SendPause(true);
		Assert.Equal(false, LuaTest.Get("focus"));
	}

	[Fact]
	public void HttpCallsReachTheServerAndAnswerLua()
	{
		string root = Persistent + "/web";
		// The server root serves hello.txt, plus a check_state.cfg holding the client version
		// under the resources/ios path that IsIOSCheckState reads.
		Directory.CreateDirectory(root + "/elts_jp/resources/ios");
		File.WriteAllText(root + "/hello.txt", "hi there");
		File.WriteAllText(root + "/elts_jp/resources/ios/check_state.cfg", GameMain.clientVersion);
		// Port 0 lets the server take a free port, read back through server.Port. The using block
		// disposes the server after the test.
		using (var server = new PatchServer(0, root))
		{
			Booted();
			string url = "http://127.0.0.1:" + server.Port;
			LuaTest.Run(@"
GameMain.HttpGetTextCall('" + url + @"/hello.txt', function(t) got = t end, function(e) goterr = e end)
GameMain.HttpGetTextCall('" + url + @"/missing.txt', function(t) got2 = t end, function(e) err = e end)
GameMain.SendHttpPost('" + url + @"/post', { 'a', 'b' }, { '1', 'x y' }, function(t) posted = t end, function(e) end)");
			var clock = System.Diagnostics.Stopwatch.StartNew();
			// Frames are stepped with a short sleep until all three callbacks have set their
			// globals or ten seconds pass, because the replies arrive asynchronously.
			while ((LuaTest.Get("got") == null || LuaTest.Get("err") == null || LuaTest.Get("posted") == null) && clock.Elapsed.TotalSeconds < 10) { Thread.Sleep(5); Frames(1); }
			Assert.Equal("hi there", LuaTest.Get("got"));
			// A missing file reaches the error callback with text starting with 404. The post body
			// is form-encoded in key order, with the space sent as a plus sign.
			Assert.StartsWith("404", (string)LuaTest.Get("err"));
			Assert.Equal("a=1&b=x+y", LuaTest.Get("posted"));
			// WWW_HOST_MAP redirects the resource host to the local server for the IsIOSCheckState
			// call. The variable is cleared in finally so later tests resolve hosts normally.
			Environment.SetEnvironmentVariable("WWW_HOST_MAP", "eltsres.cdn.example=127.0.0.1:" + server.Port);
			try { LuaTest.Run("state = GameMain.GetInstance():IsIOSCheckState()"); }
			finally { Environment.SetEnvironmentVariable("WWW_HOST_MAP", null); }
			Assert.Equal(true, LuaTest.Get("state"));
		}
	}

	[Fact]
	public void MoviesEndTheirCallbacksAndRestartBuildsANewHost()
	{
		Booted();
		var oldHost = GameMain.GetInstance();
		// PlayMovie's callback has not run after the first frame and has run after the second.
		LuaTest.Run("GameMain.GetInstance():PlayMovie('op', function() movie = 'done' end, 5)");
		Frames(1);
		Assert.Null(LuaTest.Get("movie"));
		Frames(1);
		Assert.Equal("done", LuaTest.Get("movie"));
		// KeyCallBack calls ReStart on Escape. Three frames later the old host is destroyed
		// (Unity's == null), GameMain.OnUpdate is cleared and a new _gameMain exists.
		LuaTest.Run("GameMain.OnUpdate = function() end GameMain.KeyCallBack = function() GameMain.GetInstance():ReStart() end");
		Input.PressKey(KeyCode.Escape);
		Frames(3);
		Assert.Null(GameMain.OnUpdate);
		Assert.True(oldHost == null);
		Assert.NotNull(GameMain.GetInstance());
		Assert.NotNull(GameObject.Find("_gameMain"));
		RunUntilBooted(); // the new host runs the login flow and the start script again
	}

	static void WritePng(string path, int w, int h, Color c)
	{
		var t = new Texture2D(w, h);
		t.SetPixels(Enumerable.Repeat(c, w * h).ToArray());
		File.WriteAllBytes(path, t.EncodeToPNG());
	}

	/// <summary>
	/// LoadImage resizes the 2x2 texture to the decoded image and returns false on bytes it cannot
	/// decode, which fails the assert.
	/// </summary>
	static Texture2D ReadPng(string path) { var t = new Texture2D(2, 2); Assert.True(t.LoadImage(File.ReadAllBytes(path))); return t; }

	[Fact]
	public void ImagesLoadIntoUiTexturesAndScreenshotsAreSavedAsPng()
	{
		Booted();
		var photo = new GameObject("photo");
		var tex = photo.AddComponent<UITexture>();
		WritePng(Persistent + "/shot.png", 8, 4, Color.red);
		// Loads shot.png into photo's UITexture and captures the screen to screen.png, a bare name
		// that ends up in the persistent folder as read back below. It also reads the pixels into
		// read.png by full path.
		LuaTest.Run(@"w = NGUIWraper.GetWraper(GameObjectWraper.Find('photo'):GetTransform().gameObject)
GameMain.GetInstance():SetUITexture(w, '" + Persistent + @"/shot.png')
SystemWraper.CaptureScreen('screen.png')
SystemWraper.CaptureScreenReadPixel('" + Persistent + @"/read.png')");
		Frames(2);
		Assert.Equal(8, tex.mainTexture.width);
		var loaded = tex.mainTexture;
		LuaTest.Run("GameMain.GetInstance():DestroyPhotoTexture()");
		// DestroyPhotoTexture destroys the loaded texture itself, so the old reference compares
		// equal to null.
		Assert.True(loaded == null);
		Assert.Equal(Screen.width, ReadPng(Persistent + "/screen.png").width);
		Assert.Equal(Screen.height, ReadPng(Persistent + "/read.png").height);
		// CompressScreenshotImage rewrites shot.png at 4 x 2 and keeps its colour. LoadTextureByIO
		// then loads that file into the same widget at that size.
		LuaTest.Run("SystemWraper.CompressScreenshotImage('shot.png', 4, 2) SystemWraper.LoadTextureByIO(w, 'shot.png', 4, 2)");
		var small = ReadPng(Persistent + "/shot.png");
		Assert.Equal((4, 2), (small.width, small.height));
		Assert.Equal(Color.red, small.GetPixel(1, 1));
		Assert.Equal(4, tex.mainTexture.width);
		// CombinImage writes hello.png into the persistent folder, here 4 wide like the small
		// image passed first.
		SystemWraper.CombinImage(small, ReadPng(Persistent + "/read.png"));
		Assert.Equal(4, ReadPng(Persistent + "/hello.png").width);
		LuaTest.Run("SystemWraper.DeleteFile('" + Persistent + "/hello.png')");
		Assert.False(File.Exists(Persistent + "/hello.png"));
		// TouchGiri is given a child camera and initialised, then CaptureCamera writes photo.png
		// at 720 x 1280.
		var giri = new GameObject("giri").AddComponent<TouchGiri>();
		new GameObject("cam").AddComponent<Camera>().transform.SetParent(giri.transform);
		giri.Init(giri.gameObject);
		LuaTest.Run("GameObjectWraper.Find('giri'):GetTransform():GetComponent('TouchGiri'):CaptureCamera('photo')");
		Assert.Equal((720, 1280), (ReadPng(Persistent + "/photo.png").width, ReadPng(Persistent + "/photo.png").height));
	}

	[Fact]
	public void SystemHelpersAnswerLua()
	{
		Booted();
		// The color child of Main Camera, holder with its child obj, and CityCamera carrying a
		// LayerMover are what SceneColorEnable, ChangeLayer and SetCityMove act on.
		var cam = new GameObject("Main Camera");
		new GameObject("color").transform.SetParent(cam.transform);
		new GameObject("obj").transform.SetParent(new GameObject("holder").transform);
		var city = new GameObject("CityCamera");
		city.transform.SetParent(new GameObject("LayerMover").transform);
		var mover = city.AddComponent<LayerMover>();
		// All helpers run in one Lua chunk and store their results in table r. QuitApplication
		// comes last and sets Application.quitRequested, which is checked below.
		LuaTest.Run(@"r = {}
r.md5 = SystemWraper.md5('abc') r.md5s = SystemWraper.GetStringMD5('abc') r.md5u = SystemWraper.GetMD5('abc')
r.rand = SystemWraper.GetRandomString(12, true, false, false, false, '')
r.gb, r.gbk, r.big5, r.notgb = SystemWraper.IsGBCode('中'), SystemWraper.IsGBKCode('中'), SystemWraper.IsBig5Code('中'), SystemWraper.IsGBCode('a')
r.dis, r.len = SystemWraper.DisableGig5('aé中ア'), SystemWraper.GetStringLen('a中')
r.enc, r.esc = SystemWraper.GetUrlEncode('a b&c'), SystemWraper.GetEscapeURL('http://h/a b')
r.device, r.plat, r.w = SystemWraper.deviceName, SystemWraper.GetPlateform(), SystemWraper.ScreenWidth()
SystemWraper.SetMainCity(false) r.city = SystemWraper.GetMainCity()
SystemWraper.FogEnable(true) SystemWraper.SceneColorEnable(false) SystemWraper.FinishDown() SystemWraper.SetCityMove(-3, 4, 2, 0.5)
SystemWraper.ChangeLayer(GameObjectWraper.Find('holder'), 5, true)
SystemWraper.OpenURL('http://example.org') SystemWraper.GC() SystemWraper.ClearAll() SystemWraper.QuitApplication()");
		var r = (LuaTable)LuaTest.Get("r");
		// md5 gives upper-case hex, while GetStringMD5 and GetMD5 give the same digest in lower
		// case.
		Assert.Equal("900150983CD24FB0D6963F7D28E17F72", r["md5"]);
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", r["md5s"]);
		Assert.Equal(r["md5s"], r["md5u"]);
		// With only its first flag set, GetRandomString returns 12 digits.
		Assert.Matches("^[0-9]{12}$", (string)r["rand"]);
		Assert.Equal(new object[] { true, true, true, false }, new[] { r["gb"], r["gbk"], r["big5"], r["notgb"] });
		// DisableGig5 keeps a, é and 中 and replaces ア with an asterisk.
		Assert.Equal("aé中*", r["dis"]);
		// GetStringLen counts 中 as 2, giving 3 for a中.
		Assert.Equal(3.0, r["len"]);
		Assert.Equal("a%20b%26c", r["enc"]);
		Assert.Equal("http://h/a%20b", r["esc"]);
		// GetPlateform reports Android here, and SetMainCity(false) reads back as false.
		Assert.Equal(new object[] { SystemInfo.deviceModel, "Android", (double)Screen.width, false }, new[] { r["device"], r["plat"], r["w"], r["city"] });
		Assert.True(RenderSettings.fog);
		Assert.False(cam.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(GameMain.downFinish);
		// SetCityMove's last two arguments reach the LayerMover as strength 2 and duration 0.5.
		Assert.Equal((2f, 0.5f), (mover.strength, mover.duration));
		Assert.Equal(5, GameObject.Find("holder/obj").layer);
		Assert.True(Application.quitRequested);
		// SetMainCity and downFinish are static, so they are put back for later tests.
		SystemWraper.SetMainCity(true);
		GameMain.downFinish = false;
	}
}
