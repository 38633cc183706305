using UnityEngine;
using SLua;

/// <summary>
/// 通用SDK_QIHOO
/// </summary>
class QihooSDK : BaseSDK
{
#if UNITY_ANDROID
    AndroidJavaObject activity = null;
    public void Start()
    {
        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public override void Login()
    {
        activity.Call<int>("doSdkLogin", true);
    }

    public override void LoginOut()
    {
        activity.Call<int>("doSdkLogout", true);
    }

    public void On360LoginCallBack(string token)
    {
        print("360 token: " + token);

        if (!string.IsNullOrEmpty(token))
        {
            LuaFunction fun = LuaManager.luaState["OnQihooTokenReceived"] as LuaFunction;
            fun.call(token);
        }
    }

    public void OnPayCallBack(string msg)
    {
        print(msg);
    }

    public void OnDestroy()
    {
        print("############# C# OnDestroy ###############");
        activity.Call<int>("onActivityDestroy", true);

    }
    public override void Pay(string uid, string amount, string product, string productid, string url, string appusername, string appuserid, string serverid)
    {
        activity.Call<int>("doSdkPay", true, uid, amount, product, productid, url, Application.productName, appusername, appuserid,serverid);
    }
#endif
}
