/*
 * Holds the nested enums that other scripts use as C_Enums.ButType and C_Enums.GameType.
 */
using UnityEngine;
public class C_Enums {
	
	public	enum	ButType {admob, rate, play, music, exit};
	public	enum	GameType {menu, game};
	public	enum	setItemFor {none, down, up};
	
}
