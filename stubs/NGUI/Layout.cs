// Stand-in for NGUI's layout and scrolling: grid and table layout of children, scroll views moving their panel (clip offset against position), spring panels and wrapped (recycled) item lists.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class ChildList
{
	// The children a grid or table lays out, in the order its sorting gives.
	internal static List<Transform> Get(Transform parent, bool hideInactive, int sorting, Comparison<Transform> custom)
	{
		var list = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform t = parent.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		Comparison<Transform> cmp = null;
		switch (sorting)
		{
			case 1: cmp = (a, b) => string.CompareOrdinal(a.name, b.name); break;
			case 2: cmp = (a, b) => a.localPosition.x.CompareTo(b.localPosition.x); break;
			case 3: cmp = (a, b) => b.localPosition.y.CompareTo(a.localPosition.y); break;
			case 4: cmp = custom; break;
		}
		return cmp == null ? list : list.OrderBy(t => t, Comparer<Transform>.Create(cmp)).ToList();
	}
	// Moves laid-out positions so that the point of their block (x0..x1, y0..y1) at the pivot comes to the origin.
	internal static void ApplyPivot(List<Transform> list, UIWidget.Pivot pivot, float x0, float x1, float y0, float y1)
	{
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		float dx = Mathf.LerpUnclamped(x0, x1, po.x), dy = Mathf.LerpUnclamped(y0, y1, po.y);
		if (dx == 0f && dy == 0f) return;
		foreach (var t in list) t.localPosition = new Vector3(t.localPosition.x - dx, t.localPosition.y - dy, t.localPosition.z);
	}
}

public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();
	public enum Arrangement { Horizontal, Vertical, CellSnap }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f, cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow;
	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;

	void Start() { Reposition(); }
	void Update() { if (repositionNow) Reposition(); }

	public List<Transform> GetChildList() { return ChildList.Get(transform, hideInactive, (int)sorting, onCustomSort); }
	public Transform GetChild(int index) { var l = GetChildList(); return index >= 0 && index < l.Count ? l[index] : null; }
	public void AddChild(Transform trans) { if (trans != null) { trans.parent = transform; Reposition(); } }

	public void Reposition()
	{
		repositionNow = false;
		var list = GetChildList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (var t in list)
		{
			Vector3 p = t.localPosition;
			if (arrangement == Arrangement.CellSnap)
			{
				if (cellWidth > 0f) p.x = Mathf.Round(p.x / cellWidth) * cellWidth;
				if (cellHeight > 0f) p.y = Mathf.Round(p.y / cellHeight) * cellHeight;
			}
			else p = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, p.z) : new Vector3(cellWidth * y, -cellHeight * x, p.z);
			t.localPosition = p;
			maxX = Math.Max(maxX, x); maxY = Math.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; y++; }
		}
		if (arrangement != Arrangement.CellSnap)
		{
			int cols = arrangement == Arrangement.Horizontal ? maxX : maxY, rows = arrangement == Arrangement.Horizontal ? maxY : maxX;
			ChildList.ApplyPivot(list, pivot, 0f, cols * cellWidth, -rows * cellHeight, 0f);
		}
		onReposition?.Invoke();
	}
}

// Lays children out in rows and columns sized by their widgets' bounds.
public class UITable : MonoBehaviour
{
	public delegate void OnReposition();
	public enum Direction { Down, Up }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
	public int columns;
	public Direction direction = Direction.Down;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;
	public bool repositionNow;
	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;

	void Start() { Reposition(); }
	void Update() { if (repositionNow) Reposition(); }

	public List<Transform> GetChildList() { return ChildList.Get(transform, hideInactive, (int)sorting, onCustomSort); }

	public void Reposition()
	{
		repositionNow = false;
		var list = GetChildList();
		int cols = columns > 0 ? columns : Math.Max(list.Count, 1), rows = (list.Count + cols - 1) / cols;
		var bounds = new Bounds[list.Count];
		float[] colW = new float[cols], rowH = new float[Math.Max(rows, 1)];
		for (int i = 0; i < list.Count; i++)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i]);
			Vector3 s = list[i].localScale;
			b.center = Vector3.Scale(b.center, s);
			b.extents = Vector3.Scale(b.extents, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			bounds[i] = b;
			colW[i % cols] = Math.Max(colW[i % cols], b.size.x);
			rowH[i / cols] = Math.Max(rowH[i / cols], b.size.y);
		}
		float y = 0f;
		for (int r = 0, i = 0; r < rows; r++)
		{
			float x = 0f;
			for (int c = 0; c < cols && i < list.Count; c++, i++)
			{
				Bounds b = bounds[i];
				Vector3 p = list[i].localPosition;
				p.x = x + padding.x - b.min.x;
				p.y = direction == Direction.Down ? -(y + padding.y) - b.max.y : y + padding.y - b.min.y;
				list[i].localPosition = p;
				x += colW[c] + padding.x * 2f;
			}
			y += rowH[r] + padding.y * 2f;
		}
		float w = colW.Sum() + padding.x * 2f * cols;
		ChildList.ApplyPivot(list, pivot, 0f, w, direction == Direction.Down ? -y : 0f, direction == Direction.Down ? 0f : y);
		onReposition?.Invoke();
	}
}

