/*
 * When an animator state whose name is in StateList is entered, switches on the descendants tagged
 * ShowEffect or ShowAudio whose names start with that state name plus "#", and switches off the
 * others of the same kind. The tagged descendants are collected once per behaviour instance on the
 * first matching state entry, then reused. Effects and audio are handled independently: a kind is
 * only touched when at least one of its objects matches, so a state with no matching audio leaves
 * the current audio as it was.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoEffectManager : StateMachineBehaviour {

	static List<string> _stateList = new List<string>();
	/// <summary>
	/// Static, so shared by every instance; the four defaults are refilled whenever the list is
	/// empty, including after an empty list is assigned.
	/// </summary>
	public static List<string> StateList
	{
		get
		{
			if(_stateList.Count ==0)
			{
				_stateList.Add ("appear");
				_stateList.Add ("idle");
				_stateList.Add ("idle02");
                _stateList.Add("skill01");
			}
			return _stateList;
		}
		set
		{
			_stateList = value;
		}
	}

	/// <summary>
	/// Guards the one-time scan, so tagged children added to the hierarchy later are never
	/// collected.
	/// </summary>
	bool is_init;
	Transform child_tf;
	AudioSource ads;
	List<Transform> eff_list = new List<Transform>();
	List<Transform> aud_list = new List<Transform>();
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		SetEffect(animator, stateInfo, true);
	}
	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		
	}
	void SetEffect(Animator animator, AnimatorStateInfo stateInfo, bool active)
	{
		foreach(string s in StateList)
		{
			// The first listed name that matches wins; later entries are not checked.
			if(stateInfo.IsName(s)){
				// The "#" keeps prefixes apart: "idle#glow" matches state idle, but "idle02#glow"
				// does not, because it does not begin with "idle#".
				GetEffectRoot(animator.transform,s+ "#", active);
				break;
			}
		}
	}

	void GetEffectRoot(Transform tf, string name, bool active)
	{
		if(!is_init){
			is_init = true;
			GetGoForType(tf);
		}
		if(eff_list.Count == 0 && aud_list.Count == 0)
		{
			return;
		}
		List<Transform> target_effects = new List<Transform>();
		for(int i = 0; i < eff_list.Count; i++)
		{
			if(eff_list[i].name.IndexOf(name)==0)
			{
				target_effects.Add(eff_list[i]);
			}
		}

		if(target_effects.Count >0){
			
		// Everything is switched off before the targets are switched on, so only the matching
		// objects end up active.
		for(int i = 0; i < eff_list.Count; i++)
			{
				EffectOff(eff_list[i].gameObject);
			}
			for(int i = 0; i < target_effects.Count; i++)
			{
					EffectOn(target_effects[i].gameObject);
			}				

		}
		List<Transform> target_Auds = new List<Transform>();
		for(int i = 0; i < aud_list.Count; i++)
		{
			if(aud_list[i].name.IndexOf(name)==0)
			{
				target_Auds.Add(aud_list[i]);
			}
		}
		if(target_Auds.Count>0)
		{
			
			for(int i = 0; i < aud_list.Count; i++)
			{
				SetAudio(aud_list[i].gameObject, false);
			}
			for(int i = 0; i < target_Auds.Count; i++)
			{
				SetAudio(target_Auds[i].gameObject, true);
			}
		}

	}
	/// <summary>
	/// Recursion stops at a tagged object, so tagged objects nested inside another tagged object
	/// are not collected on their own.
	/// </summary>
	void GetGoForType(Transform tf)
	{
		for(int i = 0; i < tf.childCount; i++)
		{
			child_tf = tf.GetChild(i);
			if(child_tf.tag.CompareTo("ShowEffect")==0)
			{
				eff_list.Add(child_tf);
			}else if(child_tf.tag.CompareTo("ShowAudio")==0){
				aud_list.Add(child_tf);
			}
			else{
				GetGoForType(child_tf);
			}
		}
	}
	void SetAudio(GameObject go, bool isactive)
	{
		go.SetActive(isactive);
		// Searches the object itself and then its ancestors, so one AudioSource can serve several
		// tagged children.
		ads = go.GetComponentInParent<AudioSource>();
		if(ads!=null)
		{
			if(isactive)
			{
				ads.Play();
			}else{
				ads.Stop();
			}
		}
	}
	void EffectOn(GameObject gameObject)
	{
		gameObject.SetActive(true);
		r = gameObject.GetComponentsInChildren<Renderer> ();
		for (int i = 0; i < r.Length; i++) {
			r [i].enabled = true;
		}
		grd = gameObject.GetComponent<Renderer>();
		if(grd != null)
			grd.enabled =true;
		c = gameObject.GetComponentsInChildren<ParticleSystem> ();
		for (int i = 0; i < c.Length; i++) {
			c [i].Play (true);
		}
		al = gameObject.GetComponentsInChildren<Animator> ();
		int id=0;
		for (int i = 0; i < al.Length; i++) {
			atr = al [i];
			aci = atr.GetCurrentAnimatorClipInfo (0);
			for (int j = 0; j < aci.Length; j++) {
				id = Animator.StringToHash (aci [j].clip.name);
				if (atr.HasState (0, id)){
					atr.Play (id, 0, 0f);
				}

			}
		}

		tr = gameObject.GetComponentInChildren<TrailRenderer> ();
		if (tr != null) {
			// Restores the positive trail time that EffectOff turned negative, keeping its
			// magnitude.
			tr.time = System.Math.Abs (tr.time); 
		}

	}
	Renderer[] r ;
	Renderer grd;
	ParticleSystem[] c ;
	Animator[] al ;
	Animator atr ;
	AnimatorClipInfo[] aci ;
	TrailRenderer tr;
	Renderer re;
	void EffectOff(GameObject gameObject)
	{
		gameObject.SetActive(false);
		c = gameObject.GetComponentsInChildren<ParticleSystem> ();
		for (int i = 0; i < c.Length; i++) {
			c [i].Stop (true);
		}

		r = gameObject.GetComponentsInChildren<Renderer> ();
		for (int i = 0; i < r.Length; i++) {
			re = r [i];
			// Renderers that carry a ParticleSystem, or that have no parent, are left enabled;
			// their particles were stopped above instead.
			if (!re.GetComponent<ParticleSystem> ()) {
				if (re.transform != null && re.transform.parent != null) {
					re.enabled = false;
				}
			}
		}
		grd = gameObject.GetComponent<Renderer>();
		if(grd !=null)
			grd.enabled = false;
		al = gameObject.GetComponentsInChildren<Animator> ();
		for (int i = 0; i < al.Length; i++) {
			al [i].StopPlayback ();
		}
		tr = gameObject.GetComponentInChildren<TrailRenderer> ();
		if (tr != null) {
			// Stores the trail time as negative, keeping its magnitude so that EffectOn can
			// restore it.
			tr.time = -System.Math.Abs (tr.time); 
		}

	}

}
