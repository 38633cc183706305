// Stand-in for SLua: LuaDLL, the raw Lua C API calls the project makes, forwarded to KeraLua's Lua 5.4.
using System;
using System.Collections.Concurrent;
using KLua = KeraLua.Lua;
using KFunction = KeraLua.LuaFunction;

namespace SLua
{
    public enum LuaTypes
    {
        LUA_TNONE = -1, LUA_TNIL = 0, LUA_TBOOLEAN = 1, LUA_TLIGHTUSERDATA = 2, LUA_TNUMBER = 3,
        LUA_TSTRING = 4, LUA_TTABLE = 5, LUA_TFUNCTION = 6, LUA_TUSERDATA = 7, LUA_TTHREAD = 8,
    }

    public static class LuaDLL
    {
        // Native callbacks must stay alive while Lua holds them; a C# exception must never unwind into Lua.
        static readonly ConcurrentDictionary<LuaCSFunction, KFunction> natives = new ConcurrentDictionary<LuaCSFunction, KFunction>();

        internal static KLua S(IntPtr l) => KLua.FromIntPtr(l) ?? throw new InvalidOperationException("no Lua state");

        /// <summary>
        /// Unlike SLua, which passes the delegate to native code as it is, this stub wraps it; a
        /// thrown exception is logged and the call reports no results.
        /// </summary>
        internal static KFunction Native(LuaCSFunction f) => natives.GetOrAdd(f, fn => l =>
        {
            try { return fn(l); }
            catch (Exception e) { UnityEngine.Debug.LogError(e); return 0; }
        });

        public static int lua_gettop(IntPtr l) => S(l).GetTop();
        public static void lua_settop(IntPtr l, int top) => S(l).SetTop(top);
        public static void lua_pop(IntPtr l, int n) => S(l).Pop(n);
        public static LuaTypes lua_type(IntPtr l, int index) => (LuaTypes)S(l).Type(index);
        public static bool lua_istable(IntPtr l, int index) => S(l).IsTable(index);
        public static void lua_newtable(IntPtr l) => S(l).NewTable();
        public static int lua_next(IntPtr l, int index) => S(l).Next(index) ? 1 : 0;
        public static void lua_settable(IntPtr l, int index) => S(l).SetTable(index);
        public static void lua_pushnil(IntPtr l) => S(l).PushNil();
        public static void lua_pushnumber(IntPtr l, double n) => S(l).PushNumber(n);
        public static void lua_pushinteger(IntPtr l, long n) => S(l).PushInteger(n);
        public static void lua_pushstring(IntPtr l, string s) => S(l).PushString(s);
        public static void lua_pushcfunction(IntPtr l, LuaCSFunction f) => S(l).PushCFunction(Native(f));
        public static double lua_tonumber(IntPtr l, int index) => S(l).ToNumber(index);
        public static string lua_tostring(IntPtr l, int index) => S(l).ToString(index, false);
    }
}
