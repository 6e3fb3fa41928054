/*
 * Extends BaseFinger with per-touch tracking fields typed by Unity's TouchPhase and EasyTouch's
 * gesture and swipe enums.
 */
using UnityEngine;

public class Finger : BaseFinger {
	
	public float		startTimeAction;
	public Vector2		oldPosition;

	
	// The tap count
	public int tapCount;
	
	public TouchPhase phase;

	public EasyTouch.GestureType gesture;
	public EasyTouch.SwipeDirection oldSwipeType;

}
