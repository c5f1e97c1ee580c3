using UnityEngine;

public class FaceCamera : MonoBehaviour {
	
	public Camera cam;
	
	// Update is called once per frame
	void LateUpdate () 
	{
		// Does nothing until a camera is assigned; then faces the way the camera looks.
		if(cam != null)
		{
			transform.forward = cam.transform.forward;
		}

	}
}
