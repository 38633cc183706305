/*
 * Registers Lua handlers on Btn, Bar and Input, then drives them with simulated mouse input,
 * UICamera.Notify calls, a progress bar value and typed text. Each handler appends
 * 'name:sender,args' to the table ev, with the sender replaced by its name, so the final assert
 * checks both the order of events and the arguments.
 */
using SLua;
using UnityEngine;
using Xunit;

// UI events reach the Lua functions registered through NGUIWraper with the forwarders' arguments.
public class UiEventTests : UiTestEnv
{
	const string Pad = @"
pad layer=UI
  +UIPanel
  Btn layer=UI
    +UIWidget mWidth=100 mHeight=100
    +BoxCollider size=100,100,0
  Other
    +UIWidget
  Bar
    +UISprite
    +UIProgressBar mFG=@pad/Bar
  Input
    +UIInput
    Text
      +UILabel";

	[Fact]
	public void EventsReachLuaWithTheirArguments()
	{
		Bundle("ngui", "ngui_root", Root);
		Bundle("ngui", "pad", Pad);
		// The validator returns 0 for character code 120, which is 'x'. That is why typing 'axbc'
		// is expected to produce 'abc'.
		Boot(@"function main()
  NGUIWraper.Load('pad', function(w)
    ev = {}
    local function log(name) return function(...) local a = { ... } a[1] = a[1]:GetName() ev[#ev + 1] = name .. ':' .. table.concat(a, ',', 1, #a) end end
    local b = w:Find('Btn')
    b:RegOnClick(log('click'))
    b:RegOnDoubleClick(log('dbl'))
    b:RegOnHover(function(x, s) log('hover')(x, tostring(s)) end)
    b:RegOnPress(function(x, s) log('press')(x, tostring(s)) end)
    b:RegOnSelect(function(x, s) log('select')(x, tostring(s)) end)
    b:RegOnScroll(log('scroll'))
    b:RegOnDragStar(log('dragstart'))
    b:RegOnDrag(function(x, d) log('drag')(x, d[1], d[2]) end)
    b:RegOnDragOver(log('over'))
    b:RegOnDragOut(log('out'))
    b:RegOnDragEnd(log('end'))
    b:RegOnDrop(function(x, y) log('drop')(x, y:GetName()) end)
    b:RegOnKey(function(x, k) log('key')(x, tostring(k)) end)
    b:RegOnToolTip(function(x, s) log('tip')(x, tostring(s)) end)
    w:Find('Bar'):RegOnValueChange(log('value'))
    local input = w:Find('Input')
    input:RegOnTextChange(log('text'))
    input:RegOnValidate(function(text, i, ch) if ch == 120 then return 0 end return ch end)
    pad = w
  end)
end");
		Until("pad");
		Frames(1);
		GameObject btn = Go("pad/Btn"), other = Go("pad/Other");
		// Putting the pointer on Btn before any press produces the leading hover:Btn,true.
		Input.mousePosition = new Vector3(640, 360, 0);
		Frames(1);
		// Two press and release cycles give two clicks, and the second adds dbl after its click.
		// The first press also selects Btn.
		for (int i = 0; i < 2; i++)
		{
			Input.SetMouseButton(0, true, new Vector3(640, 360, 0));
			Frames(1);
			Input.SetMouseButton(0, false, new Vector3(640, 360, 0));
			Frames(1);
		}
		// Resetting the axis after one frame keeps the scroll to a single 0.5 event.
		Input.SetAxis("Mouse ScrollWheel", 0.5f);
		Frames(1);
		Input.SetAxis("Mouse ScrollWheel", 0f);
		UICamera.Notify(btn, "OnDragStart", null);
		UICamera.Notify(btn, "OnDrag", new Vector2(3, -4));
		UICamera.Notify(btn, "OnDragOver", other);
		UICamera.Notify(btn, "OnDragOut", other);
		UICamera.Notify(btn, "OnDragEnd", null);
		UICamera.Notify(btn, "OnDrop", other);
		UICamera.Notify(btn, "OnKey", KeyCode.Return);
		UICamera.Notify(btn, "OnTooltip", true);
		Go("pad/Bar").GetComponent<UIProgressBar>().value = 0.5f;
		// Selecting the input takes selection from Btn, which the expected list shows as
		// select:Btn,false after value:Bar,0.5.
		Go("pad/Input").GetComponent<UIInput>().isSelected = true;
		Input.Type("axbc");
		Frames(1);
		// Backspace turns 'abc' into 'ab', and each change is reported through text.
		Input.PressKey(KeyCode.Backspace);
		Frames(1);
		var ev = (LuaTable)LuaTest.Get("ev");
		var seen = new System.Collections.Generic.List<string>();
		// Reads from index 1 up to the first nil, matching how ev is filled at #ev + 1.
		for (int i = 1; ev[i] != null; i++) seen.Add((string)ev[i]);
		Assert.Equal(new[] { "hover:Btn,true", "press:Btn,true", "select:Btn,true", "press:Btn,false", "click:Btn",
			"press:Btn,true", "press:Btn,false", "click:Btn", "dbl:Btn", "scroll:Btn,0.5", "dragstart:Btn", "drag:Btn,3.0,-4.0", "over:Btn", "out:Btn", "end:Btn", "drop:Btn,Other",
			"key:Btn,13", "tip:Btn,true", "value:Bar,0.5", "select:Btn,false", "text:Input,abc", "text:Input,ab" }, seen);
		Assert.Empty(Errors);
	}
}
