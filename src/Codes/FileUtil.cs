/*
 * Builds file paths that prefer a copy in the writable persistentDataPath sandbox and fall back to
 * the StreamingAssets copy shipped in the package, either as plain paths or as file URLs.
 * GetWWWReadPath and GetStreamingAssetPath pass their result through GetPlatformUrl, while
 * GetReadPath returns a bare path. Other helpers hash bytes to hex MD5, create nested folders and
 * write byte arrays to disk. UnZipByte first runs the whole buffer through the native
 * RSACryptoByte routine, then reads the result as a zip and decodes it as UTF-8 text. All members
 * are static and keep no state, and the class is exposed to Lua through SLua.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using UnityEngine;
using System.Runtime.InteropServices;

using ICSharpCode.SharpZipLib.Zip;

namespace Codes
{
    [SLua.CustomLuaClass]
    public class FileUtil
    {
        #region md5

        /// <summary>
        /// Returns the 16-byte digest as 32 lowercase hex characters, because "x2" pads each byte
        /// to two digits; for example, byte 0x0A becomes "0a", not "a".
        /// </summary>
        public static string GetFileMD5(byte []bytes) 
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] data = md5.ComputeHash(bytes);
            StringBuilder res = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                res.Append(data[i].ToString("x2"));
            }
            return res.ToString();
        }

        /// <summary>
        /// Deletes an existing target first because File.Move will not overwrite. Returns false if
        /// the source is missing or if any step throws, and logs the exception in that case.
        /// </summary>
        private static bool rname(string from, string to)
        {
            try
            {
                if (!File.Exists(from))
                    return false;
                if (File.Exists(to))
                    File.Delete(to);
                File.Move(from, to);
                return true;
            }
            catch (Exception ex)
            {
                TDDebug.Warn(ex.ToString());
            }
            return false;
        }
        #endregion

        #region 获取路径

        public static string GetResPath(string path)
        {
            StringBuilder str = new StringBuilder();
            str.Append(Application.persistentDataPath).Append("/Resources/").Append(path);
            return str.ToString();
        }
        public static string GetWritePath(string path)
        {
            StringBuilder str = new StringBuilder();
            str.Append(Application.persistentDataPath).Append("/").Append(path);
            return str.ToString();
        }

        /// <summary>
        /// The sandbox copy wins when it exists, so a downloaded file shadows the shipped one. Both
        /// branches return a file URL.
        /// </summary>
        public static string GetWWWReadPath(string path)
        {
            // 两种情况，加载www时。
            // 一种是先从 沙盒拿  一种从包里拿
            StringBuilder str = new StringBuilder();
            string writepath = GetWritePath(path);
            if (File.Exists(writepath))
            {
                str.Append(writepath);
                return GetPlatformUrl(str.ToString());
            }
            return GetStreamingAssetPath(path);
        }

        /// <summary>
        /// 判断exe包里是否含有某个文件
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool FileExistInPackage(string filename)
        {
            StringBuilder str = new StringBuilder();
            str.Append(Application.streamingAssetsPath).Append("/").Append(filename);
            string packagepath = str.ToString();
            // Only File.Exists is used, so the result is whatever the local file system reports
            // for the StreamingAssets path.
            if (File.Exists(packagepath))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断 沙盒是否含有某个文件
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool FileExistInWritePath(string filename)
        {
            StringBuilder str = new StringBuilder();
            str.Append(Application.persistentDataPath).Append("/").Append(filename);
            string writepath = str.ToString();
            if (File.Exists(writepath))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static string GetReadPath(string path)
        {

            StringBuilder str = new StringBuilder();
            string writepath = GetWritePath(path);
            if (File.Exists(writepath))
            {
                str.Append(writepath);
                return str.ToString();
            }
            else
            {
                str.Append(Application.streamingAssetsPath).Append("/").Append(path);
            }
            return str.ToString();
        }

        public static string GetPlatformUrl(string path)
        {
            if (path.IndexOf("file://") >= 0)
                return path;
            return "file:///" + path;
        }

        public static string GetStreamingAssetPath(string path)
        {
            StringBuilder str = new StringBuilder();
            str.Append(Application.streamingAssetsPath).Append("/").Append(path);
            return GetPlatformUrl(str.ToString());
        }
        #endregion

        #region 创建文件夹
        /// <summary>
        /// Creates each ancestor by cutting the path at every slash or backslash. A separator at
        /// index 0 is skipped so a rooted path does not produce an empty name. For example, "a/b/c"
        /// creates "a", then "a/b", then the full path.
        /// </summary>
        public static bool CreateFolder(string path)
        {
            try
            {
                int i = 0;
                for (; i < path.Length; i++)
                {
                    if (path[i] == '\\' || path[i] == '/')
                    {
                        if (i == 0)
                            continue;
                        string subPath = path.Substring(0, i);
                        if (!Directory.Exists(subPath))
                        {
                            Directory.CreateDirectory(subPath);
                        }
                    }
                }
                // After the loop, i equals path.Length, so this check always passes and the full
                // path is created as the last directory.
                if (i >= path.Length - 1)
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }
            }
            catch (Exception ex)
            {
                TDDebug.Warn("创建目录异常:" + ex.ToString());
            }
            // The result is read from the disk rather than from the steps above, so a logged
            // exception still returns true if the folder exists.
            return Directory.Exists(path);
        }

        #endregion
        public static void CheckSaveFile(string file, byte[] byteFile)
        {

        }

        /// <summary>
        /// 根据相对路径 保存文件
        /// </summary>
        /// <param name="file"></param>
        /// <param name="byteFile"></param>
        public static void SaveByteFile(string file, Byte[] byteFile, bool replace = true)
        {
            // If the path has no forward slash, LastIndexOf gives -1 and Substring throws
            // ArgumentOutOfRangeException. That happens here, outside the try, so the exception
            // reaches the caller instead of being logged.
            string strDerectory = file.Substring(0, file.LastIndexOf("/"));
            try
            {
                if (!Directory.Exists(strDerectory))
                {
                    Directory.CreateDirectory(strDerectory);
                    TDDebug.Log("CreateDirectory:" + strDerectory);

                }
                // When replace is false, an existing file is left as it is and nothing is written
                // or logged.
                if (File.Exists(file))
                {
                    if (replace)
                    {
                        File.Delete(file);
                        File.WriteAllBytes(file, byteFile);
                        TDDebug.Log(string.Format("Resave File({1}): {0}", file, byteFile.Length));
                    }
                }
                else
                {
                    File.WriteAllBytes(file, byteFile);
                    TDDebug.Log(string.Format("Save File({1}): {0}", file, byteFile.Length));
                }

            }
            catch (Exception e)
            {
                // I/O errors are only logged, so the caller gets no exception when the write
                // fails.
                TDDebug.Error("SaveFileData Exception:" + e.Message);
            }

        }
        public static string UnZipByte(Byte[] bgroup)
        {
            // 还原 解压zip 的功能。

            // 定义返回的字符串
            string str = string.Empty;
            // 获取RSA解密
            Byte[] bgroup_after = RSACryptoByte(bgroup);
            // 解压缩类
            ZipInputStream zipInputStream_Dialog = new ZipInputStream(new MemoryStream(bgroup_after));
            ZipEntry zipEntry;
            int size = 2048;
            // Every entry is decoded, but str is overwritten each time, so only the last entry's
            // text is returned. With no entries the result stays empty.
            while (null != (zipEntry = zipInputStream_Dialog.GetNextEntry()))
            {

                MemoryStream memoryStream_Dialog = new MemoryStream();
                try
                {
                    // Reset for each entry because the inner loop stores each read count in size,
                    // and that count then caps the next Read call.
                    size = 2048;
                    Byte[] data = new Byte[size];
                    while (true)
                    {
                        size = zipInputStream_Dialog.Read(data, 0, size);
                        if (size > 0)
                        {
                            memoryStream_Dialog.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }

                    // The whole entry is gathered before decoding, so a multi-byte UTF-8 character
                    // split across two 2048-byte reads still decodes correctly.
                    str = Encoding.UTF8.GetString(memoryStream_Dialog.ToArray());
                }
                catch
                {
                    throw;
                }
                finally
                {
                    memoryStream_Dialog.Close();
                }
            }

            if (null != zipInputStream_Dialog)
            {
                zipInputStream_Dialog.Close();
            }
            return str;
        }

        //   RSa 解密   基础方法。调用DLL。
        [DllImport("d3rsa", EntryPoint = "_RSACryptoByte")]
        private static extern void _RSACryptoByte([In] byte[] from, [Out] byte[] to, [In] int from_size);
        [System.Diagnostics.DebuggerHidden]
        private static byte[] RSACryptoByte(byte[] bgroup)
        {
            UTF8Encoding u = new UTF8Encoding();
            try
            {
                // The native routine gets an output buffer the same length as the input and writes
                // into it; its void return gives no length.
                byte[] to = new byte[bgroup.Length];
                _RSACryptoByte(bgroup, to, bgroup.Length);
                return to;
            }
            catch (Exception e)
            {
                // Logged and rethrown, so UnZipByte fails before any zip reading starts.
                TDDebug.Error("RSACryptoByte::" + e);
                throw;
            }

        }
    }

}
