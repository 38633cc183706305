/*
 * Homes in on EffectInfo.EndTransform after an optional wait of deley seconds. Each frame it turns
 * to face the target's current position and steps forward by Speed times the frame time. It calls
 * EffectEnd when within 0.5 or when the next step would pass the target. While Target is null it
 * just waits; once Target's game object is gone it calls EffectEnd(false).
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class EffectFollowMono : BaseEffect
{
    Tweener followTween;
    Tweener lookTween;

    private static float MAX_ROTATION_FRAME = 1;
    private bool isplay = false;

    const float MAX_ROTATION = 90;

    public override void Start()
    {

    }

    /// <summary>
    /// Wraps angles into 0 to 360 for inputs from -360 up: -90 gives 270 and 450 gives 90.
    /// </summary>
    float MakeSureRightRotation(float rotation)
    {
        rotation += 360;
        rotation %= 360;
        return rotation;
    }

    private void Awake()
    {

    }

    private void Update()
    {
        if (isplay == false)
        {
            return;
        }
        if (EffectInfo.Target == null)
        {
            return;
        }
        if (EffectInfo.Target.GetGameObject() == null)
        {
            EffectEnd(false);
            return;
        }
        Vector3 target = EffectInfo.EndTransform.position;
        float dis = Vector3.Distance(transform.position, target);
        if (dis < 0.5f)
        {
            EffectEnd();
        }
        else
        {
            transform.LookAt(target);
            Vector3 offset = Vector3.forward * EffectInfo.Speed * Time.deltaTime;
            if (dis < Vector3.Magnitude(offset))
            {
                EffectEnd();
            }
            else
            {
                transform.Translate(offset);
            }
        }
    }

    private IEnumerator WaitPlay(float deley)
    {
        yield return new WaitForSeconds(deley);
        isplay = true;
    }

    

    public override void Play()
    {
        base.Play();
        isplay = false;
        if (EffectInfo.deley > 0)
        {
            StartCoroutine(WaitPlay(EffectInfo.deley));
        }
        else
        {
            isplay = true;
        }

    }

}
