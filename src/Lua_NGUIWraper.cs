/*
 * Registers NGUIWraper with SLua under its own name, with neither a constructor nor a base type.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_NGUIWraper : LuaObject {
	public Lua_NGUIWraper() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "NGUIWraper");
		createTypeMetatable(l, null, typeof(NGUIWraper));
	}
}
