using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_ShaderLod : LuaObject {
	static LuaCSFunction apt;

	public Lua_ShaderLod() : base() {}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	static public int constructor( IntPtr l ) {
		try {
			ShaderLod o;
			o = new ShaderLod();
			// Pushes true before the new ShaderLod, so Lua gets a success flag plus the object,
			// matching the returned count of 2.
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
		// Opens the ShaderLod type table, then gives it a metatable whose creation function is
		// constructor.
		getTypeTable(l, "ShaderLod");
		createTypeMetatable(l, constructor, typeof(ShaderLod));
	}
}
