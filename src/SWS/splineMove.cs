///<summary>
/// Animate a GameObject to traverse a predefined set of waypoints in the scene view.
/// Additionally allows to start a unity event after reaching a certain waypoint.
/// Support Tweaking the path at run-time using setter methods.
///</summary>

using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;

namespace SWS{
[AddComponentMenu("Simple Waypoint System/splineMove")]
public class splineMove : MonoBehaviour{

	public PathManager pathContainer;

    #region Classs Variables

    // General Settings
    public enum TimeValue { time, speed };
	public bool onStart;
	public TimeValue timeValue = TimeValue.speed;
	public float speed = 5;
    public bool moveToPath;
    public bool reverse;
    public int startPoint;
    [HideInInspector] public int currentPoint;

    public bool closeLoop;      // when true the object will move from the last waypoint
                                // to the first one as if it were one full loop
    
    public bool local;          // If checked the object will move in local space
    public float lookAhead;      // The higher the value the earlier the gameobject will rotate to look at the next waypoint.

    public float sizeToAdd;  // height added to all path points

    // Event system
    [HideInInspector]
    public List<UnityEvent> events = new List<UnityEvent>();

    // Easing control
    public PathType pathType = PathType.CatmullRom; // There are Linear, CatmullRom and CubicBezier path types available.
    public PathMode pathMode = PathMode.Full3D; // Setup axis for path.

    public enum LoopType { none, loop, pingPong };       // How to behave when end is reached.
    public Ease easeType = Ease.Linear;                // There are lots of types, check out the enums inside DoTween.cs
    private float originSpeed;
    public AnimationCurve animEaseType;

    public AxisConstraint lockPosition = AxisConstraint.None;    // Lock axis position
    public AxisConstraint lockRotation = AxisConstraint.X;    // Lock axis rotation
    public LoopType loopType = LoopType.none;           // Set the looping behavior.    

    [HideInInspector]
    public Vector3[] waypoints;                 // Waypoint transform.position in local or world space
    private Vector3[] wpPos;         // Waypoint positions used by the tween, with offsets applied

	// Run-time variable
	[HideInInspector]
	public Tweener tween;                       // access variable to control tween

    #endregion                          // Public variables 

    #region Init Methods
    void Start(){
	}


    public void SetPath(string name,float _speed)
    {
        GameObject go = GameObject.FindGameObjectWithTag("WayPoint");
        if (go == null)
        {
            go = GameObject.Find("Waypoint Manager");
        }
        WaypointManager wm = go.transform.GetComponent<WaypointManager>();
        if(wm)
        {
            PathManager[] paths = wm.GetComponentsInChildren<PathManager>(true);
            foreach (PathManager path in paths)
            {
                if (path.gameObject.name == name)
                {
                    speed = _speed;
                    pathContainer = path;
                    StartMove();
                }
            }
        }
    }


    public void StartMove()
    {
        if (pathContainer == null)
        {
            Debug.LogWarning(gameObject.name + " has no path! Please set Path Container.");
            return;
        }

        waypoints = pathContainer.GetPathPoints(local);
        originSpeed = speed;
        startPoint = Mathf.Clamp(startPoint, 0, waypoints.Length - 1);

        int start = startPoint;
        if (reverse)
        {
            System.Array.Reverse(waypoints);
            start = waypoints.Length - 1 - start;
        }

        Initialize(start);
        Stop();
        CreateTween();

        TDMove tdmove = gameObject.GetComponent<TDMove>();
        if (tdmove == null)
        {
            gameObject.AddComponent<TDMove>();
        }
    }

    void Initialize(int startAt = 0){

        if (startAt >= waypoints.Length)
            return;

        if (!moveToPath)
            startAt = 0;
        wpPos = new Vector3[waypoints.Length-startAt];

        for (int i=0; i<wpPos.Length; i++) {
            wpPos[i] = waypoints[i + startAt] + new Vector3(UnityEngine.Random.Range(-10, 10) * 0.1f, sizeToAdd, UnityEngine.Random.Range(-10, 10) * 0.1f);
		}

        for (int i = events.Count; i <= waypoints.Length-1; i++)
			events.Add(new UnityEvent());
	} 

    public Vector3 GetPointPos(int index)
    {
        return wpPos[index];
    }

