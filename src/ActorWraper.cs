/*
 * Exposes one actor GameObject to Lua scripts through SLua, forwarding transform, animation,
 * shader, path-movement, nav-mesh and hanging-point requests to the MonoBaseActor found under it.
 * Most methods first check that the GameObject is still held and that a MonoBaseActor can be
 * found, and quietly return, return null or return a fallback value when not, so guarded calls
 * after a successful Destroy do nothing. Several getters hand back float-array fields that are
 * reused, so a later call overwrites what an earlier call returned. Path motion runs through the
 * actor's moveCom, which BeginAction fills with a splineMove and StopMove clears, while the
 * TouchGiri region forwards to a TouchGiri component under the actor.
 */
using UnityEngine;
using DG.Tweening;
using SWS;
using SLua;
using UnityEngine.AI;

[CustomLuaClass]
public class ActorWraper
{
    /// <summary>
    /// The wrapped GameObject. Destroy sets it to null once the manager reports success, and that
    /// null is what makes the guarded methods return early.
    /// </summary>
    private GameObject _go;
    /// <summary>
    /// Cached MonoBaseActor from under _go. It can be null if none existed at construction, so
    /// methods call GetMonoBaseActor to retry the lookup before using this field.
    /// </summary>
    private MonoBaseActor _mba;
    private Vector3 _position = new Vector3(0.0f, 0.0f, 0.0f);
    /// <summary>
    /// Output buffers returned by the getters. The same array instance comes back on every call, so
    /// Lua code holding an earlier result sees it change.
    /// </summary>
    private float[] _rotate = new float[4];
    private float[] angle = new float[3];
    private Vector3 setangle = new Vector3(0.0f, 0.0f, 0.0f);
    private Vector3 vecscale = new Vector3(0.0f, 0.0f, 0.0f);
    private Vector3 vec_rotate = new Vector3(0.0f, 0.0f, 0.0f);
    private float[] _pos = new float[3];
    private float[] _localpos = new float[3];
    private float[] _rootpoint = new float[3];
    private Vector3 lookRotate = new Vector3(0.0f, 0.0f, 0.0f);
    private Ray disray = new Ray();
    /// <summary>
    /// Static scratch ray and point shared by every instance, used only by GetDustabceToPoint.
    /// </summary>
    private static Ray DustabceRay = new Ray();
    private static Vector3 DustabcePos = new Vector3();
    private float[] _pointpos = new float[3];
    private Vector3 jump_pos = new Vector3();
    private Vector3 movepos = new Vector3();
    private Vector3 navpos = new Vector3();

    /// <summary>
    /// Static result array of GetDustabceToPoint, shared by all instances and overwritten on each
    /// call.
    /// </summary>
    static float[] ret_point = new float[]{0f, 0f, 0f};
    /// <summary>
    /// Excluded from the Lua binding, so instances are created on the C# side from an existing
    /// GameObject.
    /// </summary>
    [DoNotToLua]
    public ActorWraper(GameObject go)
    {
        _go = go;
        // GetComponentInChildren checks _go itself first and then its active descendants.
        _mba = _go.GetComponentInChildren<MonoBaseActor>();
    }

    /// <summary>
    /// Lazy lookup: the search only runs again while the cached value is null, so a MonoBaseActor
    /// added after construction is found on first use.
    /// </summary>
    public MonoBaseActor GetMonoBaseActor()
    {
        if (_mba == null)
        {
            _mba = _go.GetComponentInChildren<MonoBaseActor>();
        }
        return _mba;
    }

    /// <summary>
    /// Creation is handed to the CharacterManager singleton. The method returns nothing, so the
    /// caller can only reach the new actor through callback.
    /// </summary>
    static public void Create(string full_name, float scale = 1, CharacterManager.ActorComplete callback = null)
    {
        CharacterManager.GetInstance().CreateActor(full_name, scale, callback);
    }

	#region Monobaseactor
    public Transform GetTransform()
    {
		if (_go == null || GetMonoBaseActor() == null) {
            return null;
		}
        // Returns the MonoBaseActor's transform, which may sit below _go rather than be _go's own
        // transform.
        return _mba.transform;
    }

