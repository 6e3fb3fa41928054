/*
 * Claims every touch-down by returning true; other touch events keep InputBase's false.
 */
using UnityEngine;

public class TouchBlocker : InputBase {

	public override bool OnTouchDown (Vector2 point) {

        return true;
	}
}
