/*
 * Exercises the strategy camera behind CameraWraper, the orbit cameras MobileSimpleRpgCamera and
 * SimpleRpgCamera, and CameraManager by running Lua, faking touches and stepping frames. Load
 * places a large ground collider and sets up the strategy camera. CamPos reads the camera position
 * back through Lua. The tests check drags, pinch zoom, smooth moves and centring, spring-back from
 * the soft border, shake, child camera and light. For the other cameras they check follow
 * distance, angle limits, zoom animation, vibration and look-at.
 */
using SLua;
using UnityEngine;
using Xunit;

// The strategy camera (CameraWraper/GameCamera), the orbit cameras and CameraManager, driven by Lua and a player's fingers.
public class CameraTests : WorldEnv
{
	/// <summary>
	/// A 1000 x 1 x 1000 box on the Ground layer centred at y -0.5, so its top face is at y 0,
	/// where centring rays land.
	/// </summary>
	const string Ground = "ground layer=Ground pos=0,-0.5,0\n  +BoxCollider size=1000,1,1000\n";

	// A camera 20 up and 20 back looking 45 degrees down at the origin; the map 20 x 20 around the origin, soft border 4.
	void Load()
	{
		Boot();
		Place(Ground);
		LuaTest.Run(@"CameraWraper.LoadCamera()
			CameraWraper.InitCamreaFOV(40); CameraWraper.InitPos(0, 20, -20); CameraWraper.InitRoat(45, 0, 0)
			CameraWraper.Initclamp(20, 20); CameraWraper.CenterPos(0, 0); CameraWraper.SoftBorder(4)
			CameraWraper.GetCameraObject():SetPos(0, 20, -20)");
		Frames(1);
	}

	/// <summary>
	/// The position comes back as a 1-based Lua array and is read element by element.
	/// </summary>
	static Vector3 CamPos() { LuaTest.Run("__c = CameraWraper.GetCameraPos()"); return new Vector3((float)Num("__c[1]"), (float)Num("__c[2]"), (float)Num("__c[3]")); }

	[Fact]
	public void LoadConfigureDragPinchMoveCentreShakeAndLight()
	{
		Load();
		var cam = GameCamera.mainCamera;
		// After LoadCamera, the GameCamera's camera is the one Camera.main returns.
		Assert.Same(Camera.main, cam);
		Assert.Equal(40.0, Num("CameraWraper.GetFov()"));
		Near(new Vector3(0, 20, -20), CamPos());

		// one finger drags the map: the camera moves against the finger
		Finger(TouchPhase.Moved, new Vector2(640, 360)); Frames(1);
		// Moving the finger from y 360 down to 300 moves the camera toward +z, against the drag.
		Finger(TouchPhase.Moved, new Vector2(640, 300)); Frames(1);
		Assert.True(CamPos().z > -20);
		// Touch and mouse are released and 30 frames pass so the drag has ended before the zoom
		// part.
		Input.SetTouches(); Input.SetMouseButton(0, false, Vector3.zero); Frames(30);

		// two fingers spread: the view narrows a degree a frame, down to the zoom limit
		LuaTest.Run("CameraWraper.SetZoom(true, 2, 5)");
		// Each frame the two fingers spread 40 pixels further apart. After five frames fov is 38,
		// two degrees below the starting 40.
		for (int i = 0; i < 5; i++)
		{
			Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(600 - 20 * i, 360) }, new Touch { fingerId = 1, phase = TouchPhase.Moved, position = new Vector2(680 + 20 * i, 360) });
			Frames(1);
		}
		Assert.Equal(38f, cam.fieldOfView);
		Input.SetTouches();

