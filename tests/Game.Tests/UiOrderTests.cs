/*
 * Loads an fx panel that depends on an icons atlas bundle, sets render queue 5 from Lua, and
 * checks the queues, canvas and renderer sorting, a camera viewport and a uGUI slider follower. A
 * tagged orthographic main camera of size 1 is created while the panel loads.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Draw order helpers on a loaded panel: UIDepth, UIViewport, EffectUiQueue (SetRenderQueue from Lua), UguiEffectQueue.
public class UiOrderTests : UiTestEnv
{
	const string Fx = @"
fx layer=UI
  +UIPanel
  Icon
    +UISprite mAtlas=icons
  Glow
    +MeshRenderer
    +EffectUiQueue spirite=@fx/Icon
  Plain
    +MeshRenderer
    +EffectUiQueue
  Order
    +UIDepth order=7
  World
    +UIDepth order=3 isUI=false
    Part
      +MeshRenderer
  View
    +Camera
    +UIViewport topLeft=@fx/TL bottomRight=@fx/BR fullSize=2
  TL pos=-320,180,0
  BR pos=320,-180,0
  Slider
    +Slider fillRect=@fx/Slider/Fill m_Value=0.25
    Fill
      +RectTransform sizeDelta=200,20
  Spark pos=10,0,0
    +UguiEffectQueue slider=@fx/Slider order=5";

	[Fact]
	public void DrawOrderHelpersSetQueuesSortingAndViewports()
	{
		Bundle("ngui", "ngui_root", Root);
		Bundle("ngui", "icons", "icons\n  +UIAtlas sprites=a");
		Bundle("ngui", "fx", Fx, "icons");
		Boot(@"function main()
  NGUIWraper.Load('fx', function(w) w:SetRenderQueue(5) fx = w end)
end");
		var main = new GameObject("Main") { tag = "MainCamera" }.AddComponent<Camera>();
		main.orthographic = true;
		main.orthographicSize = 1;
		main.transform.position = new Vector3(0, 0, -10);
		Until("fx");
		Frames(2);
		var icon = Go("fx/Icon").GetComponent<UISprite>();
		// Glow follows its sprite's draw call queue plus 5, while Plain, which has no sprite, gets
		// just 5.
		Assert.Equal(icon.drawCall.renderQueue + 5, Go("fx/Glow").GetComponent<Renderer>().material.renderQueue);
		Assert.Equal(5, Go("fx/Plain").GetComponent<Renderer>().material.renderQueue);
		var canvas = Go("fx/Order").GetComponent<Canvas>();
		Assert.True(canvas.overrideSorting);
		Assert.Equal(7, canvas.sortingOrder);
		var part = Go("fx/World/Part").GetComponent<Renderer>();
		Assert.Equal(3, part.sortingOrder);
		Assert.Equal("UI", part.sortingLayerName);
		var view = Go("fx/View").GetComponent<Camera>();
		// The corners at ±320 and ±180 are expected to give a viewport starting a quarter in from
		// each side and half the screen wide and high.
		Assert.Equal(0.25f, view.rect.x, 3);
		Assert.Equal(0.25f, view.rect.y, 3);
		Assert.Equal(0.5f, view.rect.width, 3);
		Assert.Equal(0.5f, view.rect.height, 3);
		Assert.Equal(1f, view.orthographicSize, 3);
		// Spark starts at x 10 and follows the 200-wide fill: 10 + 0.25 × 200 = 60, and at value
		// 1, 10 + 200 = 210.
		Assert.Equal(60f, Go("fx/Spark").transform.localPosition.x, 3);
		Go("fx/Slider").GetComponent<Slider>().value = 1f;
		Frames(1);
		Assert.Equal(210f, Go("fx/Spark").transform.localPosition.x, 3);
		// Deactivating a corner disables the viewport camera.
		Go("fx/TL").SetActive(false);
		Frames(1);
		Assert.False(view.enabled);
		Assert.Empty(Errors);
	}
}
