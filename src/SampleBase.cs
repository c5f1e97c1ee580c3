/*
 * Base for sample scenes that share a SampleUI on the same object. Awake caches the SampleUI, then
 * Start gives it the help text that subclasses supply through GetHelpText. BasicSample fills the
 * help and status text from inspector strings, and MenuNode holds a scene name. Two static helpers
 * turn screen points into world points or picked objects through the main camera.
 */
using UnityEngine;

public class BasicSample : SampleBase
{
	public string helpText = "Help text here";
	public string statusText = string.Empty;

	protected override string GetHelpText()
	{
		return helpText;
	}

	protected override void Start()
	{
		// The base Start runs first so the help text is set before the status text.
		base.Start();
		UI.StatusText = statusText;
	}
}

public class MenuNode : MonoBehaviour
{
	public string sceneName;
}
[RequireComponent(typeof(SampleUI))]
public class SampleBase : MonoBehaviour
{
	SampleUI ui;

	public SampleUI UI
	{
		get { return ui; }
	}

	protected virtual void Awake()
	{
		ui = GetComponent<SampleUI>();
	}

    protected virtual void Start()
	{
		ui.helpText = GetHelpText();
	}

	protected virtual string GetHelpText()
	{
		return string.Empty;
	}

    public static Vector3 GetWorldPos( Vector2 screenPos )
    {
		Ray r = Camera.main.ScreenPointToRay(screenPos);

		// Distance along the ray at which it meets the z = 0 plane: an origin at z = -10 with
		// direction z = 1 gives t = 10.
		float t = -r.origin.z / r.direction.z;
		return r.GetPoint(t);
	}

    public static GameObject PickObject(Vector2 screenPos)
    {
        Ray r = Camera.main.ScreenPointToRay(screenPos);
		RaycastHit hit;
		// Returns the object of the first collider hit, or null when the ray hits nothing.
		if (Physics.Raycast(r, out hit))
			return hit.collider.gameObject;
		return null;
    }
}
