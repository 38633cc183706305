/*
 * Each frame, after other updates, projects the two marker transforms through sourceCamera into
 * screen pixels, then sets this camera's normalized viewport rect to span them and scales its
 * orthographic size by the rect's height; the camera is disabled while the topLeft marker is
 * inactive.
 */
using UnityEngine;

/// <summary>
/// Changes the visible rectangle of this camera so that it covers the screen area between
/// topLeft and bottomRight as seen by the sourceCamera.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
  public Camera sourceCamera;
  public Transform topLeft;
  public Transform bottomRight;
  /// <summary>
  /// Orthographic size used when the region spans the full screen height; the applied size scales
  /// linearly with the region's height fraction.
  /// </summary>
  public float fullSize = 1f;

  Camera mCam;

  void Start()
  {
    mCam = GetComponent<Camera>();

    // Falls back to the main camera when none is assigned in the inspector.
    if (sourceCamera == null) sourceCamera = Camera.main;
  }

  void LateUpdate ()
  {
    if (topLeft == null || bottomRight == null) return;

    if (topLeft.gameObject.activeInHierarchy)
    {
      Vector3 corner0 = sourceCamera.WorldToScreenPoint(topLeft.position);
      Vector3 corner1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

      // Screen y grows upward, so bottomRight gives the lower edge; e.g. corners (100,600) and
      // (500,200) on an 800×800 screen give x 0.125, y 0.25, width 0.5, height 0.5, size
      // 0.5·fullSize.
      Rect rect = new Rect(
        corner0.x / Screen.width,
        corner1.y / Screen.height,
        (corner1.x - corner0.x) / Screen.width,
        (corner0.y - corner1.y) / Screen.height);

      float size = fullSize * rect.height;

      if (rect != mCam.rect) mCam.rect = rect;
      if (mCam.orthographicSize != size) mCam.orthographicSize = size;
      mCam.enabled = true;
    }
    else
    {
      mCam.enabled = false;
    }
  }
}
