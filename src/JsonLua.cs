/*
 * Bridges JSON text and the Lua script layer through the raw SLua stack. JasonToLua deserializes
 * JSON with MiniJSON, can push the result as a nested Lua table through Parse, and calls the
 * global Lua function dispatch_msg under the error handler that pushTry places. LuaToJson goes the
 * other way: it walks the table on top of the Lua stack with GetTableData and serializes it. All
 * methods share the LuaManager.luaState stack, so every push must be matched by a pop or settop.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SLua;
using MyMiniJSON;

public class JsonLua
{
    static JsonLua instance = null;
    /// <summary>
    /// Holds the last deserialized JSON value and is overwritten by every JasonToLua call.
    /// </summary>
    static object jsonobj;
    static LuaState state
    {
        get
        {
            return LuaManager.luaState;
        }
    }
    public static JsonLua GetInstance()
    {
        if (instance == null)
        {
            instance = new JsonLua();
        }
        return instance;
    }
    /// <summary>
    /// Pushes the SLua error handler and returns its stack index. Callers pass that index to pcall
    /// as the handler slot, then call lua_settop(top - 1) to drop the handler and everything above
    /// it. On a non-main thread it logs an error and returns 0 without pushing anything.
    /// </summary>
    public static int pushTry(IntPtr l)
    {
        if (!LuaState.get(l).isMainThread())
        {
            UnityEngine.Debug.LogError("Can't call lua function in bg thread");
            return 0;
        }
        LuaDLL.lua_pushcfunction(l, LuaState.errorFunc);
        return LuaDLL.lua_gettop(l);
    }
    public void JasonToLua(string json, bool isparse = false)
    {
        LuaFunction func = LuaManager.luaState["dispatch_msg"] as LuaFunction;
        jsonobj = Json.Deserialize(json);
        int top = pushTry(LuaManager.luaState.L);
        if (isparse)
        {
            Parse(jsonobj);
        }
        func.pcall(isparse ? 1 : 0, top);
        LuaDLL.lua_settop(LuaManager.luaState.L, top - 1);
    }
    void Parse(object obj)
    {
        // Pushes exactly one Lua value for each supported type, so the table branches can follow
        // each call with settable. MiniJSON yields Int64 for integers and double for other
        // numbers, and both become Lua numbers.
        if (obj is System.Int64)
        {
            LuaDLL.lua_pushnumber(state.L, Convert.ToDouble(obj));
        }
        else if (obj is double)
        {
            LuaDLL.lua_pushnumber(state.L, Convert.ToDouble(obj));
        }
        else if (obj is string)
        {
            LuaDLL.lua_pushstring(state.L, obj.ToString());
        }
        else if (obj is int)
        {
            LuaDLL.lua_pushinteger(state.L, Convert.ToInt32(obj));
        }
        else if (obj is float)
        {
            LuaDLL.lua_pushnumber(state.L, Convert.ToDouble(obj));
        }
        else if (obj is Dictionary<string, object>)
        {
            LuaDLL.lua_newtable(state.L);
            Dictionary<string, object> dict = obj as Dictionary<string, object>;
            foreach (var pair in dict)
            {
                // The key and then the value sit above the new table, so settable at -3 stores the
                // pair in it and pops both.
                LuaDLL.lua_pushstring(state.L, pair.Key);
                Parse(pair.Value);
                LuaDLL.lua_settable(state.L, -3);
            }
        }
        else if (obj is List<object>)
        {
            LuaDLL.lua_newtable(state.L);
            List<object> list = obj as List<object>;
            for (int i = 0; i < list.Count; ++i)
            {
                // Lua arrays start at 1, so list index 0 becomes key 1.
                LuaDLL.lua_pushinteger(state.L, i + 1);
                Parse(list[i]);
                LuaDLL.lua_settable(state.L, -3);
            }
        }
        else if(obj!=null)
        {
            LuaDLL.lua_pushstring(state.L, "jason parse error: " + obj.GetType().ToString() + " is not matched");
            TDDebug.Error(string.Format("the type {0} not find a case to match",obj.GetType().ToString()));
        }
        else
        {
            LuaDLL.lua_pushnil(state.L);
        }
    }
    object GetTableData(int stackpos)
    {
        // Reads the value at stackpos without popping it. Numbers come back as double, strings as
        // string, and tables as a List or a Dictionary; any other type logs an error and gives
        // null.
        switch (LuaDLL.lua_type(state.L, stackpos))
        {
            case LuaTypes.LUA_TNUMBER:
                return LuaDLL.lua_tonumber(state.L, stackpos);
            case LuaTypes.LUA_TSTRING:
                return LuaDLL.lua_tostring(state.L, stackpos);
            case LuaTypes.LUA_TTABLE:
                // lua_next needs a nil key to start, so the table must be on top before this push,
                // which puts it at -2.
                LuaDLL.lua_pushnil(state.L);
                Dictionary<string, object> dict = new Dictionary<string, object>();
                List<object> array = new List<object>();
                bool isnumber = false;
                while (LuaDLL.lua_next(state.L, -2) != 0)
                {
                    // A numeric key comes back as a double, so the cast gives null and the value
                    // goes to the list. A table with any non-string key is returned as that list,
                    // in traversal order, without its string-keyed entries.
                    string str = GetTableData(-2) as string;
                    object value = GetTableData(-1);
                    if (str != null)
                    {
                        dict[str] = value;
                    }
                    else
                    {
                        isnumber = true;
                        array.Add(value);
                    }
                   // Popping only the value leaves the key on top for the next lua_next.
                   LuaDLL.lua_pop(state.L, 1);
                }
                if (isnumber)
                {
                    return array;
                }
                else
                    return dict;
            default:
                TDDebug.Error("the type can not match");
                break;
        }

        return null;
    }

    /// <summary>
    /// Expects a table on top of the stack and leaves it there; for any other value it logs an
    /// error and returns an empty string.
    /// </summary>
    public string LuaToJson()
    {
        string jsonstr = string.Empty;
        if (LuaDLL.lua_istable(state.L, -1))
        {
            LuaDLL.lua_pushnil(state.L);
            Dictionary<string, object> dict = new Dictionary<string, object>();
            while (LuaDLL.lua_next(state.L, -2) != 0)
            {
                string str = Convert.ToString(GetTableData(-2), System.Globalization.CultureInfo.InvariantCulture);
                object value = GetTableData(-1);
                dict[str] = value;
                LuaDLL.lua_pop(state.L, 1);
                
            }
           jsonstr = Json.Serialize(dict);
        }
        else
        {
            TDDebug.Error("lua param is not a table!");
        }
        return jsonstr;
    }
}
