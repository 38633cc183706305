// Stand-in for SLua: LuaVar, LuaFunction and LuaTable, C# handles on Lua values kept in the registry.
using System;
using KeraLua;

namespace SLua
{
    public class LuaVar
    {
        internal readonly LuaState state;
        readonly int valueref;

        internal LuaVar(LuaState state, IntPtr l, int index)
        {
            this.state = state;
            var s = LuaDLL.S(l);
            s.PushCopy(index);
            valueref = s.Ref(LuaRegistry.Index);
        }

        internal void push(IntPtr l) { LuaDLL.S(l).RawGetInteger(LuaRegistry.Index, valueref); }

        ~LuaVar() { state.Release(valueref); }
    }

    public class LuaFunction : LuaVar
    {
        internal LuaFunction(LuaState state, IntPtr l, int index) : base(state, l, index) { }

        /// <summary>Calls the function; returns its first result (numbers as double) and throws on a Lua error (message and traceback).</summary>
        public object call(params object[] args) => invoke(typeof(object), args);

        internal object invoke(Type ret, object[] args)
        {
            if (!state.isMainThread()) throw new InvalidOperationException("a Lua function was called off the thread that runs Lua");
            args = args ?? new object[0];
            IntPtr l = state.L;
            var s = LuaDLL.S(l);
            int top = s.GetTop();
            LuaDLL.lua_pushcfunction(l, LuaState.traceback);
            push(l);
            foreach (var a in args) state.Push(l, a);
            if (s.PCall(args.Length, 1, top + 1) != LuaStatus.OK)
            {
                string msg = LuaState.Describe(l, -1);
                s.SetTop(top);
                throw new Exception(msg);
            }
            try
            {
                if (ret == typeof(void)) return null;
                if (ret.IsValueType && s.IsNil(-1) && Nullable.GetUnderlyingType(ret) == null) return Activator.CreateInstance(ret);
                return state.ToCS(l, -1, ret);
            }
            finally { s.SetTop(top); }
        }

        /// <summary>
        /// Calls the function with the nArgs values on top of the stack as arguments (it is put below them),
        /// under the message handler at errfunc (0 for none); the results stay on the stack. Returns false when
        /// Lua raised an error.
        /// </summary>
        public bool pcall(int nArgs, int errfunc)
        {
            IntPtr l = state.L;
            var s = LuaDLL.S(l);
            push(l);
            s.Insert(-(nArgs + 1));
            return s.PCall(nArgs, -1, errfunc) == LuaStatus.OK;
        }
    }

    public class LuaTable : LuaVar
    {
        internal LuaTable(LuaState state, IntPtr l, int index) : base(state, l, index) { }

        object Get(Action<KeraLua.Lua> key)
        {
            IntPtr l = state.L;
            var s = LuaDLL.S(l);
            int top = s.GetTop();
            push(l);
            key(s);
            s.RawGet(-2);
            try { return state.ToCS(l, -1, typeof(object)); }
            finally { s.SetTop(top); }
        }

        void Set(Action<KeraLua.Lua> key, object value)
        {
            IntPtr l = state.L;
            var s = LuaDLL.S(l);
            int top = s.GetTop();
            push(l);
            key(s);
            state.Push(l, value);
            s.RawSet(-3);
            s.SetTop(top);
        }

        public object this[string key]
        {
            get => Get(s => s.PushString(key));
            set => Set(s => s.PushString(key), value);
        }

        public object this[int index]
        {
            get => Get(s => s.PushInteger(index));
            set => Set(s => s.PushInteger(index), value);
        }

        public int length()
        {
            IntPtr l = state.L;
            var s = LuaDLL.S(l);
            push(l);
            int n = (int)s.RawLen(-1);
            s.Pop(1);
            return n;
        }
    }
}
