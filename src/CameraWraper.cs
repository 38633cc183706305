/*
 * Exposes camera control to Lua as static methods, most of which forward straight to the
 * GameCamera singleton or its static members. The rest do screen-space work on the main camera.
 * CameraOriginsMove measures how far a UI panel centred on a world point would spill off screen.
 * SmootOriginsMove turns a pixel offset into a smoothed camera move. CameraCenter and
 * SMCameraCenter raycast along the view and shift the camera so a world point sits where the view
 * ray lands. Smoothed moves take an optional arrival callback, registered after the move starts.
 */
using SLua;
using UnityEngine;
using DG.Tweening;

[CustomLuaClass]
public class CameraWraper
{
    /// <summary>
    /// Hidden from Lua, which reaches only the static members.
    /// </summary>
    [DoNotToLua]
    public CameraWraper()
    {
    }

    public static Light CreateLight()
    {
        GameObject ro;
        Light light;
        ro = new GameObject();
        light = ro.AddComponent<Light>();
        // Setting a component's name renames its GameObject.
        light.name = "awake_road_light";
        light.type = LightType.Directional;
        return light;
    }

    /// <summary>
    /// Destroys the whole object, since CreateLight makes one object per light.
    /// </summary>
    public static void DestoryLight(Light light)
    {
        if (light != null)
        {
            GameObject.Destroy(light.gameObject);
        }
    }

    /// <summary>
    /// Closes the child camera.
    /// </summary>
    public static void CloseChildCamera()
    {
        // Find returns null when the main camera has no child named "child_camaera", and the next
        // line then throws. The same precondition holds in OpenChildCamera and SetChildCenter.
        Camera camera = GameCamera.GetInstance()._mainCamera;
        GameObject cameraObj = camera.transform.Find("child_camaera").gameObject;
        cameraObj.SetActive(false);
    }

    /// <summary>
    /// Opens the child camera.
    /// </summary>
    public static void OpenChildCamera()
    {
        Camera camera = GameCamera.GetInstance()._mainCamera;
        GameObject cameraObj = camera.transform.Find("child_camaera").gameObject;
        cameraObj.SetActive(true);
    }

    /// <summary>
    /// 设置the child camera center point 
    /// </summary>
    public static void SetChildCenter(Vector3 pos)
    {
        Camera camera = GameCamera.GetInstance()._mainCamera;

        if (camera != null)
        {
            Camera childCamera = camera.transform.Find("child_camaera").GetComponent<Camera>();
            // Reset first so that the projection below is measured from the unshifted child camera
            // rather than its last offset.
            childCamera.transform.localPosition = new Vector3(0, 0, 0);

            // The integer division happens before the conversion to float.
            float screenx = Screen.width / 2;
            float screeny = Screen.height / 2;
            Vector3 screenPos =  childCamera.WorldToScreenPoint(pos);

            // The pixel offset from the screen centre is scaled by a fixed factor per axis. On a
            // 1920x1080 screen, a point projecting to (1440, 540) gives x = 480 * 36.6 / 1920 =
            // 9.15 and y = 0. The child then moves to local (9.15, 0, 20).
            float x = (screenPos.x - screenx) * 36.6f / Screen.width ;
            float y = (screenPos.y - screeny) * 23.9f / Screen.height;

            childCamera.transform.localPosition = new Vector3(x, y, 20);
        }
    }

    public static void LoadCamera()
    {
        //加载资源，创建镜头对象


        GameCamera.GetInstance();
    }
    public static void DestoryCamera()
    {
        // Also removes the separate "camera_targetpos" object when one exists.
        GameObject go = GameCamera.GetInstance().gameObject;
        if (go != null)
        {
            GameObject.Destroy(go);
        }
        GameObject tgo = GameObject.Find("camera_targetpos");
        if (tgo != null)
        {
            GameObject.Destroy(tgo);
        }
    }

