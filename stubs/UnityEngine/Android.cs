// Stand-in for UnityEngine's Android Java bridge: the Unity activity answers the project's Java calls (storage granted; sign-in, pay and migration unavailable) through UnitySendMessage on a later frame.
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string m_ClassName;
		internal AndroidJavaObject(string className) { m_ClassName = className; }

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Invoke(methodName, args) is T t ? t : default(T); }

		internal virtual object Invoke(string methodName, object[] args)
		{
			// Unity throws an AndroidJavaException for a method the Java class lacks; here a
			// warning is logged and null is returned, so Call<T> gives default(T).
			Debug.LogWarning("AndroidJavaObject " + m_ClassName + ": no method " + methodName + " on this device");
			return null;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string fieldName)
		{
			if (m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && UnityActivity.s_Current is T a) return a;
			// Only UnityPlayer.currentActivity resolves; any other static field gives a warning
			// and default(T) instead of Unity's exception.
			Debug.LogWarning("AndroidJavaClass " + m_ClassName + ": no static field " + fieldName + " on this device");
			return default(T);
		}
	}

	// The game's activity on a desktop: no account, no billing, storage always writable. Every call is logged (records, links, clipboard); answers go to the SDK's "_SDK" object.
	sealed class UnityActivity : AndroidJavaObject
	{
		internal static readonly UnityActivity s_Current = new UnityActivity();
		const string Receiver = "_SDK";

		UnityActivity() : base("com.unity3d.player.UnityPlayerActivity") { }

		internal override object Invoke(string methodName, object[] args)
		{
			Debug.Log("Android activity: " + methodName + "(" + string.Join(", ", args) + ")");
			switch (methodName)
			{
				case "isGrantPermission": return true;
				case "requestPermission": return Send("OnJapanSdkRequestPermissionGranted", "");
				case "goToAppSetting": return Send("OnJapanSdkSettingPermissionCallback", "");
				case "login": return Send("OnJapanSdkLoginFail", Unavailable("Sign-in"));
				case "loginSDK": Debug.LogWarning(Unavailable("Sign-in")); return null;
				case "pay": return args.Length == 2 ? Send("OnJapanSdkPayFailed", Unavailable("Billing")) : Send("OnPayNeedLogin", "");
				case "getMigrateId": return Send("OnJapanSdkGetMigrateId", "");
				case "setMigratePass": return Send("OnJapanSdkSetMigratePassFail", Unavailable("Account migration"));
				case "migratedevice": return Send("OnJapanSdkMigratedeviceFail", Unavailable("Account migration"));
				case "isPasswordSet": return false;
				case "getUserId": case "checkIsPayInfoLeft": case "GetGameCenterFlag": case "GetPayNeedLoginRecord": return "";
				case "GetLoginRecord": return 0;
				case "getUniqueId": return SystemInfo.deviceUniqueIdentifier;
				case "getAddressMAC": return MacAddress();
				case "copyTextToClipboard": case "logout": case "switchUser": case "clearPayInfo": case "IsInGame":
				case "openHomePageUrl": case "openOfficialTwitterPageUrl": case "openCSMail":
				case "showAdFloat": case "hideAdFloat": case "showStartADView": case "showPauseADView": case "share2QQ": case "share2WX":
					return null;
			}
			if (methodName.StartsWith("record")) return null;
			return base.Invoke(methodName, args);
		}

		static string Unavailable(string service) { return service + " is not available on this device"; }

		// As UnitySendMessage: the named object's method gets the string on a later frame.
		static object Send(string method, string message)
		{
			PlayerLoop.AfterFrames(1, () =>
			{
				var go = GameObject.Find(Receiver);
				if (go == null) Debug.LogWarning("UnitySendMessage: object " + Receiver + " not found for " + method);
				else go.SendMessage(method, message);
			});
			return null;
		}

		static string MacAddress()
		{
			foreach (var n in NetworkInterface.GetAllNetworkInterfaces())
			{
				byte[] b = n.GetPhysicalAddress().GetAddressBytes();
				if (n.NetworkInterfaceType != NetworkInterfaceType.Loopback && b.Length == 6 && b.Any(x => x != 0)) return string.Join(":", b.Select(x => x.ToString("x2")));
			}
			return "02:00:00:00:00:00";
		}
	}
}
