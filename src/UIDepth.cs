/*
 * Sets the draw order once at start. As UI, it gives the object its own Canvas with
 * overrideSorting so that sortingOrder applies. Otherwise, it sets sortingOrder on every child
 * Renderer and moves them to the "UI" sorting layer.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour
{
    public int order;
    public bool isUI = true;
	// Use this for initialization
	void Start () 
    {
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
                Debug.Log("render.sortingLayerName: " + render.sortingLayerName);
                render.sortingLayerName = "UI";
            }
        }
	}
    /// <summary>
    /// Reapplies order to child renderers only, leaving their sorting layer and any Canvas
    /// unchanged.
    /// </summary>
    [ContextMenu("Replay")]
    void setSort()
    {
        Renderer[] all_render = GetComponentsInChildren<Renderer>();
        foreach (Renderer render in all_render)
        {
            render.sortingOrder = order;
        }
    }
 
	// Update is called once per frame
	void Update () {
	
	}
}
