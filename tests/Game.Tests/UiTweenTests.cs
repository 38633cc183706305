/*
 * Loads an fx panel whose Box carries disabled position, scale, rotation and alpha tweeners plus
 * Animation and Animator, and drives all of them from one Lua load callback. After ten frames it
 * checks that each tweener reached its end, that the finish callback ran once, and that the
 * number, progress, path and frame-animation helpers changed their objects. A second Lua round
 * replays a tween group, stops the frame animation and an in-flight progress animation, and checks
 * the resulting state.
 */
using SLua;
using UnityEngine;
using Xunit;

// Tweens and animation driven from Lua: tweeners, finish callbacks, Animation/Animator, TweenValue over iTween, PathTravel, frame animation.
public class UiTweenTests : UiTestEnv
{
	/// <summary>
	/// Only TweenScale has tweenGroup=1, so TriggerTweenGroup(true, 1) selects it alone; Run starts
	/// at framesPerSecond=0, so its frames change only once PlayFrameAnim sets a rate.
	/// </summary>
	const string Fx = @"
fx layer=UI
  +UIPanel
  Box
    +UIWidget
    +TweenPosition from=0,0,0 to=100,0,0 duration=0.2 enabled=false
    +TweenScale tweenGroup=1 from=1,1,1 to=2,2,2 duration=0.2 enabled=false
    +TweenRotation from=0,0,0 to=0,0,90 duration=0.2 enabled=false
    +TweenAlpha from=1 to=1 duration=0.2 enabled=false
    +UIPlayTween
    +Animation clips=open
    +Animator
  Num
    +UILabel
  Hp
    +UISprite
    +UIProgressBar mFG=@fx/Hp mValue=0
    +TweenValue
  Path
    +PathTravel nodes=@fx/P1,@fx/P2 TimeLength=0.2
  P1
  P2 pos=50,0,0
  Run
    +UISprite mAtlas=runner mSpriteName=run_1
    +UISpriteAnimation namePrefix=run_ framesPerSecond=0";

	[Fact]
	public void TweensAndAnimationsFromLua()
	{
		Bundle("ngui", "ngui_root", Root);
		Bundle("ngui", "runner", "runner\n  +UIAtlas sprites=run_1,run_2,run_3");
		// The open.asset entry supplies the 1.5-second clip that GetAnimationLength reports.
		Bundle("ngui", "fx", Fx, "runner", ("open.asset", "type: AnimationClip\nlength: 1.5"));
		Boot(@"function main()
  NGUIWraper.Load('fx', function(w)
    fx = w
    box = w:Find('Box')
    done = 0
    box:RegTweenFinishCallBack(function() done = done + 1 end, 0)
    box:TriggerTween(true, 0)
    w:Find('Hp'):TriggerTween(true)
    box:TriggerTweenGroup(true, 1)
    box:SetTweenRotationTo(0, 0, 45)
    box:TriggerTween(true, 2)
    box:TweenAlpha(1, 0, 0.2, 0)
    len = box:GetAnimationLength('open')
    box:PlayAnimation('open', 1)
    box:SetAnimatorEnabled(false)
    w:Find('Num'):PlayAnimNumber(0, 250, 0.2, 0)
    values = {}
    w:Find('Hp'):SetAnimProgress(0.5, 0.2, function(v) values[#values + 1] = v end)
    w:Find('Path'):PlayTweenPath(function() arrived = true end)
    w:Find('Run'):PlayFrameAnim(5)
  end)
end");
		Until("fx");
		Frames(10);
		GameObject box = Go("fx/Box");
		// The finish callback registered for group 0 fired exactly once.
		Assert.Equal(1.0, LuaTest.Get("done"));
		Assert.Equal(new Vector3(100, 0, 0), box.transform.localPosition);
		Assert.Equal(new Vector3(2, 2, 2), box.transform.localScale);
		// SetTweenRotationTo replaced the prefab's 90-degree target with 45.
		Assert.Equal(45f, box.transform.localEulerAngles.z, 2);
		// The Lua TweenAlpha call's 1-to-0 range replaces the prefab's 1-to-1 range.
		Assert.Equal(0f, box.GetComponent<UIWidget>().alpha, 3);
		Assert.Equal(1.5, LuaTest.Get("len"));
		Assert.True(box.GetComponent<Animation>().isPlaying);
		Assert.False(box.GetComponent<Animator>().enabled);
		Assert.Equal("250", Go("fx/Num").GetComponent<UILabel>().text);
		Assert.Equal(0.5f, Go("fx/Hp").GetComponent<UIProgressBar>().value, 3);
		// The SetAnimProgress callback is called on several steps, not only at the end.
		Assert.True(((LuaTable)LuaTest.Get("values")).length() > 2);
		Assert.Equal(true, LuaTest.Get("arrived"));
		Assert.Equal(Go("fx/P2").transform.position, Go("fx/Path").transform.position);
		// At the rate of 5 set by PlayFrameAnim, ten frames reach the second frame.
		Assert.Equal("run_2", Go("fx/Run").GetComponent<UISprite>().spriteName);

		LuaTest.Run("box:PlayUITween(1) box:SetTweenPosFrom() fx:Find('Run'):StopFrameAnim() fx:Find('Num'):TweenPosition(0, 0, 0, 0, 30, 0, 0.1, 0)");
		LuaTest.Run("local hp = fx:Find('Hp') hp:SetAnimProgress(1, 0.2) hp:StopAnimProgress()");
		Frames(10);
		Assert.Equal(new Vector3(0, 30, 0), Go("fx/Num").transform.localPosition);
		// StopAnimProgress right after SetAnimProgress(1, ...) leaves the bar at its old 0.5.
		Assert.Equal(0.5f, Go("fx/Hp").GetComponent<UIProgressBar>().value, 3);
		Assert.Equal(Vector3.one, box.transform.localScale);
		Assert.Equal(Vector3.zero, box.transform.localPosition);
		// StopFrameAnim keeps the frame it stopped on.
		Assert.Equal("run_2", Go("fx/Run").GetComponent<UISprite>().spriteName);
		Assert.Empty(Errors);
	}
}
