/*
 * Shared MonoBehaviour for game characters that puts an Animator, a NavMeshAgent, DOTween movement
 * tweens and renderer materials behind one API. SetState maps an ACTOR_STATE to a cached animator
 * hash and plays it. The chosen state is remembered, so OnEnable and AddModel can replay it once
 * an Animator appears. Movement goes either through the NavMeshAgent (SetDestination, stop and
 * resume) or through a single actionTween that JumpTo and MoveTo replace. The end callback aec is
 * set by SetState and fired at most once by AnimeCallBack or MoveTo before being cleared, while
 * hit flashes and shaking keep their own flags and timers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Core.Util;
using Core.Framework;
using DG.Tweening;

public class MonoBaseActor : MonoBehaviour {
    /// <summary>
    /// Values start at 1 so GetAnimeHash can index its table with the state minus 1; NULL has no
    /// entry, and the order here must stay in step with the order of the hash list.
    /// </summary>
    public enum ACTOR_STATE {
        IDLE = 1,
        RUN,
        ATTACK,
        DIE,
        AGGRO,
        APPEAR,
        SKILL,
        WAIT,
        ATTACK02,
        AGGRO01,
        IDLE02,
        SKILL03,
        IDE02,
        AGGRO02,
        SKILL02,
        DIE01,
        ATTACK05,
        SKILL05,
        STUN,
        HURT01,
        IDLE01,
        IDLE03,
        NULL
    }

    public delegate void actionBeginCallBack(int id);
    public delegate void actionEndCallBack(int id);

    public actionBeginCallBack abc;
    /// <summary>
    /// Pending end callback, called once with the current state as an int and then cleared.
    /// </summary>
    public actionEndCallBack aec;


    private Transform _transform;

    private Animator _animator;
    private NavMeshAgent _navMeshAgent;
    private CharacterController _characterConroller;

    private CharacterManager.ACTOR_TYPE _actorType = new CharacterManager.ACTOR_TYPE();
    private string _typeKey;

    [SerializeField]
    private int _id = 0;     //고유 ID
    [SerializeField]
    private int _hp = 100;
    [SerializeField]
    private int _mp = 100;
    public int maxHp = 0;
    [SerializeField]
    private float _speed = 1;
    /// <summary>
    /// Defaults to 0, which is not an ACTOR_STATE member; OnEnable and AddModel skip replaying the
    /// state in that case.
    /// </summary>
    [SerializeField]
    public ACTOR_STATE _curState = new ACTOR_STATE();
    private Vector3 _baseScale = Vector3.zero;
    private float _ModelRate = 1;
    /// <summary>
    /// Current shake offset in local space, subtracted before each new offset is applied so the
    /// shaking does not add up.
    /// </summary>
    private Vector3 deltaPos = Vector3.zero;
    /// <summary>
    /// True while a hit flash is showing; a SetActorColor call without force is ignored until
    /// ResumeColor clears it.
    /// </summary>
    private bool hitColoring = false;
    private Vector3 preVibrateV3 = Vector3.zero;
    /// <summary>
    /// Shake length in real-time seconds; LateUpdate ends the shake once this much time has passed.
    /// </summary>
    private float distVibrate = 0.1f;

    /// <summary>
    /// The one movement tween; JumpTo and MoveTo kill it before starting a new one, and
    /// ChangeActionSpeed rescales it.
    /// </summary>
    public Tween actionTween = null;

    /// <summary>
    /// When assigned, LateUpdate sets this actor's local rotation to zero every frame.
    /// </summary>
    public GameObject MoveHangingPoint;

    private SWS.splineMove _moveCom = null;

    private Vector3 _eulerAngles;

    private Vector3 _basePosition;

    private NavMeshPath _path;
    private NavMeshHit _hit;

    private Vector3 vec_target;

    private bool isVibrate = false;
    private float startVibrate = 0;

    private Ray height_ray = new Ray();

    private Vector3 hei_origin = new Vector3(0, 0, 0);

    private bool isPingPong = false;

    public float ActorHeight {
        get { return _characterConroller.height; }
        set { _characterConroller.height = value; }
    }

    public float Radius {
        get { return _characterConroller.radius; }
        set { _characterConroller.radius = value; }
    }

    public int HP {
        get { return _hp; }
        set { _hp = value; }
    }

    public int ID {
        get { return _id; }
        set { _id = value; }
    }

    public float Speed {
        get { return _speed; }
        set { _speed = value; }
    }

    public CharacterManager.ACTOR_TYPE ActorType {
        get { return _actorType; }
        set { _actorType = value; }
    }

    public string TypeKey {
        get { return _typeKey; }
        set { _typeKey = value; }
    }


    public SWS.splineMove moveCom {
        get { return _moveCom; }
        set { _moveCom = value; }
    }

    public Vector3 BaseScale {
        get { return _baseScale; }
        set { _baseScale = value; }
    }

    public Vector3 BaseEulerAngles {
        get { return _eulerAngles; }
        set { _eulerAngles = value; }
    }

    public Vector3 BasePosition {
        get { return _basePosition; }
        set { _basePosition = value; }
    }

    public float ModelRate{
        get { return _ModelRate; }
        set { _ModelRate = value; }
    }

    /// <summary>
    /// True only when an Animator exists and the recorded state is IDLE, APPEAR or WAIT; it checks
    /// _curState, not the clip actually playing.
    /// </summary>
    public bool IsLeisure(){
        if (_animator == null)
            return false;

        if (_curState.Equals(ACTOR_STATE.IDLE) ||
            _curState.Equals(ACTOR_STATE.APPEAR) ||
            _curState.Equals(ACTOR_STATE.WAIT))
            return true;

        return false;
    }

    /// <summary>
    /// Static, so all actors share one table, built on the first GetAnimeHash call.
    /// </summary>
    static List<int> _animeHash = new List<int>();

    /// <summary>
    /// Maps a zero-based index (state value minus 1) to that state's animator hash; for example,
    /// RUN = 2 gives index 1 and the hash of run01. An index past the 22 entries, such as NULL = 23
    /// giving index 22, returns 0, which SetState treats as a missing animation.
    /// </summary>
    private int GetAnimeHash(int idx)
    {
        if (_animeHash.Count == 0)//once
        {
            //IDLE = 1,
            _animeHash.Add(Animator.StringToHash("idle"));
            //RUN,
            _animeHash.Add(Animator.StringToHash("run01"));
            //ATTACK,
            _animeHash.Add(Animator.StringToHash("attack01"));
            //DIE,
            _animeHash.Add(Animator.StringToHash("die"));
            //AGGRO,
            _animeHash.Add(Animator.StringToHash("aggro"));
            //APPEAR,
            _animeHash.Add(Animator.StringToHash("appear"));
            //SKILL,
            _animeHash.Add(Animator.StringToHash("skill01"));
            //WAIT,
            _animeHash.Add(Animator.StringToHash("idle02"));
            //ATTACK02,
            _animeHash.Add(Animator.StringToHash("attack02"));
            //AGGRO01,
            _animeHash.Add(Animator.StringToHash("aggro01"));
            //IDLE02,
            _animeHash.Add(Animator.StringToHash("idle02"));
            //SKILL03,
            _animeHash.Add(Animator.StringToHash("skill03"));
            //IDE02,
            _animeHash.Add(Animator.StringToHash("die02"));
            //AGGRO02,
            _animeHash.Add(Animator.StringToHash("aggro02"));
            //SKILL02,
            _animeHash.Add(Animator.StringToHash("skill02"));
            //DIE01,
            _animeHash.Add(Animator.StringToHash("die01"));
            //ATTACK05,
            _animeHash.Add(Animator.StringToHash("attack05"));
            //SKILL05,
            _animeHash.Add(Animator.StringToHash("skill05"));
            //STUN
            _animeHash.Add(Animator.StringToHash("stun"));
            //HURT01
            _animeHash.Add(Animator.StringToHash("hurt01"));
            //IDLE01	
            _animeHash.Add(Animator.StringToHash("idle01"));
            //IDLE03
            _animeHash.Add(Animator.StringToHash("idle03"));
        }

        if (idx >= _animeHash.Count)
            return 0;
        return _animeHash[idx];
    }

    /// <summary>
    /// Allocates the reused path, hit and target values once, so SetDestination can fill vec_target
    /// without new allocations.
    /// </summary>
    public virtual void Awake() {
        _path = new NavMeshPath();
        _hit = new NavMeshHit();
        vec_target = new Vector3();
    }

    public void Release()
    {
        CharacterManager.GetInstance().DestroyActor(gameObject);
    }

    public virtual void OnEnable() {
        // _transform is cached only here, so Init relies on OnEnable having run at least once.
        _transform = gameObject.transform;

        if (_navMeshAgent == null)
        {
            _navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
        }

        // When the Animator is first found, a state recorded earlier by SetState is replayed; 0
        // means none was recorded.
        if (_animator == null) {
            _animator = gameObject.GetComponentInChildren<Animator>();

            if (_curState != 0) {
                SetState(_curState);
            }
        }

        // Clears any hit-flash value on the materials each time the actor is enabled.
        ResumeColor();
    }

    /// <summary>
    /// Instantiates the model prefab as a child and gives each of its Animators an
    /// AnimationCallBack component if it lacks one. It then rebinds _animator and replays the
    /// recorded state on the new model.
    /// </summary>
    public void AddModel(GameObject tmp) {

        GameObject objModel = Instantiate(tmp);

        Animator[] animator = objModel.GetComponentsInChildren<Animator>();
        for (int i = 0; i < animator.Length; i++)
        {
            GameObject goAnim = animator[i].gameObject;
            if (goAnim.GetComponent<AnimationCallBack>() == null)
                goAnim.AddComponent<AnimationCallBack>();
        }

        // Passing false keeps the model's local transform values instead of preserving its world
        // pose.
        objModel.transform.SetParent(gameObject.transform, false);

        // Only an actor with no rotation yet takes the prefab's rotation; an actor that is already
        // rotated keeps its own.
        if (gameObject.transform.eulerAngles == Vector3.zero)
            gameObject.transform.eulerAngles = tmp.transform.eulerAngles;
        objModel.transform.localPosition = Vector3.zero;
        objModel.transform.localRotation = Quaternion.identity;

        Animator am = objModel.GetComponent<Animator>();
        // AlwaysAnimate keeps the root Animator updating even when the model is off screen.
        if (am != null)
            am.cullingMode = AnimatorCullingMode.AlwaysAnimate;

        Utils.ChangeLayer(gameObject, Layers.ACTOR);

        // Takes the first Animator found under the actor as the one every later call drives.
        _animator = gameObject.GetComponentInChildren<Animator>();

        if (_curState != 0) {
            SetState(_curState);
        }
    }

    public virtual void Start() {
    }

    public virtual void Update() {

    }

    public virtual void LateUpdate() {

        if(MoveHangingPoint)
            gameObject.transform.localEulerAngles = Vector3.zero;

        // Each frame while shaking: undo the last offset, then apply a new random offset of at
        // most 0.1 units on the X/Z plane, with the circle's y moved into z. Once distVibrate real
        // seconds have passed, the saved position is restored exactly.
        if (isVibrate)
        {
            transform.localPosition -= deltaPos;
            deltaPos = Random.insideUnitCircle / 10;
            deltaPos.z = deltaPos.y;
            deltaPos.y = 0;
            transform.localPosition += deltaPos; 
            if (Time.realtimeSinceStartup - startVibrate >= distVibrate)
            {
                isVibrate = false;
                transform.localPosition = preVibrateV3;
            }
        }
    }

    public virtual void FiexedUpdate() {
    }

    public virtual void OnDestroy() {
    }

    /// <summary>
    /// Activating first runs OnEnable if the object was inactive, which caches _transform before
    /// the position is set; maxHp is reset to the starting hp.
    /// </summary>
    public void Init(int hp, int mp, Vector3 pos) {
        gameObject.SetActive(true);
        _hp = hp;
        _mp = mp;
        maxHp = hp;
        _transform.position = pos;
    }

    /// <summary>
    /// Records the state, then plays its clip from the start on layer 0. The state is recorded even
    /// when no Animator exists yet, so OnEnable or AddModel can play it later. It returns false
    /// then, when the state has no hash, or for HURT01 outside aggro.
    /// </summary>
    public bool SetState(ACTOR_STATE state, actionBeginCallBack abc_ = null, actionEndCallBack aec_ = null) {
        _curState = state;
        if (_animator == null) {
            return false;
        }

        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        // HURT01 plays only while layer 0 is in the aggro state; otherwise the call is refused.
        if (state == ACTOR_STATE.HURT01 && !stateInfo.IsName("aggro"))
        {
            return false;
        }

        int animeHash = GetAnimeHash((int)state - 1);
        if (animeHash == 0) {
            TDDebug.Warn("SetState failed! The " + name + " can not find animate from: " + state.ToString());
            return false;
        }

        _curState = state;

        // A state this Animator lacks is only logged; the call still replaces aec and returns
        // true.
        if (_animator.HasState(0, animeHash))
            _animator.Play(animeHash, 0, 0f);
        else
            TDDebug.Log(gameObject.transform.parent.name + "==Not State==" + state);

        // Replaces the pending end callback, so a call without one clears a callback set earlier.
        aec = aec_;

        return true;
    }

    /// <summary>
    /// Plays a clip by name on layer 0 without changing _curState. Nothing plays if the Animator's
    /// object is inactive or the state is missing, yet the method still returns true and replaces
    /// aec.
    /// </summary>
    public bool SetState(string state, actionBeginCallBack abc_ = null, actionEndCallBack aec_ = null) {
        if (_animator == null) {
            return false;
        }

        if (_animator.gameObject.activeInHierarchy)
        {
            int animeHash = Animator.StringToHash(state);
            if (_animator.HasState(0, animeHash))
                _animator.Play(state, 0, 0f);
        }

        aec = aec_;

        return true;
    }

    /// <summary>
    /// Returns false only when no Animator is bound.
    /// </summary>
    public bool SetFloat(string state, float f)
    {
        if (_animator == null)
        {
            return false;
        }

        _animator.SetFloat(state, f);

        return true;
    }

    /// <summary>
    /// Ignored when the actor has no agent or is inactive; the target is written into the reused
    /// vec_target before being handed to the agent.
    /// </summary>
    public void SetDestination(float x, float y, float z) {
        if (_navMeshAgent == null || !gameObject.activeInHierarchy)
            return;

        _path.ClearCorners();

        vec_target.x = x;
        vec_target.y = y;
        vec_target.z = z;

        _navMeshAgent.SetDestination(vec_target);

    }

    /// <summary>
    /// True when the actor is closer to the agent's destination than the agent's stopping distance;
    /// a NavMeshAgent must be present.
    /// </summary>
    public bool Reached() {

        float dist = Vector3.Distance(transform.position, _navMeshAgent.destination);

        if (dist < _navMeshAgent.stoppingDistance)
            return true;

        return false;
    }

    /// <summary>
    /// Traces a straight line on the NavMesh from the agent toward (x, y, z) without moving the
    /// agent. It returns the point where the trace stopped as {x, y, z}.
    /// </summary>
    public float[] DistanceToEdge(float x, float y, float z) {

        float[] result = new float[3];

        Vector3 pos = new Vector3(x, y, z);

        NavMeshHit hit;
        _navMeshAgent.Raycast(pos, out hit);

        result[0] = hit.position.x;
        result[1] = hit.position.y;
        result[2] = hit.position.z;

        return result;
    }

    public float GetStoppingDistance(){
        if (_navMeshAgent == null)
            return 0.0f;

        return _navMeshAgent.stoppingDistance;
    }

    public void SetNavMeshAgentActive(bool isActive) {
        if (_navMeshAgent == null || !gameObject.activeInHierarchy)
            return;

        _navMeshAgent.enabled = isActive;
    }
    /// <summary>
    /// Stopping and resuming are skipped unless the agent is enabled on an active object.
    /// </summary>
    public void StopNavMesh() {

        if (_navMeshAgent == null || !gameObject.activeInHierarchy || !_navMeshAgent.isActiveAndEnabled)
            return;
        _navMeshAgent.isStopped = true;
    }    

    public void ResumeNavMesh() {

        if (_navMeshAgent == null || !gameObject.activeInHierarchy || !_navMeshAgent.isActiveAndEnabled)
            return;

        _navMeshAgent.isStopped = false;
    }

    /// <summary>
    /// Whatever event name arrives, fires the pending end callback once with the current state and
    /// then clears it, so later events don't repeat it.
    /// </summary>
    private void AnimeCallBack(string state) {
        switch (state) {
            case "die02_end":
                break;
            default:
                break;
        }

        if (aec != null) {
            aec((int)_curState);
            aec = null;
        }
    }

    /// <summary>
    /// Sets _Value to val and the hit colour from hex on every child material that has those
    /// properties, then schedules ResumeColor after time seconds. While a flash is showing, only
    /// force applies a new one; it cancels the old timer so the new duration counts from now.
    /// </summary>
    public void SetActorColor(float val, string hex, float time, bool force) {
        if(hitColoring)
        {
            if (!force)
                return;
            CancelInvoke("ResumeColor");
        }

        hitColoring = true;
        Renderer[] smr = transform.GetComponentsInChildren<Renderer>();

        foreach (Renderer r in smr)
        {
            Material[] mtls = r.materials;

            for (int i = 0; i < mtls.Length; i++)
            {
                if (mtls[i] == null)
                    continue;
                if (mtls[i].HasProperty("_Value"))
                    mtls[i].SetFloat("_Value", val);
                // Both spellings of the hit-colour property are set, so materials using either one
                // are tinted.
                if (mtls[i].HasProperty("_hitcolor"))
                    mtls[i].SetColor("_hitcolor", Utils.hexToColor(hex));
                if (mtls[i].HasProperty("_Hitcolor"))
                    mtls[i].SetColor("_Hitcolor", Utils.hexToColor(hex));
            }
        }

        Invoke("ResumeColor", time);
    }

    /// <summary>
    /// Ends a flash by putting _Value back to 0 on every child material; the hit colour is left as
    /// it was.
    /// </summary>
    public void ResumeColor() {

        hitColoring = false;
        Renderer[] smr = transform.GetComponentsInChildren<Renderer>();

        foreach (Renderer r in smr)
        {
            Material[] mtls = r.materials;
            
                for (int i = 0; i < mtls.Length; i++)
            {
                if (mtls[i] == null)
                    continue;
                if (mtls[i].HasProperty("_Value"))
                    mtls[i].SetFloat("_Value", 0);
            }
        }
    }

    /// <summary>
    /// Switches to RUN after a random delay of 0 to 1 second, so actors started together begin
    /// running at different moments.
    /// </summary>
    public void DelayRun() {
        float rtime = Random.Range(0, 1.0f);
        Invoke("InvokeRun", rtime);
    }

    private void InvokeRun() {
        SetState(ACTOR_STATE.RUN);
    }

    /// <summary>
    /// Turns the actor to face v3 over duration seconds, rotating around Y only.
    /// </summary>
    public void DORotate(Vector3 v3, float duration) {
        transform.DOLookAt(v3, duration, AxisConstraint.Y);
    }

    public void SetAnimSpeed(float speed) {
        if (_animator == null) {
            return;
        }
        _animator.speed = speed;
    }

    /// <summary>
    /// Fades into the named state; Animator.CrossFade reads dist as a normalized transition time.
    /// </summary>
    public void CorssFade(string name,float dist)
    {
        _animator.CrossFade(name, dist);
    }

    public void StopAction() {
        if (actionTween != null) {
            actionTween.Kill();
            actionTween = null;
        }
    }

    /// <summary>
    /// Scales the running tween relative to the actor's base Speed; for example, Speed 2 and speed
    /// 3 give a timeScale of 1.5.
    /// </summary>
    public void ChangeActionSpeed(float speed) {
        if (actionTween != null) {
            actionTween.timeScale = speed / Speed;
        }
    }

    /// <summary>
    /// Replaces any running tween. With height 0 the move is a straight line and speed-based, so
    /// duration is read as units per second. Otherwise the actor makes one linear jump arc of that
    /// height lasting duration seconds. Neither path fires aec.
    /// </summary>
    public void JumpTo(Vector3 pos, float duration, float height) {
        if (actionTween != null) {
            actionTween.Kill();
            actionTween = null;
        }

        if (height == 0) {
            actionTween = transform.DOMove(pos, duration, false).SetSpeedBased().SetEase(Ease.Linear);
        } else {
            actionTween = transform.DOJump(pos, height, 1, duration).SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// Replaces any running tween with a linear move at speed units per second; on completion the
    /// pending end callback fires once with the current state and is cleared.
    /// </summary>
    public void MoveTo(Vector3 pos, float speed) {

        if (actionTween != null) {
            actionTween.Kill();
            actionTween = null;
        }
        actionTween = transform.DOMove(pos, speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(delegate () {
            if (aec != null) {
                aec((int)_curState);
                aec = null;
            }
        });
    }

    /// <summary>
    /// Starts the LateUpdate shake by saving the current local position and start time; a call
    /// during a running shake is ignored.
    /// </summary>
    public void PingPongScale(float dist) {
        if (isVibrate)
        {
            return;
        }

        startVibrate = Time.realtimeSinceStartup;
        preVibrateV3 = transform.localPosition;
        isVibrate = true;
    }

    IEnumerator SetPingPong(float dist) {
        dist = 0.2f;
        isPingPong = true;
        float st_time = Time.realtimeSinceStartup;
        transform.localScale = BaseScale * ModelRate * 0.97f;

        while (Time.realtimeSinceStartup - st_time < 0.04f) {
            yield return 0;
        }
  
        if (transform == null) {
            isPingPong = false;
            yield break;
        }
        transform.localScale = BaseScale * ModelRate * 1.03f;

        StartCoroutine(Set2());
    }

    IEnumerator Set2() {
        float st_time = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - st_time < 0.025f) {
            yield return 0;
        }
        transform.localScale = BaseScale * ModelRate;
        isPingPong = false;
    }

    /// <summary>
    /// Casts a ray straight down from y = 100 above the actor's X/Z position, up to 1000 units
    /// long. It returns the Y of the first collider hit, or 20 when nothing is hit.
    /// </summary>
    public float GetHeight() {
        float h = 20;
        hei_origin.x = transform.position.x;
        hei_origin.y = 100;
        hei_origin.z = transform.position.z;
        height_ray.origin = hei_origin;
        height_ray.direction = Vector3.down;

        RaycastHit hit;
        if (Physics.Raycast(height_ray, out hit, 1000)) {
            h = hit.point.y;
        }

        return h;
    }

    /// <summary>
    /// Re-reads the agent component before setting its radius, so the call works even before
    /// OnEnable has cached it.
    /// </summary>
    public void SetRadius(float radius)
    {
        _navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
        if (_navMeshAgent == null)
        {
            return;
        }
        _navMeshAgent.radius = radius;
    }

    /// <summary>
    /// Adds a NavMeshAgent only if none exists, then overwrites all its movement settings and
    /// refreshes the cached _navMeshAgent.
    /// </summary>
    public void AddNavMeshAgent(float speed, float angularSpeed, float acc, float stoppingDistance, float radius, float height) {
        _navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
        if (_navMeshAgent == null) {
            _navMeshAgent = gameObject.AddComponent<NavMeshAgent>();
        }

        _navMeshAgent.radius = radius;
        _navMeshAgent.height = height;
        _navMeshAgent.speed = speed;
        _navMeshAgent.angularSpeed = angularSpeed;
        _navMeshAgent.stoppingDistance = stoppingDistance;
        _navMeshAgent.acceleration = acc;
    }

    public void SetAvoidancePriority(int priority)
    {
        _navMeshAgent.avoidancePriority = priority;
    }

    /// <summary>
    /// Destroys the agent at once and nulls the field, so the null-guarded navigation methods do
    /// nothing afterwards.
    /// </summary>
    public void RemoveNavMesh() {
        if (_navMeshAgent != null) {
            DestroyImmediate(_navMeshAgent);
            _navMeshAgent = null;
        }
    }

    public void SetNavSpeed(float speed) {
        if (_navMeshAgent == null) {
            return;
        }
        _navMeshAgent.speed = speed;
    }

    public int GetID() {
        return ID;
    }
}
