/*
 * Checks RT3DModelShow, which gives each shown actor a layer from a pool, a camera named
 * _S3DContent_ plus the slot number, and a render texture on a UITexture. The Buffer widget, which
 * is not a UITexture, ends up with a camera that has no target. The other tests create Rt3DModel
 * cameras from C# and then drive them from Lua by slot number through NGUIWraper, with S3DRelease
 * removing them.
 */
using SLua;
using UnityEngine;
using Xunit;

// 3D models in the UI: RT3DModelShow (layer pool, camera, render texture), its release, SpinWithMouse, and the Rt3DModel calls.
public class UiModelTests : UiTestEnv
{
	const string Show = @"
show layer=UI
  +UIPanel
  Model
    +UITexture
    +SpinWithMouse
  Buffer
    +UIWidget
  Spin
    +SpinWithMouse";

	[Fact]
	public void ModelsShowThroughTheirOwnLayerAndCamera()
	{
		Bundle("ngui", "ngui_root", Root);
		Bundle("ngui", "show", Show);
		Bundle("actor", "hero", "hero\n  body\n    +MeshRenderer");
		Boot(@"function main()
  ActorWraper.Create('hero', 1, function(a) hero = a end)
  ActorWraper.Create('hero', 1, function(a) hero2 = a end)
  NGUIWraper.Load('show', function(w) show = w end)
end");
		Until("hero"); Until("hero2"); Until("show");
		// Slot 1 takes layer Actor2, with its camera at 0,1,-5 and a 256×128 texture. Slot 2 takes
		// Actor3 and an orthographic camera.
		LuaTest.Run(@"
show:Find('Model'):AddShowActor(hero, 0, 1, -5, 30, 0.1, 50, 1, 256, 128, false, false)
show:Find('Buffer'):AddShowActor(hero2, 0, 1, -5, 30, 0.1, 50, 2, 64, 64, true, true)
show:Find('Spin'):SetSpinMouseTarget(hero2)");
		var cam = GameObject.Find("_S3DContent_1").GetComponent<Camera>();
		GameObject model = ((ActorWraper)LuaTest.Get("hero")).GetObject, model2 = ((ActorWraper)LuaTest.Get("hero2")).GetObject;
		Assert.Equal(LayerMask.NameToLayer("Actor2"), model.transform.Find("hero(Clone)/body").gameObject.layer);
		Assert.Equal(LayerMask.GetMask("Actor2"), cam.cullingMask);
		Assert.Equal(new Vector3(0, 1, -5), cam.transform.position);
		var rt = (RenderTexture)Go("show/Model").GetComponent<UITexture>().mainTexture;
		Assert.Same(rt, cam.targetTexture);
		Assert.Equal(128, rt.height);
		var cam2 = GameObject.Find("_S3DContent_2").GetComponent<Camera>();
		Assert.Equal(LayerMask.GetMask("Actor3"), cam2.cullingMask);
		Assert.True(cam2.orthographic);
		Assert.Null(cam2.targetTexture);

		// A drag of +20 in x turns the model to 350 degrees and -20 turns the other to 10, so the
		// spin runs opposite to the drag.
		UICamera.Notify(Go("show/Model"), "OnDrag", new Vector2(20, 0));
		Assert.Equal(350f, model.transform.localEulerAngles.y, 2);
		UICamera.Notify(Go("show/Spin"), "OnDrag", new Vector2(-20, 0));
		Assert.Equal(10f, model2.transform.localEulerAngles.y, 2);

		// Releasing slot 1 destroys its camera and puts Actor2 at the end of the pool, after
		// Actor4 to Actor6, so the next AddShowActor takes Actor4.
		LuaTest.Run("show:Find('Model'):ReleaseModel()");
		Assert.True(GameObject.Find("_S3DContent_1") == null);
		Assert.Equal(new[] { "Actor4", "Actor5", "Actor6", "Actor2" }, RT3DModelShow.LayerPool);
		LuaTest.Run("show:Find('Model'):AddShowActor(hero, 0, 1, -5, 30, 0.1, 50, 1, 256, 128, false, false)");
		Assert.Equal(LayerMask.GetMask("Actor4"), GameObject.Find("_S3DContent_1").GetComponent<Camera>().cullingMask);
		// Releasing the whole panel also returns slot 2's layer, which brings the pool to five.
		LuaTest.Run("show:Release()");
		Frames(1);
		Assert.Equal(5, RT3DModelShow.LayerPool.Count);
		Assert.Empty(Errors);
	}

	// Nothing in the project creates Rt3DModel's cameras (its AddActor has no caller): the engine side makes one here, then Lua drives it.
	[Fact]
	public void Rt3DModelCallsDriveItsCamera()
	{
		Bundle("ngui", "ngui_root", Root);
		Boot();
		// Slot 1 is created directly from C#, and eff is attached to it so that DelShowEffect(1)
		// can destroy it by the next frame.
		Rt3DModel.AddActor(null, new Vector3(0, 2, -8), 40, 0.3f, 60, 1, 128, 128, true);
		var eff = new GameObject("eff");
		Rt3DModel.Set_comineff(eff, 1);
		LuaTest.Run(@"
NGUIWraper.SetOrthographicSize(2.5, 1)
NGUIWraper.MoveTarget(1, 0, 0, 1)
angles = NGUIWraper.RotateRtTarget(0, 30, 0, 1)
NGUIWraper.DelShowEffect(1)");
		var rtc = Rt3DModel.GetRTCameraObj(1);
		Assert.Equal(2.5f, rtc.cameraObject.GetComponent<Camera>().orthographicSize);
		Assert.Equal(LayerMask.GetMask("Actor2"), rtc.cameraObject.GetComponent<Camera>().cullingMask);
		// RotateRtTarget returns the angles as a Lua table, where index 2 is the y angle, 30.
		Assert.Equal(30.0, (double)((LuaTable)LuaTest.Get("angles"))[2], 3);
		Assert.Equal(new Vector3(1, 0, 0), rtc.lookTarget.transform.position);
		Frames(1);
		Assert.True(eff == null);
		LuaTest.Run("NGUIWraper.S3DRelease()");
		Frames(1);
		Assert.True(rtc.cameraObject == null);
		Assert.True(GameObject.Find("_S3DContent_1") == null);
	}

	[Fact]
	public void Rt3DModelSlotsComeInOrderKeepTheirTargetAndAreMadeAgainWhole()
	{
		Bundle("ngui", "ngui_root", Root);
		Boot();
		// Adding to slot 2 while slot 1 is empty creates no _S3DContent_2 camera.
		Rt3DModel.AddActor(null, Vector3.zero, 40, 0.3f, 60, 2, 64, 64, false);
		Assert.True(GameObject.Find("_S3DContent_2") == null);
		var first = Rt3DModel.Get_CameraObj(Vector3.zero, 40, 0.3f, 60, 1, 64, 64, false);
		Frames(1);
		LuaTest.Run("NGUIWraper.MoveTarget(1, 0, 0, 1)");
		var look = Rt3DModel.GetRTCameraObj(1).lookTarget;
		Assert.True(look != null);
		Assert.Equal(new Vector3(1, 0, 0), look.transform.position);
		// Asking for slot 1 again destroys the earlier camera and its look target, so both old
		// references compare equal to null after a frame.
		var again = Rt3DModel.Get_CameraObj(Vector3.zero, 40, 0.3f, 60, 1, 64, 64, false);
		Frames(1);
		Assert.True(first == null && look == null);
		Assert.NotNull(again.GetComponent<Camera>());
		// The camera object is destroyed outside Rt3DModel, yet SetOrthographicSize on slot 1 is
		// expected to find a working camera again.
		Object.Destroy(again); Frames(1);
		LuaTest.Run("NGUIWraper.SetOrthographicSize(2.5, 1)");
		Assert.Equal(2.5f, Rt3DModel.GetRTCameraObj(1).cameraObject.GetComponent<Camera>().orthographicSize);
		LuaTest.Run("NGUIWraper.S3DRelease()");
	}
}
