/*
 * Registers Codes.FileUtil with SLua under the Lua name Codes.FileUtil, with constructor as the
 * function Lua calls to create one.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_Codes_FileUtil : LuaObject {
	public Lua_Codes_FileUtil() : base() {}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	static public int constructor( IntPtr l ) {
		try {
			Codes.FileUtil o;
			o = new Codes.FileUtil();
			pushValue(l, true);
			pushValue(l, o);
			// The 2 counts the values pushed: true first, then the new FileUtil.
			return 2;
		}
		catch(Exception e) {
			return error(l, e);
		}
	}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "Codes.FileUtil");
		createTypeMetatable(l, constructor, typeof(Codes.FileUtil));
	}
}
