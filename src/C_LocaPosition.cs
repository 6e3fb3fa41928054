/*
 * On Awake, places the object horizontally at the world x of a screen point right of centre, and
 * scales it by how the screen's aspect ratio compares with 1.77875. The scale is also kept in a
 * static field for other code.
 */
using UnityEngine;

public class C_LocaPosition : MonoBehaviour {

	private	float	m_propor = 1.77875f;
	public static	float	m_proporScale = 1.0f;
	
	void Awake () {
		
		Vector3	changeVector;
		{
			// The pixel offset is 125 per 800 px of screen height. Only the resulting x is used.
			changeVector = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2f + 250f * Screen.height / 800f / 2f, 200, 0));
                        transform.position = new Vector3(changeVector.x, transform.position.y, transform.position.z);
		}
		float finalProporScale = ((float)Screen.width / Screen.height) / m_propor;
		// Doubles the deviation from 1. For example, 4:3 gives 1.333/1.779 ≈ 0.75, then 1 - 0.25*2
		// ≈ 0.5.
		finalProporScale = 1 - (1 - finalProporScale) * 2;
		m_proporScale = finalProporScale;
		transform.localScale = new Vector3(finalProporScale, finalProporScale, 1);
	}
}
