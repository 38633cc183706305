/*
 * Registers PatcherUpdate with SLua under its own name, with no constructor and
 * UnityEngine.MonoBehaviour as base type.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_PatcherUpdate : LuaObject {
	public Lua_PatcherUpdate() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "PatcherUpdate");
		createTypeMetatable(l, null, typeof(PatcherUpdate), typeof(UnityEngine.MonoBehaviour));
	}
}
