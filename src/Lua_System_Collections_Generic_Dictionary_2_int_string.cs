/*
 * Registers Dictionary<int, string> with SLua under the Lua name
 * System.Collections.Generic.Dictionary_int_string, with constructor as the function Lua calls to
 * create one.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_System_Collections_Generic_Dictionary_2_int_string : LuaObject {
	public Lua_System_Collections_Generic_Dictionary_2_int_string() : base() {}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	static public int constructor( IntPtr l ) {
		try {
			System.Collections.Generic.Dictionary<System.Int32,System.String> o;
			// No arguments are read from the Lua stack, so every call gives a new empty
			// dictionary; the 2 below counts the pushed true and the dictionary.
			o = new System.Collections.Generic.Dictionary<System.Int32,System.String>();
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
		getTypeTable(l, "System.Collections.Generic.Dictionary_int_string");
		createTypeMetatable(l, constructor, typeof(System.Collections.Generic.Dictionary<System.Int32,System.String>));
	}
}
