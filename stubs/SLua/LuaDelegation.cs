// Stand-in for SLua: LuaDelegation, turning a Lua function into a C# delegate of any type.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using KeraLua;

namespace SLua
{
    public static class LuaDelegation
    {
        static readonly ConcurrentDictionary<Type, Func<LuaFunction, Delegate>> factories = new ConcurrentDictionary<Type, Func<LuaFunction, Delegate>>();
        static readonly MethodInfo invoke = typeof(LuaFunction).GetMethod(nameof(LuaFunction.invoke), BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Reads a delegate argument: a function gives a D calling it, nil gives null, and a table
        /// {"+=", f} or {"-=", f} gives f's D. Returns the operation: 0 assign, 1 add, 2 remove.
        /// </summary>
        public static int checkDelegate<D>(IntPtr l, int p, out D ua) where D : Delegate
        {
            var st = LuaState.get(l);
            var s = LuaDLL.S(l);
            if (s.Type(p) != LuaType.Table)
            {
                ua = (D)st.ToCS(l, p, typeof(D));
                return 0;
            }
            p = s.AbsIndex(p);
            s.RawGetInteger(p, 1);
            string op = s.Type(-1) == LuaType.String ? s.ToString(-1, false) : null;
            s.RawGetInteger(p, 2);
            try
            {
                if (op != "+=" && op != "-=") throw new ArgumentException("argument " + p + ": a function or {\"+=\"/\"-=\", function} expected");
                ua = (D)st.ToCS(l, -1, typeof(D));
                return op == "+=" ? 1 : 2;
            }
            finally { s.Pop(2); }
        }

        internal static Delegate Create(Type type, LuaFunction fn) => factories.GetOrAdd(type, Build)(fn);

        // fn => (a, b, ...) => (R)fn.invoke(typeof(R), new object[] { a, b, ... })
        static Func<LuaFunction, Delegate> Build(Type type)
        {
            var sig = type.GetMethod("Invoke");
            var fn = Expression.Parameter(typeof(LuaFunction), "fn");
            var ps = sig.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression body = Expression.Call(fn, invoke, Expression.Constant(sig.ReturnType, typeof(Type)),
                Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
            if (sig.ReturnType != typeof(void)) body = Expression.Convert(body, sig.ReturnType);
            return Expression.Lambda<Func<LuaFunction, Delegate>>(Expression.Lambda(type, body, ps), fn).Compile();
        }
    }
}
