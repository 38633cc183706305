/*
 * Plays named audio assets on pooled child objects of one persistent root, and moves listening to
 * that root. Initialize must run first. Create then reuses or builds an instance, registers it
 * under its asset name in dicCount, and starts a bundle load. The load callback clones the prefab
 * and takes its AudioSource. PlayInPos may be called before the load finishes, because
 * InstanceAudio applies the stored flags. Update polls for the end of playback and then either
 * releases the instance to AudioPool or fires its callback. The static volume setters push new
 * levels to every tracked instance.
 */
using SLua;
using System.Collections.Generic;
using UnityEngine;

[CustomLuaClass]
public class AudioMgr : MonoBehaviour
{
    /// <summary>
    /// Loading lasts from Create until the load callback runs. Play is set once the clone exists.
    /// Release marks a returned or destroyed instance, so the load callback and repeated Release
    /// calls can tell it apart.
    /// </summary>
    enum STATE
    {
        NONE,
        Loading,
        Play,
        Release,
    }

    /// <summary>
    /// Pitch given to each AudioSource when it is cloned in InstanceAudio.
    /// </summary>
    static float _speed = 1f;
    static GameObject AudioRoot = null;
    /// <summary>
    /// Counter that names new objects "0", "1" and so on. RemoveAudio and OnDestroy find instances
    /// by these names, so the names must stay unique.
    /// </summary>
    static int _id = 0;
    /// <summary>
    /// Live instances per asset name, used for the per-name limit, the same-frame limit and volume
    /// updates. Entries are created on demand and never removed, so a name seen once stays with a
    /// possibly empty list.
    /// </summary>
    static Dictionary<string, List<AudioMgr>> dicCount = new Dictionary<string, List<AudioMgr>>();
    /// <summary>
    /// Inactive released instances waiting for reuse; Create takes them from the front.
    /// </summary>
    static List<AudioMgr> AudioPool = new List<AudioMgr>();
    public delegate void CallBack(AudioMgr audio);

    bool isPlay = false;
    bool isLoop = false;
    STATE state;
    AudioSource audioSource;
    bool isAutoDestroy = true;
    string resName = string.Empty;
    public int type = 0; // 0:音效，1：背景音乐
    CallBack callback;
    static int MaxCommonAudio = 5;//最大并行音效数

    static float bgm_volume = 1;
    static float audio_volume = 1;
    public static float BGMVolume
    {
        get
        {
            return bgm_volume;
        }

        set
        {
            // Instances still loading have no source yet and pick up the new level in
            // InstanceAudio.
            bgm_volume = value;
            foreach (var item in dicCount)
            {
                foreach (AudioMgr audio in item.Value)
                {
                    if (audio.type == 1 && audio.audioSource != null)
                    {
                        audio.audioSource.volume = bgm_volume;
                    }
                }
            }
        }
    }

