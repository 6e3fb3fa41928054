/*
 * On a click it shrinks or grows the button to m_scale for 0.08 s, then restores the saved scale,
 * and returns the button's type so the caller can act on it.
 */
using UnityEngine;
using System.Collections;

public class C_ButType : MonoBehaviour {

	public float		m_scale = 1.0f;
	public C_Enums.ButType me_butType;

	
	public C_Enums.ButType f_Click() {
		StartCoroutine("Click");
		return me_butType;		
	}
	IEnumerator Click() {
		Vector3	tScale = transform.localScale;
		transform.localScale = new Vector3(m_scale, m_scale, 1);
		
		yield return new WaitForSeconds(0.08f);
		transform.localScale = tScale;
	}
}