		// The arrival callback runs exactly once for the move from (0,20,-20) to (4,20,-16) over
		// 0.1 s.
		LuaTest.Run(@"CameraWraper.SetOutSmoothMove({0, 20, -20}, {4, 20, -16}, 0.1, function() arrived = (arrived or 0) + 1 end)
			moving = CameraWraper.BisMove()");
		Frames(40);
		Assert.Equal(1.0, Num("arrived"));
		Near(new Vector3(4, 20, -16), CamPos());
		// Centring on (10,0,10) leaves the camera at (10,20,-10). At height 20 and 45 degrees
		// down, the camera sits 20 behind the point along z.
		LuaTest.Run("CameraWraper.SMCameraCenter(10, 0, 10, 0.1, function() centred = true end, 'Ground')");
		Frames(40);
		Assert.Equal(true, Lua("centred"));
		Near(new Vector3(10, 20, -10), CamPos());
		// CameraCenter moves the camera at once, without stepping frames.
		LuaTest.Run("CameraWraper.CameraCenter(0, 0, 0)");
		Near(new Vector3(0, 20, -20), CamPos());
		// After SmootOriginsMove its callback has fired, and the camera is still at the point
		// MomentMove set.
		LuaTest.Run("CameraWraper.MomentMove({2, 20, -20}); CameraWraper.SmootOriginsMove(0, 0, function() origins = true end)");
		Frames(10);
		Assert.Equal(true, Lua("origins"));
		Near(new Vector3(2, 20, -20), CamPos());
		// CameraOriginsMove returns 1 with a negative second value for x -15, past the map edge,
		// and 0 for a point near the centre.
		LuaTest.Run("edge = CameraWraper.CameraOriginsMove(-15, 0, -5, 400, 200); mid = CameraWraper.CameraOriginsMove(2.1, 0, 0.1, 400, 200)");
		Assert.Equal(1.0, Num("edge[1]"));
		Assert.True(Num("edge[2]") < 0);
		Assert.Equal(0.0, Num("mid[1]"));

		// SetSmoothFov ends at its second value, 50.
		LuaTest.Run("CameraWraper.SetSmoothFov(30, 50, 0.05)");
		Frames(30);
		Assert.Equal(50f, cam.fieldOfView);

		// The shake moves the viewport rect off the full screen, and the rect is back to full
		// within another ten frames.
		LuaTest.Run("CameraWraper.SetShakeInfo(3, 0.2, 3); CameraWraper.SetShakeType()");
		Frames(2);
		Assert.NotEqual(new Rect(0, 0, 1, 1), cam.rect);
		Frames(10);
		Assert.Equal(new Rect(0, 0, 1, 1), cam.rect);

		// Opening the child camera activates child_camaera, and SetChildCenter sets its local z to
		// 20.
		LuaTest.Run("CameraWraper.OpenChildCamera(); CameraWraper.SetChildCenter({0, 0, 0})");
		var child = cam.transform.Find("child_camaera");
		Assert.True(child.gameObject.activeSelf);
		Assert.Equal(20f, child.localPosition.z);
		// CreateLight makes awake_road_light. One frame after DestoryLight and DestoryCamera, both
		// it and GameCamera are gone.
		LuaTest.Run("CameraWraper.CloseChildCamera(); light = CameraWraper.CreateLight()");
		Assert.False(child.gameObject.activeSelf);
		Assert.NotNull(GameObject.Find("awake_road_light"));
		LuaTest.Run("CameraWraper.DestoryLight(light); CameraWraper.DestoryCamera()");
		Frames(1);
		Assert.Null(GameObject.Find("awake_road_light"));
		Assert.Null(GameObject.Find("GameCamera"));
	}

	[Fact]
	public void DragStopsAtTheSoftBorderAndSpringsBackInsideTheMap()
	{
		Load();
		// Dragging from x 1200 to 0 in 100-pixel steps pushes the target past the map half-width
		// of 10 into the soft border, where it stops at 14 = 10 + 4.
		Finger(TouchPhase.Moved, new Vector2(1200, 360)); Frames(1);
		for (int x = 1100; x >= 0; x -= 100) { Finger(TouchPhase.Moved, new Vector2(x, 360)); Frames(1); }
		Assert.Equal(14f, GameCamera.cameraTarget.x, 3);
		Input.SetTouches(); Input.SetMouseButton(0, false, Vector3.zero);
		float most = 0;
		// After release the target never exceeds 14 and springs back to about 10, the map edge,
		// within 60 frames. The camera keeps its offset from the target.
		for (int i = 0; i < 60; i++) { Frames(1); most = Mathf.Max(most, GameCamera.cameraTarget.x); }
		Assert.True(most <= 14.001f);
		Assert.InRange(GameCamera.cameraTarget.x, 9.99f, 10.2f);
		Near(new Vector3(GameCamera.cameraTarget.x, 20, -20), CamPos());
	}