    public static void InitCamreaFOV(float fov)
    {
        GameCamera.GetInstance().InitCamreaFOV(fov);

    }

    public static void InitPos(float x, float y, float z)
    {
        GameCamera.InitPos(new Vector3(x, y, z));
    }

    public static void InitRoat(float x, float y, float z)
    {
        GameCamera.InitRoat(new Vector3(x, y, z));
    }

    public static void Initclamp(float x, float y)
    {
        GameCamera.GetInstance().Initclamp(new Vector2(x, y));
    }

    public static void CenterPos(float x, float y)
    {
        GameCamera.GetInstance().CenterPos(new Vector2(x, y));
    }

    public static void SoftBorder(float _softBorder)
    {
        GameCamera.GetInstance().SoftBorder(_softBorder);
    }

    public static void SetShakeType()
    {
        // Always passes true, so Lua cannot turn the shake type off through this method.
        GameCamera.SetShakeType(true);

    }

    //设置抖动参数
    public static void SetShakeInfo(float lv, float time, int _type)
    {
        GameCamera.SetShakeInfo(lv, time, _type);
    }

    public static float[] GetCameraPos()
    {
        Vector3 vec = GameCamera.GetCameraPos();
        // A new array on each call, laid out as x, y, z.
        float[] pos = new float[3];
        pos[0] = vec.x;
        pos[1] = vec.y;
        pos[2] = vec.z;
        return pos;
    }

    //获取视场角
    public static float GetFov()
    {
        // Falls back to 27 when there is no main camera.
        Camera camera = GameCamera.GetInstance()._mainCamera;
        if (camera != null)
        {
            return camera.fieldOfView;
        }
        //默认视角
        return 27;
    }

    public static void SetUIEvent(bool type)
    {
        GameCamera.SetUIEvent(type);
    }

    public static void SetFocusType(bool type)
    {
        GameCamera.SetFocusType(type);
    }

    public static void SetOutSMType(bool type)
    {
        GameCamera.SetOutSMType(type);
    }

    public static void SetFovSMType(bool type)
    {
        GameCamera.SetFovSMType(type);
    }

    public static void SetOutSmoothMove(Vector3 begin, Vector3 end, float time, GameCamera.OnOutSMArrived callback)
    {
        GameCamera.SetOutSmoothMove(begin, end, time);
        // The callback is registered after the move is set up, once per call.
        GameCamera.GetInstance().RegSMCallBack(callback);
    }

    public static void SetFov(float fov)
    {
        // Same call as InitCamreaFOV, applied at once without smoothing.
        GameCamera.GetInstance().InitCamreaFOV(fov);
    }

    public static void SetSmoothFov(float begin, float end, float time)
    {
        GameCamera.SetSmoothFov(begin, end, time);
    }

    public static void MomentMove(Vector3 pos)
    {
        GameCamera.MomentMove(pos);
    }

