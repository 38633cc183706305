/*
 * Defines the one surface the game calls for login, payment, sharing, permissions, account
 * migration and event tracking. Every member is a virtual no-op, so a platform subclass overrides
 * only what its service supports. The defaults return an empty string, 0 or false, so a call the
 * active subclass does not override does nothing instead of failing; GetUserInfo alone returns
 * null. JapanSDK and MSDK forward their overrides to the Android activity. Results of asynchronous
 * calls such as Login or Pay come back through their own callback methods, not through return
 * values.
 */
using System;

/// <summary>
/// Derives from MonoBehaviour so a subclass can live on a GameObject and get Unity lifecycle calls
/// such as Start, which MSDK uses to fetch its activity.
/// </summary>
public class BaseSDK : UnityEngine.MonoBehaviour {
	public virtual void Init() { }

	public virtual void Init(string channelId) { }

	public virtual string GetSDKChannelId() { return String.Empty; }

	public virtual string GetChannelId() { return String.Empty; }
	public virtual void SharePhoto(string path) { }

	public virtual string GetExtraData() { return String.Empty; }
	public virtual void Login() { }

	public virtual void OtherDeviceLogin() { }

	public virtual void Login(string name) { }

	public virtual int GameLoans() { return 0; }

	public virtual void LoginOut() { }

	public virtual void SwitchUser() { }

	public virtual void exit() { }

	public virtual void ShowFloatIcon() { }
	public virtual void HideFloatIcon() { }

	public virtual void ShowStartAdView() { }
	public virtual void ShowPauseAdView() { }

	public virtual void ShareToQQ() { }
	public virtual void ShareToWX() { }

	public virtual String GetGameCenterFlag() { return String.Empty; }
	public virtual void IsInGame(bool value) { }
	public virtual int GetLoginRecord() { return 0; }

	public virtual String GetPayNeedLoginRecord() { return String.Empty; }
	/// <summary>
	/// The Pay overloads differ only in their parameter lists. C# picks one by argument types, so a
	/// caller must match the exact signature a subclass overrides: JapanSDK overrides Pay(string,
	/// string) and MSDK the eight-argument form with int prize. Any other overload reaches an empty
	/// body.
	/// </summary>
	public virtual void Pay(int number, string cpUserInfo, string balance, string vip, string lv, string union, string rolename, string pid, string serverName){}

	public virtual void Pay(string uid, string amount, string product, string productid, string url, string appusername, string appuserid, string serverid) { }

	public virtual void Pay(string productId, string productName, float productPrice, int productCount, string productDesc, string productExtend, string gameOrderId, string gameOrderExtend, string gameOrderDesc, string notifyUrl) { }
		
	public virtual void Pay(string zoneId, string saveValue, bool isCanChange, string resData, string cReslength) { }
	
	public virtual void Pay(string productId, int prize, string goodsName, string goodsDesc, int number, string zoneId, string appTransferData, bool isCanChange) { }

	public virtual void Pay(string amount, string serverId, string product_id, string product_name, string pname, string orderid, string para, string currency, string url) {}
	
	public virtual void Pay(string productId, string roleID, string title, int amount, string pt, string pro_appID){}

	public virtual void Pay(string productID, string productName, float amount, string orderIdCom) { }

	public virtual void Pay(string orderId, string productId, string roleId, string serverId, string serverName, string amount){}

	public virtual void Pay(string productId, string cpOrder, int cost, string desc, string serverName, string serverID, string roleName, string roleID, string roleLevel, string goodsName, string goodsID, string notifyURL){}

	public virtual void Pay(string orderID, string productID, string productName, string productDesc, long price, string roleID, string roleName, string roleLevel, string vip, string serverID, string serverName, string extension, string notifyURL){}

	public virtual void Pay(string productId, string dp) {}

	public virtual void Pay(string productid, string dp, string amount, string level) { }

	public virtual bool IsPasswordSet() { return false; }

	public virtual string GetUserId() { return String.Empty; }

	/// <summary>
	/// Returns nothing. JapanSDK delivers the id later through its OnJapanSdkGetMigrateId callback
	/// to Lua. SetMigratePass and Migratedevice likewise report through their own success and fail
	/// callbacks.
	/// </summary>
	public virtual void GetMigrateId() { }

	public virtual void SetMigratePass(string pass1, string pass2) { }

	public virtual bool IsGrantPermission(string permission) { return false; }

