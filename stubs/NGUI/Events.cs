// Stand-in for NGUI's input side: UICamera turning mouse and touches into OnPress/OnClick/OnDrag... messages (colliders found by ray from its camera), the event listener and the controls that answer those messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }
	public enum ClickNotification { None, Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public Vector2 pos, delta, totalDelta;
		public GameObject current, pressed, dragged, last;
		public float clickTime;
		public ClickNotification clickNotification = ClickNotification.Always;
		public bool dragStarted;
	}

	static readonly List<UICamera> s_List = new List<UICamera>();
	static readonly Dictionary<int, MouseOrTouch> s_Touches = new Dictionary<int, MouseOrTouch>();
	static readonly KeyCode[] s_Keys = (KeyCode[])Enum.GetValues(typeof(KeyCode));
	static MouseOrTouch s_Mouse;
	static GameObject s_Hovered, s_Selected, s_LastClicked;
	static float s_StillSince;
	static bool s_TooltipShown;

	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static ControlScheme currentScheme = ControlScheme.Mouse;
	public static RaycastHit lastHit;
	public static Vector2 lastEventPosition;

	public LayerMask eventReceiverMask = -1;
	public bool useMouse = true, useTouch = true, useKeyboard = true;
	public float mouseDragThreshold = 4f, mouseClickThreshold = 10f, touchDragThreshold = 40f, touchClickThreshold = 40f, tooltipDelay = 1f;
	Camera mCam;

	Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }
	// UI cameras that take events, the highest camera depth first; the first one handles the input.
	static List<UICamera> Active { get { return s_List.Where(c => c != null && c.isActiveAndEnabled && c.cachedCamera != null).OrderByDescending(c => c.cachedCamera.depth).ToList(); } }
	public static Camera mainCamera { get { var a = Active; return a.Count > 0 ? a[0].cachedCamera : null; } }

	internal static GameObject selectedObject
	{
		get { return s_Selected; }
		set
		{
			if (s_Selected == value) return;
			GameObject old = s_Selected;
			s_Selected = value;
			Notify(old, "OnSelect", false);
			Notify(value, "OnSelect", true);
		}
	}

	void OnEnable() { s_List.Add(this); }
	void OnDisable() { s_List.Remove(this); }

	/// <summary>Sends an event message (OnClick, OnPress, OnDrag ...) with its argument to the object, as input does; tests may call it directly.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		// When no pointer is being processed, a fresh touch whose current and pressed object is go
		// stays in currentTouch while the message runs. NGUI's Notify leaves currentTouch as it
		// finds it.
		if (go == null || !go.activeInHierarchy) return;
		MouseOrTouch prev = currentTouch;
		if (prev == null) currentTouch = new MouseOrTouch { current = go, pressed = go };
		try { go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver); }
		finally { currentTouch = prev; }
	}

	// Finds the collider under the screen point through each UI camera: among the visible hits the highest widget depth wins, then the nearest.
	public static bool Raycast(Vector3 inPos)
	{
		foreach (var uc in Active)
		{
			Camera cam = uc.cachedCamera;
			currentCamera = cam;
			Vector3 vp = cam.ScreenToViewportPoint(inPos);
			if (vp.x < 0f || vp.x > 1f || vp.y < 0f || vp.y > 1f) continue;
			float dist = cam.farClipPlane - cam.nearClipPlane;
			RaycastHit[] hits = Physics.RaycastAll(cam.ScreenPointToRay(inPos), dist > 0f ? dist : Mathf.Infinity, cam.cullingMask & uc.eventReceiverMask);
			int best = -1, bestDepth = int.MinValue;
			for (int i = 0; i < hits.Length; i++)
			{
				GameObject go = hits[i].collider.gameObject;
				if (!IsVisible(hits[i].point, go)) continue;
				int d = RaycastDepth(go);
				if (d > bestDepth) { best = i; bestDepth = d; }
			}
			if (best >= 0) { lastHit = hits[best]; return true; }
		}
		return false;
	}
	static bool IsVisible(Vector3 point, GameObject go)
	{
		var w = go.GetComponent<UIWidget>();
		if (w != null && !w.isVisible) return false;
		var p = NGUITools.FindInParents<UIPanel>(go);
		return p == null || p.IsVisible(point);
	}
	static int RaycastDepth(GameObject go)
	{
		var w = go.GetComponent<UIWidget>();
		if (w != null) return w.raycastDepth;
		var ws = go.GetComponentsInChildren<UIWidget>();
		if (ws.Length > 0) return ws.Min(x => x.raycastDepth);
		var p = NGUITools.FindInParents<UIPanel>(go);
		return p != null ? p.depth * 1000 : 0;
	}

	void Update()
	{
		var active = Active;
		if (active.Count == 0 || active[0] != this) return;
		currentCamera = cachedCamera;
		if (useTouch && Input.touchCount > 0) ProcessTouches();
		else if (useMouse) ProcessMouse();
		if (useKeyboard && s_Selected != null)
			foreach (var k in s_Keys) if (k != KeyCode.None && Input.GetKeyDown(k)) Notify(s_Selected, "OnKey", k);
	}

	void ProcessMouse()
	{
		Vector2 pos = Input.mousePosition;
		if (s_Mouse == null) s_Mouse = new MouseOrTouch { pos = pos };
		var t = s_Mouse;
		bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0), held = Input.GetMouseButton(0);
		t.delta = pos - t.pos;
		t.pos = pos;
		bool moved = t.delta.sqrMagnitude > 0.001f;
		if (down || up || moved) currentScheme = ControlScheme.Mouse;
		currentTouch = t;
		t.current = Raycast(pos) ? lastHit.collider.gameObject : null;
		if (moved || down || t.current != s_Hovered) { s_StillSince = Time.unscaledTime; ShowTooltip(false); }
		if (!held && !down && t.current != s_Hovered)
		{
			Notify(s_Hovered, "OnHover", false);
			s_Hovered = t.current;
			Notify(s_Hovered, "OnHover", true);
		}
		ProcessTouch(t, down, up, mouseDragThreshold, mouseClickThreshold);
		float scroll = Input.GetAxis("Mouse ScrollWheel");
		if (scroll != 0f) Notify(s_Hovered, "OnScroll", scroll);
		if (!held && s_Hovered != null && !s_TooltipShown && Time.unscaledTime - s_StillSince >= tooltipDelay) ShowTooltip(true);
		currentTouch = null;
	}
	static void ShowTooltip(bool show)
	{
		if (s_TooltipShown == show) return;
		s_TooltipShown = show;
		Notify(s_Hovered, "OnTooltip", show);
	}

	void ProcessTouches()
	{
		currentScheme = ControlScheme.Touch;
		foreach (var touch in Input.touches)
		{
			if (!s_Touches.TryGetValue(touch.fingerId, out var t)) s_Touches[touch.fingerId] = t = new MouseOrTouch { pos = touch.position };
			t.delta = touch.position - t.pos;
			t.pos = touch.position;
			bool down = touch.phase == TouchPhase.Began && t.pressed == null;
			bool up = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
			currentTouch = t;
			t.current = Raycast(t.pos) ? lastHit.collider.gameObject : null;
			ProcessTouch(t, down, up, touchDragThreshold, touchClickThreshold);
			if (up) s_Touches.Remove(touch.fingerId);
			currentTouch = null;
		}
	}

	// Press, drag and release of one pointer, as messages to the objects it meets.
	static void ProcessTouch(MouseOrTouch t, bool pressed, bool unpressed, float drag, float click)
	{
		lastEventPosition = t.pos;
		if (pressed)
		{
			t.pressed = t.dragged = t.last = t.current;
			t.dragStarted = false;
			t.totalDelta = Vector2.zero;
			t.clickNotification = ClickNotification.BasedOnDelta;
			Notify(t.pressed, "OnPress", true);
			selectedObject = t.pressed;
		}
		else if (t.pressed != null && t.delta.sqrMagnitude > 0.001f)
		{
			t.totalDelta += t.delta;
			if (!t.dragStarted && t.totalDelta.magnitude > drag)
			{
				t.dragStarted = true;
				Notify(t.dragged, "OnDragStart", null);
				Notify(t.current, "OnDragOver", t.dragged);
				t.last = t.current;
			}
			if (t.dragStarted)
			{
				if (t.current != t.last) { Notify(t.last, "OnDragOut", t.dragged); Notify(t.current, "OnDragOver", t.dragged); t.last = t.current; }
				Notify(t.dragged, "OnDrag", t.delta);
			}
			if (t.clickNotification == ClickNotification.BasedOnDelta && t.totalDelta.magnitude > click) t.clickNotification = ClickNotification.None;
		}
		if (!unpressed || t.pressed == null) return;
		GameObject go = t.pressed;
		Notify(go, "OnPress", false);
		if (t.dragStarted)
		{
			Notify(t.current, "OnDragOut", t.dragged);
			Notify(t.dragged, "OnDragEnd", null);
			Notify(t.current, "OnDrop", t.dragged);
		}
		if (t.clickNotification != ClickNotification.None && t.current == go)
		{
			float now = Time.unscaledTime;
			Notify(go, "OnClick", null);
			if (s_LastClicked == go && now - t.clickTime < 0.35f) Notify(go, "OnDoubleClick", null);
			s_LastClicked = go;
			t.clickTime = now;
		}
		t.pressed = t.dragged = null;
		t.dragStarted = false;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void FloatDelegate(GameObject go, float delta);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void ObjectDelegate(GameObject go, GameObject obj);
	public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

	public VoidDelegate onClick, onDoubleClick, onDragStart, onDragOver, onDragOut, onDragEnd;
	public BoolDelegate onHover, onPress, onSelect, onTooltip;
	public FloatDelegate onScroll;
	public VectorDelegate onDrag;
	public ObjectDelegate onDrop;
	public KeyCodeDelegate onKey;

	void OnClick() { onClick?.Invoke(gameObject); }
	void OnDoubleClick() { onDoubleClick?.Invoke(gameObject); }
	void OnHover(bool isOver) { onHover?.Invoke(gameObject, isOver); }
	void OnPress(bool isPressed) { onPress?.Invoke(gameObject, isPressed); }
	void OnSelect(bool selected) { onSelect?.Invoke(gameObject, selected); }
	void OnScroll(float delta) { onScroll?.Invoke(gameObject, delta); }
	void OnDragStart() { onDragStart?.Invoke(gameObject); }
	void OnDrag(Vector2 delta) { onDrag?.Invoke(gameObject, delta); }
	void OnDragOver() { onDragOver?.Invoke(gameObject); }
	void OnDragOut() { onDragOut?.Invoke(gameObject); }
	void OnDragEnd() { onDragEnd?.Invoke(gameObject); }
	void OnDrop(GameObject go) { onDrop?.Invoke(gameObject, go); }
	void OnKey(KeyCode key) { onKey?.Invoke(gameObject, key); }
	void OnTooltip(bool show) { onTooltip?.Invoke(gameObject, show); }

	public static UIEventListener Get(GameObject go)
	{
		var l = go.GetComponent<UIEventListener>();
		if (l == null) l = go.AddComponent<UIEventListener>();
		return l;
	}
}

