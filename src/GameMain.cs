/*
 * Boots the game client and stays alive for the whole session. A load-time static entry point
 * creates one persistent host object carrying this component, and its Start runs a one-shot login
 * path: load the login scene if needed, play the intro video unless a saved flag says it was
 * already watched, then initialize display, audio, the resource-version wipe, networking and Lua.
 * Most state is static so script code can plug in through delegates: per-frame tick, back key, tap
 * raycast hit, focus change and movie end. Update drives video skipping, a throttled script tick
 * and a tap detector. The HTTP, photo and screenshot helpers run as coroutines on the single
 * instance, so AddMono must have run first.
 */
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SLua;
using Codes;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.Video;
using Ionic.Zlib;
using Firebase.Messaging;
using Core.Framework;


[SLua.CustomLuaClassAttribute]
public class GameMain : MonoBehaviour
{
    /// <summary>
    /// Compared verbatim against the remote check_state text in IsIOSCheckState; only an exact
    /// match returns true.
    /// </summary>
    public static string clientVersion = "0.2.1"; // 送審用 & 配布用バージョン
    public static string client_type = BuildXcodeSetting.Instance.client_type; //韩文: "kr" 日文:"jp" 中文(渠道服务器用) "cn"
    public static string client_appid = BuildXcodeSetting.Instance.appid; //SDK app_id
    public static string client_id = "elts_jp"; // 送审用 & 配布用
    //Zip更新所需key

    public static string ZipKeyName = "sZipKey";
    /// <summary>
    /// Saved under ZipKeyName on first launch. OnInit compares the saved value with this one, and
    /// any mismatch wipes the downloaded resources in the write path.
    /// </summary>
    private static string ZipKeyClient = "201812040946";
    public static object downLock = new object();
    public static bool downFinish = false;


    // 启动视频相关
    private static float moviestart = 0.0F;
    /// <summary>
    /// A nonzero movielength makes Update stop the movie once that many seconds have passed since
    /// moviestart.
    /// </summary>
    private static float movielength = 0.0F;

    /// <summary>
    /// 是否是主城场景
    /// </summary>
    /// <value><c>true</c> if is main city; otherwise, <c>false</c>.</value>
    private static bool isMainCity = true;

    /// <summary>
    /// if true, ignore update anytime, used in debug mode.
    /// </summary>
    /// <value><c>true</c> if ignore update; otherwise, <c>false</c>.</value>
    public static bool ignoreUpdate = false;

    public delegate void CallBack();
    private static GameObject main_go;
    private static GameMain inst;
    /// <summary>
    /// The setter writes Shader.globalMaximumLOD only when the level changes, so assigning MIDDLE
    /// while it is still the initial value leaves the global limit untouched.
    /// </summary>
    private static ShaderLod.LEVEL_OF_DETAIL lod = ShaderLod.LEVEL_OF_DETAIL.MIDDLE;
    /// <summary>
    /// Applied as Application.targetFrameRate in OnInit, and only while enable_limit_fps is true.
    /// </summary>
    private static int targetfps = 30;
    public static bool enable_limit_fps = true;
    public static string res_suffix;
    private static ClickEffect click_effct = null;


    //播放视频相关
    private VideoPlayer vplayer;
	private GameObject  videoCamera;
    private RenderTexture VideoRt;

    /// <summary>
    /// Maps levels to global shader LOD caps: LOW 100, MIDDLE 150, HIGH 700. Unity skips subshaders
    /// whose LOD is above the cap, so a higher level allows more expensive shader variants.
    /// </summary>
    public static ShaderLod.LEVEL_OF_DETAIL TD_LOD
    {
        get
        {
            return lod;
        }
        set
        {
            if (lod != value)
            {
                lod = value;

                switch (lod)
                {
                    case ShaderLod.LEVEL_OF_DETAIL.LOW:
                        {
                            Shader.globalMaximumLOD = 100;
                            break;
                        }
                    case ShaderLod.LEVEL_OF_DETAIL.MIDDLE:
                        {
                            Shader.globalMaximumLOD = 150;
                            break;
                        }
                    case ShaderLod.LEVEL_OF_DETAIL.HIGH:
                        {
                            Shader.globalMaximumLOD = 700;
                            break;
                        }
                    default:
                        {
                            TDDebug.Error("invalid lod value！");
                            break;
                        }
                }
            }
        }
    }

