/*
 * Loads a form panel with one object per widget kind and, in the load callback, calls the
 * NGUIWraper methods that Lua uses, gathering readbacks into one result table. The test then
 * clicks the Link label with a simulated mouse press, switches toggle group 3 from Lua, and checks
 * both the values Lua read and the engine components' state. Files are prepared up front: a 6x4
 * PNG in a StreamingAssets folder under the write path, an icons atlas, and a card bundle that
 * holds only a material.
 */
using System.IO;
using SLua;
using UnityEngine;
using Xunit;

// Widgets and hierarchy through NGUIWraper as Lua calls it; LocalizationText.
public class UiWidgetTests : UiTestEnv
{
	/// <summary>
	/// Link sits below the other widgets and has a 200x20 collider so that it can be clicked; Lost
	/// asks for a language id that getUILangString has no string for.
	/// </summary>
	const string Form = @"
form layer=UI
  +UIPanel
  Name
    +UILabel mWidth=200 mHeight=20
  Loc
    +UILabel
    +LocalizationText LangID=hello
  Lost
    +UILabel
    +LocalizationText LangID=none
  Bubble
    +UILabel mWidth=400
    +TypewriterEffect charsPerSecond=10
  Chat
    +UILabel mWidth=64 mHeight=48
    +UITextList
  Icon
    +UISprite mWidth=10 mHeight=10
  Photo
    +UITexture
  Card
    +UITexture
  Input
    +UIInput
    Text
      +UILabel text=hint
  Btn
    +UIButton
    +BoxCollider
    Text
      +UILabel
  A
    +UIToggle group=3 startsActive=true
  B
    +UIToggle group=3
  Popup
    +UIPopupList
  Bar
    +UISprite
    +UIProgressBar mFG=@form/Bar
  Slider
    +UISprite
    +UISlider mFG=@form/Slider
  Item
    +UIWidget
  Link layer=UI pos=0,-200,0
    +UILabel mWidth=200 mHeight=20 text=""[url=shop]Buy[/url] now""
    +BoxCollider size=200,20,0
";

