/*
 * Registers List<int> with SLua under the Lua name System.Collections.Generic.List_int, with
 * constructor as the function Lua calls to create one.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_System_Collections_Generic_List_1_int : LuaObject {
	public Lua_System_Collections_Generic_List_1_int() : base() {}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	static public int constructor( IntPtr l ) {
		try {
			System.Collections.Generic.List<System.Int32> o;
			// No arguments are read from the Lua stack, so every call gives a new empty list; the
			// 2 below counts the pushed true and the list.
			o = new System.Collections.Generic.List<System.Int32>();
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
		getTypeTable(l, "System.Collections.Generic.List_int");
		createTypeMetatable(l, constructor, typeof(System.Collections.Generic.List<System.Int32>));
	}
}
