/*
 * Registers SystemWraper with SLua under its own name, with constructor as the function Lua calls
 * to create one.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_SystemWraper : LuaObject {
	public Lua_SystemWraper() : base() {}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	static public int constructor( IntPtr l ) {
		try {
			SystemWraper o;
			o = new SystemWraper();
			pushValue(l, true);
			pushValue(l, o);
			// The 2 counts the values pushed: true first, then the new SystemWraper.
			return 2;
		}
		catch(Exception e) {
			return error(l, e);
		}
	}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "SystemWraper");
		createTypeMetatable(l, constructor, typeof(SystemWraper));
	}
}
