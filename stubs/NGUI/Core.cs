// Stand-in for NGUI's core: event delegates, helper tools and math, rects, widgets, panels (clipping, draw order), the root and draw calls; geometry is real, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
	readonly Callback mCallback;
	public bool oneShot;

	public EventDelegate(Callback call) { mCallback = call; }
	public bool Execute()
	{
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	// Runs every delegate of the list; the list may change while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var d in list.ToArray())
		{
			if (d == null) continue;
			d.Execute();
			if (d.oneShot) list.Remove(d);
		}
	}
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		var d = new EventDelegate(callback);
		list.Add(d);
		return d;
	}
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (var d in list) if (d != null && Equals(d.mCallback, callback)) return d;
		var n = new EventDelegate(callback);
		list.Add(n);
		return n;
	}
}

public static class NGUITools
{
	public static T FindInParents<T>(GameObject go) where T : Component { return go == null ? null : go.GetComponentInParent<T>(); }
	public static T FindInParents<T>(Transform trans) where T : Component { return trans == null ? null : trans.gameObject.GetComponentInParent<T>(); }

	// A box collider that covers the object's widget (and follows its size), or else all widgets below it.
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		var box = go.GetComponent<BoxCollider>();
		// A newly added collider is not made a trigger in this stub, whereas NGUI sets isTrigger
		// on the box collider it adds.
		if (box == null) box = go.AddComponent<BoxCollider>();
		var w = go.GetComponent<UIWidget>();
		if (w != null) w.autoResizeBoxCollider = true;
		UpdateWidgetCollider(box);
		return box;
	}
	internal static void UpdateWidgetCollider(BoxCollider box)
	{
		var w = box.GetComponent<UIWidget>();
		Bounds b;
		if (w != null) { var c = w.localCorners; b = new Bounds(c[0], Vector3.zero); b.Encapsulate(c[2]); }
		else b = NGUIMath.CalculateRelativeWidgetBounds(box.transform, box.transform);
		box.center = new Vector3(b.center.x, b.center.y, 0f);
		box.size = new Vector3(b.size.x, b.size.y, 0f);
	}

	// The widgets below the object belong to a new parent now: draw order is worked out again.
	public static void MarkParentAsChanged(GameObject go)
	{
		if (go == null) return;
		foreach (var w in go.GetComponentsInChildren<UIWidget>(true)) w.MarkAsChanged();
		UIPanel.s_Dirty = true;
	}
}

