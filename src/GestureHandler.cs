/*
 * Turns finger gestures into motion for whichever home-screen mode MenuHandler reports. In
 * WITH_ROTATOR, a drag on the cylinder turns the rotator by the change in angle around the
 * cylinder's axis, swipes set a spin speed, and rapid taps toggle the basketball view. In VIDEOS,
 * swipes page the video panels. In BASKETBALL, drags inside the ball's on-screen circle turn it
 * directly, and a two-slot buffer of timed drag samples lets a release or leaving the circle fling
 * it. A drag across an already spinning ball adds spin. The ball's screen centre and radius are
 * measured once, in Start.
 */
using UnityEngine;
 
public class GestureHandler : MonoBehaviour 
{
	public AudioSource audioSource;
	public Collider cylinder;
	public RotateObject rotator;
	public GameObject basketball;
	public Camera cam;
	
	public MenuHandler menuHandler;
	
	public float maxDragAngle;
	
	private bool dragBegun;
	private float dragAngle;
	
	private float angularVelocity;
	
	public float easterEggTime = .02f;
	public int easterEggTaps = 4;
	
	protected RotateBB basketBallRotator;
	
	/// <summary>
	/// Index, 0 or 1, of the buffered drag sample used as the start of the current flick; newer
	/// samples are written to the other slot.
	/// </summary>
	protected int startToUse;
	/// <summary>
	/// A time of 0 marks a slot as cleared.
	/// </summary>
	protected float[] startDragTime = new float[2];
	protected Vector2[] startDragPosition = new Vector2[2];
	
	protected Vector2 basketballPosition;
	protected float basketballRadius;
	protected float radiusToDrag;
	
	protected float velocityScale = 0.25f;
	protected float portionRadiusToDrag = 0.8f;
	
	
	/// <summary>
	/// Zero means no previous ball hit is recorded, so the next hit only stores a position and does
	/// not rotate.
	/// </summary>
	protected float lastDragTime;
	protected Vector3 lastDragPos;

	protected float lastTap;
	/// <summary>
	/// Number of releases so far that each came within easterEggTime of the one before.
	/// </summary>
	protected int numTaps;

	
	// Use this for initialization
	void Start () 
	{	
		// make sure it's on the right raycast layer
		cylinder.gameObject.layer = 0;
		
		basketBallRotator = basketball.GetComponent("RotateBB") as RotateBB;
		// Computed only here, so the cached centre and radius reflect the ball and camera as they
		// were at Start.
		basketballPosition = cam.WorldToScreenPoint(basketball.transform.position);
		float scale = basketball.transform.lossyScale.x;
		SphereCollider bbCollider = basketball.collider as SphereCollider;
		Vector2 radPos = cam.WorldToScreenPoint(new Vector3(basketball.transform.position.x + (bbCollider.radius * scale), basketball.transform.position.y, basketball.transform.position.z));
		// The point one world radius to the right of the centre is projected to the screen, and
		// the x difference is the radius in pixels. For example, a centre at x=400 and an edge at
		// x=460 give 60, so radiusToDrag is 48.
		basketballRadius = radPos.x - basketballPosition.x;
		radiusToDrag = portionRadiusToDrag * basketballRadius;
	}
	
	
	
	
	void OnEnable()
	{
		// Subscribes to static events; OnDisable removes the same handlers so a disabled handler
		// stops receiving gestures.
		FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
		FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
		
		FingerGestures.OnSwipe += FingerGestures_OnSwipe;
		
		FingerGestures.OnDragBegin += FingerGestures_OnDragBegin;
		FingerGestures.OnDragMove += FingerGestures_OnDragMove;
		FingerGestures.OnDragEnd += FingerGestures_OnDragEnd;
		
		
		// utilize two finger gestures as well
		FingerGestures.OnTwoFingerSwipe += FingerGestures_OnSwipe;
		FingerGestures.OnTwoFingerDragBegin += FingerGestures_OnDragBegin;
		FingerGestures.OnTwoFingerDragMove += FingerGestures_OnDragMove;
		FingerGestures.OnTwoFingerDragEnd += FingerGestures_OnDragEnd;
	}
	
