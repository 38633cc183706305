/*
 * Registers TDDebug with SLua under its own name, with constructor as the function Lua calls to
 * create one.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_TDDebug : LuaObject {
	public Lua_TDDebug() : base() {}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	static public int constructor( IntPtr l ) {
		try {
			TDDebug o;
			// Builds a TDDebug directly, not through GetInstance, so no version line is logged and
			// the cached instance stays unset.
			o = new TDDebug();
			pushValue(l, true);
			pushValue(l, o);
			return 2;
		}
		catch(Exception e) {
			return error(l, e);
		}
	}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "TDDebug");
		createTypeMetatable(l, constructor, typeof(TDDebug));
	}
}
