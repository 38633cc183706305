/*
 * Forwards platform calls to Java methods on the current Unity activity and relays Java's results
 * back to Lua. Init must run first, because it fetches the activity that every override calls
 * through. Login, pay and migration requests return nothing; Java answers by calling the private
 * On methods by name, which split '|'-separated payloads and call the matching Lua functions.
 * Storage permission works as a small cycle: CheckWritePermission stores a callback, and the
 * granted, denied and settings callbacks prompt again until permission exists, then run it.
 * Twitter sharing logs in if needed and tweets a saved image.
 */
using UnityEngine;
using System;
using TwitterKit.Unity;

public class JapanSDK : BaseSDK{
  /// <summary>
  /// Null until Init runs, and every Java-bound override dereferences it.
  /// </summary>
  private AndroidJavaObject activity;
  private String write_permission = "android.permission.WRITE_EXTERNAL_STORAGE";
  /// <summary>
  /// Saved by TwitterCompose so the arguments outlast the asynchronous login before
  /// LoginCompleteWithCompose reads them.
  /// </summary>
  private string filename;
  private string content;
  private string tag;

  public JapanSDK() { }
  
  /// <summary>
  /// Work that waits on storage permission. CheckWritePermission sets it, and the granted or
  /// settings callbacks run it.
  /// </summary>
  private Action mainLogic;
  static Action<ApiError> loginFailCallback;

  //登录回调
  static Action<String> loginComplete;
  static Action<ApiError> loginFail;
  //登出回调
  static Action logoutComplete;


  public override void Init() 
  {
    TDDebug.Log("Japan sdk init");

    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
    if(activity != null){
			TDDebug.Log("activity created!");
    }else{
			TDDebug.Log("activity created failed!");
    }

		Twitter.Init();
  }

  /// <summary>
  /// With an existing session it composes at once. Otherwise a successful login continues into
  /// LoginCompleteWithCompose, and a failed login is only logged.
  /// </summary>
  public override void TwitterCompose(string filename, string content, string tag)
  {
    this.filename = filename;
    this.content = content;
    this.tag = tag;
	if(Twitter.Session == null)
	{
		Twitter.LogIn(LoginCompleteWithCompose,
			(ApiError error) =>
			{
				Debug.LogError(error.message);
			});
	}
	else
	{
		LoginCompleteWithCompose(Twitter.Session);
	}
  }
 
  /// <summary>
  /// Scales on the CPU: each target pixel samples the source bilinearly at normalized coordinates,
  /// so for a target width of 4, column 1 samples u = 0.25. GetPixelBilinear needs a readable
  /// source texture.
  /// </summary>
  static Texture2D
    ScaleTexture(Texture2D source,int targetWidth,int targetHeight) {
    Texture2D result=new Texture2D(targetWidth,targetHeight,source.format,false);
    for(int i=0;i<result.height;++i) {
      for(int j=0;j<result.width;++j) {
        Color newColor=source.GetPixelBilinear((float)j/result.width,(float)i/result.height);
        result.SetPixel(j,i,newColor);
      }
    }
    result.Apply();
    return result;
  }

    /// <summary>
    /// Scales on the GPU by blitting into a temporary RenderTexture with point filtering and
    /// reading the pixels back. It changes the source filterMode to Point and resets
    /// RenderTexture.active afterwards.
    /// </summary>
    public static Texture2D Resize(Texture2D source, int newWidth, int newHeight)
	{
	    source.filterMode = FilterMode.Point;

	    RenderTexture rt = RenderTexture.GetTemporary( newWidth, newHeight );
	    rt.filterMode = FilterMode.Point;
	    RenderTexture.active = rt;
	    Graphics.Blit( source, rt );

	    Texture2D nTex = new Texture2D( newWidth, newHeight );
	    nTex.ReadPixels( new Rect( 0, 0, newWidth, newHeight ), 0, 0);
	    nTex.Apply();
	    RenderTexture.active = null;
	    RenderTexture.ReleaseTemporary( rt );

	    return nTex;
	}

  public void LoginCompleteWithCompose(TwitterSession session)
  {
    string imageUri = "file://" + Application.persistentDataPath + "/" + this.filename;
    Debug.Log ("LoginCompleteWithCompose" + imageUri);
    Twitter.Compose(session, imageUri, content, new String[] {tag},
      (string tweetId) => {
        SLua.LuaFunction func = LuaManager.luaState["OnJapanSdkTwitterShareSuccess"] as SLua.LuaFunction;
        func.call(tweetId);

      },
      (ApiError error) => {
        SLua.LuaFunction func = LuaManager.luaState["OnJapanSdkTwitterShareFail"] as SLua.LuaFunction;
        func.call();
      },
      () => {
        Debug.Log("Compose cancelled");
      });
  }
  public override void Login()
  {
    // The result arrives later through OnJapanSdkLoginSuccess or OnJapanSdkLoginFail.
    activity.Call("login");
  }

  public override void OtherDeviceLogin()
  {
    activity.Call("logout");
  }

