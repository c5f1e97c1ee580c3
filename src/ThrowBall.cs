/*
 * Lets the player drag a ball on screen with the first finger and flick it into the scene. Start
 * spawns a gravity-free ball in front of the camera. Finger-move events from FingerGestures,
 * subscribed in OnEnable and removed in OnDisable, make sure a ball is held, pin it to the touch
 * point and record where the drag started and where it is now. On finger up, Shoot turns the drag
 * distance and hold time into a launch velocity, gives the ball gravity and releases it. Every
 * handler acts only while frenzyGame.playing is true.
 */
using UnityEngine;
using System;


public class ThrowBall : MonoBehaviour
{
	public Camera cam;
	public GameObject winObject;
	public FrenzyGame frenzyGame;
	public int ballsAllowedOnScreen = 5;
	private int ballsOnScreen = 0;
	
	public float constForceMultiplier = 1.0f;
	public float throwForce = 20.0f;
	public float xVelocityScale = 1.0f;
	public float yVelocity = 20.0f;
	/// <summary>
	/// Prefab for each ball; it must carry a BallActions component, because GetNewBall writes to it
	/// without a null check.
	/// </summary>
	public Rigidbody ballObject;
	/// <summary>
	/// The ball being held, or null once it has been thrown and before the next one is spawned.
	/// </summary>
	public Rigidbody newBall;
	
	/// <summary>
	/// Held balls are moved on this plane, which faces world forward and passes through the
	/// thrower's position.
	/// </summary>
	protected Plane throwerPlane;
	protected Vector2 startFingerPos;
	protected Vector2 endFingerPos;
	protected float startTime;
	protected float endTime;
	/// <summary>
	/// Hold time passed in by the finger-up event, not endTime minus startTime; GetVelocity divides
	/// the drag distance by it.
	/// </summary>
	protected float deltaTime;
	
	// Use this for initialization
	void Start ()
	{
		throwerPlane = new Plane(Vector3.forward, transform.position);
		GetNewBall();
		newBall.useGravity = false;
		// Viewport (0.5, 0.3) is horizontally centred and 30% up the screen, and 18 is the
		// distance from the camera.
		Vector3 vec = cam.ViewportToWorldPoint(new Vector3(0.5f, 0.3f, 18));
		newBall.transform.position = vec;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	protected void GetNewBall()
	{
		// Spawns only when no ball is held, so repeated drag-begin events reuse the same ball.
		if (frenzyGame.playing && newBall == null)
		{
			newBall = Instantiate(ballObject, this.transform.position, this.transform.rotation) as Rigidbody;
			BallActions ballActions = newBall.GetComponent<BallActions>();
			ballActions.WinObject = winObject;
			ballActions.frenzyGame = frenzyGame;
		}	
	}
	
	protected void Shoot()
	{		
		if (newBall == null) return;	

		// Held balls have gravity off so they stay under the finger; it is turned back on here, at
		// release.
		newBall.useGravity = true;
		
		// GetVelocity works in the thrower's local axes, and TransformDirection turns the result
		// into world space.
		newBall.rigidbody.velocity = transform.TransformDirection(GetVelocity());
		// Random backspin or topspin about x, between -100 and 40.
		newBall.angularVelocity = new Vector3(UnityEngine.Random.Range(-100f, 40f), 0 , 0);
		// Clearing the reference lets the thrown ball fly on its own and makes the next GetNewBall
		// spawn a new one.
		newBall = null;
	}
	
	protected Vector3 GetVelocity()
	{
		float speed = 1.0f;
		// The drag is measured in viewport units, so the throw does not depend on screen
		// resolution.
		Vector2 deltaPos = (Vector2)cam.ScreenToViewportPoint(endFingerPos) - (Vector2)cam.ScreenToViewportPoint(startFingerPos);
		if ( deltaTime > 0)
		{
			// Example: deltaPos (0.1, 0.4) held 0.5 s, multiplier 1, throwForce 20: magnitude
			// 0.412, /0.5 = 0.825, +1 = 1.825, ×20 ≈ 36.5.
			speed = (constForceMultiplier + (deltaPos.magnitude/deltaTime)) * throwForce;
		}
		else
		{
			speed = throwForce;
		}
		
		// Screen x becomes sideways aim and screen y becomes depth, while yVelocity sets the
		// upward part. With the defaults, yVelocity 20 dominates after normalising, so the throw
		// rises steeply.
		Vector3 ret = new Vector3(deltaPos.x * xVelocityScale, yVelocity, deltaPos.y);
		ret.Normalize();
		
		ret *= speed;
		Debug.Log("GetVelocity: " + speed + "deltaTime: " + deltaTime + " delPos.x: " + deltaPos.x + " delPos.y: " + deltaPos.y + " ret: " + ret.x + ", " + ret.y + ", " + ret.z);
		return ret;
	}
	
	void OnEnable()
	{
		FingerGestures.OnFingerMoveBegin += FingerGestures_OnFingerMoveBegin;
		FingerGestures.OnFingerMove += FingerGestures_OnFingerMove;
		FingerGestures.OnFingerMoveEnd += FingerGestures_OnFingerMoveEnd;
		FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
	}
	
	void OnDisable()
	{
		FingerGestures.OnFingerMoveBegin -= FingerGestures_OnFingerMoveBegin;
		FingerGestures.OnFingerMove -= FingerGestures_OnFingerMove;
		FingerGestures.OnFingerMoveEnd -= FingerGestures_OnFingerMoveEnd;
		FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
	}
	
	void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		if (frenzyGame.playing && fingerIndex == 0)
		{
			GetNewBall();
			newBall.useGravity = false;
			MoveBall(fingerPos);
			this.startFingerPos = fingerPos;
			this.startTime = Time.time;
		}
	}
	
