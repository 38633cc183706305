/*
 * Registers CameraWraper with SLua under its own name, with neither a constructor nor a base type.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_CameraWraper : LuaObject {
	public Lua_CameraWraper() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "CameraWraper");
		createTypeMetatable(l, null, typeof(CameraWraper));
	}
}
