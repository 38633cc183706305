/*
 * Configures two FruitsScript machines and a grid of three TopDragItem entries from Lua, then
 * checks the machine's frames and the drag reordering. Fruits starts at item 1, stops at item 2,
 * and counts end callbacks in ended. The grid is bound to the list {'a','b'}, and dragging I0 onto
 * I1 is expected to swap both the items and the list.
 */
using SLua;
using UnityEngine;
using Xunit;

// The fruit machine (FruitsScript) and drag reordering (TopDragItem, TopDragItemRoot) driven from Lua.
public class UiGameTests : UiTestEnv
{
	const string Game = @"
game layer=UI
  +UIPanel
  +UIDragDropRoot
  Fruits
    +FruitsScript ItemList=@game/Fruits/F0,@game/Fruits/F1,@game/Fruits/F2 DurationList=0.1,0.2
    F0 active=false
    F1 active=false
    F2 active=false
  Grid
    +UIGrid cellWidth=100 cellHeight=100
    I0
      +UIWidget
      +BoxCollider size=100,100,0
      +TopDragItem
    I1
      +UIWidget
      +BoxCollider size=100,100,0
      +TopDragItem
    I2
      +UIWidget
      +BoxCollider size=100,100,0
      +TopDragItem
  Idle
    +FruitsScript ItemList=@game/Idle/G0
    G0 active=false";

	[Fact]
	public void FruitMachineStopsWhereToldAndDragsReorderTheList()
	{
		Bundle("ngui", "ngui_root", Root);
		Bundle("ngui", "game", Game);
		Boot(@"function main()
  NGUIWraper.Load('game', function(w) game = w end)
end");
		Until("game");
		Frames(1);
		LuaTest.Run(@"
local f = game:Find('Fruits')
f:SetStartIndex(1)
f:SetStopIndex(2)
f:SetFruitsEndCallBack(function() ended = (ended or 0) + 1 end)
f:PlayFruits()
list = { 'a', 'b' }
got = {}
local grid = game:Find('Grid')
grid:BindTopDragRoot(list, function(ui, o) got[ui:GetName()] = o end)
grid:RefreshDragRoot()
game:Find('I0'):SetOnDargTopItem(function() dropped = game:Find('I0'):GetTopDragImteIndex() end)");
		var fruits = Go("game/Fruits").transform;
		GameObject f0 = fruits.GetChild(0).gameObject, f1 = fruits.GetChild(1).gameObject, f2 = fruits.GetChild(2).gameObject;
		// Four frames in, the machine shows F2 rather than its start F1 but has not ended.
		Frames(4);
		Assert.True(f2.activeSelf && !f1.activeSelf);
		Assert.Null(LuaTest.Get("ended"));
		Frames(20);
		Assert.Equal(1.0, LuaTest.Get("ended"));
		Assert.True(f2.activeSelf && !f0.activeSelf && !f1.activeSelf);
		// Ten more frames leave ended at 1, so the callback fires once per play.
		Frames(10);
		Assert.Equal(1.0, LuaTest.Get("ended"));
		// Idle has one item and no durations, and playing it must log no error, as the final
		// Errors check requires.
		LuaTest.Run("game:Find('Idle'):PlayFruits()");

		var got = (LuaTable)LuaTest.Get("got");
		Assert.Equal("a", got["I0"]);
		Assert.Equal("b", got["I1"]);
		// There are two entries for three items, so I2 gets nothing.
		Assert.Null(got["I2"]);
		GameObject i0 = Go("game/Grid/I0"), i1 = Go("game/Grid/I1"), i2 = Go("game/Grid/I2");
		// A drag on I2, which has no entry, leaves it in the grid, while I0 is lifted to the game
		// panel that holds the UIDragDropRoot.
		UICamera.Notify(i2, "OnDragStart", null);
		Assert.Same(Go("game/Grid").transform, i2.transform.parent);
		UICamera.Notify(i0, "OnDragStart", null);
		Assert.Same(Go("game").transform, i0.transform.parent);
		UICamera.Notify(i0, "OnDrag", new Vector2(60, 0));
		// Entering I1's collider moves I1 into I0's old slot at x 0.
		UICamera.Notify(i0, "OnTriggerEnter", i1.GetComponent<Collider>());
		Frames(1);
		Assert.Equal(new Vector3(0, 0, 0), i1.transform.localPosition);
		UICamera.Notify(i0, "OnDragEnd", null);
		Frames(1);
		Assert.Same(Go("game/Grid").transform, i0.transform.parent);
		Assert.Equal(3, Go("game/Grid").transform.childCount);
		// I0 lands in the second cell, 100 units right at cellWidth 100. dropped reads index 1,
		// and the list becomes b, a.
		Assert.Equal(new Vector3(100, 0, 0), i0.transform.localPosition);
		Assert.Equal(1.0, LuaTest.Get("dropped"));
		var list = (LuaTable)LuaTest.Get("list");
		Assert.Equal("b", list[1]);
		Assert.Equal("a", list[2]);
		LuaTest.Run("first = game:Find('Grid'):GetTopDragRootChild(0):GetName()");
		Assert.Equal("I1", LuaTest.Get("first"));
		Assert.Empty(Errors);
	}
}
