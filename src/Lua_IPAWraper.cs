/*
 * Registers IPAWraper with SLua under its own name, with no constructor and MonoBehaviour as base
 * type.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_IPAWraper : LuaObject {
	public Lua_IPAWraper() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "IPAWraper");
		createTypeMetatable(l, null, typeof(IPAWraper), typeof(UnityEngine.MonoBehaviour));
	}
}