    //校正镜头到Origins的偏移
    //传回三个值，第一个控制是否调整镜头，true调整，false不调整
    public static float[] CameraOriginsMove(float targetX, float targetY, float targetZ, float uiSizeX, float uiSizeY)
    {
        // The result is [aim, tx, ty] with the shifts in pixels; aim is 1 when either axis needs a
        // shift, else 0. The target's viewport quadrant decides which screen edge each axis is
        // tested against. The left half tests the left edge and the right half the right edge. The
        // lower half tests the bottom edge and the upper half the top edge. Vertical shifts get an
        // extra margin of 20.
        Camera camera = GameCamera.GetInstance()._mainCamera;
        float tx = 0;
        float ty = 0;
        float aim = 0; //默认为false

        float screenx = Screen.width;
        float screeny = Screen.height;

        Vector3 worldPos = new Vector3(targetX, targetY, targetZ);


        Vector3 screenPos = camera.WorldToScreenPoint(worldPos);
        Vector3 viewPos = camera.WorldToViewportPoint(worldPos);

        //测试二维点
        if (viewPos.x < 0.5f && viewPos.y < 0.5f)
        {
            float height = 20;
            if (uiSizeX / 2 > screenPos.x)
            {
                tx = -(uiSizeX / 2 - screenPos.x);
                aim = 1;
            }
            else
            {
                tx = 0;
            }
            if (uiSizeY / 2 > screenPos.y)
            {
                ty = -(uiSizeY / 2 - screenPos.y)- height;
                aim = 1;
            }
            else
            {
                ty = 0;
            }
        }
        else if (viewPos.x < 0.5f && viewPos.y > 0.5f)
        {
            // Take a 1920x1080 screen, a target at screen (100, 1000) and a 400x300 panel, which
            // lands in the upper left. Here 200 > 100 gives tx = -100, and 150 + 1000 > 1080 gives
            // ty = 70 + 20 = 90, with aim 1.
            float height = 20;
            if (uiSizeX / 2 > screenPos.x)
            {
                tx = -(uiSizeX / 2 - screenPos.x);
                aim = 1;
            }
            else
            {
                tx = 0;
            }
            if (uiSizeY / 2 + screenPos.y > screeny)
            {
                ty = +(uiSizeY / 2 + screenPos.y - screeny) + height;
                aim = 1;
            }
            else
            {
                ty = 0;
            }
        }
        else if (viewPos.x > 0.5f && viewPos.y > 0.5f)
        {
            float height = 20;
            if (uiSizeX / 2 + screenPos.x > screenx)
            {
                tx = uiSizeX / 2 + screenPos.x - screenx;
                aim = 1;
            }
            else
            {
                tx = 0;
            }
            if (uiSizeY / 2 + screenPos.y > screeny)
            {
                ty = +(uiSizeY / 2 + screenPos.y - screeny) + height;
                aim = 1;
            }
            else
            {
                ty = 0;
            }
        }
        else if (viewPos.x > 0.5f && viewPos.y < 0.5f)
        {
            float height = 20;
            if (uiSizeX / 2 + screenPos.x > screenx)
            {
                tx = uiSizeX / 2 + screenPos.x - screenx;
                aim = 1;
            }
            else
            {
                tx = 0;
            }

            if (uiSizeY / 2 > screenPos.y)
            {
                ty = -(uiSizeY / 2 - screenPos.y)- height;
                aim = 1;
            }
            else
            {
                ty = 0;
            }
        }
        else if (viewPos.x == 0.5f) //左右垂直
        {
            // A point exactly on a centre line matches none of the quadrant tests, so all three
            // outputs stay 0.
            tx = 0;
        }
        else if (viewPos.y == 0.5f) //上下垂直
        {
            ty = 0;
        }

        float[] outPut = new float[3];
        outPut[0] = aim;
        outPut[1] = tx;
        outPut[2] = ty;
        return outPut;
    }

    //平滑到镜头的目标位置
    public static void SmootOriginsMove(float ex, float ey, GameCamera.OnOutSMArrived callback)
    {
        Camera camera = GameCamera.GetInstance()._mainCamera;

        // Does nothing when there is no main camera.
        if (camera != null)
        {
            //当前的镜头位置
            Vector3 currentPos = GameCamera.GetCameraPos();

            float screenx = Screen.width / 2;
            float screeny = Screen.height / 2;
            // Both points use the camera's y value as screen depth. The camera moves by their
            // world difference in x and z only, keeps its height, and takes a fixed duration of
            // 0.02.
            Vector3 worldPos = camera.ScreenToWorldPoint(new Vector3(ex + screenx, ey + screeny, currentPos.y)); //终点点的世界坐标
            Vector3 worldCenterPos = camera.ScreenToWorldPoint(new Vector3(screenx, screeny, currentPos.y)); //当前镜头的世界坐标
            Vector3 endPos = new Vector3(currentPos.x + worldPos.x - worldCenterPos.x, currentPos.y, currentPos.z + worldPos.z - worldCenterPos.z);

            //调用平滑方法
            SetOutSmoothMove(currentPos, endPos, 0.02f, callback);
        }
    }