	void OnDisable()
	{
		// Unregister all event handlers
		FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
		FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
		
		FingerGestures.OnSwipe -= FingerGestures_OnSwipe;
		
		FingerGestures.OnDragBegin -= FingerGestures_OnDragBegin;
		FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
		FingerGestures.OnDragEnd -= FingerGestures_OnDragEnd;
		
		FingerGestures.OnTwoFingerSwipe -= FingerGestures_OnSwipe;
		FingerGestures.OnTwoFingerDragBegin -= FingerGestures_OnDragBegin;
		FingerGestures.OnTwoFingerDragMove -= FingerGestures_OnDragMove;
		FingerGestures.OnTwoFingerDragEnd -= FingerGestures_OnDragEnd;
	}
	
	
	/////////////////////////////////////////////////
	/// delegate methods
	////////////////////////////////////////////////
	
	private void FingerGestures_OnFingerDown( int fingerIndex, Vector2 fingerPos )
	{
		// Only the first finger grabs or releases a rotator; in BASKETBALL this sets the ball's
		// damping to 200 while held.
		if(fingerIndex == 0)
		{
			if(menuHandler.State == MenuHandler.MENU_STATE.WITH_ROTATOR)
			{
				rotator.AddDrag();
			}
			else if(menuHandler.State == MenuHandler.MENU_STATE.BASKETBALL)
			{
				basketBallRotator.AddDrag();
			}
		}
	}
	
	private void FingerGestures_OnFingerUp( int fingerIndex, Vector2 fingerPos, float timeHeldDown )
	{
		if(fingerIndex == 0)
		{
			if(menuHandler.State == MenuHandler.MENU_STATE.WITH_ROTATOR)
			{
				rotator.ReleaseDrag();
			}
			else if(menuHandler.State == MenuHandler.MENU_STATE.BASKETBALL)
			{
				basketBallRotator.ReleaseDrag();
			}
		}
		
		// handle properly time for easter egg
		if(menuHandler.State == MenuHandler.MENU_STATE.WITH_ROTATOR)
		{
			float tapTime = Time.time;
			// With the defaults, five releases, each within 0.02 s of the previous one, reach
			// numTaps 4 and toggle the objects. Any slower gap starts the count again.
			if(tapTime - lastTap < easterEggTime)
			{
				numTaps++;
				if(numTaps >= easterEggTaps)
				{
					// do the easter egg
					menuHandler.ToggleObjects();
					numTaps = 0;
					
					Google.analytics.logEvent("Start", "HomeScreen", "EasterEgg");
				}
			}
			else
				numTaps = 0;
			
			lastTap = tapTime;
		}
		
		
	}
	
	private void FingerGestures_OnSwipe( Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity )
	{
		// For example, a swipe velocity of 1000 becomes a rotation speed of 60.
		float speed = (velocity * 0.06f);
		
		if(direction == FingerGestures.SwipeDirection.LEFT)
		{
			
			if(menuHandler.State == MenuHandler.MENU_STATE.WITH_ROTATOR)
			{
				rotator.SetRotation(-speed);
				
			}
			else if(menuHandler.State == MenuHandler.MENU_STATE.VIDEOS)
			{
				// A left swipe pages the videos with SwipeRight, and a right swipe with SwipeLeft.
				menuHandler.SwipeRight();	
				
			}
			else if(menuHandler.State == MenuHandler.MENU_STATE.BASKETBALL)
			{
			}
		}
		
		else if(direction == FingerGestures.SwipeDirection.RIGHT)
		{
			
			if(menuHandler.State == MenuHandler.MENU_STATE.WITH_ROTATOR)
			{
				rotator.SetRotation(speed);
				
			}
			else if(menuHandler.State == MenuHandler.MENU_STATE.VIDEOS)
			{
				menuHandler.SwipeLeft();
				
			}
			else if(menuHandler.State == MenuHandler.MENU_STATE.BASKETBALL)
			{
			}
		}
		
	}
	
