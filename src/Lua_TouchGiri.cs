/*
 * Registers TouchGiri with SLua under its own name, with no constructor and MonoBehaviour as base
 * type.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_TouchGiri : LuaObject {
	public Lua_TouchGiri() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "TouchGiri");
		createTypeMetatable(l, null, typeof(TouchGiri), typeof(UnityEngine.MonoBehaviour));
	}
}
