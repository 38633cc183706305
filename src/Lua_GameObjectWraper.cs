/*
 * Registers GameObjectWraper with SLua under its own name, with no constructor and
 * UnityEngine.MonoBehaviour as its base type.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_GameObjectWraper : LuaObject {
	public Lua_GameObjectWraper() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "GameObjectWraper");
		createTypeMetatable(l, null, typeof(GameObjectWraper), typeof(UnityEngine.MonoBehaviour));
	}
}
