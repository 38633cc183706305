// Stand-in for SLua: LuaSvr, which makes the Lua state, registers the binders and starts the main script.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using KeraLua;

namespace SLua
{
    public class LuaSvr
    {
        public LuaState luaState { get; private set; }

        /// <summary>Makes the state and runs every registration function of the [LuaBinder] classes (lowest order first), then calls complete.</summary>
        public void init(Action<int> tick, Action complete)
        {
            luaState = new LuaState();
            var regs = Binders();
            for (int i = 0; i < regs.Count; i++)
            {
                try { regs[i](luaState.L); }
                catch (Exception e) { UnityEngine.Debug.LogError("LuaSvr: binding " + regs[i].Method.DeclaringType + " failed: " + e); }
                tick?.Invoke((i + 1) * 100 / regs.Count);
            }
            complete?.Invoke();
        }

        // Any loaded type with [LuaBinder] and a static GetBindList() returning its registration functions.
        static List<Action<IntPtr>> Binders()
        {
            var found = new List<(int order, Action<IntPtr>[] list)>();
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                catch (Exception) { continue; }
                foreach (var t in types)
                {
                    try
                    {
                        var attr = t?.GetCustomAttribute<LuaBinderAttribute>();
                        var get = attr == null ? null : t.GetMethod("GetBindList", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
                        if (get?.Invoke(null, null) is Action<IntPtr>[] list) found.Add((attr.order, list));
                    }
                    catch (Exception) { }
                }
            }
            return found.OrderBy(f => f.order).SelectMany(f => f.list).ToList();
        }

        /// <summary>Runs the script 'main' (through LuaState.loaderDelegate), then its global function main(); errors are logged.</summary>
        public void start(string main)
        {
            IntPtr l = luaState.L;
            var s = LuaDLL.S(l);
            int top = s.GetTop();
            LuaDLL.lua_pushcfunction(l, LuaState.errorFunc);
            int handler = s.GetTop();
            byte[] code = LuaState.FindScript(main);
            if (code == null) UnityEngine.Debug.LogError("LuaSvr.start: no script '" + main + "'");
            else if (s.LoadBuffer(code, "@" + main) != LuaStatus.OK) UnityEngine.Debug.LogError(s.ToString(-1, false));
            else if (s.PCall(0, 0, handler) == LuaStatus.OK)
            {
                s.PushGlobalTable();
                s.PushString("main");
                if (s.RawGet(-2) == LuaType.Function) s.PCall(0, 0, handler);
            }
            s.SetTop(top);
        }
    }
}
