/*
 * Moves the object back and forth each frame inside a box set by Min and Max around the position
 * recorded in Awake. On reaching a face it reverses that axis's Speed, and clamping keeps it from
 * leaving the box. It runs only while IsPlay is true, and OnDestroy puts the object back at the
 * start position.
 */
using UnityEngine;
using DG.Tweening;

public class VibrationCamera : MonoBehaviour {


	public Vector3 Min;
	public Vector3 Max;
	public Vector3 Speed;
	private Vector3 to;
	public bool IsPlay;
	public Vector3 InitPos;
	bool animEnabled;

	public Vector3 vecUpdateShake ;


	// Use this for initialization
	void Awake () {

		Animator anim_Temp = this.gameObject.GetComponent<Animator>();
		if (anim_Temp != null)
		{
			animEnabled = anim_Temp.enabled;
			// Disabled so an Animator cannot drive the position the shake writes. The previous
			// enabled state is restored in OnDestroy.
			anim_Temp.enabled = false;
		}

		InitPos = this.transform.position;

		vecUpdateShake = new Vector3 (0, 0, 0);
	}

	void Start()
	{

	}
	
	// Update is called once per frame
	void Update () {

		if (IsPlay == false)
			return;


		float x = 0f ;
		float y = 0f ;
		float z = 0f ;


		float xMin = InitPos.x+Min.x;
		float yMin = InitPos.y+Min.y;
		float zMin = InitPos.z+Min.z;
		float xMax = InitPos.x+Max.x;
		float yMax = InitPos.y+Max.y;
		float zMax = InitPos.z+Max.z;


		// Flips only when at a bound and still heading outward. For example, with InitPos.x 0 and
		// Max.x 0.1, x at 0.1 turns Speed.x 2 into -2; the public Speed field is rewritten.
		if ( ( this.transform.position.x  <=  xMin  &&  Speed.x  < 0  )
			|| ( this.transform.position.x  >=  xMax  &&  Speed.x  > 0 ) )
		{
			 Speed.x = - Speed.x ;
		}

		if ( ( this.transform.position.y  <=  yMin  &&  Speed.y  < 0 )
			|| ( this.transform.position.y  >=  yMax  &&  Speed.y  > 0 ) )
		{
			Speed.y = - Speed.y ;
		}


		if ( ( this.transform.position.z  <=  zMin  &&  Speed.z  < 0 )
			|| ( this.transform.position.z  >=  zMax  &&  Speed.z  > 0 ) )
		{
			Speed.z = - Speed.z ;
		}

		x = this.transform.position.x + Time.deltaTime * Speed.x ;
		y = this.transform.position.y + Time.deltaTime * Speed.y ;
		z = this.transform.position.z + Time.deltaTime * Speed.z ;

		// With Speed.x 2 and deltaTime 0.02, x moving from 0.08 would reach 0.12 and is held at
		// xMax 0.1.
		x = x < xMin ? xMin : x;
		y = y < yMin ? yMin : y;
		z = z < zMin ? zMin : z;

		x = x > xMax ? xMax : x;
		y = y > yMax ? yMax : y;
		z = z > zMax ? zMax : z;

		vecUpdateShake.Set (x , y , z );
		this.transform.position = vecUpdateShake ;
	}

	void OnDestroy()
	{
		this.transform.position = InitPos;

		Animator anim_Temp = this.gameObject.GetComponent<Animator>();
		if (anim_Temp != null)
		{
			anim_Temp.enabled = animEnabled;
		}
	}

}
