/*
 * Handles a tap on a card in the hand. In the active game mode it first checks that it is this
 * player's turn. It then writes the card's index to that mode's play singleton and asks it to
 * light up the drop targets.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CardInHand : MonoBehaviour {
	private int KartuKe;
	public GameObject chara;

	void Start () {
		// The index is the last character of the object name, so "Kartu3" gives 3; only one digit
		// is read, and a non-digit ending makes Convert throw.
		KartuKe = System.Convert.ToInt32 (gameObject.name.Substring (gameObject.name.Length - 1));
	}

	public void OnMouseUp(){
		if (PlayerStatS.instance.modeGame == 0) {
			if (GlobalVarSingleS.turnPlayerKe == PlaySingleS.instance.noPemain) {
				fungsiKlikKartu ();
			}
		} else if (PlayerStatS.instance.modeGame == 2) {
			if (GlobalVarMultiS.turnPlayerKe == PlayMultiS.instance.noPemain) {
				fungsiKlikKartu ();
			}
		} else if (PlayerStatS.instance.modeGame == 3) {
			if (GlobalVarMMS.turnPlayerKe == PlayMMS.instance.noPemain) {
				fungsiKlikKartu ();
			}
		}
	}

	/// <summary>
	/// Being public, this can be called without the turn check done in OnMouseUp.
	/// </summary>
	public void fungsiKlikKartu(){
		if (PlayerStatS.instance.modeGame == 0) {
			PlaySingleS.instance.kartuClickKe = KartuKe;
			PlaySingleS.instance.CekKartuInHandToShowLightDrop ();
		} else if (PlayerStatS.instance.modeGame == 2) {
			PlayMultiS.instance.kartuClickKe = KartuKe;
			PlayMultiS.instance.CekKartuInHandToShowLightDrop ();
		} else if (PlayerStatS.instance.modeGame == 3) {
			PlayMMS.instance.kartuClickKe = KartuKe;
			PlayMMS.instance.CekKartuInHandToShowLightDrop ();
		}
	}
}
