/*
 * Registers System.String with SLua under the name System.String, with no constructor.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_System_String : LuaObject {
	public Lua_System_String() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "System.String");
		createTypeMetatable(l, null, typeof(System.String));
	}
}
