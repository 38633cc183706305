/*
 * Registers Lang with SLua under its own name, with no constructor.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_Lang : LuaObject {
	public Lua_Lang() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "Lang");
		createTypeMetatable(l, null, typeof(Lang));
	}
}
