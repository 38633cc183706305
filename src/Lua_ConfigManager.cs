/*
 * Registers ConfigManager with SLua under its own name, with constructor as the function Lua calls
 * to create one.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_ConfigManager : LuaObject {
	public Lua_ConfigManager() : base() {}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	static public int constructor( IntPtr l ) {
		try {
			ConfigManager o;
			o = new ConfigManager();
			pushValue(l, true);
			pushValue(l, o);
			// The 2 counts the values pushed: true first, then the new ConfigManager.
			return 2;
		}
		catch(Exception e) {
			return error(l, e);
		}
	}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "ConfigManager");
		createTypeMetatable(l, constructor, typeof(ConfigManager));
	}
}