  public override void Pay(string productId, string dp)
  {
    activity.Call("pay", productId, dp);
  }

  public override void Pay(string productid, string dp, string amount, string level)
  {
  }

  public override bool IsPasswordSet()
  {
    // Synchronous: the bool comes straight back from the Java call, unlike the migration calls,
    // which answer through callbacks.
    return activity.Call<bool>("isPasswordSet");
  }

  public override string GetUserId()
  {
    return activity.Call<String>("getUserId");
  }

  public override void GetMigrateId()
  {
    activity.Call("getMigrateId");
  }

  public override void ClearPayInfo()
  {
    activity.Call("clearPayInfo");
  }

  public override void SetMigratePass(string pass1, string pass2)
  {
    activity.Call("setMigratePass", pass1, pass2);
  }

  public override void Migratedevice(string mId, string mPass)
  {
    activity.Call("migratedevice", mId, mPass);
  }

  public override void OpenHomePageUrl()
  {
    activity.Call("openHomePageUrl");
  }

  public override void OpenOfficialTwitterPageUrl()
  {
    activity.Call("openOfficialTwitterPageUrl");
  }

  public override void OpenCSMail(string userId, string serverId, string serverName, string clientVersion)
  {
    activity.Call("openCSMail", userId, serverId, serverName, clientVersion);
  }

  public override string CheckIsPayInfoLeft()
  {
    return activity.Call<string>("checkIsPayInfoLeft");
  }

  public override string GetUniqueId()
  {
    return activity.Call<string>("getUniqueId");
  }
    
  public override string GetAddressMAC()
  {
    return activity.Call<string>("getAddressMAC");
  }

  public override bool IsGrantPermission(string permission)
  {
    return activity.Call<bool>("isGrantPermission", permission);
  }

  public override void RequestPermission(string permission, int requestCode)
  {
    activity.Call("requestPermission", permission, requestCode);
  }

  public override void GoToAppSetting(int requestCode)
  {
    activity.Call("goToAppSetting", requestCode);
  }

  public override void RecordCreateRole(string playerId)
  {
    activity.Call("recordCreateRole", playerId);
  }

  public override void RecordReborn(string playerId)
  {
    activity.Call("recordReborn", playerId);
  }

  public override void RecordCompletePay(string productId, string playerId, string price, string count)
  {
    // The Java method is named recordPay, and price and count stay strings.
    activity.Call("recordPay", productId, playerId, price, count);
  }

  public override void RecordClear13(string playerId)
  {
    activity.Call("recordClear13", playerId);
  }

  public override void RecordClear20(string playerId)
  {
    activity.Call("recordClear20", playerId);
  }

  public override void RecordClear90(string playerId)
  {
    activity.Call("recordClear90", playerId);
  }

  public override void RecordClear160(string playerId)
  {
    activity.Call("recordClear160", playerId);
  }
    
    public override void ShareTwitterComplete(string playerId)
    {
      activity.Call("recordTwitterShare", playerId);
    }

    public override void JoinGuildLog(string playerId)
    {
      activity.Call("recordJoinGuild", playerId);
    }

    public override void CopyToClipboard(string content)
    {
      activity.Call("copyTextToClipboard", content);
    }

  /// ////////////////////////
  /// <summary>
  /// Callbacks for java
  /// </summary>
  /// <param name="data"></param>
  private void OnJapanSdkLoginSuccess(string data)
  {
    // The payload is name|openId; for example, player|123 gives user_name player and open_id 123.
    // With fewer than two tokens, Lua is never called.
    string[] tokens = data.Split('|');
    if(tokens.Length >= 2)  
    {
      string user_name = tokens[0];
      string open_id = tokens[1];

      SLua.LuaFunction func = LuaManager.luaState["OnJapanSDKLoginSuccess"] as SLua.LuaFunction;
      func.call(user_name, open_id);
    }
  }

  private void OnJapanSdkLoginFail(string message)
  {
    SLua.LuaFunction func = LuaManager.luaState["OnJapanSDKLoginFail"] as SLua.LuaFunction;
    func.call(message);
  }

  private void OnJapanSdkPaySuccess(string datas)
  {
    TDDebug.Log("C# OnJapanSdkPaySuccess");
    // The Android layout is productId|name|price|count|pt|orderId, with each field trimmed. A
    // payload with fewer than six tokens is dropped.
    string[] tokens = datas.Split('|');
    if(tokens.Length >= 6)  
    {
      string productid = tokens[0].Trim();
      string productname = tokens[1].Trim();
      string productprice = tokens[2].Trim();
      string productcount = tokens[3].Trim();
      string pt = tokens[4].Trim();
      string orderid = tokens[5].Trim();

      SLua.LuaFunction func = LuaManager.luaState["OnJapanSdkPaySuccess"] as SLua.LuaFunction;
      func.call(productid, productname, productprice, productcount, pt, orderid);
    }
  }

