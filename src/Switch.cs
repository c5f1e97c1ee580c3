using UnityEngine;

/// <summary>
/// Empty behaviour; attaching it to an object has no effect.
/// </summary>
public class Switch : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
