/*
 * Keeps child particle effects in scale with this object. Start records each child system's start
 * size, start speed and gravity modifier. Update then multiplies those base values by the object's
 * world x scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScaleParticle : MonoBehaviour {
	
    struct PsScaleStruct
    {
        public ParticleSystem ps;
        public float startSize;
        public float startSpeed;
        public float gravityModifier;
    }

    /// <summary>
    /// The stored base values are what keep the scaling from compounding over frames.
    /// </summary>
    List<PsScaleStruct> listScalePs;

	// Use this for initialization
	void Start () {

        listScalePs = new List<PsScaleStruct>();

        ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem s in systems)
        {
            PsScaleStruct pss = new PsScaleStruct();
            pss.ps = s;
            pss.startSize = s.startSize;
            pss.startSpeed = s.startSpeed;
            pss.gravityModifier = s.gravityModifier;
            listScalePs.Add(pss);
        }
	}

    PsScaleStruct pss;
    float lastScale = 1.0f;
	
	// Update is called once per frame
	void Update () {

        // Only the x component is used. At scale 1 the loop is skipped once the systems hold their
        // base values again. Example: startSize 2 at scale 0.5 becomes 1.
        if (transform.lossyScale.x != 1.0f || lastScale != 1.0f)
        {
            lastScale = transform.lossyScale.x;
            for (int i = 0; i < listScalePs.Count; i++)
            {
                pss = listScalePs[i];
                pss.ps.startSize = pss.startSize * transform.lossyScale.x;
                pss.ps.startSpeed = pss.startSpeed * transform.lossyScale.x;
                pss.ps.gravityModifier = pss.gravityModifier * transform.lossyScale.x;
            }
        }
	}
}
