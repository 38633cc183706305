/*
 * Gathers the reg methods of the Lua_ wrapper classes into one array of Action<IntPtr> delegates,
 * which GetBindList hands to its caller; the class keeps no state, and each call builds a fresh
 * array.
 */
#pragma warning disable
using System;
namespace SLua
{
    [LuaBinder(3)]
    public class BindCustom
    {
        public static Action<IntPtr>[] GetBindList()
        {
            // Entries keep the order written here, so a caller that invokes them in sequence runs
            // these registrations in this order, each taking an IntPtr.
            Action<IntPtr>[] list= {
                global::Lua_AssetBundleManage.reg,
		global::Lua_PatcherUpdate.reg,
		global::Lua_LuaManager.reg,
		global::Lua_TDDebug.reg,
		global::Lua_FileUpdateUI.reg,
		global::Lua_ConfigManager.reg,
		global::Lua_GameMain.reg,
		global::Lua_KeyInput.reg,
		global::Lua_Lang.reg,
		global::Lua_IPAWraper.reg,
		global::Lua_SDKWraper.reg,
		global::Lua_D3SceneManager.reg,
		global::Lua_ShaderLod.reg,
		global::Lua_Tags.reg,
		global::Lua_SystemTime.reg,
		global::Lua_Codes_FileUtil.reg,
		global::Lua_ActorWraper.reg,
		global::Lua_AudioMgr.reg,
		global::Lua_CameraWraper.reg,
		global::Lua_EffectWraper.reg,
		global::Lua_GameObjectWraper.reg,
		global::Lua_NGUIWraper.reg,
		global::Lua_NetWraper.reg,
		global::Lua_RayWraper.reg,
		global::Lua_SystemWraper.reg,
		global::Lua_TouchGiri.reg,
		global::Lua_MobileSimpleRpgCamera.reg,
		global::Lua_SimpleRpgCamera.reg,
		global::Lua_System_Collections_Generic_List_1_int.reg,
		global::Lua_System_Collections_Generic_Dictionary_2_int_string.reg,
		global::Lua_System_String.reg,
            };
            // The array is not cached, so a caller may change it without affecting later calls.
            return list;
        }
    }
}
