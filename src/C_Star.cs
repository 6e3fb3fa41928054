/*
 * Spins the object around Vector3.back at a random rate and destroys it after 1.8–2.1 s.
 */
using UnityEngine;

public class C_Star : MonoBehaviour {

	private Transform trans;
	
	private float m_angle;
	void Start () {
		trans = transform;
		// The int overload's upper bound is exclusive, so the rate is 21–88 degrees per second.
		m_angle = Random.Range(21, 89);
		Destroy (gameObject, Random.Range(1.8f, 2.1f));
		
	}
	
	void Update () {
		trans.Rotate(Vector3.back, Time.deltaTime * m_angle);
	}
}
