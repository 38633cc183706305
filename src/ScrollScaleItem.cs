/*
 * Scales and layers the children of this object by how close they sit to the centre of an NGUI
 * scroll view, so the nearest item stands out. Start resets the scroll view, stores the first
 * child's screen coordinate along the scroll axis in scrollmix, runs one layout pass and then
 * subscribes OnListUpdateItem to the panel's clip-move event. Each pass shrinks every active child
 * to minscale at depth 2 and enlarges the child nearest the momentum-shifted centre to maxscale at
 * depth 100. With itemScaleLerp set, every child is then rescaled by its screen distance from the
 * centre.
 */
using UnityEngine;

public class ScrollScaleItem : MonoBehaviour {

	public GameObject scrollObj; 
	private Transform tran;

	private UIScrollView sview;

	private float scrollmix;


	public bool itemScaleLerp;

	public float minscale = 0.4f;
	public float maxscale = 1.0f;

	private float mindepth = 2f;
	private float maxdepth = 100f;

	public void OnListUpdateItem(UIPanel p)
	{

		// Does nothing until Start has found a UIScrollView on scrollObj.
		if(sview == null) return;
		

		if(tran == null)
			tran = this.gameObject.transform;

		Vector3[] corners = sview.panel.worldCorners;
		// Corners 0 and 2 are opposite corners of the panel clip, so their average is its world
		// centre.
		Vector3 worldCenter = (corners[2] + corners[0]) * 0.5f;

		Vector3 scrollSourceVelocity = sview.currentMomentum * sview.momentumAmount; //是个慢慢变成0的值
		Vector3 scSpringOffset = NGUIMath.SpringDampen(ref scrollSourceVelocity, 9f, 2);
		// The target point is pulled against the scroll momentum by one hundredth of the damped
		// offset, so it leads the centre while the list is still moving.
		Vector3 lerpPoint = (worldCenter - scSpringOffset * 0.01f);

		float rec = float.MaxValue;
		Transform thisTran = null;
		int idx = 0;
		int justidx = 0;
		int childCount = tran.childCount;

		int inActiveNum = 0;

		for (int i = 0; i < childCount; i++)
		{
			Transform child = tran.GetChild(i);
			if(!child.gameObject.activeInHierarchy)
			{
				continue;
			}
			// Squared distance is enough for comparing. On a tie the earlier child keeps the win.
			float tmprec = Vector3.SqrMagnitude(child.position - lerpPoint);
			if (tmprec < rec)
			{
				rec = tmprec;

				thisTran = child;

				idx = i;

				// The position of the winner counted among active children only.
				justidx = inActiveNum;

			}

			inActiveNum ++;
			

			// Each active child needs a UIPanel, or the GetComponent call returns null and the
			// depth assignment throws.
			child.localScale = new Vector3(minscale, minscale, 1);
			child.transform.gameObject.GetComponent<UIPanel>().depth = (int)mindepth;
		}

		// Marks the panel as changed so it redraws with the new scales and depths.
		sview.panel.SetDirty();

		if (thisTran == null)
			return;
		thisTran.localScale = new Vector3(maxscale, maxscale, 1);
		thisTran.transform.gameObject.GetComponent<UIPanel>().depth = (int)maxdepth;


		// Overwrites the scales set above for every child, inactive ones included.
		if(itemScaleLerp)
		{
			float scrollCliphalf = 0f;
			if(sview.canMoveHorizontally)
				scrollCliphalf = UICamera.currentCamera.WorldToScreenPoint(worldCenter).x;
			else
				scrollCliphalf = UICamera.currentCamera.WorldToScreenPoint(worldCenter).y;


			// The screen distance from the first child's start position to the viewport centre,
			// used as the full-size distance.
			float scrollhalf = scrollCliphalf - scrollmix;

			for (int i = 0; i < tran.childCount; i++)
			{

				if(i < 0)
					i = 0;
				if( i >= tran.childCount)
					i = tran.childCount - 1;


				Transform child = tran.GetChild(i);

				//屏幕水平坐标距离中心
				float godis = 0f;

				if(sview.canMoveHorizontally)
				{
					godis = UICamera.currentCamera.WorldToScreenPoint(child.position).x - scrollmix;

					// Items past the centre are mirrored back. With scrollhalf 200, godis 250
					// becomes 150, which gives 0.75, a scale of 0.85 and depth 75. Mathf.Lerp
					// clamps the factor to the range 0 to 1.
					if(godis > scrollhalf)
					{
						godis = scrollhalf - godis + scrollhalf;
					}
				}else
				{
					godis = UICamera.currentCamera.WorldToScreenPoint(child.position).y - scrollmix;

					if(godis < scrollhalf)
					{
						godis = scrollhalf - godis + scrollhalf;
					}
				}

				float skl1 = godis/scrollhalf;

				float scl = Mathf.Lerp(minscale, maxscale, skl1);
				float dep =  Mathf.Lerp(mindepth, maxdepth, skl1);

				child.localScale = new Vector3(scl, scl, 1);
				child.transform.gameObject.GetComponent<UIPanel>().depth = (int)dep;
			}
		}
	}

	
	
	public void Start () {
		if(scrollObj != null)
		{
			sview = scrollObj.GetComponent<UIScrollView>();

			if(sview != null)
			{
				tran = this.gameObject.transform;
				if(this.gameObject.transform.childCount > 0)
				{
					// The raycast is run so that UICamera.currentCamera is available for the
					// screen projections below.
					if(UICamera.currentCamera == null)
						UICamera.Raycast(tran.position);

					float cliphalf = 0f;
					float bfirst = 0f;


					// The view is reset first so the first child is measured at its starting
					// scroll position.
					sview.ResetPosition();
					
					if(sview.canMoveHorizontally)
					{
						cliphalf = sview.panel.width;

						bfirst = UICamera.currentCamera.WorldToScreenPoint(this.gameObject.transform.GetChild(0).position).x;

						scrollmix = UICamera.currentCamera.WorldToScreenPoint(sview.panel.transform.position).x - cliphalf / 2.0f;
					}else
					{
						cliphalf = sview.panel.height;
						
						bfirst = UICamera.currentCamera.WorldToScreenPoint(this.gameObject.transform.GetChild(0).position).y;

						scrollmix = UICamera.currentCamera.WorldToScreenPoint(sview.panel.transform.position).y - cliphalf / 2.0f;
					}

					float dpos = bfirst - scrollmix;
					// After this step scrollmix equals bfirst, the first child's screen
					// coordinate.
					scrollmix += dpos;

					OnListUpdateItem(sview.panel);	

					// Later scrolling reruns the layout through the clip-move event.
					sview.panel.onClipMove += OnListUpdateItem;
				}
			}
		}

	}
	



}
