using UnityEngine;

/// <summary>
/// Add this script to an object and it will be rotatable by mouse dragging.
/// </summary>

public class SpinWithMouse : MonoBehaviour
{
  	/// <summary>
  	/// Target object that will be rotated.
  	/// </summary>

  	public Transform target;

  	/// <summary>
  	/// Speed of the rotation.
  	/// </summary>

  	public float speed = 1f;

	Transform mTrans;

  	void Start ()
  	{
		mTrans = transform;
  	}

	void OnDrag (Vector2 delta)
	{
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
		
		if (target != null)
		{
			target.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * target.localRotation;
		}
		else
		{
			mTrans.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * mTrans.localRotation;
		}
		
	}
}
