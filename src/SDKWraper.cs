/*
 * Exposes one static facade to the Lua scripts that forwards every login, payment, permission,
 * analytics and sharing call to a single store-kit component. Init must run first: it creates a
 * persistent GameObject, attaches a JapanSDK component as the shared sdk and initialises it. Every
 * other static member reads that field, so a call made before Init throws a
 * NullReferenceException. Values returned by the component come back unchanged. The logout flag,
 * the SDK name and the SDK channel id are answered here without touching the component.
 */
using System;
using UnityEngine;
using SLua;

/// <summary>
/// SLua builds a Lua binding for this class, so the public members below are what the game scripts
/// can call.
/// </summary>
[CustomLuaClass()]
public class SDKWraper
{
    /// <summary>
    /// Shared by every caller and set once by Init. Dispose forwards to the component but leaves
    /// this field set, so a later Init returns early and reuses the same component.
    /// </summary>
    static BaseSDK sdk = null;
    /// <summary>
    /// Held only in this class and never passed to the component. Scripts write it with
    /// SetMsdkLogoutState and read it with GetMsdkLogoutState, and it is false until set.
    /// </summary>
    static bool msdkLogout = false;
    /// <summary>
    /// Kept out of the Lua binding, so engine-side code has to call it before scripts use any other
    /// member.
    /// </summary>
    [DoNotToLua()]
    public static void Init()
    {
        // Prevent double init by multi components
        if (sdk != null)
            return;

        // The component needs a host object. DontDestroyOnLoad keeps that object, and with it the
        // sdk component, alive across scene loads, so the static field never points at a destroyed
        // component.
        GameObject go = new GameObject("_SDK");
        GameObject.DontDestroyOnLoad(go);

        // The concrete kit is fixed here, so every forwarded call below runs on this component's
        // overrides of BaseSDK.
        sdk = go.AddComponent<JapanSDK>();
        sdk.Init();

    }
    /// <summary>
    /// Runs the component's Init again on the already created sdk. Unlike Init it has no null
    /// check, so Init must have run before it.
    /// </summary>
    public static void OnCreate()
    {
        sdk.Init();
    }

    public static void Login()
    {
        sdk.Login();
    }

    /// <summary>
    /// Which of the two Login forms has an effect depends on which one the concrete kit overrides.
    /// </summary>
    public static void Login(string name)
    {
        sdk.Login(name);
    }

    public static void SwitchUser()
    {
        sdk.SwitchUser();
    }

    public static int GameLoans()
    {
        return sdk.GameLoans();
    }

    /// <summary>
    /// Each Pay overload passes its arguments, in the same order, to the BaseSDK overload with the
    /// same signature. C# picks the overload by argument count and types: six strings reach the
    /// orderId form, while an int in fourth place reaches the product_id form.
    /// </summary>
    public static void Pay(int number, string cpUserInfo, string balance, string vip, string lv, string union, string rolename, string pid, string serverName)
    {
        sdk.Pay(number, cpUserInfo, balance, vip, lv, union, rolename, pid, serverName);
    }

    /// <summary>
    /// Eight strings with no leading int, which sets this form apart from the one above.
    /// </summary>
    public static void Pay(string uid, string amount, string product, string productid, string url, string appusername, string appuserid,string serverid)
    {
        sdk.Pay(uid, amount, product, productid, url, appusername, appuserid, serverid);
    }
    public static void Pay(string amount, string serverId, string product_id, string product_name, string pname, string orderid, string para, string currency, string url)
    {
        sdk.Pay(amount, serverId, product_id, product_name, pname, orderid, para, currency, url);
    }
    public static void Pay(string productId, string productName, float productPrice, int productCount, string productDesc, string productExtend, string gameOrderId, string gameOrderExtend, string gameOrderDesc, string notifyUrl)
    {
        sdk.Pay(productId, productName, productPrice, productCount, productDesc, productExtend, gameOrderId, gameOrderExtend, gameOrderDesc, notifyUrl);
    }

