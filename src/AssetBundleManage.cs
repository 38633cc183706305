/*
 * Loads Unity asset bundles by category through one queue, caches them with reference counts, and
 * evicts idle ones beyond a pool size set per category. Init must run first: it loads one manifest
 * bundle per category, and Load, LoadScene and Release look up dependencies in those manifests.
 * Requests go through EnDownLoadAssetBundle into a static wait list; Update starts up to
 * MaxDownloadFileCount coroutine loads and runs completion callbacks in queue order. Loaded
 * bundles live in the static CacheAssetBundle map, keyed by platform path. A Recovery component on
 * returned objects gives their references back through RecoveryCache when the object is destroyed.
 */
using System;
using SLua;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Codes;
using DG.Tweening;

[CustomLuaClass]
public class AssetBundleManage:MonoBehaviour {
    /// <summary>
    /// Manifest per category, filled by Init's callbacks; Load and LoadScene return without doing
    /// anything while the entry for their type is missing.
    /// </summary>
    Dictionary<BundleType, AssetBundleManifest> ManifestDic = new Dictionary<AssetBundleManage.BundleType, AssetBundleManifest>();

    private static AssetBundleManage _Instance = null;

    /// <summary>
    /// Raised once, from the callback of the last manifest in Init's list (the scenes one).
    /// </summary>
    public CompleteDelegate InitComplete;

    /// <summary>
    /// bundleType 类型表
    /// </summary>
    public enum BundleType
    {
        /// <summary>
        /// The first five values match, in order, the manifest folders in Init and the folders in
        /// GetLocalPath; Manifest and COUNT have no folder and no pool size.
        /// </summary>
        UI,
        ACTOR,
        EFFECT,
        AUDIO,
        Scene,
        Manifest,
        COUNT
    }
    public delegate void LoadDelegate(GameObject go);
    public delegate void LoadDependDelegate(UnityEngine.Object go);
    public delegate void LoadSceneDelegate(List<string> urllist);
    public delegate void CompleteDelegate();
    public delegate void ProgressDelegate(string url, float progress);

    /// <summary>
    /// Shared counter that gives each queued request its id; it only ever increases.
    /// </summary>
    private static int DwonLoadFileGID = 0;

    /// <summary>
    /// Number of coroutine loads in flight: raised in Update when a load starts, lowered at the end
    /// of wwwDownLoad.
    /// </summary>
    [SerializeField]
    int CurrentDownloadFileCount = 0;
   
    /// <summary>
    /// Cap on concurrent loads; with the default of 1, bundles load one at a time.
    /// </summary>
    [SerializeField]
    int MaxDownloadFileCount = 1;

    /// <summary>
    /// Creates the singleton lazily on a new persistent GameObject, so the component's Update,
    /// which drives the load queue, keeps running across scene changes.
    /// </summary>
    public static AssetBundleManage GetInstance() {
        if (_Instance == null) {
            GameObject go = new GameObject("_AssetBundleManage");
            _Instance = go.AddComponent<AssetBundleManage>();
            GameObject.DontDestroyOnLoad(go);
        }
        return _Instance;
    }

    /// <summary>
    /// 等待下载队列数量
    /// </summary>
    /// <returns></returns>
    public int GetWaitDownAssetBundleCount() {
        // Counts queued requests in every state, including ones already loading or finished but
        // not yet handed to their callbacks.
        return WaitDownAssetBunleList.Count;
    }

    /// <summary>
    /// One queued request. state is 0 while waiting, 1 while its coroutine runs, 2 once the bundle
    /// is in CacheAssetBundle, and -1 when loading failed.
    /// </summary>
    class DownAssetBundleInfo {
        private readonly int id = DwonLoadFileGID++;
        public string url;
        public int state;
        public bool isPermanent;
        public ProgressDelegate onProgress;
        public AssetBundleDelegate onSuccess;
        public AssetBundleDelegate onFail;
        public BundleType Type;

