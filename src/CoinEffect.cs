/*
 * Flies a coin effect in two legs. After Play it moves each frame toward the fixed point
 * EffectInfo.EndVector, waits EffectInfo.deley seconds on arrival, then chases the live position
 * of EffectInfo.EndTransform and calls EffectEnd(true) when it reaches it. The field state drives
 * the legs: 0 is the first leg, -1 is waiting and 1 is the chase. Only WaitState moves it from -1
 * to 1. If EndTransform is gone at any point after Play, EffectEnd() is called instead.
 */
using System.Collections;
using UnityEngine;

public class CoinEffect : BaseEffect
{
    private bool isplay = false;

    private int state = 0;

    public override void Play()
    {
        base.Play();
        isplay = true;
    }

    private IEnumerator WaitState(float deley, int state)
    {
        yield return new WaitForSeconds(deley);
        this.state = state;
    }

    private void Update()
    {
        if (isplay == false)
        {
            return;
        }
        if (EffectInfo.EndTransform == null)
        {
            EffectEnd();
            return;
        }

        if (state == 0)
        {
            Vector3 target = EffectInfo.EndVector;
            float dis = Vector3.Distance(transform.position, target);
            if (dis < 0.5f)
            {
                // Setting -1 before starting the coroutine stops both branches from running, so
                // the coroutine starts only once and the coin stays still during the wait.
                state = -1;
                StartCoroutine(WaitState(EffectInfo.deley, 1));
            }
            else
            {
                // Translate works in local space, so after LookAt the forward step heads straight
                // at the target. A step longer than the distance left counts as arrival: Speed 30
                // at 0.02 s per frame gives 0.6 against 0.55 left.
                transform.LookAt(target);
                Vector3 offset = Vector3.forward * EffectInfo.Speed * Time.deltaTime;
                if (dis < Vector3.Magnitude(offset))
                {
                    state = -1;
                    StartCoroutine(WaitState(EffectInfo.deley, 1));
                }
                else
                {
                    transform.Translate(offset);
                }
            }
        }
        else if (state == 1)
        {
            Vector3 target = EffectInfo.EndTransform.position;
            float dis = Vector3.Distance(transform.position, target);
            if (dis < 0.5f)
            {
                state = 0;
                EffectEnd(true);
            }
            else
            {
                transform.LookAt(target);
                Vector3 offset = Vector3.forward * EffectInfo.Speed * Time.deltaTime;
                if (dis < Vector3.Magnitude(offset))
                {
                    state = 0;
                    EffectEnd(true);
                }
                else
                {
                    transform.Translate(offset);
                }
            }
        }
    }
}