    /*
     * Create tween object
     */
    void CreateTween(){

		TweenParams parms = new TweenParams();

        if (timeValue == TimeValue.speed)
            parms.SetSpeedBased();

        if (easeType == Ease.INTERNAL_Custom)
            parms.SetEase(animEaseType);
        else
            parms.SetEase(easeType);

        if (moveToPath)
            parms.OnWaypointChange(OnWaypointReached);
        else {
            Vector3 pos = wpPos[0];
            if (local)
                pos = pathContainer.transform.TransformPoint(pos);

            transform.position = pos;
            parms.OnWaypointChange(OnWaypointChange);
            parms.OnComplete(ReachedEnd);
        }

        if (local)
            tween = transform.DOLocalPath(wpPos, originSpeed, pathType, pathMode, 10, null)
                .SetAs(parms) // advanced options
                .SetOptions(closeLoop, lockPosition, lockRotation)
                .SetLookAt(lookAhead);
        else
            tween = transform.DOPath(wpPos, originSpeed, pathType, pathMode, 10)
                .SetAs(parms) // advanced options
                .SetOptions(closeLoop, lockPosition, lockRotation)
                .SetLookAt(lookAhead);

        if (!moveToPath && startPoint > 0){
			GoToWaypoint(startPoint);
            startPoint = 0;
		}

		if (originSpeed != speed)
			ChangeSpeed(speed);
	}

    void OnWaypointReached(int index){
		if (index <= 0)
			return;

		Stop();
		moveToPath = false;
		Initialize();
		CreateTween();
	}

	void OnWaypointChange(int index){
        if (reverse) index = waypoints.Length - 1 - index;

		currentPoint = index;

        if (events == null || events.Count - 1 < index || events[index] == null)
			return; 

		events[index].Invoke();
	}

    void ReachedEnd()
    {
        gameObject.GetComponent<MonoBaseMonster>().ReachEnd();
    }

    #endregion  // Setup Methods

    #region Runtime Controlling Methods
    /** Updates the current tween to go to specified point
     *  and plays it forward.
    */
    public void GoToWaypoint(int index){

		if (tween == null)
			return;

        if (reverse) index = waypoints.Length - 1 - index;
		tween.ForceInit();
		tween.GotoWaypoint (index);
	}

    /** Pauses the current tween for specified seconds
     * if seconds=0, pauses indefinitley, until is resumed
	 * manually with 'resume'.
	 * @param sec Pauses the current tween for specified seconds.
	 */
	public void Pause(float seconds = 0)
    {
		StopAllCoroutines();

		if (tween != null)
			tween.Pause();

        if (seconds>0)
			StartCoroutine(Wait(seconds));
	}

	IEnumerator Wait(float secs=0){		
		yield return new WaitForSeconds(secs);
        Resume();
    }

	/** Resumes the current tween.
	*/
	public void Resume(){
		if (tween != null)
			tween.Play();
	}

    /** Sets a new path container and update tween
     * @newPath new path container
     * 
    */
    public void SetPath(PathManager newPath)
    {
        Stop();
        pathContainer = newPath;
        StartMove();    // update tween
    }



    /** Stops the tween and its coroutines.
	*/
	public void Stop(){
		StopAllCoroutines();

		if (tween != null)
			tween.Kill(false);

		tween = null;
	}

	/** Stops the tween and resets the position to the start waypoint.
	*/
	public void ResetToStart(){
		Stop();
        
		currentPoint = 0;
		if (pathContainer)
            transform.position = pathContainer.waypoints[currentPoint].position + new Vector3(0, sizeToAdd, 0);

    }

    /** Changes the animation speed
     * @param value new speed of the current tween
     * */
	public void ChangeSpeed(float value){
		float newtimeScale = 1;

		if (timeValue == TimeValue.speed)
			newtimeScale = value/originSpeed;
		else
			newtimeScale = originSpeed/value;

		speed = value;

		if (tween != null)
			tween.timeScale = newtimeScale;
	}

    void OnDestroy()
    {
        Stop();
        TDMove tdmove = gameObject.GetComponent<TDMove>();
        Destroy(tdmove);
    }

    #endregion // Controlling Methods

} // class
} // namespace
