/*
 * Shows the objects in ItemList one at a time, each for Duration seconds, turning the current one
 * off and the next one on whenever that time runs out. After the last item it moves count to the
 * next DurationList entry, uses that as the new Duration and starts again from item 0. Play resets
 * count and the timer. Update stops once the final duration pass reaches StopIndex, then calls the
 * callback set through SetEndCallBack.
 */
using UnityEngine;
using System.Collections.Generic;
public class FruitsScript : MonoBehaviour {

    public float Duration;
    public delegate void CallBack();
    public List<GameObject> ItemList = new List<GameObject>();
    public List<float> DurationList = new List<float>();
    private int startIndex;
    public int StopIndex;
	/// <summary>
	/// Setting this also moves the playback cursor and activates that item. It never deactivates
	/// the item that was showing before.
	/// </summary>
	public int StartIndex
	{
		get
		{
			return  startIndex;
		}
		set
		{
			startIndex = value;
			index = startIndex;
			ItemList[index].SetActive(true);
		}
	} 
	public int count;
	void Start () {
		StartIndex = 0;
	}

    int index;
    float startTime;
    bool stop = true;
    CallBack callback;
    [ContextMenu("Replay")]
    public void Play()
    {
        if (ItemList.Count <= 0 || DurationList.Count <= 0)
            return;
        count = 0;
        Duration = DurationList[count];
        stop = false;
        startTime = Time.time;
    }
    public void SetEndCallBack(CallBack call)
    {
        callback = call;
    }

	// Update is called once per frame
	void Update () {
        if (stop) return;
        if (ItemList.Count <= 0 || index >= ItemList.Count) return;
        // Example: with DurationList {0.5, 0.2}, three items and StopIndex 1, the first pass shows
        // each item for 0.5 s. The second pass runs at 0.2 s and stops in the frame that item 1
        // turns on.
        if (Time.time - startTime >= Duration)
        {
            ItemList[index].SetActive(false);
            index++;
            if (index < ItemList.Count)
            {
                ItemList[index].SetActive(true);
                startTime = Time.time;
            }
            else
            {
                if (count < DurationList.Count)
                {
                    count++;
                    if (count < DurationList.Count)
                    {
                        Duration = DurationList[count];
                    }
                    index = 0;
                    ItemList[index].SetActive(true);
                    startTime = Time.time;
                }
            }
            // This check runs after the cursor has moved, so playback stops with the StopIndex
            // item left active.
            if (count == DurationList.Count -1 && index == StopIndex)
            {
                stop = true;
                if (callback != null)
                {
                    callback();
                }
            }
        }        
	}
}
