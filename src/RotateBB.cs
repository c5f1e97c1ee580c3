/*
 * Spins the object about a world-space axis at rotationRate degrees per second, moving the rate
 * toward zero by dampingRate per second without letting it change sign. Damping is 0 at start, so
 * the spin is free; AddDrag raises it to 200 and ReleaseDrag sets it to 10. RotateBy turns the
 * object directly and stops any spin.
 */
using UnityEngine;

public class RotateBB : MonoBehaviour {
	
	public AudioSource audioSource;
	
	public float startRotationRate;
	protected float rotationRate;
	
	public Vector3 startAxisOfRotation = Vector3.up;
	protected float dampingRate = 50f; // degrees per second^2
	
	protected Vector3 axisOfRotation = Vector3.up;
	
	public float RotationRate
	{
		get { return rotationRate; }
	}
	
	void Start()
	{
		rotationRate = startRotationRate;
		dampingRate = 0f;
		axisOfRotation = startAxisOfRotation;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(rotationRate != 0f)
		{
			transform.Rotate(axisOfRotation, rotationRate * Time.deltaTime, Space.World);
			
			if(rotationRate > 0f)
			{
				rotationRate = Mathf.Max(0f, rotationRate - dampingRate * Time.deltaTime);
			}
			else
			{
				rotationRate = Mathf.Min(0f, rotationRate + dampingRate * Time.deltaTime);
			}
		}
	}
	
	
	
	
	public void RotateBy(Vector3 axis, float angle)
	{
		rotationRate = 0f;
		transform.Rotate(axis, angle, Space.World);
	}
	
	public void SetRotation(Vector3 axis, float angularvelocity)
	{
		axisOfRotation = axis;
		rotationRate = angularvelocity;
	}
	
	/// <summary>
	/// Treats the axis scaled by the rate as an angular-velocity vector and adds the new one to it.
	/// </summary>
	public void AddRotation(Vector3 axis, float angularvelocity)
	{
		Vector3 newAxis = axisOfRotation;
		newAxis.Normalize();
		newAxis *= rotationRate;
		
		Vector3 newVelocity = axis;
		newVelocity.Normalize();
		newVelocity *= angularvelocity;	
		
		// For example, 100 about up plus 100 about right gives an axis of (100,100,0) and a rate
		// of about 141. Opposite vectors can cancel to 0, and a rate of 0 stops Update from
		// rotating.
		axisOfRotation = newAxis + newVelocity;
		
		rotationRate = axisOfRotation.magnitude;
		
	}
	
	public void ResetRotation()
	{
		rotationRate = startRotationRate;
		dampingRate = 0f;
		axisOfRotation = startAxisOfRotation;
	}
	
	
		
	public void AddDrag()
	{
		dampingRate = 200f;
	}
	
	public void ReleaseDrag()
	{
		dampingRate = 10f;
			
	}
}
