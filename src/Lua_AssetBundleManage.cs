/*
 * Registers AssetBundleManage with SLua under its own name, with no constructor and
 * UnityEngine.MonoBehaviour as its base type.
 */
using System;
using SLua;
using UnityEngine.Scripting;

[Preserve]
public class Lua_AssetBundleManage : LuaObject {
	public Lua_AssetBundleManage() : base() {}

	[Preserve]
	static public void reg(IntPtr l) {
		getTypeTable(l, "AssetBundleManage");
		createTypeMetatable(l, null, typeof(AssetBundleManage), typeof(UnityEngine.MonoBehaviour));
	}
}
