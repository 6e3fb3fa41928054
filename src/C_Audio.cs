/*
 * Keeps the game's sound clips and one on/off flag that is saved in PlayerPrefs under "sound",
 * where 1 means on. Every play method does nothing while the flag is off, and the music loop
 * starts or stops whenever the flag is loaded or toggled.
 */
using UnityEngine;

public class C_Audio : MonoBehaviour {
	
	public	AudioSource	au_music;
	public	AudioSource	au_but;
	public	AudioSource	au_ballLup;
	public	AudioSource	au_aplodisment;
	public	AudioSource	au_movingOK;
	public	AudioSource	au_movingNOT;
	public	AudioSource	au_scaleUP;
	
	public	C_View	mc_view;
	public	bool	m_isSound = true;
	private	string	mk_sound = "sound";
	
	// Use this for initialization
	void Awake () {
		// On first launch no key exists yet, so sound defaults to on.
		if (!PlayerPrefs.HasKey(mk_sound)) {
			PlayerPrefs.SetInt(mk_sound, 1);
		}
		if (PlayerPrefs.GetInt(mk_sound) != 1) {
			m_isSound = false;
		}
		f_PlayMusic();
	}
	
	/// <summary>
	/// Saves the opposite of the current state before flipping the flag, then restarts or stops the
	/// music and returns the new state so a caller can update its icon.
	/// </summary>
	public bool f_ChangeStateSound() {
		if (m_isSound) {
			PlayerPrefs.SetInt(mk_sound, 0);
		}
		else {
			PlayerPrefs.SetInt(mk_sound, 1);
		}
		m_isSound = !m_isSound;
		
		f_PlayMusic();
		return m_isSound;
	}
	
	public void f_PlayBut() {
		if (m_isSound) {au_but.Play();}
	}
	public void f_PlayBallLup() {
		if (m_isSound) {au_ballLup.Play();}
	}
	public void f_PlayScaleUP() {
		if (m_isSound) {au_scaleUP.Play();}
	}
	public void f_PlayAplodisment() {
		if (m_isSound) {au_aplodisment.Play();}
	}
	public void f_PlayMovingOK() {
		if (m_isSound) {au_movingOK.Play();}
	}
	public void f_PlayMovingNOT() {
		if (m_isSound) {au_movingNOT.Play();}
	}
	public void f_PlayMusic() {
		if (m_isSound) {
			au_music.Play();
		}
		else {
			au_music.Stop();
		}
	}
	/// <summary>
	/// Stops only the applause clip, and only while sound is on.
	/// </summary>
	public void f_PlayStop() {
		if (m_isSound) {
			au_aplodisment.Stop();
		}
	}
	
}
