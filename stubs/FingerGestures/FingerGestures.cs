// Working replacement of the FingerGestures library (not the library itself): reads the touches of
// each frame and raises the events that the scripts subscribe to, written from those scripts.
using System;
using System.Linq;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public enum SwipeDirection { RIGHT, LEFT, UP, DOWN }

	public static event Action<int, Vector2> OnFingerDown, OnFingerMoveBegin, OnFingerMove, OnFingerMoveEnd;
	public static event Action<int, Vector2, float> OnFingerUp;
	public static event Action<Vector2, Vector2> OnDragBegin, OnDragMove, OnTwoFingerDragBegin, OnTwoFingerDragMove;
	public static event Action<Vector2> OnDragEnd, OnTwoFingerDragEnd;
	public static event Action<Vector2, SwipeDirection, float> OnSwipe, OnTwoFingerSwipe;

	/// <summary>
	/// Pixels a finger moves from where it went down before a drag starts, and the speed, in pixels
	/// per second from down to up, that makes a lift a swipe.
	/// </summary>
	const float dragDistance = 5, swipeSpeed = 200;

	static FingerGestures instance;
	readonly float[] downTime = new float[5];
	readonly bool[] moving = new bool[5];
	readonly Gesture oneFinger = new Gesture(), twoFingers = new Gesture();

	class Gesture
	{
		public bool on, dragging;
		public Vector2 start, last;
		public float time;
	}

	void Awake()
	{
		if (instance != null && instance != this) Destroy(gameObject);
		else instance = this;
	}

	void Update()
	{
		Touch[] touches = Input.touches;
		foreach (Touch t in touches)
		{
			int f = t.fingerId;
			if (t.phase == TouchPhase.Began)
			{
				downTime[f] = Time.time;
				OnFingerDown?.Invoke(f, t.position);
			}
			else if (t.phase == TouchPhase.Moved)
			{
				if (!moving[f]) OnFingerMoveBegin?.Invoke(f, t.position - t.deltaPosition);
				moving[f] = true;
				OnFingerMove?.Invoke(f, t.position);
			}
			else if (t.phase == TouchPhase.Ended && moving[f])
			{
				moving[f] = false;
				OnFingerMoveEnd?.Invoke(f, t.position);
			}
		}
		Track(oneFinger, 1, touches, OnDragBegin, OnDragMove, OnDragEnd, OnSwipe);
		Track(twoFingers, 2, touches, OnTwoFingerDragBegin, OnTwoFingerDragMove, OnTwoFingerDragEnd, OnTwoFingerSwipe);
		foreach (Touch t in touches.Where(t => t.phase == TouchPhase.Ended))
			OnFingerUp?.Invoke(t.fingerId, t.position, Time.time - downTime[t.fingerId]);
	}

	/// <summary>
	/// Follows the centre of exactly that many fingers: a drag once it moves from where they went
	/// down, and on a lift a swipe along its longer axis when it went fast enough.
	/// </summary>
	void Track(Gesture g, int count, Touch[] touches, Action<Vector2, Vector2> begin, Action<Vector2, Vector2> move, Action<Vector2> end, Action<Vector2, SwipeDirection, float> swipe)
	{
		Vector2 centre = Vector2.zero;
		foreach (Touch t in touches)
			centre += (1f / touches.Length) * t.position;
		bool held = touches.Length == count && touches.All(t => t.phase != TouchPhase.Ended);
		if (!g.on)
		{
			if (!held) return;
			g.on = true;
			g.dragging = false;
			g.start = g.last = centre;
			g.time = Time.time;
		}
		else if (held)
		{
			if (!g.dragging && (centre - g.start).magnitude > dragDistance)
			{
				g.dragging = true;
				begin?.Invoke(centre, g.start);
			}
			else if (g.dragging && centre != g.last) move?.Invoke(centre, centre - g.last);
			g.last = centre;
		}
		else
		{
			g.on = false;
			if (!g.dragging) return;
			end?.Invoke(g.last);
			Vector2 d = g.last - g.start;
			float velocity = d.magnitude / Mathf.Max(Time.time - g.time, Time.deltaTime);
			if (velocity < swipeSpeed) return;
			SwipeDirection direction = Mathf.Abs(d.x) > Mathf.Abs(d.y) ? (d.x > 0 ? SwipeDirection.RIGHT : SwipeDirection.LEFT) : (d.y > 0 ? SwipeDirection.UP : SwipeDirection.DOWN);
			swipe?.Invoke(g.start, direction, velocity);
		}
	}
}
