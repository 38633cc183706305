/*
 * The behaviour every effect holder carries (GameEffectManager picks a subclass by EffectType, or
 * this class itself for the plain effect). Play places the holder at StartVector, or at
 * StartTransform when no start point was given, applies Scale and, when LifeTime is above 0, ends
 * the effect after that many seconds. EffectEnd acts once: it tells EffectInfo.arrivCallBack
 * whether the effect arrived, then removes the effect.
 */
using UnityEngine;

public class BaseEffect : MonoBehaviour
{
    public EffectVO EffectInfo;

    private bool isEnd = false;

    public virtual void Start()
    {
    }

    public virtual void Play()
    {
        isEnd = false;
        CancelInvoke("LifeEnd");
        if (EffectInfo == null)
            return;
        if (!EffectInfo.isZero)
            transform.position = EffectInfo.StartVector;
        else if (EffectInfo.StartTransform != null)
            transform.position = EffectInfo.StartTransform.position;
        if (EffectInfo.Scale > 0)
            transform.localScale = Vector3.one * EffectInfo.Scale;
        if (EffectInfo.LifeTime > 0)
            Invoke("LifeEnd", EffectInfo.LifeTime);
    }

    public virtual void Stop()
    {
        CancelInvoke("LifeEnd");
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Extra values for the effects that need them (EffectBoomerang: radius, times, angle).
    /// </summary>
    public virtual void PreInfo(float para1, float para2, float para3)
    {
    }

    public void Destroy()
    {
        CancelInvoke("LifeEnd");
        Destroy(gameObject);
    }

    private void LifeEnd()
    {
        EffectEnd(false);
    }

    public void EffectEnd(bool isArrive = true)
    {
        if (isEnd)
            return;
        isEnd = true;
        if (EffectInfo != null && EffectInfo.arrivCallBack != null)
            EffectInfo.arrivCallBack(isArrive);
        Destroy();
    }
}
