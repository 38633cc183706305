// Stand-in for SLua: LuaObject, the helpers the generated Lua_* binders call, and the reflected binding of C# classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using KeraLua;

namespace SLua
{
    /// <summary>
    /// Registers C# classes with a Lua state and backs their Lua metamethods with reflection.
    /// getTypeTable names the class and clears the state's pending list, addMember appends methods
    /// and properties to it, and createTypeMetatable consumes it: it creates or relinks the class
    /// with its parent, writes each pending function into the matching methods, cls, getters or
    /// setters table, and then stores the class table under the dotted global name, creating any
    /// missing intermediate tables. The checkType helpers convert through LuaState.ToCS and throw
    /// on a mismatch, the pushValue helpers push results, and error turns an exception into (false,
    /// message). ClassInfo resolves other names by reflection, caching methods in the Lua tables
    /// and properties and fields in a dictionary, and Call picks among overloads by argument count,
    /// then by a type-fit score.
    /// </summary>
    public class LuaObject
    {
        public LuaObject() { }

        // ---- registration: getTypeTable, addMember..., createTypeMetatable ----

        /// <summary>Starts registering a class under a global name; dots make nested tables ("Codes.FileUtil").</summary>
        public static void getTypeTable(IntPtr l, string name)
        {
            var st = LuaState.get(l);
            st.pendingName = name;
            st.pending.Clear();
        }

        /// <summary>A method; its Lua name is the C# name, and a "_s" suffix marks a static (Class.F(...)) and is dropped.</summary>
        public static void addMember(IntPtr l, LuaCSFunction func)
        {
            string name = func.Method.Name;
            bool inst = !name.EndsWith("_s", StringComparison.Ordinal);
            LuaState.get(l).pending.Add((inst ? name : name.Substring(0, name.Length - 2), func, null, null, inst));
        }

        /// <summary>A property: the getter sees (self), the setter (self, value); statics get the class table as self.</summary>
        public static void addMember(IntPtr l, string name, LuaCSFunction get, LuaCSFunction set, bool isInstance)
        {
            LuaState.get(l).pending.Add((name, null, get, set, isInstance));
        }

        public static void createTypeMetatable(IntPtr l, LuaCSFunction con, Type self)
        {
            createTypeMetatable(l, con, self, null);
        }

        /// <summary>
        /// Finishes the class: the members added since getTypeTable, then the reflected public members of the
        /// type and the explicit ones of its parent (any type; an unbound one is reflected). con, called as
        /// Class(args) with the class table at 1 and the arguments from 2, makes objects; without it the
        /// public constructors are used.
        /// </summary>
        public static void createTypeMetatable(IntPtr l, LuaCSFunction con, Type self, Type parent)
        {
            var st = LuaState.get(l);
            var s = LuaDLL.S(l);
            int top = s.GetTop();
            parent = parent ?? self.BaseType;
            var p = parent == null || parent == self ? null : st.GetClass(l, parent);
            if (st.classes.TryGetValue(self, out var c)) st.Relink(l, c, p);
            else c = st.CreateClass(l, self, p);
            c.ctor = con;
            s.RawGetInteger(LuaRegistry.Index, c.infoRef);
            foreach (var (name, fn, get, set, inst) in st.pending)
            {
                if (fn != null) SetIn(st, l, inst ? "methods" : "cls", name, fn);
                if (get != null) SetIn(st, l, inst ? "getters" : "sgetters", name, get);
                if (set != null) SetIn(st, l, inst ? "setters" : "ssetters", name, set);
            }
            if (st.pendingName != null)
            {
                s.PushGlobalTable();
                var parts = st.pendingName.Split('.');
                for (int i = 0; i < parts.Length - 1; i++)
                {
                    s.PushString(parts[i]);
                    if (s.RawGet(-2) != LuaType.Table)
                    {
                        s.Pop(1);
                        s.NewTable();
                        s.PushString(parts[i]);
                        s.PushCopy(-2);
                        s.RawSet(-4);
                    }
                    s.Remove(-2);
                }
                s.PushString(parts[parts.Length - 1]);
                s.GetField(-3, "cls");
                s.RawSet(-3);
            }
            st.pending.Clear();
            st.pendingName = null;
            s.SetTop(top);
        }

