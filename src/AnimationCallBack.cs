/*
 * Adds, for every clip in this object's Animator controller that lacks one, an animation event at
 * time 0 that calls OnAnimStart with the clip's name, so clip starts reach animStartCallback along
 * with this GameObject. AnimeCallBack takes the parent's MonoBaseActor and fires its one-shot aec
 * delegate with the actor's current state, then clears it.
 */
using UnityEngine;

public class AnimationCallBack : MonoBehaviour {

    public delegate void AnimStartCallback(GameObject go, string anim);
    public AnimStartCallback animStartCallback;
    // Use this for initialization
    public void Awake()
    {
        Animator anim = gameObject.GetComponent<Animator>();
        if (anim == null)
            return;
        if (anim.runtimeAnimatorController != null)
        {
            AnimationClip[] aniinfo = anim.runtimeAnimatorController.animationClips;
            for (int i = 0; i < aniinfo.Length; i++)
            {
                // Clips come from the controller and can be shared, so a clip that already has the
                // event is skipped; repeated Awake calls then add no duplicates.
                if (System.Array.Exists(aniinfo[i].events, x => x.functionName == "OnAnimStart"))
                    continue;
                AnimationEvent e = new AnimationEvent();
                e.stringParameter = aniinfo[i].name;
                e.time = 0f;
                e.functionName = "OnAnimStart";
                aniinfo[i].AddEvent(e);
            }
        }   
    }
    void AnimeCallBack(string state)
    {
        Transform t = gameObject.transform.parent;
        MonoBaseActor actor = t.GetComponent<MonoBaseActor>();
        switch(state)
        {
           case "die02_end":
            
            break;

        }
        if(actor.aec!=null)
        {
            actor.aec((int)actor._curState);
            // Cleared after the call, so each assigned aec fires at most once.
            actor.aec = null;
        }
    }

    void AniemCallBack(string state)
    {

    }

    void OnAnimStart(string anim) 
    {
        if (animStartCallback!=null)
            animStartCallback(this.gameObject,anim);
    }
}