    /// <summary>
    /// The bool in third place sets this five-argument form apart from the other overloads.
    /// </summary>
    public static void Pay(string zoneId, string saveValue, bool isCanChange, string resData, string cReslength)
    {
        sdk.Pay(zoneId, saveValue, isCanChange, resData, cReslength);
    }

    /// <summary>
    /// Takes eight arguments like the uid form, but the two ints and the trailing bool keep the two
    /// from clashing.
    /// </summary>
    public static void Pay(
       string productId,
       int prize,
       string goodsName,
       string goodsDesc,
       int number,
       string zoneId,
       string appTransferData,
           bool isCanChange
        )
    {
        sdk.Pay(
          productId,
           prize,
           goodsName,
           goodsDesc,
           number,
           zoneId,
           appTransferData,
          isCanChange
            );
    }

    public static void Pay(string product_id, string roleid, string product_name, int amount, string pt, string pro_appID)
    {
        sdk.Pay(product_id, roleid, product_name, amount, pt, pro_appID);
    }

    /// <summary>
    /// Four arguments with a float in third place, so it does not clash with the four-string form
    /// taking productid, dp, amount and level.
    /// </summary>
    public static void Pay(string productID, string productName, float amount, string orderIdCom)
    {
        sdk.Pay(productID, productName, amount, orderIdCom);
    }

    public static void Pay(string orderId, string productId, string roleId, string serverId,string serverName, string amount)
    {
        sdk.Pay(orderId, productId, roleId, serverId,serverName, amount);
    }

    public static void Pay(string productId, string cpOrder, int cost, string desc, string serverName,
        string  serverID, string roleName, string roleID, string roleLevel, string goodsName,
            string goodsID, string notifyURL)
    {
        sdk.Pay(productId, cpOrder, cost, desc, serverName, serverID,
        roleName, roleID, roleLevel, goodsName, goodsID, notifyURL);
    }

    /// <summary>
    /// The shortest Pay form, with only two strings.
    /// </summary>
    public static void Pay(string productId, string dp)
    {
        sdk.Pay(productId, dp);
    }

    public static void Pay(string productid, string dp, string amount, string level)
    {
        sdk.Pay(productid, dp, amount, level);
    }

    /// <summary>
    /// Clears through the component. CheckIsPayInfoLeft reads the same component, so the two are
    /// expected to work as a pair there.
    /// </summary>
    public static void ClearPayInfo()
    {
        sdk.ClearPayInfo();
    }

    public static bool IsPasswordSet()
    {
        return sdk.IsPasswordSet();
    }

    public static string GetUserId()
    {
        return sdk.GetUserId();
    }

    public static void GetMigrateId()
    {
        sdk.GetMigrateId();
    }

    public static void SetMigratePass(string pass1, string pass2)
    {
        sdk.SetMigratePass(pass1, pass2);
    }
    public static void SetGameInfo(string roleId, string serverId, string serverName)
    {
        sdk.SetGameInfo(roleId, serverId, serverName);
    }

    public static void Migratedevice(string mId, string mPass)
    {
        sdk.Migratedevice(mId, mPass);
    }

    public static void OpenHomePageUrl()
    {
        sdk.OpenHomePageUrl();
    }

    public static void OpenOfficialTwitterPageUrl()
    {
        sdk.OpenOfficialTwitterPageUrl();
    }

    public static void OpenCSMail(string userId, string serverId, string serverName, string clientVersion)
    {
        sdk.OpenCSMail(userId, serverId, serverName, clientVersion);
    }

    /// <summary>
    /// Hands back the component's string exactly as it comes.
    /// </summary>
    public static string CheckIsPayInfoLeft()
    {
        return sdk.CheckIsPayInfoLeft();
    }

    /// <summary>
    /// The callback is passed to the component untouched, and when it runs is decided there.
    /// </summary>
    public static void CheckWritePermission(System.Action callBack)
    {
        sdk.CheckWritePermission(callBack);
    }

    public static bool IsGrantPermission(string permission)
    {
        return sdk.IsGrantPermission(permission);
    }

    /// <summary>
    /// The requestCode is passed through unchanged, as it is in GoToAppSetting.
    /// </summary>
    public static void RequestPermission(string permission, int requestCode)
    {
        sdk.RequestPermission(permission, requestCode);
    }