        // the class info table is on top
        static void SetIn(LuaState st, IntPtr l, string table, string name, LuaCSFunction f)
        {
            var s = LuaDLL.S(l);
            s.GetField(-1, table);
            s.PushString(name);
            st.PushFunction(l, f);
            s.RawSet(-3);
            s.Pop(1);
        }

        // ---- reading arguments ----

        public static object checkSelf(IntPtr l)
        {
            if (LuaState.get(l).TryGetObject(l, 1, out var o) && o != null) return o;
            throw new ArgumentException("self expected (call it as obj:method(...)), got " + LuaDLL.S(l).TypeName(1));
        }

        static T Check<T>(IntPtr l, int p) => (T)LuaState.get(l).ToCS(l, p, typeof(T));

        public static bool checkType(IntPtr l, int p, out string v) { v = Check<string>(l, p); return true; }
        public static bool checkType(IntPtr l, int p, out bool v) { v = Check<bool>(l, p); return true; }
        public static bool checkType(IntPtr l, int p, out int v) { v = Check<int>(l, p); return true; }
        public static bool checkType(IntPtr l, int p, out float v) { v = Check<float>(l, p); return true; }
        public static bool checkType(IntPtr l, int p, out double v) { v = Check<double>(l, p); return true; }
        public static bool checkType(IntPtr l, int p, out object v) { v = Check<object>(l, p); return true; }
        public static bool checkType(IntPtr l, int p, out UnityEngine.Vector2 v) { v = Check<UnityEngine.Vector2>(l, p); return true; }
        public static bool checkType<T>(IntPtr l, int p, out T v) { v = Check<T>(l, p); return true; }
        public static bool checkValueType<T>(IntPtr l, int p, out T v) where T : struct { v = Check<T>(l, p); return true; }
        public static bool checkEnum<T>(IntPtr l, int p, out T v) where T : struct { v = Check<T>(l, p); return true; }
        public static bool checkArray<T>(IntPtr l, int p, out T[] v) { v = Check<T[]>(l, p); return true; }

        /// <summary>True when the arguments from index 'from' to 'total' are exactly as many as t and each fits its type.</summary>
        public static bool matchType(IntPtr l, int total, int from, params Type[] t)
        {
            if (total - from + 1 != t.Length) return false;
            var st = LuaState.get(l);
            for (int i = 0; i < t.Length; i++)
                if (st.Score(l, from + i, t[i]) < 0) return false;
            return true;
        }

        // ---- pushing results ----

        public static void pushValue(IntPtr l, bool v) { LuaDLL.S(l).PushBoolean(v); }
        public static void pushValue(IntPtr l, int v) { LuaDLL.S(l).PushInteger(v); }
        public static void pushValue(IntPtr l, long v) { LuaDLL.S(l).PushInteger(v); }
        public static void pushValue(IntPtr l, float v) { LuaDLL.S(l).PushNumber(v); }
        public static void pushValue(IntPtr l, double v) { LuaDLL.S(l).PushNumber(v); }
        public static void pushValue(IntPtr l, string v) { LuaDLL.S(l).PushString(v); }
        public static void pushValue(IntPtr l, object v) { LuaState.get(l).Push(l, v); }
        public static void pushValue(IntPtr l, UnityEngine.Object v) { LuaState.get(l).Push(l, v); }
        public static void pushValue(IntPtr l, Array v) { LuaState.get(l).Push(l, v); }
        public static void pushValue(IntPtr l, UnityEngine.Vector2 v) { LuaState.get(l).Push(l, v); }
        public static void pushValue(IntPtr l, UnityEngine.LayerMask v) { LuaDLL.S(l).PushInteger(v.value); }
        public static void pushValue(IntPtr l, IEnumerator v) { LuaState.get(l).Push(l, v); }
        public static void pushEnum(IntPtr l, int e) { LuaDLL.S(l).PushInteger(e); }

        /// <summary>Answers (false, message): the registration raises it as a Lua error.</summary>
        public static int error(IntPtr l, Exception e)
        {
            while ((e is TargetInvocationException || e is TypeInitializationException) && e.InnerException != null) e = e.InnerException;
            var s = LuaDLL.S(l);
            s.PushBoolean(false);
            s.PushString(e.Message);
            return 2;
        }
    }

