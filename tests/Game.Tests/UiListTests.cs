/*
 * Drives a clipped vertical scroll view over a grid, a wrap-content list and a horizontal carousel
 * from Lua, then checks positions, scales and callback arguments. The first test sorts grid items
 * through a Lua comparator, then removes, navigates and clears them, and steps the wrap list. The
 * second checks that the template item survives removals and that a wrap range limits both the
 * rows and the scroll.
 */
using System.Collections.Generic;
using System.Linq;
using SLua;
using UnityEngine;
using Xunit;

// Lists: grid items from Lua (add, remove, clear, Lua sort), scroll views, wrap-content lists, NavigateScrollView, ScrollScaleItem.
public class UiListTests : UiTestEnv
{
	const string Lists = @"
lists layer=UI
  +UIPanel
  View
    +UIPanel mClipping=SoftClip mClipRange=0,-50,100,100
    +UIScrollView movement=Vertical
    Grid
      +UIGrid cellWidth=100 cellHeight=50 maxPerLine=1 hideInactive=false
      Item
        +UIWidget mWidth=100 mHeight=50
        +UIToggle
  Wrap
    +UIPanel mClipping=SoftClip mClipRange=0,-50,100,100
    +UIScrollView movement=Vertical
    Rows
      +UIWrapContent itemSize=50 cullContent=false
      +UIGrid enabled=false
      +NavigateScrollView grid=@lists/Wrap/Rows
      R0
        +UIWidget
      R1
        +UIWidget
      R2
        +UIWidget
      R3
        +UIWidget
  Carousel
    +UIPanel mClipping=SoftClip mClipRange=0,0,300,100
    +UIScrollView movement=Horizontal
    Cards
      +ScrollScaleItem scrollObj=@lists/Carousel
      C0 pos=-100,0,0
        +UIPanel
        +UIWidget
      C1
        +UIPanel
        +UIWidget
      C2 pos=100,0,0
        +UIPanel
        +UIWidget";

