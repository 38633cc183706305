/*
 * Registers LuaManager with SLua under its own name, with no constructor and MonoBehaviour as base
 * type.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_LuaManager : LuaObject {
	public Lua_LuaManager() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "LuaManager");
		createTypeMetatable(l, null, typeof(LuaManager), typeof(UnityEngine.MonoBehaviour));
	}
}