	/// <summary>
	/// In JapanSDK, callBack runs at once when storage write permission is already granted, and
	/// otherwise after the platform grants it. This base version never invokes callBack.
	/// </summary>
	public virtual void CheckWritePermission(Action callBack) {}

	public virtual void RequestPermission(string permission, int requestCode) {}

	public virtual void GoToAppSetting(int requestCode) {}

	public virtual void Migratedevice(string mId, string mPass) {}

	public virtual void OpenHomePageUrl(){}

	public virtual void OpenOfficialTwitterPageUrl(){}

	public virtual void OpenCSMail(string userId, string serverId, string serverName, string clientVersion){}

	/// <summary>
	/// JapanSDK returns the Java side's string for a pending payment record, and ClearPayInfo asks
	/// Java to drop that record.
	/// </summary>
	public virtual string CheckIsPayInfoLeft () { return String.Empty; }

	public virtual void RecordCreateRole(string playerId){}

	public virtual void RecordReborn(string playerId){}

	public virtual void RecordCompletePay(string productId, string playerId, string price, string count){}

	/// <summary>
	/// Milestone tracking hooks keyed by player id. JapanSDK maps several of them to differently
	/// named Java methods, such as ShareTwitterComplete to recordTwitterShare.
	/// </summary>
	public virtual void RecordClear13(string playerId){}
	public virtual void RecordClear20(string playerId){}
	public virtual void RecordClear90(string playerId){}
	public virtual void RecordClear160(string playerId){}
	public virtual void ClearChapterOne(string playerID){}
	public virtual void LoginForSevenDays(string playerID){}
	public virtual void Get7DaysBonus(string playerID){}
	public virtual void ShareTwitterComplete(string playerId){}

	public virtual void JoinGuildLog(string playerId){}

	public virtual void CopyToClipboard(string content){}

	public virtual void ClearPayInfo() { }

	public virtual string GetUniqueId() { return String.Empty; }
	public virtual string GetAddressMAC() { return String.Empty; }

				//设置账号标记
    public virtual void SetGameInfo(string roleId, string serverId, string serverName) { }

    public virtual void ShowFBActivity() { }
    /// <summary>
    /// JapanSDK resolves filename relative to Application.persistentDataPath, so pass a bare file
    /// name, not a full path.
    /// </summary>
    public virtual void TwitterCompose(string filename, string content, string tag) { }

    public virtual void RecordCreateRoleInfo(int level, string roleid, string roleName, string serverId, string serverName, long createTime) { }
    public virtual void RecordRoleLevelChange(int level) { }

    public virtual void RecordLoginGame(int level, string roleid, string roleName, string serverId, string serverName, long createTime, long loginTime) { }

	public virtual void Dispose() { }

	public virtual bool IsLogin() { return false; }

	public virtual void EnterPlatform() { }

	public virtual bool HasPlatformUserCenter() { return false; }

	/// <summary>
	/// Unlike the other string defaults this returns null, so callers must null-check the result.
	/// </summary>
	public virtual string GetUserInfo() { return null; }

	public virtual void RecordLoginInfo(string roleid, string roleName, string zoneId, string zoneName, string roleLevel, string roleVipLevel, string balance, string isNewRole, string partyName) { }

	public virtual void RecordLevelUpInfo(int level) { }

	public virtual void RecordChangeRoleNameInfo(string newRoleName) { }

	public virtual void UploadRoleData(int putInfo, string pid, string rName, string lv, int serverID, string sName, int moneyNum, long roleCreateTime, long roleLevelUpTime) { }

public virtual void Pay(string productId, string productName, string productPrice, string productCount, string productType, string roleId, string roleName, string zoneId, string zoneName, string roleLevel, string roleVipLevel, string balance, string extendInfo, string coinName, string coinRate, string partyName) { }

	public virtual void Share() { }

	/// <summary>
	/// One Share overload takes the image both as bytes and as a path; the next takes every value
	/// as a string. Neither subclass here overrides them, so both do nothing.
	/// </summary>
	public virtual void Share(string title, string text, string desc, byte[] imageBytes, string imagePath, byte[] thumbImage, string thumbImagePath, string url, string extend) { }

	public virtual void Share(string content,string title,string image,string desp,string url,string extend) { }

	public virtual void OnShareSuccess(string from) { }

	public virtual void OnShareFailed(string from) { }
}
