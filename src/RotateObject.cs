/*
 * Spins this object about its local Y axis like a dial that settles onto evenly spaced detents.
 * Update turns it by a decaying angular velocity set through SetRotation and plays a click each
 * time a detent boundary is crossed. Once the spin stops and no drag holds it, Update eases the
 * angle to the nearest detent at returnRate, then calls ClickIn to show that detent's title.
 * AddDrag and ReleaseDrag switch between held and free states, and RotateBy and SetRotation hide
 * the shown title through ClickOff when they move the dial. LateUpdate tints and scales each menu
 * item by how nearly the dial faces it.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {
	public AudioSource audioSource;
	
	public float rotationRate;
	
	/// <summary>
	/// Degrees per second squared taken off rotationRate each frame; AddDrag raises it to 200 and
	/// ReleaseDrag restores 50.
	/// </summary>
	public float dampingRate = 50;
	protected float timer;
	/// <summary>
	/// Signed snap speed in degrees per second toward gotoAngle; nonzero means a snap is under way.
	/// </summary>
	protected float returnRate;
	protected float gotoAngle;
	protected bool dragOn;
	
	public float secondsToReturn = 3;
	
	/// <summary>
	/// Detents per turn, so the spacing is 360 / clicksPerRotation degrees; for example, 4 gives
	/// 90.
	/// </summary>
	public int clicksPerRotation;
	
	public GameObject[] titles;
	
	public GameObject[] menuObjects;
	public Material[] buttonMaterials;
	
	protected float epsilon = .01f;
	/// <summary>
	/// Index into titles of the title now shown, or -1 after ClickOff.
	/// </summary>
	protected int clickedInObject;

	// Update is called once per frame
	void Update () {

		if (rotationRate != 0) {
			float lastangle = transform.localRotation.eulerAngles.y;
			float newAngle = transform.localRotation.eulerAngles.y + rotationRate * Time.deltaTime;
			transform.localEulerAngles = new Vector3(transform.localRotation.eulerAngles.x, 
				AddAngle(transform.localRotation.eulerAngles.y,rotationRate * Time.deltaTime), 
				transform.localRotation.eulerAngles.z);
			
			if (rotationRate > 0) {
				if (clicksPerRotation > 0) {
					// oldValue is how far the previous angle was past its last detent. If this
					// frame's step carries it beyond one spacing, a boundary was crossed: with 4
					// clicks, 85 + 10 = 95 > 90, so a click plays.
					float oldValue = lastangle % (360f/clicksPerRotation);
					float oldNextClick = oldValue + rotationRate * Time.deltaTime;
					if (oldNextClick > (360f/clicksPerRotation)) {
						audioSource.Play();
					}
				}
				
				rotationRate = Mathf.Max(0, rotationRate - dampingRate * Time.smoothDeltaTime);
			} else {
				if (clicksPerRotation > 0) {
					float oldValue = lastangle % (360f/clicksPerRotation);
					float oldNextClick = oldValue + rotationRate * Time.deltaTime;
					// Turning backwards, a boundary is crossed when the offset drops below zero,
					// for example 3 - 5 = -2.
					if (oldNextClick < 0) {
						audioSource.Play();
					}
				}
				
				rotationRate = Mathf.Min(0, rotationRate + dampingRate * Time.smoothDeltaTime);
			}
			
			if (!dragOn && (rotationRate == 0)) {
				// Shifting by half a spacing before the modulo and back again gives the offset
				// from the nearest detent. With 4 clicks and newAngle 100: (100 + 45) % 90 - 45 =
				// 10, so gotoAngle is 90 and returnRate turns negative.
				float remainder = (newAngle + 180f / clicksPerRotation) % (360f / clicksPerRotation) - 180f / clicksPerRotation;
				gotoAngle = newAngle - remainder;
				gotoAngle = gotoAngle % 360;
				// A half spacing takes secondsToReturn to cover: with 4 clicks and 3 seconds, 180
				// / 12 = 15 degrees per second.
				returnRate = 180 / (clicksPerRotation * secondsToReturn);
				if (remainder > 0) returnRate *= -1;
			}
		} else if (returnRate != 0) {
			float rotateBy = returnRate * Time.deltaTime;
			float totalOffset = SubtractAngle(gotoAngle, transform.localRotation.eulerAngles.y);
			// An offset of zero, or one whose sign is opposite to the step, means this step would
			// reach or pass the target, so the step lands exactly on it.
			if (totalOffset * rotateBy <= 0) {
				rotateBy = totalOffset;
				returnRate = 0;
			}
			transform.localEulerAngles = new Vector3(transform.localRotation.eulerAngles.x, 
				AddAngle(transform.localRotation.eulerAngles.y,rotateBy), 
				transform.localRotation.eulerAngles.z);
			
			// When the step lands within epsilon of the target, the snap ends and ClickIn shows
			// the detent's title.
			if (Mathf.Abs(totalOffset - rotateBy) < epsilon) {
				returnRate = 0;
				ClickIn(gotoAngle);
			}
		} else if (!dragOn) {
			// The +1 and -1 treat an angle just under a detent, such as 89.999, as aligned.
			// Anything further off starts a snap, computed as above.
			if ( Mathf.Abs( ( (transform.localRotation.eulerAngles.y + 1) % (360f / clicksPerRotation) ) - 1) > epsilon)
			{
				float remainder = (transform.localRotation.eulerAngles.y + 180f / clicksPerRotation) % (360f   / clicksPerRotation) - 180f / clicksPerRotation;
				gotoAngle = transform.localRotation.eulerAngles.y - remainder;
				gotoAngle = gotoAngle % 360;
				returnRate = 180 / (clicksPerRotation * secondsToReturn);
				if (remainder > 0) returnRate *= -1;
			}
		}
	}
	
	void LateUpdate() {
		for(int i = 0; i < buttonMaterials.Length; i++) {
			// The items are spread evenly around the circle. value is 1 when the dial faces item i
			// and 0 when it faces away, and it is raised to a steep power so that only the facing
			// item brightens and grows.
			float value =  (Mathf.Cos(Mathf.Deg2Rad * (transform.localRotation.eulerAngles.y - i * 360f / (buttonMaterials.Length) )) + 1) / 2;
			value *= value;
			
			buttonMaterials[i].color = Color.Lerp(Color.black, Color.gray, value*value+.2f);

			float scale = Mathf.Lerp(1, 1.2f, value * value);

			
			menuObjects[i].transform.localScale = new Vector3(scale, scale, 1);
		}
	}	
	
	// truncates angles to 360 and makes large angles small
	public static float SubtractAngle(float a, float b) {
		float value = a - b;
		while (value < 0) {
			value += 360;
		}
		
		value = (value + 180) % 360 - 180;
		return value;
		
	}
	
	/// <summary>
	/// Wraps the sum into [0, 360): 350 + 20 gives 10, and 0 - 10 gives 350.
	/// </summary>
	public static float AddAngle(float a, float b) {
		float value = a + b;
		while(value < 0) {
			value += 360;
		}
		value = value % 360;
		return value;
	}
		
	public void RotateBy(float angle) {
		if (angle != 0) ClickOff();
		rotationRate = 0;
		transform.Rotate(Vector3.up, angle, Space.Self);
	}
	
	public void SetRotation(float angularvelocity) {
		if (angularvelocity != 0) ClickOff();
		rotationRate = angularvelocity;
		
	}
	
	/// <summary>
	/// Cancels any snap in progress so the drag alone positions the dial.
	/// </summary>
	public void AddDrag() {
		returnRate = 0;
		dragOn = true;
		dampingRate = 200;
	}
	
	/// <summary>
	/// If the dial is stopped and already on a detent, its title is shown here; otherwise Update's
	/// idle branch snaps it.
	/// </summary>
	public void ReleaseDrag() {
		dragOn = false;
		dampingRate = 50;
		if (rotationRate == 0) {
			if ( Mathf.Abs( ( (transform.localRotation.eulerAngles.y + 1) % (360f / clicksPerRotation) ) - 1) < epsilon) {
				float angle = Mathf.RoundToInt(transform.localRotation.eulerAngles.y) % 360;
				// This only runs when the wheel is already aligned, so the rounded angle maps to a
				// whole item index; an angle just below 360 rounds to 360 and wraps to 0.
				clickedInObject = (int)(clicksPerRotation * angle / 360);
				titles[clickedInObject].SetActiveRecursively(true);
			}
		}
	}
	
	public void ClickIn(float angle) {
		// The +1 keeps an angle a hair under a detent on that detent's index: with 4 clicks, 89.99
		// gives 4 * 90.99 / 360 = 1.01, so index 1.
		clickedInObject = (int)(clicksPerRotation * (angle + 1d) / 360d);
		titles[clickedInObject].SetActiveRecursively(true);
		audioSource.Play();
	}
	
	public void ClickOff() {
		if (clickedInObject >=0) {
			titles[clickedInObject].SetActiveRecursively(false);
			clickedInObject = -1;
		}
	}
	
	/// <summary>
	/// Hides every title, then shows the current one again.
	/// </summary>
	public void ResetMenu() {
		foreach(GameObject title in titles) {
			title.SetActiveRecursively(false);
		}
		if (clickedInObject >= 0) {
			titles[clickedInObject].SetActiveRecursively(true);
		}
	}
}
