/*
 * Registers KeyInput with SLua under its own name, with no constructor and MonoBehaviour as base
 * type.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_KeyInput : LuaObject {
	public Lua_KeyInput() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "KeyInput");
		createTypeMetatable(l, null, typeof(KeyInput), typeof(UnityEngine.MonoBehaviour));
	}
}
