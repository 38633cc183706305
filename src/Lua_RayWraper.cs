/*
 * Registers RayWraper with SLua under its own name, with no constructor and MonoBehaviour as base
 * type.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_RayWraper : LuaObject {
	public Lua_RayWraper() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "RayWraper");
		createTypeMetatable(l, null, typeof(RayWraper), typeof(UnityEngine.MonoBehaviour));
	}
}
