using UnityEngine;

/// <summary>
/// The tag names the client gives and looks up.
/// </summary>
[SLua.CustomLuaClass]
public static class Tags {
	public static string MAIN_CAMERA = "MainCamera";
	public static string AUDIO = "Audio";
	public static string MONSTER = "Monster";
	public static string WAY_POINT = "WayPoint";
	public static string EFFECT = "Effect";
	public static string SHOW_EFFECT = "ShowEffect";
	public static string SHOW_AUDIO = "ShowAudio";
}
