// Stand-in for NGUI's drawn widgets and text: sprites and atlases, textures, labels measured with a fixed glyph size (BBCode aware), sprite animation, typewriter and text list.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] protected float mFillAmount = 1f;
	[SerializeField] protected bool mInvert;

	/// <summary>
	/// NGUI's setters for type, fillDirection, fillAmount and invert mark the widget changed when
	/// the value differs, so it gets rebuilt; in this stub they only store the value, with
	/// fillAmount clamped to 0..1.
	/// </summary>
	public Type type { get { return mType; } set { mType = value; } }
	public FillDirection fillDirection { get { return mFillDirection; } set { mFillDirection = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
	public bool invert { get { return mInvert; } set { mInvert = value; } }
	protected bool sizedByArt { get { return mType == Type.Simple || mType == Type.Filled; } }
}

[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int width, height;
}

// An atlas prefab carries this component; in a description its sprites are a comma list, each `name` or `name:WxH` (32x32 when no size is given).
public class UIAtlas : MonoBehaviour
{
	public string[] sprites;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public List<UISpriteData> spriteList { get { Build(); return mSprites; } set { mSprites = value ?? new List<UISpriteData>(); } }
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (var s in spriteList) if (s.name == name) return s;
		return null;
	}
	internal List<string> NamesStartingWith(string prefix)
	{
		var r = new List<string>();
		foreach (var s in spriteList) if (string.IsNullOrEmpty(prefix) || s.name.StartsWith(prefix, StringComparison.Ordinal)) r.Add(s.name);
		r.Sort(StringComparer.Ordinal);
		return r;
	}
	void Build()
	{
		if (sprites == null) return;
		foreach (var entry in sprites)
		{
			string[] p = entry.Trim().Split(':');
			if (p[0].Length == 0 || mSprites.Exists(s => s.name == p[0])) continue;
			var d = new UISpriteData { name = p[0], width = 32, height = 32 };
			string[] size = p.Length > 1 ? p[1].Split('x') : new string[0];
			if (size.Length == 2) { d.width = int.Parse(size[0], CultureInfo.InvariantCulture); d.height = int.Parse(size[1], CultureInfo.InvariantCulture); }
			mSprites.Add(d);
		}
		sprites = null;
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { if (mAtlas != value) { mAtlas = value; MarkAsChanged(); } } }
	/// <summary>
	/// NGUI's spriteName setter marks the sprite changed when the name differs, so it is redrawn;
	/// this stub only stores the name.
	/// </summary>
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	internal UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }
	internal override object materialKey { get { return mAtlas; } }
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		var sp = GetAtlasSprite();
		// NGUI also resizes sliced or tiled sprites whose art has no border, and it counts the
		// sprite's padding and pixel size; this stub copies the listed width and height, and only
		// for Simple and Filled sprites.
		if (sp != null && sizedByArt) { width = sp.width; height = sp.height; }
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;

	public Texture mainTexture { get { return mTexture; } set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } } }
	public Material material { get { return mMat; } set { if (mMat != value) { mMat = value; MarkAsChanged(); } } }
	internal override object materialKey { get { return mMat != null ? mMat : (object)mTexture; } }
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture != null && sizedByArt) { width = mTexture.width; height = mTexture.height; }
	}
}

public class BMSymbol
{
	public string sequence = "";
	public int advance;
}

// Text measuring as NGUI's label code does it, with a fixed glyph: each character is fontSize/2 wide and a line is fontSize (+spacingY) high.
public static class NGUIText
{
	internal struct Glyph { public int raw, line; public float x, w; }

	public static int fontSize = 16;
	public static float fontScale = 1f;
	public static int spacingX, spacingY, maxLines;
	public static bool encoding = true;
	public static bool useSymbols;
	// No font files here: there is never a dynamic font to ask for glyphs.
	public static UnityEngine.Object dynamicFont;
	public static float finalSpacingX = 0f, finalLineHeight = 16f;

	internal static void Update()
	{
		finalSpacingX = spacingX * fontScale;
		finalLineHeight = (fontSize + spacingY) * fontScale;
	}
	// A font would be asked for the glyphs of the text here; fixed glyphs need nothing.
	public static void Prepare(string text) { }
	// Symbols come from a bitmap font's symbol list; there is none.
	public static BMSymbol GetSymbol(string text, int index, int textLength) { return null; }
	public static float GetGlyphWidth(int ch, int prev) { return ch < ' ' ? 0f : fontSize * 0.5f * fontScale; }