    public static void GoToAppSetting(int requestCode)
    {
        sdk.GoToAppSetting(requestCode);
    }

    public static void RecordCreateRole(string playerId)
    {
        sdk.RecordCreateRole(playerId);
    }

    public static void RecordReborn(string playerId)
    {
        sdk.RecordReborn(playerId);
    }

    public static void RecordCompletePay(string productId, string playerId, string price, string count)
    {
        sdk.RecordCompletePay(productId, playerId, price, count);
    }

    public static void RecordClear13(string playerId)
    {
        sdk.RecordClear13(playerId);
    }

    public static void RecordClear20(string playerId)
    {
        sdk.RecordClear20(playerId);
    }

    public static void RecordClear90(string playerId)
    {
        sdk.RecordClear90(playerId);
    }

    public static void RecordClear160(string playerId)
    {
        sdk.RecordClear160(playerId);
    }

    public static void ShareTwitterComplete(string playerId)
    {
        sdk.ShareTwitterComplete(playerId);
    }

    public static void JoinGuildLog(string playerId)
    {
        sdk.JoinGuildLog(playerId);
    }

    public static void ShowFBActivity()
    {
        sdk.ShowFBActivity();
    }

    public static void RecordCreateRoleInfo(int level, string roleid, string roleName, string serverId, string serverName, long createTime)
    {
        sdk.RecordCreateRoleInfo(level, roleid, roleName, serverId, serverName, createTime);
    }

    public static void RecordRoleLevelChange(int level)
    {
        sdk.RecordRoleLevelChange(level);
    }
    public static void RecordLoginGame(int level,string roleid, string roleName, string serverId, string serverName, long createTime,long loginTime)
    {
        sdk.RecordLoginGame(level, roleid, roleName, serverId, serverName, createTime, loginTime);
    }
    /// <summary>
    /// All nine values go to the component in the same order, including both long times.
    /// </summary>
    public static void UploadRoleData(
        int putInfo,
        string pid, //player id
        string rName, //role name
        string lv, //player lv
        int serverID, //server id
        string sName, //server name
        int moneyNum, //player money
        long roleCreateTime, //role create time if not , set it same as last time
        long roleLevelUpTime //role level up time if not , set it same as last time
    ){
        // Argument order must match BaseSDK.UploadRoleData exactly, because several neighbouring
        // parameters share a type and a swap would still compile.
        sdk.UploadRoleData(putInfo, pid, rName, lv, serverID, sName, moneyNum, roleCreateTime, roleLevelUpTime);
    }
    public static void OtherDeviceLogin()
    {
        sdk.OtherDeviceLogin();
    }

    public static void LoginOut()
    {
        sdk.LoginOut();
    }

    public static string GetChannelId()
    {
        return sdk.GetChannelId();
    }

    public static string GetExtraData()
    {
        return sdk.GetExtraData();
    }

    public static void SharePhoto(string path)
    {
        sdk.SharePhoto(path);
    }

    /// <summary>
    /// The script-facing Exit maps to the component's lowercase exit method.
    /// </summary>
    public static void Exit()
    {
        sdk.exit();
    }

    public static void ShowFloatIcon()
    {
        sdk.ShowFloatIcon();
    }

    public static void HideFloatIcon()
    {
        sdk.HideFloatIcon();
    }

    public static void ShowStartAdView()
    {
        sdk.ShowStartAdView();
    }

    public static void ShowPauseAdView()
    {
        sdk.ShowPauseAdView();
    }

    public static void ShareToQQ()
    {
        sdk.ShareToQQ();
    }

    public static void ShareToWX()
    {
        sdk.ShareToWX();
    }

    public static string GetGameCenterFlag()
    {
        return sdk.GetGameCenterFlag();
    }

    public static void IsInGame(bool value)
    {
        sdk.IsInGame(value);
    }

	/// <summary>
	/// Returns the component's integer unchanged.
	/// </summary>
	public static int GetLoginRecord(){
		return sdk.GetLoginRecord();
	}
	