public static class NGUIMath
{
	// Distance covered while the velocity (units per 1/60 s) dies away at the given strength over deltaTime seconds.
	public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
	{
		if (strength <= 0f) return Vector3.zero;
		float keep = Mathf.Exp(-strength * deltaTime);
		Vector3 moved = velocity * ((1f - keep) * 60f / strength);
		velocity *= keep;
		return moved;
	}
	internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, 1f - Mathf.Exp(-strength * deltaTime));
	}
	internal static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		int i = (int)pv;
		return new Vector2(i % 3 * 0.5f, 1f - i / 3 * 0.5f);
	}
	// Bounds of the enabled widgets under content, in relativeTo's local space.
	internal static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		Matrix4x4 toLocal = relativeTo.worldToLocalMatrix;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		foreach (var w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (var c in w.worldCorners)
			{
				Vector3 p = toLocal.MultiplyPoint3x4(c);
				if (any) b.Encapsulate(p); else { b = new Bounds(p, Vector3.zero); any = true; }
			}
		}
		return b;
	}
}

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
	public abstract float finalAlpha { get; }
	public abstract Vector3[] worldCorners { get; }
	protected UIRect parentRect
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent) { var r = t.GetComponent<UIRect>(); if (r != null) return r; }
			return null;
		}
	}
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100, mHeight = 100, mDepth;
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;
	public bool autoResizeBoxCollider;
	public Vector4 drawRegion = new Vector4(0f, 0f, 1f, 1f);
	internal UIDrawCall m_DrawCall;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public override float finalAlpha { get { var p = parentRect; return mColor.a * (p != null ? p.finalAlpha : 1f); } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { if (mDepth != value) { mDepth = value; UIPanel.s_Dirty = true; } } }
	public int width
	{
		get { return mWidth; }
		set
		{
			// Widths below zero become zero here, whereas NGUI raises any width smaller than the
			// widget's minWidth up to that minimum.
			mWidth = Math.Max(value, 0);
			if (keepAspectRatio == AspectRatioSource.BasedOnWidth && aspectRatio > 0f) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
			SizeChanged();
		}
	}
	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = Math.Max(value, 0);
			if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
			SizeChanged();
		}
	}
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	internal Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

	// Corners in local space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}
	public override Vector3[] worldCorners { get { var c = localCorners; for (int i = 0; i < 4; i++) c[i] = transform.TransformPoint(c[i]); return c; } }

	internal UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }
	internal int raycastDepth { get { var p = panel; return (p != null ? p.depth * 1000 : 0) + mDepth; } }
	internal bool isVisible { get { return isActiveAndEnabled && finalAlpha > 0.001f; } }
	// What the widget draws with: widgets that share it and follow each other in depth share a draw call.
	internal virtual object materialKey { get { return null; } }
	public UIDrawCall drawCall { get { UIPanel.BuildAll(); return m_DrawCall; } }

	void SizeChanged()
	{
		if (keepAspectRatio == AspectRatioSource.Free && mHeight > 0) aspectRatio = mWidth / (float)mHeight;
		if (autoResizeBoxCollider) ResizeCollider();
		MarkAsChanged();
	}
	internal void ResizeCollider() { var box = GetComponent<BoxCollider>(); if (box != null) NGUITools.UpdateWidgetCollider(box); }
	public virtual void MarkAsChanged() { UIPanel.s_Dirty = true; }
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}

	protected virtual void OnEnable() { UIPanel.s_Dirty = true; }
	protected virtual void OnDisable() { UIPanel.s_Dirty = true; }
}

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);
	public enum RenderQueue { Automatic, StartAt, Explicit }

	internal static readonly List<UIPanel> s_List = new List<UIPanel>();
	internal static bool s_Dirty = true;
	static int s_BuiltFrame = -1;

	public OnClippingMoved onClipMove;
	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;
	public int sortingOrder;
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	internal readonly List<UIDrawCall> drawCalls = new List<UIDrawCall>();

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public override float finalAlpha { get { var p = parentRect; return mAlpha * (p != null ? p.finalAlpha : 1f); } }
	public int depth { get { return mDepth; } set { if (mDepth != value) { mDepth = value; s_Dirty = true; } } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
			mClipOffset = value;
			onClipMove?.Invoke(this);
		}
	}
	// Centre and size of the visible area in the panel's space.
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None) { Vector2 s = GetViewSize(); return new Vector4(0f, 0f, s.x, s.y); }
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}
	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }
	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		var root = NGUITools.FindInParents<UIRoot>(gameObject);
		float adj = root != null ? root.pixelSizeAdjustment : 1f;
		return new Vector2(Screen.width * adj, Screen.height * adj);
	}
	public override Vector3[] worldCorners
	{
		get
		{
			Vector4 r = finalClipRegion;
			float x0 = r.x - r.z * 0.5f, y0 = r.y - r.w * 0.5f, x1 = x0 + r.z, y1 = y0 + r.w;
			return new[] { transform.TransformPoint(x0, y0, 0f), transform.TransformPoint(x0, y1, 0f), transform.TransformPoint(x1, y1, 0f), transform.TransformPoint(x1, y0, 0f) };
		}
	}

	public void SetDirty() { s_Dirty = true; }
	public void Refresh() { s_Dirty = true; BuildAll(); }

	// Inside this panel's clip area and every clipping panel above it.
	internal bool IsVisible(Vector3 worldPos)
	{
		for (UIPanel p = this; p != null; p = p.transform.parent != null ? NGUITools.FindInParents<UIPanel>(p.transform.parent) : null)
		{
			if (p.mClipping == UIDrawCall.Clipping.None) continue;
			Vector3 l = p.transform.InverseTransformPoint(worldPos);
			Vector4 r = p.finalClipRegion;
			if (Mathf.Abs(l.x - r.x) > r.z * 0.5f || Mathf.Abs(l.y - r.y) > r.w * 0.5f) return false;
		}
		return true;
	}

	void OnEnable() { s_List.Add(this); s_Dirty = true; }
	void OnDisable() { s_List.Remove(this); s_Dirty = true; ReleaseDrawCalls(0); }
	// Draw calls past the first keep ones are no longer used: they wait in the inactive pool.
	void ReleaseDrawCalls(int keep)
	{
		if (drawCalls.Count <= keep) return;
		UIDrawCall.s_Inactive.AddRange(drawCalls.GetRange(keep, drawCalls.Count - keep));
		drawCalls.RemoveRange(keep, drawCalls.Count - keep);
	}

	// Groups each panel's widgets by depth into draw calls and gives them render queues, panels in depth order.
	internal static void BuildAll()
	{
		if (!s_Dirty && s_BuiltFrame == Time.frameCount) return;
		s_Dirty = false; s_BuiltFrame = Time.frameCount;
		int rq = 3000;
		foreach (var p in s_List.ToArray().OrderBy(p => p.mDepth))
		{
			UIDrawCall current = null;
			int n = 0;
			foreach (var w in p.GetComponentsInChildren<UIWidget>().Where(w => w.enabled && w.panel == p).OrderBy(w => w.depth))
			{
				w.m_DrawCall = null;
				object key = w.materialKey;
				if (key == null) continue;
				if (current == null || !Equals(current.m_Key, key))
				{
					if (n == p.drawCalls.Count) p.drawCalls.Add(new UIDrawCall());
					current = p.drawCalls[n++];
					current.m_Key = key;
					current.sortingOrder = p.sortingOrder;
				}
				w.m_DrawCall = current;
			}
			p.ReleaseDrawCalls(n);
			int start = p.renderQueue == RenderQueue.Automatic ? rq : p.startingRenderQueue;
			for (int i = 0; i < p.drawCalls.Count; i++) p.drawCalls[i].renderQueue = p.renderQueue == RenderQueue.Explicit ? start : start + i;
			rq = Math.Max(rq, start + (p.renderQueue == RenderQueue.Explicit ? 1 : p.drawCalls.Count));
		}
	}
}

