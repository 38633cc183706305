/*
 * Stretches a two-ended effect between StartTransform and EndTransform. Play finds the children
 * named Start and End in the loaded instance and puts them on the two transforms. It starts a
 * LighteningScript on Start if one is there, then starts UpFrame. Every 0.05 seconds UpFrame moves
 * both ends onto the transforms' current positions, so the link follows moving actors. Once the
 * End object is inactive in the hierarchy, UpFrame calls Destroy instead of moving the ends.
 */
using UnityEngine;
using System.Collections;
using Core.Util;
using System.Collections.Generic;

public class EffectLink : BaseEffect
{
    public GameObject Line;

    public GameObject HitEff;

    public GameObject StartT;

    public GameObject End;

    public float Width = 0.5f;

    public override void Play()
    {
        base.Play();
        StartT = Utils.GetChildTransformByName(this.transform, "Start")?.gameObject;
        End = Utils.GetChildTransformByName(this.transform, "End")?.gameObject;

        if (StartT == null || End == null)
        {
            Debug.LogError("EFF_StartGo or EFF_EndGo is nil");
            return;
        }
        if (EffectInfo.StartTransform == null || EffectInfo.EndTransform == null)
        {
            Debug.LogError("StartTransform or EndTransform is nil");
            return;
        }
        StartT.transform.position = EffectInfo.StartTransform.position;
        End.transform.position = EffectInfo.EndTransform.position;

        if (StartT.GetComponent<LighteningScript>())
        {
            StartT.GetComponent<LighteningScript>().Play();
        }

        StartCoroutine(UpFrame());
    }

    IEnumerator UpFrame()
    {
        while (true)
        {
            if (!End.transform.gameObject.activeInHierarchy)
            {
                Destroy();
            }
            else
            {
                StartT.transform.position = EffectInfo.StartTransform.position;
                End.transform.position = EffectInfo.EndTransform.position;
            }

            yield return new WaitForSeconds(0.05f);
        }
    }
}
