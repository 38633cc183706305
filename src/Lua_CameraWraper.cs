using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_CameraWraper : LuaObject {
	public Lua_CameraWraper() : base() {}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	static public int constructor( IntPtr l ) {
		try {
			CameraWraper o;
			o = new CameraWraper();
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
		getTypeTable(l, "CameraWraper");
		createTypeMetatable(l, constructor, typeof(CameraWraper));
	}
}
