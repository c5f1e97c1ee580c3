using UnityEngine;

public class WaitSpinner : MonoBehaviour {

    public float rotationRate = 5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Multiplying by frame time keeps the spin rate independent of frame rate.
        transform.RotateAround(Vector3.forward, rotationRate*Time.deltaTime);
	}
}
