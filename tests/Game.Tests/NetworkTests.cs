/*
 * Opens a NetWraper connection from Lua with a shared AES key, against a GameServer, a raw
 * TcpListener or a port with no listener. Each received frame is decrypted and passed to the Lua
 * dispatch_msg, which appends it to msgs. Because the socket works on other threads, Until polls
 * with real sleeps between frame steps. Also covers JsonLua table/JSON conversion and Lua logging.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Core.Framework;
using SLua;
using StandInServer;
using UnityEngine;
using Xunit;

// The game connection, the JSON bridge, logging: from Lua through the binding.
public class NetworkTests : TestEnv
{
	/// <summary>
	/// 16 ASCII characters give a 128-bit AES key, used by the server, NetWraper.Create and Frame
	/// alike.
	/// </summary>
	const string Key = "0123456789abcdef";

	// msgs[i].field, as dispatch_msg stored it
	static object Msg(int i, string field = null)
	{
		var t = ((LuaTable)LuaTest.Get("msgs"))[i] as LuaTable;
		// Null until the i-th message arrives, which lets Until poll on it.
		return t == null || field == null ? t : t[field];
	}

	// steps frames until done, for at most 10 seconds of real time (the socket works on other threads)
	static void Until(Func<bool> done)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		// The final assertion fails the test once 10 seconds pass without done.
		while (!done() && clock.Elapsed.TotalSeconds < 10) { Thread.Sleep(5); PlayerLoop.Step(1 / 30f); }
		Assert.True(done());
	}

	static void Connect(int port, string host = "127.0.0.1")
	{
		LuaTest.Boot();
		NetManager.GetInstance();
		LuaTest.Run(@"
msgs = {}
function dispatch_msg(t) msgs[#msgs + 1] = t end
net = NetWraper.Create('" + Key + @"')
net:SetConnectCallBack(function() connected = true end)
net:SetConnectFailCallBack(function() failed = true end)
net:SetCloseCallBack(function() closed = true end)
net:Connect('" + host + "', " + port + ")");
	}

	[Fact]
	public void LuaSendsThroughTheServerAndSeesItClose()
	{
		using (var server = new GameServer(0, Key))
		{
			Connect(server.Port);
			Until(() => LuaTest.Get("connected") != null);
			// The sent table returns from the server as msgs[1], with its list and nested sub
			// table intact.
			LuaTest.Run("net:Send({ mi = 100002, name = 'hi', list = { 1, 2, 3 }, sub = { a = 'b' } }) up = net:IsConneted()");
			Until(() => Msg(1) != null);
			Assert.Equal(true, LuaTest.Get("up"));
			Assert.Equal("hi", Msg(1, "name"));
			Assert.Equal(3.0, ((LuaTable)Msg(1, "list"))[3]);
			Assert.Equal("b", ((LuaTable)Msg(1, "sub"))["a"]);
			// Closing the server side fires the close callback and leaves IsConneted false.
			server.DropClients();
			Until(() => LuaTest.Get("closed") != null);
			Assert.False(((NetWraper)LuaTest.Get("net")).IsConneted());
		}
	}

	[Theory]
	[InlineData("127.0.0.1")]
	[InlineData("localhost")]
	public void ConnectingToNothingCallsTheFailCallback(string host)
	{
		// Port 0 picks a free port; stopping the listener leaves nothing there, so the connect
		// must fail, whether given by address or by name.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Connect(port, host);
		Until(() => LuaTest.Get("failed") != null);
		Assert.Null(LuaTest.Get("connected"));
	}

	/// <summary>
	/// One wire frame: the AES-ECB/PKCS7 body behind the buffer's 4-byte length prefix, hence the
	/// extra 4 bytes.
	/// </summary>
	static byte[] Frame(string json)
	{
		byte[] body;
		using (var aes = Aes.Create()) { aes.Key = Encoding.ASCII.GetBytes(Key); body = aes.EncryptEcb(Encoding.UTF8.GetBytes(json), PaddingMode.PKCS7); }
		var w = new WriteBuffer(body.Length + 4);
		w.WriteByte(body);
		return w.GetBuffer();
	}

	[Fact]
	public void FramesSplitOverReadsOrMergedInOneReadAllArrive()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Connect(((IPEndPoint)listener.LocalEndpoint).Port);
		using (var client = listener.AcceptTcpClient())
		{
			Until(() => LuaTest.Get("connected") != null);
			var s = client.GetStream();
			// The merged write is all of a plus the first 5 bytes of b, that is b's length prefix
			// and one body byte, so only message 1 can complete.
			byte[] a = Frame("{\"n\":1}"), b = Frame("{\"n\":2,\"t\":\"ネット\"}"), c = Frame("{\"n\":3}");
			var merged = new byte[a.Length + 5];
			a.CopyTo(merged, 0);
			Array.Copy(b, 0, merged, a.Length, 5);
			s.Write(merged, 0, merged.Length);
			Until(() => Msg(1) != null);
			// Extra time and frames show that the partial frame is held back, not dispatched.
			Thread.Sleep(50);
			Frames(3);
			Assert.Null(Msg(2));
			// The rest of b and all of c arrive in a single write, so one read has to yield two
			// frames.
			var rest = new byte[b.Length - 5 + c.Length];
			Array.Copy(b, 5, rest, 0, b.Length - 5);
			c.CopyTo(rest, b.Length - 5);
			s.Write(rest, 0, rest.Length);
			Until(() => Msg(3) != null);
			// Lua numbers come back as doubles; the Japanese text checks UTF-8 through the cipher.
			Assert.Equal(new object[] { 1.0, 2.0, "ネット", 3.0 }, new[] { Msg(1, "n"), Msg(2, "n"), Msg(2, "t"), Msg(3, "n") });
		}
		listener.Stop();
	}

	[Fact]
	public void JsonRoundTripsANestedTableAndReportsUnlistedTypes()
	{
		LuaTest.Boot();
		// LuaToJson reads the table on top of the Lua stack, hence GetGlobal before it and Pop
		// after.
		LuaTest.Run("function dispatch_msg(t) got = t end t = { name = 'n', nums = { 1, 2.5, 3 }, sub = { deep = { x = 'y' } } }");
		var lua = KeraLua.Lua.FromIntPtr(LuaManager.luaState.L);
		lua.GetGlobal("t");
		string json = JsonLua.GetInstance().LuaToJson();
		lua.Pop(1);
		JsonLua.GetInstance().JasonToLua(json, true);
		Assert.Equal("n", LuaTest.Get("got.name"));
		Assert.Equal(2.5, ((LuaTable)LuaTest.Get("got.nums"))[2]);
		Assert.Equal("y", LuaTest.Get("got.sub.deep.x"));
		JsonLua.GetInstance().JasonToLua("{\"flag\":true}", true);
		// A JSON boolean is not converted; its value becomes the error string instead.
		Assert.Equal("jason parse error: System.Boolean is not matched", LuaTest.Get("got.flag"));
		// Null entries do not shift the array: 3 stays at index 3.
		JsonLua.GetInstance().JasonToLua("{\"a\":null,\"b\":[1,null,3],\"c\":\"x\"}", true);
		Assert.Equal("x", LuaTest.Get("got.c"));
		Assert.Equal(3.0, ((LuaTable)LuaTest.Get("got.b"))[3]);
		LuaTest.Run("function dispatch_msg(...) n = select('#', ...) end t = { 5, 6, name = 'n' }");
		// Without the second argument, dispatch_msg is called with no arguments, so n is 0.
		JsonLua.GetInstance().JasonToLua("{}");
		Assert.Equal(0.0, LuaTest.Get("n"));
		lua.GetGlobal("t");
		json = JsonLua.GetInstance().LuaToJson();
		lua.Pop(1);
		// A mixed table's array entries are written under string keys, such as "2":6.
		Assert.Contains("\"2\":6", json);
	}

	[Fact]
	public void LuaLogsReachTheConsoleLog()
	{
		LuaTest.Boot();
		string seen = null;
		// Only warnings are kept, and TDDebug.Warn logs at that level.
		Action<string, LogType> grab = (m, t) => { if (t == LogType.Warning) seen = m; };
		Debug.logged += grab;
		LuaTest.Run("TDDebug.Warn('from lua')");
		Debug.logged -= grab;
		Assert.Equal("from lua", seen);
	}
}