	[Fact]
	public void ListsFromLua()
	{
		Bundle("ngui", "ngui_root", Root);
		Bundle("ngui", "lists", Lists);
		// AddItem('Item', 3) with the existing Item gives four children numbered 5, 9, 1, 7. The
		// comparator returns -1, 0 or 1, and with sort style 4 the test expects the order 1, 5, 7,
		// 9.
		Boot(@"function main()
  NGUIWraper.Load('lists', function(w)
    seen = {}
    local rows = w:Find('Rows')
    rows:SetWraperRange(-10, 0)
    rows:RegWraperListUpdate(function(item, wi, ri) seen[item:GetName()] = ri end)
    grid = w:Find('Grid')
    grid:AddItem('Item', 3)
    for i = 0, 3 do grid:GetChild(i):SetCustomNumber(({ 5, 9, 1, 7 })[i + 1]) end
    grid:SetSortStyle(4)
    grid:SetListSortFunction(function(a, b) return a < b and -1 or (a > b and 1 or 0) end)
    lists = w
  end)
end");
		Until("lists");
		Frames(2);
		var grid = Go("lists/View/Grid").GetComponent<UIGrid>();
		LuaTest.Run("order = {} for i = 0, 3 do order[i + 1] = grid:GetGridItem(i):GetCustomNumber() end");
		var order = (LuaTable)LuaTest.Get("order");
		Assert.Equal(new[] { 1.0, 5.0, 7.0, 9.0 }, Enumerable.Range(1, 4).Select(i => (double)order[i]));
		// cellHeight 50 with one item per line places the sorted items at y 0, -50, -100 and -150.
		Assert.Equal(new[] { 0f, -50f, -100f, -150f }, grid.GetChildList().Select(t => t.localPosition.y));
		// Removing index 1 drops the item numbered 5, which leaves three items with 1 still first.
		LuaTest.Run("grid:RemoveItem('Item', 1) grid:RefreshListPostion() n = grid:GetChildCount() first = grid:GetGridItem(0):GetCustomNumber()");
		Assert.Equal(3.0, LuaTest.Get("n"));
		Assert.Equal(1.0, LuaTest.Get("first"));

		var view = Go("lists/View");
		// NavigateToIndex(1) animates the view to about y 25 and turns that item's toggle on.
		// NavigateToHead and NavigateToEnd are checked without extra frames, at -25 and 25.
		LuaTest.Run("grid:NavigateToIndex(1)");
		Frames(20);
		Assert.Equal(25f, view.transform.localPosition.y, 1);
		Assert.True(grid.GetChild(1).GetComponent<UIToggle>().value);
		LuaTest.Run("lists:Find('View'):NavigateToHead()");
		Assert.Equal(-25f, view.transform.localPosition.y, 1);
		LuaTest.Run("lists:Find('View'):NavigateToEnd()");
		Assert.Equal(25f, view.transform.localPosition.y, 1);
		// ClearItem keeps one child, the template.
		LuaTest.Run("grid:ClearItem()");
		Frames(1);
		Assert.Equal(1, grid.transform.childCount);

		// The range -10 to 0 lets the real indices run negative, so the four rows first report 0
		// to -3.
		var seen = (LuaTable)LuaTest.Get("seen");
		Assert.Equal(new[] { 0.0, -1.0, -2.0, -3.0 }, new[] { "R0", "R1", "R2", "R3" }.Select(n => (double)seen[n]));
		// Jumping to index 5 refills the rows with -4 to -7. The rows' child order is not fixed,
		// so the values are sorted before comparing.
		LuaTest.Run("lists:Find('Rows'):UIWrapContentToIndex(5)");
		Assert.Equal(new[] { -4.0, -5.0, -6.0, -7.0 }, new[] { "R0", "R1", "R2", "R3" }.Select(n => (double)seen[n]).OrderByDescending(x => x));
		// Index -8 with itemSize 50 is expected to put the Wrap panel at y 400, which is 8 × 50.
		LuaTest.Run("lists:Find('Rows'):WraperListIndex(-8)");
		Frames(20);
		Assert.Equal(400f, Go("lists/Wrap").transform.localPosition.y, 1);

		var cards = Go("lists/Carousel/Cards").transform;
		// The centred card gets scale 1 and the others 0.4. Moving 90 left makes C2, at x 100, the
		// centred one, and its panel depth becomes 100.
		Assert.Equal(new[] { 0.4f, 1f, 0.4f }, Enumerable.Range(0, 3).Select(i => cards.GetChild(i).localScale.x));
		Go("lists/Carousel").GetComponent<UIScrollView>().MoveRelative(new Vector3(-90f, 0f, 0f));
		Assert.Equal(new[] { 0.4f, 0.4f, 1f }, Enumerable.Range(0, 3).Select(i => cards.GetChild(i).localScale.x));
		Assert.Equal(100, cards.GetChild(2).GetComponent<UIPanel>().depth);
	}

	// The last item of a list is hidden, not destroyed, so that it stays the template; the wrap range limits the items and the navigation.
	[Fact]
	public void ItemTemplateSurvivesAndWrapRangeLimitsTheList()
	{
		Bundle("ngui", "ngui_root", Root);
		Bundle("ngui", "lists", Lists);
		Boot(@"function main()
  NGUIWraper.Load('lists', function(w) lists = w grid = w:Find('Grid') grid:SetHideInactive(true) end)
end");
		Until("lists");
		Frames(1);
		var grid = Go("lists/View/Grid").transform;
		// Removing the only item hides it instead of destroying it, so later AddItem calls still
		// have a template.
		LuaTest.Run("grid:RemoveItem('Item', 0)");
		Assert.Equal(1, grid.childCount);
		Assert.False(grid.GetChild(0).gameObject.activeSelf);
		// Adding two copies gives three children. Removing by a name that matches nothing changes
		// nothing, and the newest child is active.
		LuaTest.Run("grid:AddItem('Item', 2) grid:RemoveItem('Other', 1)");
		Assert.Equal(3, grid.childCount);
		Assert.True(grid.GetChild(2).gameObject.activeSelf);
		LuaTest.Run("grid:RemoveItem('Item', 1)");
		Assert.Equal(2, grid.childCount);
		LuaTest.Run("grid:ClearItem()");
		Assert.Equal(1, grid.childCount);
		Assert.False(grid.GetChild(0).gameObject.activeSelf);

		// With range -2 to 0 only R0 and R1 stay active, and the jump to index 5 stops at y 50.
		LuaTest.Run("rows = lists:Find('Rows') rows:SetWraperRange(-2, 0) rows:UpdateWraperList() rows:UIWrapContentToIndex(5)");
		var rows = Go("lists/Wrap/Rows").transform;
		Assert.Equal(new[] { true, true, false, false }, Enumerable.Range(0, 4).Select(i => rows.GetChild(i).gameObject.activeSelf));
		Assert.Equal(50f, Go("lists/Wrap").transform.localPosition.y, 1);
		// The C# CloneChild returns true on success and makes two copies from the one template,
		// giving three children.
		Assert.True(NGUIManager.CloneChild(grid.gameObject, "Item", 2));
		Assert.Equal(3, grid.childCount);
	}
}
