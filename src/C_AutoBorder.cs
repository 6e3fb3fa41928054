/*
 * Same startup snap as AutoBorder: x goes to the camera's left screen edge, or to its negation for
 * the right border.
 */
using UnityEngine;

public class C_AutoBorder : MonoBehaviour {
	
	public enum Border {left, right}
	public Border me_border = Border.left;
	
	void Start () {
		if (me_border == Border.left) {
			transform.localPosition = new Vector3(Camera.main.ScreenToWorldPoint(Vector3.zero).x, transform.localPosition.y, transform.localPosition.z);
		}
		else {
			transform.localPosition = new Vector3(Camera.main.ScreenToWorldPoint(Vector3.zero).x * -1, transform.localPosition.y, transform.localPosition.z);
		}
	}

}
