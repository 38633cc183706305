using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using SLua;
using UnityEngine;
using Xunit;

// Actors, effects, cameras and touch tests: ACTOR/EFFECT bundles in the write path, the Lua host booted, input injected as a player's.
public abstract class WorldEnv : TestEnv
{
	// An actor model: an animated body with a root point, a bone with a trail, a collider and a skinned renderer.
	public const string Controller = "type: RuntimeAnimatorController\nstates: idle 1 loop; run01 0.5 loop; attack01 0.5; die 1; aggro 1 loop; hurt01 0.3; skill01 0.6\nbehaviours: AutoEffectManager, StateMachine\n";
	public const string Model = @"hero rot=0,90,0
  +Animator runtimeAnimatorController=hero_ctrl
  root_point pos=0,1,0
  body
    +SkinnedMeshRenderer sharedMaterials=hero_mat
    +BoxCollider size=1,2,1
  Bip
    weapon
      +MeleeWeaponTrail
  ""idle#glow"" tag=ShowEffect
    +MeshRenderer
  ""skill01#fire"" tag=ShowEffect
    +MeshRenderer
";
	// The showcase model: it turns on its own, sways with the device, and its organs answer touches (TouchGiri with a camera).
	public static readonly string Showcase = Model.Replace("hero_ctrl\n", "hero_ctrl\n  +RotateAnim Speed=0,90,0\n  +TouchGiri OrganList=body TouchOrganAnimList=skill01\n") + @"  halo
    +GyroMove x_speed=1 y_speed=1 Max_X=0.5 Max_Y=0.5
  eye pos=0,1,-10
    +Camera
    +TweenValue IsForProgbar=false IsCamera=true
";
	public const string Effect = "fx\n  Start\n  End\n  +ParticleSystem\n";

	string oldSuffix;

	/// <summary>Writes the bundles (dir: actor or effect; name without suffix; entries `file.ext` -> text), lists them as installed, boots Lua and inits AssetBundleManage.</summary>
	protected void Boot(string lua = "", params (string dir, string name, (string file, string text)[] entries)[] bundles)
	{
		oldSuffix = GameMain.res_suffix;
		GameMain.res_suffix = ".and";
		var list = new StringBuilder();
		void Write(string path, IEnumerable<(string file, string text)> entries)
		{
			string full = Codes.FileUtil.GetWritePath(path);
			Directory.CreateDirectory(Path.GetDirectoryName(full));
			using (var zip = new ZipArchive(File.Create(full), ZipArchiveMode.Create))
				foreach (var e in entries)
					using (var w = new StreamWriter(zip.CreateEntry(e.file).Open())) w.Write(e.text);
			list.Append(path).Append("#0#1#0\n");
		}
		foreach (var dir in new[] { "ngui", "actor", "effect", "audio", "scenes" })
			Write("assetbundles/" + dir + "/" + dir, new[] { ("AssetBundleManifest", string.Join("\n", bundles.Where(b => b.dir == dir).Select(b => b.name + ".and:"))) });
		foreach (var b in bundles) Write("assetbundles/" + b.dir + "/" + b.name + ".and", b.entries);
		File.WriteAllText(Codes.FileUtil.GetWritePath("downlist.cfg"), list.ToString());
		LuaTest.Boot("function main() end\n" + lua);
		typeof(PatcherUpdate).GetMethod("InitLocalDownList", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(PatcherUpdate.GetInstance(), null);
		bool ready = false;
		AssetBundleManage.GetInstance().InitComplete = () => ready = true;
		AssetBundleManage.GetInstance().Init();
		for (int i = 0; i < 30 && !ready; i++) Frames(1);
		Assert.True(ready);
	}

	protected static (string dir, string name, (string, string)[] entries) Actor(string name, string model = Model, string controller = Controller)
	{
		return ("actor", name, new[] { (name + ".prefab", model.Replace("hero rot", name + " rot")), ("hero_ctrl.asset", controller), ("hero_mat.asset", "type: Material\nproperties: _Value=0; _hitcolor=1,1,1,1; _Outline=0.5\n") });
	}

	protected static (string dir, string name, (string, string)[] entries) Fx(string name, string text = Effect)
	{
		return ("effect", name, new[] { (name + ".prefab", text.Replace("fx\n", name + "\n")) });
	}

	/// <summary>Puts the described objects into the scene, awake, under their own names.</summary>
	protected static GameObject Place(string description)
	{
		GameObject last = null;
		foreach (var root in AssetFiles.Build(description)) { last = Object.Instantiate(root); last.name = root.name; }
		return last;
	}

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.02f)
	{
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + ", got " + actual);
	}

	protected static object Lua(string expr) { LuaTest.Run("__r = " + expr); return LuaTest.Get("__r"); }
	protected static double Num(string expr) { return System.Convert.ToDouble(Lua(expr)); }

	/// <summary>Runs Lua, then steps frames until the global is set.</summary>
	protected static object Await(string code, string global, int frames = 60)
	{
		LuaTest.Run(code);
		for (int i = 0; i < frames && LuaTest.Get(global) == null; i++) Frames(1);
		return LuaTest.Get(global);
	}

	public override void Dispose()
	{
		if (oldSuffix != null) GameMain.res_suffix = oldSuffix;
		base.Dispose();
	}
}
