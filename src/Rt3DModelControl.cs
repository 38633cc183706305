/*
 * Keeps numbered render-texture camera slots in a static list, with slot type stored at index type
 * - 1. CreateCameraGameObject adds a slot: a camera that renders one actor layer into a new
 * RenderTexture, plus a cube with its renderer and collider removed, used as a look target to move
 * and rotate. The setters record model and effect objects for a slot, RT_NGUI shows a slot's
 * texture in a UITexture, and DestroyAll releases the slots. Slots have to be created in order,
 * each type being one more than the current count.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Plain holder of the objects tied to one camera slot.
/// </summary>
public class RtCameraManager
{
    public GameObject cameraObject = null;
    public GameObject lookTarget = null;
    public GameObject cominggo = null;
    public GameObject comingobject_1 = null;
    public GameObject comingobject_2 = null;
    public GameObject comineff = null;
    public GameObject eff_temp1 = null;
    public GameObject eff_temp2 = null;

    public RtCameraManager( GameObject _cameraObject,
                            GameObject _lookTarget,
                            GameObject _cominggo,
                            GameObject _comingobject_1,
                            GameObject _comingobject_2,
                            GameObject _comineff,
                            GameObject _eff_temp1,
                            GameObject _eff_temp2
        )
    {
        cameraObject = _cameraObject;
        lookTarget = _lookTarget;
        cominggo = _cominggo;
        comingobject_1 = _comingobject_1;
        comingobject_2 = _comingobject_2;
        comineff = _comineff;
        eff_temp1 = _eff_temp1;
        eff_temp2 = _eff_temp2;
    }
}

public static class Rt3DModel
{
    public const int S3DCONTENT_LAYER = 25;
    private static string materialName = string.Empty;
    private static Material material;

    private static float CONTENT_START_X = 17.2f;
    private static float CONTENT_START_Y = 0;
    private static float CONTENT_START_Z = -9.37f;
    /// <summary>
    /// Overwritten by every CreateCameraGameObject call, so it holds the newest camera.
    /// </summary>
    private static Camera camera;

    /// <summary>
    /// When true, RotateTarget copies the look target's local rotation into actorAnglr.
    /// </summary>
    public static bool bIsActor = false;
    private static float _Fake = 0.5f;
    public static Quaternion actorAnglr;
    //6 actor3D控件
    private static System.Collections.ArrayList rtCameraObj = new System.Collections.ArrayList();

    /// <summary>
    /// Slot rules: with exactly one slot, type 1 destroys all slots and rebuilds slot 1, and type 2
    /// appends. Otherwise the call returns when the slot exists (count &gt;= type) or when type
    /// would leave a gap. E.g. count 0, type 1 creates; count 2, type 2 returns; count 0, type 2
    /// returns.
    /// </summary>
    public static void CreateCameraGameObject(Vector3 point, float fov, float clpnear, float clpfar, int type, int rtw, int rth, bool bis_ort)
    {

        if (rtCameraObj.Count == 1)
        {
            if (rtCameraObj.Count == type)
            {
                DestroyAll();
            }
            if (rtCameraObj.Count > type)
            {
                return;
            }
        }
        else
        {
            if (rtCameraObj.Count >= type)
            {
                return;
            }

        }
        if (type > rtCameraObj.Count + 1)
        {
            return;
        }


        // ARGB32 colour in sRGB with a 24-bit depth buffer.
        RenderTexture tex = new RenderTexture(rtw, rth, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.sRGB);

        string cameraName = "_S3DContent_" + type;
        GameObject cameraObject = new GameObject(cameraName);


        GameObject lookTarget = GameObject.CreatePrimitive(PrimitiveType.Cube);

        // By this point type always equals count + 1, so the new slot lands at index type - 1.
        if (type > rtCameraObj.Count)
        {
            RtCameraManager rtBackObj = new RtCameraManager(cameraObject, lookTarget, null, null, null, null, null, null);
            rtCameraObj.Add(rtBackObj);

        }

        RtCameraManager rtModelBack = GetRTCameraObj(type);


        rtModelBack.cameraObject.transform.position = point;
        rtModelBack.cameraObject.transform.rotation = Quaternion.Euler(6f, 0, 0);

        camera = rtModelBack.cameraObject.AddComponent<Camera>();
        // Types 1 to 5 render layers Actor2 to Actor6; any other type keeps the new camera's
        // default culling mask.
        if (type == 1)
        {
            camera.cullingMask = LayerMask.GetMask("Actor2");
        }
        else if (type == 2)
        {

            camera.cullingMask = LayerMask.GetMask("Actor3");
        }
        else if (type == 3)
        {

            camera.cullingMask = LayerMask.GetMask("Actor4");
        }
        else if (type == 4)
        {

            camera.cullingMask = LayerMask.GetMask("Actor5");
        }
        else if (type == 5)
        {

            camera.cullingMask = LayerMask.GetMask("Actor6");
        }
        camera.targetTexture = tex;
        camera.depth = -1;
        // The clear colour has zero alpha, so only the rendered model shows through the texture.
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.renderingPath = RenderingPath.UsePlayerSettings;
        camera.fieldOfView = fov;
        camera.nearClipPlane = clpnear;
        camera.farClipPlane = clpfar;
        if (bis_ort)
        {
            camera.orthographic = true;
        }
        else
        {
            camera.orthographic = false;
        }
        // Only used when orthographic; SetOrthographicSize changes it later.
        camera.orthographicSize = 1;
        camera.backgroundColor = new Color(0, 0, 0, 0);

        // Destroy is deferred to the end of the frame; the cube is then left as an invisible
        // transform that MoveTarget and RotateTarget move.
        GameObject.Destroy(rtModelBack.lookTarget.GetComponent<Renderer>());
        GameObject.Destroy(rtModelBack.lookTarget.GetComponent<Collider>());
    }

    #region 摄像机对象
    /// <summary>
    /// Creates the slot if the slot rules allow it, then returns the slot's camera object, whether
    /// new or already there.
    /// </summary>
    public static GameObject Get_CameraObj(Vector3 point, float fov, float clpnear, float clpfar, int type, int rtw, int rth, bool bis_ort)
    {
        CreateCameraGameObject(point, fov, clpnear, clpfar, type, rtw, rth, bis_ort);


        RtCameraManager rtModelBack = GetRTCameraObj(type);


        return rtModelBack.cameraObject;
    }

    /// <summary>
    /// The setters only store objects in the slot; DelShow_Eff later destroys comineff, eff_temp1
    /// and eff_temp2.
    /// </summary>
    public static void Set_cominggo(GameObject obj, int type)
    {
        RtCameraManager rtModelBack = GetRTCameraObj(type);
        rtModelBack.cominggo = obj;
    }

    public static void Set_comingobject_1(GameObject obj, int type)
    {
        RtCameraManager rtModelBack = GetRTCameraObj(type);
        rtModelBack.comingobject_1 = obj;
    }

    public static void Set_comingobject_2(GameObject obj, int type)
    {
        RtCameraManager rtModelBack = GetRTCameraObj(type);
        rtModelBack.comingobject_2 = obj;
    }
    public static void Set_comineff(GameObject obj, int type)
    {
        RtCameraManager rtModelBack = GetRTCameraObj(type);
        rtModelBack.comineff = obj;
    }
    public static void Set_eff_temp1(GameObject obj, int type)
    {
        RtCameraManager rtModelBack = GetRTCameraObj(type);
        rtModelBack.eff_temp1 = obj;
    }
    public static void Set_eff_temp2(GameObject obj, int type)
    {
        RtCameraManager rtModelBack = GetRTCameraObj(type);
        rtModelBack.eff_temp2 = obj;
    }
    #endregion

    /// <summary>
    /// Each slot's RenderTexture is released before its objects are destroyed; clearing the list
    /// means the next slot created must be type 1.
    /// </summary>
    public static void DestroyAll()
    {
        for (int i = 0; i < rtCameraObj.Count; i++)
        {
            RtCameraManager rtModelBack = rtCameraObj[i] as RtCameraManager;
            if (rtModelBack.cameraObject != null)
            {
                rtModelBack.cameraObject.GetComponent<Camera>().targetTexture.Release();
            }
            GameObject.Destroy(rtModelBack.cameraObject);
            GameObject.Destroy(rtModelBack.lookTarget);
            rtModelBack.cameraObject = null;
        }
        rtCameraObj.Clear();
    }

    //需要添加的actor3D 调用此函数
    public static void AddActor(
         ActorWraper actorgo,
         Vector3 point,
         float fov,
         float clpnear,
         float clpfar,
         int type,
         int rtw,
         int rth,
        bool bis_ort)
    {
        // Returns when slots beyond type already exist; otherwise CreateCameraGameObject applies
        // its own slot rules.
        if (rtCameraObj.Count > type)
        {
            return;
        }
        CreateCameraGameObject(point, fov, clpnear, clpfar, type, rtw, rth, bis_ort);
    }

    /// <summary>
    /// When the slot's camera object is gone, it is rebuilt with defaults (position 0, 3.9, -27.5,
    /// fov 11, clip 15 to 100, 512 by 512, perspective) before the size is set.
    /// </summary>
    public static void SetOrthographicSize(float size, int type)
    {
        RtCameraManager rtModelBack = GetRTCameraObj(type);
        if (rtModelBack.cameraObject == null)
        {
            Get_CameraObj(new Vector3(0, 3.9f, -27.5f), 11f, 15f, 100f, type, 512, 512, false);
            rtModelBack = GetRTCameraObj(type);
        }

        Camera camera = rtModelBack.cameraObject.GetComponent<Camera>();
        if (camera != null)
        {
            camera.orthographicSize = size;
        }
    }

    public static void MoveTarget(float dx, float dy, float dz, int type)
    {
        RtCameraManager rtModelBack = GetRTCameraObj(type);
        rtModelBack.lookTarget.transform.Translate(new Vector3(dx, dy, dz));
    }

    /// <summary>
    /// Rotates the look target by Euler deltas in its local space. It stamps RotateY.lastTime, so
    /// RotateY eases x and z back toward upright once more than 10 seconds have passed, then clears
    /// the stamp after 10.8. Returns the local Euler angles.
    /// </summary>
    public static Vector3 RotateTarget(float dx, float dy, float dz, int type)
    {
        RtCameraManager rtModelBack = GetRTCameraObj(type);

        rtModelBack.lookTarget.transform.Rotate(new Vector3(dx, dy, dz));
        RotateY rotateScript = rtModelBack.lookTarget.GetComponent<RotateY>();
        if (rotateScript != null)
        {
            rotateScript.lastTime = Time.realtimeSinceStartup;
        }
        if (bIsActor)
        {
            actorAnglr = rtModelBack.lookTarget.transform.localRotation;
        }

        return new Vector3(rtModelBack.lookTarget.transform.localRotation.eulerAngles.x, rtModelBack.lookTarget.transform.localRotation.eulerAngles.y,
                            rtModelBack.lookTarget.transform.localRotation.eulerAngles.z);
    }

    public static void DelShow_Eff(int type)
    {
        RtCameraManager rtModelBack = GetRTCameraObj(type);
        if (rtModelBack.comineff != null)
        {
            GameObject.Destroy(rtModelBack.comineff);
        }
        if (rtModelBack.eff_temp1 != null)
        {
            GameObject.Destroy(rtModelBack.eff_temp1);
        }
        if (rtModelBack.eff_temp2 != null)
        {
            GameObject.Destroy(rtModelBack.eff_temp2);
        }
    }

    /// <summary>
    /// Puts the slot's render texture on the UITexture and points SpinWithMouse at the model, so
    /// dragging the UI rotates that model.
    /// </summary>
    public static void RT_NGUI(GameObject uiObj, int type, GameObject model)
    {
        RtCameraManager rtModelBack = GetRTCameraObj(type);
        UITexture tex = uiObj.GetComponent<UITexture>();
        if (tex != null)
        {
            Camera camera = rtModelBack.cameraObject.GetComponent<Camera>();
            tex.mainTexture = camera.targetTexture;
        }

        SpinWithMouse spinWithMouse = uiObj.GetComponent<SpinWithMouse>();
        if (spinWithMouse != null)
        {
            spinWithMouse.target = model.transform;
        }
    }

    /// <summary>
    /// Type 0 returns null. A type above the count logs an error, and the list indexer then throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static RtCameraManager GetRTCameraObj(int type)
    {
        if (type == 0)
        {
            return null;
        }
        if (rtCameraObj.Count < type)
        {
            Debug.LogError("选择摄像机参数不对");
        }

        // A negative type is mapped to slot 1 when the list is not empty, e.g. type -2 gives index
        // 0.
        if ((rtCameraObj.Count >= 1) && (type < 1))
        {
            type = 1;
        }
        int index = type - 1;
        RtCameraManager rtModelBack = rtCameraObj[index] as RtCameraManager;
        return rtModelBack;
    }
}