    /// <summary>
    /// Reads the flag kept in this class rather than asking the component.
    /// </summary>
    public static bool GetMsdkLogoutState()
    {
        return msdkLogout;
    }

    public static void SetMsdkLogoutState(bool value)
    {
        msdkLogout = value;
    }
	
	public static string GetPayNeedLoginRecord(){
		return sdk.GetPayNeedLoginRecord();
	}

    /// <summary>
    /// Does not clear sdk, so after this call the static members still reach the same component.
    /// </summary>
    public static void Dispose()
    {
        sdk.Dispose();
    }

    public static bool IsLogin()
    {
        return sdk.IsLogin();
    }

    public static void EnterPlatform()
    {
        sdk.EnterPlatform();
    }

    public static bool HasPlatformUserCenter()
    {
        return sdk.HasPlatformUserCenter();
    }

    public static string GetUserInfo()
    {
        return sdk.GetUserInfo();
    }

    public static void RecordLoginInfo(string roleid, string roleName, string zoneId, string zoneName, string roleLevel, string roleVipLevel, string balance, string isNewRole, string partyName)
    {
        sdk.RecordLoginInfo(roleid, roleName, zoneId, zoneName, roleLevel, roleVipLevel, balance, isNewRole, partyName);
    }

    public static void RecordLevelUpInfo(int level)
    {
        sdk.RecordLevelUpInfo(level);
    }


    public static void RecordChangeRoleNameInfo(string newRolename)
    {
        sdk.RecordChangeRoleNameInfo(newRolename);
    }

    /// <summary>
    /// Sixteen strings, the longest all-string form, so no other overload takes the same list.
    /// </summary>
    public static void  Pay(string productId, string productName, string productPrice, string productCount, string productType, string roleId, string roleName, string zoneId, string zoneName, string roleLevel, string roleVipLevel, string balance, string extendInfo, string coinName, string coinRate, string partyName)
    {
        sdk.Pay(productId, productName, productPrice, productCount, productType, roleId, roleName, zoneId, zoneName, roleLevel, roleVipLevel, balance, extendInfo, coinName, coinRate, partyName);
    }
    
    /// <summary>
    /// The long price in fifth place separates this thirteen-argument form from the others.
    /// </summary>
    public static void Pay(string orderID, string productID, string productName, string productDesc, long price, string roleID, string roleName, string roleLevel,
                string vip, string serverID, string serverName, string extension, string notifyURL)
    {
        sdk.Pay(orderID, productID, productName, productDesc, price, roleID, roleName, roleLevel, vip, serverID, serverName, extension, notifyURL);
    }


    public static void CopyToClipboard(string content)
    {
        sdk.CopyToClipboard(content);
    }

    public static string GetUniqueId()
    {
        return sdk.GetUniqueId();
    }

    public static string GetAddressMAC()
    {
        return sdk.GetAddressMAC();
    }


    public static void TwitterCompose(string filename, string content, string tag)
    {
        sdk.TwitterCompose(filename, content, tag);
    }
    
    /// <summary>
    /// Answers a fixed name here without asking the component.
    /// </summary>
    public static string GetSDKName()
    {
        return "japan";
    }

    public static void InitNotification(int id, int h, int m, string title, string msg)
    {

    }

    /// <summary>
    /// Unlike the rest, this is an instance method, so it is reached through an SDKWraper object.
    /// It still forwards to the shared static sdk.
    /// </summary>
    public void Share(string title, string text, string desc, byte[] imageBytes
                , string imagePath, byte[] thumbImage, string thumbImagePath, string url, string extend)
    {
        sdk.Share(title, text, desc,  imageBytes, imagePath, thumbImage, thumbImagePath, url, extend);
    }


	/// <summary>
	/// Also an instance method. Its six strings keep it apart from the byte-array form above.
	/// </summary>
	public void Share(string content, string title, string image, string desp, string url, string extend)
	{
		sdk.Share(content,title,image,desp,url,extend);
	}

    /// <summary>
    /// Returns the four-letter text "null", not a null reference. It never asks the component's own
    /// GetSDKChannelId.
    /// </summary>
    public static string GetSDKChannelId()
    {
        return "null";
    }

}
