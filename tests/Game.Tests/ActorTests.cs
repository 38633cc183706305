/*
 * Drives characters through Lua from start to end. Each test boots a world from text actor
 * definitions and creates actors with ActorWraper.Create, whose callback stores the actor in a Lua
 * global, then runs scripts on it with LuaTest.Run. Time passes only through Frames, so every
 * check on movement, animation or timed effects comes after a set frame count. Results are read
 * back from Lua globals with Num, Lua or LuaTest.Get, or directly from the Animator, Transform and
 * Renderer the wrapper drives.
 */
using SLua;
using UnityEngine;
using Xunit;

// Actors as Lua makes and drives them through ActorWraper.
public class ActorTests : WorldEnv
{
	[Fact]
	public void CreateTransformPointsSwitchesAndDestroy()
	{
		Boot("", Actor("hero"));
		var a = Await(@"ActorWraper.Create('hero', 2, function(a) actor = a end)", "actor");
		Assert.NotNull(a);
		Assert.Equal(Quaternion.identity, GameObject.Find("hero").transform.GetChild(0).localRotation);
		LuaTest.Run(@"
			actor:SetPos(1, 2, 3); actor:SetAngles(0, 45, 0); actor:SetName('boss')
			r = { pos = actor:GetPos(), ang = actor:GetAngles(), root = actor:GetRootPoint(), active = actor.IsActive,
				child = actor:GetChildTransform('weapon').name, go = actor:GetGameObject():GetName() }
			actor:SetMeleeWeaponTrailActive(false); actor:DrawActor(false); actor:SetBoxCollider(false)
			actor:CreateLight({0, 5, 0}, {50, 0, 0}); actor:CreateLight({0, 5, 0}, {50, 0, 0})
			actor:SetActive(false); r.hidden = actor.IsActive; actor:SetActive(true)
			r.destroyed = actor:Destroy(); r.again = actor:Destroy()");
		var r = (LuaTable)LuaTest.Get("r");
		Assert.Equal(new[] { 1.0, 2, 3 }, Vec(r["pos"]));
		// Angles come back from a rotation, so y is compared to 3 decimals rather than exactly.
		Assert.Equal(45.0, Vec(r["ang"])[1], 3);
		Assert.Equal(true, r["active"]);
		Assert.Equal(false, r["hidden"]);
		Assert.Equal("weapon", r["child"]);
		Assert.Equal("boss", r["go"]);
		Assert.Equal(true, r["destroyed"]);
		Assert.Equal(false, r["again"]);
	}

	[Fact]
	public void StatesSpeedCrossFadeEndCallbacksAndStateEffects()
	{
		// attack01 carries the end event an artist puts on a clip
		Boot("", Actor("hero", Model, Controller.Replace("attack01 0.5", "attack01 0.5 event=0.5:AnimeCallBack:attack01_end")));
		Await(@"ActorWraper.Create('hero', 1, function(a) actor = a end)", "actor");
		var anim = GameObject.Find("hero(Clone)").GetComponent<Animator>();
		var entered = new System.Collections.Generic.List<string>();
		// Records every state entry, labelling any state other than the two of interest as other,
		// so the list also shows the starting state.
		anim.GetBehaviour<StateMachine>().StateEnter = (a, info) => entered.Add(info.IsName("skill01") ? "skill01" : info.IsName("attack01") ? "attack01" : "other");
		Frames(1);
		var glow = anim.transform.Find("idle#glow").gameObject;
		var fire = anim.transform.Find("skill01#fire").gameObject;
		// Children named state#effect follow the playing state: glow belongs to idle, fire to
		// skill01.
		Assert.True(glow.activeSelf);
		Assert.False(fire.activeSelf);

		LuaTest.Run("ended = {}; actor:SetState('attack01', nil, function(id) ended[#ended + 1] = 'attack' end)");
		// Thirty frames take attack01 past its end event, which fires the SetState callback
		// exactly once; the animator is still in attack01 afterwards.
		Frames(30);
		Assert.Equal(1.0, Num("#ended"));
		Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("attack01"));

		LuaTest.Run("actor:SetState('skill01', nil, nil); actor:SetAnimSpeed(2)");
		Assert.True(fire.activeSelf);
		Assert.False(glow.activeSelf);
		Assert.Equal(2f, anim.speed);
		Assert.Equal(new[] { "other", "attack01", "skill01" }, entered);

		LuaTest.Run("actor:CrossFade('run01', 0.1)");
		Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("run01"));