    /// <summary>One C# type as Lua sees it: the metamethods' C# side, over the type's public members.</summary>
    internal sealed class ClassInfo
    {
        const BindingFlags Inst = BindingFlags.Public | BindingFlags.Instance;
        const BindingFlags Stat = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        readonly LuaState state;
        readonly Type type;
        readonly Dictionary<string, MemberInfo> members = new Dictionary<string, MemberInfo>();
        internal int infoRef, mtRef, clsRef;
        internal LuaCSFunction ctor;

        internal ClassInfo(LuaState state, Type type) { this.state = state; this.type = type; }

        static bool Visible(MemberInfo m) => !m.IsDefined(typeof(DoNotToLuaAttribute), true);

        // an object's own public methods, else those of its interfaces (an iterator's MoveNext, say)
        MethodBase[] Methods(string name, bool isStatic)
        {
            var ms = type.GetMethods(isStatic ? Stat : Inst)
                .Where(m => m.Name == name && !m.ContainsGenericParameters && Visible(m)).ToArray();
            if (ms.Length == 0 && !isStatic)
                ms = type.GetInterfaces().SelectMany(i => i.GetMethods()).Where(m => m.Name == name && !m.ContainsGenericParameters).ToArray();
            return ms.Length > 0 ? ms : null;
        }

        // a property, field or (static) nested type
        MemberInfo Member(string name, bool isStatic)
        {
            string key = (isStatic ? "s:" : "i:") + name;
            if (members.TryGetValue(key, out var m)) return m;
            var flags = isStatic ? Stat : Inst;
            m = type.GetProperties(flags).FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0 && Visible(p))
                ?? (MemberInfo)type.GetFields(flags).FirstOrDefault(f => f.Name == name && Visible(f))
                ?? (isStatic ? null : type.GetInterfaces().Select(i => i.GetProperty(name)).FirstOrDefault(p => p != null && p.GetIndexParameters().Length == 0));
            if (m == null && isStatic)
            {
                var nt = type.GetNestedType(name, BindingFlags.Public);
                if (nt != null && Visible(nt)) m = nt;
            }
            return members[key] = m;
        }

