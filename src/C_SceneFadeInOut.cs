/*
 * Fades a full-screen GUITexture toward black until its alpha reaches 0.55. It then sends the
 * stored method name to the stored object and fades back to clear. m_start blocks a new request
 * while a fade-in runs. Two variants exist: one uses a fixed 1.13 curve factor, the other a speed
 * given by the caller.
 */
using UnityEngine;
using System.Collections;

public class C_SceneFadeInOut : MonoBehaviour {
	
	public AnimationCurve m_curve;
	private	GameObject	m_object;
	private	string		m_method = string.Empty;
	private bool		m_start;
	private	float		m_speed = 1.0f;
	
	void Awake () {
		// Stretches the texture to cover the whole screen in pixels.
		GetComponent<GUITexture>().pixelInset = new Rect(0, 0, Screen.width, Screen.height);
	}
	
	
	//fade
	public void f_ScenaFader(string _answerMethod, GameObject _object) {
		// While a fade-in runs, requests are ignored. A fade-out still running is stopped so it
		// does not fight the new fade-in.
		if (!m_start) {
			StopCoroutine("ScreenFaderOff");
			m_method = _answerMethod;
			m_object = _object;
			m_start = true;
			StartCoroutine("ScreenFaderOn");
		}
	}
	IEnumerator ScreenFaderOn() {
		float time = 0;
		while (GetComponent<GUITexture>().color.a < 0.55f) {
			time += Time.deltaTime;
			// Color.Lerp clamps its factor to 1, so once curve*1.13 reaches 1 the colour jumps
			// straight to black.
			GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.black, m_curve.Evaluate(time) * 1.13f);
			yield return null;
		}
		// The callback runs while the screen is dark. m_start clears after the fade-out starts, so
		// a new fade may begin while the screen clears.
		m_object.SendMessage(m_method);
		StartCoroutine("ScreenFaderOff");
		m_start = false;
	}
	IEnumerator ScreenFaderOff() {
		float time = 0;
		// Ends once alpha falls to 0.001 or below.
		while (GetComponent<GUITexture>().color.a > 0.001f) {
			time += Time.deltaTime;
			GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.clear, m_curve.Evaluate(time) * 1.13f);
			yield return null;
		}
	}
	
	
	//fade next scene
	public	void f_ScenaFader_NextScena(string _answerMethod, GameObject _object, float _speed) {
		if (!m_start) {
			m_speed = _speed;
			StopCoroutine("ScreenFaderOff_NextScena");
			m_method = _answerMethod;
			m_object = _object;
			m_start = true;
			StartCoroutine("ScreenFaderOn_NextScena");
		}
	}
	IEnumerator ScreenFaderOn_NextScena() {
		float time = 0;
		while (GetComponent<GUITexture>().color.a < 0.55f) {
			time += Time.deltaTime;
			GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.black, m_curve.Evaluate(time) * m_speed);
			yield return null;
		}
		m_object.SendMessage(m_method);
		StartCoroutine("ScreenFaderOff_NextScena");
		m_start = false;
	}
	IEnumerator ScreenFaderOff_NextScena() {
		float time = 0;
		while (GetComponent<GUITexture>().color.a > 0.001f) {
			time += Time.deltaTime;
			GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.clear, m_curve.Evaluate(time) * m_speed);
			yield return null;
		}
	}
	
}
