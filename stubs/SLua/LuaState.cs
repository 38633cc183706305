// Stand-in for SLua: LuaState, one Lua 5.4 state (through KeraLua) and the bridge between Lua values and C# objects.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using KeraLua;
using KLua = KeraLua.Lua;
using KFunction = KeraLua.LuaFunction;

namespace SLua
{
    /// <summary>
    /// Holds one KeraLua state and converts values between Lua and C#. The constructor runs a Lua
    /// prelude that supplies wrap, newclass, link and a weak-valued userdata cache. It keeps each
    /// of these in the registry and records the state so that get can find it, including from a
    /// coroutine's pointer through its main thread. C# objects go to Lua as four-byte userdata
    /// holding an index into slots: while its userdata lives, a reference-type object reuses that
    /// one userdata through slotOf and the cache, and the __gc handler frees the slot for reuse.
    /// GetClass builds classes lazily, parents first, through newclass; their C# index, constructor
    /// and tostring functions run under Protect, and wrap turns the results into plain values or
    /// Lua errors. ToCS converts a Lua value to a C# type, Score rates that fit for choosing an
    /// overload, and MakeDelegate caches delegates weakly for each Lua function and type, while
    /// Release queues registry references that get unrefs only when it is called on the main
    /// thread.
    /// </summary>
    public class LuaState : IDisposable
    {
        public delegate byte[] LoaderDelegate(string fn);

        /// <summary>Gives the source of a script by name ("a.b" is asked for as "a/b"); require, dofile and LuaSvr.start use it.</summary>
        public static LoaderDelegate loaderDelegate;

        /// <summary>Message handler for pcall: logs the error with a Lua traceback and returns that text.</summary>
        public static readonly LuaCSFunction errorFunc = ErrorHandler;

        static readonly ConcurrentDictionary<IntPtr, LuaState> states = new ConcurrentDictionary<IntPtr, LuaState>();

        // Runs once per state. C# functions answer (true, results...) or (false, message); wrap turns that
        // into plain results or a Lua error raised from Lua code, so no error ever unwinds through C#.
        // Every class gets method/property tables (chained to its parent's) and two metatables:
        // mt for its userdata objects, cls's for its class table (statics and constructor).
        const string Prelude = @"
local gc, loadchunk = ...
local error, setmetatable, ipairs = error, setmetatable, ipairs
local function check(ok, ...)
  if ok then return ... end
  error((...), 2)
end
local function wrap(f)
  return function(...) return check(f(...)) end
end
local names = { 'methods', 'getters', 'setters', 'sgetters', 'ssetters' }
local function link(c, p)
  for _, k in ipairs(names) do setmetatable(c[k], p and { __index = p[k] } or nil) end
end
local function newclass(p, index, newindex, sindex, snewindex, ctor, tostr)
  local c = {}
  for _, k in ipairs(names) do c[k] = {} end
  local methods, getters, setters, sgetters, ssetters = c.methods, c.getters, c.setters, c.sgetters, c.ssetters
  index, newindex, sindex, snewindex, ctor = wrap(index), wrap(newindex), wrap(sindex), wrap(snewindex), wrap(ctor)
  c.mt = {
    __csobj = true, __gc = gc, __tostring = wrap(tostr),
    __index = function(o, k)
      local v = methods[k]
      if v ~= nil then return v end
      v = getters[k]
      if v ~= nil then return v(o) end
      return index(o, k)
    end,
    __newindex = function(o, k, v)
      local f = setters[k]
      if f ~= nil then return f(o, v) end
      return newindex(o, k, v)
    end,
  }
  c.cls = setmetatable({}, {
    __index = function(t, k)
      local v = sgetters[k]
      if v ~= nil then return v(t) end
      v = methods[k]
      if v ~= nil then return v end
      return sindex(t, k)
    end,
    __newindex = function(t, k, v)
      local f = ssetters[k]
      if f ~= nil then return f(t, v) end
      return snewindex(t, k, v)
    end,
    __call = function(t, ...) return ctor(t, ...) end,
  })
  link(c, p)
  return c
end
loadchunk = wrap(loadchunk)
package.searchers = { package.searchers[1], function(name)
  local f, err = loadchunk(name)
  if f then return f, name end
  return err
end }
function dofile(name)
  local f, err = loadchunk(name)
  if not f then error(err, 2) end
  return f()
end
return wrap, newclass, link, setmetatable({}, { __mode = 'v' })
";

