// Working replacement of EZGUI's screen placement (not the library itself): puts an object at a
// pixel position and depth in front of its camera, and tells an editor change by a mirror of it.
using UnityEngine;

public class EZScreenPlacement : MonoBehaviour
{
	public Camera renderCamera;
	/// <summary>
	/// Pixels from the bottom left of the screen, and the distance in front of the camera.
	/// </summary>
	public Vector3 screenPos;
	protected EZScreenPlacementMirror mirror;

	protected Vector2 screenSize { get { return new Vector2(renderCamera.pixelWidth, renderCamera.pixelHeight); } }

	public virtual void Start() { PositionOnScreen(); }

	public virtual void PositionOnScreen() { transform.position = renderCamera.ScreenToWorldPoint(screenPos); }

	/// <summary>
	/// What the editor calls on a change: places the object again when the values changed.
	/// </summary>
	public virtual void DoMirror()
	{
		if (mirror.DidChange(this))
		{
			PositionOnScreen();
			mirror.Mirror(this);
		}
	}
}

public class EZScreenPlacementMirror
{
	public Camera renderCamera;
	public Vector3 screenPos;

	public virtual void Mirror(EZScreenPlacement sp)
	{
		renderCamera = sp.renderCamera;
		screenPos = sp.screenPos;
	}

	public virtual bool DidChange(EZScreenPlacement sp) { return sp.renderCamera != renderCamera || sp.screenPos != screenPos; }
}