  private void OnJapanSdkPaySuccessForiOS(string msg)
  {
    TDDebug.Log("C# OnJapanSdkPaySuccessForiOS");
    // Same six-field count, but here the fifth field is the order id and the sixth is the direct
    // product id, and the tokens are not trimmed.
    string[] tokens = msg.Split('|');

    if (tokens.Length >= 6) {
      string product_id = tokens[0];
      string product_name = tokens [1];
      string product_price = tokens [2];
      string product_count = tokens [3];
      string order_id = tokens [4];
      string direct_product_id = tokens[5];

      SLua.LuaFunction func = LuaManager.luaState["OnJapanSdkPaySuccessForiOS"] as SLua.LuaFunction;
      func.call(product_id, product_name, product_price, product_count, order_id, direct_product_id);
    }
  }

  private void OnJapanSdkPayFailed(string error)
  {
    TDDebug.Log("C# OnJapanSdkPayFailed: " + error);
    SLua.LuaFunction func = LuaManager.luaState["OnJapanSdkPayFailed"] as SLua.LuaFunction;
    func.call(error);
  }

  private void OnJapanSdkGetMigrateId(string mid)
  {
    SLua.LuaFunction func = LuaManager.luaState["OnJapanSdkGetMigrateId"] as SLua.LuaFunction;
    func.call(mid);
  }

  private void OnJapanSdkSetMigratePass(string message)
  {
    SLua.LuaFunction func = LuaManager.luaState["OnJapanSdkSetMigratePass"] as SLua.LuaFunction;
    // The Java message is not passed on; Lua is called with no arguments.
    func.call();
  }

  private void OnJapanSdkSetMigratePassFail(string message)
  {
    SLua.LuaFunction func = LuaManager.luaState["OnJapanSdkSetMigratePassFail"] as SLua.LuaFunction;
    func.call(message);
  }

  private void OnJapanSdkMigratedeviceSuccess(string datas)
  {
    // The payload is migrateId|password, and shorter payloads are ignored.
    string[] tokens = datas.Split('|');
    if (tokens.Length >= 2)  
    {
      string mid = tokens[0];
      string mpass = tokens[1];

      SLua.LuaFunction func = LuaManager.luaState["OnJapanSdkMigratedeviceSuccess"] as SLua.LuaFunction;
      func.call(mid, mpass);
    }
  }

  private void OnJapanSdkMigratedeviceFail(string message)
  {
    SLua.LuaFunction func = LuaManager.luaState["OnJapanSdkMigratedeviceFail"] as SLua.LuaFunction;
    func.call(message);
  }

  private void payment_in_processing()
  {
    SLua.LuaFunction func = LuaManager.luaState["payment_in_processing"] as SLua.LuaFunction;
    func.call();
  }

  private void OnJapanSdkRequestPermissionGranted()
  {
    // Runs mainLogic only while GameMain.is_mainlogin_run is false, so the stored callback is
    // skipped once that flag is set.
    if (!GameMain.is_mainlogin_run)
    {
      mainLogic();
    }
  }

  /// <summary>
  /// Re-checks the permission when the settings round-trip reports back. If it is still missing,
  /// the settings prompt appears again, so the player loops until access is granted.
  /// </summary>
  private void OnJapanSdkSettingPermissionCallback()
  {
    if (!IsGrantPermission(write_permission))
    {
      OnJapanSdkRequestPermissionNeedGotoSettings();
    }
    else if (!GameMain.is_mainlogin_run)
    {
      mainLogic();
    }
  }

  private void OnJapanSdkRequestPermissionDenied()
  {
    // On confirmation it requests the permission again with code 200, which restarts the granted
    // or denied cycle.
    FileUpdateUI.Instance.ShowBox("「百姫退魔」は下記機能のため、端末のストレージ権限が必要です。\n・ゲーム更新データのダウンロード及び保存\n・Twitterへの画像シェア\nゲームを正常にプレイしていただくために必要な権限です、ご確認するようお願い致します。", (ok) =>
    {
      RequestPermission(write_permission, 200);
    }, false, null);
  }

  private void OnJapanSdkRequestPermissionNeedGotoSettings()
  {
    FileUpdateUI.Instance.ShowBox("「百姫退魔」をプレイするためには、端末のストレージ権限をONにする必要がございます。端末のアプリ設定で「権限」をご確認ください", (ok) =>
    {
      GoToAppSetting(300);
    }, false, null);
  }

  /// <summary>
  /// Stores callBack before checking, so whichever later callback sees the grant can run it. When
  /// permission is already granted it runs synchronously; otherwise request code 100 starts the
  /// prompt cycle.
  /// </summary>
  public override void CheckWritePermission(Action callBack)
  {
    TDDebug.Log("japan CheckWritePermission");
    mainLogic = callBack;
    if (!IsGrantPermission(write_permission))
    {
      TDDebug.Log("do not have write permission!");
      RequestPermission(write_permission, 100);
    }
    else
    {
      TDDebug.Log("run mainLogic");
      mainLogic();
    }
  }
}
