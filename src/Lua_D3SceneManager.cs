/*
 * Registers D3SceneManager with SLua under its own name, with no constructor and MonoBehaviour as
 * base type.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_D3SceneManager : LuaObject {
	public Lua_D3SceneManager() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "D3SceneManager");
		createTypeMetatable(l, null, typeof(D3SceneManager), typeof(UnityEngine.MonoBehaviour));
	}
}