	public static string StripSymbols(string text)
	{
		if (text == null) return null;
		var sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length;)
		{
			int j = i;
			if (text[i] == '[' && ParseTag(text, ref j)) { i = j; continue; }
			sb.Append(text[i++]);
		}
		return sb.ToString();
	}

	/// <summary>
	/// The project's form: when a BBCode tag starts at index, moves index past it, sets tagSize to its length and raises the
	/// flag of the tag met ([url=..]/[/url], [u]/[/u], [s]/[/s]); colour tags push to or pop from colors. False when no tag starts there.
	/// </summary>
	public static bool ParseSymbol(string text, ref int index, List<Color> colors, bool premultiply, ref int tagSize,
		ref bool urlStart, ref bool urlEnd, ref bool underlineStart, ref bool underlineEnd, ref bool strikeStart, ref bool strikeEnd)
	{
		if (text == null || index < 0 || index >= text.Length || text[index] != '[') return false;
		int close = text.IndexOf(']', index + 1);
		if (close < 0) return false;
		string tag = text.Substring(index + 1, close - index - 1);
		switch (tag)
		{
			case "b": case "/b": case "i": case "/i": case "c": case "/c": case "sub": case "/sub": case "sup": case "/sup": break;
			case "/url": urlEnd = true; break;
			case "u": underlineStart = true; break;
			case "/u": underlineEnd = true; break;
			case "s": strikeStart = true; break;
			case "/s": strikeEnd = true; break;
			case "-": if (colors != null && colors.Count > 1) colors.RemoveAt(colors.Count - 1); break;
			default:
				if (tag.StartsWith("url=", StringComparison.Ordinal)) { urlStart = true; break; }
				if ((tag.Length != 6 && tag.Length != 8) || !IsHex(tag)) return false;
				if (colors != null)
				{
					float a = tag.Length == 8 ? Hex(tag, 6) : colors.Count > 0 ? colors[colors.Count - 1].a : 1f;
					var c = new Color(Hex(tag, 0), Hex(tag, 2), Hex(tag, 4), a);
					if (premultiply) c = new Color(c.r * a, c.g * a, c.b * a, a);
					colors.Add(c);
				}
				break;
		}
		tagSize = close + 1 - index;
		index = close + 1;
		return true;
	}
	static bool ParseTag(string text, ref int index)
	{
		int size = 0; bool a = false, b = false, c = false, d = false, e = false, f = false;
		return ParseSymbol(text, ref index, null, false, ref size, ref a, ref b, ref c, ref d, ref e, ref f);
	}
	static bool IsHex(string s) { foreach (char ch in s) if (!Uri.IsHexDigit(ch)) return false; return true; }
	static float Hex(string s, int at) { return int.Parse(s.Substring(at, 2), NumberStyles.HexNumber) / 255f; }

	// Places the visible characters line by line (tags skipped when encoding is on), wrapping at maxWidth when it is above 0.
	internal static List<Glyph> Layout(string text, float maxWidth)
	{
		var r = new List<Glyph>();
		if (string.IsNullOrEmpty(text)) return r;
		float x = 0f; int line = 0;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '\n') { line++; x = 0f; continue; }
			int j = i;
			if (encoding && c == '[' && ParseTag(text, ref j)) { i = j - 1; continue; }
			float w = GetGlyphWidth(c, 0);
			if (w <= 0f) continue;
			// Breaks the line at whichever character would pass maxWidth; NGUI's own wrapping goes
			// back to the last space where it can, so words stay whole.
			if (maxWidth > 0f && x > 0f && x + w > maxWidth + 0.01f) { line++; x = 0f; }
			r.Add(new Glyph { raw = i, line = line, x = x, w = w });
			x += w + finalSpacingX;
		}
		return r;
	}
	internal static Vector2 CalculatePrintedSize(string text, float maxWidth)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		float w = 0f; int lines = 1;
		foreach (char c in text) if (c == '\n') lines++;
		foreach (var g in Layout(text, maxWidth))
		{
			if (maxLines > 0 && g.line >= maxLines) break;
			w = Math.Max(w, g.x + g.w);
			lines = Math.Max(lines, g.line + 1);
		}
		if (maxLines > 0) lines = Math.Min(lines, maxLines);
		return new Vector2(w, lines * finalLineHeight);
	}
	// The text cut into the lines it prints as (each paragraph of the text starts a line).
	internal static List<string> WrapLines(string text, float maxWidth)
	{
		var r = new List<string>();
		foreach (var part in (text ?? "").Split('\n'))
		{
			int start = 0, line = 0;
			foreach (var g in Layout(part, maxWidth))
				if (g.line != line) { r.Add(part.Substring(start, g.raw - start)); start = g.raw; line = g.line; }
			r.Add(part.Substring(start));
		}
		return r;
	}
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16, mMaxLineCount, mSpacingX, mSpacingY;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] bool mEncoding = true, mApplyGradient;
	[SerializeField] Color mEffectColor = Color.black;

	public string text { get { return mText; } set { value = value ?? ""; if (mText == value) return; mText = value; ProcessText(); } }
	public int fontSize { get { return mFontSize; } set { mFontSize = Math.Max(value, 1); ProcessText(); } }
	public int spacingX { get { return mSpacingX; } set { mSpacingX = value; ProcessText(); } }
	public int spacingY { get { return mSpacingY; } set { mSpacingY = value; ProcessText(); } }
	public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; ProcessText(); } }
	public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	internal override object materialKey { get { return typeof(UILabel); } }
	float wrapWidth { get { return mOverflow == Overflow.ResizeFreely ? 0f : width; } }

	public Vector2 printedSize { get { UpdateNGUIText(); return NGUIText.CalculatePrintedSize(mText, wrapWidth); } }

	// Fits the widget to its text as the overflow method asks.
	public void ProcessText()
	{
		// NGUI's ShrinkContent scales the printed text down until it fits, and ClampContent leaves
		// out what does not fit; in this stub both only mark the widget changed, and the text
		// keeps its full size.
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) { MarkAsChanged(); return; }
		Vector2 s = printedSize;
		if (mOverflow == Overflow.ResizeFreely) width = Mathf.CeilToInt(s.x);
		height = Mathf.CeilToInt(s.y);
	}
	public void UpdateNGUIText()
	{
		NGUIText.fontSize = mFontSize;
		NGUIText.fontScale = 1f;
		NGUIText.spacingX = mSpacingX;
		NGUIText.spacingY = mSpacingY;
		NGUIText.maxLines = mMaxLineCount;
		NGUIText.encoding = mEncoding;
		NGUIText.useSymbols = false;
		NGUIText.Update();
	}

	// Index in text of the character printed at the world position, or -1; text starts at the widget's top-left corner.
	internal int GetCharacterIndexAtPosition(Vector3 worldPos)
	{
		UpdateNGUIText();
		Vector3 l = transform.InverseTransformPoint(worldPos);
		Vector2 po = pivotOffset;
		float x = l.x + po.x * width, y = (1f - po.y) * height - l.y;
		int line = Mathf.FloorToInt(y / NGUIText.finalLineHeight);
		foreach (var g in NGUIText.Layout(mText, wrapWidth))
			if (g.line == line && x >= g.x && x < g.x + g.w + NGUIText.finalSpacingX) return g.raw;
		return -1;
	}
	public string GetUrlAtPosition(Vector3 worldPos) { return GetUrlAtCharacterIndex(GetCharacterIndexAtPosition(worldPos)); }
	// The target of the [url=...] that encloses the character.
	public string GetUrlAtCharacterIndex(int charIndex)
	{
		if (charIndex < 0 || charIndex >= mText.Length) return null;
		int start = string.CompareOrdinal(mText, charIndex, "[url=", 0, 5) == 0 ? charIndex : mText.LastIndexOf("[url=", charIndex, StringComparison.Ordinal);
		if (start < 0) return null;
		int close = mText.IndexOf(']', start + 5);
		if (close < 0) return null;
		int end = mText.IndexOf("[/url]", close, StringComparison.Ordinal);
		if (end >= 0 && charIndex > end) return null;
		return mText.Substring(start + 5, close - start - 5);
	}
}

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true, snap = true;
	UISprite mSprite;
	float mDelta;
	int mIndex;
	bool mActive = true;
	List<string> mNames = new List<string>();

	public bool isPlaying { get { return mActive; } }
	void Start() { RebuildSpriteList(); }
	void Update()
	{
		if (!mActive || mNames.Count < 2 || framesPerSecond <= 0) return;
		mDelta += Time.unscaledDeltaTime;
		float rate = 1f / framesPerSecond;
		while (mActive && mDelta >= rate)
		{
			mDelta -= rate;
			if (++mIndex >= mNames.Count) { mIndex = 0; mActive = loop; }
			if (mActive) Show();
		}
	}
	void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mNames = mSprite != null && mSprite.atlas != null ? mSprite.atlas.NamesStartingWith(namePrefix) : new List<string>();
	}
	void Show()
	{
		mSprite.spriteName = mNames[mIndex];
		if (snap) mSprite.MakePixelPerfect();
	}
	public void Play() { mActive = true; }
	public void Pause() { mActive = false; }
	public void ResetToBeginning()
	{
		mActive = true; mIndex = 0; mDelta = 0f;
		RebuildSpriteList();
		if (mNames.Count > 0) Show();
	}
}