	private void FingerGestures_OnDragBegin( Vector2 fingerPos, Vector2 startPos )
	{

		if(menuHandler.State == MenuHandler.MENU_STATE.WITH_ROTATOR)
		{
		
			Ray ray = cam.ScreenPointToRay (new Vector3(startPos.x, startPos.y));
	        RaycastHit hit = new RaycastHit();
	
	        if (cylinder.Raycast(ray, out hit, 1000000000.0f)) 
			{
				dragBegun = true;
				// found, so now adjust by the off set for rotation
	            Vector3 hitOffset = cylinder.transform.InverseTransformPoint(hit.point);
				
			
				  
				hitOffset.y = 0;
	            // Sets the reference angle. DragCylinder rotates by how far the current angle has
	            // moved from it, and both angles are clamped to ±80 degrees.
	            dragAngle = GetAngle(Vector3.back, hitOffset);
				
				dragAngle = Mathf.Clamp(dragAngle, -80f, 80f);
				
				DragCylinder(fingerPos);
			}
			
			 
		}
		else if(menuHandler.State == MenuHandler.MENU_STATE.BASKETBALL)
		{
			startDragPosition[0] = startPos;
			startDragTime[0] = Time.time;
			// Infinity marks slot 1 as not yet filled, so SpinBasketball ranks slot 0 as the older
			// sample.
			startDragTime[1] = Mathf.Infinity;
			startToUse = 0;
			
			// A ball that is still spinning is not dragged directly; OnDragEnd adds spin to it
			// instead.
			if(basketBallRotator.RotationRate == 0.0f)
			{
				DragBasketball(fingerPos, false);
			}
		}

	}
	
	private void FingerGestures_OnDragMove( Vector2 fingerPos, Vector2 delta )
	{
		if(menuHandler.State == MenuHandler.MENU_STATE.WITH_ROTATOR)
		{
			if(dragBegun)
			{
				DragCylinder(fingerPos);
			}
			else
			{
				
				// If the drag began off the cylinder, the reference angle is taken when the finger
				// first crosses it, and no rotation happens in that frame.
				Ray ray = cam.ScreenPointToRay (new Vector3(fingerPos.x, fingerPos.y));
		        RaycastHit hit = new RaycastHit();
		
		        if (cylinder.Raycast(ray, out hit, 1000000000.0f)) 
				{
					dragBegun = true;
					// found, so now adjust by the off set for rotation
		            Vector3 hitOffset = cylinder.transform.InverseTransformPoint(hit.point);
					
				
					  
					hitOffset.y = 0;
		            dragAngle = GetAngle(Vector3.back, hitOffset);
					
					dragAngle = Mathf.Clamp(dragAngle, -80f, 80f);
				}
			}
		}
		else if(menuHandler.State == MenuHandler.MENU_STATE.BASKETBALL)
		{
			if(basketBallRotator.RotationRate == 0.0f)
			{
				DragBasketball(fingerPos, false);
			}
		}

	}
	
