/*
 * Registers FileUpdateUI with SLua under its own name, with no constructor and MonoBehaviour as
 * base type.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_FileUpdateUI : LuaObject {
	public Lua_FileUpdateUI() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "FileUpdateUI");
		createTypeMetatable(l, null, typeof(FileUpdateUI), typeof(UnityEngine.MonoBehaviour));
	}
}
