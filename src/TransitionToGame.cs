using UnityEngine;

public class TransitionToGame : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        // Loads the game scene as soon as this object starts.
        Application.LoadLevelAsync ("Game");
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
