// Stand-in for the MeleeWeaponTrail component: while enabled and emitting it records where its tip has been over the last lifeTime seconds (nothing draws the trail).
using System.Collections.Generic;
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
	public bool Emit = true;
	public float lifeTime = 1f;
	public readonly List<KeyValuePair<float, Vector3>> points = new List<KeyValuePair<float, Vector3>>();

	void Update()
	{
		points.RemoveAll(p => Time.time - p.Key > lifeTime);
		if (Emit) points.Add(new KeyValuePair<float, Vector3>(Time.time, transform.position));
	}

	void OnDisable() { points.Clear(); }
}
