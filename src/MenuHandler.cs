/*
 * Drives the home screen as a state machine whose State the gesture code reads. WITH_ROTATOR shows
 * the front objects and rotator, BASKETBALL hides them so only the ball remains, VIDEOS makes the
 * camera orthographic and shows the video panels, and PLAIN covers panels brought in by name
 * through UIPanelManager. ToMenu returns every path to WITH_ROTATOR and also runs at Start, so the
 * camera, rotator and menu panel begin in a known state. Escape, the Android back key, returns to
 * the menu from any other state and otherwise opens the quit message panel.
 */
using UnityEngine;

public class MenuHandler : MonoBehaviour 
{
	public enum MENU_STATE
	{
		PLAIN,
		WITH_ROTATOR,
		BASKETBALL,
		VIDEOS
	}
	
	protected enum VIDEO_STATE
	{
		NONE,
		VIDEO_1,
		VIDEO_2,
		VIDEO_3
	}
	
	public Camera renderCamera;
	public GameObject frontObjects;
	public GameObject basketball;
	
	
	public GameObject messagePanel;
	
	public VideoPanels videoPanels;
	public GameObject videoPanelHolder;
	
	public GameObject menuButton;

	
	protected VIDEO_STATE videoState;
	protected RotateBB basketBallRotator;
	protected RotateObject rotator;
	
	private bool objectsShown = true;
	
	
	/// <summary>
	/// Starting in WITH_ROTATOR means the ToMenu call in Start skips the video teardown.
	/// </summary>
	protected MENU_STATE _state = MENU_STATE.WITH_ROTATOR;
	public MENU_STATE State
	{
		get { return _state; }
	}
	
	void Update() 
	{
		if (Input.GetKeyUp(KeyCode.Escape)) 
	    {
			
			// if we get the android back key press then figure out how to handle it based on current state
			if(_state != MENU_STATE.WITH_ROTATOR)
			{
				ToMenu();
			}
			else
			{
				messagePanel.SetActiveRecursively(true);
			}
		   	
		}

	}
	
	
	// Use this for initialization
	void Start () 
	{
	
		Google.analytics.logEvent("Start", "Load", "Load");
		
		renderCamera.orthographic = false;
		
		
		// Screens whose height-to-width ratio is above 0.7 get the front objects shrunk by 10
		// percent.
		if((renderCamera.pixelHeight / renderCamera.pixelWidth) > 0.7f)
		{
			frontObjects.transform.localScale *= 0.9f;
		}
		frontObjects.SetActiveRecursively(true);
		messagePanel.SetActiveRecursively(false);
		
		videoPanelHolder.SetActiveRecursively(false);
		
		basketBallRotator = basketball.GetComponent("RotateBB") as RotateBB;
		// Looked up before ToMenu, which needs it to reset the menu.
		rotator = frontObjects.GetComponentInChildren<RotateObject>();
		
		ToMenu();
	}
	
	public void Frenzy()
	{
		Google.analytics.logEvent("Start", "HomeScreen", "FreeThrow");
		
		frontObjects.SetActiveRecursively(false);
		objectsShown = false;
		// PLAIN matches none of the gesture cases, so drags and swipes do nothing while this panel
		// is shown.
		_state = MENU_STATE.PLAIN;
		videoState = VIDEO_STATE.NONE;
		UIPanelManager.instance.BringIn("FreethrowGamePanel");
		
		
	}
	
	public void PlayGame()
	{
		Google.analytics.logEvent("Start", "FreeThrow", "StartGame");
		Application.LoadLevelAsync("Transition1");

	}
	
	public void Trivia()
	{
		
		Google.analytics.logEvent("Start", "HomeScreen", "Trivia");
		
		frontObjects.SetActiveRecursively(false);
		objectsShown = false;
		_state = MENU_STATE.PLAIN;
		videoState = VIDEO_STATE.NONE;
		UIPanelManager.instance.BringIn("TriviaGamePanel");
		
	}
	
	public void Products()
	{
		Google.analytics.logEvent("Start", "HomeScreen", "Products");
		
		frontObjects.SetActiveRecursively(false);
		objectsShown = false;
		_state = MENU_STATE.PLAIN;
		videoState = VIDEO_STATE.NONE;
		UIPanelManager.instance.BringIn("ProductsPanel");
		
	}
	
	public void Video1()
	{
		Google.analytics.logEvent("Start", "HomeScreen", "Videos");
		
		
		frontObjects.SetActiveRecursively(false);
		objectsShown = false;
		
		
		// Video mode uses no UIPanelManager panel; the camera stays orthographic until ToMenu
		// switches it back.
		UIPanelManager.instance.Dismiss();
		
		_state = MENU_STATE.VIDEOS;
		renderCamera.orthographic = true;
		videoPanelHolder.SetActiveRecursively(true);
		
		
	}
	
	public void ToMenu()
	{
		renderCamera.orthographic = false;

		// The video panels are checked and hidden only when leaving VIDEOS.
		if(_state == MENU_STATE.VIDEOS)
		{
			videoPanels.CheckReturn();
		
			videoPanelHolder.SetActiveRecursively(false);
		}
		
		frontObjects.SetActiveRecursively(true);
		rotator.ResetMenu();
		objectsShown = true;
		_state = MENU_STATE.WITH_ROTATOR;
		videoState = VIDEO_STATE.NONE;
		UIPanelManager.instance.BringIn("MenuPanel");
		
		// The menu button is hidden here and shown only in the basketball view that ToggleObjects
		// opens.
		menuButton.SetActiveRecursively(false);
	}
	
	public void ToggleObjects()
	{
		objectsShown = !objectsShown;
		frontObjects.SetActiveRecursively(objectsShown);
		
		// Runs after the front objects change, so the ball is active in both views.
		basketball.SetActiveRecursively(true);
		
		if(objectsShown)
		{
			// Returning to the menu restores the ball's starting spin; entering the ball view sets
			// its damping to 10.
			basketBallRotator.ResetRotation();
			menuButton.SetActiveRecursively(false);
			_state = MENU_STATE.WITH_ROTATOR;
			rotator.ResetMenu();
		}
		else
		{
			basketBallRotator.ReleaseDrag();
			menuButton.SetActiveRecursively(true);
			_state = MENU_STATE.BASKETBALL;
		}
		
		
	}
	
	public void SwipeRight()
	{
		// Ignored outside VIDEOS.
		if(_state == MENU_STATE.VIDEOS)
		{
			videoPanels.SwipeRight();	
		}
	}
	
	public void SwipeLeft()
	{
		
		if(_state == MENU_STATE.VIDEOS)
		{
			videoPanels.SwipeLeft();	
		}
	}
	
	public void TestSite()
	{
		
		Application.OpenURL("http://unity3d.com/");
	}
	
	public void ToProductsURL()
	{
		Google.analytics.logEvent("Start", "Internet", "OpenProducts");
		Application.OpenURL("http://m.shop.example/Products/");	
	}
	
	
	public void OnQuit()
	{
		Application.Quit();
	}
	
	public void OnCancel()
	{
		messagePanel.SetActiveRecursively(false);
	}

	
}
