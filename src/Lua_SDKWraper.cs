/*
 * Registers SDKWraper with SLua under its own name, with constructor as the function Lua calls to
 * create one.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_SDKWraper : LuaObject {
	public Lua_SDKWraper() : base() {}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	static public int constructor( IntPtr l ) {
		try {
			SDKWraper o;
			o = new SDKWraper();
			pushValue(l, true);
			pushValue(l, o);
			// The 2 counts the values pushed: true first, then the new SDKWraper.
			return 2;
		}
		catch(Exception e) {
			return error(l, e);
		}
	}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "SDKWraper");
		createTypeMetatable(l, constructor, typeof(SDKWraper));
	}
}
