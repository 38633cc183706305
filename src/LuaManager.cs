/*
 * Downloads encrypted Lua scripts and script packs, keeps their bytes in memory by name, and
 * serves them to SLua when Lua loads a module. Start installs LoadScript as the loader and boots
 * LuaSvr. When init finishes, complete queues the script supdate and starts it once it arrives.
 * AddScript and AddPack only enqueue requests; Update fetches the queue head one at a time through
 * the DownLoadScript coroutine, which decrypts the data, fills ScriptDic and fires the request's
 * callback. A name that is not in ScriptDic when Lua asks for it is logged as an error.
 */
using UnityEngine;
using System.Collections.Generic;
using SLua;
using System.IO;
using System.Collections;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// Unity component, marked for SLua binding, normally reached as a single persistent instance
/// through GetInstance.
/// </summary>
[CustomLuaClass]
public class LuaManager : MonoBehaviour
{
    /// <summary>
    /// Script bytes keyed by module name, filled by DownLoadScript and read by LoadScript; entries
    /// are never removed.
    /// </summary>
    private Dictionary<string, byte[]> ScriptDic = new Dictionary<string, byte[]>();
    /// <summary>
    /// Per-request callback that receives the name given to AddScript or AddPack and runs only
    /// after a successful download.
    /// </summary>
    public delegate void callbackdelegate(string name);
    private static LuaSvr _lua;
    /// <summary>
    /// Number of packs queued through AddPack, used as the total of the load progress bar; complete
    /// resets it to zero.
    /// </summary>
    private int totalluacount = 0;
    /// <summary>
    /// Packs finished so far; it is not reset in this class, so it keeps counting across batches.
    /// </summary>
    private int currentprogress = 0;

    /// <summary>
    /// One pending download. state goes from 0 (waiting) to 1 once Update has started its
    /// coroutine; type 0 is a single encrypted script, type 1 an encrypted asset bundle of scripts.
    /// </summary>
    private class scriptRes
    {
        public string name;
        public string url;
        public callbackdelegate callback;
        public int state;
        public int type;
        public scriptRes(string name, string url, callbackdelegate callback = null, int type = 0)
        {
            this.name = name;
            this.url = url;
            this.callback = callback;
            this.type = type;
            state = 0;
        }
    }
    private string password = "ZIP_PASSWORD_PLACEHOLDER";
    /// <summary>
    /// Requests in arrival order. The head stays queued while its download runs, so Update cannot
    /// start a second download until DownLoadScript dequeues it.
    /// </summary>
    Queue<scriptRes> scriptQueue = new Queue<scriptRes>();
    private bool isloaded = true;

    public static LuaState luaState
    {
        // Null until Start has created the LuaSvr.
        get { return _lua != null ? _lua.luaState : null; }
    }

    private float progress = 0;
    private static LuaManager _instance = null;

    public LuaManager() { }

    private static string ScriptsPath(string luaname)
    {
        StringBuilder sb = new StringBuilder();
        // Path relative to the read root, e.g. name "main" gives "luascripts/main.ls" with the
        // platform's directory separator.
        sb.Append("luascripts").Append(System.IO.Path.DirectorySeparatorChar).Append(luaname).Append(".ls");
        return sb.ToString();
    }
    private static string ScriptPackagePath(string pack)
    {
        StringBuilder sb = new StringBuilder();
        // Same layout as ScriptsPath, with the ".s" extension used for packs.
        sb.Append("luascripts").Append(System.IO.Path.DirectorySeparatorChar).Append(pack).Append(".s");
        return sb.ToString();
    }

    public static byte[] AESDecrypt(byte[] toEncryptArray, string AES_PWD)
    {
        // The key is the ASCII bytes of AES_PWD, so the password must be 16, 24 or 32 characters
        // for the Key setter to accept it. ECB with PKCS7 padding means the input must be a whole
        // number of 16-byte blocks.
        byte[] bKey = System.Text.Encoding.ASCII.GetBytes(AES_PWD);
        var DKey = new RijndaelManaged();
        DKey.Key = bKey;
        DKey.Mode = CipherMode.ECB;
        DKey.Padding = PaddingMode.PKCS7;
        ICryptoTransform DESEncrypt = DKey.CreateDecryptor();
        byte[] Result = DESEncrypt.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Result;
    }

    private byte[] LoadScript(string fn)
    {
        // Loader installed into LuaState.loaderDelegate by Start. fn is looked up exactly as Lua
        // requested it, including "dir/name" keys built from packs. A missing name is logged, and
        // a null buffer goes on to CleanUTF8Bom.
        byte[] buffer = null;
        if (ScriptDic.ContainsKey(fn))
        {
            buffer = ScriptDic[fn];
        }
        else
        {
            TDDebug.Error("load script " + fn);
        }
        return LuaState.CleanUTF8Bom(buffer);
    }

