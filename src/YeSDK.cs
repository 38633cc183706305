using System;
using UnityEngine;
using SLua;


public class YeSDK : BaseSDK
{
#if UNITY_ANDROID
    AndroidJavaObject activity = null;
    string channelId = string.Empty;
    public void Start()
    {
        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public override void Init(string channelId)
    {
        this.channelId = channelId;
    }

    public override string GetSDKChannelId()
    {
        if (string.IsNullOrEmpty(channelId))
        {
            string channelid = activity.Call<string>("getChannelId");
            string subChannelId = activity.Call<string>("getExtraData");
            channelId = subChannelId + "@" + channelid;
        }
        return channelId;
    }

    public override string GetChannelId()
    {
        return activity.Call<string>("getChannelId");
    }

    public override string GetExtraData()
    {
        return activity.Call<string>("getExtraData");
    }

    bool isLogout = false;
    public override void Login()
    {
        activity.Call("login");
        isLogout = false;
    }
    public override void LoginOut()
    {
        activity.Call("logout");
    }
	
	public override int GameLoans(){
		return activity.Call<int>("gameLoans");
    }

    public override void exit()
    {
        activity.Call("exit");
    }
    
    public override void RecordCreateRoleInfo(int level, string roleid, string roleName, string serverId, string serverName, long createTime)
    {
        activity.Call("roleInfo", level, roleid, roleName, serverId, serverName, createTime);
    }

    public override void RecordRoleLevelChange(int level)
    { 
        activity.Call("roleLevelChange", level);
    }
    public override void RecordLoginGame(int level, string roleid, string roleName, string serverId, string serverName, long createTime, long loginTime)
    {
        activity.Call("roleReport", level, roleid, roleName, serverId, serverName, createTime, loginTime);
    }
    public override void Pay(string productId, string productName, float productPrice, int productCount, string productDesc, string productExtend, string gameOrderId, string gameOrderExtend, string gameOrderDesc, string notifyUrl)
    {
        activity.Call("pay", productId, productName, productPrice, productCount, productDesc, productExtend, gameOrderId, gameOrderExtend, gameOrderDesc, notifyUrl);
    }

    // 成功回调
    void OnSdkLoginSuccess(string message)    
    {
        Debug.LogWarning("OnSdkLoginSuccess message: " + message);

            string[] parameterArr = message.Split('|');
            if (parameterArr.Length != 6)
            {
                Debug.LogError("回调参数分割后不等于6个");
                return;
            }
            string msgType = parameterArr[0] == null ? "null" : parameterArr[0];
            string channelUserID = parameterArr[1] == null ? "null" : parameterArr[1];
            string channelName = parameterArr[2] == null ? "null" : parameterArr[2];
            string token = parameterArr[3] == null ? "null" : parameterArr[3];
            string svrDelayInfo = parameterArr[4] == null ? null : parameterArr[4];
            string ageCard = parameterArr[4] == null ? "null" : parameterArr[5];
            LuaFunction fun = LuaManager.luaState["OnYeSDKLoginReceived"] as LuaFunction;
            fun.call( msgType, channelUserID, channelName, token, svrDelayInfo, ageCard);
    }

    // 失败回调
    void OnSdkLoginFail(string message)
    {
    }

    // 取消回调
    void OnSdkLoginCanceled(string message)
    {
    }

    void OnSdkPayCallback(string message)
    {
        LuaFunction fun = LuaManager.luaState ["OnYeSDKPaySuccess"] as LuaFunction;
        fun.call(message);
    }

    // 登出回调
    void OnSdkLogOut(string message)
    {
        if (!isLogout)
        {
            isLogout = true;
            if (message != null)
            {
                Debug.LogWarning("OnSdkLogOut message: " + message);
            }
            else
            {
                Debug.LogWarning ("message is null------------------------------");
            }
            LuaFunction fun = LuaManager.luaState ["OnYeSDKLogout"] as LuaFunction;
            fun.call();
        }
    }
#endif
}
