/*
 * Keeps one persistent scene-manager object that starts scene changes, forwards touch positions to
 * an OnTouch handler, and passes loading progress and completion to callbacks given by the caller.
 * LoadScene either finishes at once, when the target is already active or already loaded, or hands
 * the load to the SceneLoader cached by GetLoader. That loader later calls OnLoadProgress and
 * OnLevelBaseLoaded on this same instance. The static isSceneLoadOK flag admits one load at a
 * time: it is cleared when a load starts and set again on each completion path.
 */
using UnityEngine;
using Codes;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

[SLua.CustomLuaClass]
public class D3SceneManager : MonoBehaviour
{
    private static GameObject SceneMgr;
    private static SceneLoader sceneloder;

    public delegate void SceneTouchEventHandler(Vector3 p);
    public SceneTouchEventHandler OnTouch;

    public delegate void SceneHandlerVoid();
    public delegate void SceneHandlerFloat(float val);

    private SceneHandlerVoid OnBaseLoaded;

    private SceneHandlerFloat OnBaseProgress;

    public static void Initialize()
    {
        // Creates the object once and keeps it across scene loads; later calls return early.
        if (_instance == null)
        {
            SceneMgr = new GameObject("SceneMgr");
            _instance = SceneMgr.AddComponent<D3SceneManager>();
            GameObject.DontDestroyOnLoad(_instance);
        }
    }

    public static D3SceneManager GetInstance()
    {
        if (_instance == null)
        {
            Initialize();
        }
        return _instance;
    }

    public void CallTouch(Vector3 p)
    {
        if (null != OnTouch)
        {
            OnTouch(p);
        }
    }

    [SLua.DoNotToLua]
    public static SceneLoader GetLoader()
    {
        if (sceneloder == null)
        {
            // Reuses a SceneLoader already on the manager's object before creating one, so both
            // components share that object.
            sceneloder = GetInstance().gameObject.GetComponent<SceneLoader>();
            if (sceneloder == null)
            {
                sceneloder = SceneLoader.Init(GetInstance().gameObject);
            }
        }
        return sceneloder;
    }

    static bool isSceneLoadOK = true;

    [SLua.DoNotToLua]
    [ContextMenu("Execute")]
    public void test()
    {
        string scenePath = "testscene.assetbundle";
        LoadScene(scenePath);
    }

    public void UnLoadScene()
    {
        SceneManager.UnloadScene(SceneManager.GetActiveScene().name);
    }

    /***
	 * scenename:场景名字(assetbundle是打包后的路径)
	 * mode:0,加载模式,切换场景. 1.加载模式,界面叠加
	 */
    public bool LoadScene(string scenename, int mode = 0, SceneHandlerVoid baseLoadedCal = null, SceneHandlerFloat baseProgressCal = null)
    {
        if (!isSceneLoadOK)
        {
            Debug.LogWarningFormat("the last scene {0} has not load complete!!! {1} force to ignored!!", scenename, scenename);
            return false;
        }
        isSceneLoadOK = false;
        // Callbacks are stored on the instance so the asynchronous load can reach them; a new
        // LoadScene call replaces them.
        OnBaseLoaded = baseLoadedCal;
        OnBaseProgress = baseProgressCal;

        Scene newscene = SceneManager.GetSceneByName(scenename);
        Scene currentscene = SceneManager.GetActiveScene();

        // From LoginScene an overlay request is turned into a switch, so the login scene is
        // unloaded rather than hidden.
        if (currentscene.name == "LoginScene" && mode == 1)
            mode = 0;

        // Asking for the active scene completes at once: progress 1 is reported, then the loaded
        // callback runs.
        if (currentscene.name.CompareTo(scenename) == 0)
        {
            isSceneLoadOK = true;
            if (null != baseProgressCal)
            {
                baseProgressCal(1);
            }
            if (null != baseLoadedCal)
            {
                baseLoadedCal();
            }
            return true;
        }
        if (mode == 0)
        {
            SceneManager.UnloadScene(currentscene.name);
        }
        // Overlay mode hides the current scene's roots instead of unloading them, so a later
        // LoadScene of that scene finds it loaded and only reactivates it.
        if (mode == 1)
        {
            GameObject[] olds = currentscene.GetRootGameObjects();
            for (int i = 0; i < olds.Length; i++)
            {
                olds[i].SetActive(false);
            }
        }
        if (newscene.isLoaded)
        {
            GameObject[] newobjs = newscene.GetRootGameObjects();
            for (int i = 0; i < newobjs.Length; i++)
            {
                newobjs[i].SetActive(true);
            }
            SceneManager.SetActiveScene(newscene);
            isSceneLoadOK = true;
            OnLoadProgress(1);
            OnLevelBaseLoaded();
            return true;
        }
        TDDebug.Log("#######################: 111111111111111111");
        // The int is cast to LoadSceneMode, where 0 is Single and 1 is Additive.
        GetLoader().LoadScene(scenename, (LoadSceneMode)(mode));
        return true;
    }

    [SLua.DoNotToLua]
    public void OnLevelBaseLoaded()
    {
        isSceneLoadOK = true;
        if (OnBaseLoaded != null)
        {
            OnBaseLoaded();
        }
    }

    private static D3SceneManager _instance;

    [SLua.DoNotToLua]
    public void OnLoadProgress(float value)
    {
        if (OnBaseProgress != null)
        {
            OnBaseProgress(value);
        }
    }
}
