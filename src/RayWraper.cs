/*
 * Turns a short single-finger tap on the 3D scene into a physics raycast from the main camera, and
 * reports the hit collider's name and world point through OnRay. The instance lives on a
 * GameObject that is created on first access and kept across scene loads. Update runs a small tap
 * state machine every frame. The static helpers need no instance.
 */
using UnityEngine;
using System;
using SLua;

[CustomLuaClass]
public class RayWraper : MonoBehaviour
{	
    public delegate void Raydelegate(string name,float x,float y,float z);
    public delegate void RayCallBack(GameObjectWraper wraper);

    static RayWraper _Instance = null;
    private Raydelegate _OnRay;
    private RayCallBack _rayCallBack;
    public static RayWraper GetInstance()
    {
        if (_Instance == null)
        {
            GameObject go = new GameObject("_RayWraper");
            _Instance = go.AddComponent<RayWraper>();
            DontDestroyOnLoad(go);
        }
        return _Instance;
    }
    public static RayWraper Instance
    {
        get{
            return GetInstance();
        }
    }
    public Raydelegate OnRay
    {
        get{
            return _OnRay;
        }
        set{
            _OnRay = value;
        }
    }
    public RayCallBack OnRayCast
    {
        get{
            return _rayCallBack;
        }
        set{
            _rayCallBack = value;
        }
    }

    Vector3 MousePos;
    /// <summary>
    /// 0 is idle, 1 means a touch began and is being tracked, and 2 means the touch ended within
    /// the drift limit and is ready to raycast.
    /// </summary>
    int MouseState = 0;
    void Update()
    {
        if (Camera.main == null)
        {
            return;
        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                MouseState = 1;
                MousePos = Input.GetTouch(0).position;
            }
        }

        if (MouseState == 1 && Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                MouseState = 2;
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                float x = MousePos.x - Input.GetTouch(0).position.x;
                float y = MousePos.y - Input.GetTouch(0).position.y;
                // A drag of more than 32 pixels from the start point on either axis cancels the
                // tap. For example, a touch that starts at (100,100) and moves to (140,100) gives
                // x = -40.
                if (x > 32 || x < -32 || y > 32 || y < -32)
                {
                    MouseState = 0;
                }
            }
        }

        if (MouseState == 2) //需要判断是不是鼠标拖拽哦
        {
            // A tap over uGUI or NGUI elements is discarded, so a UI click does not also hit scene
            // objects.
            if ( TDDebug.CheckUGuiRaycastObjects() || NGUIManager.IsMouseOverUI)
            {
                MouseState = 0;
                return;
            }
            if (Camera.main != null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    OnRay(hit.collider.name, hit.point.x,hit.point.y,hit.point.z);
                }
            }
            MouseState = 0;
        }
    }

    /// <summary>
    /// Returns null when there is no main camera or the ray hits no collider; otherwise returns the
    /// hit point as x, y, z.
    /// </summary>
    public static float[] GetRayToPoint(float x, float y, float z)
    {
        if (Camera.main == null)
        {
            return null;
        }
        float[] array = new float[3];
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(x, y, z));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            array[0] = hit.point.x;
            array[1] = hit.point.y;
            array[2] = hit.point.z;
            return array;
        }
        return null;
    }

    public static float[] GetDirectionPoint(float[] oriPoint,float[] tarPoint,float angle,float length)
    {
        float[] p = new float[3];
        Vector3 ori = new Vector3(oriPoint[0],oriPoint[1],oriPoint[2]);
        Vector3 tar = new Vector3(tarPoint [0], tarPoint [1], tarPoint [2]);


        // The direction points from tar to ori and is rotated by angle degrees about the world Y
        // axis; length is measured from ori. For example, ori (0,0,0), tar (0,0,-1), angle 90 and
        // length 2 give (2,0,0). Equal points give a zero direction, so the result is ori.
        Vector3 direction = Vector3.Normalize(ori - tar);
        direction = Quaternion.Euler(0,angle,0) * direction;
        Ray ray = new Ray(ori,direction);
        Vector3 tmp = ray.GetPoint(length);
        p[0] = tmp.x;
        p[1] = tmp.y;
        p[2] = tmp.z;

        return p;
    }

}