        readonly KLua lua;
        readonly int mainThread;
        readonly int wrapRef, newclassRef, linkRef, udcacheRef;
        readonly List<KFunction> natives = new List<KFunction>();
        readonly List<object> slots = new List<object>();
        readonly Stack<int> freeSlots = new Stack<int>();
        readonly Dictionary<object, int> slotOf = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<(IntPtr, Type), WeakReference<Delegate>> delegates = new Dictionary<(IntPtr, Type), WeakReference<Delegate>>();
        int delegatesPruneAt = 256;
        readonly ConcurrentQueue<int> deadRefs = new ConcurrentQueue<int>();
        internal readonly Dictionary<Type, ClassInfo> classes = new Dictionary<Type, ClassInfo>();
        internal string pendingName;
        internal readonly List<(string name, LuaCSFunction fn, LuaCSFunction get, LuaCSFunction set, bool inst)> pending =
            new List<(string, LuaCSFunction, LuaCSFunction, LuaCSFunction, bool)>();

        public IntPtr L { get; private set; }

        public LuaState()
        {
            lua = new KLua(true) { Encoding = Encoding.UTF8 };
            L = lua.Handle;
            mainThread = Thread.CurrentThread.ManagedThreadId;
            states[L] = this;
            if (lua.LoadString(Prelude, "=slua") != LuaStatus.OK)
                throw new InvalidOperationException(lua.ToString(-1, false));
            lua.PushCFunction(Keep(FreeObject));
            lua.PushCFunction(Protect(LoadChunk));
            if (lua.PCall(2, 4, 0) != LuaStatus.OK)
                throw new InvalidOperationException(lua.ToString(-1, false));
            udcacheRef = lua.Ref(LuaRegistry.Index);
            linkRef = lua.Ref(LuaRegistry.Index);
            newclassRef = lua.Ref(LuaRegistry.Index);
            wrapRef = lua.Ref(LuaRegistry.Index);
        }

        public static LuaState get(IntPtr l)
        {
            if (!states.TryGetValue(l, out var st))
            {
                var main = KLua.FromIntPtr(l)?.MainThread;
                if (main == null || !states.TryGetValue(main.Handle, out st)) return null;
            }
            if (!st.deadRefs.IsEmpty && st.isMainThread())
                while (st.deadRefs.TryDequeue(out int r)) st.lua.Unref(LuaRegistry.Index, r);
            return st;
        }

        public bool isMainThread() => Thread.CurrentThread.ManagedThreadId == mainThread;

        /// <summary>Looks up a global by a dotted path ("a.b.c") through plain tables.</summary>
        public object this[string path]
        {
            get
            {
                if (L == IntPtr.Zero) return null; // a closed state holds nothing
                int top = lua.GetTop();
                lua.PushGlobalTable();
                foreach (var part in path.Split('.'))
                {
                    if (lua.Type(-1) != LuaType.Table) { lua.SetTop(top); return null; }
                    lua.PushString(part);
                    lua.RawGet(-2);
                    lua.Remove(-2);
                }
                object v = ToCS(L, -1, typeof(object));
                lua.SetTop(top);
                return v;
            }
        }

        public static byte[] CleanUTF8Bom(byte[] bytes)
        {
            if (bytes != null && bytes.Length >= 3 && bytes[0] == 0xef && bytes[1] == 0xbb && bytes[2] == 0xbf)
            {
                var rest = new byte[bytes.Length - 3];
                Array.Copy(bytes, 3, rest, 0, rest.Length);
                return rest;
            }
            return bytes;
        }

        public void Dispose()
        {
            if (L == IntPtr.Zero) return;
            states.TryRemove(L, out _);
            lua.Dispose();
            L = IntPtr.Zero;
            slots.Clear();
            slotOf.Clear();
            classes.Clear();
            delegates.Clear();
        }