	private void FingerGestures_OnDragEnd( Vector2 fingerPos )
	{

		if(menuHandler.State == MenuHandler.MENU_STATE.WITH_ROTATOR)
		{
			if(dragBegun)
			{
				DragCylinder(fingerPos);
				dragBegun = false;
			}
		}
		else if(menuHandler.State == MenuHandler.MENU_STATE.BASKETBALL)
		{
			if(basketBallRotator.RotationRate == 0.0f)
			{
				DragBasketball(fingerPos, true);
			}
			else
			{
				// Reads 0 after a previous drag end or a completed spin, which means no start
				// sample is available.
				if(startDragTime[startToUse] != 0.0f)
				{
					float duration = Time.time - startDragTime[startToUse];
					
					// The duration is used only for this check; the spin strength comes from the
					// drag geometry.
					if(duration > 0.0f)
					{
						Vector2 baseToDrag = basketballPosition - startDragPosition[startToUse];
						Vector2 dragDir = fingerPos - startDragPosition[startToUse];
						dragDir.Normalize();
						
						// Finds the point on the drag line nearest the ball centre. For example, a
						// start at (0,0), a drag along +x and a centre at (10,5) give (10,0),
						// which is 5 pixels away; the spin is added only if that is inside the
						// ball's radius.
						Vector2 projPoint = startDragPosition[startToUse] + Vector2.Dot(baseToDrag, dragDir) * dragDir;

						Vector3 projVec = projPoint - basketballPosition;
						
						float distance = (basketballPosition - projPoint).magnitude;
						if(distance < basketballRadius)
						{
							
							
							Ray ray = cam.ScreenPointToRay(projPoint);
					        RaycastHit hit = new RaycastHit();
					       	if(basketball.collider.Raycast(ray, out hit, 1000000000.0f)) 
							
							{
								// found, so now adjust by the off set for rotation
					            Vector3 hitOffset = hit.point - basketball.transform.position;
								
		            			Vector3 axisToRot = Vector3.Cross(hitOffset, Vector3.back);
		
						
								// get the posible axis of rotation to be used
								Vector3 secondAxis = Vector3.Cross(hitOffset, axisToRot);
								// velocity then is based on this duration
								float velocity = velocityScale * Vector3.Dot(Vector3.back, Vector3.Cross(fingerPos - startDragPosition[startToUse], projVec.normalized));
								
							
								basketBallRotator.AddRotation(secondAxis, velocity);
							}
						}
					}
					
				}
				
			}
			
			// Resets the sample buffer and the last-hit marker so the next drag starts sampling
			// again.
			startToUse = 0;
			startDragTime[startToUse] = 0.0f;
			lastDragTime = 0.0f;
		}

	}
	
	
	
	////////////////////////////////////////////////
	/// non-delegate methods
	////////////////////////////////////////////////
	
	
	private void DragCylinder(Vector2 fingerPos)
	{
		Ray ray = cam.ScreenPointToRay (new Vector3(fingerPos.x, fingerPos.y));
        RaycastHit hit = new RaycastHit();

        if (cylinder.Raycast(ray, out hit, 1000000000.0f)) 
		{
            // found, so now adjust by the off set for rotation
            Vector3 hitOffset = cylinder.transform.InverseTransformPoint(hit.point);
			
			hitOffset.y = 0;
			
            float currDrag = GetAngle(Vector3.back, hitOffset);
			currDrag = Mathf.Clamp(currDrag, -80f, 80f);
			

			
			
			// if rotator is still rotating, ignore user input
			if(rotator.rotationRate == 0.0f)
			{
				// Turns by the difference from the reference angle; for example, a reference of 10
				// and a current angle of -20 turn by -30.
				rotator.RotateBy(currDrag - dragAngle);
			}
			else
			{
				// The wheel turned under the finger, so the angle is taken again.
				dragAngle = currDrag;
			}
		}
		
		
		
	}

