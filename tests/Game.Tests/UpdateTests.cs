/*
 * Drives PatcherUpdate and FileUpdateUI from Lua against the patch site that UpdateEnv builds,
 * checking what ends up in the write path, its downlist.cfg and td_config.cfg, and which paths the
 * server was asked for. Most tests start with Start, which points the patcher at the server and
 * records the version passed to Complete and the last progress pair. Each flow is stepped with
 * Until until a Lua global or a screen element appears, and prompts are answered by invoking a
 * button's onClick. List lines are rel#md5#ver#size; the site's lists add #step.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// From Lua through the binding: package list install, update against the stand-in patch server, on-demand files, repair, the update screen, file helpers.
public class UpdateTests : UpdateEnv
{
	/// <summary>
	/// $URL is replaced by Lua() before running; prog holds the last "n/max".
	/// </summary>
	const string Start = @"
local pu = PatcherUpdate.GetInstance()
pu.ServerRootUrl = '$URL'
pu.Complete = function(v) ver = v end
pu.PatcherProgess = function(n, max) prog = n .. '/' .. max end
";

	[Fact]
	public void InstallPackageMergesThePackageListIntoTheWritePath()
	{
		// the write path holds a.txt (older than the package's) and b.txt (newer), and lists gone.txt that it lacks
		File.WriteAllText(W("a.txt"), "old");
		// a.txt is listed at version 1 and the package ships version 2; b.txt is listed at version
		// 5, newer than the package's 2; gone.txt is listed but the package lacks it.
		File.WriteAllText(W("b.txt"), "mine");
		File.WriteAllText(W("downlist.cfg"), "a.txt#aaa#1#3\nb.txt#bbb#5#4\ngone.txt#ggg#1#1\n");
		string a = Ship("a.txt", Bytes("new"), "2"), b = Ship("b.txt", Bytes("pkg"), "2"), c = Ship("c.txt", Bytes("c"));
		PackageList(new[] { a, b, c });
		LuaTest.Boot();
		Lua(@"
local pu = PatcherUpdate.GetInstance()
pu.InstallComplete = function() installs = (installs or 0) + 1 end
pu:InstallPackage()");
		Until(() => LuaTest.Get("installs") != null, "InstallComplete");
		// The merged list follows the package: a.txt takes the package line, b.txt keeps its newer
		// line, c.txt is added and gone.txt is dropped.
		Assert.Equal(new[] { a, "b.txt#bbb#5#4", c }, File.ReadAllLines(W("downlist.cfg")));
		// The older write-path a.txt is deleted so that reads fall back to the package copy.
		Assert.False(File.Exists(W("a.txt")));
		Assert.Equal("mine", File.ReadAllText(W("b.txt")));
		// Install marks the config with the package resource version.
		Assert.Equal(PatcherSetting.Instance.PackageResVer, ConfigManager.GetInstance().GetEx("IsInstallPackage"));

		// once marked, a later start leaves the list alone
		PackageList(new[] { c });
		// InstallComplete still fires, but the marked install leaves the three-line list as it
		// was.
		Lua("PatcherUpdate.GetInstance():InstallPackage()");
		Assert.Equal(2.0, LuaTest.Get("installs"));
		Assert.Equal(3, File.ReadAllLines(W("downlist.cfg")).Length);
	}

	[Fact]
	public void CheckVersionsAsksForTheSizeAndDownloadsAfterYes()
	{
		// the patch set that stubs/Server ships; the package already holds notice/about.txt as it lists it
		string shipped = Path.Combine(RepoRoot, "stubs", "Server", "patch");
		// Copies the shipped patch set onto the site so its version and list files are served.
		foreach (var f in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
			Write(Path.Combine(Site, Path.GetRelativePath(shipped, f)), File.ReadAllBytes(f));
		string about = Ship("notice/about.txt", File.ReadAllBytes(Path.Combine(shipped, "and", "1", "notice", "about.txt")));
		// The first line of the version-2 list is the line for notice/welcome.txt.
		string welcome = File.ReadAllLines(Path.Combine(shipped, "and", "downlistdir", "downlist_2.cfg"))[0];
		PackageList(new[] { about });
		LuaTest.Boot();
		Lua(Start + "pu.InstallComplete = function() pu:CheckVersions(0) end\npu:InstallPackage()");
		Until(() => Screen("YesNo").activeInHierarchy, "the size prompt");
		// The prompt shows size 0, and nothing under and/2/ is fetched before it is answered.
		Assert.Equal(string.Format(Lang.str0012, 0), ScreenText("box_text"));
		Assert.Empty(Served.FindAll(p => p.StartsWith("and/2/")));

		Press("button_yes");
		Until(() => LuaTest.Get("ver") != null, "Complete");
		Assert.Equal("2", LuaTest.Get("ver"));
		Assert.Equal("1/1", LuaTest.Get("prog"));
		Assert.Equal(string.Format(Lang.str0010, 100, 1, 1, "0KB"), ScreenText("prog_text"));
		Assert.Equal(1f, Screen("prog_slider").GetComponent<Slider>().value);
		Assert.Equal(welcome.Split('#')[1], Md5(File.ReadAllBytes(W("notice/welcome.txt"))));
		// about.txt is not downloaded because the package copy already matches its list line.
		Assert.Equal(0, CountServed("and/1/notice/about.txt"));
		// The stored line for welcome.txt is the site line without its step suffix.
		Assert.Equal(new[] { about, welcome.Remove(welcome.LastIndexOf('#')) }, File.ReadAllLines(W("downlist.cfg")));
		var cfg = File.ReadAllText(W("td_config.cfg"));
		// The config now records server version 2 at split step 0.
		Assert.Contains("server_versions:2\n", cfg);
		Assert.Contains("split_step:0\n", cfg);
	}

	[Fact]
	public void NoAtTheSizePromptQuits()
	{
		Publish("2", Serve("2", "a.txt", Bytes("a")));
		LuaTest.Boot();
		Lua(Start + "pu:CheckVersions(0)");
		Until(() => Screen("YesNo").activeInHierarchy, "the size prompt");
		Press("button_no");
		Frames(3);
		// No requests a quit; Complete never runs and the file is never fetched.
		Assert.True(Application.quitRequested);
		Assert.Null(LuaTest.Get("ver"));
		Assert.Equal(0, CountServed("and/2/a.txt"));
	}

	[Fact]
	public void CheckUpdateComparesTheServerVersionAndGivesUpAfterFourTries()
	{
		// The config already holds version 2, so publishing "2" means no update.
		ConfigManager.GetInstance().SetEx("server_versions", "2");
		ConfigManager.GetInstance().SetEx("split_step", "0");
		Publish("2");
		LuaTest.Boot();
		Lua(Start + "check = function() answer = nil; pu:CheckUpdate(function(isUpdate, isNow) answer = tostring(isUpdate) .. ',' .. tostring(isNow) end, 0) end\ncheck()");
		Until(() => LuaTest.Get("answer") != null, "the same version");
		Assert.Equal("false,false", LuaTest.Get("answer"));
		// The "#now" suffix marks a forced update, so both answers are true.
		Publish("3#now");
		Lua("check()");
		Until(() => LuaTest.Get("answer") != null, "a forced update");
		Assert.Equal("true,true", LuaTest.Get("answer"));

		// With the version file gone the request fails four times and then the error box replaces
		// the answer.
		File.Delete(Path.Combine(Site, "and", "server_version.cfg"));
		Served.Clear();
		Lua("check()");
		Until(() => Screen("downloadbox").activeSelf, "the error box");
		Assert.Equal(Lang.str0004, ScreenText("box_text"));
		Assert.Equal(4, CountServed("and/server_version.cfg"));
		Assert.Null(LuaTest.Get("answer"));
		Press("box_button");
		Assert.False(Application.quitRequested); // the JP client stays
	}

	[Fact]
	public void AWrongMd5IsDownloadedAgainAndGivenUpAfterFiveTries()
	{
		byte[] good = Bytes("good");
		// flaky.txt is listed with the md5 of "good" but served as "bad!"; broken.txt is listed
		// with the md5 of "yyyy" and served as "xxxx", so it never matches.
		string flaky = Serve("2", "flaky.txt", Bytes("bad!"), 0, good), broken = Serve("2", "broken.txt", Bytes("xxxx"), 0, Bytes("yyyy"));
		Publish("2", flaky, broken);
		// the server mends flaky.txt once it has sent the wrong bytes
		Server.Served += p => { if (p == "and/2/flaky.txt") File.WriteAllBytes(Path.Combine(Site, "and", "2", "flaky.txt"), good); };
		LuaTest.Boot();
		Lua(Start + "pu:CheckVersions(0)");
		Until(() => Screen("YesNo").activeInHierarchy, "the size prompt");
		Press("button_yes");
		// Waits until the give-up box shows str0006 and flaky.txt has been saved.
		Until(() => Screen("downloadbox").activeSelf && ScreenText("box_text") == Lang.str0006 && File.Exists(W("flaky.txt")), "the give-up box");
		Assert.Equal("good", File.ReadAllText(W("flaky.txt")));
		// flaky.txt is fetched twice: once with the wrong bytes, once mended.
		Assert.Equal(2, CountServed("and/2/flaky.txt"));
		Assert.InRange(CountServed("and/2/broken.txt"), 5, 6); // a sixth when flaky.txt's answer restarts the queue after the fifth
		// A file that never matches its md5 is never written.
		Assert.False(File.Exists(W("broken.txt")));
		Assert.Null(LuaTest.Get("ver"));
		Press("box_button");
		// This give-up box quits, unlike the version-check error box.
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void ASplitStepGetsItsFilesAndUpdateAssetFetchesAnotherOnDemand()
	{
		// Steps are 1, 2 and 0; CheckVersions(1) fetches only step 1 files, so neither s2 nor s0
		// arrives.
		Publish("2", Serve("2", "s1.txt", Bytes("one"), 1), Serve("2", "s2.txt", Bytes("two"), 2), Serve("2", "s0.txt", Bytes("zero"), 0));
		LuaTest.Boot();
		Lua(Start + "pu:CheckVersions(1)");
		Until(() => Screen("YesNo").activeInHierarchy, "the size prompt");
		Press("button_yes");
		Until(() => LuaTest.Get("ver") != null, "Complete");
		Assert.True(File.Exists(W("s1.txt")));
		Assert.False(File.Exists(W("s2.txt")));
		Assert.False(File.Exists(W("s0.txt")));
		Assert.Equal("1", ConfigManager.GetInstance().GetEx("split_step"));

		Lua(@"
local pu = PatcherUpdate.GetInstance()
before = { pu:CheckAsset('s1.txt'), pu:CheckAsset('s2.txt'), pu:UpdateAsset('unlisted.txt', nil, nil) }
pu:UpdateAsset('s2.txt', function(info) got = info.url end, function(info) failed = info.url end)");
		var before = (SLua.LuaTable)LuaTest.Get("before");
		Assert.Equal(new object[] { true, false, false }, new[] { before[1], before[2], before[3] });
		Until(() => LuaTest.Get("got") != null, "the on-demand file");
		// The success callback's url is the full site path of the file.
		Assert.Equal(Url + "/and/2/s2.txt", LuaTest.Get("got"));
		Assert.Equal("two", File.ReadAllText(W("s2.txt")));
		Lua("now = PatcherUpdate.GetInstance():CheckAsset('s2.txt')");
		Assert.Equal(true, LuaTest.Get("now"));
	}

	[Fact]
	public void ALaterSplitStepDownloadsEachFileOnce()
	{
		Publish("2", Serve("2", "s1.txt", Bytes("one"), 1), Serve("2", "s2.txt", Bytes("two"), 2));
		LuaTest.Boot();
		Lua(Start + "pu:CheckVersions(1)");
		// The second pass clears ver and asks for step 2 after step 1 completed.
		for (int step = 1; step <= 2; step++)
		{
			if (step == 2) Lua("ver = nil PatcherUpdate.GetInstance():CheckVersions(2)");
			Until(() => Screen("YesNo").activeInHierarchy, "the size prompt");
			Press("button_yes");
			Until(() => LuaTest.Get("ver") != null, "Complete");
		}
		// s2.txt is fetched once across both passes.
		Assert.Equal(1, CountServed("and/2/s2.txt"));
	}

	[Fact]
	public void CheckCorrectDownloadsAgainWhatIsWrongOrMissing()
	{
		// ok.txt matches, bad.txt has the wrong contents and gone.txt is missing.
		Publish("2", Serve("2", "ok.txt", Bytes("fine")), Serve("2", "bad.txt", Bytes("right")), Serve("2", "gone.txt", Bytes("back")));
		File.WriteAllText(W("ok.txt"), "fine");
		File.WriteAllText(W("bad.txt"), "wrong");
		ConfigManager.GetInstance().SetEx("server_versions", "2");
		ConfigManager.GetInstance().SetEx("split_step", "0");
		LuaTest.Boot();
		// The first Complete starts CheckCorrect, whose repair produces the second Complete.
		Lua(Start + @"
completes = 0
pu.Complete = function(v)
  completes = completes + 1
  if completes == 1 then pu:CheckCorrect(function(n, max) checked = n .. '/' .. max end) end
end
pu:CheckVersions(0)");
		Until(() => (double)LuaTest.Get("completes") == 2, "Complete after the repair");
		Assert.Equal("3/3", LuaTest.Get("checked"));
		Assert.Equal("right", File.ReadAllText(W("bad.txt")));
		Assert.Equal("back", File.ReadAllText(W("gone.txt")));
		// A file whose contents already match is not requested again.
		Assert.Equal(0, CountServed("and/2/ok.txt"));
	}

	[Fact]
	public void UpdateScreenShowsProgressVersionAndSpinner()
	{
		LuaTest.Boot();
		Lua(@"
local ui = FileUpdateUI.Instance
ui:SetVersion('ver 1.0.3')
ui:UpdateProgress(1, 4, 'downloading', '3KB')
ui:StopRun()");
		Assert.Equal("ver 1.0.3", ScreenText("version_text"));
		// 1 of 4 sets the slider to 0.25 and the text to 25 percent.
		Assert.Equal(0.25f, Screen("prog_slider").GetComponent<Slider>().value);
		Assert.Equal(string.Format(Lang.str0010, 25, 1, 4, "3KB"), ScreenText("prog_text"));
		Assert.Equal("downloading", ScreenText("wait_text"));
		// StopRun hides the spinner image.
		Assert.False(Screen("wait_img").activeSelf);

		Lua("FileUpdateUI.Instance:PlayRun() FileUpdateUI.Instance:LoadProgress(3, 3, 'loading')");
		// LoadProgress uses its own format, str0017, at 100 percent for 3 of 3.
		Assert.Equal(string.Format(Lang.str0017, 100, 3, 3), ScreenText("prog_text"));
		var img = Screen("wait_img").GetComponent<Image>();
		var seen = new HashSet<Sprite>();
		// Over eight frames PlayRun shows every sprite in waitImgs.
		for (int i = 0; i < 8; i++) { Frames(1); seen.Add(img.sprite); }
		Assert.Equal(FileUpdateUI.Instance.waitImgs, seen);

		Lua("FileUpdateUI.Instance:Hide()");
		Assert.False(FileUpdateUI.Instance.gameObject.activeSelf);
		Lua("FileUpdateUI.Instance:Show()");
		Assert.True(FileUpdateUI.Instance.gameObject.activeSelf);
	}

	[Fact]
	public void BoxesAnswerThroughTheirButtonsAndErrorBoxesQuit()
	{
		LuaTest.Boot();
		// The single-button form hides YesNo, labels the button str0013, and hides the box after
		// the press.
		Lua("FileUpdateUI.Instance:ShowBox('hello', function(ok) answer = 'ok' end)");
		Assert.False(Screen("YesNo").activeSelf);
		Assert.Equal("hello", ScreenText("box_text"));
		Assert.Equal(Lang.str0013, ScreenText("box_button_text"));
		Press("box_button");
		Assert.Equal("ok", LuaTest.Get("answer"));
		Assert.False(Screen("downloadbox").activeSelf);

		// Passing true gives the yes/no form: box_button is hidden, No is labelled str0018 and
		// runs the second callback without quitting.
		Lua("FileUpdateUI.Instance:ShowBox('sure?', function(ok) answer = 'yes' end, true, function(ok) answer = 'no' end)");
		Assert.False(Screen("box_button").activeSelf);
		Assert.Equal(Lang.str0018, ScreenText("no_button_text"));
		Press("button_no");
		Assert.Equal("no", LuaTest.Get("answer"));
		Assert.False(Application.quitRequested);

		// The offline box quits when its button is pressed.
		Lua("FileUpdateUI.Instance:OnOffLine()");
		Assert.Equal(Lang.str0003, ScreenText("box_text"));
		Press("box_button");
		Assert.True(Application.quitRequested);

		var logged = new List<string>();
		System.Action<string, LogType> log = (m, t) => logged.Add(m);
		Debug.logged += log;
		try
		{
			// The version-error box's button opens the URL it was given, seen as a log line.
			Lua("FileUpdateUI.Instance:versionError('http://127.0.0.1/store')");
			Assert.Equal(Lang.str0002, ScreenText("box_text"));
			Press("box_button");
		}
		finally { Debug.logged -= log; }
		Assert.Contains("Application.OpenURL http://127.0.0.1/store", logged);
	}

	[Fact]
	public void FileHelpersFromLuaPreferTheWritePath()
	{
		// The file exists only in the package.
		Ship("s.txt", Bytes("shipped"));
		LuaTest.Boot();
		const string Look = @"
local F = Codes.FileUtil
look = { F.FileExistInPackage('s.txt'), F.FileExistInWritePath('s.txt'), F.GetReadPath('s.txt'), F.GetWWWReadPath('s.txt'), F.GetStreamingAssetPath('s.txt') }";
		Lua(Look + "\nmade = F.CreateFolder(F.GetWritePath('cache/maps/7'))\nres = F.GetResPath('p.png')");
		var look = (SLua.LuaTable)LuaTest.Get("look");
		string shipped = Path.Combine(Package, "s.txt").Replace('\\', '/');
		Assert.Equal(new object[] { true, false, shipped, "file:///" + shipped, "file:///" + shipped }, new[] { look[1], look[2], look[3], look[4], look[5] });
		Assert.Equal(true, LuaTest.Get("made"));
		Assert.True(Directory.Exists(W("cache/maps/7")));
		// GetResPath joins the write path with Resources.
		Assert.Equal(Persistent + "/Resources/p.png", LuaTest.Get("res"));

		// Once a write-path copy exists, both read paths switch to it.
		File.WriteAllText(W("s.txt"), "downloaded");
		Lua(Look);
		look = (SLua.LuaTable)LuaTest.Get("look");
		Assert.Equal(new object[] { true, true, W("s.txt"), "file:///" + W("s.txt") }, new[] { look[1], look[2], look[3], look[4] });
	}
}
