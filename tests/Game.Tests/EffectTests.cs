/*
 * Covers effects as Lua creates them through EffectWraper and GameEffectManager, plus the
 * ClickEffect and ScaleParticle components. Start boots a world with hero and pet actors and an fx
 * bundle. It defines a Lua fx helper whose tagged callbacks append "tag:ok" to arrived, which
 * Count tallies. The tests check where each effect type appears, that each tagged effect reports
 * its end once, and that a destroyed target ends an effect with false.
 */
using SLua;
using UnityEngine;
using Xunit;

// Effects as Lua makes them through EffectWraper and GameEffectManager, on an EFFECT bundle.
public class EffectTests : WorldEnv
{
	/// <summary>
	/// The fx prefab: a Start child with a LighteningScript, an End child, and a ParticleSystem on
	/// the root.
	/// </summary>
	const string Link = "fx\n  Start\n    +LighteningScript\n  End\n  +ParticleSystem\n";

	void Start()
	{
		Boot("", Actor("hero"), Actor("pet"), Fx("fx", Link));
		// The pet is placed 10 along z. cb builds a callback that appends tag:ok to arrived. fx
		// passes height and delay as 0 when they are left out, and no callback when tag is nil.
		Await(@"ActorWraper.Create('hero', 1, function(a) hero = a end)
			ActorWraper.Create('pet', 1, function(a) pet = a; pet:SetPos(0, 0, 10) end)
			CameraWraper.LoadCamera()
			arrived = {}
			function cb(tag) return function(ok) arrived[#arrived + 1] = tag .. ':' .. tostring(ok) end end
			function fx(type, from, to, st, sta, ed, eda, speed, life, scale, tag, height, delay)
				return EffectWraper.Create('fx', type, from, to, st, sta, ed, eda, speed, life, scale, tag and cb(tag), height or 0, delay or 0)
			end", "pet");
	}

	static int Count(string tag)
	{
		int n = 0;
		var t = (LuaTable)LuaTest.Get("arrived");
		// Walks the 1-based Lua array up to the first nil and counts entries equal to tag.
		for (int i = 1; t[i] != null; i++) if ((string)t[i] == tag) n++;
		return n;
	}

	static Vector3 Pos(string e) { LuaTest.Run("__p = " + e + ":GetPos()"); return new Vector3((float)Num("__p[1]"), (float)Num("__p[2]"), (float)Num("__p[3]")); }

	[Fact]
	public void EveryTypeArrivesOrStaysAndTheWraperMovesIt()
	{
		Start();
		LuaTest.Run(@"
			e1 = fx(1, nil, nil, hero, 'weapon', nil, nil, 0, 0, 1)
			e2 = fx(2, {0, 0, 0}, {0, 0, 6}, nil, nil, nil, nil, 12, 0, 1, 'dir')
			e3 = fx(3, {0, 0, 0}, nil, nil, nil, pet, 'root_point', 10, 0, 1, 'follow')
			e4 = fx(4, {0, 0, 0}, {4, 0, 0}, nil, nil, nil, nil, 8, 0, 1, 'jump', 2)
			e5 = fx(5, nil, nil, hero, 'root_point', pet, 'root_point', 0, 0, 1)
			e6 = fx(6, {1, 2, 3}, nil, hero, 'weapon', nil, nil, 0, 0, 1)
			e7 = fx(7, nil, nil, pet, 'root_point', nil, nil, 0, 0, 1)
			e8 = fx(8, {5, 0, 5}, nil, nil, nil, nil, nil, 0, 0, 1)
			e9 = fx(9, nil, nil, hero, 'root_point', hero, 'root_point', 10, 0, 1, 'boomerang'); e9:PreInfo(5, 1, 0)
			e10 = fx(10, {0, 0, 0}, {0, 0, 3}, nil, nil, pet, 'root_point', 20, 0, 1, 'coin', 0, 0.1)
			e0 = fx(0, {9, 9, 9}, nil, nil, nil, nil, nil, 0, 0.5, 2, 'life')");
		// After eight frames type 1 is parented to the weapon point with the same rotation, types
		// 6 and 8 sit at their given points, and type 0 has scale 2.
		Frames(8);
		Assert.Equal("weapon", Lua("e1:GetGameObject():GetParent():GetName()"));
		var e1 = ((EffectWraper)LuaTest.Get("e1")).transform;
		Assert.True(Quaternion.Angle(e1.parent.rotation, e1.rotation) < 0.1f && e1.parent.rotation != Quaternion.identity);
		Assert.Equal(new Vector3(1, 2, 3), Pos("e6"));
		Assert.Equal(new Vector3(5, 0, 5), Pos("e8"));
		Assert.Equal(new Vector3(9, 9, 9), Pos("e0"));
		Assert.Equal(2.0, Num("e0:GetScale()[1]"));
		// Type 5 puts its Start child at the hero's root_point and plays the lightning there.
		var link = GameObject.Find("hero").transform.Find("hero(Clone)/root_point").position;
		var e5 = ((EffectWraper)LuaTest.Get("e5")).transform;
		Assert.Equal(link, e5.Find("fx/Start").position);
		Assert.True(e5.Find("fx/Start").GetComponent<LighteningScript>().isPlaying);
		// Type 7 follows the pet: after the pet moves to z 12, the effect is at (0,1,12).
		LuaTest.Run("pet:SetPos(0, 0, 12)");
		Frames(3);
		Assert.Equal(new Vector3(0, 1, 12), Pos("e7"));
		Frames(60);
		// Each tag reports exactly once, and life, with a 0.5 s life, reports false. That gives
		// six entries in all.
		foreach (var tag in new[] { "dir:true", "follow:true", "jump:true", "boomerang:true", "coin:true", "life:false" })
			Assert.Equal(1, Count(tag));
		Assert.Equal(6.0, Num("#arrived"));

		// the plain effect: play, stop, move, parent to an actor and back, exhibition layer
		LuaTest.Run(@"EffectWraper.EffectExhibition(true); p = fx(0, {0, 0, 0}, nil, nil, nil, nil, nil, 0, 0, 1)");
		Frames(3);
		var p = (EffectWraper)LuaTest.Get("p");
		// EffectExhibition switches the effect's child to EFFECT_EXHIBITION and back to EFFECT.
		Assert.Equal(Layers.EFFECT_EXHIBITION, p.transform.GetChild(0).gameObject.layer);
		LuaTest.Run("EffectWraper.EffectExhibition(false)");
		Assert.Equal(Layers.EFFECT, p.transform.GetChild(0).gameObject.layer);
		LuaTest.Run(@"p:Stop(); s1 = p:GetGameObject() ~= nil; p:Play(); p:SetPos(1, 1, 1); p:SetAngles(0, 90, 0); p:SetScale(3, 3, 3)
			p:SetParent(pet); p:SetLocalPos(0, 2, 0)");
		Assert.True(p.gameObject.activeSelf);
		Assert.Equal("pet", p.transform.parent.name);
		// Local (0,2,0) under the pet at z 12 gives world (0,2,12).
		Assert.Equal(new Vector3(0, 2, 12), p.transform.position);
		LuaTest.Run("p:SetParent(hero:GetGameObject()); p:Remove()");
		Assert.Equal("hero", p.transform.parent.name);
		Frames(1);
		// Remove destroys the wrapper by the next frame.
		Assert.True(p == null);
	}

	[Fact]
	public void EndsReportOnceAndBoomerangAndFollowKeepTheirPaths()
	{
		Start();
		LuaTest.Run(@"
			slow = fx(2, {0, 0, 0}, {0, 0, 30}, nil, nil, nil, nil, 1, 0.3, 1, 'slow')
			fast = fx(2, {0, 0, 0}, {0, 0, 2}, nil, nil, nil, nil, 20, 5, 1, 'fast')
			loop = fx(9, nil, nil, hero, 'root_point', hero, 'root_point', 20, 0, 1, 'loop'); loop:PreInfo(4, 1, 30)
			chase = fx(3, {0, 0, -20}, nil, nil, nil, pet, 'root_point', 5, 0, 1, 'chase')");
		Frames(8);
		var loop = ((EffectWraper)LuaTest.Get("loop")).transform;
		float far = 0, side = 0;
		// The loop effect with PreInfo(4, 1, 30) reaches about 4 from the origin and about 2
		// sideways before reporting once.
		for (int i = 0; i < 30 && Count("loop:true") == 0; i++)
		{
			Frames(1);
			if (loop != null) { far = Mathf.Max(far, new Vector2(loop.position.x, loop.position.z).magnitude); side = Mathf.Max(side, Mathf.Abs(loop.position.z)); }
		}
		Assert.Equal(1, Count("loop:true"));
		Assert.InRange(far, 3.5f, 4.5f);
		Assert.InRange(side, 1.5f, 2.5f);
		// Destroying the pet ends chase with false. slow, 30 units at speed 1 with life 0.3,
		// reports false, while fast reaches its end and reports true.
		LuaTest.Run("pet:Destroy()");
		Frames(20);
		Assert.Equal(1, Count("slow:false"));
		Assert.Equal(1, Count("fast:true"));
		Assert.Equal(1, Count("chase:false"));
		Assert.Equal(4.0, Num("#arrived"));
	}

	[Fact]
	public void ClickEffectAndScaleParticleFollowTheirObject()
	{
		var host = new GameObject("_gameMain");
		var click = host.AddComponent<ClickEffect>();
		var fx = new GameObject("fx");
		fx.AddComponent<ScaleParticle>();
		var ps = new GameObject("spark").AddComponent<ParticleSystem>();
		ps.startSize = 2;
		ps.transform.SetParent(fx.transform, false);
		Frames(1);
		// PlayEffect places a child of the host at the given point.
		click.PlayEffect(1, 2, 3);
		Assert.Equal(new Vector3(1, 2, 3), host.transform.GetChild(0).localPosition);
		// ScaleParticle keeps the start size at 2 times the object's scale: 1 at scale 0.5 and 4
		// at scale 2.
		fx.transform.localScale = Vector3.one * 0.5f;
		Frames(1);
		Assert.Equal(1f, ps.startSize);
		fx.transform.localScale = Vector3.one * 2;
		Frames(1);
		Assert.Equal(4f, ps.startSize);
	}
}
