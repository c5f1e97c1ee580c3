using UnityEngine;

/// <summary>
/// Holds scene references only; it has no behaviour of its own.
/// </summary>
public class ScrollList : MonoBehaviour {
	public UIScrollList list;
	public GameObject text1;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}