    public static float AudioVolume
    {
        get
        {
            return audio_volume;
        }

        set
        {
            audio_volume = value;
            foreach (var item in dicCount)
            {
                foreach (AudioMgr audio in item.Value)
                {
                    if (audio.type == 0 && audio.audioSource != null)
                    {
                        audio.audioSource.volume = audio_volume;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public static void Initialize()
    {
        // The guard makes repeated calls harmless, and the root survives scene loads.
        if (AudioRoot == null)
        {
            AudioRoot = new GameObject("_AudioMgr");
            Object.DontDestroyOnLoad(AudioRoot);

            // Every listener found is disabled before one is added to the root, so sound is heard
            // from the root's position.
            AudioListener[] listeners = Object.FindObjectsOfType<AudioListener>();
            for (int i = 0; i < listeners.Length; i++)
            {
                listeners[i].enabled = false;
            }
            AudioRoot.AddComponent<AudioListener>();
        }
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public static void ReleasePool()
    {
    }

    /// <summary>
    /// 创建音效对象
    /// </summary>
    /// <param name="audio_name"></param>
    /// <param name="isAutoDestroy"></param>
    /// <param name="callback"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static AudioMgr Create(string audio_name, bool isAutoDestroy = true, CallBack callback = null, int type = 0)
    {
        // Returns null until Initialize has built the root, so callers must handle a null
        // instance.
        if (AudioRoot == null)
        {
            return null;
        }
        if (!dicCount.ContainsKey(audio_name))
        {
            dicCount.Add(audio_name, new List<AudioMgr>());
        }
        // With MaxCommonAudio at 5, a sixth simultaneous request for the same name gets null until
        // one of the five is released.
        if (dicCount[audio_name].Count >= MaxCommonAudio) //超过最大并行音效数
            return null;
        //同帧最大并行音效数
        int index = 0;
        // Counts names that currently have two or more live instances. If more than 8 names do,
        // the request is refused even when its own name is under the limit.
        foreach (var item in dicCount)
        {
            if (item.Value.Count > 1)
                index++;
        }
        if (index > 8)
            return null;

        AudioMgr audio = null;
        // A reused instance keeps its old object name, tag and parent; only the fields set below
        // are reset.
        if (AudioPool.Count > 0)
        {
            audio = AudioPool[0];
            AudioPool.RemoveAt(0);
            audio.gameObject.SetActive(true);
        }
        else
        {
            GameObject ro = new GameObject(string.Empty + (_id++));
            ro.transform.SetParent(AudioRoot.transform);
            // Unity throws if the "Audio" tag is not defined in the project's tag list.
            ro.tag = "Audio";
            audio = ro.AddComponent<AudioMgr>();
        }
        audio.resName = audio_name;
        audio.isAutoDestroy = isAutoDestroy;
        audio.callback = callback;
        audio.state = STATE.Loading;
        audio.type = type;
        dicCount[audio_name].Add(audio);
        // The callback checks state because the instance may be released while loading. A
        // still-loading instance gets its clone built. One released in the meantime is pooled only
        // now, since Release skipped pooling it.
        AssetBundleManage.GetInstance().Load(AssetBundleManage.BundleType.AUDIO, audio_name, true, false, true, null, (mgo) => {
            if (audio.state == STATE.Loading)
            {
                audio.InstanceAudio(mgo);
            }
            else if (audio.state == STATE.Release)
            {
                AudioPool.Add(audio);
            }
        });

        return audio;
    }

    /// <summary>
    /// 移除
    /// </summary>
    /// <param name="audio_name"></param>
    public static void RemoveAudio(string audio_name)
    {
        // Removes at most one matching entry per list, then stops scanning that list.
        foreach (var item in dicCount)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                if (item.Value[i].gameObject.name == audio_name)
                {
                    item.Value.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 暂停、开始
    /// </summary>
    /// <param name="is_pause"></param>
    public static void PauseAll(bool is_pause)
    {
        // Mutes through the global listener volume rather than pausing sources, so clips keep
        // advancing and Update still detects their end.
        if (is_pause)
        {
            AudioListener.volume = 0f;
        }
        else
        {
            AudioListener.volume = 1f;
        }
    }

    /// <summary>
    /// Start is called on the frame when a script is enabled just before any of the Update methods are called the first time.
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
        //播放完毕停播
		if (audioSource != null && isPlay && !audioSource.isPlaying)
		{
			// Looping sources keep isPlaying true and never reach this point. Stop clears isPlay
			// first, so a manual stop neither releases nor calls back. Resetting isPlay below
			// makes this run once per play.
			if(isAutoDestroy){
				Release();
			}else if (callback != null){
				callback(this);
			}	
			isPlay = false;
		}
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public void Release()
    {
        // Makes Release idempotent and keeps an instance from being added to AudioPool twice.
        if (state == STATE.Release)
        {
            return;
        }
        Transform child = null;
        if (audioSource != null)
        {
            audioSource.Stop();
        }
        // The first child is the clone made by InstanceAudio. Destroying it drops that copy, and a
        // fresh one is built on reuse.
        if (gameObject.transform.childCount > 0)
        {
            child = gameObject.transform.GetChild(0);
        }
        if (child != null)
        {
            GameObject.Destroy(child.gameObject);
        }
        isPlay = false;
        isLoop = false;
        isAutoDestroy = true;
        resName = string.Empty;
        audioSource = null;
        callback = null;
        gameObject.SetActive(false);
        RemoveAudio(gameObject.name);

        // While still Loading, pooling is left to the load callback in Create. Otherwise the
        // pending load could build a clone onto an instance that has already been handed out
        // again.
        if (state != STATE.Loading)
        {
            AudioPool.Add(this);
        }
        state = STATE.Release;

    }

    void OnDestroy()
    {
        RemoveAudio(gameObject.name);
        // Compares object names, which _id keeps unique per instance.
        for (int i = 0; i < AudioPool.Count; i++)
        {
            if (AudioPool[i].name == gameObject.name)
            {
                AudioPool.RemoveAt(i);
                break;
            }
        }
        if (audioSource != null)
        {
            audioSource.Stop();
        }
        audioSource = null;
        state = STATE.Release;
    }

    void InstanceAudio(GameObject go)
    {
        GameObject inst_go = GameObject.Instantiate(go);
        inst_go.transform.SetParent(transform);
        inst_go.transform.localPosition = Vector3.zero;
        // If the prefab has no AudioSource, state still becomes Play but audioSource stays null.
        // The instance then never sounds and IsPlay stays false.
        AudioSource asc = inst_go.GetComponent<AudioSource>();
        audioSource = asc;
        state = STATE.Play;
        if (asc != null)
        {
            if (type == 0)
                audioSource.volume = audio_volume;
            else if (type == 1)
                audioSource.volume = bgm_volume;
            asc.pitch = _speed;
            // Loop is only ever forced on, so a prefab already set to loop keeps looping when
            // isLoop is false.
            if (isLoop)
                asc.loop = isLoop;
            // Starts playback only if PlayInPos ran during loading; otherwise it waits for a later
            // call.
            if (isPlay)
                asc.Play();
            else
                asc.Stop();
        }
    }

    public void PlayInPos(float x = 0, float y = 0, float z = 0, bool loop = false)
    {
        // Flags are stored first so that a load finishing later still plays with them.
        isPlay = true;
        isLoop = loop;
        if (audioSource != null)
        {
            audioSource.Play();
            audioSource.loop = isLoop;
        }
        // Sets the world position, so the result does not depend on whether BindCamera has
        // parented the root to a camera.
        gameObject.transform.position = new Vector3(x, y, z);

    }
    
    public void PlayInTrans(GameObjectWraper gw,bool loop = false)
    {
        PlayInPos(0, 0, 0, loop);
    }

    public void Stop()
    {
        // Clearing isPlay first keeps Update from treating this stop as a natural end.
        isPlay = false;
        if (audioSource != null)
        {
            audioSource.Stop();
        }
    }

    public bool IsPlay
    {
        get
        {
            // Returns false while loading, even after PlayInPos has been called.
            if (audioSource == null)
                return false;
            return audioSource.isPlaying;
        }
    }

    public static void BindCamera()
    {
        //先找到相机的位置
        Camera[] cameras = GameObject.FindObjectsOfType<Camera>();
        if (cameras.Length <= 0)
        {
            return;
        }
        // Requires Initialize to have run. The root and its listener then follow the first camera
        // returned, sitting at its origin.
        AudioRoot.transform.SetParent(cameras[0].transform, false);
        AudioRoot.transform.localPosition = Vector3.zero;
    }
}
