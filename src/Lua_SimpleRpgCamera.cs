/*
 * Exposes a Unity camera component, SimpleRpgCamera, to Lua scripts through SLua: one static
 * lookup and 31 read/write properties, all implemented as static Lua C functions. Each callback
 * takes only the Lua state pointer. It reads its arguments from the Lua stack, touches the camera
 * object, pushes a leading true followed by any result, and returns how many values it pushed. Any
 * exception inside a callback is caught and its return value comes from error(l,e), so no
 * exception leaves a callback. Nothing here is reachable from Lua until reg runs and records every
 * callback in the SimpleRpgCamera type table.
 */
using System;
using SLua;
using System.Collections.Generic;
using UnityEngine.Scripting;
/// <summary>
/// Preserve keeps Unity's code stripping from removing this class, which is otherwise referenced
/// only through the delegates registered in reg.
/// </summary>
[Preserve]
public class Lua_SimpleRpgCamera : LuaObject {
	/// <summary>
	/// MonoPInvokeCallback marks the method as a native-callable LuaCSFunction, which ahead-of-time
	/// platforms need before a static method can be handed to the Lua runtime as a C function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int GetCamera_s (IntPtr l) {
		try {
			SimpleRpgCamera o;
			o=SimpleRpgCamera.GetCamera();
			// In every callback here, true is pushed before the payload, so a Lua caller always
			// finds the success flag in the first returned slot.
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			// Any exception raised by GetCamera ends up here, and the count error reports replaces
			// the normal 2 return values.
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_target(IntPtr l) {
		try {
			// Stack slot 1 holds the object the property was accessed on, and the cast to
			// SimpleRpgCamera throws InvalidCastException for any other type, so a wrong receiver
			// goes to the catch block instead of reading a field.
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			// The Transform reference is pushed as read at this moment; a later reassignment of
			// target on the camera is not reflected in a value Lua already holds.
			pushValue(l,self.target);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_target(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			UnityEngine.Transform v;
			// The new value sits in stack slot 2, after the receiver in slot 1; for example,
			// cam.target = t in Lua puts cam in slot 1 and t in slot 2.
			checkType(l,2,out v);
			self.target=v;
			pushValue(l,true);
			// Setters return 1 because only the success flag is pushed; the assigned value is not
			// echoed back to Lua.
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_collisionLayers(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.collisionLayers);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_collisionLayers(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			UnityEngine.LayerMask v;
			// LayerMask is a struct, so it is read with checkValueType rather than checkType, and
			// the assignment stores a copy of it.
			checkValueType(l,2,out v);
			self.collisionLayers=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_collisionStyle(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			// The enum goes to Lua as its integer value through the (int) cast, so a member whose
			// underlying value is 2 reaches Lua as the number 2, not as a name.
			pushEnum(l,(int)self.collisionStyle);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_collisionStyle(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			CameraCollisionStyle v;
			// checkEnum converts the number in slot 2 back to CameraCollisionStyle; the wrapper
			// itself does not check that the number matches a declared member.
			checkEnum(l,2,out v);
			self.collisionStyle=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_collisionAlpha(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.collisionAlpha);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_collisionAlpha(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Single v;
			// Reads slot 2 as a float. For example, cam.collisionAlpha = 0.5 stores 0.5f, and no
			// clamping or range check happens at this layer.
			checkType(l,2,out v);
			self.collisionAlpha=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_collisionFadeSpeed(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.collisionFadeSpeed);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_collisionFadeSpeed(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.collisionFadeSpeed=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_allowRotation(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			// The getters for bool properties push a C# bool, which arrives in Lua as a boolean
			// beside the leading true.
			pushValue(l,self.allowRotation);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_allowRotation(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			self.allowRotation=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_lockCursor(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.lockCursor);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_lockCursor(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			// The wrapper only stores the flag; any effect on the cursor depends on how
			// SimpleRpgCamera uses lockCursor.
			self.lockCursor=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_invertX(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.invertX);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_invertX(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			self.invertX=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_invertY(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.invertY);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_invertY(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			self.invertY=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_stayBehindTarget(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.stayBehindTarget);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_stayBehindTarget(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			self.stayBehindTarget=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_targetOffset(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			// Vector2 is a struct, so this pushes a copy; changing the returned value in Lua
			// leaves the camera untouched until it is assigned back through set_targetOffset.
			pushValue(l,self.targetOffset);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_targetOffset(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			UnityEngine.Vector2 v;
			checkType(l,2,out v);
			// The whole Vector2 is replaced at once; Lua cannot set one component in place through
			// this property.
			self.targetOffset=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_rotateObjects(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.rotateObjects);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_rotateObjects(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			self.rotateObjects=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_objectsToRotate(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			// The List<Transform> reference itself is pushed, with no copy made in this method.
			pushValue(l,self.objectsToRotate);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_objectsToRotate(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Collections.Generic.List<UnityEngine.Transform> v;
			checkType(l,2,out v);
			// Stores the list object produced by checkType in place of the current one; the
			// wrapper does not merge it with the existing list.
			self.objectsToRotate=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_fadeObjects(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.fadeObjects);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_fadeObjects(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			self.fadeObjects=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_fadeDistance(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.fadeDistance);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_fadeDistance(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			// fadeDistance is stored as given, with no check against distance or other camera
			// fields.
			self.fadeDistance=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_objectsToFade(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.objectsToFade);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_objectsToFade(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Collections.Generic.List<UnityEngine.Renderer> v;
			checkType(l,2,out v);
			// Same pattern as objectsToRotate, but the element type is Renderer, so checkType must
			// yield a List<Renderer> or an exception sends the call to the catch block.
			self.objectsToFade=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_originRotation(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.originRotation);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_originRotation(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			UnityEngine.Vector2 v;
			checkType(l,2,out v);
			self.originRotation=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_returnToOrigin(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.returnToOrigin);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_returnToOrigin(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			self.returnToOrigin=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_returnSmoothing(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.returnSmoothing);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_returnSmoothing(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.returnSmoothing=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_distance(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.distance);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_distance(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			// Worked call: cam.distance = 5 gives slot 2 the number 5, v becomes 5f, the field is
			// set, true is pushed and 1 is returned. This layer keeps no ordering rule between
			// distance, minDistance and maxDistance, so any such rule is left to SimpleRpgCamera
			// itself.
			self.distance=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_minDistance(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.minDistance);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_minDistance(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			// minDistance and maxDistance are written independently, so setting them one after
			// another from Lua can briefly leave minDistance above maxDistance at this layer.
			self.minDistance=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_maxDistance(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.maxDistance);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_maxDistance(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.maxDistance=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_sensitivity(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.sensitivity);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_sensitivity(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			UnityEngine.Vector2 v;
			checkType(l,2,out v);
			// sensitivity takes a Vector2 like targetOffset, so both axes must be supplied
			// together in one assignment.
			self.sensitivity=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_zoomSpeed(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.zoomSpeed);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_zoomSpeed(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.zoomSpeed=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_zoomSmoothing(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.zoomSmoothing);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_zoomSmoothing(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.zoomSmoothing=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_zoomInAlt(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			// The KeyCode enum is sent as its integer value, the same way as collisionStyle.
			pushEnum(l,(int)self.zoomInAlt);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_zoomInAlt(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			UnityEngine.KeyCode v;
			// Reads a KeyCode from slot 2 as a number; Lua scripts must pass the numeric value of
			// the key.
			checkEnum(l,2,out v);
			self.zoomInAlt=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_zoomOutAlt(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushEnum(l,(int)self.zoomOutAlt);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_zoomOutAlt(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			UnityEngine.KeyCode v;
			checkEnum(l,2,out v);
			self.zoomOutAlt=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_zoomAltDelay(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.zoomAltDelay);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_zoomAltDelay(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			// A plain float is stored; the wrapper sets no lower bound, so zero or negative values
			// pass through unchanged.
			self.zoomAltDelay=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_minAngle(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.minAngle);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_minAngle(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			// minAngle and maxAngle are independent fields here, and neither setter checks the
			// other.
			self.minAngle=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_maxAngle(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.maxAngle);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_maxAngle(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.maxAngle=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int get_Controllable(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			pushValue(l,true);
			// Controllable is read like every other member; the wrapper does not distinguish
			// fields from C# properties, so if Controllable is a property its getter runs here.
			pushValue(l,self.Controllable);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	[Preserve]
	public static int set_Controllable(IntPtr l) {
		try {
			SimpleRpgCamera self=(SimpleRpgCamera)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			// If Controllable is a C# property, this assignment runs its setter, so any side
			// effect comes from SimpleRpgCamera and not from this wrapper.
			self.Controllable=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[Preserve]
	static public void reg(IntPtr l) {
		// Opens the type table that the following addMember calls fill, since those calls take no
		// table argument; createTypeMetatable comes last to finish it.
		getTypeTable(l,"SimpleRpgCamera");
		// The static lookup is registered through the overload without a name string, unlike the
		// properties below.
		addMember(l,GetCamera_s);
		// Each property is registered with its Lua name plus a getter and a setter, so every one
		// of the 31 properties can be both read and written from Lua.
		addMember(l,"target",get_target,set_target,true);
		addMember(l,"collisionLayers",get_collisionLayers,set_collisionLayers,true);
		addMember(l,"collisionStyle",get_collisionStyle,set_collisionStyle,true);
		addMember(l,"collisionAlpha",get_collisionAlpha,set_collisionAlpha,true);
		addMember(l,"collisionFadeSpeed",get_collisionFadeSpeed,set_collisionFadeSpeed,true);
		addMember(l,"allowRotation",get_allowRotation,set_allowRotation,true);
		addMember(l,"lockCursor",get_lockCursor,set_lockCursor,true);
		addMember(l,"invertX",get_invertX,set_invertX,true);
		addMember(l,"invertY",get_invertY,set_invertY,true);
		addMember(l,"stayBehindTarget",get_stayBehindTarget,set_stayBehindTarget,true);
		addMember(l,"targetOffset",get_targetOffset,set_targetOffset,true);
		addMember(l,"rotateObjects",get_rotateObjects,set_rotateObjects,true);
		addMember(l,"objectsToRotate",get_objectsToRotate,set_objectsToRotate,true);
		addMember(l,"fadeObjects",get_fadeObjects,set_fadeObjects,true);
		addMember(l,"fadeDistance",get_fadeDistance,set_fadeDistance,true);
		addMember(l,"objectsToFade",get_objectsToFade,set_objectsToFade,true);
		addMember(l,"originRotation",get_originRotation,set_originRotation,true);
		addMember(l,"returnToOrigin",get_returnToOrigin,set_returnToOrigin,true);
		addMember(l,"returnSmoothing",get_returnSmoothing,set_returnSmoothing,true);
		addMember(l,"distance",get_distance,set_distance,true);
		addMember(l,"minDistance",get_minDistance,set_minDistance,true);
		addMember(l,"maxDistance",get_maxDistance,set_maxDistance,true);
		addMember(l,"sensitivity",get_sensitivity,set_sensitivity,true);
		addMember(l,"zoomSpeed",get_zoomSpeed,set_zoomSpeed,true);
		addMember(l,"zoomSmoothing",get_zoomSmoothing,set_zoomSmoothing,true);
		addMember(l,"zoomInAlt",get_zoomInAlt,set_zoomInAlt,true);
		addMember(l,"zoomOutAlt",get_zoomOutAlt,set_zoomOutAlt,true);
		addMember(l,"zoomAltDelay",get_zoomAltDelay,set_zoomAltDelay,true);
		addMember(l,"minAngle",get_minAngle,set_minAngle,true);
		addMember(l,"maxAngle",get_maxAngle,set_maxAngle,true);
		addMember(l,"Controllable",get_Controllable,set_Controllable,true);
		// Builds the metatable for the SimpleRpgCamera type and names MonoBehaviour as its base,
		// which links it to that type's binding for members not listed here.
		createTypeMetatable(l,null, typeof(SimpleRpgCamera),typeof(UnityEngine.MonoBehaviour));
	}
}
