/*
 * Registers NetWraper with SLua under its own name, with neither a constructor nor a base type.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_NetWraper : LuaObject {
	public Lua_NetWraper() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "NetWraper");
		createTypeMetatable(l, null, typeof(NetWraper));
	}
}
