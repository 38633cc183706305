/*
 * Plays a single arc jump to EndVector with ParoHeight as its height, lasting the StartVector to
 * EndVector distance over Speed, then calls EffectEnd. For example, 12 units at Speed 4 takes 3
 * seconds.
 */
using DG.Tweening;
using UnityEngine;

public class EffectJump: BaseEffect
    {
        private Tween tween;

        public override void Play()
        {
            if (tween != null)
            {
                tween.Kill();
                tween = null;
            }
            base.Play();
            Vector3 target = EffectInfo.EndVector;
            float time = Vector3.Distance(target, EffectInfo.StartVector) / EffectInfo.Speed;
            tween = transform.DOJump(target, EffectInfo.ParoHeight, 1, time).SetEase(Ease.Linear).OnComplete(() =>
            {
                EffectEnd();
            });
        }
    }
