using System.IO;
using System.Security.Cryptography;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Builds script files as the editor's script build would: AES-ECB/PKCS7 with LuaBuildSetting's password.
public static class LuaFiles
{
	public static byte[] Encrypt(byte[] plain)
	{
		using (var aes = Aes.Create())
		{
			aes.Key = Encoding.ASCII.GetBytes(LuaBuildSetting.Instance.Password);
			return aes.EncryptEcb(plain, PaddingMode.PKCS7);
		}
	}

	// luascripts/<name>.ls in the write path
	public static void WriteScript(string name, string source)
	{
		Codes.FileUtil.SaveByteFile(Codes.FileUtil.GetWritePath("luascripts/" + name + ".ls"), Encrypt(Encoding.UTF8.GetBytes(source)));
	}

	// luascripts/<pack>.s in the write path: a bundle (zip, its name in the comment) of text assets
	public static void WritePack(string pack, params (string name, string source)[] files)
	{
		var ms = new MemoryStream();
		using (var zip = new ZipOutputStream(ms) { IsStreamOwner = false })
		{
			zip.SetComment(pack);
			foreach (var f in files)
			{
				zip.PutNextEntry(new ZipEntry(f.name + ".lua"));
				byte[] b = Encoding.UTF8.GetBytes(f.source);
				zip.Write(b, 0, b.Length);
			}
		}
		Codes.FileUtil.SaveByteFile(Codes.FileUtil.GetWritePath("luascripts/" + pack + ".s"), Encrypt(ms.ToArray()));
	}
}

// Boots the client's Lua host as the program does (LoginScene, LuaManager, the encrypted start script) and runs snippets in it.
public static class LuaTest
{
	/// <summary>Loads LoginScene, writes supdate.ls with the given source (it must define main) and steps frames until main has run.</summary>
	public static void Boot(string supdate = "function main() end")
	{
		SceneManager.LoadScene("LoginScene");
		LuaFiles.WriteScript("supdate", supdate + "\nlocal _main = main\nfunction main() _main() __booted = true end");
		LuaManager.GetInstance();
		for (int i = 0; i < 60 && Get("__booted") == null; i++) PlayerLoop.Step(1 / 30f);
		Assert.NotNull(Get("__booted"));
	}

	/// <summary>Runs Lua source in the client's state; a Lua error fails the test with its message.</summary>
	public static void Run(string code)
	{
		var lua = KeraLua.Lua.FromIntPtr(LuaManager.luaState.L);
		if (lua.DoString(code)) { string e = lua.ToString(-1); lua.Pop(1); throw new System.Exception(e); }
	}

	/// <summary>A global by dotted path (LuaTable, LuaFunction, double, string, bool or a C# object), or null.</summary>
	public static object Get(string path) { return LuaManager.luaState == null ? null : LuaManager.luaState[path]; }
}
