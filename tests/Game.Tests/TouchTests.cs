/*
 * Tests input components and the Lua GameObject handle in scenes built by Place from an indented
 * text layout. Fingers, mouse, touches and acceleration are set through Input, and each Frames
 * call steps the player. The city tests check dragging and flicking the camera and the delayed tap
 * report to city_scene_click; the rest check RayWraper, the TouchGiri organ tap, the rotate, spin
 * and gyro components, and the handle's getters and setters from Lua.
 */
using SLua;
using UnityEngine;
using Xunit;

// Touch and drag components and the GameObject handle, with a player's fingers and Lua.
public class TouchTests : WorldEnv
{
	/// <summary>
	/// Indented lines are children, and "+" lines add components with field values; the house's
	/// CustomStr is what the click reports.
	/// </summary>
	const string City = @"LayerMover
  CityCamera pos=0,0,-10
    +Camera
    +LayerMover default_pos=0,0,-10
  house pos=0,0,0
    +BoxCollider size=2,2,2
    +CustomData CustomStr=house_1
";

	[Fact]
	public void CityScrollsFlicksAndTapsReachLua()
	{
		Boot("function city_scene_click(s) clicked = s end");
		Place(City);
		var cam = GameObject.Find("CityCamera").transform;
		LuaTest.Run("SystemWraper.SetCityMove(5, -5, 1, 1.5)");
		Frames(1);
		// Five 50-pixel steps to the left, from 600 to 400, move the camera to x = -0.2.
		for (int x = 600; x >= 400; x -= 50) { Finger(TouchPhase.Moved, new Vector2(x, 360)); Frames(1); }
		Assert.Equal(-0.2f, cam.localPosition.x, 3);
		// The release continues as a flick over the next 60 frames, carrying the camera on to x =
		// -1.2.
		Finger(TouchPhase.Ended, new Vector2(350, 360)); Frames(1);
		Input.SetTouches();
		Frames(60);
		Assert.Equal(-1.2f, cam.localPosition.x, 3);
		Assert.Null(LuaTest.Get("clicked"));

		cam.localPosition = new Vector3(0, 0, -10);
		// Right after the tap nothing is reported; only after a 450 ms wait and one more frame
		// does "house_1" reach Lua.
		Tap(new Vector2(640, 360));
		Assert.Null(LuaTest.Get("clicked"));
		System.Threading.Thread.Sleep(450);
		Frames(1);
		Assert.Equal("house_1", LuaTest.Get("clicked"));
	}

