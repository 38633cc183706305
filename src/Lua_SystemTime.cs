/*
 * Registers SystemTime with SLua under its own name, with no constructor and MonoBehaviour as base
 * type.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_SystemTime : LuaObject {
	public Lua_SystemTime() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "SystemTime");
		createTypeMetatable(l, null, typeof(SystemTime), typeof(UnityEngine.MonoBehaviour));
	}
}
