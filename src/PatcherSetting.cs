/*
 * Loads the "PatcherSetting" asset from Resources on first access, caches it, and exposes the
 * resource version of the package and the names of the download list and server version files.
 */
using UnityEngine;

public class PatcherSetting : ScriptableObject {

	public string PackageResVer;
	public string DownListName;
	public string ServerVersionName;

	static PatcherSetting _instance=null;
	public static PatcherSetting Instance{
		get{
			if(_instance==null)
			{
				_instance=Resources.Load<PatcherSetting>("PatcherSetting");
			}
			return _instance;
		}
	}
}