	[Fact]
	public void RayTapsReportTheHitAndPointHelpersAnswer()
	{
		Boot();
		Place("\"Main Camera\" tag=MainCamera pos=0,10,-10 rot=45,0,0\n  +Camera\nrock\n  +BoxCollider size=2,2,2\n");
		LuaTest.Run(@"RayWraper.Instance.OnRay = function(name, x, y, z) hit = { name = name, y = y } end
			p = RayWraper.GetRayToPoint(640, 360, 0); miss = RayWraper.GetRayToPoint(0, 0, 0)
			d = RayWraper.GetDirectionPoint({0, 0, 0}, {0, 0, -1}, 90, 2)");
		// The centre ray hits the top of the 2-unit rock at y = 1, while the corner ray hits
		// nothing and returns nil.
		Assert.Equal(1.0, Num("p[2]"), 3);
		Assert.Null(LuaTest.Get("miss"));
		// The {0, 0, -1} direction turned 90 degrees, at distance 2, lands 2 units along x.
		Assert.Equal(2.0, Num("d[1]"), 3);
		Tap(new Vector2(640, 360));
		Assert.Equal("rock", Lua("hit.name"));
		Assert.Equal(1.0, Num("hit.y"), 3);
	}

	[Fact]
	public void TouchGiriOrganTapPlaysItsAnimationAndCallsLua()
	{
		Boot("", Actor("hero", Showcase));
		Await(@"ActorWraper.Create('hero', 1, function(a) actor = a end)", "actor");
		LuaTest.Run(@"actor:InitTouchGiri(actor); actor:SetRotateAnim(false)
			actor:GetTouchGiri().TouchGiriFunc = function(name, x, y, z) touched = name end");
		Frames(1);
		var model = GameObject.Find("hero").transform.GetChild(0);
		var eye = model.Find("eye").GetComponent<Camera>();
		// The body's screen point comes from the model's own "eye" camera, so the tap lands on
		// that organ.
		Tap(eye.WorldToScreenPoint(model.Find("body").position));
		Assert.Equal("body", LuaTest.Get("touched"));
		Assert.True(model.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("skill01"));
	}

	[Fact]
	public void RotateGyroAndSpinComponentsTurnAndMoveTheirObjects()
	{
		Boot();
		var go = Place("spinner\n  +RotateAnim Speed=0,30,0 IsAuto=false\n  +RotateY speed=90\n  +GyroMove x_speed=2 y_speed=2 Max_X=1 Max_Y=0.5\n  +SpinWithMouse\n");
		// RotateY at 90 degrees per second over 3 frames of 1/30 s gives 9 degrees; RotateAnim
		// with IsAuto false adds nothing.
		Frames(3);
		float y = go.transform.eulerAngles.y;
		Assert.Equal(9f, y, 2);
		go.GetComponent<RotateY>().enabled = false;
		var eye = new GameObject("eye") { tag = "MainCamera" };
		eye.AddComponent<Camera>();
		eye.transform.position = new Vector3(0, 0, -10);
		go.AddComponent<BoxCollider2D>().size = new Vector2(4, 4);
		Input.SetMouseButton(0, true, new Vector3(640, 360, 0));
		Frames(1);
		// A 10-pixel move reads as "Mouse X" 1, which SpinWithMouse turns into -30 degrees.
		Input.mousePosition = new Vector3(650, 360, 0); // 10 pixels: "Mouse X" 1
		Frames(1);
		Input.SetMouseButton(0, false, new Vector3(650, 360, 0));
		Frames(1);
		Assert.Equal(y - 30 + 360, go.transform.eulerAngles.y, 2);
		UICamera.Notify(go, "OnDrag", new Vector2(20, 0));
		// An OnDrag of 20 pixels turns another -10 degrees.
		Assert.Equal(y - 40 + 360, go.transform.eulerAngles.y, 2);
		LuaTest.Run("GameObjectWraper.Find('spinner'):SetRotateEnable(100, 50, true, 60)");
		Frames(3);
		// SetRotateEnable sets the collider to 100 by 50 and spins at 60 degrees per second: 3
		// frames give +6, from y - 40 to y - 34.
		Assert.Equal(y - 34 + 360, go.transform.eulerAngles.y, 2);
		Assert.Equal(new Vector2(100, 50), go.GetComponent<BoxCollider2D>().size);
		LuaTest.Run("GameObjectWraper.Find('spinner'):ResetRotate()");
		// ResetRotate puts the yaw at 180 degrees, not 0.
		Assert.Equal(180f, go.transform.eulerAngles.y, 2);
		Input.acceleration = new Vector3(1, -1, 0);
		// Acceleration (1, -1) is clamped by Max_X 1 and Max_Y 0.5, so the object settles at (1,
		// -0.5, 0).
		Frames(40);
		Near(new Vector3(1, -0.5f, 0), go.transform.position);
	}

	[Fact]
	public void AFingerThatTravelsPastTheLimitIsADragNotATap()
	{
		Boot("function city_scene_click(s) clicked = s end");
		Place(City);
		Place("\"Main Camera\" tag=MainCamera pos=0,10,-10 rot=45,0,0\n  +Camera\nrock\n  +BoxCollider size=2,2,2\n");
		LuaTest.Run("hits = 0; RayWraper.Instance.OnRay = function() hits = hits + 1 end");
		// The finger goes out by travel, back, then ends at travel from its start.
		void Press(float travel)
		{
			var at = new Vector2(640, 360);
			Finger(TouchPhase.Began, at); Frames(1);
			Finger(TouchPhase.Moved, at + new Vector2(travel, 0)); Frames(1);
			Finger(TouchPhase.Moved, at); Frames(1);
			Finger(TouchPhase.Ended, at + new Vector2(travel, 0)); Frames(1);
			Input.SetTouches(); Frames(1);
		}
		// 33 pixels counts as a drag: no ray hit and no city click.
		Press(33);
		Assert.Equal(0.0, Num("hits"));
		// 31 pixels still reaches the ray, but the city click is held back even after the delay.
		Press(31);
		Assert.Equal(1.0, Num("hits"));
		Assert.Null(LuaTest.Get("clicked"));
		System.Threading.Thread.Sleep(450);
		Frames(1);
		Assert.Null(LuaTest.Get("clicked"));
		// 29 pixels is within the city's limit too, so "house_1" is reported after the delay.
		Press(29);
		System.Threading.Thread.Sleep(450);
		Frames(1);
		Assert.Equal("house_1", LuaTest.Get("clicked"));
	}

	[Fact]
	public void GameObjectHandleAsLuaUsesIt()
	{
		Boot();
		Place("\"Main Camera\" tag=MainCamera pos=0,10,-10\n  +Camera\nbox tag=Respawn\n  +Animator\n  +Camera\n  lid\n    hinge\n");
		// The controller is read from a text asset with states "shut" and "open".
		GameObject.Find("box").GetComponent<Animator>().runtimeAnimatorController = (RuntimeAnimatorController)AssetFiles.Read("box_ctrl", ".asset",
			System.Text.Encoding.UTF8.GetBytes("type: RuntimeAnimatorController\nstates: shut 1; open 1\n"), typeof(RuntimeAnimatorController));
		LuaTest.Run(@"CameraWraper.LoadCamera(); CameraWraper.GetCameraObject():SetPos(0, 0, -10)
			b = GameObjectWraper.Find('box'); b:SetPos(1, 2, 3); b:SetRotate(0, 90, 0)
			r = { pos = b:GetPos(), ang = b:GetAngles(), rot = b:GetRotate(), scale = b:GetScale(), name = b:GetName(), n = b.name,
				count = b:GetChildCount(), child = b:GetChild(0):GetName(), none = b:GetChild(5), hinge = b:FindName('hinge'):GetName(),
				lid = b:FindChild('lid/hinge'):GetParent():GetName(), tagged = #GameObjectWraper.FindTag('Respawn') }
			h = b:FindName('hinge'); h:SetParent(nil); r.root = h:GetParent(); h:SetParent(b); r.lpos = h:GetLocalPos()
			b:SetFov(33); b:ChangeLayer(10, true); b:SetActive(false); r.gone = GameObjectWraper.Find('box'); b:SetActive(true)
			b:TweenPosition(0, 0, 0, 0, 4, 0, 0.2, 0)
			b:SetPos(0, 0, 0); r.on = b:SetArrow(); b:SetPos(50, 0, 10); r.off = b:SetArrow()");
		var box = GameObject.Find("box");
		Assert.Equal(new[] { 1.0, 2, 3 }, new[] { Num("r.pos[1]"), Num("r.pos[2]"), Num("r.pos[3]") });
		Assert.Equal(90.0, Num("r.ang[2]"), 3);
		// 90 degrees about y gives a quaternion y of sin 45 degrees, about 0.7071.
		Assert.Equal(0.7071, Num("r.rot[2]"), 3);
		Assert.Equal("box", Lua("r.name"));
		Assert.Equal("box", Lua("r.n"));
		Assert.Equal(1.0, Num("r.count"));
		Assert.Equal("lid", Lua("r.child"));
		Assert.Null(Lua("r.none"));
		Assert.Equal("hinge", Lua("r.hinge"));
		Assert.Equal("lid", Lua("r.lid"));
		Assert.Equal(1.0, Num("r.tagged"));
		Assert.Null(Lua("r.root"));
		// An inactive object is not found by name.
		Assert.Null(Lua("r.gone"));
		Assert.Equal(33f, box.GetComponent<Camera>().fieldOfView);
		Assert.Equal(10, box.transform.Find("lid").gameObject.layer);
		// SetArrow answers 0 at the origin and 1 at (50, 0, 10).
		Assert.Equal(0.0, Num("r.on[1]"));
		Assert.Equal(1.0, Num("r.off[1]"));
		Frames(10);
		// Ten frames, about 0.33 s, outlast the 0.2 s tween, so the box ends at (0, 4, 0).
		Assert.Equal(new Vector3(0, 4, 0), box.transform.localPosition);
		LuaTest.Run("b:PlayAnim('open')");
		Assert.True(box.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("open"));
	}

	[Fact]
	public void AHandleOnAnInactiveObjectMovesIt()
	{
		Boot();
		// The child starts inactive, yet the handle from FindChild still moves and turns it.
		var slot = Place("crate\n  slot active=false\n").transform.Find("slot");
		LuaTest.Run("s = GameObjectWraper.Find('crate'):FindChild('slot'); s:SetPos(1, 2, 3); s:SetRotate(0, 90, 0)");
		Assert.Equal(new Vector3(1, 2, 3), slot.position);
		Assert.Equal(90f, slot.eulerAngles.y, 3);
	}
}
