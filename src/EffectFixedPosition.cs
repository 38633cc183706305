/*
 * After Play, copies StartTransform's position onto the effect every frame, leaving rotation
 * alone, and calls Destroy once that transform is gone.
 */
using UnityEngine;

public class EffectFixedPosition: BaseEffect
    {
        bool isPlay=false;
        
        private void Update()
        {
            if (isPlay == false) return;
            Transform target = EffectInfo.StartTransform;
            if (target == null)
            {
                Destroy();
                return;
            }

            transform.position = target.position;
        }


        public override void Play()
        {
            base.Play();
            isPlay = true;
        }
    }