// Scrolls its panel's content: moving the panel and shifting its clip offset back keeps the view in place while the content moves.
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }
	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public float momentumAmount = 35f;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public OnDragNotification onDragStarted, onDragFinished;
	UIPanel mPanel;
	Vector3 mMomentum;
	bool mPressed, mDragStarted;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
	public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }
	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); } }
	// The content's widgets in the panel's space.
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	// Bounds are measured afresh at every use, so there is nothing to forget.
	public void InvalidateBounds() { }
	public void DisableSpring() { var sp = GetComponent<SpringPanel>(); if (sp != null) sp.enabled = false; }
	public void ResetPosition()
	{
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
	}
	// 0..1 along each axis: 0 shows the content's left/top edge, 1 its right/bottom edge.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		Vector3 shift = Vector3.zero;
		if (canMoveHorizontally) shift.x = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x) - clip.x;
		if (canMoveVertically) shift.y = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y) - clip.y;
		MoveRelative(-shift);
	}
	// Brings content that left the view back to its edges (or to the pivot side when it is smaller than the view).
	public bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		Vector2 po = NGUIMath.GetPivotOffset(contentPivot);
		Vector3 off = Vector3.zero;
		if (canMoveHorizontally) off.x = Constrain(b.min.x, b.max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f, po.x);
		if (canMoveVertically) off.y = Constrain(b.min.y, b.max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f, po.y);
		if (off.sqrMagnitude < 0.1f) return false;
		if (instant) { MoveRelative(off); mMomentum = Vector3.zero; }
		else SpringPanel.Begin(gameObject, transform.localPosition + off, 13f);
		return true;
	}
	static float Constrain(float min, float max, float viewMin, float viewMax, float pivot)
	{
		if (max - min <= viewMax - viewMin) return Mathf.Lerp(viewMin - min, viewMax - max, pivot);
		if (min > viewMin) return viewMin - min;
		if (max < viewMax) return viewMax - max;
		return 0f;
	}
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
	}

	public void Press(bool pressed)
	{
		if (!isActiveAndEnabled) return;
		if (pressed) { mMomentum = Vector3.zero; DisableSpring(); mPressed = true; mDragStarted = false; return; }
		mPressed = false;
		if (restrictWithinPanel && dragEffect == DragEffect.MomentumAndSpring && RestrictWithinBounds(false)) mMomentum = Vector3.zero;
		if (mDragStarted) { mDragStarted = false; onDragFinished?.Invoke(); }
	}
	// Follows the current touch's movement on the screen, along the axes the view may move.
	public void Drag()
	{
		var t = UICamera.currentTouch;
		Camera cam = UICamera.currentCamera;
		if (!mPressed || !isActiveAndEnabled || t == null || cam == null) return;
		if (!mDragStarted) { mDragStarted = true; onDragStarted?.Invoke(); }
		float z = cam.WorldToScreenPoint(transform.position).z;
		Vector3 world = cam.ScreenToWorldPoint(new Vector3(t.pos.x, t.pos.y, z)) - cam.ScreenToWorldPoint(new Vector3(t.pos.x - t.delta.x, t.pos.y - t.delta.y, z));
		Vector3 local = transform.InverseTransformPoint(world) - transform.InverseTransformPoint(Vector3.zero);
		if (movement == Movement.Custom) { local.x *= customMovement.x; local.y *= customMovement.y; }
		if (!canMoveHorizontally) local.x = 0f;
		if (!canMoveVertically) local.y = 0f;
		local.z = 0f;
		if (dragEffect != DragEffect.None) mMomentum = Vector3.Lerp(mMomentum, mMomentum + local * (0.01f * momentumAmount), 0.67f);
		MoveRelative(local);
	}
	// While held the momentum fades (only recent movement counts); once released it carries the content on.
	void LateUpdate()
	{
		if (mPressed) mMomentum *= Mathf.Exp(-9f * Time.unscaledDeltaTime);
		if (mPressed || mMomentum.sqrMagnitude < 1e-6f) return;
		MoveRelative(NGUIMath.SpringDampen(ref mMomentum, 9f, Time.unscaledDeltaTime));
		if (restrictWithinPanel && dragEffect == DragEffect.MomentumAndSpring && RestrictWithinBounds(false)) mMomentum = Vector3.zero;
		if (mMomentum.sqrMagnitude < 1e-6f) mMomentum = Vector3.zero;
	}
}

// Eases a panel's position toward the target, keeping its clip area in place, then calls onFinished and stops.
[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();
	public static SpringPanel current;
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
	void Update()
	{
		var panel = GetComponent<UIPanel>();
		Vector3 before = transform.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.unscaledDeltaTime);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) { after = target; enabled = false; }
		transform.localPosition = after;
		Vector3 moved = after - before;
		if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - moved.x, panel.clipOffset.y - moved.y);
		if (done && onFinished != null) { current = this; onFinished(); current = null; }
	}
}

