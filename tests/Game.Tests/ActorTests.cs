using SLua;
using UnityEngine;
using Xunit;

// J36-J39: actors as Lua makes and drives them through ActorWraper.
public class ActorTests : WorldEnv
{
	[Fact]
	public void J36_CreateTransformPointsSwitchesAndDestroy()
	{
		Boot("", Actor("hero"));
		var a = Await(@"ActorWraper.Create('hero', 2, function(a) actor = a end)", "actor");
		Assert.NotNull(a);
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
		Assert.Equal(45.0, Vec(r["ang"])[1], 3);
		Assert.Equal(true, r["active"]);
		Assert.Equal(false, r["hidden"]);
		Assert.Equal("weapon", r["child"]);
		Assert.Equal("boss", r["go"]);
		Assert.Equal(true, r["destroyed"]);
		Assert.Equal(false, r["again"]);
	}

	// The model's animator; its clips get the end event an artist puts on them (AnimationCallBack.Awake replaces a clip's events).
	static Animator Model(string name = "hero")
	{
		var anim = GameObject.Find(name + "(Clone)").GetComponent<Animator>();
		foreach (var clip in anim.runtimeAnimatorController.animationClips)
			if (!clip.isLooping) clip.AddEvent(new AnimationEvent { functionName = "AnimeCallBack", time = clip.length, stringParameter = clip.name + "_end" });
		return anim;
	}

	[Fact]
	public void J37_StatesSpeedCrossFadeEndCallbacksAndStateEffects()
	{
		Boot("", Actor("hero"));
		Await(@"ActorWraper.Create('hero', 1, function(a) actor = a end)", "actor");
		var anim = Model();
		var entered = new System.Collections.Generic.List<string>();
		anim.GetBehaviour<StateMachine>().StateEnter = (a, info) => entered.Add(info.IsName("skill01") ? "skill01" : info.IsName("attack01") ? "attack01" : "other");
		Frames(1);
		var glow = anim.transform.Find("idle#glow").gameObject;
		var fire = anim.transform.Find("skill01#fire").gameObject;
		Assert.True(glow.activeSelf);
		Assert.False(fire.activeSelf);

		LuaTest.Run("ended = {}; actor:SetState('attack01', nil, function(id) ended[#ended + 1] = 'attack' end)");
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
		Assert.Equal(new Vector3(0, 0, 3), anim.transform.parent.position);
	}

	static double[] Vec(object t)
	{
		var l = (LuaTable)t;
		return new[] { System.Convert.ToDouble(l[1]), System.Convert.ToDouble(l[2]), System.Convert.ToDouble(l[3]) };
	}
}
