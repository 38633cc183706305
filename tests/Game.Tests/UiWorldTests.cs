/*
 * Sets up a world camera and a game camera beside the UI camera, spawns a hero actor and a HUD
 * panel, and checks that widgets bound from Lua land on the same screen point as the world points
 * they track. World() is the shared setup: a GameCamera prefab in a copied Assets folder, the ngui
 * and actor bundles, a Lua start that creates the hero and loads hud, then a MainCamera-tagged
 * camera at (0,1,-10) with MobileSimpleRpgCamera. Screen drops depth so points from two cameras
 * compare in x and y only. The second test drives MonsterHp and MonsterHurtHp from C#.
 */
using SLua;
using UnityEngine;
using Xunit;

// UI over the world: widgets bound to actors and to other widgets, world/screen/UI conversions, MonsterHp, MonsterHurtHp, HUD text.
public class UiWorldTests : UiTestEnv
{
	/// <summary>
	/// Mark and Mark2 have no widget; Hit has a 100x100 collider for the mouse-over check.
	/// </summary>
	const string Hud = @"
hud layer=UI
  +UIPanel
  Hp
    +UIWidget
  Name
    +UIWidget
  Head
    +UIWidget
  Tag
    +UIWidget
  Mark
  Mark2
  Hit layer=UI
    +UIWidget mWidth=100 mHeight=100
    +BoxCollider size=100,100,0
  Floating
    +HUDText";

	Camera world;

