/*
 * Plays a splineMove path by hand. Start builds and pauses the tween, then each Update moves its
 * fullPosition forward or backward by elapsed time, clamped to the tween's duration, so progress
 * is measured in tween seconds.
 */
using UnityEngine;
using DG.Tweening;

public class TDMove : MonoBehaviour
{
    private bool isPause;
    public float progress;


    //动画是否倒序播放
    public bool reverse;

    //扫荡时，时间压缩倍数，建议设置到10以上，这样可以避免倒序播放是，异步切场景(移动中加载场景卡住)
    public float speedMultiplier = 10.0f;

    private SWS.splineMove move;

    public bool IsPause
    {
        get { return isPause; }
        // Pausing also stops splineMove's coroutines; Update, AddProgress, ReStart and LateUpdate
        // do nothing while paused.
        set {
            isPause = value;
            if (move != null)
            {
                if (value)
                {
                    move.Pause();
                    move.tween.Pause();
                }
                else
                {
                    move.tween.Play();
                }
            }
        }
    }

    void Start()
    {
        move = GetComponent<SWS.splineMove>();
        move.StartMove();
        move.Pause();
        progress = 0;
    }

    void Update()
    {
        if (move == null || IsPause)
            return;

        // The rate is deltaTime × speedMultiplier / 10, so the default of 10 plays one tween
        // second per real second and 20 plays two.
        float mestvalue = speedMultiplier / 100;
        float totaltime = move.tween.Duration();
        if (reverse)
            progress -= (Time.deltaTime * 10.0f * mestvalue);
        else
        {
            progress += (Time.deltaTime * 10.0f * mestvalue);
        }
        progress = Mathf.Clamp(progress, 0.0f, totaltime);
        move.tween.fullPosition = progress;
    }

    public void AddProgress(float p)
    {
        if (move == null || IsPause)
            return;

        // Not clamped here; the next Update clamps progress.
        progress += p;
        move.tween.fullPosition = progress;
    }

    public void ReStart()
    {
        if (move == null || IsPause)
            return;

        progress = 0;
        move.tween.fullPosition = progress;
        move.tween.Restart(true);
    }
    void LateUpdate()
    {
        if (move == null || IsPause)
            return;

        // Adds 180° to the Y angle each frame while playing in reverse.
        if (reverse)
        {
            Vector3 rotation = transform.localEulerAngles;
            rotation.y += 180.0f;
            transform.localEulerAngles = rotation;
        }
    }
}
