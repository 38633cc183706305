/*
 * Tower variant of the actor that tags itself Tower and sets its actor type on Start.
 */
using UnityEngine;

public class MonoBaseTower : MonoBaseActor {

    public MonoBaseTower() {


    }

    public override void Start() {
		base.Start();
		tag = "Tower";
		ActorType = CharacterManager.ACTOR_TYPE.TOWER;
	}

    public override void Update() {
        base.Update();
    }

    public override void LateUpdate() {
        base.LateUpdate();
    }
}
