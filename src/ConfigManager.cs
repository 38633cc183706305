/*
 * Keeps a key/value settings store loaded from a text file of "key:value" lines in the writable
 * path. The store is a static dictionary filled by init when the singleton is first created.
 * GetValue and Add prefix keys with UserKey, while GetEx and SetEx use raw keys. Save rewrites the
 * whole file and closes the stream, and the next Save or init reopens it. SaveFile and LoadFile
 * handle separate whole-text files in the same directory.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

[SLua.CustomLuaClass]
public class ConfigManager
{
	private static ConfigManager _Instance = null;
	private static Dictionary<string, string> ConfigInfo = new Dictionary<string, string>();
	private static string uer_key = string.Empty;
	private static StringBuilder saver_str = new StringBuilder();

	private FileStream fs;
	private StreamReader sr;

	public static string UserKey
	{
		get
		{
			return uer_key;
		}
		set
		{
			uer_key = value;
		}
	}

	private static string ConfigPath
	{
		get
		{
			return Codes.FileUtil.GetWritePath("td_config.cfg");
		}
	}

	public static ConfigManager Instance
	{
		get
		{
			return GetInstance();
		}
	}

	// Singleton
	public static ConfigManager GetInstance()
	{
		if (_Instance == null)
		{
			_Instance = new ConfigManager();
			_Instance.init();
		}
		return _Instance;
	}

	private StreamReader GetFileStreamReader()
	{
		if (fs == null)
		{
			// OpenOrCreate means a missing config file is created empty, so init just reads no
			// lines.
			fs = new FileStream(ConfigPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
			sr = new StreamReader(fs);
		}
		return sr;
	}

	public void init()
	{
		ConfigInfo.Clear();
		sr = GetFileStreamReader();
		while (!sr.EndOfStream)
		{
			string line = sr.ReadLine();
			// A limit of two parts keeps later colons in the value, e.g. "a:b:c" gives key "a" and
			// value "b:c". Lines without a colon are skipped.
			string[] parts = line.Split(new char[] { ':' }, 2);
			if (parts.Length == 2)
			{
				// Dictionary.Add throws if the file repeats a key, unlike SetEx, which overwrites.
				ConfigInfo.Add(parts[0], parts[1]);
			}
		}
	}

	public string this[string key]
	{
		get
		{
			return GetValue(key);
		}
		set
		{
			Add(key, value);
		}
	}

	public string GetValue(string key)
	{
		// The key is prefixed with UserKey: UserKey "u1" with key "vol" reads entry "u1vol".
		key = UserKey + key;
		return GetEx(key);
	}

	public void Add(string key, string v)
	{
		key = UserKey + key;
		SetEx(key, v);
	}

	public void SetEx(string key, string v)
	{
		if (ConfigInfo.ContainsKey(key))
		{
			ConfigInfo[key] = v;
		}
		else
		{
			ConfigInfo.Add(key, v);
		}
	}

	public string GetEx(string key)
	{
		if (!ConfigInfo.ContainsKey(key))
		{
			// A missing key yields null rather than throwing.
			return null;
		}
		return ConfigInfo[key];
	}

	public void Save()
	{
		lock (this)
		{
			if (fs == null)
			{
				GetFileStreamReader();
			}
			// Truncating first keeps bytes of a longer old file from surviving past the new
			// content.
			fs.SetLength(0);

			if (saver_str.Length > 0)
			{
				saver_str.Remove(0, saver_str.Length);
			}
			foreach (KeyValuePair<string, string> pair in ConfigInfo)
			{
				// Each entry becomes one "key:value" line, the format init parses back.
				saver_str.Append(pair.Key).Append(":").Append(pair.Value).Append("\n");
			}

			byte[] data = Encoding.UTF8.GetBytes(saver_str.ToString());
			fs.Write(data, 0, data.Length);
			// Both objects are closed and nulled, so the next Save or GetFileStreamReader opens a
			// fresh handle.
			fs.Close();
			fs = null;
			sr.Close();
			sr = null;
		}
	}

	public void OnDestroy()
	{
		Save();
	}

	public void SaveFile(string FileName, string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return;
		}

		FileStream stream = new FileStream(Codes.FileUtil.GetWritePath(FileName), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
		stream.SetLength(0);
		byte[] data = Encoding.UTF8.GetBytes(text);
		stream.Write(data, 0, data.Length);
		stream.Close();
	}

	public string LoadFile(string FileName)
	{
		// OpenOrCreate makes a missing file load as an empty string and creates it on disk.
		FileStream stream = new FileStream(Codes.FileUtil.GetWritePath(FileName), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
		StreamReader reader = new StreamReader(stream, Encoding.UTF8);
		string text = reader.ReadToEnd();
		stream.Close();
		reader.Close();
		return text;
	}
}