    public Transform GetChildTransform( string name){
        if(_go == null || GetMonoBaseActor() == null) {
            return null;
        }
        // The search covers _mba's own transform and all descendants, so the first transform whose
        // name matches exactly and case-sensitively wins, and null comes back when none matches.
        var trs = _mba.GetComponentsInChildren(typeof(Transform));
        foreach(Transform tf in trs)
        {
            if(tf.name.Equals(name))
            {
                return tf;
            }
        }
        return null;
    }

    public void SetActive(bool active)
    {
        _go.SetActive(active);
    }

    public bool IsActive
    {
        get
        {
            // activeInHierarchy is false when any parent is inactive, not only when _go itself is
            // switched off.
            if (_go == null)
            {
                return false;
            }
            return _go.activeInHierarchy;
        }
    }

    public void SetMeleeWeaponTrailActive(bool isActive)
    {
        if (_go == null)
        {
            return;
        }

        MeleeWeaponTrail weaponTrail = _go.GetComponentInChildren<MeleeWeaponTrail>();
        weaponTrail.enabled = isActive;
    }

    public bool Destroy()
    {
        if (_go == null)
        {
            return false;
        }
        // _go is cleared only on success; when the manager returns false the wrapper keeps the
        // reference, so Destroy can be called again.
        bool ret = CharacterManager.GetInstance().DestroyActor(_go);
        if (ret == true)
        {
            _go = null;
        }
        return ret;
    }

    public void SetName(string name)
    {
        // Unlike SetPos and the other transform setters, SetName, SetHP, GetRotate and SetState
        // also skip inactive actors.
        if (_go == null || !_go.activeInHierarchy || GetMonoBaseActor() == null)
        {
            return;
        }
        _mba.name = name;
    }

    public void SetHP(int hp)
    {
        if (_go == null || !_go.activeInHierarchy || GetMonoBaseActor() == null)
        {
            return;
        }
        _mba.HP = hp;
    }

    public void SetPos(float x, float y, float z)
    {
        if (_go == null || GetMonoBaseActor() == null )
        {
            return;
        }
        _position.Set(x, y, z);
        // Sets the world position of the MonoBaseActor's transform, not necessarily that of _go.
        _mba.transform.position = _position;
    }

    public float[] GetRotate()
    {
        if (_go == null || !_go.activeInHierarchy || GetMonoBaseActor() == null)
        {
            return null;
        }
        // Components are written in x, y, z, w order. An inactive actor gives null here, whereas
        // GetPos returns its buffer unchanged.
        Quaternion rot = _mba.transform.rotation;
        _rotate[0] = rot.x;
        _rotate[1] = rot.y;
        _rotate[2] = rot.z;
        _rotate[3] = rot.w;

        return _rotate;
    }

