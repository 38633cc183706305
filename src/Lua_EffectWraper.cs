/*
 * Exposes the EffectWraper component to Lua scripts through SLua. Each static function follows one
 * pattern: it reads its arguments from the Lua stack, calls the matching EffectWraper member, and
 * pushes true followed by any result. Any exception is handed to error instead, so Lua sees a
 * failure rather than a crash. Instance functions find the receiver at stack index 1, so their
 * arguments start at index 2. Functions ending in _s call static members and read arguments from
 * index 1. reg must run once on a Lua state before scripts can use the EffectWraper type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SLua;

/// <summary>
/// Preserve keeps Unity's code stripping from removing these functions, which are reached only
/// through the registration table and never called directly from C#.
/// </summary>
[UnityEngine.Scripting.Preserve]
public class Lua_EffectWraper : SLua.LuaObject
{
	/// <summary>
	/// Registration has to happen in three steps in this order: getTypeTable opens the type table,
	/// the addMember calls fill it, and createTypeMetatable closes it.
	/// </summary>
	static public void reg(IntPtr l)
	{
		SLua.LuaObject.getTypeTable(l,"EffectWraper");
		SLua.LuaObject.addMember(l,GetGameObject);
		SLua.LuaObject.addMember(l,Play);
		SLua.LuaObject.addMember(l,Stop);
		SLua.LuaObject.addMember(l,Remove);
		SLua.LuaObject.addMember(l,GetPos);
		SLua.LuaObject.addMember(l,SetPos);
		SLua.LuaObject.addMember(l,SetAngles);
		SLua.LuaObject.addMember(l,SetLocalPos);
		SLua.LuaObject.addMember(l,PreInfo);
		SLua.LuaObject.addMember(l,ChangeEVO);
		SLua.LuaObject.addMember(l,SetParent);
		SLua.LuaObject.addMember(l,SetRotate);
		SLua.LuaObject.addMember(l,SetScale);
		SLua.LuaObject.addMember(l,GetScale);
		SLua.LuaObject.addMember(l,GetWraper_s);
		SLua.LuaObject.addMember(l,Create_s);
		SLua.LuaObject.addMember(l,AllPause_s);
		SLua.LuaObject.addMember(l,EffectExhibition_s);
		SLua.LuaObject.addMember(l,ClearEffects_s);
		// The final false argument marks current_count as a static property, which matches the
		// getter and setter reading and writing EffectWraper.current_count with no instance.
		SLua.LuaObject.addMember(l,"current_count",get_current_count,set_current_count,false);
		// Passing null as the constructor means Lua cannot construct EffectWraper directly;
		// instances come from Create_s or GetWraper_s. MonoBehaviour is given as the base type, so
		// its members resolve on wrapped effects too.
		SLua.LuaObject.createTypeMetatable(l,null, typeof(EffectWraper),typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// The return count includes the leading true flag, so a getter like this one returns 2: the
	/// flag plus the value.
	/// </summary>
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int GetGameObject(IntPtr l) {
		try {
			EffectWraper self=(EffectWraper)checkSelf(l);
			GameObjectWraper v=self.GetGameObject();
			pushValue(l,true);
			pushValue(l,v);
			return 2;
		}
		catch(Exception e) {
			// Every wrapper ends with this catch, so a failing cast in checkSelf, a bad argument
			// type or an exception inside EffectWraper all reach Lua as an error result instead of
			// escaping.
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int Play(IntPtr l) {
		try {
			EffectWraper self=(EffectWraper)checkSelf(l);
			self.Play();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int Stop(IntPtr l) {
		try {
			EffectWraper self=(EffectWraper)checkSelf(l);
			self.Stop();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int Remove(IntPtr l) {
		try {
			EffectWraper self=(EffectWraper)checkSelf(l);
			self.Remove();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int GetPos(IntPtr l) {
		try {
			EffectWraper self=(EffectWraper)checkSelf(l);
			float[] v=self.GetPos();
			pushValue(l,true);
			pushValue(l,v);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// Given the Lua call effect:SetPos(1, 2, 3), the stack holds effect at index 1 and 1, 2, 3 at
	/// indices 2 to 4, so self.SetPos(1, 2, 3) runs and only true is returned.
	/// </summary>
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int SetPos(IntPtr l) {
		try {
			EffectWraper self=(EffectWraper)checkSelf(l);
			float a1;
			checkType(l,2,out a1);
			float a2;
			checkType(l,3,out a2);
			float a3;
			checkType(l,4,out a3);
			self.SetPos(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int SetAngles(IntPtr l) {
		try {
			EffectWraper self=(EffectWraper)checkSelf(l);
			float a1;
			checkType(l,2,out a1);
			float a2;
			checkType(l,3,out a2);
			float a3;
			checkType(l,4,out a3);
			self.SetAngles(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int SetLocalPos(IntPtr l) {
		try {
			EffectWraper self=(EffectWraper)checkSelf(l);
			float a1;
			checkType(l,2,out a1);
			float a2;
			checkType(l,3,out a2);
			float a3;
			checkType(l,4,out a3);
			self.SetLocalPos(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int PreInfo(IntPtr l) {
		try {
			EffectWraper self=(EffectWraper)checkSelf(l);
			float a1;
			checkType(l,2,out a1);
			float a2;
			checkType(l,3,out a2);
			float a3;
			checkType(l,4,out a3);
			self.PreInfo(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int ChangeEVO(IntPtr l) {
		try {
			EffectWraper self=(EffectWraper)checkSelf(l);
			ActorWraper a1;
			checkType(l,2,out a1);
			string a2;
			checkType(l,3,out a2);
			ActorWraper a3;
			checkType(l,4,out a3);
			string a4;
			checkType(l,5,out a4);
			self.ChangeEVO(a1,a2,a3,a4);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int SetParent(IntPtr l) {
		try {
			// The argument count is needed because matchType checks both the count and the types
			// from index 2 onward, which is how SetParent chooses an overload.
			int argc = LuaDLL.lua_gettop(l);
			// GameObjectWraper is tested before ActorWraper. If a value could match both, the
			// GameObjectWraper overload wins, so changing this order changes behaviour.
			if(matchType(l,argc,2,typeof(GameObjectWraper))){
				EffectWraper self=(EffectWraper)checkSelf(l);
				GameObjectWraper a1;
				checkType(l,2,out a1);
				self.SetParent(a1);
				pushValue(l,true);
				return 1;
			}
			else if(matchType(l,argc,2,typeof(ActorWraper))){
				EffectWraper self=(EffectWraper)checkSelf(l);
				ActorWraper a1;
				checkType(l,2,out a1);
				self.SetParent(a1);
				pushValue(l,true);
				return 1;
			}
			// When neither overload matches, this reports failure as a normal return of false plus
			// a message instead of raising a Lua error, so callers must check the first result.
			pushValue(l,false);
			LuaDLL.lua_pushstring(l,"No matched override function to call");
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int SetRotate(IntPtr l) {
		try {
			EffectWraper self=(EffectWraper)checkSelf(l);
			float a1;
			checkType(l,2,out a1);
			float a2;
			checkType(l,3,out a2);
			float a3;
			checkType(l,4,out a3);
			self.SetRotate(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int SetScale(IntPtr l) {
		try {
			EffectWraper self=(EffectWraper)checkSelf(l);
			float a1;
			checkType(l,2,out a1);
			float a2;
			checkType(l,3,out a2);
			float a3;
			checkType(l,4,out a3);
			self.SetScale(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int GetScale(IntPtr l) {
		try {
			EffectWraper self=(EffectWraper)checkSelf(l);
			float[] v=self.GetScale();
			pushValue(l,true);
			pushValue(l,v);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int GetWraper_s(IntPtr l) {
		try {
			GameObject a1;
			checkType(l,1,out a1);
			var ret=EffectWraper.GetWraper(a1);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// Reads fourteen positional arguments at indices 1 to 14, in the same order as
	/// EffectWraper.Create's parameters. Moving or inserting one here without changing Create would
	/// pass values into the wrong parameters.
	/// </summary>
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int Create_s(IntPtr l) {
		try {
			string a1;
			checkType(l,1,out a1);
			int a2;
			checkType(l,2,out a2);
			float[] a3;
			// Indices 3 and 4 go through checkArray, so Lua must pass tables that convert to float
			// arrays rather than single numbers.
			checkArray(l,3,out a3);
			float[] a4;
			checkArray(l,4,out a4);
			ActorWraper a5;
			checkType(l,5,out a5);
			string a6;
			checkType(l,6,out a6);
			ActorWraper a7;
			checkType(l,7,out a7);
			string a8;
			checkType(l,8,out a8);
			float a9;
			checkType(l,9,out a9);
			float a10;
			checkType(l,10,out a10);
			float a11;
			checkType(l,11,out a11);
			EffectVO.ArriveCallBack a12;
			// The Lua value at index 12 is turned into an EffectVO.ArriveCallBack delegate, which
			// lets the effect call back into Lua.
			LuaDelegation.checkDelegate(l,12,out a12);
			float a13;
			checkType(l,13,out a13);
			float a14;
			checkType(l,14,out a14);
			var ret=EffectWraper.Create(a1,a2,a3,a4,a5,a6,a7,a8,a9,a10,a11,a12,a13,a14);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int AllPause_s(IntPtr l) {
		try {
			bool a1;
			checkType(l,1,out a1);
			EffectWraper.AllPause(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int EffectExhibition_s(IntPtr l) {
		try {
			bool a1;
			checkType(l,1,out a1);
			EffectWraper.EffectExhibition(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int ClearEffects_s(IntPtr l) {
		try {
			EffectWraper.ClearEffects();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int get_current_count(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,EffectWraper.current_count);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[SLua.MonoPInvokeCallback(typeof(SLua.LuaCSFunction))]
	[UnityEngine.Scripting.Preserve]
	static public int set_current_count(IntPtr l) {
		try {
			int v;
			checkType(l,2,out v);
			EffectWraper.current_count=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
}
