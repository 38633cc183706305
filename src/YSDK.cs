using System;
using UnityEngine;
using SLua;

public class YSDK : BaseSDK
{
#if UNITY_ANDROID
	AndroidJavaObject activity = null;
	public void Start()
	{
		var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}

    public override void Login(string name)
	{
		activity.Call("loginSDK", name);
	}

	public override void LoginOut()
	{
		activity.Call("doSdkQuit", true);
	}

	public override void Pay(string zoneId, string saveValue, bool isCanChange, string resData, string cReslength)
	{
		if (string.IsNullOrEmpty (resData)) {
			resData = string.Empty;
		}
		byte[] data = System.Text.Encoding.Default.GetBytes (resData);
		activity.Call("sdkPay", zoneId, saveValue, isCanChange, data, cReslength);
	}

	void OnLoginSuccess(string msg) {
		string[] values = msg.Split(new char[] { '~' }, StringSplitOptions.None);
		LuaFunction fun = LuaManager.luaState ["OnYSDKLoginSuccess"] as LuaFunction;
		if (fun != null)
			fun.call(values[0], values[1], values[2], values[3], values[4], values[5], values[6]);
	}

	void OnPaySuccess() {
		LuaFunction fun = LuaManager.luaState ["OnYSDKPayCallBack"] as LuaFunction;
		if (fun != null)
			fun.call ();
	}
   
#endif
}