// Colours the target widget by state: normal, hovered, pressed, disabled.
public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }
	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.gray;
	State mState = State.Normal;
	Color mDefault;
	UIWidget mWidget;
	bool mInit;

	public State state { get { return mState; } set { SetState(value, false); } }
	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }
	protected virtual void Awake() { Init(); }
	void Init()
	{
		mInit = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) mDefault = mWidget.color;
	}
	public virtual void SetState(State state, bool instant)
	{
		if (!mInit) Init();
		if (mState == state) return;
		mState = state;
		// The colour changes at once in this stub, whatever instant says. NGUI fades it with a
		// colour tween over the button's duration unless instant is true.
		if (mWidget != null) mWidget.color = state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mDefault;
	}
	protected virtual void OnHover(bool isOver) { if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false); }
	/// <summary>
	/// Releasing the press always returns the state to Normal here, whereas NGUI puts a
	/// mouse-driven button back into Hover while the pointer is still over it.
	/// </summary>
	protected virtual void OnPress(bool isPressed) { if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false); }
}

public class UIButton : UIButtonColor
{
	// Enabled while the component and its collider are.
	public override bool isEnabled
	{
		// A button without a collider counts as enabled here. NGUI's UIButton counts it as
		// disabled unless an enabled 3D or 2D collider is present.
		get { if (!enabled) return false; var c = GetComponent<Collider>(); return c == null || c.enabled; }
		set
		{
			if (isEnabled == value) return;
			var c = GetComponent<Collider>();
			if (c != null) c.enabled = value; else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}
}

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> s_List = new List<UIToggle>();
	public static UIToggle current;
	public int group;
	public UIWidget activeSprite;
	public bool startsActive, optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive = true, mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { if (!mStarted) startsActive = value; else if (group == 0 || value || optionCanBeNone) Set(value); }
	}
	public static UIToggle GetActiveToggle(int group)
	{
		foreach (var t in s_List) if (t != null && t.group == group && t.value) return t;
		return null;
	}
	void OnEnable() { s_List.Add(this); }
	void OnDisable() { s_List.Remove(this); }
	void Start() { mIsActive = !startsActive; mStarted = true; Set(startsActive); }
	void OnClick()
	{
		var c = GetComponent<Collider>();
		if (enabled && (c == null || c.enabled)) value = !value;
	}
	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0) foreach (var t in s_List.ToArray()) if (t != this && t.group == group) t.Set(false);
		mIsActive = state;
		// The checkmark's alpha jumps at once in this stub, whereas NGUI fades it with an alpha
		// tween unless instantTween is set.
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		var prev = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = prev;
	}
}

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);
	public static UIInput current, selection;
	public UILabel label;
	public int characterLimit;
	public List<EventDelegate> onSubmit = new List<EventDelegate>(), onChange = new List<EventDelegate>();
	public OnValidate onValidate;
	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText;

	public string defaultText { get { return mDefaultText ?? ""; } set { mDefaultText = value ?? ""; UpdateLabel(); } }
	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			Run(onChange);
		}
	}
	public bool isSelected
	{
		get { return selection == this; }
		set { if (value) UICamera.selectedObject = gameObject; else if (isSelected) UICamera.selectedObject = null; }
	}

	void Awake()
	{
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (mDefaultText == null) mDefaultText = label != null && mValue.Length == 0 ? label.text : "";
		UpdateLabel();
	}
	/// <summary>Typed text (Input.inputString while selected) goes in here: each character passes onValidate (0 drops it) and the character limit.</summary>
	public void Insert(string text)
	{
		string v = mValue;
		foreach (char ch in text ?? "")
		{
			if (characterLimit > 0 && v.Length >= characterLimit) break;
			char c = onValidate != null ? onValidate(v, v.Length, ch) : ch;
			if (c != 0) v += c;
		}
		value = v;
	}
	void Update()
	{
		if (selection != this) return;
		if (Input.inputString.Length > 0) Insert(Input.inputString);
		if (Input.GetKeyDown(KeyCode.Backspace) && mValue.Length > 0) value = mValue.Substring(0, mValue.Length - 1);
		if (Input.GetKeyDown(KeyCode.Return)) Run(onSubmit);
	}
	void OnSelect(bool selected)
	{
		if (selected) selection = this;
		else if (selection == this) selection = null;
		UpdateLabel();
	}
	void OnDisable() { if (selection == this) isSelected = false; }
	void Run(List<EventDelegate> list)
	{
		var prev = current;
		current = this;
		EventDelegate.Execute(list);
		current = prev;
	}
	void UpdateLabel() { if (label != null) label.text = mValue.Length == 0 && selection != this ? defaultText : mValue; }
}