        // ---- scripts ----

        internal static byte[] FindScript(string name)
        {
            var loader = loaderDelegate;
            if (loader == null || name == null) return null;
            return CleanUTF8Bom(loader(name.Replace('.', '/')));
        }

        // (name) -> true, chunk | true, nil, message | false, syntax error
        static int LoadChunk(IntPtr l)
        {
            var s = LuaDLL.S(l);
            string name = s.ToString(1, false);
            byte[] code = FindScript(name);
            if (code == null)
            {
                s.PushBoolean(true);
                s.PushNil();
                s.PushString("\n\tno script '" + name + "' from LuaState.loaderDelegate");
                return 3;
            }
            bool ok = s.LoadBuffer(code, "@" + name) == LuaStatus.OK;
            s.PushBoolean(ok);
            s.Insert(-2);
            return 2;
        }

        static int ErrorHandler(IntPtr l)
        {
            Traceback(l);
            UnityEngine.Debug.LogError(LuaDLL.S(l).ToString(-1, false));
            return 1;
        }

        /// <summary>Message handler that adds the Lua traceback to the error without logging it.</summary>
        internal static readonly LuaCSFunction traceback = Traceback;

        static int Traceback(IntPtr l)
        {
            var s = LuaDLL.S(l);
            s.Traceback(s, Describe(l, 1), 1);
            return 1;
        }

        internal static string Describe(IntPtr l, int i)
        {
            var s = LuaDLL.S(l);
            switch (s.Type(i))
            {
                case LuaType.String: return s.ToString(i, false);
                case LuaType.Number: s.PushCopy(i); var n = s.ToString(-1, false); s.Pop(1); return n;
                case LuaType.UserData:
                    var st = get(l);
                    if (st != null && st.TryGetObject(l, i, out var o)) return o?.ToString() ?? "null";
                    break;
            }
            return s.TypeName(i);
        }

        // ---- native functions ----

        internal KFunction Keep(KFunction f) { natives.Add(f); return f; }

        /// <summary>A native function following the (ok, results...) protocol, even when the C# code throws.</summary>
        internal KFunction Protect(LuaCSFunction f) => Keep(l =>
        {
            try { return f(l); }
            catch (Exception e) { return LuaObject.error(l, e); }
        });

        /// <summary>Pushes a Lua function that calls f and raises its (false, message) as a Lua error.</summary>
        internal void PushFunction(IntPtr l, LuaCSFunction f)
        {
            var s = LuaDLL.S(l);
            s.RawGetInteger(LuaRegistry.Index, wrapRef);
            s.PushCFunction(Protect(f));
            s.PCall(1, 1, 0);
        }

        internal void Release(int r)
        {
            if (L != IntPtr.Zero && r > 0) deadRefs.Enqueue(r);
        }

        // ---- classes ----

        internal ClassInfo GetClass(IntPtr l, Type t)
        {
            if (classes.TryGetValue(t, out var c)) return c;
            return CreateClass(l, t, t.BaseType == null ? null : GetClass(l, t.BaseType));
        }

        internal ClassInfo CreateClass(IntPtr l, Type t, ClassInfo parent)
        {
            var s = LuaDLL.S(l);
            var c = new ClassInfo(this, t);
            int top = s.GetTop();
            s.RawGetInteger(LuaRegistry.Index, newclassRef);
            if (parent != null) s.RawGetInteger(LuaRegistry.Index, parent.infoRef); else s.PushNil();
            foreach (var f in new LuaCSFunction[] { c.Index, c.NewIndex, c.StaticIndex, c.StaticNewIndex, c.Construct, c.ToStr })
                s.PushCFunction(Protect(f));
            if (s.PCall(7, 1, 0) != LuaStatus.OK)
            {
                string e = s.ToString(-1, false);
                s.SetTop(top);
                throw new InvalidOperationException(e);
            }
            s.GetField(-1, "mt");
            c.mtRef = s.Ref(LuaRegistry.Index);
            s.GetField(-1, "cls");
            if (t.IsEnum)
                foreach (var v in Enum.GetValues(t))
                {
                    s.PushString(v.ToString());
                    s.PushInteger(Convert.ToInt64(v));
                    s.RawSet(-3);
                }
            c.clsRef = s.Ref(LuaRegistry.Index);
            c.infoRef = s.Ref(LuaRegistry.Index);
            classes[t] = c;
            return c;
        }

