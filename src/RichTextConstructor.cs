/*
 * Lays out a markup string as rows of NGUI labels and sprites under this object, wrapping at the
 * width of a target widget. ParseRichText splits the text into lines and gives each line a new row
 * cloned from the first child. AddRow(ref, string) cuts out [img=atlas:sprite] and
 * [ani=atlas:sprite] marks for AppendImage and passes the text between them to AppendText, which
 * measures printed width and spills overflow onto new rows by recursion. These calls share the
 * fields now_position, color_markstr, url_markstr and lastcolor, so that a colour or link cut by a
 * wrap, image or newline is reopened at the start of the next piece.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class RichTextConstructor : MonoBehaviour {

    /// <summary>
    /// Source markup; ParseRichText removes every '\r' and treats each '\n' as the start of a new
    /// row.
    /// </summary>
    public string rich_text;
    private Transform tran; //本地第一行child transform
    /// <summary>
    /// The template that AddRow clones for every row; it is expected to hold a UILabel as child 0
    /// and a UISprite as child 1, and ResetTable never removes it.
    /// </summary>
    private GameObject row_item = null; // 第一行的引用
    public UIWidget auto_wrap_widget = null; // 目标组件
    /// <summary>
    /// Maximum row width, copied once from auto_wrap_widget.width in Start; it stays 0 when no
    /// widget is found.
    /// </summary>
    private float line_width = 0f;
    /// <summary>
    /// Width already used on the current row; it is reset to 0 for each source line and each new
    /// row, and advanced by every label or sprite placed.
    /// </summary>
    private float now_position = 0;
    /// <summary>
    /// A pending [rrggbb] colour mark to prefix to the next chunk so the colour continues after a
    /// cut; whoever prefixes it clears it.
    /// </summary>
    string color_markstr = string.Empty;
    /// <summary>
    /// A pending opening link fragment from GetLastUrlMask, prefixed to the next row when a link is
    /// cut by a wrap.
    /// </summary>
    string url_markstr = string.Empty;

    /// <summary>
    /// Both begin marks are five characters long, which AddRow relies on when it skips mark_start +
    /// 5 to read "atlas:sprite".
    /// </summary>
    string img_begin_mark = "[img=";
    string anm_begin_mark = "[ani=";
    /// <summary>
    /// Shared end mark for both [img= and [ani=.
    /// </summary>
    string img_end_mark = "]";
    /// <summary>
    /// The colour still open at the end of the previous source line; ParseRichText prefixes it to
    /// the next line.
    /// </summary>
    private string lastcolor = string.Empty;
    /// <summary>
    /// Caches the row template and line width; ResetTable also calls it when tran is still unset,
    /// so ParseRichText can run before Start.
    /// </summary>
    void Start() {
    
        tran = gameObject.transform;//本地第一行child transform
	    row_item = tran.GetChild(0).gameObject; // 第一行的引用
        
        if (auto_wrap_widget == null)
        {
            //无目标组件 就取父结点
            auto_wrap_widget = this.gameObject.transform.parent.gameObject.GetComponent<UIWidget>();
        }
        if (auto_wrap_widget != null)
        {
            // The width is read only here, so a later resize of the widget is not seen until Start
            // runs again.
            line_width = auto_wrap_widget.width;
        }

    }

	// Update is called once per frame
	void Update () {
	 
	}

    /// <summary>
    /// Clears the pending marks and deletes every row except the template, taking the last child
    /// each time so the remaining indices stay valid.
    /// </summary>
    void ResetTable()
    {
        color_markstr = string.Empty;
        url_markstr = string.Empty;
        lastcolor = string.Empty;
        if (tran == null)
        {
            Start();
        }
        while (tran.childCount > 1)
        {
            Transform row = tran.GetChild(tran.childCount - 1);
            // Detaching first makes childCount drop at once, so the while loop ends even though
            // the object is destroyed immediately.
            row.parent = null;
            DestroyImmediate(row.gameObject, false);
        }
    }
	/// <summary>
	/// Reparents child under father but keeps its local position, rotation and scale; assigning
	/// Transform.parent keeps world values, so the local ones would otherwise change. The child is
	/// activated even when father is null.
	/// </summary>
	void SetParent( GameObject father, GameObject child )
	{
		if( father != null )
		{
			Vector3 position = new Vector3( child.transform.localPosition.x , child.transform.localPosition.y, child.transform.localPosition.z );
			Quaternion quaternion = new Quaternion( child.transform.localRotation.x, child.transform.localRotation.y, child.transform.localRotation.z, child.transform.localRotation.w );
			Vector3 scale = new Vector3( child.transform.localScale.x , child.transform.localScale.y , child.transform.localScale.z );
			child.transform.parent = ( father == null ? null : father.transform );
			child.transform.localPosition = position;
			child.transform.localRotation = quaternion;
			child.transform.localScale = scale;
		}
		
		// Clones copy the active state of their source; this makes every placed piece visible.
		child.SetActive( true );
	}


    /// <summary>
    /// Clones the template as a new last row; the name is the template's name plus the child count
    /// after attaching, e.g. "Row" with three children gives "Row3".
    /// </summary>
    GameObject AddRow()
    {
        GameObject row = Instantiate<GameObject>(row_item);
        SetParent(gameObject, row);
        row.name = row_item.name + gameObject.transform.childCount.ToString();
        return row;
    }


    /// <summary>
    /// Measures text as NGUI would print it, using the font state already loaded into NGUIText
    /// (callers run UpdateNGUIText on a label first; label is used only when there is no dynamic
    /// font). Returns zero for null or empty text.
    /// </summary>
    static private Vector2 CalcualtePrintedSize(string text , UILabel label = null)
    {
        Vector2 v = Vector2.zero;

		if (!string.IsNullOrEmpty(text))
		{
			// With encoding on, colour and link marks are removed so that they add no width.
			if (NGUIText.encoding) text = NGUIText.StripSymbols(text);
			NGUIText.Prepare(text);

			if (NGUIText.dynamicFont == null && label != null)
			{
				label.ProcessText();
				label.UpdateNGUIText();
			}

			// x is the width of the current line and max the widest finished line; the last
			// finalSpacingX is removed from x only when the final line is the widest.
			float x = 0f;
			float y = 0f;
			float max = 0f;
			int textLength = text.Length;
			int prev = 0;
			int prevChar = 0;

			for (int i = 0; i < textLength; ++i)
			{
				int c = text[i];

				// A newline closes the line: the width so far goes into max and the height grows
				// by one line.
				if (c == 10)
				{
					if (x > max) max = x;
					x = 0;
					y += NGUIText.finalLineHeight;
					continue;
				}
				// Other control characters are skipped and add no width.
				if (c < ' ') continue;

				BMSymbol symbol = NGUIText.useSymbols ? NGUIText.GetSymbol(text, i, textLength) : null;

				if (symbol == null)
				{
					float glyphWidth = NGUIText.GetGlyphWidth(c, prevChar);

					// A zero-width (missing) glyph leaves prevChar unchanged, so kerning still
					// pairs with the last visible glyph.
					if (glyphWidth != 0f)
					{
						glyphWidth += NGUIText.finalSpacingX;
                        x += glyphWidth;
						prevChar = c;
					}
				}
				else
				{
					float symbolWidth = NGUIText.finalSpacingX + symbol.advance * NGUIText.fontScale;
					x += symbolWidth;
					// Jumps over the rest of the symbol's character sequence; the loop's ++i then
					// moves past its last character.
					i += symbol.sequence.Length - 1;
					prevChar = 0;
				}
			}

            //当前行的宽度就是提取结果
			v.x = (x > max) ? x - NGUIText.finalSpacingX : max;
            // Height is one line more than the newlines seen: for "ab\nc", y is one
            // finalLineHeight and v.y becomes two.
            v.y = y + NGUIText.finalLineHeight;
		}


		return v;

    }

    /// <summary>
    /// Returns the [rrggbb] colour still open at pos, or empty. Only txt[0..pos) is examined.
    /// Example "[ff0000]a[00ff00]b[-]c" with pos at its end: the last colour [00ff00] at 9 lies
    /// before the [-] at 18, so the backward walk pairs that [-] with [00ff00] and returns
    /// [ff0000].
    /// </summary>
    public string GetLastColorMark(string txt, int pos)
    {
        txt = txt.Substring(0, pos);
        int endMarkPos = txt.LastIndexOf("[-]", pos);
        // Exactly six hex digits, so marks such as [url=..], [u] or [-] are not taken as colours.
        System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"\[[0-9a-fA-F]{6,6}\]");
		if (re.IsMatch(txt))
		{
			//是否存在色值标记
			var matches = re.Matches(txt);
			string lastcolor = matches[matches.Count-1].Value;
			//上次出现色值标记位置
			int lastcolorpos = txt.LastIndexOf(lastcolor);
			//色值标记没有结束时
			if (lastcolorpos > endMarkPos)
			{
				return lastcolor;
			}
			else
			{
				// Each [-] closes the colour opened last: walking back, the first colour left unclosed is still open.
				int closed = 0;
				var marks = System.Text.RegularExpressions.Regex.Matches(txt, @"\[[0-9a-fA-F]{6,6}\]|\[-\]");
				for (int prelast = marks.Count-1; prelast >= 0; prelast--)
				{
					if (marks[prelast].Value == "[-]")
						closed++;
					else if (closed-- == 0)
						return marks[prelast].Value;
				}
			}
		}
        // Reached when there is no colour mark, or every colour before pos has been closed by a
        // [-].
        return string.Empty;
    }

    /// <summary>
    /// Returns the opening fragment of a link left open before pos, or empty. When a "[/u][/url]"
    /// pair comes after the last "[url=", the link is closed and empty is returned, as it is when
    /// there is no "[url=" at all.
    /// </summary>
    public string GetLastUrlMask(string txt, int pos)
    {
        //找到上一个[/url][/url]
        int outmask = txt.LastIndexOf("[/u][/url]", pos);
        int lastmask = 0;
        int lastpos = 0;
        if (outmask == -1)
        {
            lastmask = txt.LastIndexOf("[url=", pos);
            if (lastmask != -1)
            {
                lastpos = txt.IndexOf("]", lastmask);
            }
            else
            {
                lastpos = 0;
            }
        }
        else
        {
            //从[/url][/url]之前查找[url=],直到最近
            lastmask = txt.LastIndexOf("[url=", outmask);
            lastpos = outmask;
        }

        if (lastmask > outmask)
        {
            // Takes "[url=...]" plus the next three characters, so an opening "[u]" comes with it:
            // for "[url=x][u]ab", lastmask 0 and "]" at 6 give length 10, "[url=x][u]".
            int len = lastpos - lastmask + 4;
            if (len < 0)
            {
                len = 0;
            }
            if (len > txt.Length)
            {
                len = txt.Length;
            }
            var url_mark = txt.Substring(lastmask, len);
            return url_mark;
        }

        return string.Empty;
    }

    /// <summary>
    /// Click handler from RegClickURL. It reads the URL of the first "[url=" in the label. If the
    /// Lua state holds a LuaFunction under that name it is called with no arguments; otherwise the
    /// string is opened with Application.OpenURL.
    /// </summary>
    public void OnLabelClick(GameObject go)
    {
        UILabel label = go.GetComponent<UILabel>();
        if (label != null)
        {
            int urlstart = label.text.IndexOf("[url=");
            if (urlstart == -1)
            {
                return;
            }
            string url = label.GetUrlAtCharacterIndex(urlstart);
            if (!string.IsNullOrEmpty(url))
            {
                //检查是不是SLUA函数
                var script = LuaManager.luaState[url];
                if (script as SLua.LuaFunction != null)
                {
                    SLua.LuaFunction fun = script as SLua.LuaFunction;
                    // count is passed to pcall as its error handler argument, and lua_settop(L,
                    // count - 1) then drops that slot and anything pushed above it.
                    int count = JsonLua.pushTry(LuaManager.luaState.L);
                    fun.pcall(0, count);
                    SLua.LuaDLL.lua_settop(LuaManager.luaState.L, count - 1);
                }
                else
                {
                    Application.OpenURL(url);

                }

            }
        }
    }

    /// <summary>
    /// Makes a label clickable: a collider matching the widget, a click handler that replaces any
    /// earlier onClick, and its depth raised by one.
    /// </summary>
    void RegClickURL(UILabel label)
    {
        //给文本添加点击
        GameObject go = label.gameObject;
        NGUITools.AddWidgetCollider(go);
        UIEventListener.Get(go).onClick = OnLabelClick;
        label.depth += 1;
    }

    bool IsContainsURL(string txt)
    {
        int urlstart = txt.IndexOf("[url=");
        if (urlstart != -1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gives the same position IsContainsURL tests; -1 when there is no link.
    /// </summary>
    int GetUrlIndex(string txt)
    {
        return txt.IndexOf("[url=");
    }
    /// <summary>
    /// Maps a count of visible characters to a position in marked-up text. Tags that
    /// NGUIText.ParseSymbol accepts are cut out and their length is added to disp, and other
    /// characters are counted. Returns the raw index of visible character number index, e.g.
    /// "[ff0000]ab" with index 2 gives 9, the position of 'b'. Returns the full length when the
    /// count is never reached.
    /// </summary>
    int GetIndexInOriginString(string text,  int index)
    {

        int maxLenth = text.Length;
		string s = text;
		int disp = 0;
		int current = 0;
		//cal url tag
		for (int i = 0, imax = s.Length; i < imax; )
		{
			char c = s[i];
			
			if (c == '[')
			{
				//cal url
				int srcTagSize = 0;
				bool url_start = false;
				bool url_end = false;
				bool underline_start = false;
				bool underline_end = false;
				bool strikeThrough_start = false;
				bool strikeThrough_end = false;
				int tsrc = i;
				bool skip = NGUIText.ParseSymbol(s, ref tsrc, null, false, ref srcTagSize,ref url_start, ref url_end, ref underline_start,ref underline_end,ref strikeThrough_start,ref strikeThrough_end);
				
				if (skip)
				{
					// Removing the tag leaves i on the next character, so the loop continues
					// without moving i; imax follows the shorter string.
					s = s.Remove(i, tsrc - i);
                    imax = s.Length;
					disp += tsrc - i;
					if (current == index)
					{
						return disp;
					}
					continue;
				}
				else
				{
					//属于显示文本的计数
					current += 1;
					if (current == index)
					{
						return disp;
					}
				}
				
			}
            else
            {
                //属于显示文本的计数
                current += 1;
                if (current == index)
                {
                    return disp;
                }
            }
			
			disp += 1;
			++i;
		}
		
		return maxLenth;
    }
    /// <summary>
    /// 在第N行补充文本
    /// </summary>
    /// <param name="row"></param>
    /// <param name="txt"></param>
    void AppendText( ref Transform row, string txt)
    {
        // Each call clones the row's label template for one chunk. A chunk that fits at
        // now_position stays on this row, but a link is split into a label of its own. A chunk
        // that does not fit is cut at the first character that overflows, and the rest goes to a
        // new row by recursion. row is passed by ref so the caller goes on with the last row
        // created.
        Transform txt_transform = row.GetChild(0);
        GameObject label_go = Instantiate<GameObject>(txt_transform.gameObject);
        UILabel txt_label = label_go.GetComponent<UILabel>();
        SetParent(row.gameObject, label_go);

        // Loads this label's font settings into NGUIText's static state, which the later
        // CalcualtePrintedSize calls read.
        txt_label.ProcessText();
        txt_label.UpdateNGUIText();

        // Width is measured without marks, so only visible text counts against line_width.
        string simplified_txt = NGUIText.StripSymbols(txt);
        float txt_width = CalcualtePrintedSize(simplified_txt).x;  //要补充的文本宽度(不含mark)
        if (now_position + txt_width <= line_width)
        {
            //可以塞入一行

            //是否包含URL
            int urlstart = GetUrlIndex(txt);
            // Text before a link goes into this label and the link part recurses onto the same
            // row, so the link gets a label of its own for the click collider.
            if (urlstart != -1)
            {
                //判断URL是不是文本的一部分
                string script_txt = NGUIText.StripSymbols(txt.Substring(0, urlstart));
                // Only visible text counts; when only marks come before the link, the chunk is
                // handled as one that starts with a link.
                if (script_txt.Length > 0)
                {
                    //是
                    //拆分

                    //后段
                    string native_txt = txt.Substring(urlstart);

                    //前段
                    string url_txt = txt.Substring(0, urlstart);                   
                    txt_label.text = url_txt;
                    txt_width = CalcualtePrintedSize(NGUIText.StripSymbols(url_txt), txt_label).x;
                    now_position += txt_width;
                    //UI框宽度不够，之前的那个颜色的色值标记要补全
                    color_markstr = GetLastColorMark(txt, url_txt.Length);
                   
                    //后段开频直接加上色值标记
                    native_txt = color_markstr + native_txt;
                    color_markstr = string.Empty;
                    AppendText(ref row, native_txt);
                    return;

                }
                else
                {
                    //一上来是URL，之前可能以色值标记

                    //直接使用剩余的网页始终
                    //给文本添加点击
                    RegClickURL(txt_label);
                    // "[/url]" is six characters, hence +6, so the closing tag stays with the
                    // link's label. Without a "[/url]", control falls through and the whole chunk
                    // goes into this clickable label.
                    int urlstart_end = txt.IndexOf("[/url]");
                    if (urlstart_end != -1)
                    {
                        //后段
                        string native_txt = txt.Substring(urlstart_end + 6);

                        //前段
                        string url_txt = txt.Substring(0, urlstart_end + 6);
                        txt_label.text = url_txt;
                        txt_width = CalcualtePrintedSize(NGUIText.StripSymbols(url_txt), txt_label).x;
                        now_position += txt_width;

                        //UI框宽度不够，之前的那个颜色的色值标记要补全
                        color_markstr = GetLastColorMark(txt, url_txt.Length);

                        //后段开频直接加上色值标记
                        native_txt = color_markstr + native_txt;
                        color_markstr = string.Empty;

                        AppendText(ref row, native_txt);
                        return;

                    }
                }
               

            }

            // The whole chunk fits. Any colour or link it leaves open is kept in the pending
            // fields so AddRow can reopen it after a following image.
            txt_label.text = txt;
            now_position += txt_width;
            color_markstr = GetLastColorMark(txt, txt.Length);
            //UI框宽度够，之前的那个URL标记要补全
            url_markstr = GetLastUrlMask(txt, txt.Length);
        }
        else
        {
            //一行文本拆分为2行
            float lookup = 0;
            // Characters are measured one at a time with the font state loaded at the top of this
            // method; their widths add up until the first one that overflows.
            for (int i = 0; i < simplified_txt.Length; ++i)
            {

                // Each character is measured alone, without kerning against the one before.
                float char_width = CalcualtePrintedSize(simplified_txt.Substring(i, 1)).x;
                lookup += char_width;
                // i is the first overflowing character; i+1 is its visible count, so cut_pos is
                // its raw index and Substring(0, cut_pos) holds only what fits.
                if (now_position + lookup > line_width)
                {
                    //找到剪切点
                    int cut_pos = GetIndexInOriginString(txt , i+1);
                    //不满一个字符拉倒
                    if (cut_pos != 0)
                    {
                        //检查是不是存在[url=]
                        if (IsContainsURL(txt))
                        {
                            int urlstart = txt.IndexOf("[url=");
                            // A link at the very start: when its "[/url]" comes before the cut,
                            // the whole link is placed and the rest recurses onto this row, where
                            // it is split again. When the link runs past the cut, the generic cut
                            // below is used with this label already clickable.
                            if (urlstart == 0)
                            {
                                //从URL开始转行，URL之后的都属于URL显示文本部分
                                RegClickURL(txt_label);
                                int urlstart_end = txt.IndexOf("[/url]");
                                if (urlstart_end != -1 && urlstart_end < cut_pos)
                                {
                                    string native_txt = txt.Substring(urlstart_end + 6);
                                    string url_txt = txt.Substring(0, urlstart_end + 6);

                                    txt_label.text = url_txt;
                                            
                                    string sim_url_txt = NGUIText.StripSymbols(url_txt);
                                    txt_width = CalcualtePrintedSize(sim_url_txt, txt_label).x;
                                    now_position += txt_width;

                                    //UI框宽度不够，之前的那个颜色的色值标记要补全
                                    color_markstr = GetLastColorMark(url_txt, url_txt.Length);

                                    //后段开频直接加上色值标记
                                    native_txt = color_markstr + native_txt;
                                    color_markstr = string.Empty;
                                    url_markstr = string.Empty;

                                    AppendText(ref row, native_txt);
                                    break;

                                }
                            }
                            else if (urlstart > 0 && urlstart < cut_pos)
                            {
                                // URL跨行:不完整地段显示  
                                string before_url_txt = txt.Substring(0, urlstart);
                                string simplified_before_url_txt = NGUIText.StripSymbols(before_url_txt);
                                if (simplified_before_url_txt.Length == 0)
                                {
                                    //相当于从URL开始转行
                                    RegClickURL(txt_label);
                                    int urlstart_end = txt.IndexOf("[/url]");
                                    if (urlstart_end != -1 && urlstart_end < cut_pos)
                                    {
                                        string native_txt = txt.Substring(urlstart_end + 6);
                                        string url_txt = txt.Substring(0, urlstart_end + 6);

                                        txt_label.text = url_txt;

                                        simplified_before_url_txt = NGUIText.StripSymbols(url_txt);
                                        txt_width = CalcualtePrintedSize(simplified_before_url_txt, txt_label).x;
                                        now_position += txt_width;

                                        //UI框宽度不够，之前的那个颜色的色值标记要补全
                                        color_markstr = GetLastColorMark(url_txt, url_txt.Length);

                                        //后段开频直接加上色值标记
                                        native_txt = color_markstr + native_txt;
                                        color_markstr = string.Empty;
                                        url_markstr = string.Empty;

                                        AppendText(ref row, native_txt);
                                        break;

                                    }
                                   
                                }
                                else
                                {
                                    // Visible text before the link fills this label; the link
                                    // onward recurses onto the same row and is cut there.
                                    txt_label.text = before_url_txt;
                                    txt_width = CalcualtePrintedSize(simplified_before_url_txt, txt_label).x;
                                    now_position += txt_width;

                                    //UI框宽度不够，之前的那个颜色的色值标记要补全
                                    color_markstr = GetLastColorMark(before_url_txt, before_url_txt.Length);
                                   
                                    //后段开频直接加上色值标记
                                    string native_txt = color_markstr + txt.Substring(urlstart);
                                    color_markstr = string.Empty;
                                    AppendText(ref row, native_txt);
                                    break;
                                }
                            }
                           
                        }       

                        //没有URL 直接填满一行
                        txt_label.text = color_markstr + url_markstr + txt.Substring(0, cut_pos);
                        color_markstr = string.Empty;
                        url_markstr = string.Empty;

                        //下一行新的起点
                        now_position = lookup - char_width;

                        //处理一个空文本导致多了一行空白的问题
                        simplified_txt = NGUIText.StripSymbols(txt_label.text);
                        if (simplified_txt.Length == 0)
                        {
                            DestroyImmediate(txt_label.gameObject);
                        }
                    }

                    //一行满了，在空出的行补齐颜色
                    string lastcolor = GetLastColorMark(txt_label.text, txt_label.text.Length);
                    if (!lastcolor.Equals(string.Empty))
                    {
                        color_markstr = lastcolor;
                    }

                    //一行满了，在空出的行补齐的URL Mark
                    url_markstr = GetLastUrlMask(txt, cut_pos);

                    //剩余的文本另起一行
                    string newRowtxt = color_markstr + url_markstr + txt.Substring(cut_pos);
                    color_markstr = string.Empty;
                    url_markstr = string.Empty;
                    if (newRowtxt.Length > 0)
                    {
                        //add new line
                        row = AddRow().transform;
                        now_position = 0;
                        AppendText(ref row, newRowtxt);
                    }
                    // Stops at the first overflow; the rest was placed by the recursive call.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Loads the asset named atlas from the UI bundle; returns null when the asset is not a
    /// GameObject, otherwise the UIAtlas component on it (null if it has none).
    /// </summary>
    UIAtlas GetAtlas(string atlas ,string prefab )
    {
        var asset_obj = AssetBundleManage.GetInstance().GetAsset(AssetBundleManage.BundleType.UI, this.gameObject , atlas);
        var prefab_temp = asset_obj as GameObject;
        if (prefab_temp == null)
        {
            return null;
        }
        return prefab_temp.GetComponent<UIAtlas>();

    }

    void AppendImage(ref Transform row, string atlas, string spirite , bool is_anim)
    {
        // Clones the row's sprite template (child 1). MakePixelPerfect sizes it to the sprite, and
        // that width decides the wrap.
        Transform image_transform = row.GetChild(1);
        GameObject image_go = Instantiate<GameObject>(image_transform.gameObject);
        UISprite txt_image = image_go.GetComponent<UISprite>();
        GameObject father = NGUIManager.GetRootFather(row);
        UIAtlas this_atlas = GetAtlas(atlas , father.name);
        txt_image.atlas = this_atlas;
        txt_image.spriteName = spirite;

        txt_image.MakePixelPerfect();

        SetParent(row.gameObject, image_go);

        //判断是静态图片还是动态图片
        UISpriteAnimation spanim = image_go.GetComponent<UISpriteAnimation>();
        // Animated images loop at 5 frames per second through the sprites whose names begin with
        // the part before the first underscore, e.g. "fl_003" gives the prefix "fl". With no
        // underscore the clone's prefix stays as it was.
        if (is_anim)
        {
            if (spanim == null)
            {
                spanim = image_go.AddComponent<UISpriteAnimation>();
            }
            else
            {
                spanim.enabled = true;
            }

            spanim.loop = true;
            spanim.framesPerSecond = 5;
            //动态图片 添加动画组件
            //动态化查找sprite名字的规则
            int last_slip_pos = spirite.IndexOf("_");
            if (last_slip_pos != -1)
            {
                spanim.namePrefix = spirite.Substring(0, last_slip_pos);
            }
            spanim.ResetToBeginning();
        }
        else if (spanim != null)
        {
            // A static image turns off any animation the clone copied from the template.
            spanim.enabled = false;
        }

        // An image that does not fit moves to a new row; now_position then holds only its width.
        if (now_position + txt_image.width > line_width)
        {
            now_position = txt_image.width;
            row = AddRow().transform;
            SetParent(row.gameObject, image_go);
        }
        else
        {
            now_position += txt_image.width;
        }
    }

    /// <summary>
    /// 从第一行开始塞进
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="txt"></param>
    public void AddRow(ref Transform tran, string txt)
    {
        // Handles one source line. It finds the earliest [img= or [ani= mark, sends the text
        // before it to AppendText and the mark to AppendImage, then repeats on the rest. Pending
        // marks are prefixed to the rest, and leftover text is appended once no mark remains. The
        // parameter tran hides the field of the same name.
        int mark_start = 0;
        int img_start_mark_pos = 0; 
        int anm_start_mark_pos = 0; 
        while (mark_start != -1)
        {
            bool is_anim = false;
            //是否包含图片标记
            img_start_mark_pos = txt.IndexOf(img_begin_mark);
            //是否包含动态标记
            anm_start_mark_pos = txt.IndexOf(anm_begin_mark);

            if (img_start_mark_pos == -1 && anm_start_mark_pos == -1)
            {
                //没匹配 直接输出完毕
                break;
            }
            else
            {
                //找到第一个mark
                if (img_start_mark_pos != -1 && anm_start_mark_pos != -1)
                {
                    // The earlier mark wins: with [img= at 10 and [ani= at 4, the mark at 4 is
                    // used and is animated.
                    mark_start = Mathf.Min(img_start_mark_pos, anm_start_mark_pos);
                    is_anim = (mark_start == anm_start_mark_pos) ? true : false;
                }
                else
                {
                    if (img_start_mark_pos == -1)
                    {
                        mark_start = anm_start_mark_pos;
                        is_anim = true;
                    }
                    else
                    {
                        mark_start = img_start_mark_pos;
                    }
                }

            }

            if (mark_start == -1)
            {
                break;
            }

            // The first "]" after the mark ends it, so an atlas or sprite name cannot hold "]".
            int mark_end = txt.IndexOf(img_end_mark, mark_start);
            if (mark_end == -1)
            {
                // A missing "]" drops the rest of the line, including plain text after the mark.
                string err = "没找到结束标记";
                Debug.Log(err);
                return;
            }

            if (mark_end > mark_start)
            {
                //输出前半部分
                if (mark_start > 0)
                {
                    AppendText(ref tran, txt.Substring(0, mark_start));
                }

                //生成是图片
                string to_txt = txt.Substring(mark_start + 5 , mark_end - mark_start - 5  );
                string[] atlas_split = to_txt.Split(':');
                // Exactly one colon is needed; a bad mark also drops the rest of the line.
                if (atlas_split.Length != 2)
                {
                    string err = "图集格式不正确 参考[img=icon_atlas:fl_003] 出错的配置：" + to_txt;
                    Debug.Log(err);
                    return;
                }
                else
                {  
                    AppendImage(ref tran, atlas_split[0], atlas_split[1] , is_anim);
                }
               
            }

            // The colour or link left open by the text before the image is carried past it.
            txt = color_markstr + url_markstr + txt.Substring(mark_end +  img_end_mark.Length );
            color_markstr = string.Empty;
            url_markstr = string.Empty;

        }
      

        if (txt.Length > 0)
        {
            AppendText(ref tran, txt);
        }
    }

    /// <summary>
    /// Rebuilds every row from rich_text; it can also be run from the component's context menu as
    /// "Execute". Each '\n' line gets a new row, and the colour open at the end of one line is
    /// prefixed to the next. Last, each row's UITable and the root's UITable are repositioned.
    /// </summary>
    [ContextMenu("Execute")]
    public void ParseRichText()
    {
        ResetTable();
        now_position = 0;
        rich_text = rich_text.Replace("\r" , string.Empty);
        string[] raws = rich_text.Split('\n');
        Transform row = null;
        for (int i = 0; i < raws.Length; ++i)
        {
            string raw = raws[i];
            row = AddRow().transform;
            now_position = 0;
            if (!lastcolor.Equals(string.Empty))
            {
                raw = lastcolor + raw;
            }

            // Computed on the prefixed line, so a colour runs through several lines until a [-]
            // closes it: "[ff0000]a" followed by "b" makes the second line "[ff0000]b".
            var temp_color = GetLastColorMark(raw, raw.Length);
            if (!temp_color.Equals(string.Empty))
            {
                lastcolor = temp_color;
            }
            else
            {
                lastcolor = string.Empty;
            }


            AddRow(ref row, raw);
        }

        // Each child, the template included, is expected to carry a UITable.
        long childcount = gameObject.transform.childCount;
        for (int i = 0; i < childcount; i++)
        {
            gameObject.transform.GetChild(i).gameObject.GetComponent<UITable>().Reposition();
        }
        gameObject.GetComponent<UITable>().Reposition();
    }

	/// <summary>
	/// Sets rich_text and rebuilds all rows.
	/// </summary>
	public void ParseRichText(string txt){
		rich_text = txt;
		ParseRichText();
	}
}
