/*
 * Uses iTween to animate a float from one value to another and sends each step to a progress bar,
 * a label, an orthographic camera size, the Y position and the OnValUpdate delegate, depending on
 * which flags are set.
 */
using UnityEngine;
using System.Collections;

public class TweenValue : MonoBehaviour
{
	public delegate void delegateUpdate(float val);
	public bool IsForProgbar = true;
	public bool IsForLabel;
	public bool IsCamera;
	public bool IsPosY;
	public float duration = 1;
	public float delay;
	public float from;
	public float to;

	UIProgressBar probar;

	Camera camera;

	UILabel label;

	public delegateUpdate OnValUpdate;

	public string group = string.Empty;

	/// <summary>
	/// iTween calls this by name on each update.
	/// </summary>
	public void OnTweenUpdate(float val)
	{

		if(IsForProgbar && probar != null)
		{
			probar.value = val;
		}
		if(IsForLabel && label != null)
		{
			// The cast truncates toward zero, so 12.9 shows as "12".
			int intcash = (int)val;
			
			label.text = intcash.ToString();
		}
		if(IsCamera && camera != null)
		{
			camera.orthographicSize = val;
		}
		if(IsPosY)
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, val, gameObject.transform.position.z);
		}

		if(OnValUpdate != null)
			OnValUpdate(val);
	}

	void Start ()
	{
		// A from and to of both zero means no tween plays automatically.
		if(from != 0 || to != 0)
		{
			LunchTween(from,to,duration);
		}

	}

	/// <summary>
	/// The components are looked up here, so the flags must be set before this is called.
	/// </summary>
	public void LunchTween(float from, float to, float duration)
	{
		if(IsForProgbar)
		{
			probar = gameObject.GetComponent<UIProgressBar>();
		}
		if(IsForLabel)
		{
			label = gameObject.GetComponent<UILabel>();
		}
		if(IsCamera)
		{
			camera = gameObject.GetComponent<Camera>();
		}

		Hashtable param = new Hashtable();
		param.Add("delay", delay);
		param.Add("from", from);
		param.Add("to", to);
		param.Add("time", duration);
		// iTween finds the update method on this GameObject by its name.
		param.Add("onupdate", "OnTweenUpdate");
		
		iTween.ValueTo(gameObject, param);
	}

	/// <summary>
	/// Replays the tween from the Inspector context menu.
	/// </summary>
	[ContextMenu("Replay")]
	public void Play()
	{
	
		LunchTween(from, to, duration);
	}
}
