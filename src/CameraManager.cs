/*
 * Drives a follow camera around a target transform. Each frame Update places the camera on an
 * orbit set by yAngle, xAngle and distance around the target, eases it there with SmoothDamp, and
 * adds a shake offset, an optional random drift and timed moves of the target itself. CameraData
 * holds a preset of these values, which SmoothSwitch or Switch copies in, while SetDynamic eases
 * them toward new values over several frames and can hand a named callback to CallBack once the
 * ease is estimated to be done. GetInstance creates the single manager on first use, LateUpdate
 * turns off finished feature cameras, and OnPostRender sends a frame into a quarter-size render
 * texture when a screenshot is requested.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

/// <summary>
/// Preset of orbit and movement values. Update reads leftMove, vertMove and xOffset from the live
/// instance held in cameraData on every frame, while SmoothSwitch copies the other fields into the
/// manager once.
/// </summary>
public class CameraData
{
    public float leftMove = 0;
    public float vertMove = 0;
    public float xOffset = 0;

    public float speed = 15.0f;
    public bool lockAngle = true;
    public float distance = 22.0f;
    public float xAngle = 20.0f;
    public float yAngle = 45.0f;
    public float fov = 35.0f;
    public float smoothTime = 0.1f;

    public CameraData()
    {
    }

    /// <summary>
    /// Copies all ten fields one by one, so later edits to the copy leave the source preset
    /// unchanged.
    /// </summary>
    public CameraData(CameraData cd)
    {
        speed = cd.speed;
        lockAngle = cd.lockAngle;
        distance = cd.distance;
        xAngle = cd.xAngle;
        yAngle = cd.yAngle;
        fov = cd.fov;
        leftMove = cd.leftMove;
        vertMove = cd.vertMove;
        smoothTime = cd.smoothTime;
        xOffset = cd.xOffset;
    }
}

public class CameraManager : MonoBehaviour
{
    /// <summary>
    /// Animated cameras watched by LateUpdate. Each entry is disabled and removed once its
    /// Animation stops playing, and the manager's camera is enabled again when the list becomes
    /// empty.
    /// </summary>
    public static List<GameObject> FeatureCamera = new List<GameObject>();
    /// <summary>
    /// The single instance, set by GetInstance and checked by Update before it does any work.
    /// </summary>
    private static CameraManager _inst;

    #region init fields
    public Transform lookTarget;    //跟随目标
    public Vector3 followTarget = Vector3.zero;    //跟随目标
    public float distance = 20;     //相机间隔
    public float minDis = 2;        //最小间隔调整
    public float maxDis = 10;       //最大间隔调整
    public float disWheelSpeed = 5; //滚轮间隔调整速度
    public bool lockAngle = true;  //镜头是否方向一定
    public float xAngle;          //转轴角度
    public float xWheelSpeed = 250; //x轴滚轮速度
    public float yWheelSpeed = 120; //y轴滚轮速度
    public float yAngle = 45;
    public Camera main;
    /// <summary>
    /// Field of view written to main on every Update, so values set straight on main are
    /// overwritten on the next frame; SetDynamic eases it.
    /// </summary>
    private float fov = 35;

    public float speed = 35.0f;     //相机移动速度
    private float smoothTime = 0.1f;// The amount of time to smooth by.

    private Vector3 velocity = Vector3.zero;// The current velocity, this value is modified by the function every time you call it.

    private float followTime = 0.5f;
    #endregion

    /// <summary>
    /// Starting yaw and distance that Start copies into xAngle and distance.
    /// </summary>
    public int xAngle_init = 45;
    public int cameraDis_init = 20;

    /// <summary>
    /// Shake
    /// </summary>
    private float shakeRadius;
    private float shakeSpeed;
    private Vector3 shakeDirection;
    private float shakeDuration;
    /// <summary>
    /// Shake offset that ApplyShake adds after the follow position is set. Update subtracts it
    /// first on every frame, so the shake never builds up in the base position.
    /// </summary>
    private Vector3 currShakeOffset;

    /// <summary>
    /// Random drift added to the follow position while rockCamera is set; it is rolled again at
    /// most every 4 seconds of real time, measured against offsetTime.
    /// </summary>
    private Vector3 offsetCamera;
    private float offsetTime;
    public bool rockCamera = false;

    /// <summary>
    /// CameraData
    /// </summary>
    public CameraData cameraData = null;
    public CameraData oldCameraData = null;

    //screen 
    private Transform myTrans;

    public RenderTexture screenTex = null;
    #region 截图
    public bool bScreenShot = false;
    public bool bScreenShotHide = false;
    public bool uiMode;
    /// <summary>
    /// Names passed to CallBack by SetLuaUIState, one for opening the UI and one for closing it.
    /// </summary>
    private string luaUiOpenCallBack = "ui_manager.set_ui_open";
    private string luaUiCloseCallBack = "ui_manager.set_ui_close";
    #endregion

    public bool mapMode;

    #region 相机移动
    /// <summary>
    /// Timed move of lookTarget from transSrcPosition to transDstPosition over translateTotalTime
    /// seconds of unscaled time; when it ends, Update sets lookTarget back to lookTargetBackup.
    /// </summary>
    [HideInInspector]
    public bool isTranslating;
    [HideInInspector]
    public Vector3 transSrcPosition;
    [HideInInspector]
    public Vector3 transDstPosition;
    [HideInInspector]
    public float translateTotalTime;
    [HideInInspector]
    public float translateTime;
    #endregion

    #region 相机锁定
    /// <summary>
    /// Holds the current target for lockTotalTime seconds of unscaled time, then sets lookTarget
    /// back to lookTargetBackup.
    /// </summary>
    [HideInInspector]
    public bool isLocking;
    [HideInInspector]
    public float lockTime;
    [HideInInspector]
    public float lockTotalTime;
    [HideInInspector]
    public Transform lookTargetBackup;
    #endregion

    #region 焦点转移
    /// <summary>
    /// Same kind of lerp as the translation above, using the same transSrcPosition and
    /// transDstPosition pair.
    /// </summary>
    [HideInInspector]
    public bool isSwitchTargeting;
    [HideInInspector]
    public float switchTargetTime;
    [HideInInspector]
    public float switchTargetTotalTime;
    #endregion

    //fxcamera
    public GameObject fxcam = null;
    public bool zoomState=false;

    //dynamic camera
    private bool bDynamic = false;
    /// <summary>
    /// Targets of the ease started by SetDynamic: rate, yaw, pitch, distance and field of view.
    /// </summary>
    private float fDynSpd;
    private float fDynXA;
    private float fDynYA;
    private float fDynDist;
    private float fDynFov;

    //screen black
    private bool bBlackScreenEnter = true;
    private bool bBlackScreen = false;
    private float fBlackScreenSpeed;
    private float fBlackScreenAlpha;

    //end blenddowen
    string end_play = "battle_scene.area_camera_stop";

    private Transform lightParticle = null;

    // Use this for initialization
    void Start()
    {
        // Any xAngle, yAngle, distance or fov assigned before Start runs is overwritten here.
        yAngle = 45;
        xAngle = xAngle_init;
        fov = 35;
        distance = cameraDis_init;

        offsetCamera = Vector3.zero;
        offsetTime = 0f;

        myTrans = this.transform;

        int width = Screen.width;
        int height = Screen.height;
        // Quarter-resolution screen copy with a 24-bit depth buffer, e.g. 1920x1080 gives 480x270.
        // OnPostRender makes main render into it, and OnDestroy releases it.
        screenTex = new RenderTexture(width/4, height/4, 24);
        screenTex.Create();
        // Child looked up by name; EnableLigthtPartical repeats the lookup if this finds nothing.
        lightParticle = this.gameObject.transform.Find("scenefakelightFX");
    }

    void OnDestroy()
    {
        if (screenTex != null)
        {
            screenTex.Release();
        }
    }

    /// <summary>
    /// Builds the manager lazily. It reuses the main camera's object and renames it when a main
    /// camera exists, or creates a new object otherwise. Only when that object has no Camera does
    /// it add one, tag it MainCamera, keep the object across scene loads and set its culling mask.
    /// </summary>
    public static CameraManager GetInstance()
    {
        if (_inst == null)
        {

            GameObject go = null;
            if(Camera.main != null)
            {
                go = Camera.main.gameObject;
                go.name = "_CameraManager";
            }
            else
            {
                go = new GameObject("_CameraManager");
                go.layer = 24;
            }
            _inst = go.AddComponent<CameraManager>();
            var goCam = go.GetComponent<Camera>();
            if (goCam == null)
            {
                DontDestroyOnLoad(go);
                _inst.main = go.AddComponent<Camera>();
                _inst.main.tag = "MainCamera";
                // Pow builds the bit for the NGUI layer, and the next line inverts it, so every
                // layer except NGUI is drawn.
                _inst.main.cullingMask = (int)Mathf.Pow(2.0f, Layers.NGUI);
                _inst.main.cullingMask = ~_inst.main.cullingMask;
            }
            else
            {
                _inst.main = goCam;
            }
            //相机背景色
            _inst.main.backgroundColor = Color.black;
        }
        return _inst;
    }

    void Update()
    {
        // Nothing to follow until a target is set, and nothing runs until GetInstance has stored
        // the instance.
        if (lookTarget == null || _inst == null)
        {
            return;
        }

        
        // Takes off last frame's shake so the smoothing below starts from the unshaken position;
        // ApplyShake adds a new offset at the end of Update.
        myTrans.position -= currShakeOffset;
        Vector3 pos = new Vector3();
        // cameraData must be non-null once lookTarget is set, since both branches read it. Zoom
        // mode shifts the focus on x by xOffset, and both branches raise it by vertMove.
        if (zoomState == true)
        {
            pos = new Vector3(lookTarget.position.x - cameraData.xOffset, lookTarget.position.y + cameraData.vertMove, lookTarget.position.z);
        }
        else
        {
            pos = new Vector3(lookTarget.position.x, lookTarget.position.y + cameraData.vertMove, lookTarget.position.z); 
        }
        {
            
            if(bDynamic)
            {
                // A rate of zero jumps straight to the targets.
                if(fDynSpd == 0f)
                {
                    xAngle = fDynXA;
                    yAngle = fDynYA;
                    distance = fDynDist;
                    fov = fDynFov;
                }
                else
                {
                    // Each frame closes the fraction times*fDynSpd of the remaining gap, e.g. rate
                    // 5 at 0.02 s per frame closes 10% of it. Unscaled time keeps the ease running
                    // while Time.timeScale is 0.
                    float times = Time.unscaledDeltaTime;
                    
                    xAngle += (fDynXA - xAngle) * times * fDynSpd;
                    yAngle += (fDynYA - yAngle) * times * fDynSpd;
                    distance += (fDynDist - distance)* times * fDynSpd;
                    fov += (fDynFov - fov)* times * fDynSpd;
                }

                // The ease ends only when all four values are within 0.01 of their targets, as
                // tested by ApproxEqual.
                if( ApproxEqual(xAngle, fDynXA) &&
                    ApproxEqual(yAngle, fDynYA) &&
                    ApproxEqual(distance, fDynDist) &&
                    ApproxEqual(fov, fDynFov) )
                {
                    bDynamic = false;
                }
            }

            // Pitch comes from yAngle and yaw from xAngle. The camera sits distance units behind
            // the focus along that rotation, shifted sideways by leftMove and raised 1 unit. E.g.
            // pitch 45, yaw 0 and distance 20 place it about 14.1 above and 14.1 behind the focus,
            // then 1 unit higher.
            Quaternion rot = Quaternion.Euler(yAngle, xAngle, 0);
            Vector3 position = rot * new Vector3(cameraData.leftMove, 0, -distance) + pos;
            position.y += 1;

            if (zoomState == true)
            {
                // Turns the target to face the camera on the horizontal plane while keeping the
                // target's own height.
                _inst.lookTarget.LookAt(new Vector3(position.x, _inst.lookTarget.position.y, position.z));
            }
            main.fieldOfView = fov;
            if (rockCamera)
            {
                // Drift values lie within ±0.1 on x, ±0.2 on y and ±0.3 on z.
                if (Time.realtimeSinceStartup - offsetTime > 4f)
                {
                    offsetTime = Time.realtimeSinceStartup;
                    offsetCamera.x = UnityEngine.Random.Range(-0.1f, 0.1f);
                    offsetCamera.y = UnityEngine.Random.Range(-0.2f, 0.2f);
                    offsetCamera.z = UnityEngine.Random.Range(-0.3f, 0.3f);
                }

                position += offsetCamera;
                // A zero drift places the camera directly; a non-zero drift is smoothed with
                // scaled time, unlike the branch below.
                if (offsetCamera != Vector3.zero)
                {
                    myTrans.position = Vector3.SmoothDamp(myTrans.position, position, ref velocity, smoothTime);
                }
                else
                {
                    myTrans.position = position;
                }
            }
            else
            {
                // Unscaled time keeps the camera following while Time.timeScale is 0.
                myTrans.position = Vector3.SmoothDamp(myTrans.position, position, ref velocity, smoothTime, Mathf.Infinity, Time.unscaledDeltaTime);
            }

            // With lockAngle set, the camera keeps the orbit rotation; otherwise it aims at the
            // focus point, which differs when leftMove shifts the camera sideways.
            if (lockAngle)
            {
                myTrans.rotation = rot;
            }
            else
            {
                myTrans.LookAt(pos);
            }
        }

        // Runs after the position is set, so the shake sits on top of the smoothed position.
        ApplyShake();

        // Moves the target itself. Lerp clamps the ratio once it passes 1, and the move ends on
        // the first frame after the total time.
        if (isTranslating)
        {
            translateTime += Time.unscaledDeltaTime;
            lookTarget.position = Vector3.Lerp(transSrcPosition, transDstPosition, translateTime / translateTotalTime);
            if (translateTime > translateTotalTime)
            {
                isTranslating = false;
                translateTime = 0;
                lookTarget = lookTargetBackup;
                TDDebug.Log("translate camera end");
            }
        }

        if (isLocking)
        {
            lockTime += Time.unscaledDeltaTime;
            if (lockTime > lockTotalTime)
            {
                isLocking = false;
                lockTime = 0;
                lookTarget = lookTargetBackup;
                TDDebug.Log("lock camera end");
            }
        }

        if (isSwitchTargeting)
        {
            switchTargetTime += Time.unscaledDeltaTime;
            lookTarget.position = Vector3.Lerp(transSrcPosition, transDstPosition, switchTargetTime / switchTargetTotalTime);
            if (switchTargetTime > switchTargetTotalTime)
            {
                isSwitchTargeting = false;
                switchTargetTime = 0;
                lookTarget = lookTargetBackup;
                TDDebug.Log("switch camera end");
            }
        }
    }

    /// <summary>
    /// Walks FeatureCamera backward so that RemoveAt does not skip entries. Destroyed entries are
    /// dropped; live ones are disabled and dropped once their Animation stops. When the last one is
    /// gone, the manager's camera is enabled and end_play goes to CallBack.
    /// </summary>
    void LateUpdate()
    {
        if(bBlackScreen && fxcam != null)
        {
        }

        if (FeatureCamera.Count > 0)
        {
            for (int i = FeatureCamera.Count - 1; i > -1; i--)
            {
                GameObject go = FeatureCamera[i];
                if (go != null)
                {
                    Animation anim = go.GetComponent<Animation>();
                    if (!anim.isPlaying)
                    {
                        Camera featureCamera = go.GetComponent<Camera>();
                        featureCamera.enabled = false;
                        FeatureCamera.RemoveAt(i);
                    }
                }
                else
                {
                    FeatureCamera.RemoveAt(i);
                }
            }

            if (FeatureCamera.Count == 0)
            {
                GetInstance().GetComponent<Camera>().enabled = true;
                CallBack(end_play);
            }
        }
    }

    /// <summary>
    /// Places the camera at once, with no smoothing, using the same orbit formula as Update but
    /// without leftMove or vertMove. It keeps the current yAngle and sets main to 35 degrees, while
    /// the fov field stays as it was, so the next Update writes that fov back.
    /// </summary>
    public void SetInitLookPosition(Vector3 pos, float angle, float dis)
    {
        xAngle = angle;
        distance = dis;

        Quaternion rot = Quaternion.Euler(yAngle, xAngle, 0);
        Vector3 position = rot * new Vector3(0, 0, -distance) + pos;
        position.y += 1;
        transform.position = position;
        transform.rotation = rot;
        main.fieldOfView = 35;
    }

    public void SetInitDupPos(float distance)
    {
    }

    /// <summary>
    /// Keeps a reference to data, so later edits to its leftMove, vertMove or xOffset show up on
    /// every frame, and copies the orbit values in. Those values change at once; only the camera
    /// position eases, using the new smoothTime.
    /// </summary>
    public void SmoothSwitch(CameraData data)
    {
        cameraData = data;
        speed = data.speed;
        lockAngle = data.lockAngle;
        distance = data.distance;
        xAngle = data.xAngle;
        yAngle = data.yAngle;
        fov = data.fov;

        smoothTime = data.smoothTime;
      
    }

    /// <summary>
    /// Current yaw, pitch, distance and fov, in the same order SetDynamic takes its targets.
    /// </summary>
    public List<float> GetDynamic()
    {
        List<float> ret = new List<float>();

        ret.Add(xAngle);
        ret.Add(yAngle);
        ret.Add(distance);
        ret.Add(fov);


        return ret;
    }

    /// <summary>
    /// Starts the ease that Update performs. When cb is given, it is scheduled after stand seconds
    /// plus an estimate of the ease time: the largest of the four gaps divided by spd. E.g. yaw
    /// from 0 to 90 at spd 30 gives 3 seconds. The estimate is 0 when spd is not positive.
    /// </summary>
    public void SetDynamic(float spd,float xa,float ya,float dist,float fov,string cb , float stand)
    {
        bDynamic = true;
        fDynSpd = spd;
        fDynXA = xa;
        fDynYA = ya;
        fDynDist = dist;
        fDynFov = fov;

        if(cb != null)
        {
            float dump = 0;
            if(fDynSpd> 0)
            {
                float dumpXa = Mathf.Abs(fDynXA - xAngle) / fDynSpd;
                float dumpYa = Mathf.Abs(fDynYA - yAngle) / fDynSpd;
                float dumpDist = Mathf.Abs(fDynDist - distance) / fDynSpd;
                // this.fov is the current value, because the parameter fov hides the field.
                float dumpFov = Mathf.Abs(fDynFov - this.fov) / fDynSpd;

                dump = (dumpXa > dumpYa) ? dumpXa : dumpYa;
                dump = (dump > dumpDist) ? dump : dumpDist;
                dump = (dump > dumpFov) ? dump : dumpFov;
            }

            StartCoroutine(DelayCall(stand + dump,cb));
        }
    }

    /// <summary>
    /// Setting this to false stops an ease partway; setting it to true restarts an ease toward the
    /// last targets.
    /// </summary>
    public bool BDynamic
    {
        get
        {
            return bDynamic;
        }

        set
        {
            bDynamic = value;
        }
    }

    /// <summary>
    /// Same as SmoothSwitch; the two assignments after it store values it has already set.
    /// </summary>
    public void Switch(CameraData data)
    {
        SmoothSwitch(data);
        speed = data.speed;
        smoothTime = data.smoothTime;
    }

    #region Shake相机震动效果
    /// <summary>
    /// Moves currShakeOffset along shakeDirection by shakeSpeed per second of unscaled time and
    /// reverses direction whenever its length reaches shakeRadius. E.g. radius 0.5 at speed 5
    /// reaches the edge in 0.1 s, then swings back through zero to the other side. Once the
    /// duration runs out, the offset is cleared.
    /// </summary>
    private void ApplyShake()
    {
        if (shakeDuration <= 0)
        {
            currShakeOffset = Vector3.zero;
            return;
        }

        shakeDuration -= Time.unscaledDeltaTime;
        if (Vector3.Distance(Vector3.zero, currShakeOffset) >= shakeRadius)
        {
            shakeSpeed = -shakeSpeed;
        }

        Vector3 offset = shakeDirection * shakeSpeed * Time.unscaledDeltaTime;
        currShakeOffset += offset;
        Vector3 lastPos = myTrans.position;
        myTrans.position += currShakeOffset;
        Debug.DrawLine(lastPos, myTrans.position);
    }

    /// <summary>
    /// Rejects a radius or speed of zero or less and a zero direction. Only Vector3.left goes
    /// through the main camera's worldToCameraMatrix; other directions are used as given. Any
    /// offset from a running shake is taken off the transform first, so the new shake starts from
    /// the unshaken position.
    /// </summary>
    public void Shake(float radius, float speed, Vector3 direction, float duration)
    {
        if (radius <= 0 || speed <= 0 || direction == Vector3.zero)
        {
            TDDebug.Error("CarmeraManager Shake Parameters Error");
            return;
        }

        shakeRadius = radius;
        shakeSpeed = speed;

        //Get Camera Coordinate Direction
        Vector3 cameraShakeDirection = direction;
        if(direction == Vector3.left)
        {
            try
            {
                cameraShakeDirection = Camera.main.worldToCameraMatrix.MultiplyPoint3x4(direction);
            }
            catch (NullReferenceException e)
            {
                TDDebug.Warn(" !-_-! Shake worldToCameraMatrix !=_=! " + e);
            }
        }
        shakeDirection = cameraShakeDirection.normalized;
        shakeDuration = duration;

        // myTrans stays null until Start runs.
        if (myTrans)
        {
            myTrans.position -= currShakeOffset;
        }
        currShakeOffset = Vector3.zero;
    }

    #endregion

    /// <summary>
    /// Screenshot handshake over several frames. The first post-render with bScreenShot set points
    /// main at screenTex. The next one clears the flag, and the one after that, with the flag
    /// cleared, sends main back to the screen.
    /// </summary>
    void OnPostRender()
    {
        if (bScreenShot)
        {
            if (CameraManager.GetInstance().main.targetTexture == null)
            {
                CameraManager.GetInstance().main.targetTexture = screenTex;
            }
            else
            {
                GameObject obj = GameObject.Find("_ScreenFX");
                if (obj != null)
                {
                }
                bScreenShot = false;
            }
        }
        else if (CameraManager.GetInstance().main.targetTexture != null)
        {
            CameraManager.GetInstance().main.targetTexture = null;
        }
    }

    /// <summary>
    /// Guarded by uiMode, so a repeat call while the UI is open does not start another screenshot.
    /// </summary>
    public void OpenUIBackground()
    {
        if (uiMode == false)
        {
            uiMode = true;
            bScreenShot = true;
            //触发ui打开标志. 
            SetLuaUIState(uiMode);
        }
    }

    public void CloseUIBackground()
    {
        uiMode = false;

        //关闭屏幕图片.
        main.gameObject.SetActive(true);

        // 关闭ui标志. 
        SetLuaUIState(uiMode);
        bScreenShotHide = true;
    }

    public void SetLuaUIState(bool state)
    {
        string strCallBack = state ? luaUiOpenCallBack : luaUiCloseCallBack;
        CallBack(strCallBack);
    }

    /// <summary>
    /// Logs and returns when the name is null or empty.
    /// </summary>
    private void CallBack(string callback)
    {
        if (callback == null || callback == string.Empty)
        {
            TDDebug.Log("callback  为空");
            return;
        }
    }

    public void openMapCover()
    {
    }

    public void closeMapCover()
    {
    }

    //设置相机位置
    public void SetPos(Vector3 pos)
    {
        transform.position = pos;
    }

    //设置相机朝向
    public void SetLookAt(Vector3 pos)
    {
        transform.LookAt(pos);
    }

    //设置相机位置
    public void SetRotate(Vector3 pos)
    {
        transform.rotation = Quaternion.Euler(pos.x, pos.y, pos.z);
    }
    public void SetFov(float fov)
    {
        main.fieldOfView = fov;
    }

    public string GetRandomBackTexStr()
    {
        // Integer Random.Range leaves out the upper bound, so the suffix is 1, 2 or 3.
        int randomNum = UnityEngine.Random.Range(1, 4);
        string texName = string.Format("loading_{0}", randomNum);
        return texName;
    }

    /// <summary>
    /// 目标 随机背景图的路径
    /// </summary>
    /// <returns></returns>
    public Texture2D GetRandomTexture()
    {
        string texName = GetRandomBackTexStr();
        // Resources.Load returns null when no asset has that name, and the cast then gives null.
        Texture2D backgroundTex = (Texture2D)Resources.Load(texName);
        return backgroundTex;
    }

    /// <summary>
    /// True when dest lies within 0.01 of src, bounds included; e.g. 20.005 against 20 is equal,
    /// while 20.02 is not.
    /// </summary>
    bool ApproxEqual(float dest, float src)
    {
        float offset = 0.01f;
        if( (src + offset >= dest) &&
            (src - offset <= dest))
        {
            return true;
        }
        return false;
    }

    IEnumerator DelayCall(float delayTime,string call)
    {
        // WaitForSeconds uses scaled time, so a Time.timeScale of 0 holds the callback back.
        yield return new WaitForSeconds(delayTime);
        CallBack(call);
    }

    /// <summary>
    /// Enters the fade-in phase at alpha 0 with speed start. A non-zero lasting schedules
    /// StopBlackScreen with end after that many seconds; with zero, the phase lasts until
    /// StopBlackScreen is called.
    /// </summary>
    public void SetBlackScreen(float lasting, float start, float end)
    {
        fBlackScreenSpeed = start;
        bBlackScreen = true;
        bBlackScreenEnter = true;
        fBlackScreenAlpha = 0;
        if (lasting == 0) return;
        StartCoroutine(BlackScreenLasting(lasting,end));
    }

    IEnumerator BlackScreenLasting(float delayTime, float end_speed)
    {
        yield return new WaitForSeconds(delayTime);
        StopBlackScreen(end_speed);
    }

    /// <summary>
    /// Moves the black screen to its exit phase at the given speed.
    /// </summary>
    public void StopBlackScreen(float speed)
    {
        bBlackScreen = true;
        bBlackScreenEnter = false;
        fBlackScreenSpeed = speed;
    }

    /// <summary>
    /// If the child is still missing after the second lookup, lightParticle stays null and the
    /// SetActive call throws.
    /// </summary>
    public void EnableLigthtPartical(bool enable)
    {
        if (lightParticle == null)
        {
            lightParticle = this.gameObject.transform.Find("scenefakelightFX");
        }
        lightParticle.gameObject.SetActive(enable);
    }
}
