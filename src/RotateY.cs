using UnityEngine; 

public class RotateY : MonoBehaviour 
{

    public float lastTime = 0;
	public float speed = 30.0f;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        float currTime = Time.realtimeSinceStartup;

		// Rotation speed degrees/second
		float rotationSpeed = Time.deltaTime * speed;
		
		// Rotate the object around its own Y axis
        gameObject.transform.Rotate( new Vector3(0.0f,rotationSpeed,0.0f));

        Quaternion localQuaternion = gameObject.transform.localRotation;
        if (lastTime != 0)
        {
            if( (currTime - lastTime) > 10.0f )
            {
                //将颠倒的角色转正
                float x = Mathf.Lerp(localQuaternion.x, 0.0f, 0.05f);
                float z = Mathf.Lerp(localQuaternion.z, 0.0f, 0.05f);
                float y = localQuaternion.y;
                gameObject.transform.localRotation = new Quaternion(x, y, z, 1.0f);
            }
            if ((currTime - lastTime) > 10.8f )
            {
                lastTime = 0;
            }
        }

    }
}
