// Working replacement of the EZGUI user-interface library (not the library itself): texts, buttons,
// panels and the panel manager, with only what the scripts call, written from those calls.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string Text;
	public Color Color = Color.white;
	public bool hidden;

	public void Hide(bool hide) { hidden = hide; }
}

public class UIButton : MonoBehaviour
{
	public enum CONTROL_STATE { ACTIVE, DISABLED }

	public CONTROL_STATE controlState;
	/// <summary>
	/// The behaviour and method that a tap calls, as the scene sets them.
	/// </summary>
	public MonoBehaviour target;
	public string method;

	public void SetControlState(CONTROL_STATE state) { controlState = state; }

	/// <summary>
	/// A tap: nothing happens on a hidden or disabled button.
	/// </summary>
	public bool Tap()
	{
		if (!gameObject.active || controlState == CONTROL_STATE.DISABLED) return false;
		target.SendMessage(method);
		return true;
	}
}

public class UIPanel : MonoBehaviour
{
	public virtual void Start() { }
	public virtual void OnBringIn() { gameObject.SetActiveRecursively(true); }
	public virtual void OnDismiss() { gameObject.SetActiveRecursively(false); }
}

/// <summary>
/// Shows one of its child panels at a time.
/// </summary>
public class UIPanelManager : MonoBehaviour
{
	public static UIPanelManager instance;
	UIPanel current;

	void Awake() { instance = this; }

	public void BringIn(string panelName)
	{
		foreach (Transform child in transform)
		{
			UIPanel panel = child.GetComponent<UIPanel>();
			if (panel == null) continue;
			if (child.name == panelName)
			{
				current = panel;
				panel.OnBringIn();
			}
			else if (child.gameObject.active) panel.OnDismiss();
		}
	}

	public void Dismiss()
	{
		if (current != null) current.OnDismiss();
		current = null;
	}
}

public class UIScrollList : MonoBehaviour
{
}

public class SimpleSprite : MonoBehaviour
{
}
