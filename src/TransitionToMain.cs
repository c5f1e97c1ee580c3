using UnityEngine;

public class TransitionToMain : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        // Loads the start scene as soon as this object starts.
        Application.LoadLevelAsync ("StartScene");
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