    public static GameMain GetInstance()
    {
        return inst;
    }
    #region GC相关
    /// <summary>
    /// Guards Gc so only one unload runs at a time; extra calls made while one is pending are
    /// dropped.
    /// </summary>
    bool IsUnloadUnused = true;

	public void Gc()
    {
        if (IsUnloadUnused)
        {
            IsUnloadUnused = false;
            StartCoroutine(ansyUnusedAssets());
        }
    }
    /// <summary>
    /// The flag is reset only after the unload finishes, and a managed GC.Collect follows so memory
    /// freed by the unload is reclaimed too.
    /// </summary>
    IEnumerator ansyUnusedAssets()
    {
        AsyncOperation op = Resources.UnloadUnusedAssets();
        yield return op;
        if (op.isDone)
        {
            UnityEngine.Debug.Log("垃圾回收完毕");
            IsUnloadUnused = true;
			System.GC.Collect();
        }
    }
    #endregion

    /// <summary>
    /// Destroys the child named "Notice" under the "ugui_root" canvas.
    /// </summary>
    public static void CloseNotice()
    {
        var canvas = GameObject.Find("ugui_root");
        var Obj = NGUIManager.Find(canvas, "Notice");
        UnityEngine.Object.Destroy(Obj);
    }

    public static void EnableBugly()
    {
    }

    /// <summary>
    /// Creates the persistent "_gameMain" host with this component and ClickEffect. Unity then runs
    /// Awake and Start on it, and inst set here is what every static helper uses to start
    /// coroutines.
    /// </summary>
    private static void AddMono()
    {
		//初始化TDDebug，输出SDK及版本信息
		TDDebug.GetInstance();

		main_go = new GameObject("_gameMain");
        inst = main_go.AddComponent<GameMain>();
        click_effct = main_go.AddComponent<ClickEffect>();

        GameObject.DontDestroyOnLoad(main_go);

    }

    //设置专用
    public static bool is_mainlogin_run = false;
    /// <summary>
    /// Once is_mainlogin_run is set, a later call returns at once; ReStart clears it so the host
    /// it creates runs the flow again.
    /// </summary>
    private void main_loginc()
    {
        TDDebug.Log("GameMain main_loginc run!");

        if (is_mainlogin_run) return;
        is_mainlogin_run = true;

        //谷歌消息推送回调
        FirebaseMessaging.TokenReceived += OnTokenReceived;

        // When the active scene is already LoginScene the video check runs at once; otherwise the
        // scene is loaded asynchronously first.
        if (SceneManager.GetActiveScene().name.CompareTo("LoginScene") == 0)
        {
            check_video();
        }
        else {
            StartCoroutine(LoadLoginScene());
        }
    }

    public void Awake()
    {
        UnityEngine.Debug.Log("GameMain Awake!!");
    }


    /// <summary>
    /// Japanese builds with a real SDK defer main_loginc until the SDK's write-permission check
    /// calls back. If the SDK name is "null", main_loginc is called at once, as in other builds.
    /// </summary>
    private void Start()
    {
        TDDebug.Log("GameMain Start!!");

        if (Lang.lang == (int)Lang.langType.JP)
        {
            if (!string.Equals(SDKWraper.GetSDKName(), "null"))
            {
                SDKWraper.Init();
                SDKWraper.CheckWritePermission(main_loginc);
            }
            else
            {
                main_loginc();
            }
        }else
        { 
            main_loginc();
        }
    }

    /// <summary>
    /// GameMain初始化
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    private static void main()
    {
        // Unity calls this once after the first scene loads; ReStart calls it again after clearing
        // main_go.
        UnityEngine.Debug.Log("GameMain main !!");

        // While offline, a message box is shown and dismissing it re-enters main, so startup
        // retries until the network is reachable.
        if (!NetWraper.IsInternetReachable())
        {
            FileUpdateUI.Instance.ShowBox(Lang.str0003, (bool ok) =>
            {
                main();
            }, false, null);
        }
        else if (main_go == null)
        {
            // On a first Japanese launch there is no saved zip key yet, so a storage-permission
            // notice must be acknowledged before the host is created.
            if (Lang.lang == (int)Lang.langType.JP)
            {
                string data  = ConfigManager.GetInstance().GetEx(GameMain.ZipKeyName);
                if (data == null)
                {
                    FileUpdateUI.Instance.ShowBox("更新データのダウンロードと保存のため、端末のストレージへのアクセス権限を許可いただく必要があります。", (bool ok) =>
                    {
                        AddMono();
                    }, false, null);
                }
                else
                {
                    AddMono();
                }
            }
            else
            {
                AddMono();
            }
        }
    }

