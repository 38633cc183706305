/*
 * Plays NGUI tween groups to show or hide this panel. PlayShow activates the object and restarts
 * every tweener in ShowGrop; PlayHide restarts every tweener in HideGrop. When the hide tween
 * hooked in Awake finishes, the object deactivates and then Hide_CallBack runs.
 */
using UnityEngine;

public class UIActivationPlay : MonoBehaviour
{
    UITweener[] _UIAnmin;
    public int ShowGrop = 0;
    public int HideGrop = 1;
    public EventDelegate Show_CallBack;
    public EventDelegate Hide_CallBack;
    void Awake()
    {
        _UIAnmin = gameObject.GetComponentsInChildren<UITweener>();
        for (int n = 0; n < _UIAnmin.Length; n++)
        {
            if (_UIAnmin[n].tweenGroup == HideGrop)
            {
				// Only the first HideGrop tweener found gets the hook, and EventDelegate.Set
				// replaces its existing onFinished delegates.
				EventDelegate.Set(_UIAnmin[n].onFinished, Hidecallback);
                break;
            }
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayShow()
    {
        // Activating before the lookup lets it find tweeners under children that were inactive.
        gameObject.SetActive(true);
        _UIAnmin = gameObject.GetComponentsInChildren<UITweener>();
        for (int n = 0; n < _UIAnmin.Length; n++)
        {
			if(_UIAnmin[n].tweenGroup == ShowGrop)
			{
                _UIAnmin[n].ResetToBeginning();
                _UIAnmin[n].PlayForward();
			}
        }
    }

    public void PlayHide()
    {
        _UIAnmin = gameObject.GetComponentsInChildren<UITweener>();
        for (int n = 0; n < _UIAnmin.Length; n++)
        {
			if(_UIAnmin[n].tweenGroup == HideGrop)
			{
                _UIAnmin[n].ResetToBeginning();
                _UIAnmin[n].PlayForward();
			}
        }
    }
	void  Showcallback()
	{
		if (Show_CallBack == null)
			return;
		
		Show_CallBack.Execute ();
	}
	
	void  Hidecallback()
	{
        gameObject.SetActive(false);
		if (Hide_CallBack == null)
			return;
		
		Hide_CallBack.Execute ();
	}
}
