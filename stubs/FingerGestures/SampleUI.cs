// Working replacement of the FingerGestures samples' SampleUI (not the library itself): holds the
// help and status texts that a sample hands it.
using UnityEngine;

public class SampleUI : MonoBehaviour
{
	public string helpText;
	public string StatusText;
}
