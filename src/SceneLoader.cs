/*
 * Loads a scene from asset bundles and reports its progress back to D3SceneManager. LoadScene
 * first asks PatcherUpdate whether the scene bundle is present, and downloads it through
 * UpdateAsset if not. Either way, AssetBundleManage.LoadScene then supplies the list of bundle
 * paths, and the LoadNormalScene coroutine loads the scene asynchronously. The static
 * is_scene_done flag blocks a second load from the moment one starts until LoadNormalScene
 * finishes. Init attaches a single instance to a persistent object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Codes;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    private delegate void SceneCallback(AssetBundle assetbundle);

    static string s_scene_name = string.Empty;
    static string s_mainscenepath = string.Empty;
    static AssetBundle m_scene_bundle;
    static bool is_scene_done = true;
    static bool is_clear_res = true;

    public static bool IsCanLoad()
    {
        return is_scene_done;
    }

    private string GetMainScenePath(string scenename)
    {
        StringBuilder sb = new StringBuilder();
        // For example, "Battle" becomes assetbundles/scenes/Battle followed by
        // GameMain.res_suffix.
        sb.Append("assetbundles/scenes/").Append(scenename).Append(GameMain.res_suffix);
        return sb.ToString();
    }

    //切换场景
    public void LoadScene(string scenename, LoadSceneMode Mode = LoadSceneMode.Additive)
    {
        if (!IsCanLoad())
        {
            TDDebug.Error(string.Format("the last scene {0} is complete, ignore this load ", s_scene_name));
        }
        else
        {
            if (is_clear_res)
            {
                is_clear_res = false;
            }
            PatcherUpdate.callbackdelegate failback = (PatcherUpdate.DownFileInfo info) => {
            };
            s_scene_name = scenename;
            s_mainscenepath = GetMainScenePath(scenename);

            if (!PatcherUpdate.GetInstance().CheckAsset(s_mainscenepath))
            {
                // Cleared before the asynchronous download, so calls arriving in the meantime are
                // rejected and logged.
                is_scene_done = false;
                PatcherUpdate.callbackdelegate callback = (PatcherUpdate.DownFileInfo info) => {
                    #region With dependency maps
                    TDDebug.Log("#######################:2222222222222222222222");
                    AssetBundleManage.GetInstance().LoadScene(scenename, (url, prog) => { }, (urllist) =>
                    {
                        StartCoroutine(LoadNormalScene(urllist, Mode));
                    });
               #endregion
                };
                PatcherUpdate.GetInstance().UpdateAsset(s_mainscenepath, callback, failback);
            }
            else
            {
                is_scene_done = false;
                #region With dependency maps
                TDDebug.Log("#######################:2222222222222222222222");
                AssetBundleManage.GetInstance().LoadScene(scenename, (url, prog) => { }, (urllist) =>
                {
                    StartCoroutine(LoadNormalScene(urllist, Mode));
                });
                #endregion
            }
        }
    }

    // 加载一个普通场景
    private IEnumerator LoadNormalScene(List<string> urllist, LoadSceneMode Mode,float startPercent=0)
    {
        # region Progress
        int startProgress = (int)(startPercent * 100);
        int displayProgress = startProgress;
        int toProgress = startProgress;
        # endregion

        AsyncOperation op = SceneManager.LoadSceneAsync(s_scene_name, Mode);
        
        // Activation is held back so the bar can reach 100 before the switch; while it is held,
        // Unity stops progress at 0.9, which is why the loop waits for that value.
        op.allowSceneActivation = false;

        #region Progress
        while (op.progress < 0.9f)
        {
            // Progress is mapped onto startPercent..100 and shown one step per frame; for example,
            // startPercent 0 and op.progress 0.45 give toProgress 45, so OnLoadProgress receives
            // 0.01 up to 0.45 over 45 frames.
            toProgress = startProgress + (int)(op.progress * (1 - startPercent) * 100);
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                D3SceneManager.GetInstance().OnLoadProgress(displayProgress / 100f);
                yield return null;
            }
            yield return null;
        }
        // Once Unity reports 0.9, the display climbs to 100 frame by frame before activation.
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;            
            D3SceneManager.GetInstance().OnLoadProgress(displayProgress / 100f);
            yield return null;
        }
        #endregion

        op.allowSceneActivation = true;
        yield return op;
        if (op.isDone)
        {
            // This is the only place the flag is set back, so the next LoadScene is accepted only
            // after activation completes.
            is_scene_done = true;
            for (int i = 0; i < urllist.Count; i++)
            {
                AssetBundleManage.RecoveryCache(urllist[i]);
            }

            // The loaded scene is made active before OnLevelBaseLoaded, so callers see it as the
            // current scene.
            Scene newscene = SceneManager.GetSceneByName(s_scene_name);
            SceneManager.SetActiveScene(newscene);
            D3SceneManager.GetInstance().OnLevelBaseLoaded();
            GameObject[] objs = GameObject.FindGameObjectsWithTag("MainCamera");
            for (int i = 0; i < objs.Length; i++)
            {
                // Only the camera named exactly Main Camera is changed; its mask renders layers 0,
                // 1, 2, 4, 5, 8, 9 and 10 and hides all others.
                if (objs[i].name.Equals("Main Camera"))
                {
                    Camera mainCamera = objs[i].GetComponent<Camera>();
                    if (mainCamera != null)
                        mainCamera.cullingMask = 0 | (1 << 0) | (1 << 1) | (1 << 2) | (1 << 4) | (1 << 5) | (1 << 8) | (1 << 9) | (1 << 10);
                }
            }
        }
    }

    /// <summary>
    /// Reads the main scene bundle from FileUtil's read path and passes it to callback; an
    /// exception thrown in callback is logged rather than propagated.
    /// </summary>
    private IEnumerator LoadScenePlayer(LoadSceneMode Mode, SceneCallback callback)
    {
        string url = FileUtil.GetReadPath(s_mainscenepath);

        AssetBundleCreateRequest create_request = AssetBundle.LoadFromFileAsync(url);
        yield return create_request;

        try
        {
            if (create_request.isDone)
            {
                callback(create_request.assetBundle);
            }
        }
        catch
        {
            TDDebug.Error("Load LoadScenePlayer form " + s_mainscenepath + "failed!");
        }

        yield return null;
    }

    private static SceneLoader _instance;

    public static SceneLoader Init(GameObject go)
    {
        // Adds the component only once; with no instance and a null object it returns null.
        if (_instance == null && go != null)
        {
            _instance = go.AddComponent<SceneLoader>();
            GameObject.DontDestroyOnLoad(go);
            GameObject.DontDestroyOnLoad(_instance.gameObject);
        }
        return _instance;
    }

    public static SceneLoader GetInstance()
    {
        return _instance;
    }
}
