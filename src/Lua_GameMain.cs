/*
 * Exposes the GameMain component to Lua scripts through SLua. reg builds a Lua type table named
 * "GameMain" and fills it with static C# functions that the Lua runtime calls with a raw state
 * pointer. Each function reads its arguments off the Lua stack, calls the matching GameMain
 * member, and pushes true followed by any result; a thrown exception is handed to error instead.
 * Instance wrappers take the GameMain object from stack index 1 and their arguments from index 2
 * on, while the _s wrappers call statics and read from index 1. Static fields are exposed as
 * getter/setter pairs, and delegate fields get setters only.
 */
using System;
using SLua;
using UnityEngine;
/// <summary>
/// Preserve keeps Unity's code stripping from removing this class and its members, because they are
/// reached only through the registrations in reg and never by direct C# calls.
/// </summary>
[UnityEngine.Scripting.Preserve]
public class Lua_GameMain : LuaObject{
	/// <summary>
	/// MonoPInvokeCallback lets this static method be handed to the native Lua library as a
	/// callback under ahead-of-time compilation; every wrapper below carries the same pair of
	/// attributes.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int Gc(IntPtr l) {
		try{
			// Anything thrown while fetching or casting index 1 reaches the catch below, so a call
			// made without a GameMain receiver becomes a Lua error rather than a crash.
			GameMain self=(GameMain)checkSelf(l);
			self.Gc();
			// The count returned must equal the number of values pushed: 1 here for the flag
			// alone, 2 in wrappers that also push a result.
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			// error reports the exception to the Lua side, and its return value becomes this
			// function's result count, so no C# exception crosses back into native code.
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int Awake(IntPtr l) {
		try{
			GameMain self=(GameMain)checkSelf(l);
			self.Awake();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int ReleaseVideoRT(IntPtr l) {
		try{
			GameMain self=(GameMain)checkSelf(l);
			self.ReleaseVideoRT();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int PlayVideo(IntPtr l) {
		try{
			GameMain self=(GameMain)checkSelf(l);
			self.PlayVideo();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int check_video(IntPtr l) {
		try{
			GameMain self=(GameMain)checkSelf(l);
			self.check_video();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int PlayMovie(IntPtr l) {
		try{
			GameMain self=(GameMain)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			GameMain.MovieEndCallBack a2;
			// checkDelegate turns the Lua value at index 3 into a GameMain.MovieEndCallBack that
			// PlayMovie can invoke later.
			LuaDelegation.checkDelegate(l,3,out a2);
			System.Single a3;
			checkType(l,4,out a3);
			self.PlayMovie(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int SendHtppLog(IntPtr l) {
		try{
			GameMain self=(GameMain)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.String[] a2;
			checkArray(l,3,out a2);
			System.String[] a3;
			checkArray(l,4,out a3);
			self.SendHtppLog(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int SetUITexture(IntPtr l) {
		try{
			GameMain self=(GameMain)checkSelf(l);
			NGUIWraper a1;
			checkType(l,2,out a1);
			System.String a2;
			checkType(l,3,out a2);
			self.SetUITexture(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int DestroyPhotoTexture(IntPtr l) {
		try{
			GameMain self=(GameMain)checkSelf(l);
			self.DestroyPhotoTexture();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int ReStart(IntPtr l) {
		try{
			GameMain self=(GameMain)checkSelf(l);
			self.ReStart();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int LoadSynchronization(IntPtr l) {
		try{
			GameMain self=(GameMain)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			var ret=self.LoadSynchronization(a1);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int IsIOSCheckState(IntPtr l) {
		try{
			GameMain self=(GameMain)checkSelf(l);
			var ret=self.IsIOSCheckState();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int OnTokenReceived(IntPtr l) {
		try{
			GameMain self=(GameMain)checkSelf(l);
			System.Object a1;
			checkType(l,2,out a1);
			Firebase.Messaging.TokenReceivedEventArgs a2;
			checkType(l,3,out a2);
			self.OnTokenReceived(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int OnMessageReceived(IntPtr l) {
		try{
			GameMain self=(GameMain)checkSelf(l);
			System.Object a1;
			checkType(l,2,out a1);
			Firebase.Messaging.MessageReceivedEventArgs a2;
			checkType(l,3,out a2);
			self.OnMessageReceived(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int GetInstance_s(IntPtr l) {
		try {
			// Whatever GetInstance returns, null included, is pushed as is.
			var ret=GameMain.GetInstance();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int CloseNotice_s(IntPtr l) {
		try {
			GameMain.CloseNotice();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int EnableBugly_s(IntPtr l) {
		try {
			GameMain.EnableBugly();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int StopMovie_s(IntPtr l) {
		try {
			GameMain.StopMovie();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int HttpGetTextCall_s(IntPtr l) {
		try {
			System.String a1;
			checkType(l,1,out a1);
			GameMain.httpcallback a2;
			LuaDelegation.checkDelegate(l,2,out a2);
			GameMain.httpcallback a3;
			LuaDelegation.checkDelegate(l,3,out a3);
			System.Boolean a4;
			checkType(l,4,out a4);
			GameMain.HttpGetTextCall(a1,a2,a3,a4);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int SendHttpPost_s(IntPtr l) {
		try {
			System.String a1;
			checkType(l,1,out a1);
			System.String[] a2;
			// Each array is filled by checkArray from the Lua value at its index and goes to
			// SendHttpPost as a separate argument, in stack order.
			checkArray(l,2,out a2);
			System.String[] a3;
			checkArray(l,3,out a3);
			GameMain.httpcallback a4;
			LuaDelegation.checkDelegate(l,4,out a4);
			GameMain.httpcallback a5;
			LuaDelegation.checkDelegate(l,5,out a5);
			GameMain.SendHttpPost(a1,a2,a3,a4,a5);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int setDesignContentScale_s(IntPtr l) {
		try {
			GameMain.setDesignContentScale();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int IsDebug_s(IntPtr l) {
		try {
			var ret=GameMain.IsDebug();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int IsEditor_s(IntPtr l) {
		try {
			var ret=GameMain.IsEditor();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int CaptureScreenFromReadPixel_s(IntPtr l) {
		try {
			System.String a1;
			checkType(l,1,out a1);
			var ret=GameMain.CaptureScreenFromReadPixel(a1);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_clientVersion(IntPtr l) {
		try{
			pushValue(l,true);
			pushValue(l,GameMain.clientVersion);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_clientVersion(IntPtr l) {
		try{
			System.String v;
			// checkType throws when index 2 cannot be read as a string, so a wrong type leaves
			// clientVersion unchanged and reaches the catch.
			checkType(l,2,out v);
			GameMain.clientVersion=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_client_type(IntPtr l) {
		try{
			pushValue(l,true);
			pushValue(l,GameMain.client_type);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_client_type(IntPtr l) {
		try{
			System.String v;
			checkType(l,2,out v);
			GameMain.client_type=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_client_appid(IntPtr l) {
		try{
			pushValue(l,true);
			pushValue(l,GameMain.client_appid);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_client_appid(IntPtr l) {
		try{
			System.String v;
			checkType(l,2,out v);
			GameMain.client_appid=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_client_id(IntPtr l) {
		try{
			pushValue(l,true);
			pushValue(l,GameMain.client_id);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_client_id(IntPtr l) {
		try{
			System.String v;
			checkType(l,2,out v);
			GameMain.client_id=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_ZipKeyName(IntPtr l) {
		try{
			pushValue(l,true);
			pushValue(l,GameMain.ZipKeyName);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_ZipKeyName(IntPtr l) {
		try{
			System.String v;
			checkType(l,2,out v);
			GameMain.ZipKeyName=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_downLock(IntPtr l) {
		try{
			pushValue(l,true);
			pushValue(l,GameMain.downLock);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_downLock(IntPtr l) {
		try{
			// downLock is declared as Object, so any Lua value checkType can read as an Object is
			// accepted and stored.
			System.Object v;
			checkType(l,2,out v);
			GameMain.downLock=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_downFinish(IntPtr l) {
		try{
			pushValue(l,true);
			pushValue(l,GameMain.downFinish);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_downFinish(IntPtr l) {
		try{
			System.Boolean v;
			// A value that checkType cannot read as a Boolean throws here, leaving downFinish
			// untouched.
			checkType(l,2,out v);
			GameMain.downFinish=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_ignoreUpdate(IntPtr l) {
		try{
			pushValue(l,true);
			pushValue(l,GameMain.ignoreUpdate);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_ignoreUpdate(IntPtr l) {
		try{
			System.Boolean v;
			checkType(l,2,out v);
			GameMain.ignoreUpdate=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_res_suffix(IntPtr l) {
		try{
			pushValue(l,true);
			pushValue(l,GameMain.res_suffix);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_res_suffix(IntPtr l) {
		try{
			System.String v;
			checkType(l,2,out v);
			GameMain.res_suffix=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_enable_limit_fps(IntPtr l) {
		try{
			pushValue(l,true);
			pushValue(l,GameMain.enable_limit_fps);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_enable_limit_fps(IntPtr l) {
		try{
			System.Boolean v;
			checkType(l,2,out v);
			GameMain.enable_limit_fps=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_is_mainlogin_run(IntPtr l) {
		try{
			pushValue(l,true);
			pushValue(l,GameMain.is_mainlogin_run);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_is_mainlogin_run(IntPtr l) {
		try{
			System.Boolean v;
			checkType(l,2,out v);
			GameMain.is_mainlogin_run=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_KeyCallBack(IntPtr l) {
		try{
			GameMain.KeydelegateCallBack v;
			// Whatever op is returned, v is the delegate built from the Lua value at index 2, and
			// the branches below only decide how it is combined with the field.
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) GameMain.KeyCallBack=v;
			else if(op==1) GameMain.KeyCallBack+=v;
			else if(op==2) GameMain.KeyCallBack-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_appfocus_callback(IntPtr l) {
		try{
			GameMain.OnApplicationFocus v;
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) GameMain.appfocus_callback=v;
			else if(op==1) GameMain.appfocus_callback+=v;
			else if(op==2) GameMain.appfocus_callback-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_pause_count(IntPtr l) {
		try{
			pushValue(l,true);
			pushValue(l,GameMain.pause_count);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_pause_count(IntPtr l) {
		try{
			System.Int32 v;
			checkType(l,2,out v);
			// Any Int32 is stored as is; no range or sign check is made before assigning
			// pause_count.
			GameMain.pause_count=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_TD_LOD(IntPtr l) {
		try{
			pushValue(l,true);
			// The enum is pushed as its underlying int, so Lua sees a number rather than a named
			// value.
			pushEnum(l,(int)GameMain.TD_LOD);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_TD_LOD(IntPtr l) {
		try{
			ShaderLod.LEVEL_OF_DETAIL v;
			// checkEnum reads index 2 as a LEVEL_OF_DETAIL value, mirroring the int form pushed by
			// get_TD_LOD.
			checkEnum(l,2,out v);
			GameMain.TD_LOD=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_OnUpdate(IntPtr l) {
		try{
			GameMain.CallBack v;
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) GameMain.OnUpdate=v;
			else if(op==1) GameMain.OnUpdate+=v;
			else if(op==2) GameMain.OnUpdate-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_OnRayCast(IntPtr l) {
		try{
			GameMain.RayCallBack v;
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) GameMain.OnRayCast=v;
			else if(op==1) GameMain.OnRayCast+=v;
			else if(op==2) GameMain.OnRayCast-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_IsMainCity(IntPtr l) {
		try{
			pushValue(l,true);
			pushValue(l,GameMain.IsMainCity);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_IsMainCity(IntPtr l) {
		try{
			System.Boolean v;
			checkType(l,2,out v);
			GameMain.IsMainCity=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[UnityEngine.Scripting.Preserve]
	public static void reg(IntPtr l) {
		// getTypeTable starts the "GameMain" table, which the addMember calls below fill and
		// createTypeMetatable finishes, so this call has to come first.
		getTypeTable(l,"GameMain");
		// Methods registered by delegate alone use the C# method name as the Lua name; the
		// instance methods come first, through OnMessageReceived.
		addMember(l,Gc);
		addMember(l,Awake);
		addMember(l,ReleaseVideoRT);
		addMember(l,PlayVideo);
		addMember(l,check_video);
		addMember(l,PlayMovie);
		addMember(l,SendHtppLog);
		addMember(l,SetUITexture);
		addMember(l,DestroyPhotoTexture);
		addMember(l,ReStart);
		addMember(l,LoadSynchronization);
		addMember(l,IsIOSCheckState);
		addMember(l,OnTokenReceived);
		addMember(l,OnMessageReceived);
		// The wrappers carrying the _s suffix, from here through CaptureScreenFromReadPixel_s,
		// wrap GameMain statics and take no receiver from the stack.
		addMember(l,GetInstance_s);
		addMember(l,CloseNotice_s);
		addMember(l,EnableBugly_s);
		addMember(l,StopMovie_s);
		addMember(l,HttpGetTextCall_s);
		addMember(l,SendHttpPost_s);
		addMember(l,setDesignContentScale_s);
		addMember(l,IsDebug_s);
		addMember(l,IsEditor_s);
		addMember(l,CaptureScreenFromReadPixel_s);
		// Each field is registered under a Lua name with its getter and setter; the final false
		// marks it as a static member rather than a per-instance one.
		addMember(l,"clientVersion",get_clientVersion,set_clientVersion,false);
		addMember(l,"client_type",get_client_type,set_client_type,false);
		addMember(l,"client_appid",get_client_appid,set_client_appid,false);
		addMember(l,"client_id",get_client_id,set_client_id,false);
		addMember(l,"ZipKeyName",get_ZipKeyName,set_ZipKeyName,false);
		addMember(l,"downLock",get_downLock,set_downLock,false);
		addMember(l,"downFinish",get_downFinish,set_downFinish,false);
		addMember(l,"ignoreUpdate",get_ignoreUpdate,set_ignoreUpdate,false);
		addMember(l,"res_suffix",get_res_suffix,set_res_suffix,false);
		addMember(l,"enable_limit_fps",get_enable_limit_fps,set_enable_limit_fps,false);
		addMember(l,"is_mainlogin_run",get_is_mainlogin_run,set_is_mainlogin_run,false);
		// A null getter makes the delegate field write-only from Lua; only set_KeyCallBack is
		// bound, and appfocus_callback, OnUpdate and OnRayCast are registered the same way.
		addMember(l,"KeyCallBack",null,set_KeyCallBack,false);
		addMember(l,"appfocus_callback",null,set_appfocus_callback,false);
		addMember(l,"pause_count",get_pause_count,set_pause_count,false);
		addMember(l,"TD_LOD",get_TD_LOD,set_TD_LOD,false);
		addMember(l,"OnUpdate",null,set_OnUpdate,false);
		addMember(l,"OnRayCast",null,set_OnRayCast,false);
		addMember(l,"IsMainCity",get_IsMainCity,set_IsMainCity,false);
		// createTypeMetatable closes the table built above and names MonoBehaviour as the base
		// type, so calls not found in this table are resolved through the base type's binding.
		createTypeMetatable(l,null, typeof(GameMain),typeof(UnityEngine.MonoBehaviour));
	}
}
