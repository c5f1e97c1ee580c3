using UnityEngine;


public class HoopRotator : MonoBehaviour 
{
	

	public float rotationRate = 5.0f; // degrees per second
	
	// Use this for initialization
	void Start () 
	{
		

	}
	
	
	// Update is called once per frame
	void Update () 
	{
		// Only the local z angle advances, by rotationRate degrees per second; x and y are written
		// back unchanged.
		transform.localEulerAngles = new Vector3(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, 
		                                         RotateObject.AddAngle(transform.localRotation.eulerAngles.z, rotationRate * Time.deltaTime));
		
	}

}
