/*
 * Loads the "BuildXcodeSetting" asset from Resources on first access, caches it, and exposes its
 * client and app id strings.
 */
using UnityEngine;

public class BuildXcodeSetting : ScriptableObject {
   
	public string client_type;
	public string cilent_version;
	public string appid;

	static BuildXcodeSetting _instance=null;
	public static BuildXcodeSetting Instance{
		get{
			if(_instance==null)
			{
				_instance=Resources.Load<BuildXcodeSetting>("BuildXcodeSetting");
			}
			return _instance;
		}
	}
}
