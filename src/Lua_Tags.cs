/*
 * Registers the static Tags class with SLua under the name Tags, with no constructor.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_Tags : LuaObject {
	public Lua_Tags() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "Tags");
		createTypeMetatable(l, null, typeof(Tags));
	}
}