		LuaTest.Run("actor:SetActionEndCB(function(id) ended[#ended + 1] = 'move' end); actor:MoveTo({0, 0, 3}, 10)");
		Frames(15);
		Assert.Equal("move", Lua("ended[2]"));
		// The root, which is the model's parent, ends exactly on the target, and the action-end
		// callback set beforehand adds the second entry.
		Assert.Equal(new Vector3(0, 0, 3), anim.transform.parent.position);
	}

	/// <summary>
	/// Two paths under a waypoint manager: lane runs along z from 0 to 30 with a point every 10,
	/// and side has two points at x 50.
	/// </summary>
	const string Lane = @"""Waypoint Manager""
  +SWS.WaypointManager
  lane
    +SWS.PathManager
    p0 pos=0,0,0
    p1 pos=0,0,10
    p2 pos=0,0,20
    p3 pos=0,0,30
  side
    +SWS.PathManager
    q0 pos=50,0,0
    q1 pos=50,0,10
";

	[Fact]
	public void LaneJumpMoveAndNavigation()
	{
		Boot("", Actor("hero"));
		Place(Lane);
		Await(@"ActorWraper.Create('hero', 1, function(a) actor = a end)", "actor");
		var t = GameObject.Find("hero").transform;
		LuaTest.Run("actor:BeginAction(5, 'lane', 2)");
		// Starting at lane point 2 puts the hero at z 20 at once, before any frame.
		Assert.InRange(t.position.z, 19f, 21f);
		Frames(31);
		Assert.InRange(t.position.z, 3f, 7f);
		Assert.Equal(0.0, Num("actor:ToMoveCurrentPoint()"));
		LuaTest.Run("actor:SetSpeed(10)");
		Assert.Equal(10.0, Num("actor:GetMoveSpeed()"));
		Assert.Equal(2f, t.GetChild(0).GetComponent<Animator>().speed);
		LuaTest.Run("actor:AddProgress(2)");
		Frames(1);
		Assert.InRange(t.position.z, 13f, 17f);
		Assert.Equal(1.0, Num("actor:ToMoveCurrentPoint()"));
		Assert.InRange(Num("actor:GetPointPos(2)[3]"), 19, 21);
		// The finish is p3 at z 30, so the remaining distance is 30 minus z, with 1.5 allowed
		// either way.
		Assert.InRange(Num("actor:DisToFinish()"), 28.5 - t.position.z, 31.5 - t.position.z);
		LuaTest.Run("actor:PauseMove(true)");
		float z = t.position.z;
		Frames(10);
		Assert.Equal(z, t.position.z);
		LuaTest.Run("actor:PauseMove(false); actor:MoveReverse(true)");
		Frames(16);
		// Reversed, the hero goes back toward lower z, by 1.5 to 4 units in 16 frames.
		Assert.InRange(t.position.z, z - 4, z - 1.5f);
		LuaTest.Run("actor:Restart()");
		Frames(1);
		// Restart returns the hero to p0 at z 0, and the SetPath below moves it onto side at x 50.
		Assert.InRange(t.position.z, -2f, 2f);
		LuaTest.Run("actor:SetPath('side')");
		Frames(1);
		Assert.InRange(t.position.x, 48f, 52f);
		LuaTest.Run("actor:StopMove()");
		Frames(1);
		Assert.Null(t.GetComponent<SWS.splineMove>());
		Assert.Null(t.GetComponent<TDMove>());

		LuaTest.Run("actor:SetPos(0, 0, 0); actor:JumpTo({4, 0, 0}, 1, 2)");
		Frames(15);
		// After 15 frames y is at the height 2 given to JumpTo; after 16 more the hero lands
		// exactly on the target.
		Assert.InRange(t.position.y, 1.9f, 2.1f);
		Frames(16);
		Assert.Equal(new Vector3(4, 0, 0), t.position);
		LuaTest.Run("actor:MoveTo({4, 0, 10}, 10); actor:StopAction()");
		Frames(10);
		// StopAction cancels the MoveTo before any frame runs, so ten frames later the hero has
		// not left (4, 0, 0).
		Assert.Equal(new Vector3(4, 0, 0), t.position);

		LuaTest.Run("actor:AddNavMeshAgent(6, 120, 8, 0.5, 0.3, 2); actor:SetDestination(4, 0, 6)");
		Assert.False((bool)Lua("actor:Reached()"));
		Frames(31);
		Assert.True((bool)Lua("actor:Reached()"));
		Assert.Equal(0.5, Num("actor:GetStoppingDistance()"), 3);
		LuaTest.Run("actor:StopNavMesh(); actor:SetDestination(4, 0, 0)");
		Frames(10);
		Assert.False((bool)Lua("actor:Reached()"));
		LuaTest.Run("actor:ResumeNavMesh(); actor:SetNavSpeed(30); edge = actor:DistanceToEdge(9, 0, 9)");
		Frames(8);
		// Once resumed at speed 30, the hero reaches z 0 of the destination (4, 0, 0) within 8
		// frames; edge[3] gives back the 9 passed as z.
		Assert.InRange(t.position.z, 0f, 0.5f);
		Assert.Equal(9.0, Num("edge[3]"));
		LuaTest.Run("actor:RemoveNavMesh()");
		Assert.Null(t.GetComponent<UnityEngine.AI.NavMeshAgent>());
	}


	[Fact]
	public void LooksGeometryHangingPointsTogglesAndTouchGiriCalls()
	{
		Boot("", Actor("hero", Showcase), Actor("pet"));
		Await(@"ActorWraper.Create('hero', 1, function(a) actor = a end)
			ActorWraper.Create('pet', 1, function(a) pet = a end)", "pet");
		Frames(1);
		var hero = GameObject.Find("hero").transform;
		var model = hero.GetChild(0);
		var mat = model.Find("body").GetComponent<Renderer>();
		LuaTest.Run(@"actor:SetShaderFloat('_Outline', 0.8); actor:SetShaderInt('_Value', 3)
			actor:SetShaderColor('_hitcolor', 0, 1, 0, 1)
			r = { f = actor:GetShaderFloat('_Outline'), i = actor:GetShaderInt('_Value'), c = actor:GetShaderColor('_hitcolor'), none = actor:GetShaderInt('_Nope') }
			actor:SetActorColor(1, 'ff0000', 0.2, false); actor:SetActorColor(0.5, '0000ff', 0.2, false)");
		Assert.Equal(0.8, Num("r.f"), 3);
		Assert.Equal(3.0, Num("r.i"));
		Assert.Equal(1.0, Num("r.c[2]"));
		Assert.Equal(-1.0, Num("r.none"));
		// After both SetActorColor calls the material holds the first call's red and a _Value of
		// 1; seven frames later _Value is back at 0.
		Assert.Equal(1f, mat.material.GetFloat("_Value"));
		Assert.Equal(Color.red, mat.material.GetColor("_hitcolor"));
		Frames(7);
		Assert.Equal(0f, mat.material.GetFloat("_Value"));

		LuaTest.Run("actor:PingPongScale(1)");
		Frames(1);
		Assert.NotEqual(Vector3.zero, hero.localPosition);
		// Right after the call the hero is displaced; a 120 ms real-time pause and one more frame
		// bring it back to a zero local position.
		System.Threading.Thread.Sleep(120);
		Frames(1);
		Assert.Equal(Vector3.zero, hero.localPosition);

		LuaTest.Run(@"actor:SetPos(0, 0, 0); actor:SetRotate(0, 0, 0); pet:SetPos(0, 0, 5)
			d = { ahead = actor:TargetInRange(pet, 4, 10, 0.5, 0.5), far = actor:TargetInRange(pet, 3, 10, 0.5, 0.5),
				p = actor:GetDistancePoint(90, 2, 'root_point'), q = ActorWraper.GetDustabceToPoint({1, 0, 1}, 180, 3) }
			actor:SetRotate(0, 90, 0); d.side = actor:TargetInRange(pet, 4, 10, 0.5, 0.5); d.wide = actor:TargetInRange(pet, 4, 85, 0.5, 0.5)");
		// The pet is 5 units straight ahead: with these radii, range 4 reaches it and range 3 does
		// not. After turning 90 degrees, an angle of 10 misses it and 85 finds it.
		Assert.Equal(true, Lua("d.ahead"));
		Assert.Equal(false, Lua("d.far"));
		Assert.Equal(false, Lua("d.side"));
		Assert.Equal(true, Lua("d.wide"));
		Assert.Equal(2.0, Num("d.p[1]"), 3);
		Assert.Equal(1.0, Num("d.p[2]"), 3);
		// Facing 180 degrees, 3 units from (1, 0, 1) lands at z 1 - 3 = -2.
		Assert.Equal(-2.0, Num("d.q[3]"), 3);

		LuaTest.Run("actor:AddHangingPoint(2, pet)");
		var pet = GameObject.Find("pet").transform;
		// Slot 2 is the model's third child, and the hanging pet's local rotation is reset to zero
		// by the next frame.
		Assert.Same(model.GetChild(2), pet.parent);
		pet.localEulerAngles = new Vector3(0, 30, 0);
		Frames(1);
		Assert.Equal(Vector3.zero, pet.localEulerAngles);
		LuaTest.Run("actor:SetHangingPoint('weapon', pet)");
		Assert.Equal("weapon", pet.parent.name);
		LuaTest.Run("pet:RemoveHangingPoint()");
		Assert.Equal("_CharacterManager", pet.parent.name);

		var turn = model.eulerAngles.y;
		LuaTest.Run("actor:SetRotateAnim(false); actor:SetGyroMove(false)");
		// A tilted accelerometer turns the model and shifts halo only while SetRotateAnim and
		// SetGyroMove are on; with both off, five frames change neither.
		Input.acceleration = new Vector3(1, 1, 0);
		var halo = model.Find("halo").position;
		Frames(5);
		Assert.Equal(turn, model.eulerAngles.y);
		Assert.Equal(halo, model.Find("halo").position);
		LuaTest.Run("actor:SetRotateAnim(true); actor:SetGyroMove(true)");
		Frames(5);
		Assert.NotEqual(turn, model.eulerAngles.y);
		Assert.InRange(model.Find("halo").position.x - halo.x, 0.2f, 0.5f);

		LuaTest.Run(@"started = {}
			actor:InitTouchGiri(actor); actor:SetAnimStartDelegate(function(name) started[#started + 1] = name end)
			actor:PlayAllAnim('skill01'); actor:PlayCamera(5, 9, 0, 0.5)
			tg = actor:GetTouchGiri()");
		Frames(20);
		Assert.Equal("skill01", Lua("started[1]"));
		// The second argument to PlayCamera, 9, becomes the orthographic size of the camera on the
		// model's eye child.
		Assert.Equal(9f, model.Find("eye").GetComponent<Camera>().orthographicSize);
		Assert.NotNull(Lua("tg"));
	}

	/// <summary>
	/// Reads entries 1 to 3 of a Lua vector table as doubles, whatever numeric type each one comes
	/// back as.
	/// </summary>
	static double[] Vec(object t)
	{
		var l = (LuaTable)t;
		return new[] { System.Convert.ToDouble(l[1]), System.Convert.ToDouble(l[2]), System.Convert.ToDouble(l[3]) };
	}
}
