/*
 * Covers ConfigManager saving and reloading and its user-key prefix, Lang strings per language,
 * SystemTime conversions and scale, the choice between write path and package in Codes.FileUtil,
 * and the layout of WriteBuffer and ReadBuffer.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Xunit;

// Config, language strings, time, file helpers, and the socket frames' buffers.
public class SettingsTests : TestEnv
{
	[Fact]
	public void ConfigSavesToWritePathAndReloads()
	{
		var cm = new ConfigManager();
		cm.init();
		// With an empty UserKey, keys are stored without a prefix.
		ConfigManager.UserKey = "";
		cm["sZipKey"] = "abc";
		cm["server"] = "127.0.0.1:9100";
		cm.Save();
		// Saved as "key:value" lines in td_config.cfg under the write path.
		Assert.Contains("sZipKey:abc", File.ReadAllText(Path.Combine(Persistent, "td_config.cfg")));
		// A change made after Save is not on disk: the reload still reads "abc".
		cm.SetEx("sZipKey", "changed");
		var again = new ConfigManager();
		again.init();
		Assert.Equal("abc", again.GetValue("sZipKey"));
		Assert.Equal("127.0.0.1:9100", again.GetValue("server"));
		again.SaveFile("notes.txt", "héllo");
		Assert.Equal("héllo", again.LoadFile("notes.txt"));
	}

	[Fact]
	public void ConfigUserKeyPrefixesOnlyTheUserForms()
	{
		var cm = new ConfigManager();
		cm.init();
		ConfigManager.UserKey = "u7_";
		// Add stores the key as "u7_gold"; with the prefix cleared, GetValue misses it, while
		// GetEx finds it under the full name.
		cm.Add("gold", "5");
		ConfigManager.UserKey = "";
		Assert.Null(cm.GetValue("gold"));
		Assert.Equal("5", cm.GetEx("u7_gold"));
	}

	[Fact]
	public void LangStringsFollowTheLanguage()
	{
		int keep = Lang.lang;
		Lang.lang = (int)Lang.langType.EN;
		Assert.Equal("Connection failed. Please check network and try again.", Lang.str0003);
		Lang.lang = (int)Lang.langType.JP;
		Assert.StartsWith("ネットが接続されていません", Lang.str0003);
		Lang.lang = keep;
	}

	[Fact]
	public void TimestampsAndDatesRoundTripAndCountdownsStopAtZero()
	{
		long ms = SystemTime.DateToTimestamp(new[] { 2021, 3, 4, 5, 6, 7 });
		Assert.Equal(new float[] { 2021, 3, 4, 5, 6, 7 }, SystemTime.TimestampToDate(ms.ToString()));
		// 2 days, 3 h, 4 min, 5 s later gives {2, 3, 4, 5}; the reverse order clamps to zeros.
		long later = ms + ((2 * 24 + 3) * 3600 + 4 * 60 + 5) * 1000L;
		Assert.Equal(new float[] { 2, 3, 4, 5 }, SystemTime.TimestampDiff(ms.ToString(), later.ToString()));
		Assert.Equal(new float[] { 0, 0, 0, 0 }, SystemTime.TimestampDiff(later.ToString(), ms.ToString()));
		// Two hours ahead, less the time the test takes, gives 1 h 59 min, so index 1 reads 1.
		long future = (long)(DateTime.Now.AddHours(2) - new DateTime(1970, 1, 1).ToLocalTime()).TotalMilliseconds;
		Assert.Equal(1, SystemTime.NowDateDiff(future.ToString())[1]);
		// Unpausing sets the scale back to 1, not to the 2 set before.
		SystemTime.SetScale(2);
		SystemTime.Pause(true);
		Assert.Equal(0, SystemTime.TimeScale);
		SystemTime.Pause(false);
		Assert.Equal(1, SystemTime.TimeScale);
	}

	[Fact]
	public void ReadPathPrefersWritePathAndFallsBackToPackageUrl()
	{
		string streaming = Path.Combine(Persistent, "sa");
		Directory.CreateDirectory(streaming);
		Application.streamingAssetsPath = streaming;
		File.WriteAllText(Path.Combine(streaming, "a.txt"), "shipped");
		Assert.False(Codes.FileUtil.FileExistInWritePath("a.txt"));
		Assert.True(Codes.FileUtil.FileExistInPackage("a.txt"));
		string url = Codes.FileUtil.GetWWWReadPath("a.txt");
		Assert.StartsWith("file:///", url);
		Assert.Equal("shipped", new WWW(url).text);
		Codes.FileUtil.SaveByteFile(Codes.FileUtil.GetWritePath("a.txt"), Encoding.UTF8.GetBytes("downloaded"));
		Assert.Equal(Codes.FileUtil.GetWritePath("a.txt"), Codes.FileUtil.GetReadPath("a.txt"));
		Assert.Equal("downloaded", new WWW(Codes.FileUtil.GetWWWReadPath("a.txt")).text);
		// With false as the last argument, the existing file is left as "downloaded".
		Codes.FileUtil.SaveByteFile(Codes.FileUtil.GetWritePath("a.txt"), Encoding.UTF8.GetBytes("kept?"), false);
		Assert.Equal("downloaded", File.ReadAllText(Codes.FileUtil.GetWritePath("a.txt")));
		Assert.True(Codes.FileUtil.CreateFolder(Persistent + "/x/y/z"));
		// The digest is lowercase hex.
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Codes.FileUtil.GetFileMD5(Encoding.ASCII.GetBytes("abc")));
	}

	[Fact]
	public void UnZipByteReturnsTheLastEntryText()
	{
		var ms = new MemoryStream();
		using (var zip = new ZipOutputStream(ms) { IsStreamOwner = false })
			foreach (var (name, text) in new[] { ("a.txt", "first"), ("b.txt", "第二") })
			{
				zip.PutNextEntry(new ZipEntry(name));
				byte[] b = Encoding.UTF8.GetBytes(text);
				zip.Write(b, 0, b.Length);
			}
		// Of the two entries, only the text of the last, "b.txt", is returned.
		Assert.Equal("第二", Codes.FileUtil.UnZipByte(ms.ToArray()));
	}

	[Fact]
	public void BuffersRoundTripBigEndianLengthPrefixedValues()
	{
		var w = new WriteBuffer(64);
		w.WriteInt(258);
		w.WriteString("héllo");
		w.WriteByte(new byte[] { 9, 8 });
		byte[] data = w.GetBuffer();
		// 258 is 0x0102, written big-endian.
		Assert.Equal(new byte[] { 0, 0, 1, 2 }, data[..4]);
		var r = new ReadBuffer(data);
		Assert.Equal(258, r.ReadInt());
		Assert.Equal("héllo", r.ReadString());
		Assert.Equal(new byte[] { 9, 8 }, r.ReadByte());
		// The prefix claims 9 bytes but only 1 follows, so the read runs past the array.
		Assert.Throws<IndexOutOfRangeException>(() => new ReadBuffer(new byte[] { 0, 0, 0, 9, 1 }).ReadString());
	}
}
