/*
 * On Awake, a UILabel gets its text by passing LangID to the Lua global getUILangString. If no
 * string comes back, the label shows an error marker with the ID.
 */
using UnityEngine;
using SLua;

public class LocalizationText : MonoBehaviour {

	public string LangID = string.Empty;

	public string debugText = string.Empty;

	void Awake()
	{
		UILabel label = GetComponent<UILabel>();
		if(label != null)
		{
			if(string.IsNullOrEmpty(LangID))
			{
				Debug.LogError(gameObject.name +" lang id 为空"); 
				return;
			}

			LuaFunction getLangString = LuaManager.luaState["getUILangString"] as LuaFunction;
			string  txt = getLangString.call(LangID) as string;
			// A result that is null or not a string shows the marked error text, so missing keys
			// stay visible on screen.
			if(txt != null)
			{
				label.text = txt;
			}
			else
			{
				label.text = "[ff3737]error: " + LangID;
			}
		}
	}

}
