/*
 * Scrolls the camera this script sits on along local x while the pointer is dragged, and keeps
 * scrolling with an eased tween after a quick flick. A short press counts as a tap: it raycasts
 * into the scene and shakes the hit object. After logic_delay_time seconds, the object's
 * CustomData string is passed to the Lua function city_scene_click. LateUpdate drives all of this
 * from the state of mouse button 0.
 */
using UnityEngine;
using SLua;
using DG.Tweening;

public class LayerMover : MonoBehaviour
{

	public float strength = 1f;
	public float duration = 1.5f;
	private float response_time = 0.5f;
	private float logic_delay_time = 0.4f;
	public float respons_distance = 30f;

	private float startX;							//第一次点击位置
	private float upX;								//最后一次点击位置
	private float endX;								//中间的点击位置
	private float offX;								//偏差位置
	private int mouseState;							//鼠标状态
	public Vector3 default_pos;
	private Camera moveCamera;

	public float left;
	public float right;
	private bool bmoveLeft;
	private bool bmoveRight;

	private Tweener	camera_tween;
	private Tweener shake_scale;

	private Transform tran;

	private float mouse_down_time;
	private float logic_start_time;
	private GameObject clickObject;

	// Use this for initialization
	void Start ()
	{
		//获取到当前的摄像机
		moveCamera = gameObject.GetComponent<Camera>();
		tran = gameObject.transform;

		//设置摄像机的位置
		tran.localPosition = default_pos;
	}

	void OnEnable ()
	{
		//重置起始点和结束点
		startX = 0f;
		endX = 0f;
	}

	/// <summary>
	/// 获取到第一次触摸的点
	/// </summary>
	/// <returns>The mouse touch.</returns>
	public Vector3 GetMouseTouch ()
	{
		if (Input.touchCount > 0) {
			return Input.GetTouch (0).position;
		} else {
			return Input.mousePosition;
		}
	}

	/// <summary>
	/// 停止之前摄像机移动的动画
	/// </summary>
	void StopTween ()
	{
		if (camera_tween != null) {
			camera_tween.Kill (false);
		}
	}

	void LateUpdate ()
	{
		if (Input.GetMouseButton (0)) {
			if (NGUIManager.IsMouseOverUI) {
				return;
			}
			// Refreshed on every held frame, so diff_time at release measures the time since the
			// last held frame, not since the press.
			mouse_down_time = Time.realtimeSinceStartup;
			StopTween ();

			// A startX of zero means no drag is in progress. The first held frame stores the start
			// x in both startX and upX, and upX keeps it for the tap test.
			if (startX <= 0.000001f) {
				startX = GetMouseTouch ().x;
				upX = startX;
				mouseState = 1;
			} 

			endX = GetMouseTouch ().x;

			if (mouseState == 1) {

				// startX becomes endX at the end of every held frame, so offX is the movement
				// since the previous frame. For example, 20 pixels with strength 1 moves the
				// camera by 0.02 units.
				offX = endX - startX;

				if (Mathf.Abs (offX) > 0.5f) {

					Vector3 oldpos = tran.localPosition;
					float moveoff = oldpos.x + offX * 0.001f * strength;

					Limit (ref moveoff);

					tran.localPosition = new Vector3 (moveoff, oldpos.y, oldpos.z);
				}

				startX = endX;                   
			}
		}


		if (Input.GetMouseButtonUp (0)) {
			if (NGUIManager.IsMouseOverUI) {
				mouseState = 0;
				startX = 0;
				return;
			}
			if (mouseState == 1) {

				endX = GetMouseTouch ().x;
			
				offX = endX - startX;
				float diff_time = Time.realtimeSinceStartup - mouse_down_time;
				if (Mathf.Abs (offX) > 0.5f && diff_time < response_time) {
					//开启新的摄像机移动动画
					StopTween ();

					Vector3 oldpos = tran.localPosition;
					// The flick scales the release-frame delta by 20 times the drag factor. With
					// strength 1, a 30-pixel delta targets 0.6 units further, clamped, and is
					// reached over duration seconds.
					float moveoff = oldpos.x + offX * 0.02f * strength;
					Limit (ref moveoff);

					Vector3 dest_pos = new Vector3 (moveoff, oldpos.y, oldpos.z);

					camera_tween = tran.DOLocalMove (dest_pos, duration);
					camera_tween.SetEase (Ease.OutCubic);
				}

				mouseState = 0;
				// A tap is a press whose total travel from upX stays under respons_distance
				// pixels, even if the camera moved a little.
				if (Mathf.Abs (endX - upX) < respons_distance) {
					OnExcuteClickLogic ();
					logic_start_time = Time.realtimeSinceStartup;
				}
				//重置参数
				offX = 0;
				startX = 0;
				upX = 0;
			}
		}

		// Fires the pending Lua call once, when logic_delay_time has passed since the tap, then
		// clears the timer.
		if (logic_start_time != 0 && Time.realtimeSinceStartup - logic_start_time > logic_delay_time) {
			ExcuteLua ();
			logic_start_time = 0;
		}

	}

	void OnExcuteClickLogic()
	{
		Ray ray = moveCamera.ScreenPointToRay (GetMouseTouch ());
		RaycastHit hit;
		
		if (Physics.Raycast (ray, out hit)) {
			clickObject = hit.collider.gameObject;
			if (shake_scale != null) {
				// Completing the previous shake restores that object's scale before a new shake
				// starts.
				shake_scale.Kill (true);
			}
			shake_scale = clickObject.transform.DOShakeScale (0.3f, 0.3f, 10, 90f);
		} else {
			clickObject = null;
		}
	}

	void ExcuteLua()
	{
		if (clickObject == null) {
			return;
		}
		CustomData cd = clickObject.GetComponent<CustomData> ();
		if (cd != null && cd.CustomStr.Length > 0) {
			string luafuncname = "city_scene_click";
			LuaFunction func = LuaManager.luaState [luafuncname] as LuaFunction;
			if (func != null) {
				// Pushes the error handler and then the string argument, calls the function, and
				// restores the stack to its height before pushTry.
				int top = JsonLua.pushTry (LuaManager.luaState.L);
				LuaDLL.lua_pushstring (LuaManager.luaState.L, cd.CustomStr);
				func.pcall (1, top);
				LuaDLL.lua_settop (LuaManager.luaState.L, top - 1);
			}
		}
		clickObject = null;
	}

	//限定移动的范围
	void Limit (ref float moveoff)
	{
		// The valid range is right ≤ x ≤ left. bmoveLeft becomes false when x is clamped to left,
		// and bmoveRight becomes false when x is clamped to right.
		if (moveoff > left) {
			moveoff = left;
			bmoveLeft = false;
		} else {
			bmoveLeft = true;
		}

		if (moveoff < right) {
			moveoff = right;
			bmoveRight = false;
		} else {
			bmoveRight = true;
		}
	}

	/// <summary>
	/// 设置三维场景移动的边界
	/// </summary>
	/// <param name="left">Left.</param>
	/// <param name="right">Right.</param>
	public void SetRange (float left, float right)
	{
		this.left = left;
		this.right = right;
	}

}
