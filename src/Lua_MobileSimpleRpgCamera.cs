/*
 * Exposes a MobileSimpleRpgCamera component to Lua through SLua. Each instance wrapper reads the
 * component from Lua stack slot 1 with checkSelf and reads its arguments from slot 2 onward. It
 * forwards the call or field access to the component, pushes a true success flag followed by any
 * result, and returns how many values it pushed. Exceptions are caught and passed to error, so a
 * failure goes back to the Lua caller as a result count rather than unwinding through the native
 * boundary. reg must run to build the Lua type: it opens the type table, adds every method and
 * get_/set_ property pair, then turns the table into a metatable whose parent is MonoBehaviour.
 */
using System;
using System.Collections.Generic;
using SLua;
using UnityEngine;

//-----------------------------------------------------------------------------
[UnityEngine.Scripting.Preserve]
public class Lua_MobileSimpleRpgCamera : LuaObject {
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int SetCameraRotate(IntPtr l) {
        // Lua calls this with the camera in slot 1, so the two angles sit in slots 2 and 3. Both
        // are read before the component is touched. If either slot can't be read as a float,
        // SetCameraRotate is never reached and the rotation stays as it was.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float rotateX;
            checkType(l, 2, out rotateX);
            float rotateY;
            checkType(l, 3, out rotateY);
            // The values pass through exactly as read. Any clamping or wrapping of angles is up to
            // the component, not this wrapper.
            self.SetCameraRotate(rotateX, rotateY);
            // The component method returns nothing, so only the success flag is pushed. The return
            // of 1 must stay equal to the number of values pushed, or Lua would read the wrong
            // stack slots.
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            // error takes the caught exception, and its return value becomes the result count for
            // this call in place of the normal count.
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int GetCameraRotateX(IntPtr l) {
        // Getters push two values, the success flag first and the result second. The return of 2
        // has to match both pushes; dropping either push without changing the count would misalign
        // the results Lua reads.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            // The angle comes from the component's own GetCameraRotateX method rather than from a
            // field, so any computation it does happens inside that method.
            float ret = self.GetCameraRotateX();
            pushValue(l, true);
            pushValue(l, ret);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int GetCameraRotateY(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            // Mirrors GetCameraRotateX for the other axis: one method call on the component, then
            // the same flag-then-value push order.
            float ret = self.GetCameraRotateY();
            pushValue(l, true);
            pushValue(l, ret);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int GetTargetOffsetX(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            // This reads through the component's GetTargetOffsetX method. It is a separate path
            // from the targetOffset field, which get_targetOffset further down pushes as a whole
            // Vector2.
            float ret = self.GetTargetOffsetX();
            pushValue(l, true);
            pushValue(l, ret);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int GetTargetOffsetY(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            // Y counterpart of GetTargetOffsetX, with the same two-value result layout.
            float ret = self.GetTargetOffsetY();
            pushValue(l, true);
            pushValue(l, ret);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int SetTargetOffset(IntPtr l) {
        // Takes the offset as two separate floats in slots 2 and 3 and calls the component method.
        // set_targetOffset, by contrast, writes the field directly from a single Vector2 in slot
        // 2.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float offsetX;
            checkType(l, 2, out offsetX);
            float offsetY;
            checkType(l, 3, out offsetY);
            // Both floats have already been read at this point, so a bad second argument means
            // this call never happens and the offset is left unchanged.
            self.SetTargetOffset(offsetX, offsetY);
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int OnTweenUpdate(IntPtr l) {
        // Reads one float from slot 2 and hands it unchanged to the component's OnTweenUpdate. The
        // wrapper applies no scaling or range check.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float value;
            checkType(l, 2, out value);
            self.OnTweenUpdate(value);
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int PlayAnim(IntPtr l) {
        // Reads three floats from slots 2, 3 and 4, in that order, and passes them on
        // positionally. Their meaning is set by the component's PlayAnim. A missing or non-numeric
        // argument in any of the three slots stops the call before it reaches the component.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float first;
            checkType(l, 2, out first);
            float second;
            checkType(l, 3, out second);
            float third;
            checkType(l, 4, out third);
            self.PlayAnim(first, second, third);
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int VibrationCamera(IntPtr l) {
        // Reads three float arrays from slots 2 to 4 with checkArray and a duration float from
        // slot 5. No lengths are compared here, so any rule that the arrays match in size is
        // enforced, if at all, by the component.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float[] first;
            checkArray<float>(l, 2, out first);
            float[] second;
            checkArray<float>(l, 3, out second);
            float[] third;
            checkArray<float>(l, 4, out third);
            float duration;
            checkType(l, 5, out duration);
            // All four arguments are passed as read. The arrays go to the component in the same
            // slot order they had on the Lua stack.
            self.VibrationCamera(first, second, third, duration);
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int SetActive(IntPtr l) {
        // Reads a bool from slot 2 and calls the component's own SetActive method.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            bool active;
            checkType(l, 2, out active);
            self.SetActive(active);
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int GetCamera_s(IntPtr l) {
        // No checkSelf call appears here, so nothing is read from the stack and Lua can call this
        // without a camera instance. The _s suffix is what reg relies on to register it as a
        // static function named GetCamera.
        try {
            MobileSimpleRpgCamera ret = MobileSimpleRpgCamera.GetCamera();
            pushValue(l, true);
            // The cast to UnityEngine.Object picks the pushValue overload for Unity objects
            // instead of the general object one.
            pushValue(l, (UnityEngine.Object)ret);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_target(IntPtr l) {
        // Pushes the target Transform field through the Unity object overload, the same conversion
        // GetCamera_s uses.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, (UnityEngine.Object)self.target);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Setters take the new value from slot 2, after the object in slot 1. They push only the
    /// success flag, so they return 1 where getters return 2.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_target(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            Transform value;
            // The Transform conversion runs before the assignment, so a failed conversion jumps to
            // the catch and target keeps its old value.
            checkType<Transform>(l, 2, out value);
            self.target = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_collisionLayers(IntPtr l) {
        // The LayerMask is converted to its integer bitmask before pushing, so Lua sees a plain
        // number. For example, a mask holding layers 0 and 3 reaches Lua as 1 + 8 = 9.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, (int)self.collisionLayers);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// The setter reads slot 2 back as a LayerMask with checkValueType, the value-type reader,
    /// rather than checkType.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_collisionLayers(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            LayerMask value;
            checkValueType<LayerMask>(l, 2, out value);
            // The whole mask is replaced. No bits are merged with the previous value.
            self.collisionLayers = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_collisionStyle(IntPtr l) {
        // pushEnum pushes the enum's integer value, so Lua receives the numeric form of
        // collisionStyle rather than a name.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushEnum(l, (int)self.collisionStyle);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// checkEnum converts slot 2 to CameraCollisionStyle before the field is written.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_collisionStyle(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            CameraCollisionStyle value;
            checkEnum<CameraCollisionStyle>(l, 2, out value);
            self.collisionStyle = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_collisionAlpha(IntPtr l) {
        // Pushes the collisionAlpha float directly.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.collisionAlpha);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Writes collisionAlpha from slot 2 with no clamping in this wrapper, so any value range is up
    /// to the component.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_collisionAlpha(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float value;
            checkType(l, 2, out value);
            self.collisionAlpha = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_collisionFadeSpeed(IntPtr l) {
        // Pushes collisionFadeSpeed as a float.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.collisionFadeSpeed);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Stores any float Lua passes, including zero or negative values, because no check sits
    /// between the read and the assignment.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_collisionFadeSpeed(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float value;
            checkType(l, 2, out value);
            self.collisionFadeSpeed = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_allowRotation(IntPtr l) {
        // Pushes the allowRotation flag as a Lua boolean.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.allowRotation);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// checkType reads slot 2 as a bool before the flag is overwritten.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_allowRotation(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            bool value;
            checkType(l, 2, out value);
            self.allowRotation = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_invertX(IntPtr l) {
        // Pushes invertX as a boolean.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.invertX);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Sets invertX from the bool in slot 2.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_invertX(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            bool value;
            checkType(l, 2, out value);
            self.invertX = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_invertY(IntPtr l) {
        // Pushes invertY as a boolean, the counterpart of get_invertX.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.invertY);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Sets invertY from the bool in slot 2.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_invertY(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            bool value;
            checkType(l, 2, out value);
            self.invertY = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_stayBehindTarget(IntPtr l) {
        // Pushes the stayBehindTarget flag.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.stayBehindTarget);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Sets stayBehindTarget from slot 2. The wrapper does nothing beyond the field write.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_stayBehindTarget(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            bool value;
            checkType(l, 2, out value);
            self.stayBehindTarget = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_targetOffset(IntPtr l) {
        // Pushes the targetOffset field as a Vector2. GetTargetOffsetX and GetTargetOffsetY
        // instead return floats through component methods.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.targetOffset);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Reads a Vector2 from slot 2 and assigns it to the field directly, without going through the
    /// component's SetTargetOffset method.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_targetOffset(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            Vector2 value;
            checkType(l, 2, out value);
            self.targetOffset = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_rotateObjects(IntPtr l) {
        // Pushes the rotateObjects flag.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.rotateObjects);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Sets rotateObjects from slot 2.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_rotateObjects(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            bool value;
            checkType(l, 2, out value);
            self.rotateObjects = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_objectsToRotate(IntPtr l) {
        // The cast to object selects the general reference-type pushValue overload for the List of
        // Transforms.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, (object)self.objectsToRotate);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Replaces the whole objectsToRotate field with the list read from slot 2. Elements are not
    /// merged with the previous list.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_objectsToRotate(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            List<Transform> value;
            checkType<List<Transform>>(l, 2, out value);
            self.objectsToRotate = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_fadeObjects(IntPtr l) {
        // Pushes the fadeObjects flag.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.fadeObjects);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Sets fadeObjects from slot 2.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_fadeObjects(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            bool value;
            checkType(l, 2, out value);
            self.fadeObjects = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_fadeDistance(IntPtr l) {
        // Pushes fadeDistance as a float.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.fadeDistance);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Writes fadeDistance with no range check here.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_fadeDistance(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float value;
            checkType(l, 2, out value);
            self.fadeDistance = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_objectsToFade(IntPtr l) {
        // The cast to object pushes the List of Renderers through the general reference-type
        // overload, like get_objectsToRotate.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, (object)self.objectsToFade);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Replaces objectsToFade with the List of Renderers converted from slot 2. A failed conversion
    /// leaves the field untouched.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_objectsToFade(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            List<Renderer> value;
            checkType<List<Renderer>>(l, 2, out value);
            self.objectsToFade = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_originRotation(IntPtr l) {
        // Pushes originRotation as a Vector2.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.originRotation);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Reads a Vector2 from slot 2 into originRotation.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_originRotation(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            Vector2 value;
            checkType(l, 2, out value);
            self.originRotation = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_returnToOrigin(IntPtr l) {
        // Pushes the returnToOrigin flag.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.returnToOrigin);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Sets returnToOrigin from slot 2.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_returnToOrigin(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            bool value;
            checkType(l, 2, out value);
            self.returnToOrigin = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_returnSmoothing(IntPtr l) {
        // Pushes returnSmoothing as a float.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.returnSmoothing);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Writes returnSmoothing unchecked.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_returnSmoothing(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float value;
            checkType(l, 2, out value);
            self.returnSmoothing = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_distance(IntPtr l) {
        // Pushes the distance field as a float.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.distance);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Writes distance straight to the field. It is not clamped against minDistance or maxDistance
    /// here; for example, setting 50 with a maxDistance of 20 stores 50.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_distance(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float value;
            checkType(l, 2, out value);
            self.distance = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_minDistance(IntPtr l) {
        // Pushes minDistance as a float.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.minDistance);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Writes minDistance independently. Nothing here keeps it at or below maxDistance.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_minDistance(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float value;
            checkType(l, 2, out value);
            self.minDistance = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_maxDistance(IntPtr l) {
        // Pushes maxDistance as a float.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.maxDistance);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Writes maxDistance independently of minDistance and distance.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_maxDistance(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float value;
            checkType(l, 2, out value);
            self.maxDistance = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_sensitivity(IntPtr l) {
        // Pushes sensitivity as a Vector2.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.sensitivity);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Reads the sensitivity Vector2 from slot 2 and replaces both components at once.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_sensitivity(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            Vector2 value;
            checkType(l, 2, out value);
            self.sensitivity = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_zoomSpeed(IntPtr l) {
        // Pushes zoomSpeed as a float.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.zoomSpeed);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Writes zoomSpeed unchecked.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_zoomSpeed(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float value;
            checkType(l, 2, out value);
            self.zoomSpeed = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_zoomSmoothing(IntPtr l) {
        // Pushes zoomSmoothing as a float.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.zoomSmoothing);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Writes zoomSmoothing unchecked.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_zoomSmoothing(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float value;
            checkType(l, 2, out value);
            self.zoomSmoothing = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_minAngle(IntPtr l) {
        // Pushes minAngle as a float.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.minAngle);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Writes minAngle. No ordering against maxAngle is enforced here.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_minAngle(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float value;
            checkType(l, 2, out value);
            self.minAngle = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_maxAngle(IntPtr l) {
        // Pushes maxAngle as a float.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.maxAngle);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Writes maxAngle independently of minAngle.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_maxAngle(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            float value;
            checkType(l, 2, out value);
            self.maxAngle = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int get_Controllable(IntPtr l) {
        // Pushes the Controllable value as a boolean.
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.Controllable);
            return 2;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    /// <summary>
    /// Sets Controllable from the bool in slot 2, using the same flag-only result as the other
    /// setters.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    [UnityEngine.Scripting.Preserve]
    public static int set_Controllable(IntPtr l) {
        try {
            var self = (MobileSimpleRpgCamera)checkSelf(l);
            bool value;
            checkType(l, 2, out value);
            self.Controllable = value;
            pushValue(l, true);
            return 1;
        } catch (Exception e) {
            return error(l, e);
        }
    }
    //-------------------------------------------------------------------------
    [UnityEngine.Scripting.Preserve]
    public static void reg(IntPtr l) {
        // getTypeTable has to come first: it prepares the table that every following addMember
        // call fills. createTypeMetatable then closes that table at the end, so this order cannot
        // be rearranged.
        getTypeTable(l, "MobileSimpleRpgCamera");
        // Methods added by function reference take their Lua name from the C# method name.
        // Renaming a wrapper therefore renames it for Lua callers.
        addMember(l, SetCameraRotate);
        addMember(l, GetCameraRotateX);
        addMember(l, GetCameraRotateY);
        addMember(l, GetTargetOffsetX);
        addMember(l, GetTargetOffsetY);
        addMember(l, SetTargetOffset);
        addMember(l, OnTweenUpdate);
        addMember(l, PlayAnim);
        addMember(l, VibrationCamera);
        addMember(l, SetActive);
        // Because of the _s suffix, this is registered as a static function under the name
        // GetCamera, which matches a wrapper that never reads self.
        addMember(l, GetCamera_s);
        // Each property pairs a getter and a setter under the quoted Lua name, and the final true
        // registers it as an instance member. The quoted string, not the wrapper name, is what Lua
        // code uses.
        addMember(l, "target", get_target, set_target, true);
        addMember(l, "collisionLayers", get_collisionLayers, set_collisionLayers, true);
        addMember(l, "collisionStyle", get_collisionStyle, set_collisionStyle, true);
        addMember(l, "collisionAlpha", get_collisionAlpha, set_collisionAlpha, true);
        addMember(l, "collisionFadeSpeed", get_collisionFadeSpeed, set_collisionFadeSpeed, true);
        addMember(l, "allowRotation", get_allowRotation, set_allowRotation, true);
        addMember(l, "invertX", get_invertX, set_invertX, true);
        addMember(l, "invertY", get_invertY, set_invertY, true);
        addMember(l, "stayBehindTarget", get_stayBehindTarget, set_stayBehindTarget, true);
        addMember(l, "targetOffset", get_targetOffset, set_targetOffset, true);
        addMember(l, "rotateObjects", get_rotateObjects, set_rotateObjects, true);
        addMember(l, "objectsToRotate", get_objectsToRotate, set_objectsToRotate, true);
        addMember(l, "fadeObjects", get_fadeObjects, set_fadeObjects, true);
        addMember(l, "fadeDistance", get_fadeDistance, set_fadeDistance, true);
        addMember(l, "objectsToFade", get_objectsToFade, set_objectsToFade, true);
        addMember(l, "originRotation", get_originRotation, set_originRotation, true);
        addMember(l, "returnToOrigin", get_returnToOrigin, set_returnToOrigin, true);
        addMember(l, "returnSmoothing", get_returnSmoothing, set_returnSmoothing, true);
        // distance, minDistance and maxDistance are registered as three independent properties, so
        // Lua can set them in any order without this binding reconciling them.
        addMember(l, "distance", get_distance, set_distance, true);
        addMember(l, "minDistance", get_minDistance, set_minDistance, true);
        addMember(l, "maxDistance", get_maxDistance, set_maxDistance, true);
        addMember(l, "sensitivity", get_sensitivity, set_sensitivity, true);
        addMember(l, "zoomSpeed", get_zoomSpeed, set_zoomSpeed, true);
        addMember(l, "zoomSmoothing", get_zoomSmoothing, set_zoomSmoothing, true);
        addMember(l, "minAngle", get_minAngle, set_minAngle, true);
        addMember(l, "maxAngle", get_maxAngle, set_maxAngle, true);
        addMember(l, "Controllable", get_Controllable, set_Controllable, true);
        // Finishes the type with no constructor function, so Lua cannot create the component
        // through this table. MonoBehaviour is named as the parent type, so members of the base
        // binding are reached through the parent metatable.
        createTypeMetatable(l, null, typeof(MobileSimpleRpgCamera), typeof(MonoBehaviour));
    }
    //-------------------------------------------------------------------------
}
