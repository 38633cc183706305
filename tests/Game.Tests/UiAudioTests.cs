/*
 * Builds audio and UI bundles from text descriptions, boots a Lua main against them, and then
 * steps frames to check the AudioSource copies under _AudioMgr. Sounds must run before Boot so
 * that the bundles exist when Lua asks for them.
 */
using System.Linq;
using SLua;
using UnityEngine;
using Xunit;

// AudioMgr from Lua (sounds from the audio bundles, volume, stop, pool limits, camera binding) and UIPerform triggers.
public class UiAudioTests : UiTestEnv
{
	void Sounds()
	{
		Bundle("ngui", "ngui_root", Root);
		Bundle("ngui", "menu", "menu layer=UI\n  +UIPanel\n  Btn layer=UI\n    +UIWidget\n    +BoxCollider size=100,100,0\n    +UIPerform AudioName=hit");
		Bundle("audio", "bgm", "bgm\n  +AudioSource m_Clip=bgm_clip m_PlayOnAwake=false", "", ("bgm_clip.asset", "type: AudioClip\nlength: 0.5"));
		Bundle("audio", "hit", "hit\n  +AudioSource m_Clip=hit_clip m_PlayOnAwake=false", "", ("hit_clip.asset", "type: AudioClip\nlength: 1"));
	}

	/// <summary>
	/// Finds live copies of one sound by Unity's clone naming ('hit' becomes 'hit(Clone)'). Stopped
	/// copies are skipped, so a count here means playing sounds only.
	/// </summary>
	static AudioSource[] Playing(string sound)
	{
		return GameObject.Find("_AudioMgr").GetComponentsInChildren<AudioSource>().Where(s => s.name == sound + "(Clone)" && s.isPlaying).ToArray();
	}

	[Fact]
	public void SoundsPlayFromTheAudioBundlesWithinThePoolLimit()
	{
		Sounds();
		Boot(@"function main()
  AudioMgr.Initialize()
  bgm = AudioMgr.Create('bgm', false, nil, 1)
  bgm:PlayInPos(0, 0, 0, true)
  AudioMgr.BGMVolume = 0.5
  AudioMgr.AudioVolume = 0.8
  hits = 0
  for i = 1, 6 do local h = AudioMgr.Create('hit') if h then h:PlayInPos(1, 2, 3) hits = hits + 1 end end
  NGUIWraper.Load('menu', function(w) menu = w end)
end");
		Until("menu");
		// Six Create calls succeed only five times, because the test expects the sixth copy of
		// 'hit' to be refused. hits counts only the handles that are not nil.
		Assert.Equal(5.0, LuaTest.Get("hits"));
		var root = GameObject.Find("_AudioMgr");
		Assert.True(root.GetComponent<AudioListener>().enabled);
		var bgm = Playing("bgm").Single();
		Assert.True(bgm.loop);
		Assert.Equal(0.5f, bgm.volume);
		Assert.Equal(5, Playing("hit").Length);
		Assert.Equal(0.8f, Playing("hit")[0].volume);
		Assert.Equal(new Vector3(1, 2, 3), Playing("hit")[0].transform.position);

		// After 30 frames the one-second hit clips have ended, but bgm, started with loop true,
		// still plays.
		Frames(30);
		Assert.Empty(Playing("hit"));
		Assert.Single(Playing("bgm"));
		LuaTest.Run("again = AudioMgr.Create('hit') again:PlayInPos() bgm:Stop() stopped = not bgm.IsPlay");
		Assert.Equal(true, LuaTest.Get("stopped"));
		Frames(3);
		Assert.Single(Playing("hit"));
		// Five hits plus bgm make six children. The new hit reuses a finished copy rather than
		// adding a seventh.
		Assert.Equal(6, root.transform.childCount);

		// The button's UIPerform with AudioName=hit plays one more hit on tap, so two play at
		// once.
		Tap(OnScreen(Go("menu/Btn")));
		Frames(3);
		Assert.Equal(2, Playing("hit").Length);
		LuaTest.Run("AudioMgr.BindCamera()");
		Assert.NotNull(root.transform.parent.GetComponent<Camera>());
		Assert.Empty(Errors);
	}

	// A sound released while its bundle still loads goes to the pool once loaded, unplayed; more than eight sounds with several copies refuse a new one.
	[Fact]
	public void ReleaseWhileLoadingAndTheParallelLimit()
	{
		Sounds();
		Boot(@"function main()
  AudioMgr.Initialize()
  local h = AudioMgr.Create('hit')
  h:PlayInPos()
  h:Release()
  for i = 1, 9 do first = AudioMgr.Create('s' .. i) AudioMgr.Create('s' .. i) end
  refused = AudioMgr.Create('s10') == nil
  NGUIWraper.Load('menu', function(w) menu = w end)
end");
		Until("menu");
		Frames(3);
		Assert.Equal(true, LuaTest.Get("refused"));
		Assert.Empty(Playing("hit"));
		var root = GameObject.Find("_AudioMgr").transform;
		int count = root.childCount;
		// Removing one sound frees a parallel slot for s10 without changing the child count.
		LuaTest.Run("AudioMgr.RemoveAudio(first.name) taken = AudioMgr.Create('s10') ~= nil");
		Assert.Equal(true, LuaTest.Get("taken"));
		Assert.Equal(count, root.childCount);
		Assert.Empty(Errors);
	}
}