        /// <summary>
        /// Runs the callback for a finished request and returns true so Update can drop it; states
        /// 0 and 1 return false and leave the request queued. On success the callback receives the
        /// shared cache entry for the url.
        /// </summary>
        public bool complete()
        {

            if (state == 2) {
                onSuccess(url, GetCache(url));
                return true;
            }
            if (state == -1) {
                if (onFail != null ) { 
                  onFail(url, null);
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// A cached bundle with a reference count; time holds when the count last dropped to zero and
    /// orders eviction in RecoveryCache.
    /// </summary>
    class CacheRef {
        private int refCount;
        public AssetBundle assetBundle;
        public string url;
        public float time;
        public BundleType Type;
        public UnityEngine.Object asset;
        public bool isPermanent;

        public CacheRef(BundleType Type, string url, AssetBundle assetBundle,bool isPermanent) {
            this.Type = Type;
            this.url = url;
            this.assetBundle = assetBundle;
            this.isPermanent = isPermanent;
        }
        public CacheRef(BundleType Type, string url, AssetBundle assetBundle, bool isPermanent ,UnityEngine.Object[] asset) {
            this.Type = Type;
            this.url = url;
            this.assetBundle = assetBundle;
            this.isPermanent = isPermanent;
            if (asset != null)
            {
                // Picks the loaded object whose name matches the url's file name, e.g. a url
                // ending in /hero plus the suffix selects the asset named hero; with no match the
                // first asset is used.
                this.asset = Array.Find(asset, a => url.EndsWith("/" + a.name + GameMain.res_suffix)) ?? asset[0];
            }
        }

        public int RefCount { get { return refCount; } }

        /// <summary>
        /// Loads lazily from the bundle when nothing is held yet; otherwise only a request for the
        /// held asset's own name succeeds, and any other name logs an error and yields null.
        /// </summary>
        public UnityEngine.Object GetAsset(string assetName) {
            if (asset == null && this.assetBundle != null) {
                asset = assetBundle.LoadAsset<UnityEngine.Object>(assetName);
                return asset;
            } else if (asset.name == assetName){
                return asset;
            }
            else {
                TDDebug.Error("assetName: " + assetName + "   asset.name: "+ asset.name);
                return null;
            }
        }
        public void AddRef() {
            refCount++;
        }

        /// <summary>
        /// Clamps at zero and stamps the time once no holder is left, so an entry released again
        /// stays at zero instead of going negative.
        /// </summary>
        public void SubRef() {
            refCount--;
            if (refCount <= 0) {
                refCount = 0;
                time = Time.time;
            }
        }

        /// <summary>
        /// Drops the entry from the shared map and unloads the bundle with false, so objects
        /// already loaded from it stay alive in memory.
        /// </summary>
        public void Release(bool unloadAllLoadedObjects = false) {
            if (CacheAssetBundle.ContainsKey(url)) {
                CacheAssetBundle.Remove(url);
            }
            if (assetBundle != null) {
                assetBundle.Unload(false);
                assetBundle = null;
            }
            asset = null;
        }
    }

    class AssetInfo {
        public BundleType Type;
        public List<string> DependList = new List<string>();
        public UnityEngine.Object asset;
        public float time;
    }

    #region fields
    /// <summary>
    /// Callback for a finished request: the platform url and its cache entry, which is null on
    /// failure.
    /// </summary>
    private delegate void AssetBundleDelegate(string url,CacheRef assetBunle);
    /// <summary>
    /// Shared by every instance and keyed by the platform path from GetPlatformFilePath; an entry
    /// exists only after its bundle has loaded.
    /// </summary>
    private static Dictionary<string, CacheRef> CacheAssetBundle = new Dictionary<string, CacheRef>();
    /// <summary>
    /// First-in, first-out list of requests; Update hands out results from the head in order.
    /// </summary>
    private static List<DownAssetBundleInfo> WaitDownAssetBunleList = new List<DownAssetBundleInfo>();
    private Dictionary<BundleType, Dictionary<string, AssetInfo>> AssetCache = new Dictionary<BundleType, Dictionary<string, AssetInfo>>();
    #endregion

    /// <summary>
    /// Returns null when the url is not cached; Update uses this to spot entries evicted before
    /// their callback ran.
    /// </summary>
    static CacheRef GetCache(string url) {
        if (CacheAssetBundle.ContainsKey(url)) {
            return CacheAssetBundle[url];
        }
        return null;
    }

    /// <summary>
    /// bundle类型对应池最大个数
    /// </summary>
    /// <returns></returns>
    private static Dictionary<BundleType, int> PoolMaxCount=new Dictionary<BundleType, int>()
    {
        {BundleType.UI,20},
        {BundleType.ACTOR,20},
        {BundleType.EFFECT,30},
        {BundleType.AUDIO,20},
        {BundleType.Scene,0},
    };

    /// <summary>
    /// Added to objects handed out by Load and GetAsset; when the object is destroyed, each
    /// recorded url gives back one reference via RecoveryCache.
    /// </summary>
    private class Recovery:MonoBehaviour {
        public List<string> depends = new List<string>();
        private void OnDestroy() {
            for (int i = 0; i < depends.Count;i++) {
                string url = depends[i];
                RecoveryCache(url);
            }
            depends.Clear();
        }
    }

    /// <summary>
    /// Scratch list reused by RecoveryCache so each call does not allocate a new one.
    /// </summary>
    static List<CacheRef> listCacheRef = new List<CacheRef>();

    /// <summary>
    /// Release
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static bool RecoveryCache(string url) {
        // Unknown urls return false with no effect.
        if (CacheAssetBundle.ContainsKey(url)) {
            CacheAssetBundle[url].SubRef();
            // Types absent from PoolMaxCount, such as Manifest, use zero, which evicts every idle
            // bundle of that type.
            int maxCount = 0;

            if (PoolMaxCount.ContainsKey(CacheAssetBundle[url].Type))
            {
                maxCount = PoolMaxCount[CacheAssetBundle[url].Type];
            }

            listCacheRef.Clear();
            // Candidates are same-type entries with no references left that are not marked
            // permanent.
            foreach (var fab in CacheAssetBundle)
            {
                if (fab.Value.Type == CacheAssetBundle[url].Type && fab.Value.RefCount <= 0 && !fab.Value.isPermanent) {
                    listCacheRef.Add(fab.Value);
                }
            }
            // Example: ACTOR allows 20 idle bundles, so with 23 idle, 3 are released. Scene allows
            // none, so each idle scene bundle goes.
            int removecount = listCacheRef.Count - maxCount;
            if (removecount <= 0) {
                return false;
            }
            // Sorted by release time, oldest first, so the longest-idle bundles are released
            // first.
            listCacheRef.Sort((a, b) => {
                return a.time.CompareTo(b.time);
            });

            for (int i = 0; i < removecount; i++) {
                // Release also removes the entry from CacheAssetBundle; this works here because
                // the loop walks the scratch list, not the map.
                listCacheRef[0].Release(true);
                listCacheRef.RemoveAt(0);
            }
            return true;
        }
        else {
            return false;
        }
    }

    public void Init() {
        // Index order matches BundleType, so entry i is stored under (BundleType)i; each name is
        // both folder and bundle name, e.g. UI resolves to assetbundles/ngui/ngui.
        string[] ManifestPaths = { "ngui", "actor", "effect", "audio", "scenes" };
        for (int i = 0; i < ManifestPaths.Length;i++) {
            // Copied per iteration so each callback sees its own index.
            int _index = i;
            EnDownLoadAssetBundle((BundleType)_index, ManifestPaths[i], false, null, 
                (url,cache) => {
                    AssetBundleManifest manifest = cache.GetAsset("AssetBundleManifest") as AssetBundleManifest;
                    ManifestDic.Add((BundleType)_index, manifest);
                    // The manifest object stays in ManifestDic after its bundle is unloaded and
                    // its cache entry dropped.
                    cache.Release(false);
                    if (_index == ManifestPaths.Length - 1 && InitComplete != null)
                    {
                        InitComplete();
                    }
                }, 
                null);
        }
    }
    /// <summary>
    /// return local path
    /// </summary>
    /// <param name="prefabname"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    string GetLocalPath(string prefabname, BundleType type) {
        // Maps a category to its bundle folder under assetbundles; Manifest and COUNT log an error
        // and get no folder prefix.
        System.Text.StringBuilder path = new System.Text.StringBuilder();
        switch (type) {
            case BundleType.UI:
                path.Append("assetbundles/ngui/").Append(prefabname);
                break;
            case BundleType.ACTOR:
                path.Append("assetbundles/actor/").Append(prefabname);
                break;
            case BundleType.EFFECT:
                path.Append("assetbundles/effect/").Append(prefabname);
                break;
            case BundleType.AUDIO:
                path.Append("assetbundles/audio/").Append(prefabname);
                break;
            case BundleType.Scene:
                path.Append("assetbundles/scenes/").Append(prefabname);
                break;
            default:
                TDDebug.Error("Unkown BundleType");
                break;
        }
        return path.ToString();
    }

    /// <summary>
    /// online path
    /// </summary>
    /// <param name="prefabname"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    string GetPlatformFilePath(string prefabname, BundleType type) {
        // Turns the local relative path into the readable file path through FileUtil; the result
        // is the key used in CacheAssetBundle and in the queue.
        string path = GetLocalPath(prefabname, type);
        path =FileUtil.GetReadPath(path);
        return path;
    }

    void EnDownLoadAssetBundle(BundleType Type,string assetBundleName,bool isPermanent, ProgressDelegate progress = null, AssetBundleDelegate success = null, AssetBundleDelegate fail = null)
    {
        // Asks PatcherUpdate whether the local file is present; if not, the request joins the
        // queue only from UpdateAsset's first callback, and nothing is queued from the second.
        if (PatcherUpdate.GetInstance().CheckAsset(GetLocalPath(assetBundleName, Type)) == false) {
            Debug.Log("GetLocalPath(assetBundleName, Type): " + GetLocalPath(assetBundleName, Type));
            PatcherUpdate.GetInstance().UpdateAsset(GetLocalPath(assetBundleName, Type),
                (info) => {
                    WaitDownAssetBunleList.Add(new DownAssetBundleInfo() { url = GetPlatformFilePath(assetBundleName, Type), Type = Type, onProgress = progress, isPermanent = isPermanent, onSuccess = success, onFail = fail });
                },

                (info) => {
                });
        }
        else {
            // Already present: queued at once; several requests for the same url may be queued and
            // are merged by Update.
            WaitDownAssetBunleList.Add(new DownAssetBundleInfo() { url = GetPlatformFilePath(assetBundleName, Type), Type = Type, onProgress = progress, isPermanent = isPermanent, onSuccess = success, onFail = fail });
        }
    }

    /// <summary>
    /// Coroutine started by Update for one request in state 1. Progress is reported once, after the
    /// file load has finished.
    /// </summary>
    IEnumerator wwwDownLoad(DownAssetBundleInfo info) {
        AssetBundleCreateRequest create_request = AssetBundle.LoadFromFileAsync(info.url);
        yield return create_request;
        if (info.onProgress != null) {
            info.onProgress(info.url, create_request.progress);
        }
        if (create_request.isDone) {
            if (create_request.assetBundle == null) {
                // Failed file load: Update will pass the request to onFail.
                info.state = -1;
                create_request = null;
                Debug.LogError("assetBundle is null: "+info.url);
            }
            else {
                if (info.Type != BundleType.Scene) {
                    //异步加载
					AssetBundleRequest request = create_request.assetBundle.LoadAllAssetsAsync();
                    yield return request;
                    if (request.isDone) {
                        info.state = 2;
						var cache=new CacheRef(info.Type, info.url, create_request.assetBundle,info.isPermanent,request.allAssets);
						cache.AddRef();
						// The count starts at 1, for the request that triggered the load.
						CacheAssetBundle.Add(info.url, cache);
                        create_request = null;
						request = null;
                    }
                }
                else {
                    info.state = 2;
					// Scene bundles are cached without loading objects and get no main asset.
					var cache=new CacheRef(info.Type, info.url, create_request.assetBundle, info.isPermanent,null);
					cache.AddRef();
					CacheAssetBundle.Add(info.url, cache);
                }
            }
            // Frees a slot for Update to start the next load.
            CurrentDownloadFileCount--;
        }
    }

    /// <summary>
    /// Runs each frame in two passes: first it delivers finished results from the head of the
    /// queue, then it starts new loads.
    /// </summary>
    private void Update() {
        // i-- then i++ leaves i at 0, so the loop keeps looking at the head; it stops at the first
        // request not yet finished, which keeps callbacks in queue order. Example: with A loading
        // and B loaded behind it, B waits until A's callback has run.
        for (int i = 0; i < WaitDownAssetBunleList.Count;i--,i++) {
            DownAssetBundleInfo info = WaitDownAssetBunleList[i];
            // A loaded request whose cache entry was evicted before delivery goes back to waiting,
            // so it is loaded again.
            if (info.state == 2 && GetCache(info.url) == null) {
                info.state = 0;
                break;
            }
            if (info.complete() == false) {
                break;
            }
            WaitDownAssetBunleList.RemoveAt(i);
        }
        // At most MaxDownloadFileCount loads run at once; once the cap is reached, even cached
        // requests further back wait for the next frame.
        for (int i = 0; i < WaitDownAssetBunleList.Count; i++) {
            if (CurrentDownloadFileCount >= MaxDownloadFileCount) {
                break;
            }
            DownAssetBundleInfo info = WaitDownAssetBunleList[i];
            if (info.state == 0) {
                // Already cached: the request takes a reference and finishes without loading; a
                // permanent request makes the shared entry permanent too.
                if (CacheAssetBundle.ContainsKey(info.url)) {
                    if (info.isPermanent) {
                        CacheAssetBundle[info.url].isPermanent = true;
                    }
                    info.state = 2;
                    CacheAssetBundle[info.url].AddRef();
                }
                else {
                    bool isSame = false;
                    // A request whose url also appears earlier in the queue keeps waiting; after
                    // the earlier one has loaded it, this one is served from the cache with its
                    // own reference.
                    for (int j = 0; j < i; j++) {
                        if (WaitDownAssetBunleList[j].url.CompareTo(info.url) == 0) {
                            isSame = true;
                        }
                    }
                    if (!isSame) {
                        info.state = 1;
                        CurrentDownloadFileCount++;
                        StartCoroutine(wwwDownLoad(info));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 依赖文件标准化加载
    /// </summary>
    /// <param name="Type"></param>
    /// <param name="assetName"></param>
    /// <param name="isCache"></param>
    /// <param name="isPre"></param>
    /// <param name="isPermanent"></param>
    /// <param name="onProgres"></param>
    /// <param name="loadCallBack"></param>
    public void Load(BundleType Type, string assetName, bool isCache, bool isPre, bool isPermanent, ProgressDelegate onProgres = null, LoadDelegate loadCallBack = null) {
        if (string.IsNullOrEmpty(assetName)) {
            TDDebug.Error("资源名空串!");
            return;
        }

        // Returns silently, with no callback, until Init has stored this type's manifest.
        if (!ManifestDic.ContainsKey (Type)) {
            return;
        }
        AssetBundleManifest manifest = ManifestDic[Type];
        // Only direct dependencies are fetched; dependencies of those are not followed here.
        string[] dependArray = manifest.GetDirectDependencies(assetName+GameMain.res_suffix);
        List<string> urlList = new List<string>();

        // Cache shortcut: when the main asset is already loaded, it is returned at once, and each
        // cached url, dependencies included, gains one reference that the Recovery component gives
        // back on destroy.
        if (isCache) {
            GameObject go= GetAsset(Type, null, assetName) as GameObject;
            if (go != null) {
                for (int i = 0; i < dependArray.Length;i++) {
                    urlList.Add(GetPlatformFilePath(dependArray[i], Type));
                }
                urlList.Add(GetPlatformFilePath(assetName + GameMain.res_suffix, Type));

                for (int i = 0; i < urlList.Count; i++) {
                    if (CacheAssetBundle.ContainsKey(urlList[i])) {
                        CacheAssetBundle[urlList[i]].AddRef();
                    }
                }
                Recovery recovery = go.GetComponent<Recovery>();
                if (recovery == null) {
                    recovery = go.AddComponent<Recovery>();
                }
                // Replaces any earlier list on this object instead of adding to it.
                recovery.depends = urlList;
                if(loadCallBack !=null)
                    loadCallBack(go);
                return;
            }
        }

        // Dependencies are queued ahead of the main bundle; in preload mode their urls are not
        // recorded.
        for (int i = 0; i < dependArray.Length; i++) {
            EnDownLoadAssetBundle(Type, dependArray[i], isPermanent, onProgres,
               (url, cache) => {
                   if (isPre) { return; }
                   urlList.Add(url);
               }
               , null);
        }
        EnDownLoadAssetBundle(Type, assetName+GameMain.res_suffix, isPermanent, onProgres,
            (url,cache) => {
                urlList.Add(url);
                // For types other than audio and scene, the bundle is unloaded with false once
                // delivered: the objects already loaded stay usable, and the cache entry remains
                // until evicted.
                if (Type != BundleType.AUDIO && Type != BundleType.Scene && cache.assetBundle != null) {
                    cache.assetBundle.Unload(false);
                }
                // Preload only warms the cache; the callback gets null and no Recovery is
                // attached.
                if (isPre) {
                    if (loadCallBack != null) { loadCallBack(null); }
                }
                else {
                    // The callback runs only when the main asset is a GameObject.
                    GameObject go = cache.GetAsset(assetName) as GameObject;
                    if (go != null) {
                        Recovery recovery=go.GetComponent<Recovery>();
                        if (recovery == null) {
                            recovery=go.AddComponent<Recovery>();
                        }
                        recovery.depends = urlList;
                        if (loadCallBack != null) { loadCallBack(go); }
                    }
                }
            }
        , null);
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="assetName"></param>
    /// <param name="onProgres"></param>
    /// <param name="loadCallBack"></param>
    public void LoadScene(string assetName, ProgressDelegate onProgres = null, LoadSceneDelegate loadCallBack = null) {
        if (!ManifestDic.ContainsKey(BundleType.Scene) ) {
            return;
        }
        AssetBundleManifest manifest = ManifestDic[BundleType.Scene];
        string[] dependArray = manifest.GetDirectDependencies(assetName + GameMain.res_suffix);
        List<string> urlList = new List<string>();
        // Queues scene bundles as non-permanent, dependencies first, and hands the caller the
        // collected urls instead of attaching a Recovery component.
        for (int i = 0; i < dependArray.Length; i++) {
            EnDownLoadAssetBundle(BundleType.Scene, dependArray[i], false, onProgres,
               (url, cache) => {
                   urlList.Add(url);
               }
               , null);
        }
        EnDownLoadAssetBundle(BundleType.Scene, assetName + GameMain.res_suffix, false, onProgres,
            (url, cache) => {
                urlList.Add(url);
                if (loadCallBack != null) { loadCallBack(urlList); }
            }
        , null);
    }

    /// <summary>
    /// LoadDepend
    /// </summary>
    /// <param name="Type"></param>
    /// <param name="maingo"></param>
    /// <param name="assetName"></param>
    /// <param name="isPre"></param>
    /// <param name="isPermanent"></param>
    /// <param name="onProgres"></param>
    /// <param name="CompleteCallBack"></param>
    public void LoadDepend(BundleType Type, GameObject maingo, string assetName, bool isPre, bool isPermanent, ProgressDelegate onProgres = null, LoadDependDelegate CompleteCallBack = null) {
        if (string.IsNullOrEmpty(assetName)) {
            TDDebug.Error("LoadDepend 资源名空串!");
            return;
        }
        // Queues a single bundle without consulting the manifest for its dependencies.
        EnDownLoadAssetBundle(Type, assetName + GameMain.res_suffix, isPermanent, onProgres,
            (url, cache) => {
                // Preload: the callback gets null, and the bundle stays cached with its reference.
                if (isPre) {
                    if (CompleteCallBack != null) { CompleteCallBack(null); }
                    return;
                }
                UnityEngine.Object o = cache.GetAsset(assetName);
                if (CompleteCallBack != null) { CompleteCallBack(o); }
            }
        , null);
    }

    /// <summary>
    /// 获取资源
    /// </summary>
    /// <param name="Type"></param>
    /// <param name="maingo"></param>
    /// <param name="assetName"></param>
    /// <returns></returns>
    public UnityEngine.Object GetAsset(BundleType Type, GameObject maingo, string assetName) {
        // Reads only from the cache and never queues a load; returns null when the bundle is
        // absent.
        string url = GetPlatformFilePath(assetName + GameMain.res_suffix, Type);

        if (CacheAssetBundle.ContainsKey(url)) {
            if (maingo != null) {
                Recovery recovery = maingo.GetComponent<Recovery>();
                if (recovery == null) {
                    recovery = maingo.AddComponent<Recovery>();
                }
                // The url is recorded once per object, so destroying maingo gives back at most one
                // reference for it.
                if (!recovery.depends.Contains(url)) {
                    recovery.depends.Add(url);
                }
            }
            return CacheAssetBundle[url].GetAsset(assetName);
        } 
        return null;
    }

    /// <summary>
    /// Release
    /// </summary>
    /// <param name="Type"></param>
    /// <param name="assetName"></param>
    public void Release(BundleType Type, string assetName) {
        // Needs Init to have stored this type's manifest, since the indexer throws otherwise.
        // Dependencies and the main bundle are dropped whatever their reference counts.
        AssetBundleManifest manifest = ManifestDic[Type];
        string url = string.Empty;
        string[] dependArray = manifest.GetDirectDependencies(assetName + GameMain.res_suffix);
        for (int i = 0; i < dependArray.Length; i++) {
            url = GetPlatformFilePath(dependArray[i], Type);
            if (CacheAssetBundle.ContainsKey(url)) {
                CacheRef cache = CacheAssetBundle[url];
                cache.Release();
            }
        }
        url = GetPlatformFilePath(assetName + GameMain.res_suffix, Type);
        if (CacheAssetBundle.ContainsKey(url)) {
            CacheRef cache = CacheAssetBundle[url];
            cache.Release();
        }
    }

    /// <summary>
    /// Clean
    /// </summary>
    public void Clear() {
        // Unloads every cached bundle with false, keeping loaded objects alive, then empties the
        // map; entries with no bundle are only logged.
        var iter = CacheAssetBundle.GetEnumerator();
        while (iter.MoveNext()) {
            if (iter.Current.Value.assetBundle != null) {
                iter.Current.Value.assetBundle.Unload(false);
            } else
            {
                TDDebug.Log (iter.Current.Key + "is aready released!");
            }
        }
        CacheAssetBundle.Clear();
    }
}
