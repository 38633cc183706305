/*
 * Keeps local resource files in step with a server. It reads a local list of path#md5#version#size
 * lines, fetches the server version string and the list for that version, and queues every entry
 * that has no identical local entry. It then downloads the queue through WWW coroutines, with no
 * more than MaxDownloadCount running at once. A lazily created singleton holds all state.
 * CheckVersions drives InitLocalDownList, CheckUpdate, InitServerDownList, InitUpdateDownList and
 * UpdateDownPatcher, and PatcherComplete and PatcherError call UpdateDownPatcher again until the
 * queue is empty, when Complete fires and the version is saved. InstallPackage merges the shipped
 * list into the local one once per package resource version, and CheckCorrect re-verifies every
 * listed file by MD5.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SLua;
using UnityEngine;

/// <summary>
/// 文件名比对
/// </summary>
[CustomLuaClass]
public class PatcherUpdate : MonoBehaviour
{

    #region 委托
    public delegate void callbackdelegate(PatcherUpdate.DownFileInfo info);
    public delegate void CompleteCallBack(string ver);
    public delegate void PatcherProgessCallback(int count, int max);
    /// <summary>
    /// IsUpdate is true when the versions differ or the stored split step is not 0; IsNow is true
    /// only when the server file's second field is "now".
    /// </summary>
    public delegate void CheckUpdateCallBack(bool IsUpdate, bool IsNow);
    #endregion

    #region 变量定义

    /// <summary>
    /// 服务器版本文件
    /// </summary>
    public string ServerVersionName = "server_version.cfg";

    /// <summary>
    /// Names the local list file and is also the base for the server list name: "downlist.cfg" with
    /// server version "1.2" becomes "downlistdir/downlist_1.2.cfg". GetInstance replaces the
    /// default from PatcherSetting.
    /// </summary>
    private string DownListName = "downlist.cfg";


    private string _ServerRootUrl = string.Empty;

    /// <summary>
    /// Package resource version, compared with the stored "IsInstallPackage" value to decide
    /// whether the shipped list was already merged.
    /// </summary>
    private string res_versions = "0.0";

    /// <summary>
    /// 服务器版本
    /// </summary>
    private string server_versions = string.Empty;
    
    /// <summary>
    /// 本地版本
    /// </summary>
    private string local_versions = string.Empty;

    /// <summary>
    /// 本地需要下载的文件总数
    /// </summary>
    private int FileCount = 0;

    /// <summary>
    /// 已下载的文件总数
    /// </summary>
    private int downFileCount = 0;

    /// <summary>
    /// 当前下载数量
    /// </summary>
    private int DownloadCount = 0;

    /// <summary>
    /// Shared counter that gives each DownFileInfo the next id, starting at 1. Handlers find and
    /// remove finished entries from their lists by this id.
    /// </summary>
    static private int _DownFileID = 0;


    private List<DownFileInfo> InstallPackageList = new List<DownFileInfo>();
    /// <summary>
    /// LocalDwonList mirrors the local list file, ServerDwonList holds the parsed server list, and
    /// UpdateFileDownList is the pending download queue, whose entries are removed on success.
    /// </summary>
    private List<FileInfo> LocalDwonList = new List<FileInfo>();
    private List<FileInfo> ServerDwonList = new List<FileInfo>();
    private List<DownFileInfo> UpdateFileDownList = new List<DownFileInfo>();

    #endregion

    #region 回调
    public CompleteCallBack Complete = null;
    public CompleteCallBack InstallComplete = null;
    #endregion

    /// <summary>
    /// One list entry. Only 5-field server lines set step; entries read from the 4-field local file
    /// leave it at 0.
    /// </summary>
    private class FileInfo
    {
        public string path;
        public string md5;
        public string versions;
        public long size;
        public int step;
        public FileInfo(string _path, string _md5, string _versions, long _size, int _step)
        {
            path = _path;
            md5 = _md5;
            versions = _versions;
            size = _size;
            step = _step;
        }
        public FileInfo(string _path, string _md5, string _versions, long _size)
        {
            path = _path;
            md5 = _md5;
            versions = _versions;
            size = _size;
        }
        //重载==方法
        public static bool operator ==(FileInfo c1, FileInfo c2)
        {
            // object.Equals is used for the null check so that == is not called recursively; two
            // nulls are equal, and null against an instance is not.
            if (object.Equals(c1, null) || object.Equals(c2, null))
            {
                return object.Equals(c1, c2);
            }
            // step is not compared, so a server entry matches a local entry with the same path,
            // md5, version and size.
            return (c1.path == c2.path && c1.md5 == c2.md5 && c1.versions == c2.versions && c1.size == c2.size);
        }
        public static bool operator !=(FileInfo c1, FileInfo c2)
        {
            if (object.Equals(c1, null) || object.Equals(c2, null))
            {
                return !object.Equals(c1, c2);
            }
            return (c1.path != c2.path || c1.md5 != c2.md5 || c1.versions != c2.versions || c1.size != c2.size);
        }
    }

    /// <summary>
    /// One queued request. para carries the FileInfo back to the handlers, www holds the finished
    /// response, and state 0 marks an entry the schedulers may start.
    /// </summary>
    public class DownFileInfo
    {
        public string md5;
        public int id;
        public string url;
        public object para;
        public PatcherUpdate.callbackdelegate callback;
        public PatcherUpdate.callbackdelegate errorcallback;
        public WWW www;
        public int errorCount;
        public int state;//文件传输状态  0变更 不做下载 1正在下载中 2下载完成
        public DownFileInfo(string url, string md5 = null, object para = null, PatcherUpdate.callbackdelegate callback = null, PatcherUpdate.callbackdelegate errorcallback = null)
        {
            this.url = url;
            this.md5 = md5;
            this.para = para;
            this.callback = callback;
            this.errorcallback = errorcallback;
            // Pre-increment of the shared counter, so the first request gets id 1.
            this.id = PatcherUpdate._DownFileID += 1;
            this.state = 0;
        }
    }

    /// <summary>
    /// Concurrency cap read by UpdateDownPatcher. CheckVersions lowers it to 5 and UpdateAsset to
    /// 1.
    /// </summary>
    public int MaxDownloadCount = 10;
    public PatcherProgessCallback PatcherProgess;

    private string Installdownlist = string.Empty;

    /// <summary>
    /// Requested split step, where 0 means take every file. It is saved as "split_step" when a
    /// round completes.
    /// </summary>
    int SplitStep = 0;

    /// <summary>
    /// 分包
    /// </summary>
    public string local_splitstep = string.Empty;

    #region 检测分包文件
    private List<DownFileInfo> TestList = new List<DownFileInfo>();
    private List<FileInfo> ErrorList = new List<FileInfo>();
    /// <summary>
    /// TestCount is the number of checks in flight, capped by MaxTestCount; TestDownCount counts
    /// finished checks out of MaxTestDownCount.
    /// </summary>
    int TestCount = 0;
    int MaxTestCount = 5;
    int TestDownCount = 0;
    int MaxTestDownCount = 0;
    public string _download_total = string.Empty;
    PatcherProgessCallback checkProgress;
    public string DownLoadTotal
    {
        get
        {
            return _download_total;
        }
    }
    #endregion
    /// <summary>
    /// 合并资源下载列表
    /// </summary>
    /// <param name="downlist"></param>
    /// <param name="newdownlist"></param>
    static private void merge(List<string> downlist, List<string> newdownlist)
    {
        for (int i = 0; i < downlist.Count; i++)
        {
            string item = downlist[i];
            string[] downinfo = item.Split('#');

            string path = downinfo[0];
            string md5 = downinfo[1];
            string v = downinfo[2];
            string ss = downinfo[3];

            float downversion = 0f;
            float.TryParse(v, out downversion);

            for (int j = 0; j < newdownlist.Count; j++)
            {
                string[] newdownlistinfo = newdownlist[j].Split('#');
                string newpath = newdownlistinfo[0];
                string newmd5 = newdownlistinfo[1];
                string newVer = newdownlistinfo[2];
                string newss = newdownlistinfo[3];
                float newdownversion = 0f;
                float.TryParse(newVer, out newdownversion);

                if (path.CompareTo(newpath) == 0)
                {
                    // An existing line is replaced only when the md5 differs and the new version
                    // is higher. The written copy is then deleted so the file is fetched again.
                    // Example: existing "a#x#1.0#10" with new "a#y#1.1#12" is replaced, while new
                    // "a#y#0.9#12" leaves the old line as it is.
                    if (newmd5.CompareTo(md5) != 0 && newdownversion > downversion)
                    {
                        downlist[i] = newdownlist[j];
                        string filepath = Codes.FileUtil.GetWritePath(path);

                        if (File.Exists(filepath))
                        {
                            File.Delete(filepath);
                        }
                    }
                    // A matched new line is dropped whether or not it replaced anything, so only
                    // paths new to downlist are left to be appended below.
                    newdownlist.RemoveAt(j);
                    break;
                }
            }
        }

        for (int i = 0; i < newdownlist.Count; i++)
        {
            downlist.Add(newdownlist[i]);
        }
    }

    #region 单例
    static PatcherUpdate _instance = null;

    static public PatcherUpdate GetInstance()
    {
        // Created on first use on its own GameObject that survives scene loads. The list and
        // version names come from PatcherSetting, and the last synced version and split step come
        // from persisted config.
        if (_instance == null)
        {
            GameObject _object = new GameObject("_PatcherUpdate");
            _instance = _object.AddComponent<PatcherUpdate>();
            DontDestroyOnLoad(_instance);
            _instance.res_versions = PatcherSetting.Instance.PackageResVer;
            _instance.DownListName = PatcherSetting.Instance.DownListName;
            _instance.ServerVersionName = PatcherSetting.Instance.ServerVersionName;
            _instance.local_versions = ConfigManager.GetInstance().GetEx("server_versions");
            _instance.local_splitstep = ConfigManager.GetInstance().GetEx("split_step");
        }
        return _instance;
    }
    #endregion

    public string ServerRootUrl
    {
        set
        {
            // The getter returns the assigned root with "/and" appended, so assigning R makes
            // every request URL start with R + "/and".
            _ServerRootUrl = value + "/and";
        }

        get
        {
            return _ServerRootUrl;
        }
    }
    /// <summary>
    /// 安装包资源初始到安装目录 并升级
    /// </summary>
    public void InstallPackage()
    {
        string IsInstallPackage = ConfigManager.GetInstance().GetEx("IsInstallPackage");

        // A stored marker equal to the current package version means the shipped list was merged
        // before, so the method only reports completion.
        if (IsInstallPackage != null && IsInstallPackage.CompareTo (res_versions) == 0) //判断是否已处理安装包资源
        {
            UpdateInstallPackage();
        }
        else
        {
            StartDownFile(new DownFileInfo(Codes.FileUtil.GetStreamingAssetPath(DownListName), null, null,
          delegate(DownFileInfo File)
          {
              List<string> downlist = new List<string>();
              List<string> newdownlist = new List<string>();

              // OpenOrCreate makes a missing local list read as empty. Only lines whose file
              // exists on disk are kept, so entries for deleted files are taken back from the
              // shipped list.
              FileStream fs = new System.IO.FileStream(Codes.FileUtil.GetWritePath(DownListName), FileMode.OpenOrCreate,
                                                  FileAccess.ReadWrite, FileShare.ReadWrite);
              StreamReader sr = new System.IO.StreamReader(fs, Encoding.UTF8);
              string strline;

              while ((strline = sr.ReadLine()) != null)
              {
                  if (!string.IsNullOrEmpty(strline))
                  {
                      string[] tempfilestr = strline.Split('#');
                      string path = tempfilestr[0];
                      string localpath = Codes.FileUtil.GetWritePath(path);
                      if (System.IO.File.Exists(localpath))
                      {
                          downlist.Add(strline);
                      }
                  }
              }

              fs.Close();
              sr.Close();

              MemoryStream fs1 = new System.IO.MemoryStream(File.www.bytes);
              StreamReader sr1 = new System.IO.StreamReader(fs1);
              strline = null;
              while ((strline = sr1.ReadLine()) != null)
              {
                  if (!string.IsNullOrEmpty(strline))
                  {
                      newdownlist.Add(strline);
                  }
              }
              fs1.Close();//释放流资源
              sr1.Close();

              merge(downlist, newdownlist);

              string downlistinfo = string.Empty;
              for (int i = 0; i < downlist.Count; i++)
              {
                  downlistinfo += downlist[i] + "\n";
              }

              // Written as UTF-8 without a BOM, so the reader's first path field carries no marker
              // bytes.
              System.IO.File.WriteAllText(Codes.FileUtil.GetWritePath(DownListName), downlistinfo, new UTF8Encoding(false));
              UpdateInstallPackage();
          }, delegate(DownFileInfo File)
                  {
                      // A failed read of the shipped list still marks the package as handled and
                      // reports completion.
                      UpdateInstallPackage();
                  }));
        }
    }


    /// <summary>
    /// 检测是否有更新
    /// </summary>
    /// <param name="callback">回调函数</param>
    public void CheckUpdate(CheckUpdateCallBack callback =null,int splitStep=0)
    {
        // The tick count makes every request URL unique, so a cached copy of the version file is
        // not returned.
        StartDownFile(new DownFileInfo(ServerRootUrl + "/" + ServerVersionName+"?"+DateTime.Now.Ticks, null, null, delegate(DownFileInfo File)
        {
            int localSplitStep=-1;
            if (!string.IsNullOrEmpty(local_splitstep)) {
                // No stored split step leaves -1, which forces an update; a stored value that is
                // not an integer makes int.Parse throw.
                localSplitStep = int.Parse( local_splitstep);
            }
            // Expected text is "version#now" or "version#next"; for example "1.3#now" gives
            // server_versions "1.3" and isnow true.
            string [] strArray = File.www.text.Split('#');
            bool isnow = false;
            if (strArray.Length>0)
            {
                server_versions = strArray[0];
            }
            if (strArray.Length>1)
            {
                if (strArray[1].CompareTo("now")==0)
                    isnow = true;
                else if (strArray[1].CompareTo("next") == 0)
                    isnow = false;
            }
            TDDebug.Log("当前服务器版本: " + server_versions + " 本地资源版本: " + local_versions+" 是否强制更新："+isnow);

            // Example: local "1.2", server "1.2" and split_step "0" gives no update; a differing
            // or missing local version, or any other split step, reports an update.
            if (local_versions==null || local_versions.CompareTo(server_versions) != 0||localSplitStep!= 0)
            {
              
                if (callback != null) callback(true, isnow);
            }
            else
            {
                if(callback != null)callback(false, false);
            }
            
        }, delegate(DownFileInfo File)
        {
            // DwonFile increments errorCount before calling this handler, so the request is tried
            // four times before the dialog appears. The dialog quits unless GameMain.client_id is
            // "elts_jp".
            if (File.errorCount > 3) //尝试3次还没成功 提示下载 失败 退出
            {
                FileUpdateUI.Instance.ShowBox(Lang.str0004, delegate (bool ok) {
                    if(GameMain.client_id!= "elts_jp")

                    Application.Quit();
                }, false, null);
                return;
            }
            StartDownFile(File);
        }));
    }
    /// <summary>
    /// 更新文件
    /// </summary>
    public void CheckVersions(int splitStep=0)
    {
        // The local list must be loaded before the server check, because InitUpdateDownList diffs
        // against it.
        SplitStep = splitStep; 
        InitLocalDownList();
        MaxDownloadCount = 5;
        CheckUpdate(delegate(bool isUpdate,bool isNow)
        {
            if (isUpdate)
            {
                InitServerDownList();
            }
            else
            {
                // With nothing to download the queue is empty, so UpdateDownPatcher goes straight
                // to completion and saves the version.
                UpdateDownPatcher();
            }
        }, SplitStep);

    }

    //下载文件 最大下载并发数量为 maxDownloadCount
    IEnumerator DwonFile(DownFileInfo file)
    {
        // Coroutine for one request. A transport error sets state back to 0 and raises errorCount
        // so the entry can be started again. On success the bytes are checked against the expected
        // md5 when one is given, and a mismatch is routed to errorcallback like a transport error.
        WWW www = new WWW(file.url);
        yield return www;
        if (www.isDone)
        {
            //如果下载出错
            if (www.error != null)
            {
                file.state = 0;
                file.errorCount++;
                if (file.errorcallback != null)
                    file.errorcallback(file);
                TDDebug.Log("downFile error: " + file.url + "  " + www.error);
            }
            else
            {
                TDDebug.Log("Download OK! " + file.url);
                file.state = 2;
                file.www = www;
                string md5 = Codes.FileUtil.GetFileMD5(www.bytes);
                if (file.md5 != null && file.md5.CompareTo(md5) != 0)
                {
                    file.state = 0;
                    file.errorCount++;
                    if (file.errorcallback != null)
                        file.errorcallback(file);
                }
                else if (file.callback != null)
                    file.callback(file);
            }
        }
        yield return null;
    }


    void StartDownFile(DownFileInfo file)
    {
        // Marked as in progress before the coroutine starts, so schedulers that look for state 0
        // do not start it twice.
        file.state = 1;
        StartCoroutine(DwonFile(file));
    }

    void UpdateDownPatcher()
    {
        // An empty queue ends the round: Complete fires first, then the server version and split
        // step are persisted and reloaded into the local fields.
        if (UpdateFileDownList.Count == 0)
        {
            if (Complete != null) Complete(server_versions);
            ConfigManager.GetInstance().SetEx("server_versions", server_versions);
            ConfigManager.GetInstance().SetEx("split_step", SplitStep.ToString());
            local_versions = ConfigManager.GetInstance().GetEx("server_versions");
            local_splitstep = ConfigManager.GetInstance().GetEx("split_step");
            ConfigManager.GetInstance().Save();
            return;
        }
        // Starts idle entries until DownloadCount reaches the cap; every finish calls this again
        // to fill the freed slot. Example: with a cap of 5 and 12 queued, five start, and each
        // completion starts the next idle entry.
        for (int i = 0; i < UpdateFileDownList.Count; i++)
        {
            if (DownloadCount < MaxDownloadCount)
            {
                if (UpdateFileDownList[i].state == 0)
                {
                    DownloadCount++;
                    StartDownFile(UpdateFileDownList[i]);
                }

            }
            else
            {
                break;
            }
        }
    }

    private void InitLocalDownList()
    {
        LocalDwonList.Clear();

        // A missing file reads as empty. Lines with fewer than four fields are skipped, and the
        // size field must parse as a long.
        FileStream fs = new System.IO.FileStream(Codes.FileUtil.GetWritePath(DownListName), FileMode.OpenOrCreate,
                                                    FileAccess.ReadWrite, FileShare.ReadWrite);
        StreamReader sr = new System.IO.StreamReader(fs, Encoding.UTF8);
        string strline;


        while ((strline = sr.ReadLine()) != null)
        {
            string[] tempfilestr = strline.Split('#');
            if (tempfilestr.Length >= 4)
            {
                LocalDwonList.Add(new FileInfo(tempfilestr[0], tempfilestr[1], tempfilestr[2], long.Parse(tempfilestr[3])));
            }
        }

        fs.Close();//释放流资源
        sr.Close();//释放流资源
    }

    /// <summary>
    /// 更新下载列表文件
    /// </summary>
    /// <param name="info"></param>
    private void UpdateLocalDownList(FileInfo info)
    {
        // Rewrites the whole local list from memory each time. A matching path is updated in
        // place, otherwise the entry is appended, so each path appears once.
        StringBuilder str = new StringBuilder(string.Empty);
        bool isAdd = true;
        for (int i = 0; i < LocalDwonList.Count; i++)
        {
            FileInfo item = LocalDwonList[i];
            if (item.path.CompareTo(info.path) == 0)
            {
                isAdd = false;
                item.versions = info.versions;
                item.md5 = info.md5;
                item.size = info.size;
            }
            str.Append(item.path).Append("#").
                                Append(item.md5).Append("#").
                                Append(item.versions).Append("#").
                                Append(item.size).Append("\n");
        }

        if (isAdd)
        {
            LocalDwonList.Add(info);
            str.Append(info.path).Append("#").
                               Append(info.md5).Append("#").
                               Append(info.versions).Append("#").
                               Append(info.size).Append("\n");
        }
        File.WriteAllText(Codes.FileUtil.GetWritePath(DownListName), str.ToString(), new UTF8Encoding(false));
    }


    private void UpdateInstallPackage()
    {
        // Persists the marker that InstallPackage checks on later runs.
        ConfigManager.GetInstance().SetEx("IsInstallPackage", res_versions);//标记为已成功处理安装包资源
        ConfigManager.GetInstance().Save();

        if (InstallComplete != null) InstallComplete(string.Empty);
    }

    private  void InitServerDownList()
    {
        // For "downlist.cfg" this gives "downlist" and ".cfg". The name must contain a dot,
        // otherwise Remove gets -1 and throws.
        string DownListName_ext = DownListName.Remove(DownListName.LastIndexOf(".")); 

        string ext = Path.GetExtension(DownListName);  

        StartDownFile(new DownFileInfo(ServerRootUrl + "/" + "downlistdir/" + DownListName_ext + "_" + server_versions + ext, null, null, delegate(DownFileInfo File)
        {
            ServerDwonList.Clear();
            MemoryStream fs = new System.IO.MemoryStream(File.www.bytes);
            StreamReader sr = new System.IO.StreamReader(fs);
            string strline = null;
            while ((strline = sr.ReadLine()) != null)
            {
                string[] tempfilestr = strline.Split('#');
                // Only 5-field lines with a relative path are accepted; every other line is
                // skipped.
                if (tempfilestr.Length == 5 && IsRelativeResourcePath(tempfilestr[0]))//5个字段
                {
                    ServerDwonList.Add(new FileInfo(tempfilestr[0], tempfilestr[1], tempfilestr[2], long.Parse(tempfilestr[3]), int.Parse(tempfilestr[4])));
                }
            }
            fs.Close();//释放流资源
            sr.Close(); 
            InitUpdateDownList();

        }, delegate(DownFileInfo File)
        {
                if (File.errorCount > 3)
                {
                    FileUpdateUI.Instance.ShowBox(Lang.str0005, delegate (bool ok) {
                        Application.Quit();
                    }, false, null);
                    return;
                }
                StartDownFile(File);
        }));
    }


    /// <summary>
    /// Rejects empty strings, invalid characters, rooted paths and any ".." segment with either
    /// separator, so the write path built from it stays under the write root. For example
    /// "ui/main.ab" passes, while "../x" and "a\\..\\b" fail.
    /// </summary>
    private static bool IsRelativeResourcePath(string path)
    {
        if (string.IsNullOrEmpty(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || Path.IsPathRooted(path))
            return false;
        string[] parts = path.Split('/', '\\');
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i] == "..")
                return false;
        }
        return true;
    }

    private void InitUpdateDownList()
    {
        long downsize = 0;
        UpdateFileDownList.Clear();
        for (int i = 0; i < ServerDwonList.Count; i++)
        {
            FileInfo item = ServerDwonList[i];
            bool isAdd = true;
            for (int j = 0; j < LocalDwonList.Count; j++)
            {
                // Uses the overloaded == on path, md5, versions and size; any difference queues
                // the file again.
                if (LocalDwonList[j] == item)
                {
                    isAdd = false;
                    break;
                }
            }
            if (isAdd)//如果服务器文件和本地不同 则重新下载
            {
                // With SplitStep 2, entries of step 1 and 2 are queued while step 0 and step 3 are
                // skipped; with SplitStep 0 every changed entry is queued.
                if ((item.step != 0 && item.step <= SplitStep)|| SplitStep==0)
                {
                    string url = ServerRootUrl + "/" + item.versions + "/" + item.path;
                    url = url.Replace('\\', '/');

                    downsize += item.size;
                    UpdateFileDownList.Add(new DownFileInfo(url, item.md5, item, PatcherComplete, PatcherError));
                }
            }
        }
        FileCount = UpdateFileDownList.Count;

        TDDebug.Log("需要下载的文件个数：" + FileCount.ToString());

        if (FileCount>0)
        {
            // Integer division truncates. Example: 3,670,016 bytes gives 3584 KB and then 3.5,
            // shown as "3.5MB"; 512,000 bytes gives 500 KB and 0.49, which is below 1 and so shown
            // as "500KB".
            long kbsize = downsize / 1024;
             
            TDDebug.Log("size kb: " + kbsize);
             
            double size = kbsize / 1024.0f;

            string sizestr = string.Empty;
            if (size >= 1)
            {
                size = Math.Round(size, 2);
                TDDebug.Log("size mb: " + size);
                sizestr = string.Format(Lang.str0011, size.ToString());
                _download_total = size + "MB";
            }
            else
            {
                sizestr = string.Format(Lang.str0012, kbsize.ToString());
                _download_total = kbsize + "KB";
            }
            // Confirming starts the queue; the second handler quits the application.
            FileUpdateUI.Instance.ShowBox(sizestr, delegate (bool ok) { 
                if(ok)UpdateDownPatcher();
            }, true, delegate (bool ok) {
                if (ok)
                    Application.Quit();
                });
        }
        else
        {
            UpdateDownPatcher();
        }
            
        
    }
    /// <summary>
    /// Frees a download slot, advances progress, removes the entry by id, writes the file, records
    /// it in the local list and schedules the next file. The list is updated only after the write,
    /// so an interrupted run fetches the file again.
    /// </summary>
    private void PatcherComplete(DownFileInfo file)
    {
        DownloadCount--;
        downFileCount++;
        FileInfo finfo = file.para as FileInfo;

        FileUpdateUI.Instance.UpdateProgress(downFileCount, FileCount,Lang.str0007,DownLoadTotal);
        for (int i = UpdateFileDownList.Count - 1; i >= 0; i--)
        {
            if (UpdateFileDownList[i].id == file.id)
            {
                UpdateFileDownList.RemoveAt(i);
                break;
            }
        }

        string desPath = Codes.FileUtil.GetWritePath(finfo.path);
        string direName = Path.GetDirectoryName(desPath);
        if (!Directory.Exists(direName))
        {
            Directory.CreateDirectory(direName);
        }

        FileStream desFile = new FileStream(desPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
        // Truncates before writing, so a shorter new file leaves no tail of the old bytes.
        desFile.SetLength(0);

        desFile.Write(file.www.bytes, 0, file.www.bytes.Length);
        desFile.Close();

        UpdateLocalDownList(finfo);//更新下载列表
        UpdateDownPatcher();

        if (PatcherProgess != null) PatcherProgess(downFileCount, FileCount);

    }


    /// <summary>
    /// Frees the slot. At five failed attempts a dialog ends the run; otherwise the entry moves to
    /// the end of the queue, and its state of 0 lets UpdateDownPatcher restart it after the others.
    /// </summary>
    private void PatcherError(DownFileInfo file)
    {
        DownloadCount--;
        if(file.errorCount>=5)
        {
            FileUpdateUI.Instance.ShowBox(Lang.str0006, delegate (bool ok) {UnityEngine.Application.Quit(); }, false, null);
            return;
        }

        for (int i = UpdateFileDownList.Count - 1; i >= 0; i--)
        {
            if (UpdateFileDownList[i].id == file.id)
            {
                if (file.errorCount < 5) {
                    UpdateFileDownList.RemoveAt(i);
                    UpdateFileDownList.Add(file);
                }
                
                break;
            }
        }
        UpdateDownPatcher();
     
    }


    /// <summary>
    /// True only when the exact path is present in the loaded local list.
    /// </summary>
    public bool CheckAsset(string localPath)
    {
        for (int i = 0; i < LocalDwonList.Count; i++)
        {
            if (LocalDwonList[i].path.CompareTo(localPath) == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 单个更新
    /// </summary>
    /// <param name="localPath"></param>
    /// <param name="callback"></param>
    /// <param name="error"></param>
    public bool UpdateAsset(string localPath,callbackdelegate callback, callbackdelegate error)
    {
        // Clearing Complete means an empty queue only triggers the version save. ServerDwonList
        // must already be filled, otherwise the method returns false.
        Complete = null;
        MaxDownloadCount = 1;

        for (int i = 0; i < ServerDwonList.Count; i++)
        {
            if (ServerDwonList[i].path.CompareTo(localPath) == 0)
            {
                FileInfo item = ServerDwonList[i];

                string url = ServerRootUrl + "/" + item.versions + "/" + item.path;
                url = url.Replace('\\', '/');

                // The wrappers run the shared handlers first and then the caller's; callback and
                // error must not be null.
                UpdateFileDownList.Add(new DownFileInfo(url, item.md5, item, delegate(DownFileInfo file) {
                    PatcherComplete(file);
                    callback.Invoke(file);
                }, delegate(DownFileInfo file) {
                    TDDebug.Error("下载失败：" + file.url);
                    PatcherError( file);
                    error.Invoke(file);
                }));

                UpdateDownPatcher();
                return true;
            }
        }  
        TDDebug.Error("serverdownlist 找不到：" + localPath);

        return false;
    }

#region 完整检测
    /// <summary>
    /// Downloads the server list for the current server_versions and builds one check per entry.
    /// Each check reads the local copy through GetWWWReadPath with the expected md5. Mismatching or
    /// unreadable files collect in ErrorList and are downloaded again once all checks finish.
    /// </summary>
    public void CheckCorrect(PatcherProgessCallback checkProgress)
    {
        this.checkProgress = checkProgress;
        TestList.Clear();
        ErrorList.Clear();
        TestDownCount = 0;
        MaxTestDownCount = 0;
        string DownListName_ext = DownListName.Remove(DownListName.LastIndexOf("."));
        string ext = Path.GetExtension(DownListName);
        StartDownFile(new DownFileInfo(ServerRootUrl + "/downlistdir/"+ DownListName_ext + "_" + server_versions + ext, null, null, delegate (DownFileInfo File)
        {
            MemoryStream fs = new System.IO.MemoryStream(File.www.bytes);
            StreamReader sr = new System.IO.StreamReader(fs);
            string strline = null;
            while ((strline = sr.ReadLine()) != null)
            {
                string[] tempfilestr = strline.Split('#');
                if (tempfilestr.Length == 5 && IsRelativeResourcePath(tempfilestr[0]))//5个字段
                {
                    FileInfo info = new FileInfo(tempfilestr[0], tempfilestr[1], tempfilestr[2], long.Parse(tempfilestr[3]), int.Parse(tempfilestr[4]));
                    // DwonFile already routes an md5 mismatch to TestError, so TestComplete's own
                    // check only adds entries when no md5 was expected.
                    TestList.Add(new DownFileInfo(Codes.FileUtil.GetWWWReadPath(tempfilestr[0]), tempfilestr[1], info, TestComplete, TestError));
                }
            }
            fs.Close();//释放流资源
            sr.Close();
            MaxTestDownCount = TestList.Count;
            StartTest();

        }, delegate (DownFileInfo File)
        {
            if (File.errorCount > 3)
            {
                FileUpdateUI.Instance.ShowBox("Request downfile list error: "+ File.url, delegate (bool ok) {
                    Application.Quit();
                }, false, null);
                return;
            }
            StartDownFile(File);
        }));
    }

    void TestComplete(DownFileInfo file)
    {
        TestDownCount++;
        // Frees a check slot before StartTest is called again.
        TestCount--;
        if (checkProgress != null)
        {
            checkProgress(TestDownCount, MaxTestDownCount);
        }
        string md5 = Codes.FileUtil.GetFileMD5(file.www.bytes);
        if (file.md5 == null || file.md5.CompareTo(md5) != 0)
        {
            ErrorList.Add((FileInfo)file.para);
        }

        for (int i = TestList.Count - 1; i >= 0; i--)
        {
            if (TestList[i].id == file.id)
            {
                TestList.RemoveAt(i);
                break;
            }
        }

        StartTest();
    }


    void TestError(DownFileInfo file)
    {
        TestDownCount++;
        TestCount--;
        if (checkProgress != null)
        {
            checkProgress(TestDownCount, MaxTestDownCount);
        }
        ErrorList.Add((FileInfo)file.para);
        for (int i = TestList.Count - 1; i >= 0; i--)
        {
            if (TestList[i].id == file.id)
            {
                TestList.RemoveAt(i);
                break;
            }
        }
        StartTest();
    }

    /// <summary>
    /// When every check has finished, each error entry is queued for download; otherwise up to
    /// MaxTestCount idle checks are started.
    /// </summary>
    private void StartTest()
    {
        if (TestList.Count == 0)
        {
            if (ErrorList.Count > 0)
            {
                for (int i = 0; i < ErrorList.Count; i++)
                {
                    FileInfo item = ErrorList[i];

                    string url = ServerRootUrl + "/" + item.versions + "/" + item.path;
                    url = url.Replace('\\', '/');

                    UpdateFileDownList.Add(new DownFileInfo(url, item.md5, item, delegate (DownFileInfo file) {
                        PatcherComplete(file);
                    }, delegate (DownFileInfo file) {
                        PatcherError(file);
                    }));
                }
                // Progress is reset so it counts only the re-downloads.
                downFileCount = 0;
                FileCount = UpdateFileDownList.Count;
                UpdateDownPatcher();
            }else
            {
                // With nothing to fix, the queue is empty and the round completes at once.
                UpdateDownPatcher();
            }
            return;
        }
        for (int i = 0; i < TestList.Count; i++)
        {
            if (TestCount < MaxTestCount)
            {
                if (TestList[i].state == 0)
                {
                    TestCount++;
                    StartDownFile(TestList[i]);
                }

            }
            else
            {
                break;
            }
        }
    }
#endregion
}
