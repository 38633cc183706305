/*
 * Registers ActorWraper with SLua under the Lua name ActorWraper, with no constructor (null).
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_ActorWraper : LuaObject {
	public Lua_ActorWraper() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "ActorWraper");
		createTypeMetatable(l, null, typeof(ActorWraper));
	}
}