// A value from 0 to 1 shown by the foreground widget (fill amount of a filled sprite, else its draw region) and the thumb's place.
public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
	public static UIProgressBar current;
	public Transform thumb;
	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;
	[SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;

	public FillDirection fillDirection { get { return mFill; } set { mFill = value; ForceUpdate(); } }
	public float value
	{
		get { return numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (this.value == before) return;
			ForceUpdate();
			var prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}
	bool horizontal { get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; } }
	bool inverted { get { return mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom; } }

	protected virtual void Start() { ForceUpdate(); }
	void ForceUpdate()
	{
		if (mFG == null) return;
		float v = value;
		if (mFG is UIBasicSprite sp && sp.type == UIBasicSprite.Type.Filled) { sp.fillAmount = v; sp.invert = inverted; }
		else if (horizontal) mFG.drawRegion = inverted ? new Vector4(1f - v, 0f, 1f, 1f) : new Vector4(0f, 0f, v, 1f);
		else mFG.drawRegion = inverted ? new Vector4(0f, 1f - v, 1f, 1f) : new Vector4(0f, 0f, 1f, v);
		if (thumb != null)
		{
			GetEnds(out Vector3 a, out Vector3 b);
			thumb.position = Vector3.Lerp(a, b, v);
		}
	}
	// World positions of the empty and the full end of the bar, midway across it.
	protected void GetEnds(out Vector3 from, out Vector3 to)
	{
		Vector3[] c = mFG.worldCorners;
		Vector3 left = (c[0] + c[1]) * 0.5f, right = (c[2] + c[3]) * 0.5f, bottom = (c[0] + c[3]) * 0.5f, top = (c[1] + c[2]) * 0.5f;
		from = horizontal ? (inverted ? right : left) : (inverted ? top : bottom);
		to = horizontal ? (inverted ? left : right) : (inverted ? bottom : top);
	}
}