// Reveals the label's text a character at a time (tags appear at once); a new text set on the label starts it over.
public class TypewriterEffect : MonoBehaviour
{
	public static TypewriterEffect current;
	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	UILabel mLabel;
	string mFullText = "", mShown;
	int mOffset;
	float mNextChar;
	bool mReset = true, mActive;

	public bool isActive { get { return mActive; } }
	void OnEnable() { mReset = true; mActive = true; }
	public void ResetToBeginning() { mReset = true; mActive = true; mOffset = 0; }
	public void Finish()
	{
		if (!mActive) return;
		mActive = false;
		if (mLabel == null) mLabel = GetComponent<UILabel>();
		if (!mReset && mLabel != null) { mOffset = mFullText.Length; mLabel.text = mShown = mFullText; }
		Finished();
	}
	void Update()
	{
		if (!mActive) return;
		if (mLabel == null) mLabel = GetComponent<UILabel>();
		if (mLabel == null) return;
		if (mReset || mLabel.text != mShown)
		{
			mReset = false; mFullText = mLabel.text; mOffset = 0; mNextChar = Time.unscaledTime;
		}
		while (mOffset < mFullText.Length && (charsPerSecond <= 0 || mNextChar <= Time.unscaledTime))
		{
			int j = mOffset;
			if (mFullText[mOffset] == '[' && mLabel.supportEncoding && SkipTag(ref j)) { mOffset = j; continue; }
			mOffset++;
			if (charsPerSecond > 0) mNextChar += 1f / charsPerSecond;
		}
		mLabel.text = mShown = mFullText.Substring(0, mOffset);
		if (mOffset >= mFullText.Length) { mActive = false; Finished(); }
	}
	bool SkipTag(ref int j)
	{
		int size = 0; bool a = false, b = false, c = false, d = false, e = false, f = false;
		return NGUIText.ParseSymbol(mFullText, ref j, null, false, ref size, ref a, ref b, ref c, ref d, ref e, ref f);
	}
	void Finished()
	{
		var prev = current;
		current = this;
		EventDelegate.Execute(onFinished);
		current = prev;
	}
}

