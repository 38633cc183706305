// Stand-in for UnityEngine.UI (uGUI), UnityEngine.EventSystems and UnityEngine.Events: widgets keep their state, events call their listeners, and the pointer is over a graphic when its screen rect holds it.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	// Kept as its own component beside the object's Transform: a size and pivot; its rect is centred on the pivot.
	public sealed class RectTransform : Component
	{
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100), m_Pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		/// <summary>
		/// Anchors are not modelled here, so the size is always sizeDelta; in Unity that holds only
		/// when anchorMin equals anchorMax.
		/// </summary>
		public Rect rect { get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); } }

		// The rect on screen: the object's world position taken as screen pixels (an overlay canvas), scaled by its world scale.
		internal Rect ScreenRect()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			Rect r = rect;
			return new Rect(p.x + r.x * s.x, p.y + r.y * s.y, r.width * s.x, r.height * s.y);
		}
	}

	public sealed class Canvas : Behaviour
	{
		[SerializeField] bool m_OverrideSorting;
		[SerializeField] int m_SortingOrder;
		[SerializeField] RenderMode m_RenderMode;
		public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";
		[SerializeField] int m_FontSize = 14;
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1f;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class RawImage : Graphic
	{
		[SerializeField] Texture m_Texture;
		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
	}

	public class Selectable : MonoBehaviour { }

	/// <summary>The player presses a button by `button.onClick.Invoke()`.</summary>
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Slider : Selectable
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
		public class SliderEvent : UnityEvent<float> { }
		[SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
		[SerializeField] Direction m_Direction;
		[SerializeField] RectTransform m_FillRect;
		SliderEvent m_OnValueChanged = new SliderEvent();

		public Direction direction { get { return m_Direction; } set { m_Direction = value; } }
		public RectTransform fillRect { get { return m_FillRect; } set { m_FillRect = value; } }
		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
				if (v == m_Value) return;
				m_Value = v;
				m_OnValueChanged.Invoke(v);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public int index;
		public Vector2 screenPosition;
	}

	public class EventSystem : MonoBehaviour
	{
		static readonly List<EventSystem> s_Systems = new List<EventSystem>();
		public static EventSystem current { get { return s_Systems.Count > 0 ? s_Systems[s_Systems.Count - 1] : null; } }
		void OnEnable() { s_Systems.Remove(this); s_Systems.Add(this); }
		void OnDisable() { s_Systems.Remove(this); }

		public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
		/// <summary>
		/// pointerId is ignored here, and the mouse position is raycast again on each call; Unity
		/// instead asks the current input module about the pointer with that id.
		/// </summary>
		public bool IsPointerOverGameObject(int pointerId)
		{
			var l = new List<RaycastResult>();
			RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, l);
			return l.Count > 0;
		}

		/// <summary>Every raycast-target graphic under a canvas whose screen rect holds the position, topmost (drawn last) first.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			var drawn = new List<UI.Graphic>();
			foreach (var go in GameObject.s_All.ToArray()) if (go.transform.parent == null) Collect(go.transform, drawn);
			// Only hierarchy order decides which graphic is on top here. Canvas sortingOrder,
			// overrideSorting and renderMode are never read, unlike Unity's raycasters, which sort
			// by them.
			for (int i = drawn.Count - 1; i >= 0; i--)
			{
				var g = drawn[i];
				var rt = g.rectTransform;
				if (rt == null || g.canvas == null || !g.canvas.isActiveAndEnabled || !rt.ScreenRect().Contains(eventData.position)) continue;
				raycastResults.Add(new RaycastResult { gameObject = g.gameObject, index = raycastResults.Count, screenPosition = eventData.position });
			}
		}
		static void Collect(Transform t, List<UI.Graphic> drawn)
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (var g in t.gameObject.GetComponents<UI.Graphic>()) if (g.enabled && g.raycastTarget) drawn.Add(g);
			for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), drawn);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// Listeners added at run time; they are not copied when the owner is instantiated.
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> m_Listeners = new List<Delegate>();
		public void RemoveAllListeners() { m_Listeners.Clear(); }
		internal Delegate[] Listeners() { return m_Listeners.ToArray(); }
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { m_Listeners.Add(call); }
		public void RemoveListener(UnityAction call) { m_Listeners.Remove(call); }
		public void Invoke() { foreach (UnityAction a in Listeners()) a(); }
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { m_Listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_Listeners.Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Listeners()) a(arg0); }
	}
}
