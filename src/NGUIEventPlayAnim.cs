/*
 * Plays NGUI tweens found on the objects in AnimList, sorted by tweenGroup into show, hide and
 * release groups. PlayShow activates this object and plays the show tweens from the start.
 * PlayHide plays the hide tweens and deactivates the object when the last one finishes, then runs
 * the callback. PlayRelease does the same but hands the object to NGUIManager.Release. If a group
 * has no tweens, the object is hidden or released at once and the callback is not called.
 */
using UnityEngine;
using System.Collections.Generic;
using SLua;

public class NGUIEventPlayAnim : MonoBehaviour {

    public delegate void CallBack();

	public int ShowGrop = 0;

	public int HideGrop = 1;

	public int ReleaseGroup = 2;

	public List<GameObject> AnimList = new List<GameObject>();

	void Start () 
    {
	}
	
	/// <summary>
	/// Only tweens whose object is active in the hierarchy are collected, so inactive branches add
	/// nothing to the group. Null list entries are skipped.
	/// </summary>
	public List<UITweener> GetRleaseAnim()
    {
        List<UITweener> tweens = new List<UITweener>();
        for (int i = 0; i < AnimList.Count; i++)
        {
            if (AnimList[i] != null)
            {
                UITweener[] tweenSc = AnimList[i].GetComponents<UITweener>();
                for (int j = 0; j < tweenSc.Length; j++)
                {
                    if (tweenSc[j].tweenGroup == ReleaseGroup && tweenSc[j].gameObject.activeInHierarchy)
                    {
                        tweens.Add(tweenSc[j]);
                    }
                }
            }
        }
        return tweens;
    }

	public List<UITweener> GetHideAnim()
    {
        List<UITweener> tweens = new List<UITweener>();
        for (int i = 0; i < AnimList.Count; i++)
        {
            if (AnimList[i] != null)
            {
                UITweener[] tweenSc = AnimList[i].GetComponents<UITweener>();
                for (int j = 0; j < tweenSc.Length; j++)
                {
                    if (tweenSc[j].tweenGroup == HideGrop && tweenSc[j].gameObject.activeInHierarchy)
                    {
                        tweens.Add(tweenSc[j]);
                    }
                }
            }
        }
        return tweens;
    }

	public List<UITweener> GetShowAnim()
    {
        List<UITweener> tweens = new List<UITweener>();
        for (int i = 0; i < AnimList.Count; i++)
        {
            if (AnimList[i] != null)
            {
                UITweener[] tweenSc = AnimList[i].GetComponents<UITweener>();
                for (int j = 0; j < tweenSc.Length; j++)
                {
                    if (tweenSc[j].tweenGroup == ShowGrop && tweenSc[j].gameObject.activeInHierarchy)
                    {
                        tweens.Add(tweenSc[j]);
                    }
                }
            }
        }
        return tweens;
    }

	/// <summary>
	/// DoNotToLua keeps these members out of the SLua bindings, which fits their C# CallBack
	/// parameters.
	/// </summary>
	[DoNotToLua]
	public void PlayShow()
    {
        // Activating first matters because the search below only picks up tweens that are active
        // in the hierarchy.
        gameObject.SetActive(true);
		
        List<UITweener> tweens = GetShowAnim();
        for (int i = 0; i < tweens.Count; i++)
        {
            // Resetting first makes a tween that already finished, or is halfway through, start
            // again from its beginning.
            tweens[i].ResetToBeginning();
            tweens[i].PlayForward();
        }
    }

	[DoNotToLua]
	public void PlayHide(CallBack callback = null)
    {
        List<UITweener> tweens = GetHideAnim();
        if (tweens.Count == 0)
        {
            gameObject.SetActive(false);
        }
        // 앞에서 PlayForawrd진행 .. 뒤에 OnFinish event 
        for (int i = 0; i < tweens.Count; i++)
        {
            tweens[i].ResetToBeginning();
            tweens[i].PlayForward();

            // 가장 끝에서 종료를 확인해야한다.
            if (i == tweens.Count - 1)
            {
				// Clearing drops handlers left by earlier calls, so only this callback runs when
				// the tween finishes.
				tweens[i].onFinished.Clear();
				// delegate 함수 등록 방식으로 callback 등록
                EventDelegate.Set(tweens[i].onFinished,()=>{
                    gameObject.SetActive(false);
                    if (callback != null)
                    {
                        callback();
                    }
                });
            }
		}
	}

	[DoNotToLua]
	//UI 제거 할때. 완전히 씬 상에서 삭제해야할때.
	public void PlayRelease(CallBack callback = null)
    {
        // The release callback runs after NGUIManager.Release has been called on this object.
        List<UITweener> tweens = GetRleaseAnim();
        if (tweens.Count == 0)
            NGUIManager.Release(gameObject);
        // NGUI에 각각 Tween 애니메이션 재생 기능이 분리되어있다. 각각 PlayForward..실행
        for (int i = 0; i < tweens.Count; i++)
        {
            tweens[i].ResetToBeginning();
            tweens[i].PlayForward();

            // 가장 끝에서 종료를 확인해야한다.
            if (i == tweens.Count - 1)
            {
                tweens[i].onFinished.Clear();
                EventDelegate.Set(tweens[i].onFinished, () => {
                    NGUIManager.Release(gameObject);
                    if (callback != null)
                    {
                        callback();
                    }
				});
            }
		}
	}
}
