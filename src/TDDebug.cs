using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using SLua;

/// <summary>
/// The client's logger, called from C# and from Lua. GetInstance is called once at boot and logs the
/// client and SDK version information.
/// </summary>
[CustomLuaClass]
public class TDDebug
{
	private static TDDebug _instance = null;

	public static TDDebug GetInstance()
	{
		if (_instance == null)
		{
			_instance = new TDDebug();
			BuildXcodeSetting setting = BuildXcodeSetting.Instance;
			if (setting != null)
				Log("client_type: " + setting.client_type + " client_version: " + setting.cilent_version + " appid: " + setting.appid);
		}
		return _instance;
	}

	public static void Log(string msg)
	{
		Debug.Log(msg);
	}

	public static void Warn(string msg)
	{
		Debug.LogWarning(msg);
	}

	public static void Error(string msg)
	{
		Debug.LogError(msg);
	}

	/// <summary>
	/// True when the pointer (the first touch, else the mouse) is over a uGUI element.
	/// </summary>
	public static bool CheckUGuiRaycastObjects()
	{
		if (EventSystem.current == null)
			return false;
		PointerEventData eventData = new PointerEventData(EventSystem.current);
		eventData.position = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
		List<RaycastResult> list = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventData, list);
		return list.Count > 0;
	}
}
