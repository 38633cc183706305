/*
 * Three detail levels, LOW to HIGH, exposed to Lua.
 */
using UnityEngine;
using Codes;

[SLua.CustomLuaClass]
public class ShaderLod
{
    public enum LEVEL_OF_DETAIL
    {
        LOW,
        MIDDLE,
        HIGH
    }
}
