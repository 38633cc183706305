/*
 * Rotates the object it sits on. While IsAuto is set, it turns continuously by Speed degrees per
 * second on each axis. Dragging the mouse over its collider yaws it by horizontal mouse movement
 * scaled by Speed.y, unless the pointer is over uGUI or NGUI. Helpers reset its facing, size a 2D
 * collider for drag hits and change the speed.
 */
using UnityEngine;

public class RotateAnim : MonoBehaviour
{

    public Vector3 Speed;
    public bool IsAuto = true;
    Vector3 update_angle;
    Vector3 Drag_angle;
    void Start()
    {


    }

    void Update()
    {
        if (!IsAuto)
            return;
        // Speed is in degrees per second: with Speed.y = 90 at 60 frames per second, each frame
        // adds 1.5 degrees.
        update_angle.x = gameObject.transform.eulerAngles.x + Time.deltaTime * Speed.x;
        update_angle.y = gameObject.transform.eulerAngles.y + Time.deltaTime * Speed.y;
        update_angle.z = gameObject.transform.eulerAngles.z + Time.deltaTime * Speed.z;
        gameObject.transform.eulerAngles = update_angle;
    }

    void OnMouseDrag()
    {
        if (TDDebug.CheckUGuiRaycastObjects() || NGUIManager.IsMouseOverUI)       //当鼠标划过NGUI组件坐标上时，直接返回不进行拖动操作
            return;
        if (!enabled)
            return;
        // Negated so dragging right turns the object toward the left. A drag of 2 axis units with
        // Speed.y = 30 subtracts 60 degrees of yaw.
        float x = -Input.GetAxis("Mouse X");
        Drag_angle.x = gameObject.transform.eulerAngles.x;
        Drag_angle.y = gameObject.transform.eulerAngles.y + x * Speed.y;
        Drag_angle.z = gameObject.transform.eulerAngles.z;
        gameObject.transform.eulerAngles = Drag_angle;
    }


    public void Reset()
    {
        // Sets a fixed half-turn yaw, with pitch and roll zeroed.
        gameObject.transform.eulerAngles = new Vector3(0, -180, 0);
    }

    /// <summary>
    /// OnMouseDrag fires only while the pointer is over a collider, so this box sets the area where
    /// drags are caught.
    /// </summary>
    public void SetBoxCollider(int width, int height)
    {
        BoxCollider2D box = gameObject.GetComponent<BoxCollider2D>();
        if (box == null)
        {
            box = gameObject.AddComponent<BoxCollider2D>();
        }
        box.size = new Vector2(width, height);
    }

    public void SetSpeed(float x, float y, float z)
    {
        Speed = new Vector3(x, y, z);
    }
}
