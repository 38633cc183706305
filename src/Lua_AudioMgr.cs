/*
 * Registers AudioMgr with SLua under its own name, with no constructor and MonoBehaviour as base
 * type.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_AudioMgr : LuaObject {
	public Lua_AudioMgr() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "AudioMgr");
		createTypeMetatable(l, null, typeof(AudioMgr), typeof(UnityEngine.MonoBehaviour));
	}
}