        internal void Relink(IntPtr l, ClassInfo c, ClassInfo parent)
        {
            var s = LuaDLL.S(l);
            s.RawGetInteger(LuaRegistry.Index, linkRef);
            s.RawGetInteger(LuaRegistry.Index, c.infoRef);
            if (parent != null) s.RawGetInteger(LuaRegistry.Index, parent.infoRef); else s.PushNil();
            s.PCall(2, 0, 0);
        }

        // ---- C# objects as userdata ----

        int FreeObject(IntPtr l)
        {
            IntPtr p = LuaDLL.S(l).ToUserData(1);
            if (p == IntPtr.Zero) return 0;
            int slot = Marshal.ReadInt32(p);
            if (slot < 0 || slot >= slots.Count) return 0;
            object o = slots[slot];
            slots[slot] = null;
            freeSlots.Push(slot);
            if (o != null && slotOf.TryGetValue(o, out int cur) && cur == slot) slotOf.Remove(o);
            return 0;
        }

        internal bool TryGetObject(IntPtr l, int i, out object o)
        {
            var s = LuaDLL.S(l);
            o = null;
            if (s.Type(i) != LuaType.UserData) return false;
            i = s.AbsIndex(i);
            if (!s.GetMetaTable(i)) return false;
            s.PushString("__csobj");
            bool ours = s.RawGet(-2) == LuaType.Boolean;
            s.Pop(2);
            if (!ours) return false;
            o = slots[Marshal.ReadInt32(s.ToUserData(i))];
            return true;
        }

        void PushUserData(IntPtr l, object o)
        {
            var s = LuaDLL.S(l);
            bool byRef = !o.GetType().IsValueType;
            if (byRef && slotOf.TryGetValue(o, out int old))
            {
                s.RawGetInteger(LuaRegistry.Index, udcacheRef);
                if (s.RawGetInteger(-1, old) == LuaType.UserData) { s.Remove(-2); return; }
                s.Pop(2);
            }
            var c = GetClass(l, o.GetType());
            IntPtr mem = s.NewUserData(4);
            int slot;
            if (freeSlots.Count > 0) { slot = freeSlots.Pop(); slots[slot] = o; }
            else { slot = slots.Count; slots.Add(o); }
            Marshal.WriteInt32(mem, slot);
            s.RawGetInteger(LuaRegistry.Index, c.mtRef);
            s.SetMetaTable(-2);
            if (byRef)
            {
                slotOf[o] = slot;
                s.RawGetInteger(LuaRegistry.Index, udcacheRef);
                s.PushCopy(-2);
                s.RawSetInteger(-2, slot);
                s.Pop(1);
            }
        }

        // ---- C# -> Lua ----

        internal void Push(IntPtr l, object o)
        {
            var s = LuaDLL.S(l);
            switch (o)
            {
                case null: s.PushNil(); return;
                case bool b: s.PushBoolean(b); return;
                case string str: s.PushString(str); return;
                case LuaVar v: v.push(l); return;
                case UnityEngine.Object uo when uo == null: s.PushNil(); return;
                case UnityEngine.LayerMask m: s.PushInteger(m.value); return;
                case Enum _: s.PushInteger(Convert.ToInt64(o)); return;
                case float f: s.PushNumber(f); return;
                case double d: s.PushNumber(d); return;
                case decimal m: s.PushNumber((double)m); return;
                case ulong u: s.PushInteger(unchecked((long)u)); return;
                case IntPtr p: s.PushLightUserData(p); return;
                case byte[] bytes: s.PushBuffer(bytes); return;
                case Array a:
                    s.CreateTable(a.Length, 0);
                    for (int k = 0; k < a.Length; k++)
                    {
                        Push(l, a.GetValue(k));
                        s.RawSetInteger(-2, k + 1);
                    }
                    return;
            }
            if (o.GetType().IsPrimitive) s.PushInteger(Convert.ToInt64(o));
            else PushUserData(l, o);
        }