    public float[] GetAngles()
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return null;
        }
        // Unity reports euler angles in degrees in the 0 to 360 range, so a yaw set as -90 reads
        // back as 270.
        Vector3 angles = _mba.transform.eulerAngles;
        angle[0] = angles.x;
        angle[1] = angles.y;
        angle[2] = angles.z;

        return angle;
    }

    public void SetAngles(float x, float y, float z)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        setangle.Set(x, y, z);
        _mba.transform.eulerAngles = setangle;
    }

    public void SetScale(float x, float y, float z)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        vecscale.Set(x, y, z);
        _mba.transform.localScale = vecscale;
    }

    public void SetRotate(float x, float y, float z)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        vec_rotate.Set(x, y, z);
        // Gives the same world rotation as SetAngles with the same degrees, built through
        // Quaternion.Euler instead of the eulerAngles property.
        _mba.transform.rotation = Quaternion.Euler(vec_rotate);
    }

    public void SetRotateAnim(bool ispaly)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        // Only _go's first child is checked for a RotateAnim, and nothing happens when it has
        // none.
        if (_go.transform.childCount <= 0)
        {
            return;
        }
        Transform child = _go.transform.GetChild(0);
        if (child == null)
        {
            return;
        }
        RotateAnim ra = child.gameObject.GetComponent<RotateAnim>();
        if (ra != null)
        {
            ra.enabled = ispaly;
        }
    }

    public void LookAtCamera()
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        // The camera is found by GameObject name on every call; LookAt turns the actor's forward
        // axis toward the camera position.
        GameObject mainCamera = GameObject.Find("Main Camera");
        _mba.transform.LookAt(mainCamera.transform.position);
    }
    
    public float[] GetPos()
    {
        // With no actor this returns the buffer as last filled, all zeros before the first
        // successful call, rather than null.
        if (_go == null || GetMonoBaseActor() == null)
        {
            return _pos;
        }
        Vector3 pos = _mba.transform.position;
        _pos[0] = pos.x;
        _pos[1] = pos.y;
        _pos[2] = pos.z;

        return _pos;
    }

    public float[] GetLocalPos()
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return _localpos;
        }
        Vector3 pos = _mba.transform.localPosition;
        _localpos[0] = pos.x;
        _localpos[1] = pos.y;
        _localpos[2] = pos.z;

        return _localpos;
    }
    
    public float[] GetRootPoint()
    {
        // World position of the descendant named "root_point"; null when the actor has no such
        // child.
        Transform p = GetChildTransform("root_point");
        if (p == null)
        {
            return null;
        }
        _rootpoint[0] = p.position.x;
        _rootpoint[1] = p.position.y;
        _rootpoint[2] = p.position.z;

        return _rootpoint;
    }

    public void SetState(string state, MonoBaseActor.actionBeginCallBack abc, MonoBaseActor.actionEndCallBack aec)
    {
        if ("die".CompareTo(state) == 0) {
		}

        if (_go == null || !_go.activeInHierarchy || GetMonoBaseActor() == null)
        {
            return;
        }
        _mba.SetState(state,abc,aec);
    }

	public void SetAnimSpeed(float speed)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        _mba.SetAnimSpeed(speed);
    }

    public void SetSpeed(float speed)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        // Animation speed becomes the ratio of the new speed to _mba.Speed, e.g. base 2 and new 4
        // plays animations at 2x. _mba.Speed is not updated here, so repeated calls keep scaling
        // against the same base. The spline mover takes the new speed when present, and only
        // otherwise a running action tween.
        _mba.SetAnimSpeed(speed / _mba.Speed);
        // Unity's object-to-bool conversion treats a destroyed component as false as well as a
        // null one.
        if (_mba.moveCom)
        {
            _mba.moveCom.ChangeSpeed(speed);
        }
        else if (_mba.actionTween != null)
        {
            _mba.ChangeActionSpeed(speed);
        }
    }

    public void ChangeSpeed(float speed)
    {
        _mba.moveCom.ChangeSpeed(speed);
    }

    public void CreateLight(float[] pos, float[]angles)
    {
        if (_go == null)
        {
            return;
        }
        // At most one light per actor: nothing is created when any Light already exists under _go.
        Light[] lights = _go.GetComponentsInChildren<Light>();
        if(lights.Length > 0){
            return;
        }
        GameObject light = new GameObject("Light");
        Light l = light.AddComponent<Light>();
        l.type = LightType.Directional;
        // Parented without keeping world position, then the position is set in world space and the
        // angles in local space.
        light.transform.SetParent(_go.transform, false);
        light.transform.position = new Vector3(pos[0], pos[1], pos[2]);
        light.transform.localEulerAngles = new Vector3(angles[0], angles[1], angles[2]);
    }

	public float GetMoveSpeed(){
		return _mba.moveCom.speed;
	}

    public void SetShaderFloat(string propertyName, float value)
    {
        // Checking sharedMaterial avoids creating instances for renderers that lack the property.
        // Writing through .material gives each matching renderer its own material copy, so only
        // this actor changes.
        SkinnedMeshRenderer[] rdrs = _go.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < rdrs.Length; i++)
        {
            if (rdrs[i].sharedMaterial.HasProperty(propertyName))
            {
                rdrs[i].material.SetFloat(propertyName, value);
            }
        }
    }

    public void SetShaderInt(string propertyName, int value)
    {
        SkinnedMeshRenderer[] rdrs = _go.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < rdrs.Length; i++)
        {
            if (rdrs[i].sharedMaterial.HasProperty(propertyName))
            {
                rdrs[i].material.SetInt(propertyName, value);
            }
        }
    }

    public int GetShaderInt(string propertyName)
    {
        SkinnedMeshRenderer[] rdrs = _go.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < rdrs.Length; i++)
        {
            if (rdrs[i].sharedMaterial.HasProperty(propertyName))
            {
                // The first matching renderer's value is returned; -1 means no renderer has the
                // property.
                return rdrs[i].material.GetInt(propertyName);
            }
        }
        return -1;
    }

    public void SetShaderColor(string propertyName, float r, float g, float b, float a)
    {
        Color color = new Color(r,g,b,a);
        SkinnedMeshRenderer[] rdrs = _go.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < rdrs.Length; i++)
        {
            if (rdrs[i].sharedMaterial.HasProperty(propertyName))
            {
                rdrs[i].material.SetColor(propertyName,color);
            }
        }
    }

    public float[] GetShaderColor(string propertyName)
    {
        float[] tmpColor = new float[4];
        SkinnedMeshRenderer[] rdrs = _go.GetComponentsInChildren<SkinnedMeshRenderer>();
        // The loop does not stop at a match, so the color comes from the last matching renderer,
        // and all four entries stay 0 when none match. A new array is returned on each call.
        for (int i = 0; i < rdrs.Length; i++)
        {
            if (rdrs[i].sharedMaterial.HasProperty(propertyName))
            {
                Color temp = rdrs[i].material.GetColor(propertyName);
                tmpColor[0] = temp.r;
                tmpColor[1] = temp.g;
                tmpColor[2] = temp.b;
                tmpColor[3] = temp.a;
            }
        }
        return tmpColor;
    }

    public float GetShaderFloat(string propertyName)
    {
        SkinnedMeshRenderer[] rdrs = _go.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < rdrs.Length; i++)
        {
            if (rdrs[i].sharedMaterial.HasProperty(propertyName))
            {
                return rdrs[i].material.GetFloat(propertyName);
            }
        }
        // 0 is returned both when no renderer has the property and when the stored value is 0.
        return 0;
    }

    public void BeginAction(float speed, string pathNmae)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        // Speed is stored on the actor first so that SetSpeed can later scale animation against
        // it.
        _mba.Speed = speed;
        // An existing splineMove is reused, otherwise one is added. Making it moveCom is what lets
        // SetSpeed, DisToFinish, PauseMove and the waypoint methods act on this path.
        splineMove spMo = _mba.GetComponent<splineMove>();
        if (spMo == null)
        {
            spMo = _mba.gameObject.AddComponent<splineMove>();
        }
        _mba.moveCom = spMo;
        spMo.onStart = true;
        spMo.SetPath(pathNmae, speed);

    }

    public void BeginAction(float speed, string pathNmae, int startIndex)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        _mba.Speed = speed;
        splineMove spMo = _mba.GetComponent<splineMove>();
        if (spMo == null)
        {
            spMo = _mba.gameObject.AddComponent<splineMove>();
        }
        _mba.moveCom = spMo;
        // The start index is written to the mover before SetPath, so the new path starts at that
        // waypoint.
        _mba.moveCom.startPoint = startIndex;
        spMo.onStart = true;
        spMo.SetPath(pathNmae, speed);
    }

    public void SetPath(string pathNmae)
    {
        // Unlike BeginAction this neither checks for an actor nor assigns moveCom, and the path is
        // taken directly from WaypointManager.Paths by name.
        splineMove spMo = _mba.GetComponent<splineMove>();
        if (spMo == null)
        {
            spMo = _mba.gameObject.AddComponent<splineMove>();
        }

        spMo.SetPath(WaypointManager.Paths[pathNmae]);
    }

    public void StopAction()
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        _mba.StopAction();
    }

    public void StopMove()
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        splineMove spMo = _mba.GetComponent<splineMove>();
        if (spMo == null)
        {
            return;
        }

        // DestroyImmediate removes the mover at once rather than at frame end. Clearing moveCom
        // makes later speed, pause and distance calls treat the actor as not on a path.
        spMo.Stop();
        UnityEngine.Object.DestroyImmediate(spMo);
        _mba.moveCom = null;
    }

    public void MoveReverse(bool Reverse)
    {
        // Acts on a TDMove component, separate from moveCom, and does nothing when the actor has
        // none.
        TDMove spMo = _mba.GetComponent<TDMove>();
        if (spMo == null)
        {
            return;
        }

        spMo.reverse = Reverse;
    }

    public void AddProgress(float p)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }

        TDMove spMo = _mba.GetComponent<TDMove>();
        if (spMo == null)
        {
            return;
        }
        spMo.AddProgress(p);
    }

    public void Restart()
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }

        TDMove spMo = _mba.GetComponent<TDMove>();
        if (spMo == null)
        {
            return;
        }
        spMo.ReStart();
    }

    public void SetReachCB(MonoBaseMonster.ReachCallBack callback)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        (_mba as MonoBaseMonster).rcb = callback;
    }

    public GameObjectWraper GetGameObject()
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return null;
        }
        // Goes through GameObjectWraper.GetWraper with _go rather than constructing a wrapper
        // here.
        return GameObjectWraper.GetWraper(_go);
    }

    public UnityEngine.GameObject GetObject
    {
        get
        {
            return _go;
        }
    }

    public void LookRotation(float x ,float y ,float z ,float duration)
    {
        if (_go == null || GetMonoBaseActor()==null)
        {
            return;
        }
        lookRotate.Set(x,y,z);
        // Rotates to the given euler angles over duration seconds through DOTween's DORotate on
        // the MonoBaseActor.
        _mba.DORotate(lookRotate,duration);
    }

    public static float[] GetDustabceToPoint(float[] pos,float angle, float dis)
    {
        // Casts from pos along world forward (+z) turned by angle degrees about the y axis.
        // Example: pos (0,0,0), angle 90, dis 5 gives (5,0,0). The result is the shared static
        // array.
        DustabcePos.Set(pos [0], pos [1], pos [2]);
        DustabceRay.origin = DustabcePos;
        DustabceRay.direction = Quaternion.Euler(0f, angle, 0f) * Vector3.forward;
        var vec = DustabceRay.GetPoint (dis);
        
        ret_point [0] = vec.x;
        ret_point [1] = vec.y;
        ret_point [2] = vec.z;

        return ret_point;

    }


    public float[] GetDistancePoint(float angle, float dis, string childname)
    {
        // Measured from the actor's own forward rather than world forward, and a new array is
        // returned each time.
        Transform tran = _mba.transform;
        Vector3 dv = tran.forward;
        dv = Quaternion.Euler(0f, angle, 0f) * dv;
        disray.origin = tran.position;
        disray.direction = dv;
        Vector3 pos = disray.GetPoint(dis);


        float[] retPos = new float[3];
        retPos[0] = pos.x;
        retPos[1] = pos.y;
        retPos[2] = pos.z;

        // When a named child exists, the height is replaced by that child's world y, so the point
        // can sit at, say, weapon height instead of on the actor's forward line.
        if (childname != null)
        {
            Transform _child = GetChildTransform(childname);
            if (_child != null)
                retPos[1] = _child.position.y;
        }
        return retPos;
    }

    public bool TargetInRange(ActorWraper target,float sDis,float sAngle,float selfRadius,float enemyRadius)
    {
        bool ret = false;

        Transform eTran = target._mba.transform;
        Transform tran = _mba.transform;

        Vector3 cposition = tran.position;
        Vector3 eposition = eTran.position;

        // Distance is measured on the ground plane only (x and z), so height difference is
        // ignored.
        float dis = Vector2.Distance(new Vector2(cposition.x,cposition.z),
        	new Vector2(eposition.x,eposition.z));

        // Range check: fails when the gap exceeds the reach plus both radii, e.g. radii 0.5 and 1
        // with sDis 2 allow up to 3.5.
        if(selfRadius + enemyRadius + sDis < dis)
            return false;

        Vector3 ev = eTran.position - tran.position;
        Vector3 dv = tran.forward;
        // Vector2.Angle is unsigned, 0 to 180 degrees, so sAngle acts as a half-width on each side
        // of the actor's facing.
        float angle = Vector2.Angle(new Vector2(ev.x,ev.z),new Vector2(dv.x,dv.z));

        // Widens the cone by the angle the target's radius covers at that distance, e.g.
        // enemyRadius 1 at distance 1 adds 45 degrees.
        float eAngle = Mathf.Atan2(enemyRadius,dis)*180/Mathf.PI;

        if(angle <= eAngle + sAngle)
            ret = true;
        return ret;  
    }

    public float DisToFinish()
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            // -100 signals no actor; 0 is returned when no path mover is set.
            return -100f;
        }
        float dis = 0f;
        if(_mba.moveCom)
        {
            Vector3 from = _mba.transform.position;
            // Sums from the current position to the next waypoint, then along the remaining
            // waypoints. Example: at (0,0,0), currentPoint 0, next waypoints (3,0,4) and (3,0,10)
            // give 5 + 6 = 11.
            for(int i = _mba.moveCom.currentPoint + 1; i < _mba.moveCom.waypoints.Length; i++)
            {
                dis += Vector3.Distance(from,_mba.moveCom.waypoints[i]);
                from = _mba.moveCom.waypoints[i];
            }
        }
        return dis;
    }

    public int ToMoveCurrentPoint()
    {
        if (_mba.moveCom == null)
        {
            // 0 is returned both with no mover and when the mover is at its first waypoint.
            return 0;
        }
        return _mba.moveCom.currentPoint;
    }

    
    public void GoToWaypoint(int point)
    {        
        // Only the upper bound of the index is checked before forwarding.
        if (point >= _mba.moveCom.waypoints.Length)
        {
            return;
        }
        _mba.moveCom.GoToWaypoint(point);
    }

    
    public float[] GetPointPos(int index)
    {
        // The result goes into the shared _pointpos buffer.
        Vector3 pos = _mba.moveCom.GetPointPos(index);
        _pointpos[0] = pos.x;
        _pointpos[1] = pos.y;
        _pointpos[2] = pos.z;
        return _pointpos;
    } 

    public void SetActorColor (float val, string hex, float time, bool force){
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        _mba.SetActorColor(val, hex, time, force);
    }

    public void ResumeColor()
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        _mba.ResumeColor();
    }

    public void CrossFade(string name, float dist)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        _mba.CorssFade(name, dist);
    }    

    public void JumpTo(float[] pos, float duration, float height)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        // The target is copied into a Vector3 field before JumpTo receives it.
        jump_pos.Set(pos[0], pos[1], pos[2]);
        _mba.JumpTo(jump_pos, duration, height);
    }
    

    public void PauseMove(bool flg)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        // When pausing, an actor on a path gets its TDMove pause flag set. An actor with no
        // moveCom gets StopAction instead, which unpausing does not undo; unpausing only resumes
        // moveCom.
        if (_mba.moveCom)
        {
            TDMove move = _mba.gameObject.GetComponent<TDMove>();
            if (move != null)
            {
                move.IsPause = flg;
            }
        }
        if (flg)
        {
            if (!_mba.moveCom)
            {
                StopAction();
            }
        }
        else
        {
            if(_mba.moveCom)
                _mba.moveCom.Resume();
        }
    }

    public void SetActionEndCB(MonoBaseActor.actionEndCallBack aec)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        _mba.aec = aec;
    }

    public void MoveTo(float[] pos,float speed)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        movepos.Set(pos[0], pos[1], pos[2]);
        _mba.MoveTo(movepos, speed);
    }

    static public void PauseAllActor(bool flg)
    {
        // FindGameObjectsWithTag returns only active objects tagged "Monster"; inactive ones are
        // left alone.
        var objs = GameObject.FindGameObjectsWithTag("Monster");
        foreach (var gob in objs)
        {
            var mba = gob.GetComponentInChildren<MonoBaseActor>();
            if (mba != null)
            {
                if (mba.moveCom)
                {
                    TDMove move = mba.gameObject.GetComponent<TDMove>();
                    if (move != null)
                    {
                        move.IsPause = flg;
                    }
                }
                if (flg)
                {
                    mba.SetAnimSpeed(0f);
                }
                else
                {
                    if (mba.moveCom != null)
                        mba.moveCom.Resume();
                    // Unpausing resets animation speed to 1, not to any speed set earlier with
                    // SetSpeed.
                    mba.SetAnimSpeed(1f);
                }
            }
        }
    }

    static public void ShowWait()
    {
        // Sets a static flag on MonoBaseMonster that every monster shares, not only this actor.
        MonoBaseMonster.openClick = true;
    }

    public void PingPongScale(float dist)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        _mba.PingPongScale(dist);
    }

    public void DrawActor(bool isDraw)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        // Covers every renderer type under the actor, but only those on active objects.
        Renderer[] rs = _mba.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rs.Length; i++)
        {
            rs [i].enabled = isDraw;
        }
    }

    public void DisableNav()
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }
        NavMeshAgent agent = _mba.gameObject.GetComponent<NavMeshAgent>();
        if(agent != null)
        {
            // Object.Destroy takes effect at frame end, so an AddNav in the same frame still finds
            // this agent and adds nothing.
            GameObject.Destroy(agent);
        }
    }

    public void AddNav(float rad)
    {
        if (_go == null || GetMonoBaseActor() == null)
        {
            return;
        }

        NavMeshAgent agent = _mba.gameObject.GetComponent<NavMeshAgent>();
        // Does nothing when an agent already exists, so radius and height are only applied to a
        // newly added agent.
        if(agent != null)
        {
            return;
        }

        agent = _mba.gameObject.AddComponent<NavMeshAgent>();
        agent.radius = rad;
        // After adding the agent, only the actor's height is changed, to _mba.GetHeight(); x and z
        // stay.
        navpos.Set(_mba.transform.position.x,_mba.GetHeight(),_mba.transform.position.z);
        _mba.transform.position = navpos;
    }

	public float[] DistanceToEdge(float x, float y, float z)
	{
		return _mba.DistanceToEdge(x, y, z);
	}

    public void AddHangingPoint(int index,ActorWraper actor)
    {
        if (_go.transform.childCount == 0)
        {
            return;
        }
        // The host slot is the index-th child of _go's first child. Its scale is reset to one
        // before the other actor's object is parented under it without keeping world position,
        // then that actor's MonoBaseActor is zeroed locally.
        Transform objTr = _go.transform.GetChild(0);
        Transform mp = objTr.GetChild(index);
        mp.localScale = Vector3.one;
        actor.GetGameObject().GetTransform().SetParent(mp, false) ;
        actor.GetTransform().localPosition = Vector3.zero;

        // Records this actor's GameObject as the host on the attached actor; SetHangingPoint does
        // not do this.
        actor.GetMonoBaseActor().MoveHangingPoint = _go;
    }

    public void SetHangingPoint(string name, ActorWraper actor)
    {
        if (_go.transform.childCount == 0)
        {
            return;
        }
        // The slot is looked up by name through GameObjectWraper.FindName instead of by child
        // index.
        var obj = GetGameObject().FindName(name);
        actor.GetGameObject().GetTransform().SetParent(obj.GetTransform(), false);
        actor.GetTransform().localPosition = Vector3.zero;
    }

    public void RemoveHangingPoint()
    {
        // Reparents this actor's own object under the CharacterManager transform. SetParent here
        // keeps the current world position.
        _go.transform.SetParent(CharacterManager.GetInstance().transform);
    }

    public void SetDestination(float x, float y, float z)
    {
        // The nav-mesh methods below pass straight to the MonoBaseActor without the null checks
        // used elsewhere.
        _mba.SetDestination(x,y,z);
    }

    public bool Reached()
    {
        return _mba.Reached();
    }

    public float GetStoppingDistance()
    {
        return _mba.GetStoppingDistance();
    }

    public void SetNavMeshAgentActive(bool isActive)
    {
        _mba.SetNavMeshAgentActive(isActive);
    }

    public void AddNavMeshAgent(float speed, float angularSpeed, float acc, float stoppingDistance=0f, float radius=0f, float height=0f)
    {
        _mba.AddNavMeshAgent(speed, angularSpeed, acc, stoppingDistance, radius, height);
    }

    public void SetRadius(float radius)
    {
        _mba.SetRadius(radius);
    }

    public void SetNavSpeed(float speed)
    {
        _mba.SetNavSpeed(speed);
    }

    public void SetAvoidancePriority(int Priority)
    {
        _mba.SetAvoidancePriority(Priority);
    }

    public float ToAngle(ActorWraper actor)
    {
        // Angle in degrees, 0 to 180, between the two actors' forward axes; their positions play
        // no part.
        return Vector3.Angle(_go.transform.forward,actor._go.transform.forward);
    }

    public void StopNavMesh()
    {
        _mba.StopNavMesh();
    }

    public void ResumeNavMesh()
    {
        _mba.ResumeNavMesh();
    }

    public void RemoveNavMesh()
    {
        _mba.RemoveNavMesh();
    }

    #endregion

    #region TouchGiri

    public void InitTouchGiri(ActorWraper actor)
    {
        // Each TouchGiri method searches under _mba on every call and does nothing when no
        // TouchGiri is found.
        TouchGiri tg = _mba.GetComponentInChildren<TouchGiri>();
        if (tg == null)
        {
            return;
        }
        // Passes the other actor's underlying GameObject, taken through its GameObjectWraper.
        tg.Init(actor.GetGameObject().gameObject);
    }

    public void PlayAllAnim(string name)
    {
        TouchGiri tg = _mba.GetComponentInChildren<TouchGiri>();
        if (tg == null)
        {
            return;
        }
        tg.PlayAnim(name, true);
    }

    public void PlayCamera(float from, float to,float delay,float duration)
    {
        TouchGiri tg = _mba.GetComponentInChildren<TouchGiri>();
        if (tg == null)
        {
            return;
        }
        tg.PlayCamera(from,to,delay,duration);
    }

    public void PlayModel(float from, float to, float delay, float duration)
    {
        TouchGiri tg = _mba.GetComponentInChildren<TouchGiri>();
        if (tg == null)
        {
            return;
        }
        tg.PlayModel(from, to, delay, duration);
    }

    public void CaptureCamera(string fileName)
    {
        TouchGiri tg = _mba.GetComponentInChildren<TouchGiri>();
        if (tg == null)
        {
            return;
        }
        tg.CaptureCamera(fileName);
    }

    public TouchGiri GetTouchGiri()
    {
        TouchGiri tg = _mba.GetComponentInChildren<TouchGiri>();
        if (tg == null)
        {
            return null;
        }
        return tg;
    }

    public int GetID()
    {
        return _mba.GetID();
    }

    public void SetAnimStartDelegate(TouchGiri.AnimStartDelegate callback)
    {
        TouchGiri tg = _mba.GetComponentInChildren<TouchGiri>();
        if (tg == null)
        {
            return;
        }
        tg.AnimStartdelegate = callback;
    }

    public void SetGyroMove(bool isactive) 
    { 
        if (_go == null ) 
        {
            return; 
        } 
        // Toggles every GyroMove under _go, including any on _go itself.
        GyroMove[] moves = _go.GetComponentsInChildren<GyroMove>(); 
        for (int i = 0; i < moves.Length;i++) 
        { 
            moves [i].enabled = isactive; 
        }
        
    }

    public void SetBoxCollider(bool enable)
    {
        if (_go == null)
        {
            return;
        }
        // Only the first BoxCollider found is toggled; others under the actor keep their state.
        var boxCollider = _go.GetComponentInChildren<BoxCollider>();
        if (boxCollider != null)
        {
            boxCollider.enabled = enable;
        }

    }
    #endregion
}
