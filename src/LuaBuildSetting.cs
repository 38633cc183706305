/*
 * Loads the "LuaBuildSetting" asset from Resources on first access, caches it, and exposes the
 * password that the script build encrypts the Lua scripts with.
 */
using UnityEngine;

public class LuaBuildSetting : ScriptableObject {

	public string Password;

	static LuaBuildSetting _instance=null;
	public static LuaBuildSetting Instance{
		get{
			if(_instance==null)
			{
				_instance=Resources.Load<LuaBuildSetting>("LuaBuildSetting");
			}
			return _instance;
		}
	}
}