        // ---- Lua -> C# ----

        static bool IsIntegral(Type t)
        {
            var c = Type.GetTypeCode(t);
            return c >= TypeCode.SByte && c <= TypeCode.UInt64 || c == TypeCode.Char;
        }

        static bool IsNumeric(Type t) => !t.IsEnum && (IsIntegral(t) || t == typeof(float) || t == typeof(double) || t == typeof(decimal));

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsStruct(Type t) => t.IsValueType && !t.IsPrimitive && !t.IsEnum;

        static MethodInfo ImplicitFromInt(Type t)
        {
            var m = t.GetMethod("op_Implicit", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(int) }, null);
            return m != null && m.ReturnType == t ? m : null;
        }

        static string StringAt(KLua s, int i)
        {
            s.PushCopy(i);   // tolstring turns a number into a string in place: work on a copy
            string v = s.ToString(-1, false);
            s.Pop(1);
            return v;
        }

        static object Number(KLua s, int i, Type t)
        {
            long whole = s.IsInteger(i) ? s.ToInteger(i) : (long)s.ToNumber(i);
            if (t.IsEnum) return Enum.ToObject(t, whole);
            if (t == typeof(char)) return (char)whole;
            if (IsIntegral(t)) return Convert.ChangeType(whole, t);
            if (t == typeof(float)) return (float)s.ToNumber(i);
            if (t == typeof(double)) return s.ToNumber(i);
            if (t == typeof(decimal)) return (decimal)s.ToNumber(i);
            return ImplicitFromInt(t)?.Invoke(null, new object[] { (int)whole });
        }

        /// <summary>How well the Lua value at i fits a parameter of type t: -1 not at all, 1 by conversion, 2 exactly.</summary>
        internal int Score(IntPtr l, int i, Type t)
        {
            var s = LuaDLL.S(l);
            if (t.IsByRef) t = t.GetElementType();
            var lt = s.Type(i);
            var nt = Nullable.GetUnderlyingType(t);
            if (nt != null)
            {
                if (lt == LuaType.Nil || lt == LuaType.None) return 2;
                t = nt;
            }
            if (t == typeof(object)) return 1;
            switch (lt)
            {
                case LuaType.None:
                case LuaType.Nil: return t.IsValueType ? -1 : 1;
                case LuaType.Boolean: return t == typeof(bool) ? 2 : -1;
                case LuaType.Number:
                    if (IsNumeric(t)) return s.IsInteger(i) == IsIntegral(t) ? 2 : 1;
                    return t.IsEnum || ImplicitFromInt(t) != null ? 1 : -1;
                case LuaType.String: return t == typeof(string) ? 2 : t == typeof(byte[]) ? 1 : -1;
                case LuaType.Table:
                    if (t == typeof(LuaTable)) return 2;
                    return t == typeof(LuaVar) || t.IsArray || IsList(t) || IsStruct(t) ? 1 : -1;
                case LuaType.Function:
                    if (t == typeof(LuaFunction)) return 2;
                    return t == typeof(LuaVar) || typeof(Delegate).IsAssignableFrom(t) ? 1 : -1;
                case LuaType.UserData:
                    if (!TryGetObject(l, i, out var o)) return -1;
                    if (o == null) return t.IsValueType ? -1 : 1;
                    return o.GetType() == t ? 2 : t.IsInstanceOfType(o) ? 1 : -1;
                case LuaType.LightUserData: return t == typeof(IntPtr) ? 2 : -1;
            }
            return -1;
        }

