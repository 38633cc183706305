/*
 * Animator state behaviour that forwards the enter, update and exit events to delegates set from
 * code. Each event is ignored while its delegate is null, and the layer index is not passed on.
 */
using UnityEngine;

public class StateMachine : StateMachineBehaviour
{
    /// <summary>
    /// The three delegate types share one signature, but being separate types they cannot be
    /// assigned to one another.
    /// </summary>
    public delegate void EnterDelgegate(Animator animator, AnimatorStateInfo stateInfo);
    public delegate void ExitDelegate(Animator animator, AnimatorStateInfo stateInfo);
    public delegate void UpdateDelegate(Animator animator, AnimatorStateInfo stateInfo);

    EnterDelgegate _stateEnter;
    UpdateDelegate _stateUpdate;
    ExitDelegate _stateExit;

    /// <summary>
    /// Assigning replaces any earlier handler. Using += goes through get and set and combines
    /// handlers.
    /// </summary>
    public EnterDelgegate StateEnter
    {
        set
        {
            _stateEnter = value;
        }
        get
        {
            return _stateEnter;
        }
    }

    public UpdateDelegate StateUpdate
    {
        get
        {
            return _stateUpdate;
        }
        set
        {
            _stateUpdate = value;
        }
    }

    public ExitDelegate StateExit
    {
        get
        {
            return _stateExit;
        }
        set
        {
            _stateExit = value;
        }
    }

    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The null check lets an animator run before any handler has been set.
        if (_stateEnter != null)
        {
            _stateEnter(animator, stateInfo);
        }
    }

    // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_stateUpdate != null)
        {
            _stateUpdate(animator, stateInfo);
        }
    }

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_stateExit != null)
        {
            _stateExit(animator, stateInfo);
        }
    }

}
