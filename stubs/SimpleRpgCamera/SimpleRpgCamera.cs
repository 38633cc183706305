// Stand-in for Simple RPG Camera (desktop and mobile): an orbit camera that follows its target in LateUpdate, with distance and angle limits, target offset, drag/pinch/wheel input and shake.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum CameraCollisionStyle { None, MoveCloser, FadeObjects }

// What both cameras share: x is the angle around the target's up axis, y the angle above the horizon.
public abstract class RpgCameraBase : MonoBehaviour
{
	public Transform target;
	public LayerMask collisionLayers = 1;
	public CameraCollisionStyle collisionStyle = CameraCollisionStyle.None;
	public float collisionAlpha = 0.15f, collisionFadeSpeed = 10f;
	public bool allowRotation = true, invertX, invertY, stayBehindTarget;
	public Vector2 targetOffset;
	public bool rotateObjects;
	public List<Transform> objectsToRotate = new List<Transform>();
	public bool fadeObjects;
	public float fadeDistance = 1.5f;
	public List<Renderer> objectsToFade = new List<Renderer>();
	public Vector2 originRotation;
	public bool returnToOrigin;
	public float returnSmoothing = 3f;
	public float distance = 10f, minDistance = 2f, maxDistance = 20f;
	public Vector2 sensitivity = new Vector2(4f, 4f);
	public float zoomSpeed = 1f, zoomSmoothing = 10f;
	public float minAngle = -30f, maxAngle = 80f;
	public bool Controllable { get; set; } = true;

	protected float m_X, m_Y, m_Distance;

	protected virtual void Awake()
	{
		Vector3 e = transform.eulerAngles;
		m_X = e.y; m_Y = e.x > 180 ? e.x - 360 : e.x;
		m_Distance = distance;
	}

	// This frame's rotation (degrees) and zoom (distance units, positive is closer); true while the player drags.
	protected abstract bool ReadInput(out Vector2 rotate, out float zoom);
	// True while something else moves the camera (a shake).
	protected virtual bool Held { get { return false; } }

	void LateUpdate()
	{
		if (target == null || Held) return;
		bool dragging = false;
		if (Controllable)
		{
			dragging = ReadInput(out Vector2 rotate, out float zoom);
			if (allowRotation) { m_X += invertX ? -rotate.x : rotate.x; m_Y += invertY ? -rotate.y : rotate.y; }
			distance -= zoom;
		}
		float k = Mathf.Clamp01(returnSmoothing * Time.deltaTime);
		if (!dragging && stayBehindTarget) m_X = Mathf.LerpAngle(m_X, target.eulerAngles.y, k);
		else if (!dragging && returnToOrigin) { m_X = Mathf.LerpAngle(m_X, originRotation.x, k); m_Y = Mathf.LerpAngle(m_Y, originRotation.y, k); }
		m_Y = Mathf.Clamp(m_Y, minAngle, maxAngle);
		distance = Mathf.Clamp(distance, minDistance, maxDistance);
		m_Distance = zoomSmoothing > 0 ? Mathf.Lerp(m_Distance, distance, zoomSmoothing * Time.deltaTime) : distance;

		Quaternion rot = Quaternion.Euler(m_Y, m_X, 0);
		Vector3 pivot = target.position + Vector3.up * targetOffset.y + rot * Vector3.right * targetOffset.x;
		Vector3 back = rot * Vector3.back;
		float d = m_Distance;
		if (collisionStyle == CameraCollisionStyle.MoveCloser && Physics.Raycast(pivot, back, out RaycastHit hit, d, collisionLayers))
			d = Mathf.Max(hit.distance - 0.1f, 0);
		transform.rotation = rot;
		transform.position = pivot + back * d;
		if (rotateObjects) foreach (var t in objectsToRotate) if (t != null) t.rotation = Quaternion.Euler(0, m_X, 0);
	}
}

// Mouse drag turns, the wheel zooms, and the two alternative keys zoom a step every zoomAltDelay seconds while held.
public class SimpleRpgCamera : RpgCameraBase
{
	static SimpleRpgCamera s_Camera;
	public bool lockCursor;
	public KeyCode zoomInAlt, zoomOutAlt;
	public float zoomAltDelay = 0.1f;
	float m_NextAlt;