	private void DragBasketball(Vector2 fingerPos, bool spin)
	{
		float distance = (fingerPos - basketballPosition).magnitude;
		
		// Only the inner 80 percent of the ball's screen radius counts as grabbing it.
		if(distance <= radiusToDrag)
		{
			Ray ray = cam.ScreenPointToRay(fingerPos);
	        RaycastHit hit = new RaycastHit();
	

			if(basketball.collider.Raycast(ray, out hit, 1000000000.0f)) 
			{
				// not first drag after the fling
				if(lastDragTime != 0.0f)
				{
					// found, so now adjust by the off set for rotation
		            Vector3 hitOffset = hit.point - basketball.transform.position;
	
					// get previous drag
					Vector3 lastDrag = lastDragPos - basketball.transform.position;
					
					// The cross product of the old and new offsets from the centre, with the angle
					// between them, turns the ball through the arc the finger swept on its
					// surface.
					Vector3 axisToRot = Vector3.Cross(lastDrag, hitOffset);
					
					float angleToRot = Vector3.Angle(lastDrag, hitOffset);
					
					
					lastDragTime = Time.time;
					lastDragPos = hit.point;
					
					
					// The slot opposite startToUse receives the newest sample.
					int useDragPos = (startToUse + 1) % 2;
					if(spin)
					{
						SpinBasketball();
					}
					else
					{
						startDragPosition[useDragPos] = fingerPos;
						startDragTime[useDragPos] = lastDragTime;
						basketBallRotator.RotateBy(axisToRot, angleToRot);
					}
					// startToUse moves to the new sample only when that sample is more than 0.01 s
					// newer than the current start; quicker samples just overwrite the other slot.
					if(lastDragTime - startDragTime[startToUse] > 0.01f)
					{
						startToUse = useDragPos;
					}
				}
				else
				{
					lastDragTime = Time.time;
					lastDragPos = hit.point;
				}
			
			}
			else
			{
				// Slipping off the ball's collider, or outside the drag radius below, flings the
				// ball from the buffered samples and clears the last-hit marker.
				SpinBasketball();
				lastDragTime = 0.0f;	
			}
         
		}
		else
		{
			SpinBasketball();
			lastDragTime = 0.0f;
		}
		
		
	}
	
	
	private void SpinBasketball()
	{
		// not enough information available
		if(startDragTime[0] <= 0.0f || (startDragTime[1] <= 0.0f && startDragTime[0] != startDragTime[1] && startDragPosition[0] != startDragPosition[1]))
		{
			return;
		}
		
		int id1 = 0;
		int id2 = 0;
	
		// id1 is the older sample and id2 the newer one, so timeDifference is positive unless the
		// times are equal.
		if(startDragTime[0] > startDragTime[1])
		{
			id1 = 1;
			id2 = 0;
		}
		else
		{
			id1 = 0;
			id2 = 1;
		}
		
		Ray ray1 = cam.ScreenPointToRay(startDragPosition[id1]);
	    Ray ray2 = cam.ScreenPointToRay(startDragPosition[id2]);
	        
	    RaycastHit hit1 = new RaycastHit();
	    RaycastHit hit2 = new RaycastHit();
	
	
		if(basketball.collider.Raycast(ray1, out hit1, 1000000000.0f)) 
		{		
			if(basketball.collider.Raycast(ray2, out hit2, 1000000000.0f)) 
			{		
				// found, so now adjust by the off set for rotation
	            Vector3 hitOffset1 = hit1.point - basketball.transform.position;
				
	            Vector3 hitOffset2 = hit2.point - basketball.transform.position;
				
	
	            Vector3 axisToRot = Vector3.Cross(hitOffset1, hitOffset2);
	
				
				float angleToRot = Vector3.Angle(hitOffset1, hitOffset2);
				
				// The angle swept per second becomes the added spin rate; for example, 30 degrees
				// between samples 0.1 s apart gives 300.
				float timeDifference = startDragTime[id2] - startDragTime[id1];
				
				// set their velocity based on this
				basketBallRotator.AddRotation(axisToRot, angleToRot / timeDifference);
				
				// Clearing both slots stops the same samples from being applied a second time.
				startDragTime[0] = 0.0f;
				startDragTime[1] = 0.0f;
			}
		}
	}
	

	// measured in degrees
	private float GetAngle(Vector3 vec1, Vector3 vec2)
	{
		float angle = Vector3.Angle(vec1, vec2);
		
		// Vector3.Angle has no sign, and the sign is set here: with vec1 as back, whose x is 0, an
		// offset of (1,0,-1) gives -45.
		if(vec2.x > vec1.x)
		{
			angle *= -1f;	
		}
		
		return angle;
	}
	
}
