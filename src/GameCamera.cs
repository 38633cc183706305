/*
 * Drives the main camera in a top-down RTS style. A one-finger drag pans a ground look-at target,
 * a two-finger pinch changes field of view, and each frame the camera is placed a fixed distance
 * behind that target along a direction rebuilt from two stored angles. Most state is static:
 * GetInstance creates the objects, and the Init and bound setters must run before Start, which
 * turns them into target space. LateUpdate eases FOV, handles input unless UI, focus or a scripted
 * move blocks it, then runs scripted moves and viewport shake.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public delegate void OnOutSMArrived();
	public static float cameraY = 90.0f;

	private static GameCamera _instance;
	public static Camera mainCamera;
	public static Camera childCamera;
	public Camera _mainCamera;
	private static GameObject fatherObj;
	private static bool bisMove = false;

	public static Vector3 initPos;
	public static Vector3 initRoat;
	public static Vector2 initclamp;
	public static Vector2 centerPos;
	public static float softBorder;

	/// <summary>
	/// True from the first moved-touch frame of a drag until release; panCameraPos, panCameraTarget
	/// and panMousePosition hold the drag's starting state.
	/// </summary>
	private bool panning = false;
	private float dragSlowdown;
	private Vector3 panCameraPos;
	private Plane groundPlane;
	/// <summary>
	/// Distance from the camera to cameraTarget along forward, fixed in Start.
	/// </summary>
	public static float targetDistance;
	private Vector3 panMousePosition;
	private Vector3 panCameraTarget;
	/// <summary>
	/// Ground point the camera looks at. Panning and momentum move it, and UpdateDir places the
	/// camera from it.
	/// </summary>
	public static Vector3 cameraTarget;
	private Vector3 dragVelocity;
	public float dragMomentum = 0.4f;

	/// <summary>
	/// Yaw and pitch in radians; ToCartesian turns them into the forward vector.
	/// </summary>
	private static float rotX;
	private static float rotY;
	private Vector2 oldPosition1;
	private Vector2 oldPosition2;

	private float fps = 45;
	private float frameTime = 0.03f;
	public static float shakeLevel = 3.0f;
	public static float shakeTime = 0.2f;
	private float shakeDelta = 0.005f;
	public static float shaketype = 3.0f;
	private static bool bisShake = false;

	private static bool bisUI = false;

	private static bool bisSmooth = false;
	private static bool bisFocus = false;

	private static Vector4 FocuseData;

	private static Vector3 OutSMBegin;
	private static Vector3 OutSMEnd;

	private static float OutSMTime;
	private Vector3 velocity = Vector3.zero;
	private static bool bisSmFov = false;
	private static float FovBegin;
	private static float FovEnd;
	private static float FovTime = 0;
	private static float FovVelocity = 0;

	private static bool bisZoom = false;
	private static float FovMax = 0;
	private static float FovMin = 0;

	private OnOutSMArrived OutSM_callback = null;
    // Singleton
    public static GameCamera GetInstance() {
		// Loads the GameCamera prefab on first use and adds an inactive child camera. Start reads
		// the static mainCamera and fatherObj set here.
		if (_instance == null)
		{
			GameObject prefab = Resources.Load ("GameCamera") as GameObject;
			GameObject obj = Instantiate (prefab);
			obj.transform.name = "GameCamera";
			mainCamera = obj.GetComponent<Camera> ();
			_instance = obj.GetComponent<GameCamera> ();
			_instance._mainCamera = mainCamera;
			fatherObj = obj;

			GameObject childobj = new GameObject ();
			childobj.transform.parent = obj.transform;
			childobj.transform.name = "child_camaera";
			childCamera = childobj.AddComponent<Camera> ();
			childobj.SetActive (false);

			// The flags are static, so they are cleared in case an earlier camera left them set.
			bisSmooth = false;
			bisSmFov = false;
			bisFocus = false;
			bisZoom = false;
		}

		return _instance;
	}

	public static bool BisMove()
	{
		return bisMove;
	}

	public static Vector3 GetCameraPos()
	{
		return mainCamera.transform.position; 
	}

	public static Vector3 GetCameraAngle()
	{
		return fatherObj.transform.eulerAngles;
	}

	public static void SetUIEvent(bool type)
	{
		bisUI = type;
	}

	public static void SetFocusType(bool type)
	{
		bisFocus = type;
	}

	public static void SetOutSMType(bool type)
	{
		bisSmooth = type;
	}

	public static void SetFovSMType(bool type)
	{
		bisSmFov = type;
	}

	public static void SetShakeType(bool type)
	{
		bisShake = type;
	}

	/// <summary>
	/// _type 1 jitters vertically, 2 horizontally, 3 both; other values give no jitter.
	/// </summary>
	public static void SetShakeInfo(float lv, float time, int _type) 
	{
		shakeLevel = lv;
		shakeTime = time;
		shaketype = _type;
	}

	public void RegSMCallBack(OnOutSMArrived cb)
	{
		OutSM_callback = cb;
	}

    void Start()
	{
		// Records the prefab's height before the camera is moved to the origin below.
		cameraY = mainCamera.transform.position.y;

		fatherObj.tag = "MainCamera";
		// fatherObj is tagged first so that Camera.main can resolve to this camera.
		mainCamera = Camera.main;
		mainCamera.cullingMask = -134218241;
		mainCamera.nearClipPlane = 0.1f;
		mainCamera.depth = -1;
		mainCamera.renderingPath = RenderingPath.Forward;

		childCamera.fieldOfView = mainCamera.fieldOfView;
		childCamera.cullingMask = LayerMask.GetMask("Actor2");
		childCamera.nearClipPlane = mainCamera.nearClipPlane;
		childCamera.depth = mainCamera.depth;
		childCamera.renderingPath = mainCamera.renderingPath;
		// Clearing only depth lets the child camera draw the Actor2 layer over the main image, and
		// depth 2 makes it render after it.
		childCamera.clearFlags = CameraClearFlags.Depth;
		childCamera.depth = 2;

		mainCamera.transform.position = new Vector3(0, 0, 0);
		childCamera.transform.position = new Vector3(0, 0, 0);

		// With the camera at the origin this is just the length of initPos; e.g. (0,10,-10) gives
		// about 14.14.
		targetDistance = (mainCamera.transform.position - initPos).magnitude;
		// Degrees become radians. initRoat.y is the yaw, and initRoat.x 45 gives rotY of -45° in
		// radians, a forward vector pointing down.
		rotX = (360.0f - initRoat.y) * -Mathf.Deg2Rad;
		rotY = initRoat.x * -Mathf.Deg2Rad;

		GetMainForward();

		// The target is initPos pushed targetDistance along forward.
		cameraTarget = mainCamera.transform.forward * targetDistance+initPos; 

		Vector3 center = new Vector3(centerPos.x, 0, centerPos.y);
		// The map centre and initclamp are both offset by forward * targetDistance, the same shift
		// applied to the target.
		center = CameraTargetFormula(center);
		centerPos = new Vector2(center.x, center.z);

		Vector3 cl = new Vector3(initclamp.x, 0, initclamp.y);
		cl = CameraTargetFormula(cl);
		initclamp = new Vector2(cl.x, cl.z);

		// Horizontal plane at y = 0 for drag raycasts; RTSDragCamera later moves it to y = 0.5.
		groundPlane = new Plane(Vector3.up, 0f);
	}

	//用于更新forward
	private static void GetMainForward()
	{
		// Rebuilt from rotX and rotY each call, so any rotation set elsewhere is overwritten.
		Vector3 result;
		ToCartesian(rotX, rotY, out result);

		mainCamera.transform.forward = result;
	}

	/// <summary>
	/// Maps a camera position to the ground target it would look at.
	/// </summary>
	private static Vector3 CameraTargetFormula(Vector3 point)
	{
		GetMainForward();
		Vector3 result = mainCamera.transform.forward * targetDistance + point;

		return result;
	}

	void RTSMove()
	{
		//相机缩放 Zoom
		if(bisZoom)
		{
			Zoom();
		}

		// A drag needs the mouse-button flag plus exactly one touch in Moved. Otherwise the pan
		// ends and momentum carries the target.
		if (Input.GetMouseButton (0)) 
		{
			if(Input.touchCount == 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					RTSDragCamera(Input.GetTouch(0).position);
				}
			}
		} 
		else 
		{
			UpdateDragMomentum();
            panning = false;
		}

		// The camera is repositioned from cameraTarget every frame, even without input.
		UpdateDir ();
	}

	public void Zoom()
	{
		// Only the pinch path is used here; PCZoom is not called.
		PhoneZoom ();
	}

	public void PCZoom()
	{
		if (Input.GetAxis ("Mouse ScrollWheel") < 0) 
		{
			// Each scroll frame moves FOV by one degree, within the FovMin..FovMax range set by
			// SetZoom.
			if (mainCamera.fieldOfView < FovMax) 
			{
				mainCamera.fieldOfView = mainCamera.fieldOfView + 1;
			}
		}
		else if (Input.GetAxis ("Mouse ScrollWheel") > 0) 
		{
			if (mainCamera.fieldOfView > FovMin)
			{
				mainCamera.fieldOfView = mainCamera.fieldOfView - 1;
			}
		}
	}

	public void PhoneZoom()
	{
		if (Input.touchCount == 2)
		{
			// A new touch resets the baseline, so a pinch never compares against stale positions.
			if (Input.GetTouch (0).phase == TouchPhase.Began || Input.GetTouch (1).phase == TouchPhase.Began)
			{
				oldPosition1 = Input.GetTouch (0).position;
				oldPosition2 = Input.GetTouch (1).position;
			}
			if (Input.GetTouch (0).phase == TouchPhase.Moved)
			{
				if (Input.GetTouch (1).phase == TouchPhase.Moved) 
				{
					Vector2 newPosition1 = Input.GetTouch (0).position;  
					Vector2 newPosition2 = Input.GetTouch (1).position;
					// Each moved frame changes FOV by exactly one degree, whatever the pinch
					// speed. Spreading the fingers lowers FOV, and a value past a limit snaps to
					// it.
					if (BisEnlarge (oldPosition1, oldPosition2, newPosition1, newPosition2)) 
					{
						if (mainCamera.fieldOfView > FovMin) 
						{
							mainCamera.fieldOfView = mainCamera.fieldOfView - 1;
						}
						else
						{
							mainCamera.fieldOfView = FovMin;
						}

					}
					else
					{
						if (mainCamera.fieldOfView < FovMax)
						{
							mainCamera.fieldOfView = mainCamera.fieldOfView + 1;
						}
						else
						{
							mainCamera.fieldOfView = FovMax;
						}
					}
					oldPosition1 = newPosition1;    
					oldPosition2 = newPosition2;
				}
			}
		}
	}

	/// <summary>
	/// Compares finger spacing before and after; unchanged spacing counts as shrinking.
	/// </summary>
	public bool BisEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2) //旧触摸点1，旧触摸点2，新触摸点1，新触摸点2
	{
		float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
		float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
		if (leng1 < leng2)
		{
			//放大手势 
			return true;
		}
		else
		{
			//缩小手势 
			return false;
		}
	}

	public static float Sqr(float x)
    {
		return x * x; 
    }

	//根据目标点与原点连线的位置计算旋转角
	public static void ToSpherical(Vector3 dir,out float rotX, out float rotZ) 
	{
		float dirxz = Mathf.Sqrt(Sqr(dir.x) + Sqr(dir.z));
		//根据tan计算角，atan2返回的是弧度
		//求z轴y轴平面向量与逆时针x轴转角
		rotX = Mathf.Atan2(dir.x, dir.z);
        //求z轴与y轴平面的弧度
        rotZ = Mathf.Atan2(dir.y, dirxz);
    }

	private void UpdateYAngle()
	{
		ToSpherical(mainCamera.transform.forward, out rotX, out rotY);

		float per = 0f;
		if(mainCamera.orthographic)
		{
			per = (mainCamera.orthographicSize - 1) / 9f;
		}
		else
		{
			// per maps targetDistance 10..20 onto 0..1; 15 gives 0.5 and a blended angle of 55°.
			per = (targetDistance - 10) / (20 - 10);
		}

		float MaxAngle = 50f;
		float MinAngle = 60f;
		float angleDegress = MaxAngle * (1 - per) + MinAngle * per;
		// Mathf.Lerp clamps t, so at frame times above 0.02 s rotY jumps straight to the angle.
		rotY = Mathf.Lerp(rotY,  angleDegress * -1 * Mathf.Deg2Rad, Time.deltaTime * 50);
	}

	/// <summary>
	/// Unit vector from yaw and elevation; rotX 0 and rotZ 0 give (0,0,1).
	/// </summary>
	public static void ToCartesian(float rotX, float rotZ, out Vector3 dir) 
	{
		float sinZ = Mathf.Sin(rotZ);

		float cosZ = Mathf.Cos(rotZ);

		float sinX = Mathf.Sin(rotX);

		float cosX = Mathf.Cos(rotX);

		dir.x = sinX * cosZ;

		dir.y = sinZ;

		dir.z = cosX * cosZ;
    }

    //更新相机位于目标点的位置
	private void UpdateDir()
	{
		GetMainForward();
		// The camera sits targetDistance behind cameraTarget, opposite forward.
		mainCamera.transform.position = cameraTarget - mainCamera.transform.forward * targetDistance;
	}

    //拖动镜头
	private void RTSDragCamera(Vector2 mousePosition) 
	{
        if (panning)
        {
            // The camera goes back to its drag-start position, so this ray comes from the same
            // viewpoint as the start ray and the difference is a pure ground offset.
            mainCamera.transform.position = panCameraPos;
            Ray ray = mainCamera.ScreenPointToRay(mousePosition);
            Vector3 cameraPos;
            float dis = 0f;

            if (groundPlane.Raycast(ray, out dis))
            {
                cameraPos = ray.origin + ray.direction * dis;
            }
            else
            {
                // A ray that misses the plane falls back to a point targetDistance along it.
                cameraPos = ray.origin + (ray.direction * targetDistance);
            }

            Vector3 dragVector = cameraPos - panMousePosition;

            // Vertical motion is dropped, so a drag only slides the target across the ground.
            dragVector.y = 0.0f;

            // The target moves against the finger's ground delta, so the ground appears to follow
            // the finger.
            Vector3 newCameraTarget = panCameraTarget - dragVector;

            // Clamping includes softBorder; UpdateDragMomentum later eases the target back inside
            // the hard bounds.
            ClampWithinMapBounds(GameCamera.cameraTarget, ref newCameraTarget, true);

            // The last per-frame change is kept as velocity for momentum after release.
            dragVelocity = newCameraTarget - GameCamera.cameraTarget;
            dragSlowdown = 1.0f;
            GameCamera.cameraTarget = newCameraTarget;
        }
        else
        {
            panCameraTarget = GameCamera.cameraTarget;
            panCameraPos = mainCamera.transform.position;

            Ray newRay = mainCamera.ScreenPointToRay(mousePosition);
            // A distance of -0.5 puts the plane at y = 0.5 for this and all later raycasts.
            groundPlane.distance = -0.5f;
            float dist = 0f;

            if (groundPlane.Raycast(newRay, out dist))
            {
                panMousePosition = newRay.origin + (newRay.direction * dist);
            }
            else
            {
                panMousePosition = newRay.origin + (newRay.direction * targetDistance);
            }
            panning = true;
        }
    }
 	
	//限制相机范围只能看到地图 currTarget作废
	void ClampWithinMapBounds(Vector3 currTarget, ref Vector3 point, bool border)
	{
		Vector2 center = centerPos;
		Vector2 cl = initclamp;
		float softborder = softBorder;
		if(!border)
		{
			softborder = 0f;
		}

		// Limits x and z to the centre ± half the clamp size plus softborder; e.g. centre.x 0,
		// cl.x 20 and softborder 2 allow x in [-12, 12].
		if (point.x > center.x + cl.x / 2 + softborder)
		{
			point.x = center.x + cl.x / 2 + softborder;
		}
		else if (point.x < center.x - cl.x / 2 - softborder)
		{
			point.x =  center.x - cl.x / 2 - softborder;
		}
		if (point.z > center.y + cl.y / 2 + softborder)
		{
			point.z = center.y + cl.y / 2+ softborder;
		}
		else if (point.z < center.y - cl.y / 2 - softborder)
		{
			point.z = center.y - cl.y / 2 - softborder;
		}
	}
	
	/// <summary>
	/// Shifts the bounds centre just enough that cameraTarget lies on their edge, e.g. centre.x 0,
	/// cl.x 20, target.x 15 gives centre.x 5. Momentum then does not pull a jumped target back.
	/// </summary>
	static void FixCenterSize()
	{
		Vector2 center = centerPos;
		Vector2 cl = initclamp;

		if (cameraTarget.x > center.x + cl.x / 2)
		{
			center.x = cameraTarget.x - cl.x / 2;
		}
		else if (cameraTarget.x < center.x - cl.x / 2)
		{
			center.x = cameraTarget.x + cl.x / 2 ;
		}
		if (cameraTarget.z > center.y + cl.y / 2)
		{
			center.y = cameraTarget.z - cl.y / 2 ;
		}
		else if (cameraTarget.z < center.y - cl.y / 2)
		{
			center.y = cameraTarget.z + cl.y / 2 ;
		}

		centerPos = center;
	}

	void UpdateDragMomentum() 
	{
        // dragSlowdown drops from 1 by deltaTime each frame and scales the velocity again each
        // frame, so momentum fades within about a second.
        if (dragVelocity.sqrMagnitude > Mathf.Epsilon)
		{
			dragSlowdown -= Time.deltaTime;
			
			if (dragSlowdown < 0)
			{
				dragSlowdown = 0;
			}
			dragVelocity *= dragSlowdown;
			cameraTarget += dragVelocity * Time.deltaTime * dragMomentum * 100;
			
			ClampWithinMapBounds(GameCamera.cameraTarget, ref cameraTarget , true);
        }

		Vector2 center = centerPos;
		Vector2 cl = initclamp;
		float softborder = softBorder;
		float per = 0f;
		
		// Outside the hard bounds the target eases back at a speed proportional to its depth into
		// the soft border. E.g. 1 unit past with softBorder 2 gives per 0.5, 20 units per second.
		if (cameraTarget.x > center.x + cl.x / 2)
		{
			per = (cameraTarget.x - (center.x + cl.x / 2))/softborder;

			cameraTarget.x -= Time.deltaTime * 40 * per;
		}
		else if (cameraTarget.x < center.x - cl.x / 2)
		{
			per = (-cameraTarget.x + (center.x - cl.x / 2))/softborder;

			cameraTarget.x += Time.deltaTime * 40 * per;
		}
		
		if (cameraTarget.z > center.y + cl.y / 2)
		{
			per = (cameraTarget.z - (center.y + cl.y / 2))/softborder;
			cameraTarget.z -= Time.deltaTime * 40 * per;
		}
		else if (cameraTarget.z < center.y - cl.y / 2)			
		{
			per = (-cameraTarget.z + (center.y - cl.y / 2))/softborder;

			cameraTarget.z += Time.deltaTime * 40 * per;
		}
	}

	void LateUpdate()
	{
		// FOV easing runs even when input is blocked.
		SmoothFov ();

		bool overUI = false;
		if (Input.GetMouseButton (0))
		{ 
			//点击到UI事件
			if (TDDebug.CheckUGuiRaycastObjects() || NGUIManager.IsMouseOverUI) 
			{
				overUI = true;
			}
		}

		// Focus mode and scripted moves also suspend user control.
		if (!overUI && !bisFocus && !bisSmooth) 
		{
			RTSMove ();
		}

		OutSmoothMove ();
		Shake ();
	}

	void Shake()
	{
		// Shake jitters the viewport rect rather than the transform, at most fps times a second.
		// When shakeTime runs out, the rect and timing return to defaults, but shakeLevel and
		// shaketype keep their values.
		if (bisShake && shakeTime > 0) 
		{
			shakeTime -= Time.deltaTime;	

			if(shakeTime <= 0)
			{
				mainCamera.rect = new Rect (0, 0, 1, 1);

				bisShake = false;
				fps = 45;
				shakeTime = 0.2f;
				frameTime = 0.03f;
				shakeDelta = 0.005f;
			}
			else
			{
				frameTime += Time.deltaTime;
				
				if (frameTime > 1.0 / fps)
				{
					frameTime = 0;
					if(shaketype == 1)
					{
						// Offset is shakeDelta * (-1 + shakeLevel * random). With 0.005 and level
						// 3 it ranges from -0.005 to 0.01 of the screen.
						mainCamera.rect = new Rect (0, shakeDelta * (-1 + shakeLevel * Random.value), 1, 1);
					}
					else if(shaketype == 2)
					{
						mainCamera.rect = new Rect (shakeDelta * (-1 + shakeLevel * Random.value), 0, 1, 1);
					}
					else if(shaketype == 3)
					{
						mainCamera.rect = new Rect (shakeDelta * (-1 + shakeLevel * Random.value), shakeDelta * (-1 + shakeLevel * Random.value), 1, 1);
					}
				}
			}
		} 
	}
		

	void SmoothFov()
	{
		if (bisSmFov) 
		{
			mainCamera.fieldOfView = Mathf.SmoothDamp(mainCamera.fieldOfView, FovEnd, ref FovVelocity, FovTime) ;

			// SmoothDamp only approaches the end value, so within 0.1 degrees the FOV snaps to
			// FovEnd and easing stops.
			if(Mathf.Abs(mainCamera.fieldOfView-FovEnd) <= 0.1)
			{
				mainCamera.fieldOfView = FovEnd;
				bisSmFov = false;
			}
		}
	}

	void OutSmoothMove()
	{
		if (bisSmooth) 
		{
			// velocity is SmoothDamp's state and carries over between moves.
			mainCamera.transform.position = Vector3.SmoothDamp(mainCamera.transform.position, OutSMEnd, ref velocity, OutSMTime);

			Vector3 size = mainCamera.transform.position - OutSMEnd;
			if(Mathf.Abs (size.x) <= 0.01f && Mathf.Abs (size.y) <= 0.01f && Mathf.Abs (size.z) <= 0.01f)
			{ 
				// The callback fires once and is cleared, so each move needs a new RegSMCallBack.
				if (OutSM_callback != null) 
				{
					OutSM_callback ();
					OutSM_callback =  null;
				}
				bisSmooth = false;

				// The target is recomputed from the final position and the bounds recentred, so
				// user control resumes there without being pulled back.
				cameraTarget = CameraTargetFormula(OutSMEnd);
				FixCenterSize ();
			}
		}
	}

	public static void SetOutSmoothMove(Vector3 begin, Vector3 end, float time)
	{
		OutSMBegin = begin;
		// The camera jumps to begin at once, and LateUpdate then eases it toward end.
		mainCamera.transform.position = OutSMBegin;

		OutSMEnd = end;
		OutSMTime = time;
		bisSmooth = true;
	}

	public static void SetSmoothFov(float begin,float end,float time)
	{
		mainCamera.fieldOfView = begin;
		FovBegin = begin;
		FovEnd = end;
		FovTime = time;
		FovVelocity = 0;
		bisSmFov = true;
	}

	//有效缩放大小
	public static void SetZoom(bool bisOpen, float min, float max)
	{
		bisZoom = bisOpen;
		// Limits are relative to the FOV at call time; FOV 60 with min 10 and max 5 allows 50..65.
		FovMax = mainCamera.fieldOfView +max;
		FovMin = mainCamera.fieldOfView -min;
	}

	public static void MomentMove(Vector3 pos)
	{
		mainCamera.transform.position = pos;
		// Instant form of a scripted move: target and bounds update the same way on arrival.
		cameraTarget = CameraTargetFormula(pos);
		FixCenterSize ();
	}

	public static void SetFov(float _fov)
	{
		mainCamera.fieldOfView = _fov;
	}

	public void InitCamreaFOV(float _fov)
	{
		mainCamera.fieldOfView = _fov;
	}

	/// <summary>
	/// Like Initclamp, CenterPos and SoftBorder, this only matters if set before Start turns the
	/// values into target space.
	/// </summary>
	public static void InitPos(Vector3 pos)
	{
		initPos = pos;
	}

	public static void InitRoat(Vector3 rota)
	{
		initRoat = rota;
	}

	public void Initclamp(Vector2 wh)
	{
		initclamp = wh;
	}

	public void CenterPos(Vector2 cenPos)
	{
		centerPos = cenPos;
	}

	public void SoftBorder(float _softBorder)
	{
		softBorder = _softBorder;
	}
}