    /// <summary>
    /// 去除头部的0xef 0xbb 0xbf。
    /// utf-8 BOM
    /// </summary>
    public static byte[] GetUTF8String(byte[] buffer)
    {
        if (buffer == null)
            return null;
        const int size = 3;
        // Buffers of three bytes or fewer come back unchanged, even if they hold only the mark.
        if (buffer.Length <= size)
            return buffer;
        var bom = new byte[size] { 0xef, 0xbb, 0xbf };
        if (buffer[0] == bom[0] && buffer[1] == bom[1] && buffer[2] == bom[2])
        {
            // Copies everything after the three mark bytes, e.g. a 10-byte buffer that starts with
            // the mark yields a new 7-byte array.
            var tmp = new byte[buffer.Length - size];
            System.Array.ConstrainedCopy(buffer, size, tmp, 0, buffer.Length - size);
            return tmp;
        }
        else
        {
            return buffer;
        }
    }

    public static LuaManager Instance
    {
        get
        {
            return GetInstance();
        }
    }

    public static LuaManager GetInstance()
    {
        // Creates a GameObject named "_luaManager" with this component on first use and marks it
        // DontDestroyOnLoad, so the same instance survives scene loads; _instance is only ever set
        // here.
        if (_instance == null)
        {
            GameObject go = new GameObject("_luaManager");
            _instance = go.AddComponent<LuaManager>();
            GameObject.DontDestroyOnLoad(go);
        }
        return _instance;
    }

    private void tick(int p)
    {
        // Progress callback passed to LuaSvr.init; stores the reported value.
        progress = p;
        Debug.Log("====================>  " + p);
    }

    private void complete()
    {
        // Runs when LuaSvr.init finishes. It clears the pack total for the next batch, shows the
        // waiting text and queues supdate, whose callback starts it once its bytes are in
        // ScriptDic.
        totalluacount = 0;
        FileUpdateUI.Instance.SetWaitText(Lang.str0009);
        TDDebug.Log("开始加载LC");
       
        AddScript("supdate", (string name) =>
        {
            _lua.start("supdate");
        });
        TDDebug.Log("slua is initialized OK!");
    }
    private void Start()
    {
        TDDebug.Log("LuaMager Start");

        // Set before the LuaSvr is created and initialised, so the loader is already in place for
        // any script it loads.
        LuaState.loaderDelegate = LoadScript;

        _lua = new LuaSvr();
        _lua.init(tick, complete);
    }
    private void Update()
    {
        if (scriptQueue.Count == 0)
            return;
        // Only the head is considered. A head already started (state 1) is left alone each frame
        // until its coroutine dequeues it, which keeps downloads strictly sequential.
        scriptRes res = scriptQueue.Peek();
        if (res.state == 0)
        {
            res.state = 1;
            StartCoroutine(DownLoadScript(res.name, res.url, res.type, res.callback));
        }
    }
    /// <summary>
    /// 解密实现
    /// </summary>
    public static byte[] AESDecrypt(byte[] toEncryptArray)
    {
        // Same transform as the two-argument AESDecrypt, keyed with the password from
        // LuaBuildSetting; every downloaded script and pack is decrypted with it.
        byte[] bKey = Encoding.ASCII.GetBytes(LuaBuildSetting.Instance.Password);

        var DKey = new RijndaelManaged();
        DKey.Key = bKey;
        DKey.Mode = CipherMode.ECB;
        DKey.Padding = PaddingMode.PKCS7;
        ICryptoTransform DESEncrypt = DKey.CreateDecryptor();
        byte[] Result = DESEncrypt.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Result;
    }

