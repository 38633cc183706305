/*
 * Attaches the effect to StartTransform at its origin with its rotation, so it follows it; without
 * StartTransform nothing more is done after base.Play.
 */
using UnityEngine;

public class EffectFix : BaseEffect
{
    public override void Play()
    {
        base.Play();
        if (EffectInfo.StartTransform)
        {
            transform.SetParent(EffectInfo.StartTransform, false);
            transform.rotation = EffectInfo.StartTransform.rotation;
            transform.localPosition = Vector3.zero;
        }
    }
}
