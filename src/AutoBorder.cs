/*
 * Moves the object at startup to the world x of the screen's bottom-left corner, or to that x
 * negated for a right border, and leaves y and z unchanged.
 */
using UnityEngine;

public class AutoBorder : MonoBehaviour {
	
	public enum BorderType {left, right}
	public BorderType me_BorderType = BorderType.left;
	
	// Use this for initialization
	void Start () {
		if (me_BorderType == BorderType.left) {
			gameObject.transform.localPosition = new Vector3(Camera.main.ScreenToWorldPoint(Vector3.zero).x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
		}
		else {
			// Negating the left-edge x mirrors it across x = 0, so it matches the right edge only
			// when the camera is centred there.
			gameObject.transform.localPosition = new Vector3(Camera.main.ScreenToWorldPoint(Vector3.zero).x * -1, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
		}
	}
}
