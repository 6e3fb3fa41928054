/*
 * Item button that stores its slot index, reports its world position as a Vector2 with z dropped,
 * and shows or hides itself.
 */
using UnityEngine;

public class C_ButItem : MonoBehaviour {
	
	private	int	m_index;

	public int s_index {
		get {return m_index;}
		set {m_index = value;}
	}
	
	public Vector2 f_GetPosition() {
		return gameObject.transform.position;
	}
	
	public void f_SetEnable(bool _flagEnable) {
		gameObject.SetActive(_flagEnable);
	}

}
