/*
 * Draws a straight line from where a drag started to the object's current position while the
 * object is dragged. Start creates and hides a line from the prefab, OnDragBegin pins both ends at
 * the object, Update moves the far end along, and OnDragEnd hides it.
 */
using UnityEngine;

public class DragTrail : MonoBehaviour
{
    public LineRenderer lineRendererPrefab;
    LineRenderer lineRenderer;
	
    void Start()
	{
        lineRenderer = Instantiate(lineRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		lineRenderer.transform.parent = transform;
		lineRenderer.enabled = false;
	}
    
	void OnDragBegin()
	{
		lineRenderer.enabled = true;
        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, transform.position);
        // The line's width runs from 0.01 at the start point to the object's x scale at its end.
        lineRenderer.SetWidth(0.01f, transform.localScale.x);
    }
    
    void OnDragEnd()
	{
		lineRenderer.enabled = false;
    }
    
    void Update()
	{
    	// Only end 1 moves, so end 0 stays where the drag began.
    	if (lineRenderer.enabled)
    		lineRenderer.SetPosition(1, transform.position);
    }
}
