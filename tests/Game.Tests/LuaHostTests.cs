/*
 * Boots LuaManager with a start script whose main registers a pack callback; that callback calls
 * bound C# classes and stores the results in the global result. Boot writes the pack, boots, then
 * polls for result. The tests check those values, then check that hidden members read as nil and
 * that C# exceptions come back to pcall as errors.
 */
using SLua;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// LuaManager boots SLua with every binder of BindCustom, loads the encrypted start script and a pack, and Lua reaches the C# classes.
public class LuaHostTests : TestEnv
{
	/// <summary>
	/// require('util') resolves from the pack that Boot writes before booting.
	/// </summary>
	const string Supdate = @"
function main()
  LuaManager.GetInstance():AddPack('_', function(name)
    local r = { pack = name, twice = require('util').twice(21) }
    r.str = Lang.str0003
    r.hour = SystemTime.MilliSecondToHour(3 * 3600 * 1000 + 5)
    local cfg = ConfigManager.GetInstance()
    cfg:SetEx('k', 'v')
    r.cfg = cfg:GetEx('k')
    local pu = PatcherUpdate.GetInstance()
    pu.ServerRootUrl = 'http://patch'
    r.root = pu.ServerRootUrl
    GameMain.TD_LOD = ShaderLod.LEVEL_OF_DETAIL.HIGH
    local w = GameObjectWraper.Find('FileUpdateUI')
    w:SetRotate(0, 90, 0)
    r.euler = w:GetAngles()
    w:SetRotate(0, 0, 0, 1)
    keys = {}
    GameMain.KeyCallBack = function(k) keys[#keys + 1] = k end
    r.loader = D3SceneManager.GetLoader
    r.ok, r.err = pcall(Codes.FileUtil.SaveByteFile, 'no-folder', 'x')
    result = r
  end)
end";

	static LuaTable Boot()
	{
		LuaFiles.WritePack("_", ("util", "return { twice = function(x) return 2 * x end }"));
		LuaTest.Boot(Supdate);
		// Loading the pack takes frames; if result never appears within 30 frames, this returns
		// null and NotNull fails.
		for (int i = 0; i < 30 && LuaTest.Get("result") == null; i++) Frames(1);
		return LuaTest.Get("result") as LuaTable;
	}

	[Fact]
	public void StartScriptAndPackReachTheBoundClasses()
	{
		var r = Boot();
		Assert.NotNull(r);
		Assert.Equal("_", r["pack"]);
		Assert.Equal(42.0, r["twice"]);
		Assert.Equal(Lang.str0003, r["str"]);
		Assert.Equal(3.0, r["hour"]);
		Assert.Equal("v", r["cfg"]);
		Assert.Equal("http://patch/and", r["root"]);
		Assert.Equal(ShaderLod.LEVEL_OF_DETAIL.HIGH, GameMain.TD_LOD);
		// The euler angles were read after SetRotate(0, 90, 0); the four-argument SetRotate
		// afterwards leaves the rotation at identity.
		Assert.Equal(90.0, (double)((LuaTable)r["euler"])[2], 3);
		Assert.Equal(Quaternion.identity, GameObject.Find("FileUpdateUI").transform.rotation);
		// Calling the C# delegate runs the Lua function assigned to it, which appends 27 to keys.
		GameMain.KeyCallBack(27);
		Assert.Equal(27.0, ((LuaTable)LuaManager.luaState["keys"])[1]);
	}

	[Fact]
	public void HiddenMembersStayHiddenAndExceptionsBecomeLuaErrors()
	{
		var r = Boot();
		// GetLoader is not exposed, so Lua reads nil; SaveByteFile on 'no-folder' throws, and
		// pcall returns false with the message.
		Assert.Null(r["loader"]);
		Assert.Equal(false, r["ok"]);
		Assert.Contains("must be a non-negative", (string)r["err"]);
	}
}