// Keeps paragraphs and shows on its label the lines that fit its height, at the scroll position.
public class UITextList : MonoBehaviour
{
	public enum Style { Text, Chat }
	public UILabel textLabel;
	public Style style = Style.Text;
	public int paragraphHistory = 100;
	readonly List<string> mParagraphs = new List<string>();
	float mScroll;

	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); UpdateVisibleText(); } }
	public void Add(string text)
	{
		mParagraphs.Add(text ?? "");
		while (mParagraphs.Count > Math.Max(paragraphHistory, 1)) mParagraphs.RemoveAt(0);
		UpdateVisibleText();
	}
	public void Clear() { mParagraphs.Clear(); mScroll = 0f; UpdateVisibleText(); }
	void UpdateVisibleText()
	{
		if (textLabel == null) textLabel = GetComponent<UILabel>();
		if (textLabel == null) return;
		textLabel.UpdateNGUIText();
		var lines = new List<string>();
		foreach (var p in mParagraphs) lines.AddRange(NGUIText.WrapLines(p, textLabel.width));
		int visible = Math.Max(1, Mathf.FloorToInt(textLabel.height / NGUIText.finalLineHeight));
		int extra = Math.Max(0, lines.Count - visible);
		int first = Mathf.RoundToInt(extra * (style == Style.Chat ? 1f - mScroll : mScroll));
		textLabel.text = string.Join("\n", lines.GetRange(first, Math.Min(visible, lines.Count - first)));
	}
}
