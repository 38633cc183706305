/*
 * Plays the AudioName sound through AudioMgr when the selected Trigger fires. NGUI sends OnClick,
 * OnHover, OnPress and OnSelect here, and Unity sends OnEnable and OnDisable. Custom plays only
 * through Play. Hover, press and click are gated by canPlay; enable, disable and Play are not.
 */
using UnityEngine;

public class UIPerform : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        Custom,
        OnEnable,
        OnDisable,
    }

    public string EffectName;
    public string AudioName = "bgm_fight_03";

    public Trigger trigger = Trigger.OnClick;

    bool mIsOver = false;

    /// <summary>
    /// False when this component or a UIButton on the same object is disabled; a missing UIButton
    /// counts as playable.
    /// </summary>
    bool canPlay
    {
        get
        {
            if (!enabled)
                return false;

            UIButton btn = GetComponent<UIButton>();
            return (btn == null || btn.isEnabled);
        }
    }

    void OnEnable()
    {
        if (trigger == Trigger.OnEnable) AudioMgr.Create(AudioName, true).PlayInPos();
    }

    void OnDisable()
    {
        if (trigger == Trigger.OnDisable) AudioMgr.Create(AudioName, true).PlayInPos();
         
    }

    void OnHover(bool isOver)
    {
        if (trigger == Trigger.OnMouseOver)
        {
            // Hover events that repeat the last state are dropped so the sound is not replayed.
            if (mIsOver == isOver) return;
            mIsOver = isOver;
        }

        if (canPlay)
        {
            if (isOver && trigger == Trigger.OnMouseOver || !isOver && trigger == Trigger.OnMouseOut) AudioMgr.Create(AudioName, true).PlayInPos();
        }
    }

    void OnPress(bool isPressed)
    {
        if (trigger == Trigger.OnPress)
        {
            // mIsOver is reused here to hold the last pressed state.
            if (mIsOver == isPressed) return;
            mIsOver = isPressed;
        }

        if (canPlay)
        {
            if (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease) AudioMgr.Create(AudioName, true).PlayInPos();
        }
    }

    void OnClick () { if (canPlay && trigger == Trigger.OnClick) { AudioMgr mgr = AudioMgr.Create(AudioName, true); if(mgr != null) mgr.PlayInPos(); } }

    void OnSelect(bool isSelected)
    {
        // Selection counts as hover only under the controller scheme, while deselection always
        // forwards as hover-out.
        if (canPlay && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
        {
            OnHover(isSelected);
        }
    }

    public void Play()
    {
        AudioMgr.Create(AudioName, true).PlayInPos();
    }
}
