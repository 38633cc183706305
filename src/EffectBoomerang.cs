/*
 * Throws the effect out and back around the transform from EffectInfo.Target.GetTransform(), using
 * the radius, angle and times stored by PreInfo. Play reads these, so PreInfo must run first. With
 * angle 0 the effect moves in a straight line to the point radius ahead, and reverse() then
 * returns it to StartTransform before EffectEnd. Otherwise it follows one curved loop from
 * StartTransform through two side points and back. All movement is speed based, so Speed is in
 * units per second.
 */
using DG.Tweening;
using UnityEngine;

internal class EffectBoomerang : BaseEffect
{
    private Tweener tween;
    private float radis_;
    private float times_;
    private float angle_;

    public override void Play()
    {
        if (tween != null)
        {
            tween.Kill();
            tween = null;
        }

        base.Play();

        if (angle_ == 0)
        {
            transform.DOMove(GetPoint(0, radis_), EffectInfo.Speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
            {
                reverse();
            });
        }
        else
        {
            // The loop yields side points at -angle and +angle: with angle 30, i=0 uses 0-30 = -30
            // and start becomes 60, then i=1 uses 60-30 = 30.
            var path = new Vector3[4];
            path[0] = EffectInfo.StartTransform.position;
            var start = 0.0f;
            var move = angle_;
            for (int i = 0; i < 2; i++)
            {
                path[i + 1] = GetPoint(start - angle_, radis_);
                start += move * 2;
            }
            path[3] = EffectInfo.StartTransform.position;

            var param = new TweenParams();
            param.SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
            {
                tween.Kill();
                tween = null;
                EffectEnd();
            });

            tween = transform.DOPath(path, EffectInfo.Speed, PathType.CatmullRom, PathMode.Full3D).SetAs(param);
        }

    }

    private void reverse()
    {
        transform.DOMove(EffectInfo.StartTransform.position, EffectInfo.Speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
        {
            EffectEnd();
        });
    }

    public override void PreInfo(float radis, float times, float angle)
    {
        radis_ = radis;
        times_ = times;
        angle_ = angle;
    }

    private Vector3 GetPoint(float angle, float dis)
    {
        var emiter = EffectInfo.Target.GetTransform();
        var direction = emiter.forward; //초기 진행 방향 : 전진
        direction = Quaternion.Euler(0, angle, 0) * direction;//angle만큼 진행 방향을 회전 (Euler는 클래스에서 수정하지 말 것.)
        var ray = new Ray(emiter.position, direction); //Ray를 준비
        var point = ray.GetPoint(dis);
        // Height is taken from StartTransform so the path stays level.
        return new Vector3(point.x, EffectInfo.StartTransform.position.y, point.z);
    }

}
