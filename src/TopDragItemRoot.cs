/*
 * Sets the grid to custom sorting and holds the Lua list that the dragged items reorder. Refresh
 * numbers the children by position, makes children beyond the list length impossible to drag, and
 * passes each other child its 1-based list entry through the callback. GetChild finds a child by
 * its current Index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SLua;
public class TopDragItemRoot : MonoBehaviour
{
    public LuaTable ListData;

    UIGrid grid;

	void Awake()
    {
        grid = GetComponent<UIGrid>();
        grid.sorting = UIGrid.Sorting.Custom;


    }

	public delegate void CallBack(NGUIWraper ui,object o);

	public CallBack callback;

    public void Refresh()
    {
        if (ListData == null)
        {
            return;
        }

		List<Transform> transforms = grid.GetChildList();
		foreach (var t in transforms)
		{
			TopDragItem tt = t.GetComponent<TopDragItem>();
			if (tt.isClone)
			{
				// A clone means a drag is in progress, so the whole refresh is skipped rather than
				// numbering the placeholder.
				return;
			}
		}



		for (int count = 0; count < transforms.Count; count++)
		{
			var t = transforms[count];
			TopDragItem tt = t.GetComponent<TopDragItem>();
			tt.Index = count;

			// Example: with 5 children and a list of length 3, children 3 and 4 cannot be dragged,
			// and child 0 receives ListData[1].
			if (count >= ListData.length())
			{
				tt.IsTrigger = false;
			}
			else {
				tt.IsTrigger = true;
				if (callback != null && tt.isClone == false)
				{
					callback(new NGUIWraper(t.gameObject), ListData[count+1]);
				}
				
			}
		}
	}

	public Transform GetChild(int index)
	{
		List<Transform> transforms = grid.GetChildList();
		foreach (var t in transforms)
		{
			TopDragItem tt = t.GetComponent<TopDragItem>();

			if (tt.Index == index)
			{
				return t;
			}
		}
		return null;
	}
}
