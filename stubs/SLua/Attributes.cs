// Stand-in for SLua: the attributes and the C-function delegate that the bindings use.
using System;

namespace SLua
{
    /// <summary>A C# function Lua can call: it reads its arguments from the stack and returns how many results it pushed.</summary>
    public delegate int LuaCSFunction(IntPtr luaState);

    /// <summary>Marks a class as one that Lua uses (the binders register it).</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    public class CustomLuaClassAttribute : Attribute { }

    /// <summary>Hides a member from the reflected bindings.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class DoNotToLuaAttribute : Attribute { }

    /// <summary>Marks a class with a static GetBindList() whose registration functions LuaSvr runs; lower orders run first.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class LuaBinderAttribute : Attribute
    {
        public int order;
        public LuaBinderAttribute(int order) { this.order = order; }
    }

    /// <summary>Marks a function that native code calls back (kept for the bindings; no effect here).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