	public static SimpleRpgCamera GetCamera() { return s_Camera != null ? s_Camera : null; }
	protected override void Awake() { base.Awake(); s_Camera = this; }
	void OnDestroy() { if (ReferenceEquals(s_Camera, this)) s_Camera = null; }

	protected override bool ReadInput(out Vector2 rotate, out float zoom)
	{
		bool dragging = Input.GetMouseButton(0) || Input.GetMouseButton(1);
		rotate = dragging ? new Vector2(Input.GetAxis("Mouse X") * sensitivity.x, -Input.GetAxis("Mouse Y") * sensitivity.y) : Vector2.zero;
		zoom = Input.GetAxis("Mouse ScrollWheel") * zoomSpeed;
		int alt = (Input.GetKey(zoomInAlt) ? 1 : 0) - (Input.GetKey(zoomOutAlt) ? 1 : 0);
		if (alt != 0 && Time.time >= m_NextAlt) { zoom += alt * zoomSpeed; m_NextAlt = Time.time + zoomAltDelay; }
		return dragging;
	}
}

// One finger turns (sensitivity tenths of a degree per pixel), two fingers pinch to zoom.
public class MobileSimpleRpgCamera : RpgCameraBase
{
	static MobileSimpleRpgCamera s_Camera;

	public static MobileSimpleRpgCamera GetCamera() { return s_Camera != null ? s_Camera : null; }
	protected override void Awake() { base.Awake(); s_Camera = this; }
	void OnDestroy() { if (ReferenceEquals(s_Camera, this)) s_Camera = null; }

	protected override bool ReadInput(out Vector2 rotate, out float zoom)
	{
		rotate = Vector2.zero; zoom = 0;
		if (Input.touchCount == 1)
		{
			Vector2 d = Input.GetTouch(0).deltaPosition;
			rotate = new Vector2(d.x * sensitivity.x, -d.y * sensitivity.y) * 0.1f;
		}
		else if (Input.touchCount >= 2)
		{
			Touch a = Input.GetTouch(0), b = Input.GetTouch(1);
			float before = Vector2.Distance(a.position - a.deltaPosition, b.position - b.deltaPosition);
			zoom = (Vector2.Distance(a.position, b.position) - before) * zoomSpeed * 0.01f;
		}
		return Input.touchCount > 0;
	}

	// The project's own VibrationCamera component, reached by name (its fields Min, Max, Speed, IsPlay) so that this file builds without it.
	Component Vibration { get { return GetComponent("VibrationCamera"); } }
	protected override bool Held { get { var v = Vibration; return v != null && (bool)v.GetType().GetField("IsPlay").GetValue(v); } }

	public void SetCameraRotate(float rotateX, float rotateY) { m_X = rotateX; m_Y = rotateY; }
	public float GetCameraRotateX() { return m_X; }
	public float GetCameraRotateY() { return m_Y; }
	public void SetTargetOffset(float offsetX, float offsetY) { targetOffset = new Vector2(offsetX, offsetY); }
	public float GetTargetOffsetX() { return targetOffset.x; }
	public float GetTargetOffsetY() { return targetOffset.y; }
	public void SetActive(bool active) { gameObject.SetActive(active); }

	// Zooms from one distance to another over the given seconds.
	public void PlayAnim(float fromDistance, float toDistance, float time)
	{
		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from", fromDistance, "to", toDistance, "time", time, "easetype", iTween.EaseType.linear, "onupdate", "OnTweenUpdate"));
	}
	public void OnTweenUpdate(float value) { distance = m_Distance = value; }

	// Shakes the camera inside the box min..max around where it stands, at the given speed per axis, for duration seconds.
	public void VibrationCamera(float[] min, float[] max, float[] speed, float duration)
	{
		Type type = Type.GetType("VibrationCamera", true);
		var old = Vibration;
		if (old != null) DestroyImmediate(old);
		var v = gameObject.AddComponent(type);
		foreach (var f in new[] { ("Min", (object)ToVector(min)), ("Max", ToVector(max)), ("Speed", ToVector(speed)), ("IsPlay", true) })
			type.GetField(f.Item1).SetValue(v, f.Item2);
		if (duration > 0) Destroy(v, duration);
	}

	static Vector3 ToVector(float[] a)
	{
		return a == null ? Vector3.zero : new Vector3(a.Length > 0 ? a[0] : 0, a.Length > 1 ? a[1] : 0, a.Length > 2 ? a[2] : 0);
	}
}
