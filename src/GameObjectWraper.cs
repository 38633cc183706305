/*
 * Gives Lua scripts, through the SLua export attribute, a component that reads and changes one
 * Unity GameObject: its position, rotation, scale, parent, children, layer, active state,
 * animation and tweening. Every lookup (parent, child, by path, name or tag) goes through
 * GetWraper, which reuses or attaches a GameObjectWraper on the found object, so wrappers are
 * created lazily and one per object. The cached Transform is filled in Awake or by GetWraper;
 * GetPos, GetTransform and GetChildCount refill it if it is still null. Getters that return float
 * arrays reuse one array per kind, so a caller must copy values before calling the same getter
 * again.
 */
using System;
using UnityEngine;
using Core.Util;
using SLua;

[CustomLuaClass]
public class GameObjectWraper : MonoBehaviour
{
    float[] _pos           = new float[3];
    float[] _rotatepos     = new float[4];
    float[] _angle_pos     = new float[3];
    float[] _localpos      = new float[3];
    float[] _scale         = new float[3];

    /// <summary>
    /// Cached transform of this object that most methods read without a null check, so it must be
    /// set by Awake or GetWraper first.
    /// </summary>
    private Transform tran;

    private void Awake()
    {
        tran = this.gameObject.transform;
    }

    public void SetPos(float x, float y, float z)
    {
        tran.position = new Vector3(x, y, z);
    }

    public float[] GetPos()
    {
        if (tran == null)
        {
            tran = this.gameObject.transform;
        }
        Vector3 temp = tran.position;

        _pos[0] = temp.x;
        _pos[1] = temp.y;
        _pos[2] = temp.z;

        return _pos;
    }
	
	/// <summary>
	/// Reuses an existing tween component if present; ResetToBeginning before PlayForward makes a
	/// repeated call restart from the new from point instead of continuing an old run.
	/// </summary>
	public void TweenPosition(float from_x, float from_y, float from_z, float to_x, float to_y, float to_z, float duration, float startdelay)
	{
		TweenPosition t = gameObject.GetComponent<TweenPosition>();
		if(t == null)
		{
			t = gameObject.AddComponent<TweenPosition>();
		}
		t.enabled = true;	
        t.from = new Vector3(from_x, from_y, from_z);
        t.to = new Vector3(to_x, to_y, to_z);
        t.duration = duration;
        t.delay = startdelay;
        t.ResetToBeginning();
        t.PlayForward();
	}

    /// <summary>
    /// Does nothing when the object has no Camera.
    /// </summary>
    public void SetFov(float fov)
    {
        Camera c = this.gameObject.GetComponent<Camera>();
        if (c != null)
        {
            c.fieldOfView = fov;
        }
    }

    public void ChangeLayer(int layer, bool IsAll)
    {
        Utils.ChangeLayer(this.gameObject, layer, IsAll);
    }

    public float[] GetRotate()
    {
        
        Quaternion temp = tran.rotation;

        _rotatepos[0]  = temp.x;
        _rotatepos[1]  = temp.y;
        _rotatepos[2]  = temp.z;
        _rotatepos[3]  = temp.w;

        return _rotatepos;
    }

    public float[] GetAngles()
    {

        Vector3 temp = tran.eulerAngles;

        _angle_pos[0] = temp.x;
        _angle_pos[1] = temp.y;
        _angle_pos[2] = temp.z;

        return _angle_pos;
    }

    /// <summary>
    /// Takes raw quaternion components, not angles; the three-argument overload takes Euler angles
    /// in degrees.
    /// </summary>
    public void SetRotate(float x, float y, float z, float w)
    {
        tran.rotation = new Quaternion(x, y, z, w);
    }

    public void SetRotate(float x, float y, float z)
    {
        tran.rotation = Quaternion.Euler(new Vector3(x, y, z));
    }

    public float[] GetLocalPos()
    {
        Vector3 temp = tran.localPosition;

        _localpos[0] = temp.x;
        _localpos[1] = temp.y;
        _localpos[2] = temp.z;

        return _localpos;
    }

    public void SetParent(GameObjectWraper wraper)
    {
        if (wraper != null)
        {
            tran.SetParent(wraper.gameObject.transform);
        }
        else
        {
            tran.SetParent(null);
        }
    }

    /// <summary>
    /// Returns null for a root object; otherwise the parent gets a wrapper attached if it lacked
    /// one.
    /// </summary>
    public GameObjectWraper GetParent()
    {
        if(this.transform.parent == null)
        {
            return null;
        }
        return GetWraper(this.transform.parent.gameObject);
    }

    

    public float[] GetScale()
    {
        Vector3 temp = tran.localScale;

        _scale[0] = temp.x;
        _scale[1] = temp.y;
        _scale[2] = temp.z;

        return _scale;
    }

    //动画部分
    public void PlayAnim(string name)
    {
        if(name == null)
        {
            return;
        }
        Animator ator = this.gameObject.GetComponent<Animator>();
        ator.StopPlayback();
        ator.Rebind();
        ator.Play(name);
    }

    public Transform GetTransform()
    {
        if (tran == null)
        {
            tran = this.gameObject.transform;
        }

        return tran;
    }

    public void SetActive(bool b)
    {
        this.gameObject.SetActive(b);
    }

    /// <param name="go">gameobject</param>
    public static GameObjectWraper GetWraper(GameObject go)
    {
        if(go == null)
        {
            return null;
        }

        GameObjectWraper w = go.GetComponent<GameObjectWraper>();

        if (w == null)
        {
            w = go.AddComponent<GameObjectWraper>();
            // Set directly because Unity defers Awake on an inactive object, so tran would
            // otherwise stay null until activation.
            w.tran = go.transform;
        }

        return w;
    }

