using UnityEngine;

public class RulesPanel : MonoBehaviour {
	
	public GameObject appleDisclaimer;
	// Use this for initialization
	void Start () {
		// The disclaimer is hidden on the first frame and on every frame after, so anything that
		// reactivates it is undone within a frame.
		if (appleDisclaimer.active) appleDisclaimer.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
		if (appleDisclaimer.active) appleDisclaimer.SetActiveRecursively(false);
	}
}