	void World()
	{
		DataWith(("Resources/GameCamera.prefab", "GameCamera\n  +Camera\n  +GameCamera"));
		Bundle("ngui", "ngui_root", Root);
		Bundle("ngui", "hud", Hud);
		// The head node sits 2 units above body, so the 'head' binding differs from a height
		// binding.
		Bundle("actor", "hero", "hero\n  body\n    head pos=0,2,0");
		Boot(@"function main()
  ActorWraper.Create('hero', 1, function(a) hero = a end)
  NGUIWraper.Load('hud', function(w) hud = w end)
end");
		Until("hero"); Until("hud");
		// The camera is made only after both Lua objects exist, and it is tagged MainCamera.
		var go = new GameObject("World") { tag = "MainCamera" };
		go.transform.position = new Vector3(0, 1, -10);
		world = go.AddComponent<Camera>();
		go.AddComponent<MobileSimpleRpgCamera>();
	}

	static Vector3 Screen(Camera cam, Vector3 p) { var s = cam.WorldToScreenPoint(p); return new Vector3(s.x, s.y, 0); }

	[Fact]
	public void WidgetsFollowActorsAndWorldPointsMapToTheScreen()
	{
		World();
		LuaTest.Run(@"
local hero = hero
hero:SetPos(2, 0, 0)
hud:Find('Hp'):BindActor(hero)
local name = hud:Find('Name')
name:BindActor(hero, 3)
name:SetBindActorHeight(2)
name:ReFreshBindPos()
hud:Find('Head'):BindActor(hero, 'head')
hud:Find('Tag'):BindUI(hud:Find('Hp'))
r = {}
r.ui = NGUIWraper.WorldToUI(0.5, 0.25, 0)
r.mark = hud:Find('Mark'):SetUI_Position_FromActorPos(0, 1, 0)
local f = hud:Find('Floating')
f:AddHUDText('miss') f:AddHUDText(-12) f:AddHUDText('crit', 1, 0, 0, 1) f:AddHUDText(99, 0, 0, 1, 1)");
		Frames(2);
		var ui = UICamera.mainCamera;
		var hero = GameObject.Find("hero").transform;
		// Hp was bound with no height and shows one unit above the hero.
		Assert.Equal(Screen(world, hero.position + Vector3.up), Screen(ui, Go("hud/Hp").transform.position));
		// SetBindActorHeight(2) replaces the 3 passed to BindActor.
		Assert.Equal(Screen(world, hero.position + 2 * Vector3.up), Screen(ui, Go("hud/Name").transform.position));
		Assert.Equal(Screen(world, System.Array.Find(hero.GetComponentsInChildren<Transform>(), t => t.name == "head").position + Vector3.up), Screen(ui, Go("hud/Head").transform.position));
		// Tag is bound to Hp, not to the actor, and shares its world position.
		Assert.Equal(Go("hud/Hp").transform.position, Go("hud/Tag").transform.position);
		var r = (LuaTable)LuaTest.Get("r");
		// The screen is 1280x720 (compare the 360 below), so 0.5 and 0.25 become 640 and 180.
		Assert.Equal(new[] { 640.0, 180.0 }, new[] { (double)((LuaTable)r["ui"])[1], (double)((LuaTable)r["ui"])[2] });
		Assert.Equal(Screen(world, Vector3.up), Screen(ui, Go("hud/Mark").transform.position));
		// The value SetUI_Position_FromActorPos returns is the widget's local position.
		Assert.Equal((double)Go("hud/Mark").transform.localPosition.x, (double)((LuaTable)r["mark"])[1], 3);
		LuaTest.Run("hud:Find('Mark2'):SetActorToUIPosition(1, 2, 10) r.screen = NGUIWraper.WorldToScreenPosition(1, 2, 10)");
		// SetActorToUIPosition and WorldToScreenPosition go through GameCamera's own camera, not
		// the test's world camera.
		var gc = GameCamera.GetInstance()._mainCamera;
		Assert.Equal(Screen(gc, new Vector3(1, 2, 10)), Screen(ui, Go("hud/Mark2").transform.position));
		// The y from WorldToScreenPosition is measured from the middle of the 720-high screen,
		// hence minus 360.
		Assert.Equal(gc.WorldToScreenPoint(new Vector3(1, 2, 10)).y - 360, (double)((LuaTable)r["screen"])[2], 3);
		var entries = Go("hud/Floating").GetComponent<HUDText>().entries;
		Assert.Equal(new[] { "miss", "-12", "crit", "99" }, entries.ConvertAll(e => e.text));
		// A plain string is white and a negative number is red; the extra arguments give red for
		// 'crit' and blue for 99.
		Assert.Equal(new[] { Color.white, Color.red, Color.red, Color.blue }, entries.ConvertAll(e => e.color));

		Input.mousePosition = Screen(ui, Go("hud/Hit").transform.position);
		LuaTest.Run("over = NGUIWraper.IsMouseOverUI");
		Assert.Equal(true, LuaTest.Get("over"));
		Assert.Empty(Errors);
	}

	[Fact]
	public void MonsterBarsShowHideAndDamageNumbersGoAway()
	{
		World();
		var actor = GameObject.Find("hero");
		actor.transform.position = new Vector3(-2, 0, 0);
		var hp = MonsterHp.CreateUI();
		hp.SetActor(actor);
		// CreateUI puts the bar under ngui_root.
		Assert.Same(Go("ngui_root").transform, hp.transform.parent);
		Assert.False(hp.transform.Find("normal").gameObject.activeSelf);
		hp.HpProgress = 0.4f;
		Assert.Equal(0.4f, hp.transform.Find("normal/progress").GetComponent<UIProgressBar>().value, 3);
		Frames(1);
		Assert.Equal(Screen(world, actor.transform.position + Vector3.up), Screen(UICamera.mainCamera, hp.transform.position));
		// With HideUI_Time at 0, the next frame hides the normal bar.
		hp.HideUI_Time = 0;
		Frames(1);
		Assert.False(hp.transform.Find("normal").gameObject.activeSelf);

		var hurt = MonsterHurtHp.CreateUI(250, actor);
		Assert.Equal("250", hurt.transform.Find("Label").GetComponent<UILabel>().text);
		Frames(10);
		// Still alive after ten frames; by twenty the number has been destroyed, which Unity's
		// null comparison reports as null.
		Assert.True(hurt != null);
		Frames(10);
		Assert.True(hurt == null);
		Assert.Empty(Errors);
	}
}
