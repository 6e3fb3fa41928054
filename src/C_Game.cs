/*
 * Runs the level cycle. It loads a random level prefab under _obj_loca, fills the item buttons
 * with that level's small sprites and lays them out for three or four items. Picking an item
 * spawns a selection object and hides its button. When the level data reports a win, balloons and
 * applause play, and a next button appears after 7.5 s. That button starts a fade, which calls
 * FADE_NextScena by name and loads the following prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_Game : MonoBehaviour {
	
	
	public GameObject _obj_loca;
	public GameObject _SelItemOR;
	public GameObject nextSceneButton;

	/// <summary>
	/// Stays -1 until f_LocaStart picks a random starting index.
	/// </summary>
	private	int		m_numberLoca = -1;
	public	C_View	mc_view;
	
	public	List<GameObject>		ml_locaOb	= new List<GameObject>();
	private	C_locaData     			mc_localData;
	/// <summary>
	/// Counts the levels shown and wraps back to 0 on every fifth.
	/// </summary>
	private	int						m_countLoca;
	private	int						m_locaStart;
	
	public	List<GameObject>		ml_ballOR = new List<GameObject>();

	public	List<SpriteRenderer> 	ml_butItemSpRen = new List<SpriteRenderer>();
	public	List<C_ButItem> 		ml_butItemMC = new List<C_ButItem>();

	void Start () {
		f_LocaStart();	
	}
	
	public	void f_LocaStart() {
		m_countLoca = 0;
		// The int overload's upper bound is exclusive, so the index is 0..Count-1. Adding 0 loads
		// that level without advancing.
		m_numberLoca = Random.Range(0, ml_locaOb.Count);
		f_LocaNext(0);
	}
	void f_LocaNext(int _numberLocaAdd) {
		nextSceneButton.SetActive(false);
		
		// Null on the first load; after that, the previous level is removed before the new one is
		// built.
		if (mc_localData != null) {mc_localData.f_DestroyLoca();}
		
		++m_countLoca;
		if (m_countLoca == 5) {
			m_countLoca = 0;
		}
		m_numberLoca += _numberLocaAdd;
		// Wraps after the last prefab: with 3 prefabs, index 2 + 1 = 3 becomes 0.
		if (m_numberLoca == ml_locaOb.Count) {
			m_numberLoca = 0;
		}
		
		print (m_numberLoca);
		GameObject newGO = Instantiate (ml_locaOb[m_numberLoca], Vector3.zero, Quaternion.identity)  as GameObject;
		newGO.transform.parent = _obj_loca.transform;
		newGO.transform.localPosition = Vector3.zero;
		newGO.transform.localScale = Vector3.one;
		
		mc_localData = newGO.GetComponent<C_locaData>();
		
		// Buttons past the level's sprite count are hidden, and each shown button's index equals
		// its slot.
		for (int i = 0; i < ml_butItemSpRen.Count; i++) {
			if (mc_localData.ml_spritesmall.Count > i) {
				ml_butItemSpRen[i].gameObject.SetActive(true);
				ml_butItemSpRen[i].sprite = mc_localData.ml_spritesmall[i];
				ml_butItemMC[i].s_index = i;
			}
			else {
				
				ml_butItemSpRen[i].gameObject.SetActive(false);
			}
		}
		
		// Three items are placed at y 0.55, 0, -0.55. Four items are placed at y 0.75, 0.25,
		// -0.25, -0.75. Any other count keeps the existing positions.
		if (mc_localData.f_GetCountSpriteMini() == 3) {
			
			float	startPixel = 0.55f;
			
			for (int i = 0; i < mc_localData.f_GetCountSpriteMini(); i++) {
				ml_butItemSpRen[i].gameObject.transform.localPosition = new Vector3(ml_butItemSpRen[i].gameObject.transform.localPosition.x, startPixel - (i * 0.55f), ml_butItemSpRen[i].gameObject.transform.localPosition.z);
			}
		}
		else if (mc_localData.f_GetCountSpriteMini() == 4) {
			
			float	startPixel = 0.50f;
			
			for (int i = 0; i < mc_localData.f_GetCountSpriteMini(); i++) {
				ml_butItemSpRen[i].gameObject.transform.localPosition = new Vector3(ml_butItemSpRen[i].gameObject.transform.localPosition.x, startPixel+0.25f + (i * -0.50f), ml_butItemSpRen[i].gameObject.transform.localPosition.z);
			}
		}
	}
	
	public	void	f_CreateSelItem(Vector3 _vecPos, int _index) {
						  GameObject newGO = Instantiate (_SelItemOR, _vecPos, Quaternion.identity)  as GameObject;
						  // Pushes the spawned object 7 units along z while keeping its screen x
						  // and y.
						  newGO.transform.position += new Vector3(0, 0, 7);
		f_SetOpacity(false, _index);
		newGO.GetComponent<C_selItem>().f_Start(this, mc_localData, _index, mc_localData.f_GetCenterCurSprite(_index), ml_butItemMC[_index].f_GetPosition());
	}
	public void f_SetOpacity(bool _flagEnabled, int _index) {
		ml_butItemMC[_index].f_SetEnable(_flagEnabled);
	}	
	
	//win
	public void f_GameProgress(int _index) {
		// Fires only when the level data says this pick completed the level; the 7.5 s delay
		// matches the balloons' lifetime.
		if (mc_localData.f_GameProgress(_index)) {
			
			for (int i = 0; i < 21; i++) {				
				Instantiate(ml_ballOR[Random.Range(0, ml_ballOR.Count)], Vector3.zero, Quaternion.identity);
			}
			
			mc_view.mc_audio.f_PlayAplodisment();
			Invoke("NextScena", 7.50f);
		}
	}
	
	void NextScena() {
		nextSceneButton.SetActive(true);
	}
	/// <summary>
	/// Reached through SendMessage from C_SceneFadeInOut once the screen has darkened; it advances
	/// by one level.
	/// </summary>
	public void FADE_NextScena () {
		f_LocaNext(1);
	}
	public void NextLevelButton() {
		// Only in game mode. The 0.34 speed scales the fade curve.
		if (mc_view.me_gameType == C_Enums.GameType.game) {
			mc_view.mc_sceneFadeInOut.f_ScenaFader_NextScena("FADE_NextScena", gameObject, 0.34f);
		}
	}

}