        /// <summary>Converts the Lua value at i to type t (object gives the natural C# value), or throws.</summary>
        internal object ToCS(IntPtr l, int i, Type t)
        {
            var s = LuaDLL.S(l);
            i = s.AbsIndex(i);
            if (t.IsByRef) t = t.GetElementType();
            var lt = s.Type(i);
            var nt = Nullable.GetUnderlyingType(t);
            if (nt != null)
            {
                if (lt == LuaType.Nil || lt == LuaType.None) return null;
                t = nt;
            }
            bool any = t == typeof(object);
            switch (lt)
            {
                case LuaType.None:
                case LuaType.Nil:
                    if (t == typeof(bool)) return false;
                    if (!t.IsValueType) return null;
                    break;
                case LuaType.Boolean:
                    if (any || t == typeof(bool)) return s.ToBoolean(i);
                    break;
                case LuaType.Number:
                    if (any) return s.ToNumber(i);
                    if (t == typeof(string)) return StringAt(s, i);
                    var n = Number(s, i, t);
                    if (n != null) return n;
                    break;
                case LuaType.String:
                    if (any || t == typeof(string)) return s.ToString(i, false);
                    if (t == typeof(byte[])) return s.ToBuffer(i, false);
                    if (t.IsEnum) return Enum.Parse(t, s.ToString(i, false));
                    if (IsNumeric(t) && s.IsNumber(i)) return Number(s, i, t);
                    break;
                case LuaType.Table:
                    if (any || t == typeof(LuaTable) || t == typeof(LuaVar)) return new LuaTable(this, l, i);
                    if (t.IsArray || IsList(t))
                    {
                        var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                        int count = (int)s.RawLen(i);
                        var list = t.IsArray ? Array.CreateInstance(et, count) : (IList)Activator.CreateInstance(t);
                        for (int k = 0; k < count; k++)
                        {
                            s.RawGetInteger(i, k + 1);
                            object e = ToCS(l, -1, et);
                            s.Pop(1);
                            if (t.IsArray) list[k] = e; else list.Add(e);
                        }
                        return list;
                    }
                    if (IsStruct(t))
                    {
                        // a struct from its fields by name ({x=1, y=2}) or in order ({1, 2})
                        object v = Activator.CreateInstance(t);
                        var fields = t.GetFields(BindingFlags.Public | BindingFlags.Instance);
                        for (int k = 0; k < fields.Length; k++)
                        {
                            s.PushString(fields[k].Name);
                            if (s.RawGet(i) == LuaType.Nil) { s.Pop(1); s.RawGetInteger(i, k + 1); }
                            if (s.Type(-1) != LuaType.Nil) fields[k].SetValue(v, ToCS(l, -1, fields[k].FieldType));
                            s.Pop(1);
                        }
                        return v;
                    }
                    break;
                case LuaType.Function:
                    if (any || t == typeof(LuaFunction) || t == typeof(LuaVar)) return new LuaFunction(this, l, i);
                    if (typeof(Delegate).IsAssignableFrom(t)) return MakeDelegate(l, i, t);
                    break;
                case LuaType.UserData:
                    if (TryGetObject(l, i, out var o))
                    {
                        if (o == null ? !t.IsValueType : t.IsInstanceOfType(o)) return o;
                    }
                    else if (any) return null;
                    break;
                case LuaType.LightUserData:
                    if (any || t == typeof(IntPtr)) return s.ToUserData(i);
                    break;
                default:
                    if (any) return null;
                    break;
            }
            throw new ArgumentException("argument " + i + ": " + t.Name + " expected, got " + s.TypeName(i));
        }

        /// <summary>The delegate of type t that calls the Lua function at i; the same function gives the same delegate while it lives (so -= finds it).</summary>
        internal Delegate MakeDelegate(IntPtr l, int i, Type t)
        {
            var key = (LuaDLL.S(l).ToPointer(i), t);
            if (delegates.TryGetValue(key, out var weak) && weak.TryGetTarget(out var d)) return d;
            d = LuaDelegation.Create(t, new LuaFunction(this, l, i));
            if (delegates.Count >= delegatesPruneAt)
            {
                foreach (var k in new List<(IntPtr, Type)>(delegates.Keys))
                    if (!delegates[k].TryGetTarget(out _)) delegates.Remove(k);
                delegatesPruneAt = delegates.Count * 2 + 256;
            }
            delegates[key] = new WeakReference<Delegate>(d);
            return d;
        }
    }
}
