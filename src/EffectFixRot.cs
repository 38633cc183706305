/*
 * Places the effect at StartVector with StartTransform's rotation, but only when StartTransform is
 * set.
 */
using UnityEngine;

public class EffectFixRot : BaseEffect
{
    public override void Play()
    {
        base.Play();
        if (EffectInfo.StartTransform)
        {
            transform.position = EffectInfo.StartVector;
            transform.rotation = EffectInfo.StartTransform.rotation;
        }
    }
}
