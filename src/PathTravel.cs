/*
 * Moves this object at constant speed through the world positions of the nodes in list order over
 * TimeLength seconds using iTween, then invokes an optional callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PathTravel : MonoBehaviour
{

	[ContextMenu ("Replay")]
	public void Play ()
	{
		RePlaye ();
	}

	public delegate void Callback ();
	/// <summary>
	/// 传一个回调，可以重设路径再循环播放...
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void RePlaye (Callback callback = null)
	{

		// Positions are read at call time, so nodes moved beforehand take effect. The array is
		// reused when the node count matches.
		if (anim_pos == null || anim_pos.Length != nodes.Count) {
			anim_pos = new Vector3[nodes.Count];
		}
		for (int i = 0; i < nodes.Count; i++) {
			anim_pos [i] = nodes [i].transform.position;
		}

		this.callback = callback;
		var tb = new Hashtable ();
		tb.Add ("path", anim_pos);
		tb.Add ("easetype", iTween.EaseType.linear);
		tb.Add ("time", TimeLength);
		// iTween calls endAnim by name on this object when the move ends.
		tb.Add ("oncomplete", "endAnim");
		iTween.MoveTo (gameObject, tb);

	}

	void endAnim ()
	{
		if (callback != null) {
			callback ();
		}
	}

	public List<GameObject> nodes = new List<GameObject> ();
	public float TimeLength = 2;
	Vector3[] anim_pos;
	Callback callback;
}