    //把镜头的中心调整到当前
    public static void CameraCenter(float x, float y, float z)
    {
        Camera camera = GameCamera.GetInstance()._mainCamera;
        if (camera != null)
        {
            //当前的镜头位置
            Vector3 currentPos = GameCamera.GetCameraPos();

            Vector3 worldPos = new Vector3(x, y, z); //终点点的世界坐标


            //直接使用平移而不使用加速的方法
            Vector3 forward = camera.transform.TransformDirection(Vector3.forward);
            RaycastHit hit = new RaycastHit();
            Vector3 endPos = currentPos;
            // The ray reaches at most 1000 units. With no hit, endPos stays the current position
            // and MomentMove makes no change.
            if (Physics.Raycast(camera.transform.position, forward, out hit, 1000))
            {
                Vector3 hitPoint = hit.point;
                // Shifts the camera in x and z by the target minus the hit point, so the view ray
                // would land on the target. A camera at (0, 30, -20) whose ray hits (0, 0, 10),
                // with target (5, 0, 15), ends at (5, 30, -15).
                endPos.x = currentPos.x + worldPos.x - hitPoint.x;
                endPos.y = currentPos.y;
                endPos.z = currentPos.z + worldPos.z - hitPoint.z;
            }
            GameCamera.MomentMove(endPos);
        }
    }

    public static void SetZoom(bool bisOpen, float min, float max)
    {
        GameCamera.SetZoom(bisOpen, min, max);
    }

    /// <summary>
    /// Centers the follow.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="z">The z coordinate.</param>
    /// <param name="time">Time.</param>
    public static void CenterFollow(float x, float y, float z, float time, string layer)
    {
        // Same as SMCameraCenter with no arrival callback.
        SMCameraCenter(x, y, z, time, null, layer);
    }
    public static void SMCameraCenter(float x, float y, float z, float time, GameCamera.OnOutSMArrived callback, string layer)
    {
        Camera camera = GameCamera.GetInstance()._mainCamera;
        if (camera != null)
        {
            //当前的镜头位置
            Vector3 currentPos = GameCamera.GetCameraPos();
            Vector3 worldPos = new Vector3(x, y, z); //终点点的世界坐标


            Vector3 forward = camera.transform.TransformDirection(Vector3.forward);
            RaycastHit hit = new RaycastHit();
            Vector3 endPos = currentPos;
            // A null layer raycasts with the default mask; otherwise only the named layer can be
            // hit.
            if (layer == null)
            {
                if (Physics.Raycast(camera.transform.position, forward, out hit, 1000))
                {
                    Vector3 hitPoint = hit.point;

                    endPos.x = currentPos.x + worldPos.x - hitPoint.x;
                    endPos.y = currentPos.y;
                    endPos.z = currentPos.z + worldPos.z - hitPoint.z;
                }
            }
            else
            {
                if (Physics.Raycast(camera.transform.position, forward, out hit, 1000, LayerMask.GetMask(layer)))
                {
                    Vector3 hitPoint = hit.point;

                    endPos.x = currentPos.x + worldPos.x - hitPoint.x;
                    endPos.y = currentPos.y;
                    endPos.z = currentPos.z + worldPos.z - hitPoint.z;
                }
            }
            //平滑移动
            GameCamera.SetOutSmoothMove(currentPos, endPos, time);
            // The callback may be null, as CenterFollow passes it.
            GameCamera.GetInstance().RegSMCallBack(callback);
        }
    }

    public static GameObjectWraper GetCameraObject()
    {
        return GameObjectWraper.GetWraper(GameCamera.GetInstance().gameObject);
    }

    //是否在移动
    public static bool BisMove()
    {
        return GameCamera.BisMove();
    }
}
