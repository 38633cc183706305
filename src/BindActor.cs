/*
 * Pins this UI object over a world object. Each frame the target's position, raised by
 * fAjustHeight, is projected to screen space by the scene camera and then back into world space by
 * the UI camera.
 */
using UnityEngine;

class BindActor : MonoBehaviour {

	public GameObject _actorObject;
	public float fAjustHeight = 1;
	private Transform actorTran;
	private UILabel lb;
	private Camera uiCamera;
	private Camera regionCamera;
	
	public GameObject actorObject
	{
		get
		{
			return _actorObject;
		}
		set
		{
			_actorObject = value;
			// Assigning a target runs Refresh at once. Before Start has set regionCamera, Refresh
			// returns without moving anything.
			Refresh();
		}
	}

	void Start () {
		
		uiCamera = UICamera.mainCamera;
		regionCamera = Camera.main;
		
		if(actorObject!=null)
		{
			actorTran = actorObject.transform;
			Refresh();
		}
	}

	public void Refresh()
	{
		if(regionCamera == null)
		{
			return;
		}

		if(actorObject!=null && MobileSimpleRpgCamera.GetCamera() != null)
		{
			regionCamera = MobileSimpleRpgCamera.GetCamera().GetComponent<Camera>();
			actorTran = actorObject.transform;
			if(uiCamera != null)
			{
				Vector3 pos = new Vector3 (actorTran.position.x, actorTran.position.y + fAjustHeight, actorTran.position.z);

				Vector3 aPos = regionCamera.WorldToScreenPoint(pos);
				Vector3 mp = uiCamera.ScreenToWorldPoint(new Vector3(aPos.x,aPos.y,aPos.z));
				// z is forced to 0 after the conversion, so only x and y come from the projection.
				mp.z = 0;
				this.gameObject.transform.localPosition =  Vector3.zero;
				this.gameObject.transform.position = mp;
			}
		}
	}
	
	void Update()
	{
		Refresh();
	}


}
