/*
 * Spawns a hit effect prefab under this object at given local coordinates and destroys each one
 * about two seconds later. New effects go to the head of the list, so the oldest sits at the tail,
 * which is the only one Update checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClickEffect : MonoBehaviour 
{
	private GameObject prefab = null;
	
	private LinkedList<eff_info> click_effects = new LinkedList<eff_info>();
	public struct eff_info
	{
		public GameObject go;
		public float playtime;
	}
	
	// Use this for initialization
	void Start ()
	{
		if(prefab == null)
			prefab = Resources.Load("effect/fx_UI_hit_01") as GameObject;
	}
	
	public void PlayEffect(float x,float y,float z)
	{
		if(prefab != null)
		{
			eff_info eff = new eff_info();
			eff.go = Object.Instantiate(prefab);
			NGUIManager.SetParent(this.gameObject,eff.go);
			eff.go.transform.localPosition = new Vector3(x,y,z);

			eff.playtime = Time.realtimeSinceStartup;
			
			click_effects.AddFirst(eff);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if (click_effects.Count > 0) 
		{
			eff_info eff = click_effects.Last.Value;
			// At most one expired effect is removed per frame. realtimeSinceStartup ignores
			// Time.timeScale, so a paused game still clears effects.
			if (Time.realtimeSinceStartup - eff.playtime > 2f) 
			{
				click_effects.RemoveLast ();
				Object.Destroy (eff.go);                
			}
		}
	}
}
