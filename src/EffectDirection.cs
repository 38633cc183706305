/*
 * Sends the effect in a straight, level line: it resets to its parent's origin and rotation, then
 * tweens at Speed units per second to EndVector at its own current height, facing the target, and
 * calls EffectEnd on arrival.
 */
using DG.Tweening;
using UnityEngine;

public class EffectDirection : BaseEffect
{
    private Tweener tween;

    public Vector3 targetPos;

    public override void Play()
    {
        if (tween != null)
        {
            tween.Kill();
            tween = null;
        }
        this.gameObject.transform.localPosition = Vector3.zero;
        this.gameObject.transform.localEulerAngles = Vector3.zero;
        base.Play();
        var target_pos = new Vector3(EffectInfo.EndVector.x, transform.position.y, EffectInfo.EndVector.z);
        targetPos = target_pos;
        tween = transform.DOMove(target_pos, EffectInfo.Speed)
          .SetEase(Ease.Linear)
          .SetSpeedBased()
          .OnComplete(() =>
          {
              EffectEnd();
          });
        transform.LookAt(target_pos);
    }
}
