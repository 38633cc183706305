using UnityEngine;
using System.IO;
using System;  
using System.Net.Sockets;  
using System.Text;  
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using ICSharpCode.SharpZipLib.Zip;
using System.Diagnostics;
using SLua;

#if UNITY_ANDROID
    using TDGAAccount = TalkingDataGA;
    using Firebase.Messaging;
#elif UNITY_IPHONE
using System.Runtime.InteropServices;  
#endif

[CustomLuaClass]
public class SystemWraper
{

    public static string GetMAC()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    //md5
    public static string md5(string word)
    {
        var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] bytes = Encoding.Default.GetBytes(word);
        byte[] hash = md5.ComputeHash(bytes); 

        string resultMD5 = System.BitConverter.ToString(hash);
        return  resultMD5.Replace("-", string.Empty);
    }

    public static string GetEscapeURL(string url)
    {
        return Uri.EscapeUriString(url);
    }

    public static void OpenURL(string url)
    {
        TDDebug.Log("open url: " + url);
        Application.OpenURL(url);
    }

    public static void FinishDown()
    {
        lock (GameMain.downLock)
        {
            TDDebug.Warn("更新服务器部分完成,开始客户端逻辑");
            GameMain.downFinish = true;
        }
    }

    //==退出应用==
    public static void QuitApplication()
    {
        Application.Quit();
    }

    //====获得平台信息,决定调用的接口是哪个
    public static string GetPlateform()
    {
        return Application.platform.ToString();
    }

    public static void GC()
    {
        System.GC.Collect();
    }

    //改变layer
    public static void ChangeLayer(GameObjectWraper go, int layer, bool isAll)
    {
        if (go == null)
        {
            return;
        }
        Core.Util.Utils.ChangeLayer(go.GetTransform().gameObject, layer, isAll);
    }

    public static void SetMainCity(bool main)
    {
        GameMain.IsMainCity = main;
    }

    public static bool GetMainCity()
    {
        return GameMain.IsMainCity;
    }

    public static void SetCityMove(float left,float right,float strength,float duration)
    {
        GameObject cams = GameObject.Find("LayerMover/CityCamera");
        if (cams != null)
        {
            LayerMover mover = cams.GetComponent<LayerMover>();
            mover.SetRange(left, right);
            mover.strength  = strength;
            mover.duration = duration;
        }
    }

    public static string GetMD5(string str)
    {
        return Core.Util.Utils.MD5(str);
    }

    /// <summary>
    /// GB2312编码格式。
    /// </summary>
    /// <param name="word">指定的待校验的字符串。</param>
    /// <returns>返回 true 表示 GB2312 编码，否则返回 false。</returns>
    public static bool IsGBCode(string word)
    {
        byte[] bytes = Encoding.GetEncoding("gb2312").GetBytes(word);
        if (bytes.Length <= 1)
        {
            return false;
        }

        byte byte1 = bytes[0];
        byte byte2 = bytes[1];
        if (byte1 >= 176 && byte1 <= 247 && byte2 >= 160 && byte2 <= 254)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// GBK编码格式。
    /// </summary>
    /// <param name="word">指定的待校验的字符串。</param>
    /// <returns>返回 true 表示 GBK 编码，否则返回 false。</returns>
    public static bool IsGBKCode(string word)
    {
        byte[] bytes = System.Text.Encoding.GetEncoding("GBK").GetBytes(word.ToString());
        if (bytes.Length <= 1)
        {
            return false;
        }

        byte byte1 = bytes[0];
        byte byte2 = bytes[1];
        if (byte1 >= 129 && byte1 <= 254 && byte2 >= 64 && byte2 <= 254)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Big5编码格式。
    /// </summary>
    /// <returns>返回 true 表示 Big5 编码，否则返回 false。</returns>
    public static bool IsBig5Code(string word)
    {
        byte[] bytes = Encoding.GetEncoding("big5").GetBytes(word);
        if (bytes.Length <= 1)
        {
            return false;
        }
        byte byte1 = bytes[0];
        byte byte2 = bytes[1];
        if (byte1 >= 129 && byte1 <= 254) {
            if ((byte2 >= 64 && byte2 <= 126) || (byte2 >= 161 && byte2 <= 254))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 过虑特殊字符。
    /// </summary>
    /// <param name="str">指定的字符串。</param>
    /// <returns>返回过滤后的字符串。</returns>
    public static string DisableGig5(string str)
    {
        int len = str.Length;
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int i = 0; i < len; i++)
        {
            char bc = str[i];
            string sc = bc.ToString();
            int code = bc;
            if (code > 0 && code < 255)
            {
                builder.Append(sc);
            }
            else if (SystemWraper.IsGBCode(sc))
            {
                builder.Append(sc);
            }
            else
            {
                builder.Append("*");
            }
        }

        return builder.ToString();
    }

    public static string GetStringMD5(string str)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(str));
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("x2"));
        }
        return sb.ToString();
    }

    public static void ClearAll()
    {
        GameMain.GetInstance().Gc();
    }

    public static void FogEnable(bool enable)
    {
        RenderSettings.fog = enable;
    }

    public static void SceneColorEnable(bool enable)
    {
        GameObject g_cam = GameObject.Find("Main Camera");
        if (g_cam != null && g_cam.transform.childCount > 0)
        {
            g_cam.transform.GetChild(0).gameObject.SetActive(enable);
        }
    }

    /// <summary>
    /// 获取设备名称,可能为手机型号.
    /// iPhone5S("iPhone6,1")
    /// SM-N9006(Galaxy Note 3)
    /// </summary>
    public static string deviceName
    {
        get
        {
            return SystemInfo.deviceModel;
        }
    }

    public static float GetDeviveDistance(float lat1, float lng1, float lat2, float lng2)
    {
        return 0;
    }

    public static void CaptureScreen(string filename)
    {
        Application.CaptureScreenshot(filename);
    }

    public static void CaptureScreenReadPixel(string filepath)
    {
        GameMain.GetInstance().StartCoroutine(GameMain.CaptureScreenFromReadPixel(filepath));
    }

    public static void CombinImage(Texture2D texture1, Texture2D texture2)
    {
        Texture2D combin = new Texture2D(texture1.width, texture1.height, TextureFormat.ARGB32, true);
        Color[] com = texture1.GetPixels();

        combin.SetPixels(0, 0, texture1.width, texture1.height, com);
        Color32[] _color32 = texture2.GetPixels32();
        combin.SetPixels32(0,0,texture2.width,texture2.height, _color32);


        byte[] bytes = combin.EncodeToPNG();
        GameObject.Destroy(combin);
        string filePath = Codes.FileUtil.GetWritePath("hello.png");
        File.WriteAllBytes(filePath, bytes);           
    }




    public static void CaptureCamera(string filename)
    {
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        Camera ca = NGUIManager.RootUI2.GetComponentInChildren<Camera>();
        RenderTexture renderTexture = new RenderTexture((int)rect.width, (int)rect.height, 0);
        ca.targetTexture = renderTexture;
        ca.Render();
        RenderTexture.active = renderTexture;
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();
        ca.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(renderTexture);
        byte[] bytes = screenShot.EncodeToPNG();
        GameObject.Destroy(screenShot);
        string filePath = Codes.FileUtil.GetWritePath(filename + ".png");
        System.IO.File.WriteAllBytes(filePath, bytes);
        UnityEngine.Debug.Log(string.Format("截屏了一张照片: {0}", filePath));
    }

    public static string GetRandomString(int length, bool useNum, bool useLow, bool useUpp, bool useSpe, string custom)
    {
        byte[] b = new byte[4]; 
        RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
        string s = null,str = custom;  
        
        if (useNum == true) { str += "0123456789"; }  
        if (useLow == true) { str += "abcdefghijklmnopqrstuvwxyz"; }  
        if (useUpp == true) { str += "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; }  
        if (useSpe == true) { str += "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~"; }  
    
        for (int i = 0; i < length; i++) 
        {  
            rng.GetBytes(b);
            s += str.Substring((int)(BitConverter.ToUInt32(b, 0) % (uint)str.Length), 1);  
        }
        return s;  
    }  

    public static string GetIdentifier()
    {
        return Application.identifier;
    }

    //==删除文件==
    public static void DeleteFile(string pathName)
    {
        File.Delete(pathName);
    }

    //获取长度,汉字和英文等
    public static int GetStringLen(string luastr)
    {
        if (luastr == null)
        {
            return 0;
        }

        char[] carr = luastr.ToCharArray();
        int sumChars = 0;
        for (int i=0; i<carr.Length; ++i)
        {
            if (SystemWraper.IsGBKCode(carr[i].ToString()))
            {
                sumChars += 2;
            }
            else
            {
                sumChars += 1;
            }
        }
        return sumChars;
    }

    public static string GetUrlEncode(string src)
    {
        return Uri.EscapeDataString(src);
    }

    public static int ScreenWidth()
    {
        return Screen.width;
    }

    public static int ScreenHeight()
    {
        return Screen.height;
    }

    public static void CompressScreenshotImage(string fileName, int width, int height)
    {
        if (Codes.FileUtil.FileExistInWritePath(fileName))
        {
            string path = Codes.FileUtil.GetWritePath(fileName);
            FileStream stream = new FileStream(path, FileMode.Open);
            byte[] data = new byte[stream.Length];
            stream.Read(data, 0, data.Length);
            stream.Close();
            stream.Dispose();
            stream = null;

            Texture2D srcTexture = new Texture2D(width, height);
            srcTexture.LoadImage(data);
            File.Delete(path);
            TextureScale.Bilinear(srcTexture, width, height);
            File.WriteAllBytes(Application.persistentDataPath + "/" + fileName, srcTexture.EncodeToPNG());
            GameObject.Destroy(srcTexture);
        }       
    }

    public static void LoadTextureByIO(NGUIWraper wraper, string file, int width, int height)
    {
        string path = Codes.FileUtil.GetWritePath(file);
        FileStream stream = new FileStream(path, FileMode.Open);
        byte[] data = new byte[stream.Length];
        stream.Read(data, 0, (int)stream.Length);
        stream.Close();
        stream.Dispose();
        stream = null;

        Texture2D srcTexture = new Texture2D(width, height);
        srcTexture.LoadImage(data);

        if (wraper.go != null)
        {
            UITexture uit = wraper.go.GetComponent<UITexture>();
            if (uit != null)
            {
                uit.mainTexture = srcTexture;
            }
        }
    }
}
