/*
 * Sets the draw order at start, the same way as a Canvas override or per-renderer sortingOrder.
 * Each frame it slides the object along x to follow a left-to-right Slider, keeping y and z from
 * its start position.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UguiEffectQueue : MonoBehaviour
{
    public int order;
    public Slider slider;
    private Transform effect_tran;
    public bool isUI = true;
    private float x;
    private float y;
    private float z;
    private float length;
	// Use this for initialization
	void Start () 
    {
        effect_tran = gameObject.transform;
        x = effect_tran.localPosition.x;
        y = effect_tran.localPosition.y;
        z = effect_tran.localPosition.z;
        if (isUI)
        {
            Canvas can = GetComponent<Canvas>();
            if (can == null)
                can = gameObject.AddComponent<Canvas>();
            can.overrideSorting = true;
            can.sortingOrder = order;
        }
        else
        {
            Renderer[] all_render = GetComponentsInChildren<Renderer>();
            foreach (Renderer render in all_render)
            {
                render.sortingOrder = order;
            }
        }
        // The fill width is read once, so later resizing is not followed.
        if( slider != null)
            length = slider.fillRect.rect.width;
	}
	// Update is called once per frame
	void Update () {
        if (slider != null && slider.direction == Slider.Direction.LeftToRight)
        {
            // Offset is the fill width times value: with start x 10, width 200 and value 0.25, x
            // becomes 60.
            gameObject.transform.localPosition = new Vector3(x + (length * slider.value), y, z);
        }
	}
}
