/*
 * Loads panels under the root, drives Show, Hide, Release and the animation calls from Lua, and
 * steps frames so that tweens finish. Bag has three 0.2-second tween groups, pop's Body has two
 * 0.1-second ones, and blur carries a disabled camera with TdBlur. Results are read from active
 * state, alpha, scale and NGUIManager's panel record.
 */
using System.Linq;
using SLua;
using UnityEngine;
using Xunit;

// Panels: Load builds the manager and root, Show/Hide/Release play the panel's tween groups, ShowAnim/HideAnim, TdBlur.
public class UiPanelTests : UiTestEnv
{
	const string Bag = @"
bag layer=UI
  +UIPanel
  +NGUIEventPlayAnim AnimList=@bag
  +TweenAlpha tweenGroup=0 from=0 to=1 duration=0.2 enabled=false
  +TweenScale tweenGroup=1 from=1,1,1 to=0,0,0 duration=0.2 enabled=false
  +TweenPosition tweenGroup=2 from=0,0,0 to=0,50,0 duration=0.2 enabled=false
  Title
    +UILabel";
	const string Blur = @"
blur layer=ngui_blur
  +UIPanel
  +Camera enabled=false
  +TdBlur";
	const string Pop = @"
pop layer=UI
  +UIPanel
  +UIActivationPlay
  Body
    +UIWidget
    +TweenScale tweenGroup=0 from=0,0,0 to=1,1,1 duration=0.1 enabled=false
    +TweenPosition tweenGroup=1 from=0,0,0 to=0,-50,0 duration=0.1 enabled=false";

	[Fact]
	public void PanelsLoadShowHideAndRelease()
	{
		Bundle("ngui", "ngui_root", Root);
		Bundle("ngui", "bag", Bag);
		Bundle("ngui", "blur", Blur);
		Bundle("ngui", "pop", Pop);
		Boot(@"function main()
  NGUIWraper.Load('bag', function(w) bag = w end)
  NGUIWraper.Load('blur', function(w) blur = w end)
  NGUIWraper.Load('pop', function(w) pop = w end)
end");
		Until("bag"); Until("blur"); Until("pop");
		GameObject bag = Go("bag"), root = Go("ngui_root");
		Assert.Same(root.transform, bag.transform.parent);
		Assert.Equal("_NGUI_Manager", root.transform.parent.name);
		Assert.Same(root, NGUIManager.RootUI);

		// Hide leaves bag active while its tween plays and deactivates it only afterwards, so it
		// is still active three frames in.
		LuaTest.Run("bag:Hide()");
		Frames(3);
		Assert.True(bag.activeSelf);
		Frames(10);
		Assert.False(bag.activeSelf);
		// Show reactivates bag at once with alpha starting at 0, and alpha reaches 1 within ten
		// frames.
		LuaTest.Run("bag:Show()");
		Assert.True(bag.activeSelf);
		Assert.Equal(0f, bag.GetComponent<UIPanel>().alpha, 3);
		Frames(10);
		Assert.Equal(1f, bag.GetComponent<UIPanel>().alpha, 3);

		var cam = Go("blur").GetComponent<Camera>();
		// Show enables the blur camera. Hide disables it, and afterwards Go no longer finds blur.
		LuaTest.Run("blur:Show()");
		Assert.True(cam.enabled);
		LuaTest.Run("blur:Hide()");
		Assert.False(cam.enabled);
		Assert.False(Go("blur") != null);

		GameObject body = Go("pop/Body");
		// After HideAnim, pop is gone within six frames. ShowAnim brings it back, with Body
		// growing from scale 0 to 1.
		LuaTest.Run("pop:HideAnim()");
		Frames(6);
		Assert.False(Go("pop") != null);
		LuaTest.Run("pop:ShowAnim()");
		Assert.Equal(Vector3.zero, body.transform.localScale);
		Frames(6);
		Assert.Equal(Vector3.one, body.transform.localScale);

		// Release destroys bag within ten frames and removes it from NGUIManager.
		LuaTest.Run("bag:Release()");
		Frames(10);
		Assert.True(bag == null);
		Assert.False(NGUIManager.IsPanelExist("bag"));
	}

	[Fact]
	public void ReleaseTellsPanelsFromOtherObjectsAndTheRoot()
	{
		Bundle("ngui", "ngui_root", Root);
		Bundle("ngui", "blur", Blur);
		Bundle("ngui", "pop", Pop);
		Boot(@"function main()
  NGUIWraper.Load('blur', function(w) blur = w end)
  NGUIWraper.Load('pop', function(w) pop = w end)
end");
		Until("blur"); Until("pop");
		var cam = Go("blur").GetComponent<Camera>();
		// Release on a shown blur still disables its camera and drops the panel entry.
		LuaTest.Run("blur:Show() blur:Release()");
		Assert.False(cam.enabled);
		Assert.False(NGUIManager.IsPanelExist("blur"));
		// Release on a child destroys only that child, so pop and its entry stay.
		LuaTest.Run("pop:Find('Body'):Release()");
		Frames(1);
		Assert.Null(Go("pop/Body"));
		Assert.NotNull(Go("pop"));
		Assert.True(NGUIManager.IsPanelExist("pop"));

		var oldRoot = Go("ngui_root");
		// Releasing the root clears RootUI. The next Load builds a new root, destroys the old one
		// and parents pop to the new root.
		LuaTest.Run("NGUIWraper.GetRootUI():Release()");
		Assert.True(NGUIManager.RootUI == null);
		LuaTest.Run("NGUIWraper.Load('pop', function(w) again = w end)");
		Until("again");
		Frames(1);
		Assert.True(oldRoot == null);
		Assert.Same(NGUIManager.RootUI.transform, Go("pop").transform.parent);
	}

	// The blurred frame is taken again when the blur opens again or the screen size changes.
	[Fact]
	public void BlurIsTakenAgainAfterReopenOrResize()
	{
		Bundle("ngui", "ngui_root", Root);
		Bundle("ngui", "blur", Blur);
		Boot("function main() NGUIWraper.Load('blur', function(w) blur = w end) end");
		Until("blur");
		var effect = Go("blur").GetComponent<TdBlur>();
		var dst = new RenderTexture(4, 4, 0);
		// Builds a solid square texture, passes it through TdBlur.OnRenderImage, and reads one
		// output pixel to show which frame the blur currently holds.
		System.Func<int, Color, Color> frame = (size, c) =>
		{
			var t = new Texture2D(size, size);
			t.SetPixels(Enumerable.Repeat(c, size * size).ToArray());
			var src = new RenderTexture(size, size, 0);
			Graphics.Blit(t, src);
			effect.OnRenderImage(src, dst);
			RenderTexture.active = dst;
			var read = new Texture2D(1, 1);
			read.ReadPixels(new Rect(0, 0, 1, 1), 0, 0);
			return read.GetPixel(0, 0);
		};
		LuaTest.Run("blur:Show()");
		// After Show, the first red frame is kept, so a blue frame still comes out red. Hide and
		// Show capture blue, and a source of size 8 instead of 4 captures green.
		Assert.Equal(Color.red, frame(4, Color.red));
		Assert.Equal(Color.red, frame(4, Color.blue));
		LuaTest.Run("blur:Hide() blur:Show()");
		Assert.Equal(Color.blue, frame(4, Color.blue));
		Assert.Equal(Color.green, frame(8, Color.green));
		// Clears the active render texture that the helper left set.
		RenderTexture.active = null;
	}
}
