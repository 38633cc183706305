/*
 * Holds a free-form string and number on a GameObject; CustomStr wraps CustomString.
 */
using UnityEngine;

class CustomData :MonoBehaviour
{	
	public string CustomStr{
		get {
			return CustomString;
		}

		set {
			CustomString = value;
		}
	}
	public string CustomString;
	public long CustomNumber = 0;
}