	[Fact]
	public void AMoveWithoutCallbackEndsAndCentringWithNoGroundAheadStaysPut()
	{
		Load();
		// CenterFollow with no callback still ends at (4,20,-16), and a later drag moves on from
		// there.
		LuaTest.Run("CameraWraper.CenterFollow(4, 0, 4, 0.05, 'Ground')");
		Frames(40);
		Near(new Vector3(4, 20, -16), CamPos());
		Finger(TouchPhase.Moved, new Vector2(640, 360)); Frames(1);
		Finger(TouchPhase.Moved, new Vector2(640, 300)); Frames(1);
		Assert.True(CamPos().z > -15.9f);
		Input.SetTouches(); Input.SetMouseButton(0, false, Vector3.zero); Frames(30);

		// With the ground destroyed, centring leaves the camera where it was. SMCameraCenter still
		// calls its callback, with a nil layer and with 'Ground'.
		Object.Destroy(GameObject.Find("ground")); Frames(1);
		var at = CamPos();
		LuaTest.Run("CameraWraper.CameraCenter(5, 0, 5)");
		Near(at, CamPos());
		foreach (var layer in new[] { "nil", "'Ground'" })
		{
			LuaTest.Run("done = nil; CameraWraper.SMCameraCenter(5, 0, 5, 0.05, function() done = true end, " + layer + ")");
			Frames(10);
			Assert.Equal(true, Lua("done"));
			Near(at, CamPos());
		}
	}