    IEnumerator LoadLoginScene()
    {
        AsyncOperation op = SceneManager.LoadSceneAsync("LoginScene");
        yield return op;
        if (op.isDone)
        {
            check_video();
        }
    }
    /// <summary>
    /// Called 0.1 s after the video ends so the player has detached from the texture before it is
    /// released; clearing vplayer also ends the tap-to-skip check in Update.
    /// </summary>
    public void ReleaseVideoRT()
    {
        if (VideoRt!=null)  VideoRt.Release();
        vplayer = null;
    }
    /// <summary>
    /// Reached from loopPointReached or from a tap in Update. It returns early once ReleaseVideoRT
    /// has cleared vplayer.
    /// </summary>
    void OnVideoEnd(VideoPlayer source)
    {
        TDDebug.Log("OnVideoEnd");
        if (vplayer == null) return;

        if (FileUpdateUI.Instance != null) FileUpdateUI.Instance.movieImage.texture = null;

        vplayer.targetTexture = null;

        // The clip is unloaded right away so the following resource update does not stutter.
        Invoke("ReleaseVideoRT", 0.1f);
        //要不然更新游戏资源时，卡顿厉害
        Resources.UnloadAsset(vplayer.clip);
        Resources.UnloadUnusedAssets();
        FileUpdateUI.Instance.movieImage.enabled = false;

        // Writes "0" only if no flag exists, which makes later launches skip the intro in
        // check_video; OnInit then continues startup.
        string IsPlayVideoStr = ConfigManager.Instance.GetEx("IsPlayVideo");
        if (IsPlayVideoStr == null)
        {
            ConfigManager.Instance.SetEx("IsPlayVideo", "0");
        }
        OnInit();

    }
    /// <summary>
    /// Reuses a scene VideoCamera or instantiates one from Resources. A VideoPlayer for the bundled
    /// clip is added and configured only when the camera lacks one, and it renders into a new
    /// 720x1280 texture shown on the update UI's movieImage.
    /// </summary>
    public void PlayVideo()
    {
        TDDebug.Log("PlayVideo1");

        videoCamera = GameObject.Find("VideoCamera");
        if (videoCamera == null) 
        {
            videoCamera = UnityEngine.Object.Instantiate(Resources.Load("VideoCamera") as GameObject);
            TDDebug.Log("PlayVideo2");
		}

        vplayer = videoCamera.GetComponent<VideoPlayer>();
        if (vplayer == null)
        {
            vplayer = videoCamera.AddComponent<VideoPlayer>();
            vplayer.clip = Resources.Load("vedio") as VideoClip;
            vplayer.isLooping = false;
            vplayer.playOnAwake = true;
            vplayer.waitForFirstFrame = true;
            vplayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
            TDDebug.Log("PlayVideo3");
		}

        VideoRt = new RenderTexture(720, 1280, 32, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        if (!VideoRt.IsCreated()) VideoRt.Create();

        FileUpdateUI.Instance.movieImage.enabled = true;
        FileUpdateUI.Instance.movieImage.texture = VideoRt;
        vplayer.targetTexture = VideoRt;
        // The update UI is activated only once playback actually starts, so it doesn't appear
        // before the first frame.
        vplayer.started += (VideoPlayer vp) =>
        {
            if (FileUpdateUI.Instance != null)
            {
                TDDebug.Log("PlayVideo4");
                FileUpdateUI.Instance.gameObject.SetActive(true);
            }
        };
        vplayer.loopPointReached += OnVideoEnd;
    }

    /// <summary>
    /// No saved flag means first run and plays the video. "0" skips straight to OnInit, and any
    /// other stored value plays the video again.
    /// </summary>
    public void check_video()
    {
        string IsPlayVideoStr = ConfigManager.Instance.GetEx("IsPlayVideo");
        if (IsPlayVideoStr == null)
        {
            PlayVideo();
        }
        else
        {
            if (IsPlayVideoStr.CompareTo("0") == 0)
            {
                TDDebug.Log("excute OnInit");
                OnInit();
            }
            else
            {
                TDDebug.Log("play movie");
                PlayVideo();
            }
        }
    }

    private static void EnableTalkingData()
    {
    }
    /// <summary>
    /// Runs once, after the intro video. The resource-version wipe happens before NetManager and
    /// LuaManager are created.
    /// </summary>
    private void OnInit()
    {
        TDDebug.Log("OnInit");

         //talkingdata 打点
         EnableTalkingData();
         // BuglyAgent
         EnableBugly();

        // Clears Unity's asset bundle cache on every startup.
        Caching.CleanCache();

        // 设计内容缩放
        setDesignContentScale();

        // 音频初始化
        AudioMgr.Initialize();

        if (enable_limit_fps)
        {
            Application.targetFrameRate = targetfps;
        }

        // 禁用手机受屏幕变暗
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		res_suffix = ".and";

        // Missing key means a first install, so the current key is stored. A different key means
        // the bundled resources changed: every top-level file in the write path is deleted, but
        // only the "assetbundles" and "luascripts" folders; other folders are kept.
        string version = ConfigManager.GetInstance().GetEx(ZipKeyName);
        if (version == null)
        {
            TDDebug.Log("This is first setup！");
            ConfigManager.GetInstance().SetEx(ZipKeyName, ZipKeyClient);
            ConfigManager.GetInstance().Save();
        }
        else if (String.Compare(GameMain.ZipKeyClient, version) != 0)
        {
            TDDebug.Log("version is upgrade, let us delete old resource in writepath");
            string writepath = Codes.FileUtil.GetWritePath(string.Empty);
            // Config is shut down before the wipe and re-initialized after it. The current key is
            // then written back so the next launch matches and skips the wipe.
            ConfigManager.GetInstance().OnDestroy();

            System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(writepath);
            FileInfo[] files = folder.GetFiles();
            for (int i = 0; i < files.Length; i++)
            {
                File.Delete(files[i].FullName);
            }
            System.IO.DirectoryInfo[] directorys = folder.GetDirectories();
            for (int i = 0; i < directorys.Length; i++)
            {
                if (directorys[i].Name.CompareTo("assetbundles") == 0 || directorys[i].Name.CompareTo("luascripts") == 0)
                    Directory.Delete(directorys[i].FullName, true);
            }

            ConfigManager.GetInstance().init();

            ConfigManager.GetInstance().SetEx(ZipKeyName, ZipKeyClient);
            ConfigManager.GetInstance().Save();
            TDDebug.Log("all file deleted!");
        }

        // 1.新建NetManager
        NetManager.GetInstance();

        TDDebug.Log("Begin init LuaManager !");
        // 2.新建LuaManager，初始化lua模块，顺便切换到login场景。
        LuaManager.GetInstance();
    }

    /// <summary>
    /// Script per-frame callback; Update calls it at most once every 0.03 s, and tap detection only
    /// runs while it is set.
    /// </summary>
    public static CallBack OnUpdate
    {
        get { return _onUpdate; }
        set
        {
            _onUpdate = value;
        }
    }

    public delegate void KeydelegateCallBack(int key);

    /// <summary>
    /// Receives 27 when Escape, the Android back key, is pressed and no text field has focus.
    /// </summary>
    public static KeydelegateCallBack KeyCallBack = null;

    bool last_live = false;

    public delegate void RayCallBack(GameObjectWraper wraper, float x, float y, float z);
    /// <summary>
    /// 当Ray检测到模型时调用
    /// </summary>
    public static RayCallBack OnRayCast
    {
        get { return _rayCallBack; }
        set
        {
            _rayCallBack = value;
        }
    }

    public static bool IsMainCity
    {
        get { return isMainCity; }
        set
        {
            isMainCity = value;
        }
    }

    /// <summary>
	/// app focus call back
	/// </summary>
	public delegate void OnApplicationFocus(bool isfocus);
    public static OnApplicationFocus appfocus_callback;

    /// <summary>
    /// 播放视频，并执行回调
    /// </summary>
    /// <param name="video"></param>
    public void PlayMovie(string video, MovieEndCallBack cb, float time)
    {
        _movieEndCallBack = cb;
        movielength = time;
        StartCoroutine(PlayVideoCoroutine(video));
    }
    /// <summary>
    /// StopMovie runs two frame-ends after playback is requested, so cb fires from there and is
    /// then cleared.
    /// </summary>
    IEnumerator PlayVideoCoroutine(string video)
    {
        moviestart = Time.realtimeSinceStartup;
        video = video + ".mp4";
        Handheld.PlayFullScreenMovie(video, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        StopMovie();
    }

    /// <summary>
    /// Resets the timer and fires the stored callback at most once, clearing it before any later
    /// call.
    /// </summary>
    public static void StopMovie()
    {
        moviestart = 0;
        movielength = 0;

        if (_movieEndCallBack != null)
        {
            _movieEndCallBack();
            _movieEndCallBack = null;
        }
    }

    public delegate void MovieEndCallBack();

    //设置专用
    void Update()
    {
        KeyboardEven();

        // && binds tighter than ||: stop when a timed movie has run out, or when the mouse is
        // released while the intro player exists. Example: movielength 5 and moviestart 10 stop at
        // realtime 15.
        if (movielength != 0 && (Time.realtimeSinceStartup-moviestart)>=movielength 
            || (Input.GetMouseButtonUp(0) && vplayer != null))
        {
            StopMovie();

            if(vplayer!=null)
            {
                vplayer.Stop();
                OnVideoEnd(vplayer);
            }
            
        }

        if (_onUpdate != null)
        {
            //设置playerpref的帧间隔是时间，目前先改的
            if (Time.realtimeSinceStartup - UpdateTime > 0.03)
            {
                _onUpdate();
                UpdateTime = Time.realtimeSinceStartup;
            }

            if (Camera.main == null)
            {
                return;
            }

            // Tap state: 0 is idle, 1 is a touch began, and 2 is a touch that ended without moving
            // too far. Phases are read from the last touch, but the start position from touch 0.
            if (Input.touchCount > 0 && Input.GetTouch(Input.touchCount - 1).phase == TouchPhase.Began)
            {
                MouseState = 1;
                MousePos = Input.GetTouch(0).position;
            }
            else
            {
                if (MouseState == 1 && Input.touchCount > 0)
                {
                    if (Input.GetTouch(Input.touchCount - 1).phase == TouchPhase.Ended)
                    {
                        MouseState = 2;
                    }
                }
            }

            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(Input.touchCount - 1).phase == TouchPhase.Moved)
                {
                    float x = MousePos.x - Input.GetTouch(Input.touchCount - 1).position.x;
                    float y = MousePos.y - Input.GetTouch(Input.touchCount - 1).position.y;
                    // Moving more than 32 pixels on either axis from the start cancels the tap.
                    if (x > 32 || x < -32 || y > 32 || y < -32)
                        MouseState = 0;
                }
            }

            if (MouseState == 2)
            {

                // A tap that lands on UGUI or NGUI is left to the UI and never raycast into the
                // world.
                if (TDDebug.CheckUGuiRaycastObjects() == true || NGUIManager.IsMouseOverUI == true)
                {
                    MouseState = 0;
                    return;
                }

                if (Camera.main != null)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;

                    // Only colliders on the Battle and Actor layers within 10000 units are hit;
                    // the script receives the object's wrapper and the world hit point.
                    if (Physics.Raycast(ray, out hit, 10000, LayerMask.GetMask("Battle", "Actor")))
                    {
                        GameObject go = hit.collider.gameObject;

                        if (OnRayCast != null)
                        {
                            OnRayCast(GameObjectWraper.GetWraper(go), hit.point.x, hit.point.y, hit.point.z);
                        }
                    }
                }
                MouseState = 0;
            }
        }
    }

    int MouseState = 0;
    Vector3 MousePos;
    /// <summary>
    /// Time of the last script tick, used by the 0.03 s throttle.
    /// </summary>
    float UpdateTime = 0;

    void OnGUI()
    {
        // 启动时间超过指定时间后，重置启动视频计时
        if (moviestart != 0)
        {
            // Clears moviestart once the movie time has run out. With movielength 0 it is cleared
            // on the next GUI event.
            if (Time.realtimeSinceStartup - moviestart >= movielength)
            {
                moviestart = 0;
            }
        }
    }

    /// <summary>
    /// Escape is ignored while an NGUI input field has focus, so closing the keyboard doesn't also
    /// trigger the back action.
    /// </summary>
    void KeyboardEven()
    {
        if (UIInput.selection != null)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape) && KeyCallBack != null)
        {
            KeyCallBack(27);
        }
    }

    private static CallBack _onUpdate = null;
    private static RayCallBack _rayCallBack = null;
    private static MovieEndCallBack _movieEndCallBack = null;

    /// <summary>
    /// Cached design resolution, computed once and reused on every resume.
    /// </summary>
    static int scaleWidth = 0, scaleHeight = 0;

    /// <summary>
    /// Maps url through GetWWWReadPath. cb runs only on success; failures are logged and not
    /// reported to the caller.
    /// </summary>
    private static IEnumerator WWWLoader(string url, WWWLoadCallBack cb)
    {
        TDDebug.Log("URL is:" + url);
        string readPath = Codes.FileUtil.GetWWWReadPath(url);

        WWW www = null;
        try
        {
            www = new WWW(readPath);
        }
        catch (Exception e)
        {
            TDDebug.Error("readPath:" + readPath + "exception:" + e.ToString());
        }

        yield return www;
        if (www.isDone)
        {
            if (www.error != null)
            {
                TDDebug.Error("GameMain LoadResourceEx failed:" + readPath + "\n(" + www.error + ")");
            }
            else
            {
                cb(url, www);
            }
        }
    }

    public delegate void WWWLoadCallBack(string url, WWW www);

    /// <summary>
    /// http 协议 回传
    /// </summary>
    /// <param name="data"></param>
    public delegate void httpcallback(String data);

    
    /// <summary>
    /// Needs inst, so it only works after AddMono has created the host.
    /// </summary>
    public static void HttpGetTextCall(string url,httpcallback completeCallback,httpcallback errorCallback, bool showupdate = true)
    {
        GameMain.inst.StartCoroutine(HttpGetText(url, completeCallback, errorCallback,showupdate));
    }

    [System.Diagnostics.DebuggerHidden]
    static IEnumerator HttpGetText(string url, httpcallback completeCallback, httpcallback errorCallback, bool showupdate = true)
    {
        TDDebug.Log("Http Send: " + url);

        WWW getData = new WWW(url);
        yield return getData;
        if (getData.error != null)
        {
            TDDebug.Warn("httpgettextCall error:" + getData.error);
            errorCallback(getData.error);

        }
        else if (getData.isDone)
        {
            completeCallback(getData.text);
        }
    }

    /// <summary>
    /// keys and values are paired by index, so values must be at least as long as keys. The
    /// response is ignored apart from a logged warning.
    /// </summary>
    public void SendHtppLog(string url ,string[] keys, string[] values)
    {
        WWWForm form = new WWWForm();
        for (int i = 0; i < keys.Length; ++i)
        {
            form.AddField(keys[i], values[i]);
        }
        StartCoroutine(HttpLog(url, form));
    }

    IEnumerator HttpLog(string url , WWWForm form)
    {
        WWW postData = new WWW(url, form);

        yield return postData;

        if (postData.error != null)
        {
            TDDebug.Warn("HttpLog error:" + postData.error);
        }
    }

    /// <summary>
    /// Same index pairing as SendHtppLog; the result goes to one of the two callbacks through
    /// HttpPostText.
    /// </summary>
    public static void SendHttpPost(string url,string[] keys ,string[] vals,httpcallback completeCallback, httpcallback errorCallback)
    {
        WWWForm form = new WWWForm();
        for (int i = 0; i < keys.Length; ++i)
        {
            form.AddField(keys[i],vals[i]);
        }

        GameMain.inst.StartCoroutine(HttpPostText(url,form,completeCallback,errorCallback));
    }

    [System.Diagnostics.DebuggerHidden]
    static IEnumerator HttpPostText(string url, WWWForm form, httpcallback completeCallback, httpcallback errorCallback)
    {
        TDDebug.Log("HttpPost Send: " + url);

        WWW postData = new WWW(url,form);

        yield return postData;

        if (postData.error != null)
        {
            TDDebug.Warn("HttpPostText error:" + postData.error);
            errorCallback(postData.error);

        }
        else if (postData.isDone)
        {
            completeCallback(postData.text);
        }
    }

    void OnDestroy()
    {
        ConfigManager.GetInstance().OnDestroy();
    }

    /// <summary>
    /// Config is saved before every object is destroyed.
    /// </summary>
    void OnApplicationQuit()
    {
        ConfigManager.GetInstance().Save();

        GameObject[] objs = GameObject.FindObjectsOfType<GameObject>();
        for (int i = 0; i < objs.Length; i++)
            GameObject.Destroy(objs[i]);

        System.GC.Collect();
    }

    /// <summary>
    /// Chooses a 720p or 1080p design size, widens or heightens it to the screen's aspect ratio,
    /// and applies it only if it is smaller than the native width. Example: a 2436x1125 screen
    /// gives 1920x1080, then width floor(1080*2.1653)=2338; 2338/2436 is below 1, so 2338x1080 is
    /// used. A 1280x720 screen gives ratio exactly 1 and is left alone.
    /// </summary>
    public static void setDesignContentScale()
    {
        // 计算尺寸
        if (scaleWidth == 0 && scaleHeight == 0)
        {
            // 取出当前分辨率
            int screenWidth = Screen.currentResolution.width;
            int screenHeight = Screen.currentResolution.height;

            // 默认720p
            int finalWidth = 1280;
            int finalHeight = 720;
            if (screenHeight >= 1080)
            {
                finalWidth = 1920;
                finalHeight = 1080;
            }

            // 计算宽高比
            float originRatio = finalWidth / (float)finalHeight;
            float screenRatio = screenWidth / (float)screenHeight;
            if (originRatio < screenRatio)
            {
                finalWidth = Mathf.FloorToInt(finalHeight * screenRatio);
            }
            if (originRatio > screenRatio)
            {
                finalHeight = Mathf.FloorToInt(finalWidth / screenRatio);
            }

            // 计算除数
            float widthRatio = finalWidth / (float)screenWidth;

            // 变量1<实际分辨率以下 变量1≥实际分辨率放弃。
            if (widthRatio < 1f)
            {
                scaleWidth = finalWidth;
                scaleHeight = finalHeight;
            }
        }

        // 重新设定分辨率
        if (scaleWidth > 0 && scaleHeight > 0)
        {
            // 宽度奇偶切换后设置分辨率
            if (scaleWidth % 2 == 0)
                scaleWidth = scaleWidth + 1;
            else
                scaleWidth = scaleWidth - 1;
            Screen.SetResolution(scaleWidth, scaleHeight, true);
        }
    }

    public static int pause_count = 0;
    /// <summary>
    /// On resume the design resolution is reapplied. appfocus_callback receives true on resume and
    /// false on pause.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
			System.GC.Collect();

            pause_count++;
        }
        else
        {
            setDesignContentScale();
        }

        //appfocus_callback:y 进入游戏  n 退出游戏
        if (appfocus_callback != null)
        {
            appfocus_callback(!paused);
        }
    }

    #region 加载远程照片
    /// <summary>
    /// Loads a local file as a photo. The previous photo texture is destroyed first, so only one is
    /// held at a time.
    /// </summary>
    public void SetUITexture(NGUIWraper wraper, string file)
    {
        DestroyPhotoTexture();
        StartCoroutine(LoadTexture(wraper, "file:///" + file));
    }

    public void DestroyPhotoTexture()
    {
        if (photoTexture != null)
            DestroyImmediate(photoTexture);
        photoTexture = null;
    }

    Texture photoTexture = null;
    /// <summary>
    /// The texture is assigned only if the wrapper's object still exists and has a UITexture;
    /// otherwise it is kept in photoTexture unused until the next DestroyPhotoTexture.
    /// </summary>
    private IEnumerator LoadTexture(NGUIWraper wraper, string file)
    {
        WWW www = new WWW(file);
        yield return www;
        if (www.isDone)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                if (wraper.go != null)
                {
                    photoTexture = www.texture;
                    UITexture mTexture = wraper.go.GetComponent<UITexture>();
                    if (mTexture != null)
                    {
                        mTexture.mainTexture = photoTexture;
                    }
                }
            }
            else
            {

                TDDebug.Error("Load Photo Texture failed! " + www.error);


            }
        }
    }
    #endregion


    public static bool IsDebug()
    {
        return false;
    }

    public static bool IsEditor()
    {
        return false;
    }
    /// <summary>
    /// Clears bundles and destroys every object except "[DOTween]". It resets the host reference,
    /// the login flag and the update and key callbacks, then runs main again, which creates a fresh
    /// host that runs the login flow again.
    /// </summary>
    public void ReStart()
    {
        AssetBundleManage.GetInstance().Clear();
        GameObject[] objs = GameObject.FindObjectsOfType<GameObject>();
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i].name.CompareTo("[DOTween]") != 0)
            {
                GameObject.Destroy(objs[i]);
                objs[i] = null;
            }
        }

        GameMain.main_go = null;
        GameMain.is_mainlogin_run = false;
        _onUpdate = null;
        KeyCallBack = null;

        GameMain.main();
    }
    WWW synwww = null;
    /// <summary>
    /// Yields the shared synwww, which is created only when it is null; IsIOSCheckState resets it
    /// to force a fresh request.
    /// </summary>
    public IEnumerable<WWW> LoadSynchronization(string url)
    {
        if (synwww == null)
        {
            synwww = new WWW(url);
        }
        yield return synwww;
    }

	/// <summary>
	/// Polls the request in a loop without yielding, so the caller waits until it finishes, fails
	/// or passes 5 seconds. The millisecond query value keeps caches from serving an old answer. It
	/// returns true only when the body equals clientVersion.
	/// </summary>
	public bool IsIOSCheckState () {
		synwww = null;

        //getにキャッシュされないようにやりたくないけど。。
        string url = "http://eltsres.cdn.example/" + client_id + "/resources/ios/check_state.cfg?" + SystemTime.NowMillisecond;
        bool isDone = false;
        float start = Time.realtimeSinceStartup;
        while (isDone == false)
        {
            foreach (WWW www in LoadSynchronization(url))
            {
                //5秒以上かかる場合はネットワーク環境が悪いものとみなして終了
                if (Time.realtimeSinceStartup - start > 5f)
                {
                    TDDebug.Warn("网络环境差，获取送审状态失败！！");
                    isDone = true;
                    www.Dispose();
                    return false;
                }

                if (www.error != null)
                {															
					return false;
				}
				
				isDone = www.isDone;
				if (isDone)
				{
					TDDebug.Warn("当前送审版本号: " + www.text);
					if (www.text != null && www.text == clientVersion)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
			}
		}
		return false;
	}

    // Google Message Push
    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("Received Registration Token: " + token.Token);
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("Received a new message from: " + e.Message.From);
        Debug.LogWarning("Received a new message txt: " + e.Message.Notification.Body);
    }

    /// <summary>
    /// Waiting for end of frame ensures the frame is fully rendered before ReadPixels copies it.
    /// The capture is RGB24 without alpha, saved as PNG, and the temporary texture is destroyed
    /// afterwards. Callers must start it as a coroutine.
    /// </summary>
    public static IEnumerator CaptureScreenFromReadPixel(string filepath)
    {
        yield return new WaitForEndOfFrame();
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(rect, 0, 0, false);
        texture.Apply();

        byte[] bytes = texture.EncodeToPNG();
        File.WriteAllBytes(filepath, bytes);

		UnityEngine.Object.DestroyImmediate (texture);
	}
}

/// <summary>
/// Add to any object that must survive scene loads.
/// </summary>
public class GameObjectDontDestroyOnLoad : MonoBehaviour
{
    void Awake()
    {
        GameObject.DontDestroyOnLoad(gameObject);
    }
}

[SLua.CustomLuaClassAttribute]
public class KeyInput : MonoBehaviour {
    /// <summary>
    /// The key queries here always return false.
    /// </summary>
    public static bool GetKeyDown(int key) {
        return false;
    }

    public static bool GetKeyUp(int key) {
        return false;
    }

    public static bool GetKey(int key) {
        return false;
    }

    /// <summary>
    /// Returns the mouse position as a three-float array so script code can read it; Unity leaves z
    /// at 0.
    /// </summary>
    public static float[] InputPos() {
        float[] data = new float[3];
        data[0] = Input.mousePosition.x;
        data[1] = Input.mousePosition.y;
        data[2] = Input.mousePosition.z;
        return data;
    }

}
