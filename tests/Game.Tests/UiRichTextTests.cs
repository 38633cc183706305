/*
 * Builds a chat panel whose Rich object holds a RichTextConstructor under a one-column table,
 * sends it markup through the Lua binding's SetRichText, and reads back the rows the constructor
 * makes. Rows flattens each generated row into label texts and sprite names, so one array
 * assertion checks wrapping, colour carry-over and image placement together. Links are then tapped
 * through the UI camera: a plain callback name runs the Lua function, an http target shows up as
 * an OpenURL log line.
 */
using System.Collections.Generic;
using System.Linq;
using SLua;
using UnityEngine;
using Xunit;

// SetRichText: rows wrapped to the width, colours carried across wrapped lines, images, animated images and URL clicks.
public class UiRichTextTests : UiTestEnv
{
	/// <summary>
	/// The Row template and its Text and Image children start inactive; generated rows copy it. The
	/// wrap point in the first assertion depends on Box's 80-unit width.
	/// </summary>
	const string Chat = @"
chat layer=UI
  +UIPanel
  Box
    +UIWidget mWidth=80 mHeight=200
    Rich
      +UITable columns=1
      +RichTextConstructor
      Row active=false
        +UITable
        Text active=false layer=UI
          +UILabel mOverflow=ResizeFreely
        Image active=false
          +UISprite";

	// The rows under the constructor (after its template row), each as its parts: label texts and <sprite> names; empty labels left out.
	static string[] Rows()
	{
		var rich = Go("chat/Box/Rich").transform;
		var rows = new List<string>();
		// Starts at 1 to skip child 0, the inactive template Row.
		for (int i = 1; i < rich.childCount; i++)
		{
			var row = rich.GetChild(i);
			var parts = new List<string>();
			// Starts at 2 because every generated row keeps the template's Text and Image as its
			// first two children.
			for (int j = 2; j < row.childCount; j++)
			{
				var l = row.GetChild(j).GetComponent<UILabel>();
				// A child without a UILabel is taken to be a sprite.
				if (l == null) parts.Add("<" + row.GetChild(j).GetComponent<UISprite>().spriteName + ">");
				else if (NGUIText.StripSymbols(l.text).Length > 0) parts.Add(l.text);
			}
			rows.Add(string.Join("|", parts));
		}
		return rows.ToArray();
	}

	[Fact]
	public void RichTextWrapsCarriesColoursAndClicksUrls()
	{
		Bundle("ngui", "ngui_root", Root);
		Bundle("ngui", "icons", "icons\n  +UIAtlas sprites=fl_001:16x16,emo_1,emo_2");
		Bundle("ngui", "chat", Chat, "icons");
		Boot(@"function main()
  NGUIWraper.Load('chat', function(w) rich = w:Find('Rich') end)
  function go_shop() shop = (shop or 0) + 1 end
end");
		Until("rich");
		// The 15-letter red run is wider than the box, so it breaks into two rows; the image, the
		// plain text and the link then share the third row.
		LuaTest.Run("rich:SetRichText('[ff0000]abcdefghijklmno[-]\\nxy[img=icons:fl_001]z[url=go_shop][u]shop[/u][/url]\\n[ani=icons:emo_1]end')");
		// The continuation row reopens [ff0000] so the wrapped letters stay red.
		Assert.Equal(new[] { "[ff0000]abcdefghij", "[ff0000]klmno[-]", "xy|<fl_001>|z|[url=go_shop][u]shop[/u][/url]", "<emo_1>|end" }, Rows());
		var rich = Go("chat/Box/Rich").transform;
		Assert.True(rich.GetChild(2).position.y < rich.GetChild(1).position.y);
		// Row four's first part is the animated image; its frame prefix is the sprite name without
		// the "_1".
		var anim = rich.GetChild(4).GetChild(2).GetComponent<UISpriteAnimation>();
		Assert.Equal("emo", anim.namePrefix);
		// In row three, children 2 to 5 are xy, the fl_001 sprite, z and the link.
		var link = rich.GetChild(3).GetChild(5).gameObject;
		Tap(OnScreen(link));
		Assert.Equal(1.0, LuaTest.Get("shop"));

		var opened = new List<string>();
		// OpenURL is seen only as a log line, so those lines are collected.
		System.Action<string, LogType> log = (t, _) => { if (t.StartsWith("Application.OpenURL")) opened.Add(t); };
		Debug.logged += log;
		LuaTest.Run("rich:SetRichText('[00ff00]ab\\ncd[url=http://a.b][u]site[/u][/url]')");
		Assert.Equal(new[] { "[00ff00]ab", "[00ff00]cd|[00ff00][url=http://a.b][u]site[/u][/url]" }, Rows().Take(2));
		Tap(OnScreen(rich.GetChild(2).GetChild(3).gameObject));
		LuaTest.Run("rich:SetRichText('[url=go_shop]shop[/url] now')");
		Assert.Equal(new[] { "[url=go_shop]shop[/url]| now" }, Rows());
		Tap(OnScreen(rich.GetChild(1).GetChild(2).gameObject));
		Debug.logged -= log;
		Assert.Equal(new[] { "Application.OpenURL http://a.b" }, opened);
		Assert.Equal(2.0, LuaTest.Get("shop"));
		// A colour after a link stays after it; a colour closed in its line does not go on to the next.
		LuaTest.Run("rich:SetRichText('ab[url=go_shop]s[/url][ff0000]r\\n[ff0000]a[-]b[00ff00]c[-]\\nd')");
		// The link closes nothing, so red after it opens the next row; the second row closes its
		// own colours but the first row's red is still open, so the third row gets red too.
		Assert.Equal(new[] { "ab|[url=go_shop]s[/url]|[ff0000]r", "[ff0000][ff0000]a[-]b[00ff00]c[-]", "[ff0000]d" }, Rows());
		LuaTest.Run("rich:SetRichText('[ff0000]a[-]b[00ff00]c[-]\\nd')");
		// Every colour closes within its line, so "d" gets no prefix.
		Assert.Equal(new[] { "[ff0000]a[-]b[00ff00]c[-]", "d" }, Rows());
		Assert.Empty(Errors);
	}
}
