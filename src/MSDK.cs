/*
 * Forwards a second Android login and payment service's calls to Java methods on the current
 * activity and relays login and payment results to Lua. The activity is fetched in Unity's Start,
 * so Start must have run before any override is called. The callbacks null-check their Lua
 * functions, so a missing handler is skipped.
 */
using UnityEngine;
using System;

public class MSDK : BaseSDK{

    private AndroidJavaObject activity;

    public MSDK(){
    }

    public void Start()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
	
    /// <summary>
    /// The login result comes back through OnLoginSuccess, or through OnPayNeedLogin when a payment
    /// needs a login.
    /// </summary>
    public override void Login(String name)
    {
		activity.Call("loginSDK", name);
    }

    public override void LoginOut()
    {
		// Calls the same Java switchUser method as SwitchUser.
		activity.Call("switchUser");
    }

    public override void SwitchUser()
    {
		activity.Call("switchUser");
    }

    public override void ShowFloatIcon()
    {
		activity.Call("showAdFloat");
    }

    public override void HideFloatIcon()
    {
		activity.Call("hideAdFloat");
    }

    public override void ShowStartAdView()
    {
		activity.Call("showStartADView");
    }

    public override void ShowPauseAdView()
    {
		activity.Call("showPauseADView");
    }

    public override void ShareToQQ()
    {
		activity.Call("share2QQ");
    }

    public override void ShareToWX()
    {
		activity.Call("share2WX");
    }

    public override String GetGameCenterFlag()
    {
		return activity.Call<String>("GetGameCenterFlag");
    }

    public override void IsInGame(bool value)
    {
		activity.Call("IsInGame", value);
    }

    public override int GetLoginRecord()
    {
		// Synchronous: the int comes straight from the Java method.
		return activity.Call<int>("GetLoginRecord");
    }

    public override String GetPayNeedLoginRecord()
    {
		return activity.Call<String>("GetPayNeedLoginRecord");
    }

    public override void Pay(string productId, int prize, string goodsName, string goodsDesc, int number, string zoneId, string appTransferData, bool isCanChange)
    {
	// Forwards all eight arguments in order, including the int prize and number, so they must
	// match the Java pay signature.
	activity.Call("pay", productId, prize, goodsName, goodsDesc, number, zoneId, appTransferData, isCanChange);
    }

    private void OnLoginSuccess(string message)
    {
		// The payload is name~openId; for example, player~42 gives name player and open_id 42.
		string[] tokens = message.Split('~');
		string name = tokens[0];
		string open_id = tokens[1];

		SLua.LuaFunction func = LuaManager.luaState["OnMSDKLoginSuccess"] as SLua.LuaFunction;
		if (func != null) {
		func.call(name, open_id);
		}
    }

    private void OnPayNeedLogin()
    {
		SLua.LuaFunction func = LuaManager.luaState["OnMSDKPayNeedLogin"] as SLua.LuaFunction;
		if (func != null) {
	    func.call();
		}
    }

    private void OnPaySuccess()
    {
		// A successful payment is reported through the Lua function OnYSDKPayCallBack, with no
		// payload.
		SLua.LuaFunction func = LuaManager.luaState["OnYSDKPayCallBack"] as SLua.LuaFunction;
		if (func != null) {
	    func.call();
		}
    }
}