	void FingerGestures_OnFingerMoveBegin(int fingerIndex, Vector2 fingerPos)
	{
		// Starts a drag: holds a ball, snaps it to the finger and records the start point.
		if (frenzyGame.playing && fingerIndex == 0)
		{
			GetNewBall();
			newBall.useGravity = false;
			MoveBall(fingerPos);
			this.startFingerPos = fingerPos;
			this.startTime = Time.time;
		}
	}
	
	void FingerGestures_OnFingerMove(int fingerIndex, Vector2 fingerPos )
	{
		if (frenzyGame.playing && fingerIndex == 0 && newBall != null)
		{
			MoveBall(fingerPos);
			endFingerPos = fingerPos;
			endTime = Time.time;
		}	
	}

	void FingerGestures_OnFingerMoveEnd(int fingerIndex, Vector2 fingerPos)
	{
		if (frenzyGame.playing && fingerIndex == 0 && newBall != null)
		{
			MoveBall(fingerPos);
			endFingerPos = fingerPos;
			endTime = Time.time;
		}
	}
	
	void FingerGestures_OnFingerStationaryBegin(int fingerIndex, Vector2 fingerPos)
	{
	}
	
	void FingerGestures_OnFingerStationary(int fingerIndex, Vector2 fingerPos, float elapsedTime)
	{
	}
	
	void FingerGestures_OnFingerStationaryEnd(int fingerIndex, Vector2 fingerPos, float elapsedTime)
	{
	}
	
	/// <summary>
	/// Release fires the throw with the last finger position.
	/// </summary>
	void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if (frenzyGame.playing && fingerIndex == 0 && newBall != null)
		{
			
			MoveBall(fingerPos);
			endFingerPos = fingerPos;
			endTime = Time.time;
			deltaTime = timeHeldDown;
			Shoot();
		}
	}	
	
	void FingerGestures_OnFingerLongPress(int fingerIndex, Vector2 fingerPos)
	{
	}
	
	void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
	{
	}
	
	void FingerGestures_OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
	{
	}
	
	void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
	{
	}
	
	void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
	}
	
	void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
	{
	}
	
	void FingerGestures_OnLongPress(Vector2 fingerPos)
	{
	}
	
	void FingerGestures_OnTap(Vector2 fingerPos, int tapCount)
	{
	}
	
	void FingerGestures_OnSwipe(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
	{
	}
	
	void FingerGestures_OnDragBegin(Vector2 fingerPos, Vector2 startPos)
	{
	}
	
	void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
	{
	}
	
	void FingerGestures_OnDragEnd(Vector2 fingerPos)
	{
	}
	
	void FingerGestures_OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
	{
	}
	
	void FingerGestures_OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
	}
	
	void FingerGestures_OnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
	{
	}
	
	void FingerGestures_OnRotationBegin(Vector2 fingerPos1, Vector2 fingerPos2)
	{
	}
	
	void FingerGestures_OnRotationMove(Vector2 fingerPos1, Vector2 fingerPos2, float rotationAngleDelta)
	{
	}
	
	void FingerGestures_OnRotationEnd(Vector2 fingerPos1, Vector2 fingerPos2, float totalRotationAngle)
	{
	}
	
	void FingerGestures_OnTwoFingerLongPress(Vector2 fingerPos)
	{
	}
	
	void FingerGestures_OnTwoFingerTap(Vector2 fingerPos, int tapCount)
	{
	}

	void FingerGestures_OnTwoFingerSwipe(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
	{
	}

	void FingerGestures_OnTwoFingerDragBegin(Vector2 fingerPos, Vector2 startPos)
	{
	}

	void FingerGestures_OnTwoFingerDragMove(Vector2 fingerPos, Vector2 delta)
	{
	}
	
	void FingerGestures_OnTwoFingerDragEnd(Vector2 fingerPos)
	{
	}
	
	void MoveBall(Vector2 fingerPos)
	{
		var ray = cam.ScreenPointToRay(fingerPos);
		
		float distance = 0;
		// Raycast is false when the ray is parallel to the plane or meets it behind the camera;
		// the ball then stays where it was.
		if (throwerPlane.Raycast(ray, out distance))
		{
			newBall.position = ray.GetPoint(distance);
		}
	}
	
}