        static object Get(MemberInfo m, object self)
        {
            try { return m is PropertyInfo p ? p.GetValue(self) : ((FieldInfo)m).GetValue(self); }
            catch (TargetInvocationException e) when (e.InnerException != null) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        void Set(IntPtr l, MemberInfo m, string name, object self, int valueIndex)
        {
            if (m is PropertyInfo p && p.SetMethod != null && p.SetMethod.IsPublic)
            {
                try { p.SetValue(self, state.ToCS(l, valueIndex, p.PropertyType)); }
                catch (TargetInvocationException e) when (e.InnerException != null) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            else if (m is FieldInfo f && !f.IsInitOnly && !f.IsLiteral) f.SetValue(self, state.ToCS(l, valueIndex, f.FieldType));
            else throw new MissingMemberException(type.Name + "." + name + " cannot be set from Lua");
        }

        // pushes (true, function) and keeps the function in the class's table so Lua finds it directly next time
        int PushGroup(IntPtr l, MethodBase[] ms, string name, bool isStatic, bool hasSelf, string table)
        {
            var s = LuaDLL.S(l);
            s.PushBoolean(true);
            int first = hasSelf ? 2 : 1;
            state.PushFunction(l, L => Call(L, ms, first, hasSelf));
            s.RawGetInteger(LuaRegistry.Index, infoRef);
            s.GetField(-1, table);
            s.PushString(name);
            s.PushCopy(-4);
            s.RawSet(-3);
            s.Pop(2);
            return 2;
        }

        // ---- the metamethods (each answers true, results... or false, message) ----

        internal int Index(IntPtr l) // (obj, key)
        {
            var s = LuaDLL.S(l);
            if (s.Type(2) == LuaType.String)
            {
                string name = s.ToString(2, false);
                var ms = Methods(name, false);
                if (ms != null) return PushGroup(l, ms, name, false, true, "methods");
                var m = Member(name, false);
                if (m != null)
                {
                    object v = Get(m, LuaObject.checkSelf(l));
                    s.PushBoolean(true);
                    state.Push(l, v);
                    return 2;
                }
            }
            s.PushBoolean(true);
            s.PushNil();
            return 2;
        }

        internal int NewIndex(IntPtr l) // (obj, key, value)
        {
            string name = LuaState.Describe(l, 2);
            Set(l, Member(name, false), name, LuaObject.checkSelf(l), 3);
            LuaDLL.S(l).PushBoolean(true);
            return 1;
        }

        internal int StaticIndex(IntPtr l) // (class table, key)
        {
            var s = LuaDLL.S(l);
            if (s.Type(2) == LuaType.String)
            {
                string name = s.ToString(2, false);
                var ms = Methods(name, true);
                if (ms != null) return PushGroup(l, ms, name, true, false, "cls");
                ms = Methods(name, false);
                if (ms != null) return PushGroup(l, ms, name, false, true, "methods");
                var m = Member(name, true);
                if (m is Type nested)
                {
                    var c = state.GetClass(l, nested);
                    s.PushBoolean(true);
                    s.RawGetInteger(LuaRegistry.Index, c.clsRef);
                    return 2;
                }
                if (m != null)
                {
                    object v = Get(m, null);
                    s.PushBoolean(true);
                    state.Push(l, v);
                    return 2;
                }
            }
            s.PushBoolean(true);
            s.PushNil();
            return 2;
        }

        internal int StaticNewIndex(IntPtr l) // (class table, key, value)
        {
            var s = LuaDLL.S(l);
            var m = s.Type(2) == LuaType.String ? Member(s.ToString(2, false), true) : null;
            if (m != null && !(m is Type)) Set(l, m, s.ToString(2, false), null, 3);
            else
            {
                // not a C# member: the script keeps its own value in the class table
                s.PushCopy(2);
                s.PushCopy(3);
                s.RawSet(1);
            }
            s.PushBoolean(true);
            return 1;
        }

        internal int Construct(IntPtr l) // (class table, args...)
        {
            if (ctor != null) return ctor(l);
            var cs = type.GetConstructors().Where(c => Visible(c)).ToArray();
            if (type.IsValueType && LuaDLL.S(l).GetTop() == 1 || cs.Length == 0 && type.IsValueType)
            {
                LuaDLL.S(l).PushBoolean(true);
                state.Push(l, Activator.CreateInstance(type));
                return 2;
            }
            if (cs.Length == 0) throw new MissingMethodException(type.Name + " has no public constructor");
            return Call(l, cs, 2, false);
        }

        internal int ToStr(IntPtr l)
        {
            LuaDLL.S(l).PushBoolean(true);
            LuaDLL.S(l).PushString(LuaState.Describe(l, 1));
            return 2;
        }

        /// <summary>
        /// Calls the overload that best fits the arguments from index 'first': the same count first, then one
        /// whose missing parameters have defaults, then one taking fewer (the extra arguments stay on the stack).
        /// </summary>
        int Call(IntPtr l, MethodBase[] ms, int first, bool hasSelf)
        {
            var s = LuaDLL.S(l);
            object self = hasSelf ? LuaObject.checkSelf(l) : null;
            int argc = Math.Max(0, s.GetTop() - first + 1);
            MethodBase best = null;
            long bestRank = -1;
            foreach (var m in ms)
            {
                var ps = m.GetParameters();
                int n = ps.Length, used = Math.Min(n, argc), score = 0;
                bool ok = true;
                for (int k = used; k < n && ok; k++) ok = ps[k].HasDefaultValue;
                for (int k = 0; k < used && ok; k++)
                {
                    int sc = state.Score(l, first + k, ps[k].ParameterType);
                    ok = sc >= 0;
                    score += sc;
                }
                if (!ok) continue;
                long rank = ((n == argc ? 3L : n > argc ? 2L : 1L) << 40) | ((long)(n < argc ? n : 0) << 20) | (uint)score;
                if (rank > bestRank) { best = m; bestRank = rank; }
            }
            if (best == null)
                throw new ArgumentException("no overload of " + type.Name + "." + (ms[0] is ConstructorInfo ? "ctor" : ms[0].Name) + " fits these " + argc + " arguments");
            var bps = best.GetParameters();
            var args = new object[bps.Length];
            for (int k = 0; k < bps.Length; k++)
                args[k] = k < argc ? state.ToCS(l, first + k, bps[k].ParameterType) : bps[k].DefaultValue;
            object ret;
            try { ret = best is ConstructorInfo c ? c.Invoke(args) : best.Invoke(self, args); }
            catch (TargetInvocationException e) when (e.InnerException != null) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            s.PushBoolean(true);
            if (best is MethodInfo mi && mi.ReturnType == typeof(void)) return 1;
            state.Push(l, ret);
            return 2;
        }
    }
}
