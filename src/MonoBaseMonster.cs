/*
 * Monster variant of the actor: on Start it tags itself Monster and sets its actor type, and
 * ReachEnd reports through rcb with its ID.
 */
using UnityEngine;

public  class MonoBaseMonster : MonoBaseActor {

    public delegate void ReachCallBack(int id);
    public ReachCallBack rcb;

    private float leisureStart;
    private float leisureTime = 10f;

    /// <summary>
    /// One-shot flag shared by all monsters: the first monster whose LateUpdate sees it clears it
    /// and switches to WAIT.
    /// </summary>
    public static bool openClick = false;
    public override void Awake() {
        base.Awake();

    }

    public MonoBaseMonster() {


    }

    public override void OnEnable() {
        base.OnEnable();
    }

    public override void Start() {
		base.Start();

		tag = "Monster";
		ActorType = CharacterManager.ACTOR_TYPE.MONSTER;
	}

    public override void Update() {
        base.Update();
    }

    public override void LateUpdate() {
        base.LateUpdate();
        if (openClick) {
            openClick = false;

            SetState(ACTOR_STATE.WAIT);
        }
    }

    public override void FiexedUpdate() {
        base.FiexedUpdate();
    }

    /// <summary>
    /// rcb must be assigned before this is called.
    /// </summary>
    public void ReachEnd() {
        rcb(ID);
    }
}
