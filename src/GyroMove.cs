/*
 * Tilts an object with the device. Each frame it reads the accelerometer, scales x and y by the
 * speed fields, clamps them to plus or minus Max_X and Max_Y, and eases the object toward that
 * offset from the position it had at Start.
 */
using UnityEngine;

public class GyroMove: MonoBehaviour {
	
	public float x_speed;

	public float y_speed;
	
	public float Max_X;

	public float Max_Y;

	public Vector3 constVector = Vector3.zero;


    protected void Start()
    {
        // The starting position is the rest point that every tilt offset is measured from.
        constVector = this.transform.position;

        //這句一定要開在script開頭，不然會發生怪怪的現象
        Input.gyro.enabled = true;

        //回傳重力向量
        Vector3 gravity = Input.gyro.gravity;
        //陀螺儀的轉向速度
        Vector3 rotation_rate = Input.gyro.rotationRate;
        //回傳施重力矯正的未校準陀螺儀向量
        Vector3 rotation_rate_unbiased = Input.gyro.rotationRateUnbiased;

        //陀螺儀內部更新的頻率 秒/次每0.1/秒更新一次
        Input.gyro.updateInterval = 0.1F;

        //使用者加速度
        Vector3 acceleration = Input.gyro.userAcceleration;

    }

    /// <summary>
    /// Each frame covers 20% of the remaining distance, so a 1-unit offset is reached as 0.2, 0.36,
    /// 0.488 and so on. The speed depends on frame rate.
    /// </summary>
    const float lowPassFilterFactor = 0.2f;

    
    protected void Update()
	{
        // Example: acceleration.x 0.5 with x_speed 4 gives 2, and Max_X 1 clamps that to 1.
        float inputX = Input.acceleration.x * x_speed;

        float inputY = Input.acceleration.y * y_speed;

        if (inputX > Max_X)
            inputX = Max_X;
        if (inputX < -Max_X)
            inputX = -Max_X;


        if (inputY > Max_Y)
            inputY = Max_Y;
        if (inputY < -Max_Y)
            inputY = -Max_Y;

        transform.position = Vector3.Lerp(transform.position, new Vector3(constVector.x + inputX, constVector.y + inputY, constVector.z), lowPassFilterFactor);
	}

    private void OnGUI()
	{
	}
}
