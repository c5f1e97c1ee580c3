using UnityEngine;

public class FaceCamera : MonoBehaviour {
	
	public Camera cam;
	
	// Update is called once per frame
	void LateUpdate () 
	{
		// Does nothing until a camera is assigned; the facing itself is fixed to world forward.
		if(cam != null)
		{
			transform.forward = Vector3.forward;
		}

	}
}
