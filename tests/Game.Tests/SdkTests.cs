/*
 * Drives the static SDKWraper facade from Lua and answers as the Java side would, by sending
 * messages to the "_SDK" object. The constructor clears GameMain.is_mainlogin_run, which gates the
 * permission callbacks, and Dispose puts it back. Java calls are checked through log lines of the
 * form "Android activity: method(args)". Success payloads are fields split on '|' and trimmed; the
 * MSDK test swaps the kit in through reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SLua;
using UnityEngine;
using Xunit;

// SDKWraper over JapanSDK and MSDK, called from Lua, answered by the Android activity and Twitter stand-ins.
public class SdkTests : TestEnv
{
	readonly bool mainLoginRun;

	public SdkTests()
	{
		// The permission test needs the flag false at first, whatever an earlier test left.
		mainLoginRun = GameMain.is_mainlogin_run;
		GameMain.is_mainlogin_run = false;
		LuaTest.Boot();
	}

	public override void Dispose()
	{
		GameMain.is_mainlogin_run = mainLoginRun;
		base.Dispose();
	}

	static LuaTable R { get { return (LuaTable)LuaTest.Get("r"); } }

	// As UnitySendMessage from the Java side: the named object's method gets the payload.
	static void Java(string method, string payload) { GameObject.Find("_SDK").SendMessage(method, payload); }

	[Fact]
	public void FacadeReachesTheActivityAndItsAnswersReachLua()
	{
		var log = new List<string>();
		// Every log message is kept so the Java calls and the Twitter sign-in failure can be found
		// afterwards.
		Action<string, LogType> onLog = (m, t) => log.Add(m);
		Debug.logged += onLog;
		try
		{
			SDKWraper.Init();
			LuaTest.Run(@"
r = { granted = 0 }
function OnJapanSDKLoginFail(m) r.login = m end
function OnJapanSdkPayFailed(m) r.pay = m end
function OnJapanSdkGetMigrateId(id) r.mid = id end
function OnJapanSdkSetMigratePassFail(m) r.pass = m end
function OnJapanSdkMigratedeviceFail(m) r.migrate = m end
function OnJapanSdkTwitterShareFail() r.tweet = true end
SDKWraper.Login()
SDKWraper.OtherDeviceLogin()
SDKWraper.Pay('p1', 'dp1')
SDKWraper.GetMigrateId()
SDKWraper.SetMigratePass('a', 'b')
SDKWraper.Migratedevice('m', 'p')
r.uid, r.passSet, r.left = SDKWraper.GetUserId(), SDKWraper.IsPasswordSet(), SDKWraper.CheckIsPayInfoLeft()
r.unique, r.mac = SDKWraper.GetUniqueId(), SDKWraper.GetAddressMAC()
SDKWraper.ClearPayInfo()
SDKWraper.RecordCreateRole('9')
SDKWraper.RecordCompletePay('p1', '9', '120', '1')
SDKWraper.ShareTwitterComplete('9')
SDKWraper.OpenHomePageUrl()
SDKWraper.OpenOfficialTwitterPageUrl()
SDKWraper.OpenCSMail('9', '1', 's1', '1.0')
SDKWraper.CopyToClipboard('text')
SDKWraper.TwitterCompose('shot.png', 'hello', 'tag')
r.perm = SDKWraper.IsGrantPermission('android.permission.WRITE_EXTERNAL_STORAGE')
SDKWraper.CheckWritePermission(function() r.granted = r.granted + 1 end)
r.now = r.granted
SDKWraper.SetMsdkLogoutState(true)
r.logout, r.name, r.channel = SDKWraper.GetMsdkLogoutState(), SDKWraper.GetSDKName(), SDKWraper.GetSDKChannelId()
r.hidden = SDKWraper.Init
");
			// Failures are not delivered synchronously; they reach Lua only after the frames
			// below.
			Assert.Null(R["login"]);
			Frames(2);
		}
		finally { Debug.logged -= onLog; }
		var r = R;
		Assert.Contains("not available", (string)r["login"]);
		Assert.Contains("not available", (string)r["pay"]);
		// GetMigrateId answers with an empty string, not a failure message.
		Assert.Equal("", r["mid"]);
		Assert.Contains("not available", (string)r["pass"]);
		Assert.Contains("not available", (string)r["migrate"]);
		Assert.Equal(("", false, ""), (r["uid"], r["passSet"], r["left"]));
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, r["unique"]);
		Assert.NotEmpty((string)r["mac"]);
		// CheckWritePermission ran its callback once at the call (now is 1), and the frames that
		// follow add no further call.
		Assert.Equal((true, 1.0, 1.0), (r["perm"], r["now"], r["granted"]));
		// The channel id is the literal string "null".
		Assert.Equal((true, "japan", "null"), (r["logout"], r["name"], r["channel"]));
		// Init is hidden from Lua, so it reads as nil.
		Assert.Null(r["hidden"]);
		// Twitter has no session: the failed sign-in is logged and the share callbacks stay silent.
		Assert.Null(r["tweet"]);
		Assert.Contains(log, e => e.Contains("Twitter sign-in"));
		// the Java methods get the arguments in their order
		foreach (var call in new[] { "pay(p1, dp1)", "setMigratePass(a, b)", "migratedevice(m, p)", "recordPay(p1, 9, 120, 1)", "recordTwitterShare(9)", "openCSMail(9, 1, s1, 1.0)", "copyTextToClipboard(text)" })
			Assert.Contains("Android activity: " + call, log);
		// The logout state is static, so it is reset for later tests.
		SDKWraper.SetMsdkLogoutState(false);
	}

	[Fact]
	public void PermissionAnswersRunTheWaitingLogicOnlyBeforeTheMainLogin()
	{
		SDKWraper.Init();
		// The callback runs once at once, then once for each permission or settings answer: 3 in
		// all.
		LuaTest.Run(@"
r = { granted = 0 }
SDKWraper.CheckWritePermission(function() r.granted = r.granted + 1 end)
SDKWraper.RequestPermission('android.permission.WRITE_EXTERNAL_STORAGE', 100)
SDKWraper.GoToAppSetting(300)");
		Frames(2);
		Assert.Equal(3.0, R["granted"]);
		// With the main login marked as run, the same answers no longer reach the waiting
		// callback, so granted stays 3.
		GameMain.is_mainlogin_run = true;
		LuaTest.Run(@"
SDKWraper.RequestPermission('android.permission.WRITE_EXTERNAL_STORAGE', 200)
SDKWraper.GoToAppSetting(300)");
		Frames(2);
		Assert.Equal(3.0, R["granted"]);
	}

	[Fact]
	public void JavaSuccessPayloadsReachLuaWithTheirFieldsAndShortOnesAreDropped()
	{
		SDKWraper.Init();
		LuaTest.Run(@"
r = { calls = 0 }
function OnJapanSDKLoginSuccess(...) r.login = table.concat({...}, ','); r.calls = r.calls + 1 end
function OnJapanSdkPaySuccess(...) r.pay = table.concat({...}, ','); r.calls = r.calls + 1 end
function OnJapanSdkMigratedeviceSuccess(...) r.migrate = table.concat({...}, ','); r.calls = r.calls + 1 end
function OnJapanSdkSetMigratePass(...) r.pass = select('#', ...); r.calls = r.calls + 1 end");
		// Payloads below the needed field count are dropped: login needs 2, pay 6, migrate 2.
		Java("OnJapanSdkLoginSuccess", "player");
		Java("OnJapanSdkPaySuccess", "p1|Gems|120|1|gp");
		Java("OnJapanSdkMigratedeviceSuccess", "m1");
		Assert.Equal(0.0, R["calls"]);
		Java("OnJapanSdkLoginSuccess", "player|123");
		// Fields are trimmed, so " p1 " reaches Lua as "p1".
		Java("OnJapanSdkPaySuccess", " p1 | Gems | 120 | 1 | gp | GPA.7 ");
		Java("OnJapanSdkMigratedeviceSuccess", "m1|secret");
		Java("OnJapanSdkSetMigratePass", "ok");
		var r = R;
		Assert.Equal("player,123", r["login"]);
		Assert.Equal("p1,Gems,120,1,gp,GPA.7", r["pay"]);
		Assert.Equal("m1,secret", r["migrate"]);
		// SetMigratePass's callback gets no arguments, whatever the payload.
		Assert.Equal(0.0, r["pass"]);
	}

	[Fact]
	public void MsdkForwardsToTheActivityAndRelaysItsCallbacks()
	{
		// As a build whose SDKWraper.Init adds MSDK to "_SDK": the kit is fixed to JapanSDK there, so the test hands it over.
		var msdk = new GameObject("_SDK").AddComponent<MSDK>();
		Frames(1);
		// The private static kit is swapped for the MSDK component and restored in finally.
		var field = typeof(SDKWraper).GetField("sdk", BindingFlags.NonPublic | BindingFlags.Static);
		var before = field.GetValue(null);
		field.SetValue(null, msdk);
		try
		{
			LuaTest.Run(@"
r = {}
function OnMSDKPayNeedLogin() r.needLogin = true end
function OnMSDKLoginSuccess(name, id) r.login = name .. ',' .. id end
function OnYSDKPayCallBack() r.paid = true end
SDKWraper.Login('player')
SDKWraper.Pay('p1', 600, 'Gems', 'desc', 1, 'z1', 'extra', false)
SDKWraper.SwitchUser()
SDKWraper.ShowFloatIcon()
SDKWraper.IsInGame(true)
r.record, r.flag, r.payRecord = SDKWraper.GetLoginRecord(), SDKWraper.GetGameCenterFlag(), SDKWraper.GetPayNeedLoginRecord()");
			// The pay-needs-login callback is not synchronous; it arrives after the frames.
			Assert.Null(R["needLogin"]);
			Frames(2);
			// The payload splits on '~' into name "player" and id "42".
			Java("OnLoginSuccess", "player~42");
			Java("OnPaySuccess", "");
		}
		finally { field.SetValue(null, before); }
		var r = R;
		Assert.Equal(true, r["needLogin"]);
		// Without device answers, the record reads 0 and the two flags read empty.
		Assert.Equal((0.0, "", ""), (r["record"], r["flag"], r["payRecord"]));
		Assert.Equal("player,42", r["login"]);
		Assert.Equal(true, r["paid"]);
	}
}
