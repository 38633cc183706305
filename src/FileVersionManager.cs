/*
 * Keeps the set of shipped file paths that have not been replaced by updates and saves it as a
 * UTF-8 text file in the writable sandbox, one path per line. Paths queued with SetUpdateList
 * leave the set only when SaveVersionConfig runs, so until then FileInSetupPackage still reports
 * them as shipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using UnityEngine;

using VersionDict = System.Collections.Generic.Dictionary<string, int>;

class FileVersionManager
{
    private static string versionFile = "td.document";
    private static VersionDict FVersionDict = new VersionDict();
    private static List<string> updateList = new List<string>();


    public static void InitFileVersion(List<string> initialFiles)
    {
        updateList.Clear();
        FVersionDict.Clear();
        for (int i = 0; i < initialFiles.Count; i++)
        {
            string filename = initialFiles[i];
            // Values are always 0 and only the keys matter. Duplicate names collapse into one key,
            // while the logged count is the length of the list.
            FVersionDict[filename] = 0;
        }
        
        SaveVersionConfig();
        TDDebug.Log("InitFileVersion complete! count is: " + initialFiles.Count);
    }

    public static void SetUpdateList(string filepath)
    {
        if(!updateList.Contains(filepath))
        {
            updateList.Add(filepath);
        }
    }

    public static bool FileInSetupPackage(string pathname)
    {
        if(FVersionDict.ContainsKey(pathname))
        {
            return true;
        }
        return false;
    }

    public static void SaveVersionConfig()
    {
        for(int i = 0;i < updateList.Count; i++)
        {
            string path = updateList[i];
            if(FVersionDict.ContainsKey(path))
            {
                FVersionDict.Remove(path);
            }
        }
        updateList.Clear();

        string [] keyArray = FVersionDict.Keys.ToArray();

        string filePath = Codes.FileUtil.GetWritePath(versionFile);
        StreamWriter outstream = null;

        
        try{
            // Overwrites the file rather than appending, so it holds exactly the current set.
            outstream = new StreamWriter(filePath, false, System.Text.Encoding.UTF8 );
            TDDebug.Log(filePath + "is saved! available file count is "+FVersionDict.Count());
            foreach (string key in keyArray)
            {
              outstream.WriteLine(key);
            }
        }catch(Exception ex)
        {
            TDDebug.Warn("exception:"+ex.ToString());
        }finally
        {
            if (outstream != null)
                outstream.Close();
        }
    }
}
