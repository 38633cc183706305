using System.IO;
using System.Security.Cryptography;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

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
