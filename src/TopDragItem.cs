/*
 * Lets the player drag an item to reorder it in an NGUI grid. When a drag starts, the item moves
 * under UIDragDropRoot and leaves an isClone placeholder with the same Index and collider size in
 * the grid. While dragging, each trigger contact swaps Index values with the other item and swaps
 * their entries in the root's Lua list. When the drag ends, the clone is destroyed, the item goes
 * back into the grid, the grid repositions and onDragTopItem fires.
 */
using UnityEngine;
using SLua;
public class TopDragItem : MonoBehaviour 
{
    public delegate void OnDargTopItem();
	public OnDargTopItem onDragTopItem;

	public int Index;
	
	UIRoot root;

	TopDragItemRoot top_root;

	Transform Parent;
	
	public bool isDrag;

	int enterIndex = -1;

	public bool IsTrigger = true;

	UIGrid grid;

	public bool isClone;

	GameObject clone_go;

	public LuaTable data;

    protected virtual void OnDragStart()
    {
        // The root sets IsTrigger to false for slots beyond the data, which makes those items
        // impossible to drag.
        if (!IsTrigger)
            return;
        if (isDrag)
            return;
        isDrag = true;
		Parent = transform.parent;
		root = NGUITools.FindInParents<UIRoot>(Parent);
		grid = NGUITools.FindInParents<UIGrid>(transform.parent);
		top_root = NGUITools.FindInParents<TopDragItemRoot>(gameObject);



		// Ordering children by Index means that swapping Index values and then setting
		// repositionNow moves items on screen.
		grid.onCustomSort = (a, b) => {
			var du1 = a.GetComponentInChildren<TopDragItem>();
			var du2 = b.GetComponentInChildren<TopDragItem>();

			if (du1.Index < du2.Index)
				return -1;
			if (du1.Index > du2.Index)
				return 1;
			return 0;
		};


        

        // Re-parent ourselves to the root so that our scale and clipping values are no longer relevant
        if (UIDragDropRoot.root != null)
		{
            transform.parent = UIDragDropRoot.root;

			// The clone keeps the item's slot in the grid while the real item floats above it.
			GameObject go = new GameObject(transform.name);

			BoxCollider col = gameObject.GetComponent<BoxCollider>();

			BoxCollider col1 = go.AddComponent<BoxCollider>();
			TopDragItem item = go.AddComponent<TopDragItem>();
			item.isClone = true;
			clone_go = go;
			item.Index = Index;
			col1.size = col.size;

			grid.AddChild(go.transform);
			grid.repositionNow = true;
		}
		NGUITools.MarkParentAsChanged(gameObject);
    }

    protected virtual  void OnDrag(Vector2 delta)
    {
        if (!IsTrigger)
            return;
        if (!isDrag)
            return;
        // pixelSizeAdjustment turns the screen-pixel drag delta into UI units.
        transform.localPosition += (Vector3)delta * root.pixelSizeAdjustment;
    }

    void OnDragEnd()
    {
        if (!IsTrigger)
            return;

		if (clone_go != null)
		{
			DestroyImmediate(clone_go);
		}

        transform.parent = Parent;

		grid.AddChild(transform);
		enterIndex = -1;
		NGUITools.MarkParentAsChanged(gameObject);

		if (grid != null)
		{
			grid.repositionNow = true;
		}

        isDrag = false;
		if (onDragTopItem != null)
		{
			onDragTopItem();
		}
    }

    // Trigger callbacks for the items whose bounds we intersect


    void OnTriggerEnter(Collider other)
	{
        if (isDrag)
		{
			TopDragItem collidee = other.transform.GetComponent<TopDragItem>();
			
			if (collidee != null && collidee.IsTrigger)
			{
				// enterIndex prevents repeated swaps with the same item while the two still
				// overlap.
				if (enterIndex == collidee.Index)
					return;

				// Lua tables are 1-based. Example: dragging Index 2 onto Index 0 swaps ListData[1]
				// and ListData[3], after which the dragged item's Index is 0 and the other's is 2.
				var a_index = collidee.Index + 1;
				var b_index = Index + 1;
				if (top_root != null)
				{
					object temp = top_root.ListData[a_index];
					top_root.ListData[a_index] = top_root.ListData[b_index];
					top_root.ListData[b_index] = temp;
				}
				enterIndex = collidee.Index;
				int index = collidee.Index;
				collidee.Index = Index;
				Index = index;


				// The placeholder takes the new index so the grid opens a gap where the dragged
				// item will land.
				if (clone_go != null)
				{
					TopDragItem item_other = clone_go.GetComponent<TopDragItem>();
					item_other.Index = Index;
				}

                // Reorder within the table
                if (grid != null)
				{
					grid.repositionNow = true;
				}
			}

		}

    }
	void OnApplicationFocus(bool focus)
	{
		// Losing focus ends the drag, so the item is not left under the drag root.
		if (!focus)
		{
			if (isDrag)
				OnDragEnd();
		}
	}
}