    IEnumerator DownLoadScript(string name, string url, int type, callbackdelegate callback)
    {
        // isloaded stays false while this request is in flight.
        isloaded = false;
        WWW www = new WWW(url);
        TDDebug.Log("LuaManager URL is: {" + url + "} name is: {"+ name +"}");
        yield return www;
        if (www.isDone)
        {
            // The request leaves the queue whether or not it failed, so a failed item does not
            // block the rest. On error the message is logged and the callback is skipped.
            scriptQueue.Dequeue();
            if (www.error != null)
            {
                Debug.LogError("LuaManager LoadResourceEx failed:" + url + "\n(" + www.error + ")");
            }
            else
            {
                Debug.Log("DownLoadScript : " + name);
                if(type == 0)
                {
                    byte[] data = AESDecrypt(www.bytes);
                    // Dictionary.Add throws if the same name is downloaded twice as a type 0
                    // script, because no existing key is checked here.
                    ScriptDic.Add(name, data);
                }
                else if(type == 1)
                {
                    currentprogress++;
                    // The bar shows currentprogress of totalluacount, e.g. 3 of 5 after the third
                    // pack arrives.
                    FileUpdateUI.Instance.LoadProgress(currentprogress, totalluacount, Lang.str0008);
                    byte[] data = AESDecrypt(www.bytes);
                    // The decrypted bytes form an asset bundle whose TextAssets hold the scripts.
                    var pack = AssetBundle.LoadFromMemory(data);
                    var files = pack.LoadAllAssets<TextAsset>();
                    string packname = Path.GetFileNameWithoutExtension(pack.name);
                    for(int i=0;i<files.Length;i++)
                    {
                        // A pack named "_" stores its scripts under their own names. Any other
                        // pack name is used as a prefix and its commas become slashes, e.g. pack
                        // "ui," with asset "main" gives key "ui/main".
                        if (packname.CompareTo("_") == 0)
                        {
                            if (ScriptDic.ContainsKey(files[i].name) == false)
                            {
                                ScriptDic.Add(files[i].name, files[i].bytes);
                            }
                        }
                        else
                        {
                            string keyname = packname + files[i].name;
                            keyname = keyname.Replace(",", "/");
                            // Existing keys are kept, so a script already loaded from an earlier
                            // pack or by AddScript wins.
                            if (ScriptDic.ContainsKey(keyname) == false)
                            {
                                ScriptDic.Add(keyname, files[i].bytes);
                            }
                        }
                    }
                    // Unloads the bundle together with its loaded TextAssets once their bytes have
                    // been stored.
                    pack.Unload(true);
                }
                
                if (callback != null)
                {
                    callback(name);
                }
            }
            www.Dispose();
            isloaded = true;
        }
    }
    public void AddPack(string name, callbackdelegate callback = null)
    {
        // Queues a type 1 pack request and adds it to the progress total.
        string url = Codes.FileUtil.GetWWWReadPath(LuaManager.ScriptPackagePath(name));
        scriptQueue.Enqueue(new scriptRes(name, url, callback, 1));
        totalluacount++;
    }
    public void AddScript(string name, callbackdelegate callback = null)
    {
        // Queues a type 0 request; the script's bytes are stored under name itself.
        string url = Codes.FileUtil.GetWWWReadPath(LuaManager.ScriptsPath(name));
        scriptQueue.Enqueue(new scriptRes(name, url, callback));
    }
    public void InitFileList()
    {
        // Queues the script filelist and starts it as soon as it has been downloaded.
        AddScript("filelist", (string name) =>
        {
            TDDebug.Log("初始化 filelist");
            _lua.start("filelist");
        });
    }
    void OnDestroy()
    {
        luaState.Dispose();
    }
    private void UnZipFile(byte[] bytes, string name)
    {
        // Loads a password-protected zip archive into ScriptDic using the same key rules as packs.
        // It first drops the last three characters of name, e.g. "ab,xyz" becomes "ab,".
        name = name.Remove(name.Length - 3, 3);
        using (ZipInputStream s = new ZipInputStream(new MemoryStream(bytes)))
        {
            s.Password = password;
            int size = 4096;
            ZipEntry theEntry;
            while ((theEntry = s.GetNextEntry()) != null)
            {
                if (theEntry.Name != string.Empty)
                {
                    var streamWriter = new MemoryStream();
                    size = 4096;
                    byte[] data = new byte[size];
                    while (true)
                    {
                        // Read returns 0 at the end of the current entry, which ends the copy loop
                        // for that entry.
                        size = s.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            streamWriter.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }

                    string key = string.Empty;
                    if (name.CompareTo("_") == 0)
                    {
                        key = theEntry.Name;
                    }
                    else
                    {
                        key = name + theEntry.Name;
                        key = key.Replace(",", "/");
                    }
                    // Drops the last two characters of each key, e.g. "ab,cdef" becomes "ab/cd"
                    // after the comma replacement. A key shorter than two characters throws
                    // ArgumentOutOfRangeException.
                    key = key.Remove(key.Length - 2, 2);
                    // The first entry for a key wins, as in DownLoadScript.
                    if (ScriptDic.ContainsKey(key) == false)
                    {
                        ScriptDic.Add(key, streamWriter.ToArray());
                    }
                }
            }
        }
    }
}