// One batch of widgets drawn together; it only keeps its order here. Unused ones wait in a pool until ReleaseInactive.
public class UIDrawCall
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
	internal static readonly List<UIDrawCall> s_Inactive = new List<UIDrawCall>();
	internal object m_Key;
	public int renderQueue { get; internal set; }
	public int sortingOrder { get; internal set; }
	/// <summary>
	/// Here releasing only empties the pool list, whereas NGUI destroys the objects of the pooled
	/// draw calls.
	/// </summary>
	public static void ReleaseInactive() { s_Inactive.Clear(); }
}

// Scales the interface so that activeHeight UI units fill the screen height (the UI camera sees 2 world units).
public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }
	public Scaling scalingStyle = Scaling.Flexible;
	public int manualWidth = 1280, manualHeight = 720, minimumHeight = 320, maximumHeight = 1536;
	public bool fitWidth, fitHeight = true;

	public int activeHeight
	{
		get
		{
			int h = Math.Max(Screen.height, 1);
			// ConstrainedOnMobiles scales exactly like Constrained on every platform here, whereas
			// NGUI treats it as Constrained only on mobile platforms and as Flexible elsewhere.
			if (scalingStyle == Scaling.Flexible) return Mathf.Clamp(h, minimumHeight, maximumHeight);
			float aspect = Screen.width / (float)h;
			int byWidth = Mathf.RoundToInt(manualWidth / aspect);
			if (fitWidth && fitHeight) return Math.Max(byWidth, manualHeight);
			return fitWidth ? byWidth : manualHeight;
		}
	}
	public float pixelSizeAdjustment { get { return activeHeight / (float)Math.Max(Screen.height, 1); } }

	void Awake() { UpdateScale(); }
	void Update() { UpdateScale(); }
	void UpdateScale()
	{
		float s = 2f / Math.Max(activeHeight, 1);
		if (transform.localScale.x != s) transform.localScale = new Vector3(s, s, s);
	}
}