	[Fact]
	public void OrbitCamerasFollowOrbitZoomShakeAndHide()
	{
		// The MobileSimpleRpgCamera starts at distance 30 but is limited to maxDistance 12. The
		// requested 80 degree angle is limited to maxAngle 60.
		Boot();
		Place("target pos=0,0,0\n");
		Place("orbit\n  +Camera\n  +MobileSimpleRpgCamera zoomSmoothing=0\n");
		Place("desk\n  +Camera\n  +SimpleRpgCamera zoomSmoothing=0\n");
		LuaTest.Run(@"c = MobileSimpleRpgCamera.GetCamera(); t = GameObjectWraper.Find('target'):GetTransform()
			c.target = t; c.minDistance = 4; c.maxDistance = 12; c.distance = 30; c.minAngle = 0; c.maxAngle = 60
			c:SetCameraRotate(90, 80); c:SetTargetOffset(0, 1)
			d = SimpleRpgCamera.GetCamera(); d.target = t; d.distance = 6; d.allowRotation = false");
		Frames(1);
		var orbit = GameObject.Find("orbit").transform;
		// The distance is measured to the target raised by the y offset of 1.
		Assert.Equal(12f, Vector3.Distance(orbit.position, new Vector3(0, 1, 0)), 3);
		Assert.Equal(60.0, Num("c:GetCameraRotateY()"), 3);
		Assert.Equal(90.0, Num("c:GetCameraRotateX()"), 3);
		Assert.Equal(1.0, Num("c:GetTargetOffsetY()"));
		// With rotate X at 90, the orbit camera sits on the negative x side.
		Assert.True(orbit.position.x < 0);
		// SimpleRpgCamera with rotation off sits 6 behind the target on -z.
		Near(new Vector3(0, 0, -6), GameObject.Find("desk").transform.position);

		// one finger turns, two fingers pinch in to zoom out
		Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(700, 300), deltaPosition = new Vector2(100, 0) });
		Frames(1);
		// A 100-pixel horizontal one-finger drag turns rotate X from 90 to 130.
		Assert.Equal(130.0, Num("c:GetCameraRotateX()"), 3);
		LuaTest.Run("c.distance = 6");
		Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(600, 300), deltaPosition = new Vector2(50, 0) },
			new Touch { fingerId = 1, phase = TouchPhase.Moved, position = new Vector2(700, 300), deltaPosition = new Vector2(-50, 0) });
		// The fingers move 100 pixels closer together, a pinch in, and the distance grows from 6
		// to 7.
		Frames(1);
		Assert.Equal(7.0, Num("c.distance"), 3);
		Input.SetTouches();

		// PlayAnim(4, 10, 0.3) ends at distance 10 within 12 frames.
		LuaTest.Run("c:PlayAnim(4, 10, 0.3)");
		Frames(12);
		Assert.Equal(10.0, Num("c.distance"), 3);

		Frames(1);
		var rest = orbit.position;
		// The offsets lie within ±0.2 on each axis, so the largest distance from rest is at most
		// about 0.35 (√(3·0.2²)). Afterwards the VibrationCamera component is gone and the camera
		// is back at rest.
		LuaTest.Run("c:VibrationCamera({-0.2, -0.2, -0.2}, {0.2, 0.2, 0.2}, {3, 3, 3}, 0.3)");
		float most = 0;
		for (int i = 0; i < 5; i++) { Frames(1); most = Mathf.Max(most, Vector3.Distance(rest, orbit.position)); }
		Assert.InRange(most, 0.05f, 0.35f);
		Frames(10);
		Assert.Null(orbit.GetComponent<VibrationCamera>());
		Assert.Equal(rest, orbit.position);
		LuaTest.Run("c:SetActive(false)");
		Assert.False(orbit.gameObject.activeSelf);
	}

	[Fact]
	public void CameraManagerFollowsSwitchesBlendsAndShakes()
	{
		// CameraManager is used here without Boot.
		var target = new GameObject("hero").transform;
		var cm = CameraManager.GetInstance();
		Frames(1);
		cm.lookTarget = target;
		// With yAngle 30 and distance 10, the camera ends 10 back along the rotated -z axis and 1
		// above the target, facing along that rotation.
		cm.SmoothSwitch(new CameraData { distance = 10, xAngle = 0, yAngle = 30, fov = 40, smoothTime = 0.01f });
		Frames(10);
		var rot = Quaternion.Euler(30, 0, 0);
		Near(rot * new Vector3(0, 0, -10) + Vector3.up, cm.transform.position, 0.05f);
		Assert.Equal(40f, cm.main.fieldOfView);
		Assert.Equal(rot, cm.transform.rotation);

		target.position = new Vector3(5, 0, 0);
		// After the target moves to x 5, vertMove 2 raises the camera 2 further, to 3 above the
		// target.
		cm.Switch(new CameraData { distance = 10, xAngle = 0, yAngle = 30, fov = 40, smoothTime = 0.01f, vertMove = 2 });
		Frames(10);
		Near(rot * new Vector3(0, 0, -10) + new Vector3(5, 3, 0), cm.transform.position, 0.05f);

		// BDynamic is true while SetDynamic runs and false after 120 frames. GetDynamic then holds
		// about 90 in entry 0 and 60 in entry 3.
		cm.SetDynamic(5, 90, 45, 20, 60, null, 0);
		Assert.True(cm.BDynamic);
		Frames(120);
		Assert.False(cm.BDynamic);
		var dyn = cm.GetDynamic();
		Assert.Equal(90f, dyn[0], 1);
		Assert.Equal(60f, dyn[3], 1);

		var rest = cm.transform.position;
		// A shake along up lifts the camera above rest, and it is back near rest 22 frames after
		// the shake starts.
		cm.Shake(0.5f, 10, Vector3.up, 0.2f);
		Frames(2);
		Assert.True(cm.transform.position.y > rest.y);
		Frames(20);
		Near(rest, cm.transform.position, 0.05f);

		// With lookTarget cleared, SetPos and SetFov keep their values. SetLookAt toward (1,2,10)
		// from (1,2,3) turns the camera to face +z.
		cm.lookTarget = null;
		cm.SetPos(new Vector3(1, 2, 3)); cm.SetRotate(new Vector3(0, 90, 0)); cm.SetFov(25);
		Assert.Equal(new Vector3(1, 2, 3), cm.transform.position);
		Assert.Equal(25f, cm.main.fieldOfView);
		cm.SetLookAt(new Vector3(1, 2, 10));
		Near(Vector3.forward, cm.transform.forward, 0.001f);
	}
}