// A progress bar the pointer sets by pressing and dragging on it.
public class UISlider : UIProgressBar
{
	void OnPress(bool isPressed) { if (isPressed) SetFromScreen(UICamera.lastEventPosition); }
	void OnDrag(Vector2 delta) { SetFromScreen(UICamera.lastEventPosition); }
	void SetFromScreen(Vector2 screenPos)
	{
		Camera cam = UICamera.currentCamera;
		if (!enabled || mFG == null || cam == null) return;
		GetEnds(out Vector3 a, out Vector3 b);
		Vector2 sa = cam.WorldToScreenPoint(a), sb = cam.WorldToScreenPoint(b), axis = sb - sa;
		if (axis.sqrMagnitude > 0f) value = Vector2.Dot(screenPos - sa, axis) / axis.sqrMagnitude;
	}
}

/// <summary>
/// In this stub the scroll bar has an empty body and behaves as a plain slider. NGUI's scroll bar
/// also has a barSize that sizes its foreground and links to a scroll view.
/// </summary>
public class UIScrollBar : UISlider
{
}

/// <summary>
/// In this stub a click opens no list, and value changes only when set from code. NGUI's popup list
/// shows its items when clicked and sets value from the one picked.
/// </summary>
public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			var prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}
	public void Clear() { items.Clear(); }
	public void AddItem(string text) { items.Add(text); }
}

