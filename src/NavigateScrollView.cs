/*
 * Moves an NGUI scroll view whose content is a UIWrapContent grid. Start records the panel's first
 * local position and clip offset. ResetIndex restores both, ReFillData re-runs the wrap content's
 * item initializer on every child, and LocateIndex springs the panel to an item offset. Each
 * public method calls Start again if the scroll view has not been found yet.
 */
using UnityEngine;

public class NavigateScrollView : MonoBehaviour {

	public UIGrid grid;  // grid component

	UIWrapContent wc;   // WrepContent script
	UIScrollView sview;  // maincomponent
	
	public int LocationIndex;

	Vector3 initPosition; 
	Vector2 initClipOffset;
	
	
	void Start () {
		if(grid != null){
			
			// grid GameObject 반드시 UIScrollView의 Child 객체여야한다.
			Transform parentT = grid.gameObject.transform;
			// The grid's direct parent must carry the UIScrollView, otherwise sview stays null.
			sview= parentT.parent.gameObject.GetComponent<UIScrollView>();
			//맨 처음 sview panel 위치 기억하기.
			initPosition = sview.panel.transform.localPosition;
			initClipOffset = sview.panel.clipOffset;
			wc = grid.gameObject.GetComponent<UIWrapContent>();
			
		}
	}
	
	//Panel 위치 원점으로
	[ContextMenu("Reposition")]
	public void ResetIndex()
	{	
		if(sview == null)
			Start();
		sview.DisableSpring();
			
		sview.panel.transform.localPosition = initPosition;
		sview.panel.clipOffset = initClipOffset;
		sview.ResetPosition();

	}

	//특정시점에 객체의 NGUIEvent를 강제로 호출.		
	[ContextMenu("ReFillData")]
	public void ReFillData()
	{	
		if(sview == null)
			Start();

		int max = grid.transform.childCount; 
		int ib = 0;
		// For a bottom-pivot list the real index counts down: with 4 children, child 0 gets 3 and
		// child 3 gets 0.
		int ri = max -1;
		while(ib <  max){
			GameObject go =grid.transform.GetChild(ib).gameObject;

			if(sview.contentPivot == UIWidget.Pivot.Bottom){
				wc.onInitializeItem(go ,ib ,ri);
			}else{
				wc.onInitializeItem(go ,ib ,ib);
			}
			ib++;
			ri--;

		}
	}

	//다른 Component 혹은 Script에서 해당 index위치로 Panel 조작을 원할때.

	//Localtion index Update
	public void LocateIndex(int index){
		LocationIndex = index;
		NavigateToIndex();
	}

	//LocationIndex에 Panel 갱신
	[ContextMenu("roll to index")]
	void NavigateToIndex(){

		if(sview == null)
			Start();
		// Scrolling always starts from the remembered origin, so the target offset is absolute
		// rather than added to the current scroll.
		ResetIndex();
		
		
		// An index outside minIndex..maxIndex leaves the panel at its reset position.
		if(LocationIndex >= wc.minIndex && LocationIndex <= wc.maxIndex){
			// Example: itemSize 100 and index 3 move the panel -300 along the scroll axis. The 50
			// passed to SpringPanel.Begin is its strength.
			float panel_PosDis =  LocationIndex*wc.itemSize;	
			Vector3 localP = Vector3.zero;
			panel_PosDis *= -1;
			if(sview.movement == UIScrollView.Movement.Horizontal){
				localP= new Vector3(initPosition.x + panel_PosDis,initPosition.y,initPosition.z);
			}else{
				localP = new Vector3(initPosition.x,initPosition.y+panel_PosDis,initPosition.z);
			}
			SpringPanel.Begin(sview.panel.gameObject,localP,50f);
			
		}
	}
	
}
