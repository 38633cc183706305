/*
 * Places the effect at StartVector and turns its yaw by 180 degrees when the camera angle's y is
 * above 200.
 */
using UnityEngine;

public class EffectWTF : BaseEffect
{
    public override void Play()
    {
        base.Play();
        transform.position = EffectInfo.StartVector;
        if (GameCamera.GetCameraAngle().y > 200f)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - 180, transform.eulerAngles.z);
        }
    }

}