// Plays its clip through an audio source on the UI camera when its trigger comes.
public class UIPlaySound : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, Custom }
	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	public float volume = 1f, pitch = 1f;

	void OnHover(bool isOver) { if (trigger == (isOver ? Trigger.OnMouseOver : Trigger.OnMouseOut)) Play(); }
	void OnPress(bool isPressed) { if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Play(); }
	void OnClick() { if (trigger == Trigger.OnClick) Play(); }
	void Play()
	{
		// The clip plays from an audio source on the highest-depth UI camera here, whereas NGUI
		// plays it through an audio source on the scene's AudioListener.
		Camera cam = UICamera.mainCamera;
		if (!isActiveAndEnabled || audioClip == null || cam == null) return;
		var src = cam.GetComponent<AudioSource>();
		if (src == null) { src = cam.gameObject.AddComponent<AudioSource>(); src.playOnAwake = false; }
		src.pitch = pitch;
		src.PlayOneShot(audioClip, volume);
	}
}

public class UIDragDropRoot : MonoBehaviour
{
	public static Transform root;
	void OnEnable() { root = transform; }
	void OnDisable() { if (root == transform) root = null; }
}

// Lets the pointer drag the scroll view it sits in.
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
	void Start() { if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject); }
	void OnPress(bool pressed) { if (isActiveAndEnabled && scrollView != null) scrollView.Press(pressed); }
	void OnDrag(Vector2 delta) { if (isActiveAndEnabled && scrollView != null) scrollView.Drag(); }
}
