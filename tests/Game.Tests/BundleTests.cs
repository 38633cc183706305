/*
 * Checks AssetBundleManage and D3SceneManager as Lua drives them. The bundles are written into the
 * package with a package list, and two more are published on the patch server under version 2.
 * Boot installs the package, checks versions and initialises the bundle manager, waiting for
 * InitComplete. Each test then loads through the Lua global ab and polls with Until, covering
 * dependency order and caching, trimming of unused bundles, on-demand download, a broken bundle in
 * the queue, and single, additive and repeated scene loads.
 */
using System.Collections.Generic;
using System.IO;
using SLua;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Asset bundles and scenes from Lua: shipped bundles listed by the package list, one more on the patch site for on-demand download.
public class BundleTests : UpdateEnv
{
	// InstallPackage -> CheckVersions(1) -> Complete -> AssetBundleManage.Init -> InitComplete, as the start script chains them
	void Boot()
	{
		// Each of the five type folders gets a manifest bundle whose text lists dependencies as
		// "bundle: dependency" lines. In ngui, panel and extra depend on common; in scenes, level1
		// depends on level1_dep.
		var lines = new List<string>();
		foreach (var t in new[] { "ngui", "actor", "effect", "audio", "scenes" })
			lines.Add(Ship("assetbundles/" + t + "/" + t, Zip(("AssetBundleManifest", t == "ngui" ? "panel.and: common.and\nextra.and: common.and\n" : t == "scenes" ? "level1.and: level1_dep.and\n" : ""))));
		lines.Add(Ship("assetbundles/ngui/common.and", Zip(("common.txt", "shared"))));
		lines.Add(Ship("assetbundles/ngui/panel.and", Zip(("panel.prefab", "panel\n  title\n"))));
		// p0 to p20 are 21 small bundles for the trimming test.
		for (int i = 0; i <= 20; i++) lines.Add(Ship("assetbundles/ngui/p" + i + ".and", Zip(("p" + i + ".prefab", "p" + i))));
		// broken.and holds bytes that are not a zip, so it cannot be opened.
		lines.Add(Ship("assetbundles/ngui/broken.and", Bytes("not a zip")));
		// hero.and holds a text asset before its prefab, so loading it has to pick the prefab out
		// of its assets.
		lines.Add(Ship("assetbundles/ngui/hero.and", Zip(("skin.txt", "skin"), ("hero.prefab", "hero\n"))));
		foreach (var s in new[] { "level1", "level2" }) lines.Add(Ship("assetbundles/scenes/" + s + ".and", Zip((s + ".scene", s + "_root\n" + (s == "level1" ? "  Sign\n    +RawImage texture=level1_tex\n" : "")))));
		// level1's Sign shows a texture of its dependency bundle
		lines.Add(Ship("assetbundles/scenes/level1_dep.and", Zip(("level1_tex.png", new Texture2D(3, 5).EncodeToPNG()))));
		PackageList(lines);
		// extra.and and level3.and exist only on the patch site under version 2, not in the
		// package list.
		Publish("2", Serve("2", "assetbundles/ngui/extra.and", Zip(("extra.prefab", "extra")), 2), Serve("2", "assetbundles/scenes/level3.and", Zip(("level3.scene", "level3_root\n")), 2));
		// Lua names bundles without an extension, and the files carry .and.
		GameMain.res_suffix = ".and";
		LuaTest.Boot();
		// InstallComplete and Complete are set before InstallPackage starts the chain, so each
		// step finds its handler. InitComplete is set inside Complete, just before Init.
		Lua(@"
UI = AssetBundleManage.BundleType.UI
ab = AssetBundleManage.GetInstance()
local pu = PatcherUpdate.GetInstance()
pu.ServerRootUrl = '$URL'
pu.InstallComplete = function() pu:CheckVersions(1) end
pu.Complete = function()
  ab.InitComplete = function() inited = true end
  ab:Init()
end
pu:InstallPackage()");
		Until(() => LuaTest.Get("inited") != null, "InitComplete");
	}

	static GameObject Go(string global) { return LuaTest.Get(global) as GameObject; }
	/// <summary>
	/// Reports whether GetAsset still finds the named bundle in the UI cache.
	/// </summary>
	bool Cached(string name) { LuaTest.Run("cached = ab:GetAsset(UI, nil, '" + name + "') ~= nil"); return (bool)LuaTest.Get("cached"); }

	[Fact]
	public void LoadBringsDependenciesFirstAndTheCacheServesTheNextLoad()
	{
		Boot();
		// The progress callback records the last path segment of each URL. common.and comes before
		// panel.and because dependencies load first.
		Lua(@"
order = {}
ab:Load(UI, 'panel', true, false, false, function(url, p) order[#order + 1] = url:match('[^/]+$') end, function(go) panel = go end)");
		Until(() => Go("panel") != null, "the panel");
		var order = (LuaTable)LuaTest.Get("order");
		Assert.Equal(new object[] { "common.and", "panel.and" }, new[] { order[1], order[2] });
		Assert.Equal("title", Go("panel").transform.GetChild(0).name);

		// with the file gone the next load still answers, from the cache
		File.Delete(Path.Combine(Package, "assetbundles/ngui/panel.and"));
		// With panel.and deleted, the load still returns the same GameObject, so it comes from the
		// cache. common stays reachable through both GetAsset and LoadDepend.
		Lua(@"
ab:Load(UI, 'panel', true, false, false, nil, function(go) again = go end)
shared = ab:GetAsset(UI, nil, 'common').text
ab:LoadDepend(UI, nil, 'common', false, false, nil, function(o) dep = o end)");
		Assert.Same(Go("panel"), Go("again"));
		Assert.Equal("shared", LuaTest.Get("shared"));
		Until(() => LuaTest.Get("dep") != null, "LoadDepend");
		Assert.Equal("shared", ((TextAsset)LuaTest.Get("dep")).text);
	}

	[Fact]
	public void UnusedBundlesAreTrimmedOldestFirstWhileUsedOnesStay()
	{
		Boot();
		// panel stays loaded and in use, which keeps panel and common out of the unused pool.
		Lua("ab:Load(UI, 'panel', true, false, false, nil, function(go) panel = go end)");
		Until(() => Go("panel") != null, "the panel");
		// 21 bundles loaded and let go one after another: the UI pool keeps 20 unused ones
		Lua(@"
for i = 0, 20 do
  ab:Load(UI, 'p' .. i, false, false, false, nil, function()
    trimmed = AssetBundleManage.RecoveryCache(Codes.FileUtil.GetReadPath('assetbundles/ngui/p' .. i .. '.and'))
    last = i
  end)
end");
		// RecoveryCache runs after each load. With 20 unused bundles allowed, the 21st release
		// reports a trim and drops p0, the oldest, while p1 and the in-use panel stay.
		Until(() => Equals(LuaTest.Get("last"), 20.0), "the 21 loads");
		Assert.Equal(true, LuaTest.Get("trimmed"));
		Assert.False(Cached("p0"));
		Assert.True(Cached("p1"));
		Assert.True(Cached("panel"));

		// an instance hands its references back when destroyed: panel and common become unused and the two oldest go
		Object.Destroy(Object.Instantiate(Go("panel")));
		// One frame after the clone is destroyed, panel and common join the 20 unused bundles.
		// That makes 22, so the two oldest, p1 and p2, are dropped and p3 stays.
		Frames(1);
		Assert.False(Cached("p2"));
		Assert.True(Cached("p3"));
		Assert.True(Cached("panel"));

		// Release drops panel together with its dependency common, and Clear then empties what is
		// left.
		Lua("ab:Release(UI, 'panel')");
		Assert.False(Cached("panel"));
		Assert.False(Cached("common"));
		Lua("ab:Clear()");
		Assert.False(Cached("p3"));
	}

	[Fact]
	public void ABundleMissingLocallyIsDownloadedOnDemand()
	{
		Boot();
		// extra.and is absent locally until the load fetches it once from the version 2 path and
		// writes it out.
		Assert.False(File.Exists(W("assetbundles/ngui/extra.and")));
		Lua("ab:Load(UI, 'extra', true, false, false, nil, function(go) extra = go end)");
		Until(() => Go("extra") != null, "the downloaded bundle");
		Assert.Equal("extra", Go("extra").name);
		Assert.True(File.Exists(W("assetbundles/ngui/extra.and")));
		Assert.Equal(1, CountServed("and/2/assetbundles/ngui/extra.and"));
	}

	[Fact]
	public void ABrokenBundleLetsTheQueueGoOnAndAPrefabIsFoundAmongItsAssets()
	{
		Boot();
		// broken's callback never runs, yet the wait queue drains to zero and hero loads after it,
		// named after the prefab found among its assets.
		Lua(@"
ab:Load(UI, 'broken', false, false, false, nil, function(go) broken = true end)
ab:Load(UI, 'hero', false, false, false, nil, function(go) hero = go end)");
		Until(() => AssetBundleManage.GetInstance().GetWaitDownAssetBundleCount() == 0, "the queue");
		Assert.Null(LuaTest.Get("broken"));
		Assert.Equal("hero", Go("hero").name);
	}

	/// <summary>
	/// True when root is the first root object of the active scene and can be found, which means it
	/// is active.
	/// </summary>
	static bool Active(string root) { return SceneManager.GetActiveScene().GetRootGameObjects()[0].name == root && GameObject.Find(root) != null; }

	[Fact]
	public void ScenesLoadSingleOrAdditiveAndTheCurrentOneAtOnce()
	{
		Boot();
		// from the first scene mode 1 loads as mode 0; a second load while one runs is refused
		Lua(@"
sm = D3SceneManager.GetInstance()
ok1 = sm:LoadScene('level1', 1, function() loaded = 'level1' end, function(p) prog = p end)
ok2 = sm:LoadScene('level2', 0)");
		Assert.Equal(true, LuaTest.Get("ok1"));
		Assert.Equal(false, LuaTest.Get("ok2"));
		Until(() => LuaTest.Get("loaded") != null, "level1");
		// Progress reaches 1 by the time level1 has loaded, and LoginScene has been unloaded as in
		// a mode 0 load.
		Assert.Equal(1.0, (double)LuaTest.Get("prog"), 3);
		Assert.Equal("level1", SceneManager.GetActiveScene().name);
		Assert.False(SceneManager.GetSceneByName("LoginScene").isLoaded);
		// the bundles go back to the pool once the scene is done, and what the scene shows of them stays
		var sign = GameObject.Find("Sign").GetComponent<UnityEngine.UI.RawImage>().texture;
		// The RawImage keeps level1_tex from level1_dep, 3 x 5, after the bundles go back to the
		// pool.
		Assert.True(sign != null);
		Assert.Equal(("level1_tex", 3, 5), (sign.name, sign.width, sign.height));

		// The additive load of level2 keeps level1 loaded, but its root is no longer found and
		// level2 becomes active.
		Lua("sm:LoadScene('level2', 1, function() loaded = 'level2' end)");
		Until(() => Equals(LuaTest.Get("loaded"), "level2"), "level2");
		Assert.True(SceneManager.GetSceneByName("level1").isLoaded);
		Assert.Null(GameObject.Find("level1_root"));
		Assert.True(Active("level2_root"));

		// back to the loaded level1 and then to the current scene: both answer at once
		Lua("sm:LoadScene('level1', 1, function() loaded = 'back' end)");
		// Going back to the already loaded level1 runs the callback within the Lua call, with no
		// frames stepped, and hides level2's root.
		Assert.Equal("back", LuaTest.Get("loaded"));
		Assert.True(Active("level1_root"));
		Assert.Null(GameObject.Find("level2_root"));
		// Loading the current scene again answers at once and reports progress 1.
		Lua("prog = 0 sm:LoadScene('level1', 0, function() loaded = 'same' end, function(p) prog = p end)");
		Assert.Equal("same", LuaTest.Get("loaded"));
		Assert.Equal(1.0, LuaTest.Get("prog"));

		// UnLoadScene drops level1, leaving one loaded scene.
		Lua("sm:UnLoadScene()");
		Assert.False(SceneManager.GetSceneByName("level1").isLoaded);
		Assert.Equal(1, SceneManager.sceneCount);
	}

	[Fact]
	public void ASecondSceneLoadWhileTheFirstDownloadsIsRefused()
	{
		Boot();
		// level3 has to be downloaded first. The direct loader request for level1 made meanwhile
		// is refused, so level3 ends up active and level1 never loads.
		Lua("D3SceneManager.GetInstance():LoadScene('level3', 0, function() loaded = 'level3' end)");
		D3SceneManager.GetLoader().LoadScene("level1");
		Until(() => LuaTest.Get("loaded") != null, "level3");
		Assert.Equal("level3", SceneManager.GetActiveScene().name);
		Assert.False(SceneManager.GetSceneByName("level1").isLoaded);
	}
}
