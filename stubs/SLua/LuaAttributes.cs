// Stand-in for SLua's attributes: CustomLuaClass marks a class bound to Lua, DoNotToLua hides a member from Lua.
using System;

namespace SLua
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
	public class CustomLuaClassAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All)]
	public class DoNotToLuaAttribute : Attribute { }
}