// A few children stand for a long list: as the view scrolls, an item that leaves one end moves to the other and is filled again through onInitializeItem(go, wrapIndex, realIndex).
public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);
	public int itemSize = 100;
	public bool cullContent = true;
	public int minIndex, maxIndex;
	public bool hideInactive;
	public OnInitializeItem onInitializeItem;
	UIPanel mPanel;
	UIScrollView mScroll;
	bool mHorizontal, mHooked;
	Vector3 mStartPos;
	readonly List<Transform> mChildren = new List<Transform>();

	void Start()
	{
		SortBasedOnScrollMovement();
		WrapContent();
	}
	void OnMove(UIPanel p) { WrapContent(); }
	void OnDestroy() { if (mHooked && mPanel != null) mPanel.onClipMove -= OnMove; }

	bool CacheScrollView()
	{
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
		if (mScroll == null) return false;
		mHorizontal = mScroll.movement != UIScrollView.Movement.Vertical;
		if (!mHooked) { mHooked = true; mStartPos = mPanel.transform.localPosition; mPanel.onClipMove += OnMove; }
		return true;
	}

	// Orders the items along the scroll axis and lines them up from the start, filling each.
	public void SortBasedOnScrollMovement()
	{
		if (!CacheScrollView()) return;
		mChildren.Clear();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeInHierarchy) mChildren.Add(t);
		}
		var sorted = mHorizontal ? mChildren.OrderBy(t => t.localPosition.x).ToList() : mChildren.OrderByDescending(t => t.localPosition.y).ToList();
		mChildren.Clear(); mChildren.AddRange(sorted);
		for (int i = 0; i < mChildren.Count; i++)
		{
			mChildren[i].localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(mChildren[i], i);
		}
	}

	// Moves items that fell more than half the list's length behind the view's centre to its other side (within minIndex..maxIndex unless both are equal).
	public void WrapContent()
	{
		if (!CacheScrollView()) return;
		if (mChildren.Count == 0) { SortBasedOnScrollMovement(); if (mChildren.Count == 0) return; }
		int axis = mHorizontal ? 0 : 1;
		float extents = itemSize * mChildren.Count * 0.5f;
		Vector3[] corners = mPanel.worldCorners;
		for (int i = 0; i < 4; i++) corners[i] = transform.InverseTransformPoint(corners[i]);
		float center = (corners[0][axis] + corners[2][axis]) * 0.5f;
		float min = Math.Min(corners[0][axis], corners[2][axis]) - itemSize, max = Math.Max(corners[0][axis], corners[2][axis]) + itemSize;
		bool allWithinRange = true;
		for (int i = 0; i < mChildren.Count; i++)
		{
			Transform t = mChildren[i];
			if (t == null) continue;
			Vector3 pos = t.localPosition;
			bool moved = false;
			for (int guard = 0; guard < 10000; guard++)
			{
				float distance = pos[axis] - center;
				if (distance >= -extents && distance <= extents) break;
				Vector3 next = pos;
				next[axis] += distance < 0f ? extents * 2f : -extents * 2f;
				int realIndex = Mathf.RoundToInt(next[axis] / itemSize);
				if (minIndex != maxIndex && (realIndex < minIndex || realIndex > maxIndex)) { allWithinRange = false; break; }
				pos = next; moved = true;
			}
			if (moved) { t.localPosition = pos; UpdateItem(t, i); }
			if (cullContent)
			{
				bool show = pos[axis] > min && pos[axis] < max;
				if (t.gameObject.activeSelf != show) t.gameObject.SetActive(show);
			}
		}
		mScroll.restrictWithinPanel = !allWithinRange;
	}

	void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem == null) return;
		int realIndex = Mathf.RoundToInt((mHorizontal ? item.localPosition.x : item.localPosition.y) / itemSize);
		onInitializeItem(item.gameObject, index, realIndex);
	}

	/// <summary>The project's addition: scrolls at once so that item number index (from the first, along the list) starts the view, and refills the items.</summary>
	public void ToIndex(int index)
	{
		if (!CacheScrollView()) return;
		mScroll.DisableSpring();
		mScroll.MoveRelative(IndexPosition(index) - mPanel.transform.localPosition);
		WrapContent();
	}
	/// <summary>The project's addition: as ToIndex, but the panel springs there with the given strength.</summary>
	public void SprineToIndex(int index, int strength)
	{
		if (!CacheScrollView()) return;
		SpringPanel.Begin(mPanel.gameObject, IndexPosition(index), strength);
	}
	// The panel position that shows the item first: items run right (horizontal) or down (vertical) from the start position.
	Vector3 IndexPosition(int index)
	{
		if (minIndex != maxIndex) index = mHorizontal ? Mathf.Clamp(index, minIndex, maxIndex) : -Mathf.Clamp(-index, minIndex, maxIndex);
		return mStartPos + (mHorizontal ? new Vector3(-index * itemSize, 0f, 0f) : new Vector3(0f, index * itemSize, 0f));
	}
}