	[Fact]
	public void WidgetsAndHierarchyAnswerLua()
	{
		// StreamingAssets is pointed at the write path so that SetUITextureFromSA can read
		// photo.png.
		Application.streamingAssetsPath = Path.Combine(Persistent, "sa");
		Directory.CreateDirectory(Application.streamingAssetsPath);
		File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "photo.png"), new Texture2D(6, 4).EncodeToPNG());
		Bundle("ngui", "ngui_root", Root);
		Bundle("ngui", "form", Form);
		Bundle("ngui", "icons", "icons\n  +UIAtlas sprites=fl_001:40x30,fl_002");
		// No prefab is given, so the bundle holds only the card material.
		Bundle("ngui", "card", null, "", ("card.asset", "type: Material\nshaderName: Unlit/Transparent"));
		// getUILangString returns nil for every id except 'hello', which is how the Lost label
		// reaches its error text.
		Boot(@"
function getUILangString(id) if id == 'hello' then return 'Hello' end end
function main()
  NGUIWraper.Load('form', function(w)
    f = w
    local r = {}
    local name = w:Find('Name')
    name:SetText('Alice')
    name:SetLabelColor(0xff8000)
    r.text = name:GetText()
    r.size = name:GetStringPixelSize()
    local chat = w:Find('Chat')
    chat:AddTextListRow('abcdefghijkl')
    chat:AddTextListRow('xyz')
    w:Find('Bubble'):SetBubble('Once upon', 10)
    w:Find('Icon'):SetAtlasSprite('icons:fl_001', 'form')
    w:Find('Photo'):SetUITextureFromSA('photo.png')
    w:Find('Card'):SetUITexture('card', 'form')
    local input = w:Find('Input')
    input:SetInputText('pw')
    r.input = input:GetInputText()
    w:Find('Btn'):EnableButton(false)
    local popup = w:Find('Popup')
    popup:AddPopupListItem('one')
    popup:AddPopupListItem('two')
    w:Find('Bar'):SetProgress(0.25)
    r.bar = w:Find('Bar'):GetProgress()
    local slider = w:Find('Slider')
    slider:SetUISliderSteps(5)
    slider:SetScrollBarValue(0.3)
    r.slider = slider:GetProgress()
    local item = w:Find('Item')
    item:SetWidgetSize(50, 20)
    item:SetWidgetAlpha(0.5)
    item:AddBoxCollider()
    r.box = item:GetBoxSize()
    item:SetLocalPosition(10, 20, 0)
    item:SetCustomNumber(7)
    item:SetCustomString('seven')
    local copy = item:CloneSelf('Item2')
    r.copy = { copy:GetCustomNumber(), copy:GetCustomString(), copy:GetSibLingIndex(), copy:GetParent():GetName() }
    copy:SetToFirstIndex()
    r.first = w:GetChild(0):GetName()
    copy:SetParent(name)
    r.path = NGUIWraper.GetHierPath(copy)
    r.all = #w:FindAll('Text')
    r.screen = NGUIWraper.GetScreenSize()
    local link = w:Find('Link')
    link:RegOnClick(function(x) r.url = x:GetClickURL() end)
    result = r
  end)
end");
		var r = (LuaTable)Until("result");
		Frames(10);
		// The pointer moves first, then presses and releases on separate frames, so UICamera sees
		// a hover followed by a click on Link.
		Input.mousePosition = new Vector3(544, 160, 0);
		Frames(1);
		Input.SetMouseButton(0, true, Input.mousePosition);
		Frames(1);
		Input.SetMouseButton(0, false, Input.mousePosition);
		Frames(1);
		// GetClickURL gives the target of the [url] span that was clicked.
		Assert.Equal("shop", r["url"]);
		// Writes into the same Lua table that r refers to, so r["active"] can be read below.
		LuaTest.Run("f:Find('B'):SetToggleState(true) result.active = f:GetActiveToggleItem(3):GetName()");
		Assert.Equal("Alice", r["text"]);
		var name = Go("form/Name").GetComponent<UILabel>();
		// 0xff8000 splits into bytes ff, 80 and 00, which become 1, 128/255 and 0.
		Assert.Equal(new Color(1f, 128 / 255f, 0f), name.color);
		Assert.Equal(40.0, ((LuaTable)r["size"])[1]);
		Assert.Equal("Hello", Go("form/Loc").GetComponent<UILabel>().text);
		// A missing id shows "error: " plus the id, tagged red.
		Assert.Equal("[ff3737]error: none", Go("form/Lost").GetComponent<UILabel>().text);
		// At 64 units wide, the first row breaks after eight letters; rows are joined with
		// newlines.
		Assert.Equal("abcdefgh\nijkl\nxyz", Go("form/Chat").GetComponent<UILabel>().text);
		// The typewriter shows 10 characters a second, so after a few frames only the start of
		// 'Once upon' is visible.
		Assert.StartsWith("On", Go("form/Bubble").GetComponent<UILabel>().text);
		var icon = Go("form/Icon").GetComponent<UISprite>();
		Assert.Equal("icons", icon.atlas.name);
		Assert.Equal("fl_001", icon.spriteName);
		var photo = Go("form/Photo").GetComponent<UITexture>();
		Assert.Equal(6, photo.width);
		Assert.Equal("card", Go("form/Card").GetComponent<UITexture>().material.name);
		Assert.Equal("pw", r["input"]);
		Assert.False(Go("form/Btn").GetComponent<UIButton>().isEnabled);
		// Turning on B in group 3 makes it the active item and turns A off.
		Assert.Equal("B", r["active"]);
		Assert.False(Go("form/A").GetComponent<UIToggle>().value);
		Assert.Equal(new[] { "one", "two" }, Go("form/Popup").GetComponent<UIPopupList>().items);
		Assert.Equal(0.25, (double)r["bar"], 3);
		// With 5 steps the slider takes 0, 0.25, 0.5, 0.75 and 1, so 0.3 snaps to 0.25.
		Assert.Equal(0.25, (double)r["slider"], 3);
		Assert.Equal(50.0, ((LuaTable)r["box"])[1]);
		var copy = (LuaTable)r["copy"];
		Assert.Equal(7.0, copy[1]);
		Assert.Equal("seven", copy[2]);
		// The clone's parent was read before SetParent moved it.
		Assert.Equal("form", copy[4]);
		// SetToFirstIndex moved the clone to child 0 of the form.
		Assert.Equal("Item2", r["first"]);
		Assert.Equal("/form/Name/Item2", r["path"]);
		// Input and Btn each have a child named Text.
		Assert.Equal(2.0, r["all"]);
		Assert.Equal(1280.0, ((LuaTable)r["screen"])[1]);
	}
}
