/*
 * A decorative balloon that appears at a random point with a random size and rising speed. It
 * floats up, fades by a curve and is destroyed after 7.5 s or when clicked.
 */
using UnityEngine;

public class C_Ball : MonoBehaviour {

	public	SpriteRenderer	m_spRen;
	private Transform trans;
	public	AnimationCurve	ac_opacity;
	
	private float _step;
	private float m_speed = 1.0f;
	void Start () {
		trans = transform;
		trans.localPosition = new Vector3(Random.Range(-1.34f, 1.34f), Random.Range(-0.89f, 0.21f), -1);
		trans.localScale = Vector3.one * Random.Range(0.89f, 2.10f);
		m_speed = Random.Range(0.08f, 0.21f);
		Destroy (gameObject, 7.50f);
		
	}
	
	void Update () {
		_step += Time.deltaTime;
		
		trans.localPosition += Vector3.up * Time.deltaTime * m_speed;
		// Dividing elapsed time by the 7.5 s lifetime maps the curve input to 0..1; for example,
		// at 3.75 s the curve is read at 0.5.
		m_spRen.color =	new Color(m_spRen.color.r, m_spRen.color.g, m_spRen.color.b, ac_opacity.Evaluate(_step / 7.50f));
	}
	void OnMouseDown () {
		Destroy(gameObject);
	}
}
