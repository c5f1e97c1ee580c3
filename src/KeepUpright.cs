/*
 * On each LateUpdate, replaces this object's rotation with a fixed yaw of 270 and a tilt about x
 * that is the opposite of the parent's local z rotation.
 */
using UnityEngine;
 

public class KeepUpright : MonoBehaviour 
{
	private void LateUpdate()
	{
		transform.up = Vector3.up;
		
		transform.localEulerAngles = new Vector3(-transform.parent.localEulerAngles.z, 270f, 0f);
		
	}
}