    /// <summary>
    /// 在该物体下查找相对路径下的对象 path:附着点路径
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public GameObjectWraper FindChild(string path)
    {

        // The path is relative to this transform and may use '/' to go down several levels, as
        // "a/b".
        Transform temp = tran.Find(path);

        if (temp != null)
        {
            return GetWraper(temp.gameObject);
        }
        else
        {
            Debug.LogError(this.gameObject.name + " 没有找到挂载点" + path);
        }


        return null;
    }

	/// <summary>
	/// 递归查询子节点
	/// </summary>
	public GameObjectWraper FindName(string name)
	{
		// The array includes this object itself and only active children, in depth-first order, so
		// the first match wins and this object can match its own name.
		Transform[] tf = this.gameObject.GetComponentsInChildren<Transform>();
	
		for(int i = 0; i < tf.Length; i++)
		{
			if(tf[i].name == name)
			{			
	            return GetWraper(tf[i].gameObject);
			}
		}
		
		return null;
	}
	
	
    /// <summary>
    /// 获取一级子物体数量
    /// </summary>
    /// <returns></returns>
    public int GetChildCount()
    {
        if (tran == null)
        {
            tran = this.gameObject.transform;
        }

        return tran.childCount;
    }

    /// <summary>
    /// 获取一级子物体对象
    /// </summary>
    /// <returns></returns>
    public GameObjectWraper GetChild(int index)
    {
        GameObjectWraper child = null;
        int count = tran.childCount;
        // An index outside 0 to childCount-1 returns null instead of throwing.
        if (index >= 0 && index < count)
        {
            child = GetWraper(tran.GetChild(index).gameObject);
        }

        return child;
    }


    public string GetName()
    {
        return this.gameObject.name;
    }


    public static GameObjectWraper Find(string name)
    {
        // GameObject.Find only sees active objects.
        GameObject go = GameObject.Find(name);

        if(go != null)
        {
            return GetWraper(go);
        }

        return null;
    }

    /// <summary>
    /// 按tag查找场景中的物体
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    public static GameObjectWraper[] FindTag(string tag)
    {
        GameObject[] goes = GameObject.FindGameObjectsWithTag(tag);
        // No match gives null, not an empty array, so Lua callers must check for nil.
        if (goes.Length == 0)
        {
            return null;
        }

        GameObjectWraper[] ws = new GameObjectWraper[goes.Length];
        for (int i = 0; i < goes.Length; i++)
        {
            ws[i] = GetWraper(goes[i]);
        }

        return ws;
    }

    /// <summary>
    /// Returns a new four-slot array: slot 0 is 1 when the object's screen point lies outside the
    /// screen rect, else 0; slots 1 to 3 hold an angle and an offset only in the off-screen case.
    /// </summary>
    public float[] SetArrow()
    {
        float[] _arrow = new float[4];
        if (this.gameObject == null)
        {
            _arrow[0] = 0;
            return _arrow;
        }
        int cx = Screen.width / 2;
        int cy = Screen.height / 2;

        Camera maincamera = GameCamera.GetInstance()._mainCamera;
        Vector3 point = maincamera.WorldToScreenPoint(tran.position);
        float r = 200;

        Rect rect = new Rect(0, 0, Screen.width, Screen.height);

        if (!rect.Contains(point))
        {
            _arrow[0] = 1;
            // Angle in degrees between straight up and the direction from screen centre to the
            // point, 0 to 180; on a 1920x1080 screen a point at (2000, 540) gives 90, then -90
            // because it is right of centre.
            float angle = Vector2.Angle(new Vector2(0, cy), new Vector2(point.x - cx, point.y - cy));

            // Using absolute components folds the direction into the first quadrant, so this angle
            // stays between 0 and 90.
            float oppsiteangle = Vector2.Angle(new Vector2(0, cy), new Vector2(Mathf.Abs(point.x - cx), Mathf.Abs(point.y - cy)));// in degree

            // Point on a 200-pixel radius at that angle, shifted by minus the screen centre.
            float x = Mathf.Cos(Mathf.Deg2Rad * oppsiteangle) * r-cx;
            float y = Mathf.Sin(Mathf.Deg2Rad * oppsiteangle) * r-cy;

            if (point.x > cx)
            {
                angle = -angle;
            }
            _arrow[1] = angle;
            _arrow[2] = x;
            _arrow[3] = y;


            return _arrow;
        }
        _arrow[0] = 0;

        return _arrow;
    }

    public string name
    {
        get { return this.gameObject.name; }
    }


    /// <summary>
    /// The speed applies only to the y axis; the component is added once and reused on later calls.
    /// </summary>
    public void SetRotateEnable(int width,int height,bool isauto, float speed)
    {
        RotateAnim ra = this.gameObject.GetComponent<RotateAnim>();

        if (ra == null)
        {
            ra = this.gameObject.AddComponent<RotateAnim>();
        }
        ra.SetBoxCollider(width, height);
        ra.SetSpeed(0,speed,0);
        ra.IsAuto = isauto;
    }

    /// <summary>
    /// No-op when no rotation component was ever added.
    /// </summary>
    public void ResetRotate()
    {
        RotateAnim ra = this.gameObject.GetComponent<RotateAnim>();
        if(ra != null)
        {
            ra.Reset();
        }
    }

}
