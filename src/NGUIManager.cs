/*
 * Builds and tracks the game's interface on top of NGUI. A persistent manager object owns a root
 * panel, and named panels are loaded from asset bundles, cloned under that root and handed to a
 * callback. The callback is registered per panel name in hier_panels. That same registry later
 * decides how Release tears a panel down. The rest are static helpers that work on the hierarchy
 * under the root: finding objects by name, cloning or removing list items, resolving which panel a
 * transform belongs to, and controlling the root camera's audio and animation. Textures for
 * UITexture widgets are streamed from bundled files on the manager's coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class NGUIManager : MonoBehaviour
{
    public static bool bShowGUI = false;
    public const int NEAR_CLIP_PLANE = -30000;
    public const int FAR_CLIP_PLANE = 10000;

    static string ROOT_NAME = "ngui_root";
    static string NGUI_MANAGER = "_NGUI_Manager";

    /// <summary>
    /// Maps each panel name to the callback for its built clone. Having a key here marks the panel
    /// as managed, whether or not its callback is null.
    /// </summary>
    static Dictionary<string, UiCallback> hier_panels = new Dictionary<string, UiCallback>();
  
    static NGUIManager instance = null;
    static GameObject ngui_manager = null;
    static GameObject rootObj = null;
    static GameObject rootObj2 = null;

    public delegate void UiCallback(NGUIWraper wraper);

    public static GameObject RootUI
    {
        get
        {
            return rootObj;
        }
    }

    public static GameObject RootUI2
    {
        get
        {
            return rootObj2;
        }
    }

    /// <summary>
    /// The manager object survives scene loads, and its first request is always the root panel, so
    /// rootObj is set before any other panel arrives.
    /// </summary>
    private static void Initialize()
    {
        ngui_manager = new GameObject(NGUI_MANAGER);
        UnityEngine.Object.DontDestroyOnLoad(ngui_manager);
        instance = ngui_manager.AddComponent<NGUIManager>();
        instance.Create(ROOT_NAME);
    }

    public static NGUIManager GetInstance()
    {
        if (instance == null)
        {
            Initialize();
        }
        return instance;
    }

    /// <summary>
    /// Reports only whether the name was registered through Create, not whether its clone has
    /// finished loading.
    /// </summary>
    public static bool IsPanelExist(string name)
    {
        if (hier_panels.ContainsKey(name))
            return true;
        else
            return false;
    }

    /// <summary>
    /// Copies the child's local transform, reparents it, then restores those values. As a result,
    /// the child keeps its own local offset, rotation and scale under the new parent rather than
    /// its old world placement. The child is then activated; if either argument is null, nothing
    /// happens.
    /// </summary>
    public static void SetParent(GameObject father, GameObject child)
    {
        if (father != null && child != null)
        {
            Vector3 localPos = new Vector3(child.transform.localPosition.x, child.transform.localPosition.y, child.transform.localPosition.z);
            Quaternion localRotation = new Quaternion(child.transform.localRotation.x, child.transform.localRotation.y, child.transform.localRotation.z,child.transform.localRotation.w);
            Vector3 localScale = new Vector3(child.transform.localScale.x, child.transform.localScale.y, child.transform.localScale.z);
            
			child.transform.SetParent(father.transform, true);////峰列表 切换武器 模型会飘
			child.transform.localPosition = localPos;
			child.transform.localRotation = localRotation;
			child.transform.localScale = localScale;

            child.SetActive(true);
        }
    }

    /// <summary>
    /// The clone keeps the source name instead of Unity's "(Clone)" suffix, so name lookups in
    /// hier_panels and Find still match.
    /// </summary>
    public static GameObject GetPanelClone(GameObject panel)
    {
        string cloneName = panel.name;
        GameObject clone = GameObject.Instantiate(panel);
        clone.name = cloneName;
        return clone;
    }

    /// <summary>
    /// Load callback for every UI bundle. The first root clone becomes rootObj. A second root clone
    /// becomes rootObj2, renamed with a "2" suffix; its camera draws only the "ngui_clip" layer at
    /// depth -100, so it renders before the main root camera. Other panels go under rootObj. If
    /// rootObj is still null, SetParent skips them and they stay unparented.
    /// </summary>
    static void OnBuildPanel(GameObject panel)
    {
        if (panel.name == ROOT_NAME)      //如果是ngui_rootanel则直接构造该物体
        {
            GameObject instObj = GetPanelClone(panel);
            if (rootObj == null)
            {
                rootObj = instObj;
            }
            else
            {
                instObj.name += "2";
                rootObj2 = instObj;
                Camera rootObj2_camera = rootObj2.GetComponentInChildren<Camera>();
                rootObj2_camera.depth = -100f;
			    rootObj2_camera.cullingMask = LayerMask.GetMask("ngui_clip");
            }
            SetParent(ngui_manager, instObj);
        }
        else
        {
            GameObject instObj = GetPanelClone(panel);
            SetParent(rootObj, instObj);
            if (hier_panels.ContainsKey(panel.name))
            {
                UiCallback hier = hier_panels[panel.name];
                if (hier != null)
                {
                    hier(NGUIWraper.GetWraper(instObj));
                }
                else
                {
                    TDDebug.Warn("UI Prefab: " + panel.name + " callback function is null");
                }
            }
            else
            {
                Debug.LogWarning("NGUI管理器找不到： " + panel.name + " 检查是否预设名字和导出文件名不一致(大小写问题!)");
            }
        }
    }

    /// <summary>
    /// The callback is stored before the load starts, so OnBuildPanel can find it when the bundle
    /// arrives. Calling this again with the same name replaces the earlier callback.
    /// </summary>
    public void Create(string panelname, UiCallback cb = null)
    {
        hier_panels[panelname] = cb;
        AssetBundleManage.GetInstance().Load(
          AssetBundleManage.BundleType.UI, panelname, true, false, false, null, OnBuildPanel);
    }

    public void PreLoad(string panelname)
    {
        AssetBundleManage.GetInstance().Load(
            AssetBundleManage.BundleType.UI, panelname, true, true, false, null, null);
    }

    /// <summary>
    /// Objects whose name is not registered are just destroyed and give false. Registered panels
    /// first close every TdBlur below them, then are destroyed and dropped from the registry. The
    /// root also clears instance and rootObj.
    /// </summary>
    public static bool Release(GameObject obj)
    {
        string name = obj.name;
        if (!hier_panels.ContainsKey(name))
        {
            UnityEngine.Object.Destroy(obj);
            obj = null;
            return false;
        }

        //关闭blur(关键点)
        TdBlur[] blur = obj.GetComponentsInChildren<TdBlur>();
        for (int i = 0; i < blur.Length; i++)
        {
            blur[i].CloseBlur();
        }

        UnityEngine.Object.Destroy(obj);
        hier_panels.Remove(name);

        // Destroy takes effect at the end of the frame, so obj.name is still readable here.
        if (obj.name == ROOT_NAME)
        {
            instance = null;
            rootObj = null;
            Debug.Log("NGUI_Manager Destroyed!");
        }
        obj = null;
        UIDrawCall.ReleaseInactive();

        return true;
    }

    /// <summary>
    /// Clearing the statics lets the next GetInstance call build a fresh manager and root.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
        hier_panels.Remove(ROOT_NAME);
        rootObj = null;
        ngui_manager = null;
        Debug.Log("NGUI_Manager Destroyed!");
    }

    public static bool Show(GameObject uiObj)
    {
        if (uiObj.activeSelf == false)
        {
            uiObj.SetActive(true);
            return true;
        }
        return false;
    }

    public static bool Hide(GameObject uiObj)
    {
        if (uiObj.activeSelf == true)
        {
            uiObj.SetActive(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Depth-first search that checks obj itself first and returns the first match in child order,
    /// or null.
    /// </summary>
    public static GameObject Find(GameObject obj, string target)
    {
        if (obj.name == target)
        {
            return obj;
        }

        int count = obj.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform child = obj.transform.GetChild(i);
            GameObject targetObj = Find(child.gameObject, target);
            if (targetObj != null)
            {
                return targetObj;
            }
        }
        return null;
    }

    /// <summary>
    /// A UIGrid takes precedence over a UITable. If the object has neither, nothing is
    /// repositioned.
    /// </summary>
    public static void UpdateItemSort(GameObject gridtable)
    {
        UIGrid grid = gridtable.GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.repositionNow = true;
            return;
        }

        UITable table = gridtable.GetComponent<UITable>();
        if (table != null)
        {
            table.repositionNow = true;
            return;
        }
    }

    /// <summary>
    /// Uses the first object named childname as a template. Each copy keeps that name so
    /// RemoveChild can match it, and is activated and appended under parent before the layout is
    /// refreshed once.
    /// </summary>
    public static bool CloneChild(GameObject parent, string childname, int childcount)
    {
        GameObject child = Find(parent, childname);
        if (child == null)
        {
            Debug.LogError(string.Format("can not find child with name :{0} from {1}", childname, parent.name));
            return false;
        }
        for (int i = 0; i < childcount; i++)
        {
            GameObject obj = GameObject.Instantiate(child);
            obj.name = child.name;
            obj.SetActive(true);
            NGUIManager.SetParent(parent, obj);
        }
        UpdateItemSort(parent);
        return true;
    }

    /// <summary>
    /// When the named item is the only child at index 0, it is hidden rather than destroyed, so it
    /// stays available as a template for CloneChild. Otherwise the child at removeindex is
    /// detached, so it drops out of the layout, then destroyed. Out-of-range indexes and name
    /// mismatches return false.
    /// </summary>
    public static bool RemoveChild(GameObject parent, string childname, int removeindex)
    {
        int childcount = parent.transform.childCount;
        if (childcount == 1 && removeindex == 0)
        {
            Transform child = parent.transform.GetChild(0);
            if (child.gameObject.name == childname)
            {
                child.gameObject.SetActive(false);
                return true;
            }
            Debug.LogError(string.Format("can not find child {0} from {1}", childname, parent.name));
            return false;
        }
        else if (removeindex >= 0 && removeindex < childcount)
        {
            Transform child = parent.transform.GetChild(removeindex);
            GameObject childObj = child.gameObject;
            if (childObj.name == childname)
            {
                child.parent = null;
                UnityEngine.Object.Destroy(childObj);
                UpdateItemSort(parent);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Walks up from the parent of tran and returns the ancestor that sits directly under rootObj,
    /// which is the panel containing tran. For example, Button→Grid→Panel→ngui_root returns Panel.
    /// A transform that is itself directly under the root, or that is outside it, gives null.
    /// </summary>
    public static GameObject GetRootFather(Transform tran)
    {
        if (tran == null)
        {
            return null;
        }
        Transform pre = rootObj.transform;
        while (tran != null)
        {
            tran = tran.parent;
            if (tran != null && tran.parent == pre)
            {
                return tran.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Whether the mouse is over a NGUI collider
    /// </summary>
    public static bool IsMouseOverUI
    {
        get
        {
            // UICamera.Raycast only reports hits on NGUI colliders, so uGUI elements are not
            // detected here.
            var uiobj = UICamera.Raycast(Input.mousePosition) ? UICamera.lastHit.collider.gameObject : null;
            if (uiobj != null)
            {
                return true;
            }
            return false;
        }
    }

    public static void DynamicLoadAsset(string panelname, string assetname,
        AssetBundleManage.LoadDependDelegate callback)
    {
        AssetBundleManage.GetInstance().LoadDepend(AssetBundleManage.BundleType.UI, null,
            panelname, true, false, null, callback);
    }

    public static void ReleaseDynamicAsset(string panelname, string assetname)
    {

    }

    /// <summary>
    /// Prepends each ancestor's name until it reaches rootObj, so Btn under Panel under the root
    /// yields "/Panel/Btn". The object must lie under rootObj.
    /// </summary>
    public static string GetHierPath(GameObject obj)
    {
        string k = "/";
        string HierPath = k + obj.name;
        Transform trans = obj.transform.parent;

        while (trans.gameObject != rootObj)
        {
            HierPath = HierPath.Insert(0, k + trans.gameObject.name);
            trans = trans.transform.parent;
        }

        return HierPath;
    }

    /// <summary>
    /// Strips audio from whichever NGUI camera handled the latest event, not necessarily the root
    /// camera.
    /// </summary>
    public static void RemoveUIAudio()
    {
        GameObject uicamera = UICamera.currentCamera.gameObject;
		AudioListener audioListener = uicamera.GetComponent<AudioListener>();
		if (audioListener != null)
		{
			UnityEngine.Object.Destroy(audioListener);
		}

		AudioSource audioSource = uicamera.GetComponent<AudioSource>();
		if (audioSource != null)
		{
			UnityEngine.Object.Destroy(audioSource);
		}
        
    }
    public static bool HasAudioListener()
    {
        GameObject rootcamera = Find(rootObj, "Camera");
        AudioListener audioListener = rootcamera.GetComponent<AudioListener>();
        if (audioListener != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Cached after the first load. Later calls reuse it whatever animName they pass.
    /// </summary>
    static RuntimeAnimatorController RAC_go;
    /// <summary>
    /// Opening adds an Animator to the root camera if needed, assigns the controller and rebinds so
    /// it starts from the controller's defaults. Closing removes the Animator entirely.
    /// </summary>
    public static void SetDupCameraAnim(bool open, string animName)
    {
        GameObject rootcamera = Find(rootObj, "Camera");
        if (open)
        {
            if (RAC_go == null)
            {
                RAC_go = Resources.Load(animName) as RuntimeAnimatorController;
            }
            Animator anim = rootcamera.GetComponent<Animator>();
            if (anim == null)
            {
                anim = rootcamera.AddComponent<Animator>();
            }
            anim.runtimeAnimatorController = RAC_go;
            anim.Rebind();
        }
        else
        {
            Animator anim = rootcamera.GetComponent<Animator>();
            if (anim != null)
            {
                UnityEngine.Object.Destroy(anim);
            }
        }
    }

    public static void SetUIRootFitWidth(bool enable)
    {
        UIRoot uiroot = rootObj.GetComponent<UIRoot>();
        uiroot.fitWidth = enable;
    }

    /// <summary>
    /// Reads the image from the streaming assets path. The material is cleared so the widget draws
    /// mainTexture directly. MakePixelPerfect then resizes the widget to the image's pixel size.
    /// Failures are only logged.
    /// </summary>
    IEnumerator LoadUITexture(UITexture texture,string imagename)
    {
		string url = Codes.FileUtil.GetStreamingAssetPath(imagename);
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                Texture2D tex = www.texture;
                if (tex != null)
                {
                    texture.material = null;
                    texture.MarkAsChanged();
                    texture.mainTexture = tex;
                    texture.MakePixelPerfect();
                }
                else
                {
                    TDDebug.Error("wwww.texture is null");
                }
            }
            else
            {
                TDDebug.Error(www.error);
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// Runs on the singleton's coroutine, so the manager must exist.
    /// </summary>
    public  void SetUITexture(UITexture texture, string imagename)
    {
		instance.StartCoroutine(LoadUITexture(texture,imagename));
    }

    public void ReleaseUITexture(UITexture texture)
    {
        if (texture.mainTexture != null)
        {
            UnityEngine.Object.Destroy(texture.mainTexture);
        }
    }
}
